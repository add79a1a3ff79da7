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
        /// Empty 
        /// </summary>
        /// <param name="certificate"></param>
        public override void Validate(X509Certificate2 certificate)
        {
        }

    }
}
