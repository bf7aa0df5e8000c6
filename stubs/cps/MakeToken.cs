// Stand-in for the personalisation of a test CPS card (the health professional's card, a device not available here):
// writes a certificate and its RSA private key onto the SoftHSM2 token that stands for the card, both with the same
// CKA_ID, both non-private objects (CKA_PRIVATE = false) so that the key signs without any PIN.
// Usage: mono MakeToken.exe <pkcs11 module> <token label> <id hex> <label> <certificate.der> <PKCS#1 key.der> [<id hex> <label> <cert> <key>]...
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Net.Pkcs11Interop.Common;
using Net.Pkcs11Interop.HighLevelAPI;
using Net.Pkcs11Interop.HighLevelAPI.Factories;

class MakeToken
{
    static int Main(string[] args)
    {
        Pkcs11InteropFactories factories = new Pkcs11InteropFactories();
        using (IPkcs11Library library = factories.Pkcs11LibraryFactory.LoadPkcs11Library(factories, args[0], AppType.MultiThreaded))
        {
            ISlot slot = library.GetSlotList(SlotsType.WithTokenPresent).Find(s => s.GetTokenInfo().Label == args[1]);
            using (ISession session = slot.OpenSession(SessionType.ReadWrite))
            {
                IObjectAttributeFactory a = session.Factories.ObjectAttributeFactory;
                for (int i = 2; i + 3 < args.Length; i += 4)
                {
                    byte[] id = ConvertUtils.HexStringToBytes(args[i]);
                    byte[] der = File.ReadAllBytes(args[i + 2]);
                    X509Certificate2 certificate = new X509Certificate2(der);
                    byte[][] k = ReadRsaPrivateKey(File.ReadAllBytes(args[i + 3]));

                    session.CreateObject(new List<IObjectAttribute> {
                        a.Create(CKA.CKA_CLASS, CKO.CKO_CERTIFICATE), a.Create(CKA.CKA_CERTIFICATE_TYPE, CKC.CKC_X_509),
                        a.Create(CKA.CKA_TOKEN, true), a.Create(CKA.CKA_PRIVATE, false), a.Create(CKA.CKA_LABEL, args[i + 1]),
                        a.Create(CKA.CKA_ID, id), a.Create(CKA.CKA_SUBJECT, certificate.SubjectName.RawData),
                        a.Create(CKA.CKA_ISSUER, certificate.IssuerName.RawData), a.Create(CKA.CKA_VALUE, der) });
                    session.CreateObject(new List<IObjectAttribute> {
                        a.Create(CKA.CKA_CLASS, CKO.CKO_PRIVATE_KEY), a.Create(CKA.CKA_KEY_TYPE, CKK.CKK_RSA),
                        a.Create(CKA.CKA_TOKEN, true), a.Create(CKA.CKA_PRIVATE, false), a.Create(CKA.CKA_SENSITIVE, true),
                        a.Create(CKA.CKA_SIGN, true), a.Create(CKA.CKA_LABEL, args[i + 1]), a.Create(CKA.CKA_ID, id),
                        a.Create(CKA.CKA_SUBJECT, certificate.SubjectName.RawData),
                        a.Create(CKA.CKA_MODULUS, k[1]), a.Create(CKA.CKA_PUBLIC_EXPONENT, k[2]), a.Create(CKA.CKA_PRIVATE_EXPONENT, k[3]),
                        a.Create(CKA.CKA_PRIME_1, k[4]), a.Create(CKA.CKA_PRIME_2, k[5]), a.Create(CKA.CKA_EXPONENT_1, k[6]),
                        a.Create(CKA.CKA_EXPONENT_2, k[7]), a.Create(CKA.CKA_COEFFICIENT, k[8]) });
                    Console.WriteLine("CPS token: " + args[i + 1] + " (CKA_ID " + args[i] + ") " + certificate.Subject);
                }
            }
        }
        return 0;
    }

    // RSAPrivateKey (PKCS#1) DER: SEQUENCE of 9 INTEGERs (version, n, e, d, p, q, dp, dq, qinv), unsigned big-endian
    static byte[][] ReadRsaPrivateKey(byte[] der)
    {
        int pos = 0;
        ReadHeader(der, ref pos);
        byte[][] values = new byte[9][];
        for (int n = 0; n < 9; n++)
        {
            int length = ReadHeader(der, ref pos);
            int start = pos;
            while (length > 1 && der[start] == 0) { start++; length--; }
            values[n] = new byte[length];
            Array.Copy(der, start, values[n], 0, length);
            pos = start + length;
        }
        return values;
    }

    static int ReadHeader(byte[] der, ref int pos)
    {
        pos++;
        int length = der[pos++];
        if (length > 0x80)
        {
            int count = length & 0x7F;
            length = 0;
            for (int i = 0; i < count; i++)
                length = (length << 8) | der[pos++];
        }
        return length;
    }
}
