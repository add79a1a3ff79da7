[System.Diagnostics.DebuggerStepThrough()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class TormeTixSnapshotCommunicationServiceClient : System.ServiceModel.ClientBase<ITormeTixSnapshotCommunicationService>, ITormeTixSnapshotCommunicationService {
    
    public TormeTixSnapshotCommunicationServiceClient() {
    }
    
    public TormeTixSnapshotCommunicationServiceClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public TormeTixSnapshotCommunicationServiceClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public TormeTixSnapshotCommunicationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public TormeTixSnapshotCommunicationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public System.IO.Stream GetSnapshot(System.Guid snapshotID) {
        return base.Channel.GetSnapshot(snapshotID);
    }
    
    public System.Threading.Tasks.Task<System.IO.Stream> GetSnapshotAsync(System.Guid snapshotID) {
        return base.Channel.GetSnapshotAsync(snapshotID);
    }
}
