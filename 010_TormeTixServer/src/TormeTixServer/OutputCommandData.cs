using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net.Security;
using System.Runtime.Serialization;

namespace TormeTixServer
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OutputCommandData", Namespace="http://schemas.datacontract.org/2004/07/TormeTixServer")]
    public partial class OutputCommandData : object, System.Runtime.Serialization.IExtensibleDataObject {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int OutputIDField;
        
        private SCCommonData.OUTPUT_STATUS OutputStatusField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int OutputID {
            get {
                return this.OutputIDField;
            }
            set {
                this.OutputIDField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SCCommonData.OUTPUT_STATUS OutputStatus {
            get {
                return this.OutputStatusField;
            }
            set {
                this.OutputStatusField = value;
            }
        }
    }
}
