/*
 * Declares one public class per table name, so code that names these types can compile. None of
 * the classes has fields, properties or methods. Each gets only the parameterless constructor that
 * C# supplies, so an instance carries no data.
 */
namespace TormeTix.Commons.Data
{
    // Tables that no code of this part reads yet: their sets exist on Entities, but the shipped
    // model maps none of them.
    public class ALARMFAILUREOPERATIONS { }
    public class ALARMPANELINTERFACES { }
    public class ALARMSENSOROPERATION { }
    public class ALARMSENSORS { }
    public class ALARMSENSORS_ALARMPANEL { }
    public class ALARMSENSORS_CAMERAS { }
    public class ALARMSENSORS_DIGITALOUTPUTS { }
    public class ALARMSENSORS_IODEVICE { }
    public class ALARMSENSORS_VIDEOWALL { }
    public class ALARMSOUNDS { }
    public class ALARMZONE_ALARMPANEL { }
    public class ALARMZONE_ALARMPANELSCHEDULE { }
    public class ALARMZONES_OUTPUTS { }
    public class ALARMZONETIME { }
    public class CALENDARDATES { }
    public class CALENDARS { }
    public class CAMERAS { }
    public class CAMERAS_ALARMOPERATION { }
    public class DIGITALOUTPUTS_ALARMPANEL { }
    public class DIGITALOUTPUTS_IODEVICE { }
    public class DIGITALOUTPUTS_SCHEDULE { }
    public class GLOBALPARAMETERS { }
    public class GUIEXTENSIBILITYDATA { }
    public class INTERFACESFAILURE_OUTPUTS { }
    public class IODEVICEINTERFACES { }
    public class MAPOBJECTS { }
    public class MAPS { }
    public class MAPSENSORCOLORS { }
    public class MAPVIEWS { }
    public class RECORDCOMMANDS { }
    public class RECORDCOMMANDS_CAMERA { }
    public class SLAVESERVERS { }
    public class SNAPSHOTS { }
    public class sysdiagrams { }
    public class SYSTEMLOG { }
    public class USERGROUP_USERS { }
    public class USERGROUPS { }
    public class USERS { }
    public class VIDEORECORDINGS { }
    public class VIDEOWALLLAYOUTS { }
    public class VIDEOWALLPRESETFOLDERS { }
    public class VIDEOWALLPRESETITEMS { }
    public class VIDEOWALLPRESETS { }
    public class VIDEOWALLS { }
    public class VIDEOWALLSEQUENCEFOLDERS { }
    public class VIDEOWALLSEQUENCEITEMS { }
    public class VIDEOWALLSEQUENCES { }
    /// <summary>
    /// Declaration order inside a namespace has no effect in C#, so the entries after the
    /// alphabetical run can sit anywhere in this block.
    /// </summary>
    public class ALARMPENDINGLOG { }
    public class USERGROUP_MAPS { }
    public class ALARMSENSORS_SCHEDULEDACTIONS { }
    public class ALARMZONES_SCHEDULEDACTIONS { }
    public class ANALOGDEVICES { }
    public class DIGITALOUTPUTS { }
}
