/*
 * Holds one alarm log row and its collection of operation rows. The constructor starts that
 * collection as an empty HashSet, so a newly created entry never has a null collection.
 */
namespace TormeTix.Commons.Data
{
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// One entry of the alarm log; its operations load on first access.
    /// </summary>
    public class ALARMLOG
    {
        public ALARMLOG()
        {
            this.ALARMOPERATIONLOG = new HashSet<ALARMOPERATIONLOG>();
        }
    
        public Guid ALARMLOGID { get; set; }
        public Nullable<DateTime> LOGDATE { get; set; }
        public Nullable<short> ALARMTYPE { get; set; }
        public Nullable<short> ALARMEVENTCODE { get; set; }
        public string ALARMSUBTYPECODE { get; set; }
        public string SENSORTEXT { get; set; }
        public string SENSORNUMBER { get; set; }
        public string SENSORBUILDINGID { get; set; }
        public Nullable<Guid> ZONEID { get; set; }
        public string ZONENAME { get; set; }
        public string USERNAME { get; set; }
        public Nullable<DateTime> ACKDATE { get; set; }
        public string ALARMTEXT { get; set; }
    
        /// <summary>
        /// Because the property is virtual, Entity Framework proxies can override it; an entity
        /// built with new keeps the empty HashSet.
        /// </summary>
        public virtual ICollection<ALARMOPERATIONLOG> ALARMOPERATIONLOG { get; set; }
    }
}
