/*
 * Profiles that choose the accent colors, and the interaction states each glyph image is drawn
 * for.
 */
namespace Telvato.CommonControls.CommonUI
{
    public enum enumProfile
    {
        Integro,
        Lamina,
        Enumero,
        Custom
    }
    public enum enumRoleState
    {
        Normal,
        MouseOver,
        MouseDown,
        MouseDownAndOver,
        Disabled
    }
}
