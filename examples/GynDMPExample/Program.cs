/*
 * Runs a DMP client through a fixed chain of jobs on one server and prints each job's outcome,
 * then prints fields of a Vitale card beneficiary read from XML. Main builds the client from
 * settings.ini beside the executable. It creates a patient under a new INS-C, reads and edits the
 * administrative data, sends a text file, finds it, downloads it and compares it, then archives,
 * unarchives and deletes it. Later jobs use values the client kept from earlier ones, so the order
 * matters. Show prints the client's response fields after each job and folds the result into
 * allDone, which sets the exit code.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using GynDMP;
using lantavo;
using RallaLin.library;

namespace GynDMPExample
{
    /// <summary>
    /// The host program's part, in short: settings.ini (beside the exe), a GynDMPClient on the DMP's URL, each DMP job in
    /// turn on a new patient, then the beneficiary of a Vitale card as the reader API gives it (XML).
    /// Usage: mono GynDMPExample.exe URL_DMP FICHIER_TEXTE CARTE_VITALE_XML
    /// Sending without CPS reads C:\certificats\authentification.p12 and signature.p12 in the working directory.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Shared by Main and Show; it must be assigned before the first Show, which reads its
        /// response properties.
        /// </summary>
        private static GynDMPClient client;
        /// <summary>
        /// Starts true and is ANDed with every job result and the file comparison, so a single
        /// failure makes the exit code 1.
        /// </summary>
        private static bool allDone = true;

        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("Usage : GynDMPExample.exe URL_DMP FICHIER_TEXTE CARTE_VITALE_XML");
                // Exit code 2 marks bad arguments, apart from 1 for a failed job.
                return 2;
            }
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            string settings = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.ini"));
            client = new GynDMPClient(args[0], DMPRunMode_Enum.dmpRunMode_Test, settings, false, null);

            // a new INS-C (22 digits) on each run, so that the example can run again on the same server
            string insc = "2770" + DateTime.Now.Ticks.ToString("D18");
            Console.WriteLine("INS-C : " + insc);
            string patient = "prefix=MME\r\nfamilyBR=DURAND\r\nfamilySP=MARTIN\r\ngiven=SOPHIE\r\n"
                + "telecomHP=tel:+33140000000\r\nadministrativeGenderCode=F\r\nbirthTime=19800415\r\n"
                + "streetAddressLine=3 rue des Lilas\r\npostalCode=75011\r\ncity=PARIS\r\ncountry=FRANCE\r\n"
                + "OPPOSITION_BRIS_DE_GLACE=false\r\nOPPOSITION_ACCES_URGENCE=false\r\n";

            // The [TD1_1] header is prefixed to the shared key=value patient lines.
            Show("Création du DMP (TD1_1)", client.dmpCreate(insc, "[TD1_1]\r\n" + patient, false));
            Show("Lecture des données administratives (TD1_3)", client.dmpLoadPatient(insc, false));
            // The text loaded by dmpLoadPatient becomes the save payload. Replace needs an exact
            // match, so if the server returns "city=PARIS" formatted differently, the data is
            // saved unchanged.
            string changed = client.dmpResponsePreFormatedData.Replace("city=PARIS", "city=LYON").Replace("postalCode=75011", "postalCode=69001");
            Show("Mise à jour des données administratives (TD1_3b)", client.dmpSavePatient(insc, changed, false));

            // The title comes from the file name without extension, e.g. "note.txt" gives
            // "title=note".
            string document = "[TD2_1]\r\ncreationDateTime=" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\nmimeType=text/plain\r\n"
                + "title=" + Path.GetFileNameWithoutExtension(args[1]) + "\r\ndescription=Consultation gynécologique\r\n"
                + "typeCode=11488-4\r\ntypeDisplayName=Compte rendu de consultation\r\ntypeOID=2.16.840.1.113883.6.1\r\n"
                + "classCode=10\r\nclassDisplayName=Compte rendu\r\nclassOID=1.2.250.1.213.1.1.4.1\r\n"
                + "confidentialityAccessCode=N\r\nconfidentialityAccessDisplayName=Normal\r\nconfidentialityAccessOID=2.16.840.1.113883.5.25\r\n"
                + "practiceCode=AMBULATOIRE\r\npracticeDisplayName=Ambulatoire\r\npracticeOID=1.2.250.1.213.1.1.4.9\r\n"
                + "registryPackageCode=04\r\nregistryPackageDisplayName=Consultation\r\n"
                + "patientId=P0001\r\nfamilySP=DURAND\r\ngiven=SOPHIE\r\nbirthTime=19800415\r\nadministrativeGenderCode=F\r\n";
            Show("Envoi du document " + args[1] + " (TD2_1)", client.dmpSendDoc(insc, args[1], document, false));
            // Read right after dmpSendDoc, because the search, the download and the temp file name
            // all use this value.
            string documentOID = client.TD2_1_documentOID;
            Console.WriteLine("TD2_1_documentOID : " + documentOID);

            Show("Recherche du document (TD3_1, FindDocuments)", client.dmpSearchDocs(insc,
                "[TD3_1]\r\nQueryName=FindDocuments\r\nXDSDocumentEntry.uniqueId=" + documentOID + "\r\n", false));
            // the document's [ExtrinsicObject_0] section alone (the jobs add their action at the end), renamed [TD3_3]
            string answer = client.dmpResponsePreFormatedData;
            // Everything from the first [TD3_1] onward is cut off, and the whole answer is kept if
            // it has none. For example, "[ExtrinsicObject_0]\r\nk=v\r\n[TD3_1]..." becomes
            // "[TD3_3]\r\nk=v\r\n".
            int end = answer.IndexOf("[TD3_1]");
            string metadata = (end < 0 ? answer : answer.Substring(0, end)).Replace("[ExtrinsicObject_0]", "[TD3_3]");
            // The parsed copy only supplies repositoryUniqueId from section TD3_3 for the
            // download.
            CMemIni found = new CMemIni();
            found.LoadFromString(metadata, false);

            Show("Téléchargement du document (TD3_2)", client.dmpDownloadDoc(insc, found.GetKeyValue("TD3_3", "repositoryUniqueId"), documentOID, false));
            string saved = Path.Combine(Path.GetTempPath(), "GynDMPExample-" + documentOID + Path.GetExtension(args[1]));
            // The && skips the comparison when saving fails. Both files are compared as whole text
            // strings.
            bool same = client.dmpDownloadedSaveToFile(saved, true) && File.ReadAllText(saved) == File.ReadAllText(args[1]);
            Console.WriteLine("Enregistré dans " + saved + " (identique au fichier envoyé : " + same + ")");
            allDone &= same;

            // The three TD3_3 jobs share the same metadata text, and deletion runs last.
            Show("Archivage du document (TD3_3)", client.dmpDocArchiver(insc, metadata, false));
            Show("Désarchivage du document (TD3_3)", client.dmpDocDesarchiver(insc, metadata, false));
            Show("Suppression du document (TD3_3)", client.dmpDocDelete(insc, metadata, false));

            Console.WriteLine();
            Console.WriteLine("== Bénéficiaire de la carte Vitale " + args[2] + " (valeur, libellé)");
            // The third argument is loaded as XML and read through an api_lec instance.
            Beneficiaire beneficiaire = new Beneficiaire(new api_lec(), XElement.Load(args[2]));
            // Each row shows the field name padded to 22 characters, its value padded to 16, then
            // the form returned with true, the label per the header line.
            foreach (BenefIdent_Fields field in new[] { BenefIdent_Fields.nomUsuel, BenefIdent_Fields.nomPatronymique, BenefIdent_Fields.prenomUsuel,
                BenefIdent_Fields.naissanceDate, BenefIdent_Fields.naissanceDateEnCarte, BenefIdent_Fields.nirCode, BenefIdent_Fields.nirCle, BenefIdent_Fields.rangDeNaissance })
                Console.WriteLine("{0,-22} {1,-16} {2}", field, beneficiaire.identValue(field), beneficiaire.identValue(field, true));
            foreach (BenefAMO_Fields field in new[] { BenefAMO_Fields.qualBenef, BenefAMO_Fields.codeRegime, BenefAMO_Fields.caisse, BenefAMO_Fields.codeGestion,
                BenefAMO_Fields.infoCompl, BenefAMO_Fields.periodeDroits1Debut, BenefAMO_Fields.periodeDroits1Fin, BenefAMO_Fields.codeService })
                Console.WriteLine("{0,-22} {1,-16} {2}", field, beneficiaire.amoValue(field), beneficiaire.amoValue(field, true));

            // 0 only if every job returned true and the downloaded file matched the one sent.
            return allDone ? 0 : 1;
        }

        /// <summary>The results of the last job, as the host program reads them.</summary>
        private static void Show(string job, bool result)
        {
            Console.WriteLine();
            Console.WriteLine("== " + job + " : " + result);
            Console.WriteLine("dmpResponseResult  : " + client.dmpResponseResult);
            Console.WriteLine("dmpResponseCode    : " + client.dmpResponseCode);
            Console.WriteLine("dmpResponseMessage : " + client.dmpResponseMessage);
            Console.WriteLine("dmpResponsePreFormatedData :");
            // Trim drops the trailing CRLF that the preformatted data ends with.
            Console.WriteLine(client.dmpResponsePreFormatedData.Trim());
            // This is how each job's result reaches the exit code.
            allDone &= result;
        }
    }
}
