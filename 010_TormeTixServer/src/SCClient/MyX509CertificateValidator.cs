using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.IdentityModel.Policy;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace SCClient
{
    /// <summary>
    /// class MyX509CertificateValidator : X509CertificateValidator
    /// </summary>
    internal class MyX509CertificateValidator : X509CertificateValidator
    {
        /// <summary>
        /// Accepts a certificate that chains to a trusted root or sits in the trusted people store;
        /// throws for any other, such as a self-signed one that is not trusted.
        /// </summary>
        /// <param name="certificate"></param>
        public override void Validate(X509Certificate2 certificate)
        {
            // Returning normally accepts the certificate; any exception thrown by the inner check
            // propagates to the caller and rejects it.
            X509CertificateValidator.PeerOrChainTrust.Validate(certificate);
        }

    }
}
