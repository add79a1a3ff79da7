/*
 * Four implicit values, numbered 0 to 3 in declaration order.
 */
namespace PolyDrawer.GestioneOggetti
{
    public enum tipoBordo
    {
        tipoBordoInAlto,
        tipoBordoInBasso,
        tipoBordoDestra,
        tipoBordoSinistra
    }
}
