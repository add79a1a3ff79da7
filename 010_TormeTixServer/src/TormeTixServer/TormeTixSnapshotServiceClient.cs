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
            myBinding.MaxReceivedMessageSize = int.MaxValue;
            myBinding.MaxBufferSize = int.MaxValue;
            myBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            // Streamed mode lets a large image arrive as a stream rather than one buffered message;
            // the size limits above are raised to the int maximum so a big snapshot is not rejected.
            myBinding.TransferMode = TransferMode.Streamed;
            AddressHeader addressHeader = AddressHeader.CreateAddressHeader("Telvato TormeTix", "net.tcp://" + ServerAddress + "/TormeTixServer/SnapshotService", 1);
            AddressHeader[] headers = new AddressHeader[1] { addressHeader };
            // The server certificate must present this DNS identity, not the host in
            // ServerAddress, or the call fails.
            EndpointIdentity id = EndpointIdentity.CreateDnsIdentity("Telvato TormeTix");
            EndpointAddress endpointaddress = new EndpointAddress(new Uri("net.tcp://" + ServerAddress + "/TormeTixServer/SnapshotService"), id, headers);
            TormeTixSnapshotCommunicationServiceClient client = new TormeTixSnapshotCommunicationServiceClient(myBinding, endpointaddress);
            client.ClientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.Custom;
            // Certificate checking is delegated to this validator, which trusts a certificate
            // that chains to a trusted root or sits in the trusted people store.
            client.ClientCredentials.ServiceCertificate.Authentication.CustomCertificateValidator = new SCClient.MyX509CertificateValidator();

            // The reply is read whole before the channel is closed, so the returned stream stays
            // readable after this method returns; a failed call aborts the channel.
            System.IO.Stream Response = new System.IO.MemoryStream();
            try
            {
                using (System.IO.Stream reply = client.GetSnapshot(snapshotId))
                {
                    reply.CopyTo(Response);
                }
            }
            catch
            {
                client.Abort();
                throw;
            }
            client.Close();
            Response.Position = 0;
            return Response;
        }

        #endregion 

    }
}
