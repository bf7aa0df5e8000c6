/*
 * Runs GynDMPClient's patient jobs: create, reactivation, load and save, both synchronously and
 * asynchronously, plus the production refusal of a test card and request/response tracing. Patient
 * builds one fixed patient block under any section name, so the same text serves as the TD1_1
 * create request and as the TD1_3 reference compared with what dmpLoadPatient returns. Each test
 * takes fresh INSC values and a new client from DmpFixture, so no two tests share a patient. After
 * each call, the test reads the code, message, XML and INI text that the client kept from that
 * answer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using lantavo;
using Xunit;

namespace GynDMP.Tests
{
    /// <summary>The patient jobs (TD1_1, TD1_2, TD1_3, TD1_3b) through GynDMPClient against the stand-in DMP.</summary>
    [Collection("dmp")]
    public class PatientJobsTests
    {
        /// <summary>
        /// Shared by the "dmp" collection and injected by xunit; it hands out clients and new
        /// patient numbers.
        /// </summary>
        private readonly DmpFixture dmp;

        public PatientJobsTests(DmpFixture dmp)
        {
            this.dmp = dmp;
        }

        /// <summary>
        /// The opposition flags are sent in lowercase, and the load test shows they come back
        /// capitalised.
        /// </summary>
        private static string Patient(string section)
        {
            return "[" + section + "]\r\nprefix=MME\r\nfamilyBR=DURAND\r\nfamilySP=MARTIN\r\ngiven=SOPHIE\r\n"
                + "telecomHP=tel:+33140000000\r\ntelecomMC=tel:+33600000000\r\ntelecomMailto=mailto:sophie.durand@example.fr\r\nadministrativeGenderCode=F\r\nbirthTime=19800415\r\n"
                + "streetAddressLine=3 rue des Lilas\r\npostalCode=75011\r\ncity=PARIS\r\ncountry=FRANCE\r\n"
                + "OPPOSITION_BRIS_DE_GLACE=true\r\nOPPOSITION_ACCES_URGENCE=false\r\n";
        }

        /// <summary>
        /// Fails the test at once with the server message if creation is refused, so later steps
        /// always start from an existing DMP.
        /// </summary>
        private GynDMPClient Created(string insc)
        {
            GynDMPClient client = dmp.NewClient();
            Assert.True(client.dmpCreate(insc, Patient("TD1_1"), false), client.dmpResponseMessage);
            return client;
        }

        private static CMemIni Ini(string text)
        {
            CMemIni ini = new CMemIni();
            ini.LoadFromString(text, false);
            return ini;
        }

        [Fact]
        public void Create_NewPatient_ThenAgain_IsRefused()
        {
            string insc = DmpFixture.NewInsc();
            GynDMPClient client = Created(insc);
            Assert.Equal("CREA_RD", client.dmpResponseCode);
            // The response carries a different HL7 interaction id from the one the trace test
            // reads in the create request.
            Assert.Contains("PRPA_IN201312UV02", client.dmpResponseXML);

            // A second create for the same INSC is refused, and both the code and the French
            // message are set.
            Assert.False(client.dmpCreate(insc, Patient("TD1_1"), false));
            Assert.Equal("DMPAlreadyExists", client.dmpResponseCode);
            Assert.Equal("Un DMP existe déjà pour ce patient", client.dmpResponseMessage);
        }

        [Fact]
        public void Reactivation_KnownPatient_Unknown()
        {
            string insc = DmpFixture.NewInsc();
            GynDMPClient client = Created(insc);
            Assert.True(client.dmpReactivation(insc, "[TD1_2]\r\nfamilyBR=DURAND\r\ngiven=SOPHIE\r\n", false), client.dmpResponseMessage);
            Assert.Equal("REAC", client.dmpResponseCode);

            // An INSC with no DMP gives code 5002, the same code as loading an unknown patient.
            Assert.False(client.dmpReactivation(DmpFixture.NewInsc(), "[TD1_2]\r\nfamilyBR=DURAND\r\ngiven=SOPHIE\r\n", false));
            Assert.Equal("5002", client.dmpResponseCode);
        }

        [Fact]
        public void LoadPatient_GivesTheSentData_AsTD1_3()
        {
            string insc = DmpFixture.NewInsc();
            GynDMPClient client = Created(insc);
            Assert.True(client.dmpLoadPatient(insc, false), client.dmpResponseMessage);
            Assert.Equal("CNSLT_DATA", client.dmpResponseCode);

            CMemIni sent = Ini(Patient("TD1_3"));
            CMemIni read = Ini(client.dmpResponsePreFormatedData);
            Assert.Equal(insc, read.GetKeyValue("TD1_3", "insc"));
            // Every text field must round-trip unchanged. The two opposition flags are left out of
            // this loop because their case changes.
            foreach (string key in new[] { "prefix", "familyBR", "familySP", "given", "telecomHP", "telecomMC", "telecomMailto", "administrativeGenderCode",
                "birthTime", "streetAddressLine", "postalCode", "city", "country" })
                Assert.Equal(sent.GetKeyValue("TD1_3", key), read.GetKeyValue("TD1_3", key));
            Assert.Equal("True", read.GetKeyValue("TD1_3", "OPPOSITION_BRIS_DE_GLACE"));
            Assert.Equal("False", read.GetKeyValue("TD1_3", "OPPOSITION_ACCES_URGENCE"));

            Assert.False(client.dmpLoadPatient(DmpFixture.NewInsc(), false));
            Assert.Equal("5002", client.dmpResponseCode);
            Assert.Equal("Patient non trouvé", client.dmpResponseMessage);

            // A patient with no address and the flags reversed checks each flag independently of
            // the other.
            string withoutAddress = DmpFixture.NewInsc();
            Assert.True(client.dmpCreate(withoutAddress, "[TD1_1]\r\nfamilyBR=NGUYEN\r\ngiven=MAI\r\ntelecomMailto=mailto:mai@example.org\r\nadministrativeGenderCode=F\r\nbirthTime=19910207\r\n"
                + "OPPOSITION_BRIS_DE_GLACE=false\r\nOPPOSITION_ACCES_URGENCE=true\r\n", false), client.dmpResponseMessage);
            Assert.True(client.dmpLoadPatient(withoutAddress, false), client.dmpResponseMessage);
            read = Ini(client.dmpResponsePreFormatedData);
            Assert.Equal("False", read.GetKeyValue("TD1_3", "OPPOSITION_BRIS_DE_GLACE"));
            Assert.Equal("True", read.GetKeyValue("TD1_3", "OPPOSITION_ACCES_URGENCE"));
        }

        [Fact]
        public void SavePatient_ChangedCityAndPhone_AreReadBack()
        {
            string insc = DmpFixture.NewInsc();
            GynDMPClient client = Created(insc);
            Assert.True(client.dmpLoadPatient(insc, false), client.dmpResponseMessage);
            // The whole loaded TD1_3 text is sent back, with two values swapped by plain string
            // replacement.
            string changed = client.dmpResponsePreFormatedData.Replace("city=PARIS", "city=LYON").Replace("telecomHP=tel:+33140000000", "telecomHP=tel:+33478000000");

            Assert.True(client.dmpSavePatient(insc, changed, false), client.dmpResponseMessage);
            Assert.Equal("MODIF_DATA", client.dmpResponseCode);

            Assert.True(client.dmpLoadPatient(insc, false), client.dmpResponseMessage);
            CMemIni read = Ini(client.dmpResponsePreFormatedData);
            Assert.Equal("LYON", read.GetKeyValue("TD1_3", "city"));
            Assert.Equal("tel:+33478000000", read.GetKeyValue("TD1_3", "telecomHP"));
            // A field that was not touched keeps its value after the save.
            Assert.Equal("DURAND", read.GetKeyValue("TD1_3", "familyBR"));
        }

        [Fact]
        public async Task Create_Async_EndsInOnAsyncEndOfProcess()
        {
            GynDMPClient client = dmp.NewClient();
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            // The handler reads the client's result when the event fires, so it sees the outcome
            // of the job that just ended.
            client.OnAsyncEndOfProcess += (sender, e) => done.TrySetResult(client.dmpResponseResult);

            // In async mode the call returns true once the job has started, and the result arrives
            // through the event.
            Assert.True(client.dmpCreate(DmpFixture.NewInsc(), Patient("TD1_1"), true));
            // The wait is bounded to 30 s, and Assert.Same fails if the delay finished first.
            Assert.Same(done.Task, await Task.WhenAny(done.Task, Task.Delay(30000)));
            Assert.True(done.Task.Result, client.dmpResponseMessage);
            Assert.Equal("CREA_RD", client.dmpResponseCode);
        }

        [Fact]
        public async Task Reactivation_ThenSave_Async_OnOneClient_EndOnceEach()
        {
            string insc = DmpFixture.NewInsc();
            GynDMPClient client = Created(insc);
            Assert.True(client.dmpLoadPatient(insc, false), client.dmpResponseMessage);
            string changed = client.dmpResponsePreFormatedData.Replace("city=PARIS", "city=LYON");
            List<string> ends = new List<string>();
            TaskCompletionSource<bool> reactivated = new TaskCompletionSource<bool>(), saved = new TaskCompletionSource<bool>();
            client.OnAsyncEndOfProcess += (sender, e) =>
            {
                // Records each end with its code and result. The list is only touched by one job
                // at a time, because the save starts after the reactivation has ended.
                ends.Add(client.dmpResponseCode + " " + client.dmpResponseResult);
                (ends.Count == 1 ? reactivated : saved).TrySetResult(true);
            };

            Assert.True(client.dmpReactivation(insc, "[TD1_2]\r\nfamilyBR=DURAND\r\ngiven=SOPHIE\r\n", true));
            Assert.Same(reactivated.Task, await Task.WhenAny(reactivated.Task, Task.Delay(30000)));
            Assert.True(client.dmpSavePatient(insc, changed, true));
            Assert.Same(saved.Task, await Task.WhenAny(saved.Task, Task.Delay(30000)));
            // Exactly two ends, in this order, and both successful.
            Assert.Equal(new[] { "REAC True", "MODIF_DATA True" }, ends);
        }

        [Fact]
        public void TestVitaleCard_IsRefused_InProd()
        {
            // Production run mode; vitaleEtat "T" is what this check refuses.
            GynDMPClient client = dmp.NewClient(false, DMPRunMode_Enum.dmpRunMode_Prod);
            client.vitaleEtat = "T";
            Assert.False(client.dmpCreate(DmpFixture.NewInsc(), Patient("TD1_1"), false));
            Assert.Equal("Impossible d'utiliser une carte de test sur un environnement de production", client.dmpResponseMessage);
            // An empty response XML shows that no answer from the server was kept for this refused
            // call.
            Assert.Equal(string.Empty, client.dmpResponseXML);
        }

        [Fact]
        public void Trace_WritesRequestAndResponse()
        {
            string folder = Path.Combine(Path.GetTempPath(), "gyndmp-trace-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                GynDMPClient client = dmp.NewClient();
                client.traceEnabled = true;
                // Trace files are written into this folder as Request_ or Response_ followed by
                // the job code.
                client.traceFolder = folder + Path.DirectorySeparatorChar;
                string insc = DmpFixture.NewInsc();
                Assert.True(client.dmpCreate(insc, Patient("TD1_1"), false), client.dmpResponseMessage);

                Assert.Contains("PRPA_IN201311UV02", File.ReadAllText(Path.Combine(folder, "Request_TD1_1.xml")));
                // The response trace holds exactly the XML the client exposes.
                Assert.Equal(client.dmpResponseXML, File.ReadAllText(Path.Combine(folder, "Response_TD1_1.xml")));

                Assert.True(client.dmpReactivation(insc, "[TD1_2]\r\nfamilyBR=DURAND\r\ngiven=SOPHIE\r\n", false), client.dmpResponseMessage);
                // The traced request is parsed as XML, and its HL7 v3 interactionId is read from
                // the extension attribute.
                XElement interaction = XDocument.Load(Path.Combine(folder, "Request_TD1_2.xml")).Descendants((XNamespace)"urn:hl7-org:v3" + "interactionId").Single();
                Assert.Equal("PRPA_IN201314UV02", (string)interaction.Attribute("extension"));
            }
            finally
            {
                // Runs even after a failed assertion, so no trace folder is left behind.
                Directory.Delete(folder, true);
            }
        }
    }
}
