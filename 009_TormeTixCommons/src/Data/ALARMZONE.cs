/*
 * Alarm zone row: a Guid id and the zone's name.
 */
namespace TormeTix.Commons.Data
{
    using System;
    
    public class ALARMZONE
    {
        public Guid ZONEID { get; set; }
        public string ZONENAME { get; set; }
    }
}
