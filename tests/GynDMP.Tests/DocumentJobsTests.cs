/*
 * Exercises GynDMPClient's document jobs end to end: each test gets a freshly created patient DMP,
 * sends documents built from one fixed TD2_1 parameter block, then reads the registry back through
 * FindDocuments searches. Search answers come back as INI text. Section cuts the ExtrinsicObject
 * block of one document out of that text by its unique id and renames it, so CMemIni can read its
 * keys or it can be sent back as a TD3_3 section for update, archive and delete. The client keeps
 * the last answer in its dmpResponse properties, so every check reads them right after the call
 * that filled them. Asynchronous sends report their end through OnAsyncEndOfProcess.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using lantavo;
using Xunit;

namespace GynDMP.Tests
{
    /// <summary>
    /// The document jobs (TD2_1 send, TD3_1 search, TD3_2 download, TD3_3 change/archive/delete) through GynDMPClient
    /// against the stand-in DMP. Sending without CPS needs the PKCS#12 files of stubs/make-test-certs.sh in the working directory.
    /// </summary>
    [Collection("dmp")]
    public class DocumentJobsTests : IDisposable
    {
        /// <summary>
        /// Status value that a current, live document entry carries in search answers.
        /// </summary>
        private const string Approved = "urn:oasis:names:tc:ebxml-regrep:StatusType:Approved";
        /// <summary>
        /// ebRIM namespace, used to pick Classification and ExtrinsicObject elements out of the raw
        /// response XML.
        /// </summary>
        private static readonly XNamespace Rim = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0";
        private readonly GynDMPClient client;
        /// <summary>
        /// xunit builds a new instance for each test, so each test works on its own patient number
        /// and its own temp folder.
        /// </summary>
        private readonly string insc = DmpFixture.NewInsc();
        private readonly string folder = Path.Combine(Path.GetTempPath(), "GynDMP.Tests." + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xunit injects the DmpFixture shared by the "dmp" collection, and tests in one collection
        /// do not run in parallel. The DMP is created here so that every document job has an
        /// existing patient. A refused create stops the test with the server's message.
        /// </summary>
        public DocumentJobsTests(DmpFixture dmp)
        {
            client = dmp.NewClient();
            Directory.CreateDirectory(folder);
            Assert.True(client.dmpCreate(insc, "[TD1_1]\r\nfamilyBR=DURAND\r\ngiven=SOPHIE\r\nadministrativeGenderCode=F\r\nbirthTime=19800415\r\n", false), client.dmpResponseMessage);
        }

        public void Dispose()
        {
            // The recursive delete also removes converted and downloaded copies written beside the
            // sent files.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds the TD2_1 block for a send. The Description holds a backslash-r backslash-n
        /// escape as plain text, and the search must return it unchanged. Keys in more are appended
        /// after the final CRLF, so each extra key must end with its own CRLF.
        /// </summary>
        private static string Parameters(string mimeType, string title, string more = "")
        {
            return "[TD2_1]\r\ncreationDateTime=2024-03-01 10:30:00\r\nmimeType=" + mimeType + "\r\ntitle=" + title + "\r\ndescription=Consultation\\r\\ndu 1er mars\r\n"
                + "typeCode=11488-4\r\ntypeDisplayName=Compte rendu de consultation\r\ntypeOID=2.16.840.1.113883.6.1\r\n"
                + "classCode=10\r\nclassDisplayName=Compte rendu\r\nclassOID=1.2.250.1.213.1.1.4.1\r\n"
                + "confidentialityAccessCode=N\r\nconfidentialityAccessDisplayName=Normal\r\nconfidentialityAccessOID=2.16.840.1.113883.5.25\r\n"
                + "practiceCode=ETABLISSEMENT\r\npracticeDisplayName=Etablissement de santé\r\npracticeOID=1.2.250.1.213.1.1.4.9\r\n"
                + "registryPackageCode=04\r\nregistryPackageDisplayName=Hospitalisation\r\n"
                + "patientId=P0042\r\nfamilySP=DURAND\r\ngiven=SOPHIE\r\nbirthTime=19800415\r\nadministrativeGenderCode=F\r\n" + more;
        }

        /// <summary>
        /// Writes a small text file named after the title and sends it synchronously. It returns
        /// the unique id the client stored for the new document. The file content is what the
        /// download test later compares byte for byte.
        /// </summary>
        private string SendText(string title, string more = "")
        {
            string file = Path.Combine(folder, title + ".txt");
            File.WriteAllText(file, "Compte rendu : " + title + "\r\nExamen normal.\r\n");
            Assert.True(client.dmpSendDoc(insc, file, Parameters("text/plain", title, more), false), client.dmpResponseCode + " " + client.dmpResponseMessage);
            return client.TD2_1_documentOID;
        }

        /// <summary>FindDocuments (with the extra statuses given): the INI text of the answer.</summary>
        private string Find(string statuses = "")
        {
            // Extra statuses are comma-separated, as in the archive test. The tests list
            // Deprecated or Archived here whenever they need those entries in the answer.
            Assert.True(client.dmpSearchDocs(insc, "[TD3_1]\r\nQueryName=FindDocuments\r\nstatus=" + statuses + "\r\n", false), client.dmpResponseMessage);
            return client.dmpResponsePreFormatedData;
        }

        /// <summary>The [ExtrinsicObject_N] section of a search answer holding a document, renamed as asked ("" if none).</summary>
        private static string Section(string answer, string uniqueId, string name)
        {
            // Splitting on CRLF plus "[" drops the opening bracket from every section but the
            // first. Matching the whole uniqueId line, with a CRLF on both sides, stops an id from
            // matching a longer id that starts with it.
            string section = answer.Split(new[] { "\r\n[" }, StringSplitOptions.None)
                .FirstOrDefault(s => s.StartsWith("ExtrinsicObject_") && s.Contains("\r\nXDSDocumentEntry.uniqueId=" + uniqueId + "\r\n"));
            // Everything after the first ']' is kept under the new header, so
            // "ExtrinsicObject_2]\r\nName=..." becomes "[doc]\r\nName=...". An empty result loads
            // as an empty INI, so every key read from it is empty, and the delete check relies on
            // that.
            return section == null ? string.Empty : "[" + name + "]" + section.Substring(section.IndexOf(']') + 1);
        }

        private static CMemIni Ini(string text)
        {
            CMemIni ini = new CMemIni();
            // Passing false replaces any earlier content, as the CMemIni test shows.
            ini.LoadFromString(text, false);
            return ini;
        }

        [Fact]
        public void SendDoc_Pdf_IsConvertedToPdfA1()
        {
            // dmpSendDoc looks for AppDomain.CurrentDomain.BaseDirectory + "gs", the folder the build makes beside the binaries;
            // under Mono, xunit's test AppDomain gives that base directory without its final '/'.
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "gs");
            string file = Path.Combine(folder, "echo.pdf");
            string content = "BT /F1 12 Tf 20 150 Td (Echographie pelvienne) Tj 0 -20 Td (Examen normal) Tj ET";
            // The PDF is written by hand. Its /Length is content.Length, which equals the byte
            // count because the text is ASCII.
            File.WriteAllText(file, "%PDF-1.4\n1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n2 0 obj << /Type /Pages /Kids [3 0 R] /Count 1 >> endobj\n"
                + "3 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >> endobj\n"
                + "4 0 obj << /Length " + content.Length + " >> stream\n" + content + "\nendstream endobj\n"
                + "5 0 obj << /Type /Font /Subtype /Type1 /BaseFont /Helvetica >> endobj\ntrailer << /Root 1 0 R >>\n%%EOF\n", Encoding.ASCII);

            Assert.True(client.dmpSendDoc(insc, file, Parameters("application/pdf", "Echographie"), false), client.dmpResponseCode + " " + client.dmpResponseMessage);
            // The converted copy is written with "A1.pdf" appended to the full source name, which
            // gives echo.pdfA1.pdf. The XMP pdfaid part 1 marker shows that the PDF/A-1 conversion
            // ran.
            Assert.Contains("pdfaid:part='1'", File.ReadAllText(file + "A1.pdf", Encoding.ASCII));
            CMemIni found = Ini(Section(Find(), client.TD2_1_documentOID, "doc"));
            Assert.Equal("urn:ihe:iti:xds-sd:pdf:2008", found.GetKeyValue("doc", "mimeTypeCode"));
        }

        [Fact]
        public void SendDoc_Replace_DeprecatesTheOldEntry()
        {
            string old = SendText("Premier");
            // The second send names the first document's id in replaceuniqueid.
            string replacing = SendText("Second", "action=replace\r\nreplaceuniqueid=" + old + "\r\n");

            // Deprecated is listed so that the replaced entry still shows up in the answer.
            string answer = Find("urn:oasis:names:tc:ebxml-regrep:StatusType:Deprecated");
            Assert.Equal("urn:oasis:names:tc:ebxml-regrep:StatusType:Deprecated", Ini(Section(answer, old, "d")).GetKeyValue("d", "status"));
            Assert.Equal(Approved, Ini(Section(answer, replacing, "d")).GetKeyValue("d", "status"));
        }

        [Fact]
        public void SendDoc_Text_IsFoundUnderItsUniqueId_WithTheSentMetadata()
        {
            string oid = SendText("Consultation");
            Assert.Equal("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success", client.dmpResponseCode);
            Assert.StartsWith("2.25.1234567.1.0.", oid);
            // A search by uniqueId counts 1, unlike the plain search below, which also finds the
            // signature.
            Assert.True(client.dmpSearchDocs(insc, "[TD3_1]\r\nQueryName=FindDocuments\r\nXDSDocumentEntry.uniqueId=" + oid + "\r\n", false));
            Assert.Equal("1", Ini(client.dmpResponsePreFormatedData).GetKeyValue("TD3_1", "count"));

            string answer = Find();
            Assert.Equal("2", Ini(answer).GetKeyValue("TD3_1", "count"));   // the document and its signature
            CMemIni doc = Ini(Section(answer, oid, "doc"));
            Assert.Equal("Consultation", doc.GetKeyValue("doc", "Name"));
            Assert.Equal("Consultation\\r\\ndu 1er mars", doc.GetKeyValue("doc", "Description"));
            Assert.Equal("11488-4", doc.GetKeyValue("doc", "typeCode"));
            Assert.Equal("Compte rendu", doc.GetKeyValue("doc", "classDisplayName"));
            Assert.Equal("urn:ihe:iti:xds-sd:text:2008", doc.GetKeyValue("doc", "mimeTypeCode"));
            Assert.Equal("SA07", doc.GetKeyValue("doc", "secteurActiviteCode"));
            // creationDateTime is read as local time and stored in UTC, so the expected value is
            // converted the same way. The result therefore follows the machine's time zone.
            Assert.Equal(DateTime.Parse("2024-03-01 10:30:00").ToUniversalTime().ToString("yyyyMMddHHmmss"), doc.GetKeyValue("doc", "serviceStartTime"));
            // Line breaks in sourcePatientInfo stay in the INI value as literal backslash escapes.
            Assert.Equal("PID-5|DURAND^SOPHIE^^^^^L\\r\\nPID-7|19800415\\r\\nPID-8|F\\r\\n", doc.GetKeyValue("doc", "sourcePatientInfo"));
            Assert.Equal(insc + "^^^&1.2.250.1.213.1.4.2&ISO^INS-C^^20100522", doc.GetKeyValue("doc", "XDSDocumentEntry.patientId"));
            Assert.Equal(Approved, doc.GetKeyValue("doc", "status"));
            Assert.Equal("1", doc.GetKeyValue("doc", "VersionInfo"));
            Assert.StartsWith("urn:uuid:", doc.GetKeyValue("doc", "registryObject"));

            string special = SendText("Echo & Doppler <J+1>");   // XML special characters in the CDA
            // The name must come back decoded, not as entity text.
            Assert.Equal("Echo & Doppler <J+1>", Ini(Section(Find(), special, "doc")).GetKeyValue("doc", "Name"));
        }

        [Fact]
        public void SendDoc_MaskedFromPatient_EachClassificationHasItsOwnId()
        {
            string oid = SendText("Consultation", "confidentialityAccessPatientCode=INVISIBLE_PATIENT\r\nconfidentialityAccessPatientOID=1.2.250.1.213.1.1.4.13\r\n"
                + "confidentialityAccessPatientDisplayName=Document non visible par le patient\r\n");
            Assert.Equal("INVISIBLE_PATIENT", Ini(Section(Find(), oid, "doc")).GetKeyValue("doc", "confidentialityAccessPatientCode"));
            // Gathers the id of every Classification in the whole response, not just this
            // document's. The count comparison fails on any duplicate.
            string[] ids = XElement.Parse(client.dmpResponseXML).Descendants(Rim + "Classification").Select(c => (string)c.Attribute("id")).ToArray();
            Assert.Equal(ids.Length, ids.Distinct().Count());
        }

        [Fact]
        public async Task SendDoc_Async_Twice_OnOneClient_EndsOnceEach()
        {
            string file = Path.Combine(folder, "cr.txt");
            File.WriteAllText(file, "Compte rendu");
            int ends = 0;
            TaskCompletionSource<bool> first = new TaskCompletionSource<bool>(), second = new TaskCompletionSource<bool>();
            // Interlocked gives each end event its own number, so the first end completes first
            // and every later end goes to second. TrySetResult ignores extra completions, which is
            // why ends is counted separately.
            client.OnAsyncEndOfProcess += (sender, e) => (Interlocked.Increment(ref ends) == 1 ? first : second).TrySetResult(client.dmpResponseResult);

            Assert.True(client.dmpSendDoc(insc, file, Parameters("text/plain", "Premier"), true), client.dmpResponseMessage);
            // WhenAny with a 30 s delay bounds the wait, and Assert.Same fails if the delay
            // finished first.
            Assert.Same(first.Task, await Task.WhenAny(first.Task, Task.Delay(30000)));
            // The second send starts only after the first has ended, on the same client and the
            // same file.
            Assert.True(client.dmpSendDoc(insc, file, Parameters("text/plain", "Second"), true), client.dmpResponseMessage);
            Assert.Same(second.Task, await Task.WhenAny(second.Task, Task.Delay(30000)));
            Assert.True(second.Task.Result, client.dmpResponseMessage);
            await Task.Delay(200);   // a second handler would end the same answer again right after
            // A count of 2 means each asynchronous job raised the event exactly once.
            Assert.Equal(2, ends);
        }

        [Fact]
        public void SearchDocs_FindSubmissionSets_ChainsToTheDocuments()
        {
            string oid = SendText("Consultation");
            // The FindSubmissionSets answer also lists the documents of the sets it found, so the
            // sent document's section is present.
            Assert.True(client.dmpSearchDocs(insc, "[TD3_1]\r\nQueryName=FindSubmissionSets\r\n", false), client.dmpResponseMessage);
            Assert.Equal("urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success", client.dmpResponseCode);
            Assert.Equal("2", Ini(client.dmpResponsePreFormatedData).GetKeyValue("TD3_1", "count"));
            Assert.Equal("Consultation", Ini(Section(client.dmpResponsePreFormatedData, oid, "doc")).GetKeyValue("doc", "Name"));
        }

        [Fact]
        public void DownloadDoc_SavesTheSentBytes_AndTheCdaPreview()
        {
            string oid = SendText("Consultation");
            // The download needs the repository id reported by the search, together with the
            // document's unique id.
            string repository = Ini(Section(Find(), oid, "doc")).GetKeyValue("doc", "repositoryUniqueId");

            Assert.True(client.dmpDownloadDoc(insc, repository, oid, false), client.dmpResponseMessage);
            string saved = Path.Combine(folder, "saved.txt"), preview = Path.Combine(folder, "preview.xml");
            Assert.True(client.dmpDownloadedSaveToFile(saved, true));
            // The saved bytes must equal the file that SendText wrote.
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "Consultation.txt")), File.ReadAllBytes(saved));
            Assert.True(client.dmpDownloadedPreviewCDA(preview, true));
            string cda = File.ReadAllText(preview);
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n<?xml-stylesheet type=\"text/xsl\" href=\"cda_asip.xsl\"?>\r\n<ClinicalDocument ", cda);
            Assert.Contains("<id root=\"" + oid + "\"", cda);

            Assert.False(client.dmpDownloadDoc(insc, repository, oid + ".9", false));   // unknown document: no CDA in the answer
            // The preview works on the last answer, which here is the failed one.
            Assert.False(client.dmpDownloadedPreviewCDA(preview, true));
        }

        [Fact]
        public void DocSetAttributes_MakesANewVersion()
        {
            string oid = SendText("Consultation");
            // The search section, renamed TD3_3, is sent back whole, with a changed Name and added
            // event code keys.
            string section = Section(Find(), oid, "TD3_3").Replace("\r\nName=Consultation\r\n", "\r\nName=Consultation gynécologique\r\n")
                + "eventCodeListCode=GYN\r\neventCodeListOID=1.2.250.1.213.2.12\r\neventCodeListDisplayName=Gynécologie\r\n";

            Assert.True(client.dmpDocSetAttributes(insc, section, false), client.dmpResponseCode + " " + client.dmpResponseMessage);
            CMemIni doc = Ini(Section(Find(), oid, "doc"));
            Assert.Equal("Consultation gynécologique", doc.GetKeyValue("doc", "Name"));
            // The update produces version 2 under the same unique id.
            Assert.Equal("2", doc.GetKeyValue("doc", "VersionInfo"));
            // authorInstitution1 is not among the sent parameters, so it comes from the client's
            // own settings.
            Assert.Equal("Cabinet du Dr MARTIN^^^^^&1.2.250.1.71.4.2.2&ISO^IDNST^^^3810002345678", doc.GetKeyValue("doc", "authorInstitution1"));
            Assert.Equal(Approved, doc.GetKeyValue("doc", "status"));
            // the event code classifies the document entry itself
            XElement entry = XElement.Parse(client.dmpResponseXML).Descendants(Rim + "ExtrinsicObject").Single(o => (string)o.Attribute("id") == doc.GetKeyValue("doc", "id"));
            // Exactly one child Classification with this scheme must exist, and it must point back
            // at the entry's own id.
            Assert.Equal(doc.GetKeyValue("doc", "id"), (string)entry.Elements(Rim + "Classification")
                .Single(c => (string)c.Attribute("classificationScheme") == "urn:uuid:2c6b8cb7-8b2a-4051-b291-b1ae6a575ef4").Attribute("classifiedObject"));
        }

        [Fact]
        public void DocArchiver_Desarchiver_Delete_SeenBySearch()
        {
            string oid = SendText("Consultation");
            // The section is taken once and reused for all three calls, so every call targets the
            // same entry.
            string section = Section(Find(), oid, "TD3_3");
            // The search lists Archived and Deleted so the entry stays visible while it is
            // archived. After the delete, Section finds nothing and the status reads as empty.
            Func<string> status = () => Ini(Section(Find("urn:asip:ci-sis:2010:StatusType:Archived,urn:asip:ci-sis:2010:StatusType:Deleted"), oid, "d")).GetKeyValue("d", "status");

            Assert.True(client.dmpDocArchiver(insc, section, false), client.dmpResponseMessage);
            Assert.Equal("urn:asip:ci-sis:2010:StatusType:Archived", status());
            Assert.True(client.dmpDocDesarchiver(insc, section, false), client.dmpResponseMessage);
            Assert.Equal(Approved, status());
            Assert.True(client.dmpDocDelete(insc, section, false), client.dmpResponseMessage);
            Assert.Equal(string.Empty, status());

            Assert.False(client.dmpDocDelete(insc, section, false));   // nothing left to delete
            // The refused second delete sets this code in the response code.
            Assert.Equal("XDSMetadataUpdateError", client.dmpResponseCode);
        }

        [Fact]
        public void SendDoc_PatientWithoutDmp_GivesTheRegistryError()
        {
            string file = Path.Combine(folder, "cr.txt");
            File.WriteAllText(file, "Compte rendu");
            // A fresh INSC for which no DMP was ever created.
            Assert.False(client.dmpSendDoc(DmpFixture.NewInsc(), file, Parameters("text/plain", "Consultation"), false));
            Assert.Equal("XDSUnknownPatientId", client.dmpResponseCode);
            Assert.StartsWith("Patient inconnu (pas de DMP)", client.dmpResponseMessage);
        }
    }
}
