using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace TormeTixServer
{
    /// <summary>
    /// Static helper that builds a fresh net.tcp channel per call; nothing is cached or shared
    /// between calls.
    /// </summary>
    public class TormeTixSnapshotServiceClient
    {
        #region LoadSnapshot

        public static System.IO.Stream GetSnapshot(string ServerAddress, System.Guid snapshotId)
        {
            NetTcpBinding myBinding = new NetTcpBinding();
            myBinding.Security.Mode = SecurityMode.Transport;
            myBinding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
            myBinding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign;
            myBinding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
            myBinding.MaxReceivedMessageSize = 2147483647;
            myBinding.MaxBufferSize = int.MaxValue;
            myBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            // Streamed mode lets a large image arrive without buffering it whole; the size limits
            // above are raised to the int maximum so a big snapshot is not rejected.
            myBinding.TransferMode = TransferMode.Streamed;
            AddressHeader telvato = AddressHeader.CreateAddressHeader("Telvato TormeTix", "net.tcp://" + ServerAddress + "/TormeTixServer/SnapshotService", 1);
            AddressHeader[] headers = new AddressHeader[1] { telvato };
            // The server certificate must present this DNS identity, not the host in
            // ServerAddress, or the call fails.
            EndpointIdentity id = EndpointIdentity.CreateDnsIdentity("Telvato TormeTix");
            EndpointAddress endpointaddress = new EndpointAddress(new Uri("net.tcp://" + ServerAddress + "/TormeTixServer/SnapshotService"), id, headers);
            TormeTixSnapshotCommunicationServiceClient client = new TormeTixSnapshotCommunicationServiceClient(myBinding, endpointaddress);
            client.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.Custom;
            // Certificate checking is delegated entirely to this validator instead of the
            // machine's chain trust.
            client.ClientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator = new SCClient.MyX509CertificateValidator();

            System.IO.Stream Response = client.GetSnapshot(snapshotId);
            // Closing before the caller reads the returned stream relies on WCF letting a streamed
            // reply finish reading; reading after Close may fail if that does not hold.
            client.Close();
            return Response;
        }

        #endregion 

    }
}
