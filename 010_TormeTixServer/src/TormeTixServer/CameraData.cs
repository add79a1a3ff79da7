using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net.Security;
using System.Runtime.Serialization;

namespace TormeTixServer
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CameraData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer")]
    public partial class CameraData : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int CameraIDField;
        
        private SCCommonData.CAMERA_STATE CameraStateField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int CameraID {
            get {
                return this.CameraIDField;
            }
            set {
                this.CameraIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SCCommonData.CAMERA_STATE CameraState {
            get {
                return this.CameraStateField;
            }
            set {
                this.CameraStateField = value;
            }
        }
    }
}
