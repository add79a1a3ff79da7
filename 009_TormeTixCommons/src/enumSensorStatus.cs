/*
 * Unknown is 0, so an unset value reads as Unknown.
 */
namespace TormeTix.Commons
{
  public enum enumSensorStatus
  {
    Unknown = 0,
    On = 1,
    Tamper = 2,
    Alarm = 3,
    Malfunction = 4
  }
}
