/*
 * Off is 0, so it is the default value; Unknown is -1 and Failure 2.
 */
namespace TormeTix.Commons
{
  public enum enumInterfaceStatus
  {
    Unknown = -1,
    On = 1,
    Off = 0,
    Failure = 2
  }
}
