/*
 * Creates a DMP for a fresh INS-C, sends a plain-text report with a client built to use the CPS
 * card, then checks the answer and the request the client traced. The request is read back from
 * the per-instance temporary folder: it must name the card holder as author, and the signature
 * document inside it must carry the card's own signing certificate. The DmpFixture, and so the one
 * in-process server, is shared by every test of the "dmp" collection, while the folder belongs to
 * this instance and Dispose deletes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace GynDMP.Tests
{
    /// <summary>
    /// Sending a document signed with the CPS card: the SoftHSM2 token of stubs/cps/make-token.sh, reached through
    /// SOFTHSM2_CONF and LD_LIBRARY_PATH (the folder of libcps3_pkcs11_lux.so).
    /// </summary>
    [Collection("dmp")]
    public class CpsTests : IDisposable
    {
        private readonly DmpFixture dmp;
        /// <summary>
        /// Ends with a directory separator so that plain concatenation, as in folder + "cps.txt",
        /// lands inside the folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "GynDMP.Tests." + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public CpsTests(DmpFixture dmp)
        {
            this.dmp = dmp;
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SendDoc_WithCps_IsSignedOnTheCard()
        {
            string insc = DmpFixture.NewInsc();
            Directory.CreateDirectory(folder);
            GynDMPClient client = dmp.NewClient(true);
            client.userId = "810002345678";
            client.userNom = "MARTIN";
            client.userPrenom = "CLAIRE";
            // Tracing writes each request and response into the folder; the request file read at
            // the end, request_TD2_1.xml, starts with the request prefix set here.
            client.traceEnabled = true;
            client.traceFolder = folder;
            client.traceRequestPrefixFile = "request_";
            client.traceResponsePrefixFile = "response_";
            Assert.True(client.dmpCreate(insc, "[TD1_1]\r\nfamilyBR=DURAND\r\ngiven=SOPHIE\r\nadministrativeGenderCode=F\r\nbirthTime=19800415\r\n", false), client.dmpResponseMessage);

            string file = folder + "cps.txt";
            File.WriteAllText(file, "Compte rendu signé par la carte CPS\r\n");
            string parameters = "[TD2_1]\r\ncreationDateTime=2024-03-01 10:30:00\r\nmimeType=text/plain\r\ntitle=Consultation\r\ndescription=Consultation\r\n"
                + "typeCode=11488-4\r\ntypeDisplayName=Compte rendu de consultation\r\ntypeOID=2.16.840.1.113883.6.1\r\n"
                + "classCode=10\r\nclassDisplayName=Compte rendu\r\nclassOID=1.2.250.1.213.1.1.4.1\r\n"
                + "confidentialityAccessCode=N\r\nconfidentialityAccessDisplayName=Normal\r\nconfidentialityAccessOID=2.16.840.1.113883.5.25\r\n"
                + "practiceCode=AMBULATOIRE\r\npracticeDisplayName=Ambulatoire\r\npracticeOID=1.2.250.1.213.1.1.4.9\r\n"
                + "registryPackageCode=04\r\nregistryPackageDisplayName=Consultation\r\n"
                + "patientId=P0042\r\nfamilySP=DURAND\r\ngiven=SOPHIE\r\nbirthTime=19800415\r\nadministrativeGenderCode=F\r\n";
            Assert.True(client.dmpSendDoc(insc, file, parameters, false), client.dmpResponseCode + " " + client.dmpResponseMessage);
            Assert.Equal("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success", client.dmpResponseCode);

            // The request as sent: the CPS holder as author, and a signature document signed with the card's signature certificate
            string request = File.ReadAllText(folder + "request_TD2_1.xml");
            // The author string appears with &amp; because the traced request is read as raw XML
            // text, not parsed.
            Assert.Contains("810002345678^MARTIN^CLAIRE^^^^^^&amp;1.2.250.1.71.4.2.1&amp;ISO^D^^^IDNPS", request);
            XNamespace ds = "http://www.w3.org/2000/09/xmldsig#";
            // Each xds-b Document is base64 text; decoded as UTF-8, exactly one of them must hold
            // a SignatureValue, since Single throws on none or several.
            XDocument signature = XDocument.Parse(XDocument.Parse(request).Descendants((XNamespace)"urn:ihe:iti:xds-b:2007" + "Document")
                .Select(d => Encoding.UTF8.GetString(Convert.FromBase64String(d.Value))).Single(d => d.Contains("SignatureValue")));
            X509Certificate2 signer = new X509Certificate2(Convert.FromBase64String(signature.Descendants(ds + "X509Certificate").Single().Value));
            // sign.der sits in the folder of the SoftHSM2 configuration; equal thumbprints show
            // the signature was made with the card's certificate, not some other key.
            X509Certificate2 card = new X509Certificate2(Path.Combine(Path.GetDirectoryName(Environment.GetEnvironmentVariable("SOFTHSM2_CONF")), "sign.der"));
            Assert.Equal(card.Thumbprint, signer.Thumbprint);
        }
    }
}
