/*
 * Checks that a Beneficiaire built from one fixed beneficiary XML string returns its identity,
 * AMO, AMC and mutuelle fields both raw and formatted, and that toRtf writes the matching labelled
 * lines into a RichTextBox. Each test gets its own Beneficiaire from Read, which parses the
 * constant and passes a new api_lec. xUnit creates a new instance of the class for each test, so
 * the constructor switches the current culture to fr-FR before every test and Dispose puts the
 * earlier culture back afterwards.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Linq;
using RallaLin.library;
using Xunit;

namespace GynDMP.Tests
{
    // The beneficiary of a Vitale card as the reader API gives it (XML), read under fr-FR.
    public class RallaLinTests : IDisposable
    {
        /// <summary>
        /// The card has two listePeriodesDroits elements, an empty libelleExo and no nirCertifie.
        /// This lets the tests check a second period, a missing third period, an empty field and a
        /// missing field. The nir value holds the code and the key separated by a space.
        /// </summary>
        private const string Card =
            "<vitale><beneficiaire>" +
            "<ident><nomUsuel>DUPONT</nomUsuel><nomPatronymique>MARTIN</nomPatronymique><prenomUsuel>MARIE</prenomUsuel>" +
            "<naissance><date>15031985</date><dateEnCarte>850315</dateEnCarte></naissance>" +
            "<rangDeNaissance>1</rangDeNaissance><nir>2850375123456 88</nir><adresseLigne1>12 RUE DES LILAS</adresseLigne1></ident>" +
            "<amo><qualBenef>0</qualBenef><codeRegime>01</codeRegime><caisse>751</caisse>" +
            "<centreGestion>0000</centreGestion><centreCarte>0000</centreCarte><codeGestion>10</codeGestion>" +
            "<libelleExo></libelleExo><infoCompl>0</infoCompl><medecinTraitant>1</medecinTraitant>" +
            "<listePeriodesDroits><debut>20240101</debut><fin>20241231</fin></listePeriodesDroits>" +
            "<listePeriodesDroits><debut>20250101</debut><fin>20251231</fin></listePeriodesDroits>" +
            "<codeService>01</codeService><periodeService><debut>20240301</debut><fin>20250228</fin></periodeService></amo>" +
            "<amc><numComplB2>12345678</numComplB2><numComplEDI>87654321</numComplEDI><numAdherent>000123456</numAdherent>" +
            "<indicTraitement>88</indicTraitement><validiteDonnees><debut>20240101</debut><fin>20241231</fin></validiteDonnees>" +
            "<codeRoutageFlux>AB</codeRoutageFlux><identHote>HOTE01</identHote><nomDomaine>mutuelle.fr</nomDomaine>" +
            "<codeSTS>1</codeSTS><typeService>T</typeService><servicesAssocies>S</servicesAssocies></amc>" +
            "<mutuelle><numIdent>99999999</numIdent></mutuelle>" +
            "</beneficiaire></vitale>";

        /// <summary>
        /// Field initializers run before the constructor body, so this holds the culture that was
        /// in effect before the switch to fr-FR.
        /// </summary>
        private readonly CultureInfo savedCulture = CultureInfo.CurrentCulture;

        /// <summary>
        /// The expected dates and labels in the tests are written for this culture.
        /// </summary>
        public RallaLinTests() { CultureInfo.CurrentCulture = new CultureInfo("fr-FR"); }

        /// <summary>
        /// Restores the culture so the thread is not left in fr-FR after the test.
        /// </summary>
        public void Dispose() { CultureInfo.CurrentCulture = savedCulture; }

        /// <summary>
        /// Parses the constant on every call, so tests never share a Beneficiaire.
        /// </summary>
        private static Beneficiaire Read() { return new Beneficiaire(new api_lec(), XElement.Parse(Card)); }

        [Fact]
        public void IdentFieldsRawAndFormatted()
        {
            Beneficiaire b = Read();

            Assert.Equal("DUPONT", b.identValue(BenefIdent_Fields.nomUsuel));
            Assert.Equal("MARTIN", b.identValue(BenefIdent_Fields.nomPatronymique));
            Assert.Equal("MARIE", b.identValue(BenefIdent_Fields.prenomUsuel));
            Assert.Equal("15031985", b.identValue(BenefIdent_Fields.naissanceDate));
            // Passing true formats the raw 8-digit day-month-year value 15031985 as 15/03/1985.
            Assert.Equal("15/03/1985", b.identValue(BenefIdent_Fields.naissanceDate, true));
            Assert.Equal("850315", b.identValue(BenefIdent_Fields.naissanceDateEnCarte));
            // The 6-digit card form 850315 is year-month-day with a two-digit year, yet it formats
            // to the same 15/03/1985.
            Assert.Equal("15/03/1985", b.identValue(BenefIdent_Fields.naissanceDateEnCarte, true));
            // The nir text "2850375123456 88" is split at the space: the code comes before it and
            // the key after it.
            Assert.Equal("2850375123456", b.identValue(BenefIdent_Fields.nirCode));
            Assert.Equal("88", b.identValue(BenefIdent_Fields.nirCle));
            Assert.Equal("1", b.identValue(BenefIdent_Fields.rangDeNaissance));
            // A field with no element on the card gives an empty string, not null and not an
            // exception.
            Assert.Equal(string.Empty, b.identValue(BenefIdent_Fields.nirCertifie));   // not on the card
            Assert.Equal("12 RUE DES LILAS", b.identValue(BenefIdent_Fields.adresseLigne1));
            Assert.Equal("99999999", b.mutuelleValue(BenefMutuelle_Fields.numIdent));
        }

        [Fact]
        public void AmoFieldsFormattedThroughApiLecLabels()
        {
            Beneficiaire b = Read();

            Assert.Equal("0", b.amoValue(BenefAMO_Fields.qualBenef));
            // With true, the raw code 0 becomes a label instead of the digit.
            Assert.Equal("Assuré", b.amoValue(BenefAMO_Fields.qualBenef, true));
            Assert.Equal("Régime général", b.amoValue(BenefAMO_Fields.codeRegime, true));   // key 01 + 751
            Assert.Equal("751", b.amoValue(BenefAMO_Fields.caisse));
            Assert.Equal("CPAM de Paris", b.amoValue(BenefAMO_Fields.caisse, true));       // key 01 + 751 + 0000
            Assert.Equal("Régime général (salariés)", b.amoValue(BenefAMO_Fields.codeGestion, true));
            Assert.Equal("Pas d'information complémentaire", b.amoValue(BenefAMO_Fields.infoCompl, true));
            Assert.Equal("CMU complémentaire", b.amoValue(BenefAMO_Fields.codeService, true));
            // Periods are numbered by the order of the listePeriodesDroits elements, so period 2
            // is the second element.
            Assert.Equal("20250101", b.amoValue(BenefAMO_Fields.periodeDroits2Debut));
            // There is no third element, so period 3 is empty.
            Assert.Equal(string.Empty, b.amoValue(BenefAMO_Fields.periodeDroits3Debut));
            Assert.Equal("20250228", b.amoValue(BenefAMO_Fields.periodeServiceFin));
            // An empty element stays empty after formatting, with no label added.
            Assert.Equal(string.Empty, b.amoValue(BenefAMO_Fields.libelleExo, true));
        }

        [Fact]
        public void AmcFields()
        {
            Assert.Equal("12345678", Read().amcValue(BenefAMC_Fields.numComplB2));
        }

        [Fact]
        public void ToRtfShowsNameAndLabels()
        {
            // The box is used without a form; the tests only read its plain Text back.
            RichTextBox box = new RichTextBox();
            Read().toRtf(box);
            string text = box.Text;

            // The output starts with the usual name followed by the first name.
            Assert.StartsWith("DUPONT MARIE", text);
            Assert.Contains("nom patronymique  : MARTIN", text);
            Assert.Contains("né(e) le  : 15/03/1985", text);
            Assert.Contains("Nir : 2850375123456 88", text);
            Assert.Contains("DONNEES AMO", text);
            Assert.Contains("Qualité : Assuré", text);
            Assert.Contains("Régime : Régime général", text);
            Assert.Contains("Caisse : CPAM de Paris", text);
            Assert.Contains("Gestion : Régime général (salariés)", text);
            // Rights periods show raw yyyyMMdd dates in the text, while the birth date is
            // formatted.
            Assert.Contains("du 20240101 au 20241231", text);
            Assert.Contains("du 20250101 au 20251231", text);
            Assert.Contains("Service : CMU complémentaire", text);
            Assert.Contains("N°AMC form.B2 : 12345678", text);
            // The missing nirCertifie leaves no labelled line at all.
            Assert.DoesNotContain("Nir certifié", text);
        }
    }
}
