using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net.Security;
using System.Runtime.Serialization;

namespace TormeTixServer
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmSensorData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer")]
    public partial class AlarmSensorData : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int AlarmStatusField;
        
        private int SensorIDField;
        
        private int SensorModeField;
        
        private int SensorStatusField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AlarmStatus {
            get {
                return this.AlarmStatusField;
            }
            set {
                this.AlarmStatusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SensorID {
            get {
                return this.SensorIDField;
            }
            set {
                this.SensorIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SensorMode {
            get {
                return this.SensorModeField;
            }
            set {
                this.SensorModeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SensorStatus {
            get {
                return this.SensorStatusField;
            }
            set {
                this.SensorStatusField = value;
            }
        }
    }
}
