namespace TormeTix.Commons.Data
{
    using System;
    
    /// <summary>
    /// A note written by a user on an alarm operation.
    /// </summary>
    public class ALARMOPERATIONNOTES
    {
        public Guid ALARMOPERATIONNOTEID { get; set; }
        public Guid ALARMOPERATIONLOGID { get; set; }
        public string NOTESTEXT { get; set; }
        public Nullable<DateTime> NOTEDATE { get; set; }
        public string USERNAME { get; set; }
    }
}
