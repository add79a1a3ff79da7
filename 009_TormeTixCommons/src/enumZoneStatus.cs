namespace TormeTix.Commons
{
  /// <summary>
  /// Enumeration containing the different zone statuses
  /// </summary>
  public enum enumZoneStatus
  {
    /// <summary>
    /// Zero is ZONE_UNKNOWN, the default value.
    /// </summary>
    ZONE_UNKNOWN = 0,
    ZONE_ACTIVE = 1,
    ZONE_NOT_ACTIVE = 2,
    ZONE_PARTIAL1 = 3,
    ZONE_PARTIAL2 = 4,
    ZONE_PARTIAL3 = 5,
    ZONE_PARTIAL4 = 6,
    /// <summary>
    /// Timer values are 128 plus the base status: 129 is active, 130 not active.
    /// </summary>
    ZONE_ACTIVE_TIMER = 129,
    ZONE_NOT_ACTIVE_TIMER = 130
  }
}
