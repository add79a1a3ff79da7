using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net.Security;
using System.Runtime.Serialization;

namespace TormeTixServer
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DeviceConnectionStatusData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer")]
    public partial class DeviceConnectionStatusData : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private SCCommonData.CONNECTION_STATUS ConnectionStatusField;
        
        private System.Guid DeviceIDField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SCCommonData.CONNECTION_STATUS ConnectionStatus {
            get {
                return this.ConnectionStatusField;
            }
            set {
                this.ConnectionStatusField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceID {
            get {
                return this.DeviceIDField;
            }
            set {
                this.DeviceIDField = value;
            }
        }
    }
}
