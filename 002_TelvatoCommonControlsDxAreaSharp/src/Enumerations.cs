/*
 * Plain value sets for clipboard operation mode and mouse interaction mode.
 */
namespace Telvato.CommonControls.DxAreaSharp
{
    public enum enumClipboardMode
    {
        Copy,
        Move,
        MoveFromGroup,
        Duplicate
    }
    public enum enumMouseMode
    {
        Selection,
        Move
    }
}
