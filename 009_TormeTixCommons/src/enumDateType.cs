/*
 * Sunday to Saturday take 0 to 6, as System.DayOfWeek does; Prefestive is 7 and Festive 8.
 */
namespace TormeTix.Commons
{
  public enum enumDateType
  {
    Sunday,
    Monday,
    Tuesday,
    Wednesday,
    Thursday,
    Friday,
    Saturday,
    Prefestive,
    Festive
  }
}
