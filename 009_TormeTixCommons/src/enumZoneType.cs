/*
 * Seven implicit values, 0 to 6; Normal is the default value.
 */
namespace TormeTix.Commons
{
  public enum enumZoneType
  {
    Normal,
    AlwaysOn,
    IntrusionPanel,
    AlarmPanelWithTimeZones,
    TechnicalZone,
    FireAreaLogical,
    FirePanel
  }
}
