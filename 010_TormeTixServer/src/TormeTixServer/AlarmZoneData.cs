using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net.Security;
using System.Runtime.Serialization;

namespace TormeTixServer
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmZoneData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer")]
    public partial class AlarmZoneData : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int Partial1ReadyToArmField;
        
        private int Partial2ReadyToArmField;
        
        private int Partial3ReadyToArmField;
        
        private int Partial4ReadyToArmField;
        
        private System.Guid ZoneIDField;
        
        private int ZoneModeField;
        
        private int ZoneReadyToArmField;
        
        private bool ZoneStatusField;
        
        private int ZoneStatusExField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Partial1ReadyToArm {
            get {
                return this.Partial1ReadyToArmField;
            }
            set {
                this.Partial1ReadyToArmField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Partial2ReadyToArm {
            get {
                return this.Partial2ReadyToArmField;
            }
            set {
                this.Partial2ReadyToArmField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Partial3ReadyToArm {
            get {
                return this.Partial3ReadyToArmField;
            }
            set {
                this.Partial3ReadyToArmField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Partial4ReadyToArm {
            get {
                return this.Partial4ReadyToArmField;
            }
            set {
                this.Partial4ReadyToArmField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ZoneID {
            get {
                return this.ZoneIDField;
            }
            set {
                this.ZoneIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ZoneMode {
            get {
                return this.ZoneModeField;
            }
            set {
                this.ZoneModeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ZoneReadyToArm {
            get {
                return this.ZoneReadyToArmField;
            }
            set {
                this.ZoneReadyToArmField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ZoneStatus {
            get {
                return this.ZoneStatusField;
            }
            set {
                this.ZoneStatusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ZoneStatusEx {
            get {
                return this.ZoneStatusExField;
            }
            set {
                this.ZoneStatusExField = value;
            }
        }
    }
}
