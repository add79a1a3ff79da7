// Stand-in for the product's snapshot service: serves the image files of one folder, each
// named after its snapshot id (<guid>.jpg and the like).
namespace TormeTixServerStandIn
{
    using System;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;

    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface ITormeTixSnapshotCommunicationService
    {
        [OperationContract]
        Stream GetSnapshot(Guid snapshotID);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class TormeTixSnapshotCommunicationService : ITormeTixSnapshotCommunicationService
    {
        private readonly string folder;

        public TormeTixSnapshotCommunicationService(string folder)
        {
            this.folder = folder;
        }

        public Stream GetSnapshot(Guid snapshotID)
        {
            string file = Directory.GetFiles(folder, snapshotID.ToString() + ".*").FirstOrDefault();
            if (file == null)
            {
                throw new FaultException("No snapshot " + snapshotID);
            }
            return File.OpenRead(file);
        }
    }
}
