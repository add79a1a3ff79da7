/*
 * Entity Framework 6 context for a database-first model of alarm, sensor, camera, map, video-wall,
 * calendar and user data, with one DbSet per entity type. Callers build it either with the
 * connection string named Entities or with a string they pass in. Only the second path reads the
 * static LogQuery flag, so the flag must be set before construction and affects every context
 * built after that. Code-first model building is refused, so the connection string has to point at
 * the compiled model metadata.
 */
namespace TormeTix.Commons.Data
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public class Entities: DbContext
    {
        /// <summary>
        /// Process-wide switch shared by all instances; it is read once in the constructor, so
        /// toggling it later leaves existing contexts unchanged.
        /// </summary>
        public static bool LogQuery { get; set; }

        /// <summary>
        /// cnn may be a full connection string or a name=... reference; a plain provider string
        /// without model metadata puts EF into code-first mode, which reaches OnModelCreating on
        /// first use and throws.
        /// </summary>
        public Entities(string cnn): base(cnn)
        {
            if (Entities.LogQuery)
                this.Database.Log = s => System.Diagnostics.Debug.WriteLine(s);
        }

        /// <summary>
        /// Looks up the connection string named Entities in the application config; this path never
        /// attaches the query log, whatever LogQuery holds.
        /// </summary>
        public Entities()
            : base("name=Entities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// EF assigns each of these sets when the context is built; they are virtual so a derived
        /// context or test double can replace them. By default, queries through any set track the
        /// entities they return in this context until it is disposed.
        /// </summary>
        public virtual DbSet<ALARMFAILUREOPERATIONS> ALARMFAILUREOPERATIONS { get; set; }
        public virtual DbSet<ALARMLOG> ALARMLOG { get; set; }
        public virtual DbSet<ALARMOPERATIONLOG> ALARMOPERATIONLOG { get; set; }
        public virtual DbSet<ALARMOPERATIONNOTES> ALARMOPERATIONNOTES { get; set; }
        public virtual DbSet<ALARMOPERATIONS> ALARMOPERATIONS { get; set; }
        public virtual DbSet<ALARMPANELINTERFACES> ALARMPANELINTERFACES { get; set; }
        public virtual DbSet<ALARMSENSOROPERATION> ALARMSENSOROPERATION { get; set; }
        public virtual DbSet<ALARMSENSORS> ALARMSENSORS { get; set; }
        public virtual DbSet<ALARMSENSORS_ALARMPANEL> ALARMSENSORS_ALARMPANEL { get; set; }
        public virtual DbSet<ALARMSENSORS_CAMERAS> ALARMSENSORS_CAMERAS { get; set; }
        public virtual DbSet<ALARMSENSORS_DIGITALOUTPUTS> ALARMSENSORS_DIGITALOUTPUTS { get; set; }
        public virtual DbSet<ALARMSENSORS_IODEVICE> ALARMSENSORS_IODEVICE { get; set; }
        public virtual DbSet<ALARMSENSORS_VIDEOWALL> ALARMSENSORS_VIDEOWALL { get; set; }
        public virtual DbSet<ALARMSOUNDS> ALARMSOUNDS { get; set; }
        public virtual DbSet<ALARMZONE> ALARMZONE { get; set; }
        public virtual DbSet<ALARMZONE_ALARMPANEL> ALARMZONE_ALARMPANEL { get; set; }
        public virtual DbSet<ALARMZONE_ALARMPANELSCHEDULE> ALARMZONE_ALARMPANELSCHEDULE { get; set; }
        public virtual DbSet<ALARMZONES_OUTPUTS> ALARMZONES_OUTPUTS { get; set; }
        public virtual DbSet<ALARMZONETIME> ALARMZONETIME { get; set; }
        public virtual DbSet<CALENDARDATES> CALENDARDATES { get; set; }
        public virtual DbSet<CALENDARS> CALENDARS { get; set; }
        public virtual DbSet<CAMERAS> CAMERAS { get; set; }
        public virtual DbSet<CAMERAS_ALARMOPERATION> CAMERAS_ALARMOPERATION { get; set; }
        public virtual DbSet<DIGITALOUTPUTS_ALARMPANEL> DIGITALOUTPUTS_ALARMPANEL { get; set; }
        public virtual DbSet<DIGITALOUTPUTS_IODEVICE> DIGITALOUTPUTS_IODEVICE { get; set; }
        public virtual DbSet<DIGITALOUTPUTS_SCHEDULE> DIGITALOUTPUTS_SCHEDULE { get; set; }
        public virtual DbSet<GLOBALPARAMETERS> GLOBALPARAMETERS { get; set; }
        public virtual DbSet<GUIEXTENSIBILITYDATA> GUIEXTENSIBILITYDATA { get; set; }
        public virtual DbSet<INTERFACESFAILURE_OUTPUTS> INTERFACESFAILURE_OUTPUTS { get; set; }
        public virtual DbSet<IODEVICEINTERFACES> IODEVICEINTERFACES { get; set; }
        public virtual DbSet<MAPOBJECTS> MAPOBJECTS { get; set; }
        public virtual DbSet<MAPS> MAPS { get; set; }
        public virtual DbSet<MAPSENSORCOLORS> MAPSENSORCOLORS { get; set; }
        public virtual DbSet<MAPVIEWS> MAPVIEWS { get; set; }
        public virtual DbSet<RECORDCOMMANDS> RECORDCOMMANDS { get; set; }
        public virtual DbSet<RECORDCOMMANDS_CAMERA> RECORDCOMMANDS_CAMERA { get; set; }
        public virtual DbSet<SLAVESERVERS> SLAVESERVERS { get; set; }
        public virtual DbSet<SNAPSHOTS> SNAPSHOTS { get; set; }
        public virtual DbSet<sysdiagrams> sysdiagrams { get; set; }
        public virtual DbSet<SYSTEMLOG> SYSTEMLOG { get; set; }
        public virtual DbSet<USERGROUP_USERS> USERGROUP_USERS { get; set; }
        public virtual DbSet<USERGROUPS> USERGROUPS { get; set; }
        public virtual DbSet<USERS> USERS { get; set; }
        public virtual DbSet<VIDEORECORDINGS> VIDEORECORDINGS { get; set; }
        public virtual DbSet<VIDEOWALLLAYOUTS> VIDEOWALLLAYOUTS { get; set; }
        public virtual DbSet<VIDEOWALLPRESETFOLDERS> VIDEOWALLPRESETFOLDERS { get; set; }
        public virtual DbSet<VIDEOWALLPRESETITEMS> VIDEOWALLPRESETITEMS { get; set; }
        public virtual DbSet<VIDEOWALLPRESETS> VIDEOWALLPRESETS { get; set; }
        public virtual DbSet<VIDEOWALLS> VIDEOWALLS { get; set; }
        public virtual DbSet<VIDEOWALLSEQUENCEFOLDERS> VIDEOWALLSEQUENCEFOLDERS { get; set; }
        public virtual DbSet<VIDEOWALLSEQUENCEITEMS> VIDEOWALLSEQUENCEITEMS { get; set; }
        public virtual DbSet<VIDEOWALLSEQUENCES> VIDEOWALLSEQUENCES { get; set; }
        public virtual DbSet<ALARMPENDINGLOG> ALARMPENDINGLOG { get; set; }
        public virtual DbSet<USERGROUP_MAPS> USERGROUP_MAPS { get; set; }
        public virtual DbSet<ALARMSENSORS_SCHEDULEDACTIONS> ALARMSENSORS_SCHEDULEDACTIONS { get; set; }
        public virtual DbSet<ALARMZONES_SCHEDULEDACTIONS> ALARMZONES_SCHEDULEDACTIONS { get; set; }
        public virtual DbSet<ANALOGDEVICES> ANALOGDEVICES { get; set; }
        /// <summary>
        /// Any DbSet added here needs an entity type present in the model metadata; otherwise using
        /// it throws once EF finds the type is not part of the model.
        /// </summary>
        public virtual DbSet<DIGITALOUTPUTS> DIGITALOUTPUTS { get; set; }
    }
}
