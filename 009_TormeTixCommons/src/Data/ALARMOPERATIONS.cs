namespace TormeTix.Commons.Data
{
    using System;
    
    /// <summary>
    /// The text of an alarm operation in one language; an operation has one row per language.
    /// </summary>
    public class ALARMOPERATIONS
    {
        public Guid ALARMOPERATIONID { get; set; }
        public string LANGUAGEID { get; set; }
        public Nullable<bool> DEFAULTLANGUAGE { get; set; }
        public string OPERATIONTEXT { get; set; }
    }
}
