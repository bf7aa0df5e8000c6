using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;

namespace GynDMP.Pkcs11
{
    class Pkcs11
    {
        public X509Certificate2 authentificationCertificate { get; set; }
        public X509Certificate2 signatureCertificate { get; set; }

        private IPkcs11Library library;
        private ISession session;

        public Pkcs11(DMPRunMode_Enum runMode)
        {
            // Module PKCS#11 du logiciel de la carte CPS, trouvé par la recherche de bibliothèques du système.
            // Throws Pkcs11Exception / UnmanagedException when the module, the reader or the card is missing.
            string module = (Environment.OSVersion.Platform == PlatformID.Unix) ? "libcps3_pkcs11_lux.so" : "cps3_pkcs11_w64.dll";
            Pkcs11InteropFactories factories = new Pkcs11InteropFactories();
            library = factories.Pkcs11LibraryFactory.LoadPkcs11Library(factories, module, AppType.MultiThreaded);
            ISlot slot = library.GetSlotList(SlotsType.WithTokenPresent)[0];
            session = slot.OpenSession(SessionType.ReadOnly);

            // Code porteur saisi sur le clavier du lecteur seulement
            if (slot.GetTokenInfo().TokenFlags.ProtectedAuthenticationPath)
                session.Login(CKU.CKU_USER, (string)null);

            List<IObjectAttribute> certificateTemplate = new List<IObjectAttribute>();
            certificateTemplate.Add(session.Factories.ObjectAttributeFactory.Create(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE));
            foreach (IObjectHandle certificateHandle in session.FindAllObjects(certificateTemplate))
            {
                List<IObjectAttribute> attributes = session.GetAttributeValue(certificateHandle, new List<CKA> { CKA.CKA_VALUE, CKA.CKA_ID });
                Pkcs11Certificate certificate = new Pkcs11Certificate(attributes[0].GetValueAsByteArray());

                // Clé privée de même CKA_ID : la signature se fait sur la carte
                List<IObjectAttribute> keyTemplate = new List<IObjectAttribute>();
                keyTemplate.Add(session.Factories.ObjectAttributeFactory.Create(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY));
                keyTemplate.Add(session.Factories.ObjectAttributeFactory.Create(CKA.CKA_ID, attributes[1].GetValueAsByteArray()));
                List<IObjectHandle> keys = session.FindAllObjects(keyTemplate);
                if (keys.Count > 0)
                    certificate.cardPrivateKey = new Pkcs11RSA(session, keys[0], ((RSA)certificate.PublicKey.Key).ExportParameters(false));

                bool nonRepudiation = false;
                foreach (X509Extension extension in certificate.Extensions)
                {
                    X509KeyUsageExtension keyUsage = extension as X509KeyUsageExtension;
                    if (keyUsage != null && (keyUsage.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0)
                        nonRepudiation = true;
                }
                if (nonRepudiation)
                    this.signatureCertificate = certificate;
                else
                    this.authentificationCertificate = certificate;
            }
        }
    }

    // Certificat lu sur la carte, avec sa clé privée qui signe sur la carte.
    // X509Certificate2.PrivateKey ne peut pas la porter : Mono (6.x) n'y accepte qu'une clé exportable,
    // .NET Framework qu'une clé CSP. Le signataire prend donc cardPrivateKey quand le certificat en a une.
    class Pkcs11Certificate : X509Certificate2
    {
        public RSA cardPrivateKey { get; set; }

        public Pkcs11Certificate(byte[] rawData) : base(rawData)
        {
        }
    }

    // Clé RSA dont la partie privée reste sur la carte : chaque signature est faite par la carte (CKM_RSA_PKCS).
    class Pkcs11RSA : RSA
    {
        private static readonly byte[] sha256DigestInfo = { 0x30, 0x31, 0x30, 0x0d, 0x06, 0x09, 0x60, 0x86, 0x48, 0x01, 0x65, 0x03, 0x04, 0x02, 0x01, 0x05, 0x00, 0x04, 0x20 };

        private ISession session;
        private IObjectHandle privateKey;
        private RSAParameters publicKey;

        public Pkcs11RSA(ISession session, IObjectHandle privateKey, RSAParameters publicKey)
        {
            this.session = session;
            this.privateKey = privateKey;
            this.publicKey = publicKey;
            KeySizeValue = publicKey.Modulus.Length * 8;
            LegalKeySizesValue = new KeySizes[] { new KeySizes(KeySizeValue, KeySizeValue, 0) };
        }

        public override string SignatureAlgorithm { get { return "RSA"; } }
        public override string KeyExchangeAlgorithm { get { return "RSA"; } }

        public override RSAParameters ExportParameters(bool includePrivateParameters)
        {
            if (includePrivateParameters)
                throw new CryptographicException("La clé privée reste sur la carte CPS");
            return publicKey;
        }

        public override void ImportParameters(RSAParameters parameters)
        {
            throw new NotSupportedException();
        }

        // Signature PKCS#1 v1.5 d'un DigestInfo par la carte
        private byte[] cardSign(byte[] digestInfo)
        {
            using (IMechanism mechanism = session.Factories.MechanismFactory.Create(CKM.CKM_RSA_PKCS))
                return session.Sign(mechanism, privateKey, digestInfo);
        }

        // Mono : RSAPKCS1SignatureFormatter passe le bloc complété (00 01 FF .. FF 00 DigestInfo, zéros de tête parfois ôtés)
        public override byte[] DecryptValue(byte[] rgb)
        {
            int i = 0;
            while (i < rgb.Length && rgb[i] == 0x00)
                i++;
            if (i >= rgb.Length || rgb[i] != 0x01)
                throw new CryptographicException("Bloc PKCS#1 de type 1 attendu");
            i++;
            while (i < rgb.Length && rgb[i] == 0xFF)
                i++;
            if (i >= rgb.Length || rgb[i] != 0x00)
                throw new CryptographicException("Bloc PKCS#1 de type 1 attendu");
            i++;
            byte[] digestInfo = new byte[rgb.Length - i];
            Array.Copy(rgb, i, digestInfo, 0, digestInfo.Length);
            return cardSign(digestInfo);
        }

        public override byte[] SignHash(byte[] hash, HashAlgorithmName hashAlgorithm, RSASignaturePadding padding)
        {
            if (padding != RSASignaturePadding.Pkcs1)
                throw new CryptographicException("Seul le remplissage PKCS#1 v1.5 est possible");
            if (hashAlgorithm != HashAlgorithmName.SHA256)
                throw new CryptographicException("Algorithme de hachage non pris en charge : " + hashAlgorithm.Name);
            byte[] prefix = sha256DigestInfo;
            byte[] digestInfo = new byte[prefix.Length + hash.Length];
            Array.Copy(prefix, digestInfo, prefix.Length);
            Array.Copy(hash, 0, digestInfo, prefix.Length, hash.Length);
            return cardSign(digestInfo);
        }
    }
}
