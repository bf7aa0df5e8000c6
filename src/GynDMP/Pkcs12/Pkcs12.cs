/*
 * Loads a password-protected certificate file into an X509Certificate2, held in a settable
 * property.
 */
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.Xml;
using System.Drawing.Imaging;

namespace GynDMP.Pkcs12
{
    class Pkcs12
    {
        public X509Certificate2 certificate { get; set; }

        public Pkcs12(string fileName, string password)
        {
            // Throws a CryptographicException when the password is wrong or the file cannot be
            // parsed.
            this.certificate = new X509Certificate2(fileName, password);
        }
    }
}
