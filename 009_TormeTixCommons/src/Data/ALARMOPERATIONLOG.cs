namespace TormeTix.Commons.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// One operation to carry out for a log entry; acknowledged once ACKDATE is set.
    /// </summary>
    public class ALARMOPERATIONLOG
    {
        public ALARMOPERATIONLOG()
        {
            this.ALARMOPERATIONNOTES = new HashSet<ALARMOPERATIONNOTES>();
        }
    
        public Guid ALARMOPERATIONLOGID { get; set; }
        public Guid ALARMLOGID { get; set; }
        public Nullable<Guid> ALARMOPERATIONID { get; set; }
        public Nullable<int> PRIORITY { get; set; }
        public Nullable<DateTime> ACKDATE { get; set; }
        public string USERNAME { get; set; }
    
        public virtual ICollection<ALARMOPERATIONNOTES> ALARMOPERATIONNOTES { get; set; }
    }
}
