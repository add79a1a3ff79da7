namespace TormeTixServer
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfint", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", ItemName="int")]
    public class IntCollection : System.Collections.Generic.List<int> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfguid", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", ItemName="guid")]
    public class GuidCollection : System.Collections.Generic.List<System.Guid> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfAlarmSensorData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer", ItemName="AlarmSensorData")]
    public class AlarmSensorDataCollection : System.Collections.Generic.List<AlarmSensorData> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfAlarmZoneData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer", ItemName="AlarmZoneData")]
    public class AlarmZoneDataCollection : System.Collections.Generic.List<AlarmZoneData> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfAnalogSensorData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer", ItemName="AnalogSensorData")]
    public class AnalogSensorDataCollection : System.Collections.Generic.List<AnalogSensorData> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfDeviceConnectionStatusData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer", ItemName="DeviceConnectionStatusData")]
    public class DeviceConnectionStatusDataCollection : System.Collections.Generic.List<DeviceConnectionStatusData> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfOutputCommandData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer", ItemName="OutputCommandData")]
    public class OutputCmdDataCollection : System.Collections.Generic.List<OutputCommandData> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfCameraData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer", ItemName="CameraData")]
    public class CamerasStateCollection : System.Collections.Generic.List<CameraData> {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.CollectionDataContractAttribute(Name="ArrayOfDeviceNotificationData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer", ItemName="DeviceNotificationData")]
    public class DeviceNotificationDataColletion : System.Collections.Generic.List<DeviceNotificationData> {
    }
}
