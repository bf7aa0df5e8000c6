/*
 * Checks the lantavo string helpers: French wording of numbers and amounts, command-line switch
 * parsing, NIR formatting and key checks, numeric detection, replace and split helpers, HTML and
 * XML decoding, XElement path lookup, and CMemIni parsing of the INI text the DMP client
 * exchanges. The asserted values pin down each helper's edge cases, such as empty results on
 * missing input, case-insensitive matching, and which separators survive.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using lantavo;
using Xunit;

namespace GynDMP.Tests
{
    // lantavo speaks French numbers and dates: every test runs under fr-FR, then the culture is restored.
    public class LantavoTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the culture that
        /// was in force before fr-FR is set.
        /// </summary>
        private readonly CultureInfo savedCulture = CultureInfo.CurrentCulture;

        /// <summary>
        /// xunit creates an instance for each test and disposes it afterwards, so this swap wraps
        /// every single test.
        /// </summary>
        public LantavoTests() { CultureInfo.CurrentCulture = new CultureInfo("fr-FR"); }

        public void Dispose() { CultureInfo.CurrentCulture = savedCulture; }

        [Fact]
        public void NumbersAndDecimalsInFrenchWords()
        {
            // Untrimmed, the result for 42 starts with a space, so the later calls trim it.
            Assert.Equal(" quarante deux", LibString.translateToWords(42));
            Assert.Equal("deux cent cinquante", LibString.translateToWords(250).Trim());
            Assert.Equal("mille deux cent trente quatre", LibString.translateToWords(1234).Trim());
            Assert.Equal("deux million", LibString.translateToWords(2000000).Trim());

            // Both the decimal and the string overloads are accepted, and string input takes
            // either '.' or ',' as the decimal separator.
            Assert.Equal("cinquante deux virgule dix euros", LibString.decimalToString(52.10m, "euro", "euros"));
            Assert.Equal("deux heures et demi", LibString.decimalToString("2.5", "heure", "heures"));
            // Quarters and halves are named rather than read out as decimals, and a value of 1
            // takes the singular unit with "un(e)".
            Assert.Equal("un(e) heure et quart", LibString.decimalToString("1,25", "heure", "heures"));
            Assert.Equal("un demi de litre", LibString.decimalToString("0,5", "litre", "litres"));
            Assert.Equal("quarante deux euros", LibString.decimalToString("42", "euro", "euros"));
            Assert.Equal("un(e) euro", LibString.decimalToString(1m, "euro", "euros"));
            // Non-numeric text gives an empty string rather than an exception.
            Assert.Equal(string.Empty, LibString.decimalToString("douze"));
        }

        [Fact]
        public void CommandLineSwitches()
        {
            // Switches start with '-' and carry their value after '='; "test" stays a separate
            // argument.
            string[] cmd = { "GynDMP.exe", "-file=a b.txt", "-Mode", "test", "-v" };

            Assert.True(LibString.ArgHasParam(cmd, "file"));
            // Names match case-insensitively and only as whole names, so "fi" does not match
            // "file".
            Assert.True(LibString.ArgHasParam(cmd, "MODE"));
            Assert.True(LibString.ArgHasParam(cmd, "v"));
            Assert.False(LibString.ArgHasParam(cmd, "fi"));

            Assert.Equal("a b.txt", LibString.ArgValue(cmd, "file"));
            Assert.Equal("défaut", LibString.ArgValue(cmd, "out", "défaut"));
            // A switch present without '=' gives an empty value, which differs from the default
            // returned for an absent switch.
            Assert.Equal(string.Empty, LibString.ArgValue(cmd, "v"));
        }

        [Fact]
        public void NirFormatAndCheck()
        {
            // Digits are grouped 1, 2, 2, 2, 3, 3 and then the 2-digit key, each group followed by
            // a space. Input that is too short comes back as it was.
            Assert.Equal("1 85 03 75 123 456 41 ", LibString.formatNIR("185037512345641"));
            Assert.Equal("1 85 03 75 123 456 ", LibString.formatNIR("1850375123456"));
            Assert.Equal("18503", LibString.formatNIR("18503"));

            // The key 41 equals 97 minus 56, and 56 is the remainder of 1850375123456 divided by
            // 97.
            Assert.True(LibString.validateNIR("185037512345641"));
            // Spaces are ignored, so formatted output still validates.
            Assert.True(LibString.validateNIR(" 1 85 03 75 123 456 41 "));
            Assert.False(LibString.validateNIR("185037512345642"));
            Assert.True(LibString.validateNIR("179122A12345651"));   // Corse du Sud: 2A counts as 19
            Assert.True(LibString.validateNIR("185037512349601"));   // remainder 96: key written "01"
            // A number without its key fails, as does one with a letter outside the department.
            Assert.False(LibString.validateNIR("1850375123456"));
            Assert.False(LibString.validateNIR("18503751234X641"));

            // A comma as thousands separator, a leading sign or dot, and a negative exponent all
            // pass, while the positive exponent "E3" is rejected.
            Assert.True(LibString.IsNumeric("1,234.5"));
            Assert.True(LibString.IsNumeric("-.5"));
            Assert.True(LibString.IsNumeric("12.5E-3"));
            Assert.False(LibString.IsNumeric("12.5E3"));
            // Runs on a pool task so that a check which never ends fails after 5 s instead of
            // hanging the test run.
            Task<bool> longRun = Task.Run(() => LibString.IsNumeric("123456789012345678901234567890123456789A"));
            Assert.True(longRun.Wait(5000), "IsNumeric on a long run of digits followed by a letter must end");
            Assert.False(longRun.Result);
        }

        [Fact]
        public void ReplaceAndSplitHelpers()
        {
            // Replace matches case-insensitively.
            Assert.Equal("Dr Martin, Dr Durand", LibString.Replace("docteur Martin, DOCTEUR Durand", "docteur", "Dr"));
            string ligne = "a-b-c";
            Assert.Equal("a+b+c", LibString.Replace2(ref ligne, "-", "+"));

            string modele = "Bonjour [NOM] [Prenom]";
            // The by-ref overload replaces the bracketed token [NOM] as a whole and leaves
            // [Prenom] alone, even though it contains "nom".
            LibString.Replace(ref modele, "nom", "Dupont");
            Assert.Equal("Bonjour Dupont [Prenom]", modele);

            StringBuilder sb = new StringBuilder("aXa");
            // Returns the number of replacements. Inserted text is not scanned again, so replacing
            // "a" with "aa" terminates.
            Assert.Equal(2, LibString.ReplaceEx(ref sb, "a", "aa"));
            Assert.Equal("aaXaa", sb.ToString());

            Assert.Equal("b", LibString.GetItemString("a;;b", 2, ";"));
            Assert.Equal(string.Empty, LibString.GetItemString("a;;b", 3, ";"));
            // The split happens at the first separator; when the separator is absent,
            // SubstringAfter gives empty.
            Assert.Equal("b=c", "a=b=c".SubstringAfter("="));
            Assert.Equal("a", "a=b=c".SubstringBefore("="));
            Assert.Equal(string.Empty, "abc".SubstringAfter("="));
            Assert.Equal("18902", LibString.RemoveSeparators("1 89-02", " -"));
            Assert.Equal("Helene", LibString.RemoveDiacritics("Hélène"));
            // Diacritics are dropped, letters are upper-cased, and the apostrophe and '?' become
            // spaces.
            Assert.Equal("L ETE ", LibString.toValidFileName("l'été?"));
            Assert.Equal("ab", LibString.leftChar("abc", 2));
        }

        [Fact]
        public void HtmlDecodeAndXmlGetValue()
        {
            // Named entities are decoded, numeric and unknown ones are kept, and decoding runs
            // once, so "&amp;lt;" ends up as "&lt;".
            Assert.Equal("été « ok » &#233; &inconnu; &lt;", LibString.htmlDecode("&eacute;t&eacute; &laquo; ok &raquo; &#233; &inconnu; &amp;lt;"));
            // Element text is entity-decoded, and a missing element gives empty.
            Assert.Equal("A & B", LibString.xmlGetValue("<r><n>A &amp; B</n><m>x</m></r>", "n"));
            Assert.Equal(string.Empty, LibString.xmlGetValue("<r><n>A</n></r>", "z"));
        }

        [Fact]
        public void XElementPathValue()
        {
            XElement doc = XElement.Parse("<patient><nom>DUPONT</nom><adresse><cp>75011</cp><ville>Paris</ville></adresse></patient>");

            Assert.Equal("Paris", doc.PathValue("adresse/ville"));
            Assert.Equal(string.Empty, doc.PathValue("adresse/pays"));
            Assert.Equal("France", doc.PathValue("adresse/pays", "France"));
            // An element with children yields the concatenated text of its descendants.
            Assert.Equal("75011Paris", doc.PathValue("adresse", "?"));
            Assert.Equal(75011, doc.PathValue("adresse/cp", 0));
            // The int overload falls back to the default when the text does not parse, as with
            // "DUPONT", or when the path is missing.
            Assert.Equal(-1, doc.PathValue("nom", -1));
            Assert.Equal(-1, doc.PathValue("age", -1));
        }

        [Fact]
        public void MemIniReadsWhatTheClientWrites()
        {
            // A [TD3_3] section as dmpDocDelete builds it: the search's keys, then "\r\naction=delete" appended.
            string text = "[TD3_1]\r\ncount=1\r\n\r\n[TD3_3]\r\naction=update\r\n"
                + "XDSDocumentEntry.uniqueId=2.25.1234.1.55\r\n"
                + "sourcePatientInfo=PID-5|DUPONT^MARIE^^^^^L\\r\\nPID-7|19850315\r\n"
                + "authorInstitution=Cabinet^^^^^&1.2.250.1.71.4.2.2&ISO^IDNST^^^3810002345678\r\n"
                + "Description=a=b\r\n"
                + "\r\naction=delete";
            CMemIni ini = new CMemIni();
            ini.LoadFromString(text, false);

            // The appended action=delete follows action=update in the same section, the later
            // value wins, and the blank line before it does not end the section.
            Assert.Equal("delete", ini.GetKeyValue("TD3_3", "action"));
            Assert.Equal("2.25.1234.1.55", ini.GetKeyValue("TD3_3", "XDSDocumentEntry.uniqueId"));
            Assert.Equal("PID-5|DUPONT^MARIE^^^^^L\\r\\nPID-7|19850315", ini.GetKeyValue("TD3_3", "sourcePatientInfo"));
            Assert.Equal("Cabinet^^^^^&1.2.250.1.71.4.2.2&ISO^IDNST^^^3810002345678", ini.GetKeyValue("TD3_3", "authorInstitution"));
            // Only the first '=' separates key from value.
            Assert.Equal("a=b", ini.GetKeyValue("TD3_3", "Description"));
            // Section and key names are case-insensitive, and unknown keys or sections read as
            // empty.
            Assert.Equal("1", ini.GetKeyValue("td3_1", "COUNT"));
            Assert.Equal(string.Empty, ini.GetKeyValue("TD3_1", "action"));
            Assert.Equal(string.Empty, ini.GetKeyValue("TD1_3", "given"));

            // "\n" lines too; false replaces what was loaded before.
            ini.LoadFromString("[MEDECIN]\nPSIdNat=810002345678\n", false);
            Assert.Equal("810002345678", ini.GetKeyValue("MEDECIN", "PSIdNat"));
            Assert.Equal(string.Empty, ini.GetKeyValue("TD3_3", "action"));
        }
    }
}
