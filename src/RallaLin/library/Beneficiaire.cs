/*
 * Wraps an XML tree holding one beneficiary's read-out data, answers field-by-field queries
 * against it, and writes a readable summary into a RichTextBox. The constructor only stores the
 * XElement and an api_lec instance. The accessors identValue, amoValue, amcValue and mutuelleValue
 * search the tree with Descendants on every call, take the first element with the requested name
 * at any depth, and return its text. A missing element, a string that is too short or a period
 * index past the end is swallowed and returns the empty string. A formatted AMO value is turned
 * into a label by sending its raw code through cacheManager, which calls api_lec.DicoValue and
 * keeps the answer in a per-instance dictionary. toRtf calls these accessors in a fixed order to
 * build a titled, labelled report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;

namespace RallaLin.library
{
    /// <summary>
    /// Each instance has its own label cache, so two instances built from the same XML each call
    /// DicoValue separately.
    /// </summary>
    public class Beneficiaire
    {
        /// <summary>
        /// Read only by cacheManager for DicoValue label lookups. If it is null, the
        /// NullReferenceException is raised inside amoValue's try block, and amoValue then returns
        /// the raw code it has already stored.
        /// </summary>
        private api_lec _apiLec;

        /// <summary>
        /// récupère les données du bénéficiaire au format XML
        /// </summary>
        public string empreinteVitale
        {
            get
            {
                // Returns the whole stored tree, sub-elements included, as XML text. Unlike the
                // field accessors, this getter has no try/catch, so a null item throws here.
                return item.ToString();
            }
        }
        /// <summary>
        /// les informations du lecteur sont convertie en xml pour une consultation simple:
        /// lisible, ...ect .
        /// le xml sera parsé pour récupérer l'ensemble des champs importants
        /// </summary>
        private XElement item = null;
        /// <summary>
        /// Maps a key made of the enum type name and member name, for example
        /// BenefAMO_Fields.qualBenef, to the label DicoValue returned. Only cacheManager fills it,
        /// and nothing clears it, so it lasts as long as the instance.
        /// </summary>
        private Dictionary<string, string> _fieldValueCache = new Dictionary<string, string>();
        public string lpsId = string.Empty;

        /// <summary>
        /// Nothing is checked or parsed here. A null xmlData is accepted and only shows later, as
        /// empty strings from the accessors and an exception from empreinteVitale.
        /// </summary>
        public Beneficiaire(api_lec apiLec, XElement xmlData)
        {
            _apiLec = apiLec;
            item = xmlData;
        }

        /// <summary>
        /// récupère une valeur textuelle en fonction de l'information choisie
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string identValue(BenefIdent_Fields value)
        {
            // Unformatted shortcut: dates come back exactly as stored, with no conversion.
            return identValue(value, false);
        }
        /// <summary>
        /// récupère une valeur textuelle formaté en fonction de l'information choisie
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string identValue(BenefIdent_Fields value, bool formated)
        {
            // lRes stays empty unless a case assigns it. An enum member with no case below, or any
            // exception, therefore returns the empty string.
            string lRes = string.Empty;
            string temp = string.Empty;

            try
            {
                // Each case searches all descendants by element name and takes the first match, so
                // a later element with the same name is ignored. First throws when there is no
                // match, and the catch turns that into an empty result.
                switch (value)
                {
                    case BenefIdent_Fields.nomUsuel:
                        lRes = item.Descendants("nomUsuel").First<XElement>().Value;
                        break;
                    case BenefIdent_Fields.nomPatronymique:
                        lRes = item.Descendants("nomPatronymique").First<XElement>().Value;
                        break;
                    case BenefIdent_Fields.prenomUsuel:
                        lRes = item.Descendants("prenomUsuel").First<XElement>().Value;
                        break;
                    case BenefIdent_Fields.naissanceDateEnCarte:
                        // spécial carte vitale
                        lRes = item.Descendants("dateEnCarte").First<XElement>().Value;

                        // The card date is six characters in year, month, day order, two digits
                        // each, and the substrings reverse that order. For example, 850312 becomes
                        // 12/03/85. Any other length leaves the raw text.
                        if (formated)
                        {
                            temp = lRes;
                            if (temp.Length == 6)
                            {
                                // formatage JJ/MM/AA
                                temp = temp.Substring(4, 2) + "/" + temp.Substring(2, 2) + "/" + temp.Substring(0, 2);
                                DateTime lDt;
                                // TryParse uses the current culture, so the day-first string is
                                // read as day/month/year only under a culture with that order. If
                                // parsing fails, the raw six characters are returned unchanged.
                                if (DateTime.TryParse(temp, out lDt))
                                {
                                    // The culture's two-digit year rule can place 30 in 2030. If
                                    // the parsed date is after today, one century is removed,
                                    // giving 1930. A date equal to today is kept.
                                    if (lDt > DateTime.Today)
                                        lDt = lDt.AddYears(-100);   // année sur 2 chiffres : pas de naissance dans le futur
                                    // ToShortDateString follows the current culture's short date
                                    // pattern, so the displayed layout depends on machine
                                    // settings.
                                    lRes = lDt.ToShortDateString();
                                }
                            }
                        }
                        break;
                    case BenefIdent_Fields.naissanceDate:
                        lRes = item.Descendants("date").First<XElement>().Value;

                        if (formated)
                        {
                            temp = lRes;
                            // The full date is already eight characters in day, month, four-digit
                            // year order, so only slashes are inserted: 12031985 becomes
                            // 12/03/1985. A different length or a failed parse returns the raw
                            // text.
                            if (temp.Length == 8)
                            {
                                temp = temp.Substring(0, 2) + "/" + temp.Substring(2, 2) + "/" + temp.Substring(4, 4);
                                // formatage JJ/MM/AAAA
                                DateTime lDt;
                                if (DateTime.TryParse(temp, out lDt))
                                {
                                    lRes = lDt.ToShortDateString();
                                }
                            }
                        }
                        break;
                    case BenefIdent_Fields.nir:
                        lRes = item.Descendants("nir").First<XElement>().Value;
                        break;
                    case BenefIdent_Fields.rangDeNaissance:
                        lRes = item.Descendants("rangDeNaissance").First<XElement>().Value;
                        break;
                    case BenefIdent_Fields.nirCode:
                        // Takes the first 13 characters of nir. For a 16-character value such as
                        // 1234567890123 45, this gives 1234567890123. A value shorter than 13
                        // characters makes Substring throw, which ends as an empty string.
                        lRes = item.Descendants("nir").First<XElement>().Value.Substring(0, 13).Trim();
                        break;
                    case BenefIdent_Fields.nirCle:
                        // Takes everything from index 14 and skips the character at index 13, so
                        // the example 1234567890123 45 gives 45. A 14-character value gives an
                        // empty result, and a shorter one throws and is caught as empty.
                        lRes = item.Descendants("nir").First<XElement>().Value.Substring(14).Trim();
                        break;
                    case BenefIdent_Fields.nirCertifie:
                        lRes = item.Descendants("nirCertifie").First<XElement>().Value;
                        break;
                    case BenefIdent_Fields.dateCertification:
                        lRes = item.Descendants("dateCertification").First<XElement>().Value;
                        break;
                    case BenefIdent_Fields.adresseLigne1:
                        // Address lines are trimmed of surrounding whitespace. Apart from the two
                        // split nir parts, the other identity fields are returned as stored.
                        lRes = item.Descendants("adresseLigne1").First<XElement>().Value.Trim();
                        break;
                    case BenefIdent_Fields.adresseLigne2:
                        lRes = item.Descendants("adresseLigne2").First<XElement>().Value.Trim();
                        break;
                    case BenefIdent_Fields.adresseLigne3:
                        lRes = item.Descendants("adresseLigne3").First<XElement>().Value.Trim();
                        break;
                    case BenefIdent_Fields.adresseLigne4:
                        lRes = item.Descendants("adresseLigne4").First<XElement>().Value.Trim();
                        break;
                    case BenefIdent_Fields.adresseLigne5:
                        lRes = item.Descendants("adresseLigne5").First<XElement>().Value.Trim();
                        break;
                }
            }
            catch (Exception)
            {
            }
            return lRes;

        }
        /// <summary>
        /// récupère une valeur textuelle en fonction de l'information choisie
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string amoValue(BenefAMO_Fields value)
        {
            // Unformatted shortcut: codes come back as stored, without dictionary labels.
            return amoValue(value, false);
        }
        /// <summary>
        /// récupère une valeur textuelle formatée en fonction de l'information choisie
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string amoValue(BenefAMO_Fields value, bool formated)
        {
            // Each case assigns the raw value first. If the formatted lookup then throws, for
            // example because a companion element is missing, the catch leaves the raw code as the
            // result instead of an empty string.
            string lRes = string.Empty;
            try
            {
                switch (value)
                {
                    case BenefAMO_Fields.qualBenef:
                        lRes = item.Descendants("qualBenef").First<XElement>().Value;
                        if (formated)
                        {
                            // The qualBenef code on its own is the lookup key into TABLE_QUALITE.
                            lRes = cacheManager(api_lec.apiLec_Tables.TABLE_QUALITE, value, lRes);
                        }
                        break;
                    case BenefAMO_Fields.codeRegime:
                        lRes = item.Descendants("codeRegime").First<XElement>().Value;
                        if (formated)
                            lRes = cacheManager(api_lec.apiLec_Tables.TABLE_REGIME, value, item.Descendants("codeRegime").First<XElement>().Value + item.Descendants("caisse").First<XElement>().Value);
                        break;
                    case BenefAMO_Fields.caisse:
                        lRes = item.Descendants("caisse").First<XElement>().Value;
                        if (formated)
                            lRes = cacheManager(api_lec.apiLec_Tables.TABLE_CAISSE, value, item.Descendants("codeRegime").First<XElement>().Value + item.Descendants("caisse").First<XElement>().Value + item.Descendants("centreCarte").First<XElement>().Value);
                        break;
                    case BenefAMO_Fields.centreGestion:
                        lRes = item.Descendants("centreGestion").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.codeGestion:
                        lRes = item.Descendants("codeGestion").First<XElement>().Value;
                        if (formated)
                        {
                            lRes = cacheManager(api_lec.apiLec_Tables.TABLE_GESTION, value, lRes);
                        }
                        break;
                    case BenefAMO_Fields.libelleExo:
                        lRes = item.Descendants("libelleExo").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.infoCompl:
                        lRes = item.Descendants("infoCompl").First<XElement>().Value;
                        if (formated)
                        {
                            lRes = cacheManager(api_lec.apiLec_Tables.TABLE_DIVERS, value, lRes);
                        }
                        break;
                    case BenefAMO_Fields.centreCarte:
                        lRes = item.Descendants("centreCarte").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.periodeDroits1Debut:
                        // Periods are chosen by position: index 0 is the first listePeriodesDroits
                        // element in document order, and its first debut descendant is read. The
                        // array is rebuilt on every call. An index past the number of periods
                        // throws IndexOutOfRangeException, which is caught as an empty string.
                        lRes = item.Descendants("listePeriodesDroits").ToArray<XElement>()[0].Descendants("debut").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.periodeDroits1Fin:
                        lRes = item.Descendants("listePeriodesDroits").ToArray<XElement>()[0].Descendants("fin").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.periodeDroits2Debut:
                        lRes = item.Descendants("listePeriodesDroits").ToArray<XElement>()[1].Descendants("debut").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.periodeDroits2Fin:
                        lRes = item.Descendants("listePeriodesDroits").ToArray<XElement>()[1].Descendants("fin").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.periodeDroits3Debut:
                        lRes = item.Descendants("listePeriodesDroits").ToArray<XElement>()[2].Descendants("debut").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.periodeDroits3Fin:
                        lRes = item.Descendants("listePeriodesDroits").ToArray<XElement>()[2].Descendants("fin").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.periodeDroits4Debut:
                        lRes = item.Descendants("listePeriodesDroits").ToArray<XElement>()[3].Descendants("debut").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.periodeDroits4Fin:
                        lRes = item.Descendants("listePeriodesDroits").ToArray<XElement>()[3].Descendants("fin").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.periodeDroits5Debut:
                        lRes = item.Descendants("listePeriodesDroits").ToArray<XElement>()[4].Descendants("debut").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.periodeDroits5Fin:
                        lRes = item.Descendants("listePeriodesDroits").ToArray<XElement>()[4].Descendants("fin").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.medecinTraitant:
                        lRes = item.Descendants("medecinTraitant").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.codeService:
                        lRes = item.Descendants("codeService").First<XElement>().Value;
                        if (formated)
                        {
                            lRes = cacheManager(api_lec.apiLec_Tables.TABLE_SERVAMO, value, lRes);
                        }
                        break;
                    case BenefAMO_Fields.periodeServiceDebut:
                        // Only the first periodeService element is read. No formatting is applied
                        // to service dates even when formated is true.
                        lRes = item.Descendants("periodeService").First<XElement>().Descendants("debut").First<XElement>().Value;
                        break;
                    case BenefAMO_Fields.periodeServiceFin:
                        lRes = item.Descendants("periodeService").First<XElement>().Descendants("fin").First<XElement>().Value;
                        break;
                }
            }
            catch (Exception)
            {
            }
            return lRes;
        }
        /// <summary>
        /// récupère une valeur textuelle en fonction de l'information choisie
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string amcValue(BenefAMC_Fields value)
        {
            return amcValue(value, false);
        }
        /// <summary>
        /// récupère une valeur textuelle formatée en fonction de l'information choisie
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string amcValue(BenefAMC_Fields value, bool formated)
        {
            // formated is accepted, but no case below uses it, so both overloads return the same
            // text.
            string lRes = string.Empty;
            try
            {
                switch (value)
                {
                    case BenefAMC_Fields.numComplB2:
                        lRes = item.Descendants("numComplB2").First<XElement>().Value;
                        break;
                    case BenefAMC_Fields.numComplEDI:
                        lRes = item.Descendants("numComplEDI").First<XElement>().Value;
                        break;
                    case BenefAMC_Fields.numAdherent:
                        lRes = item.Descendants("numAdherent").First<XElement>().Value;
                        break;
                    case BenefAMC_Fields.indicTraitement:
                        lRes = item.Descendants("indicTraitement").First<XElement>().Value;
                        break;
                    case BenefAMC_Fields.validiteDonneesDebut:
                        // Descendants is applied to the whole sequence of validiteDonnees
                        // elements. The first debut found under any of them, in document order, is
                        // returned.
                        lRes = item.Descendants("validiteDonnees").Descendants("debut").First<XElement>().Value;
                        break;
                    case BenefAMC_Fields.validiteDonneesFin:
                        lRes = item.Descendants("validiteDonnees").Descendants("fin").First<XElement>().Value;
                        break;
                    case BenefAMC_Fields.codeRoutageFlux:
                        lRes = item.Descendants("codeRoutageFlux").First<XElement>().Value;
                        break;
                    case BenefAMC_Fields.identHote:
                        lRes = item.Descendants("identHote").First<XElement>().Value;
                        break;
                    case BenefAMC_Fields.nomDomaine:
                        lRes = item.Descendants("nomDomaine").First<XElement>().Value;
                        break;
                    case BenefAMC_Fields.codeSTS:
                        lRes = item.Descendants("codeSTS").First<XElement>().Value;
                        break;
                    case BenefAMC_Fields.typeService:
                        lRes = item.Descendants("typeService").First<XElement>().Value;
                        break;
                    case BenefAMC_Fields.servicesAssocies:
                        lRes = item.Descendants("servicesAssocies").First<XElement>().Value;
                        break;
                }
            }
            catch (Exception)
            {
            }
            return lRes;
        }
        /// <summary>
        /// récupère une valeur textuelle en fonction de l'information choisie
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string mutuelleValue(BenefMutuelle_Fields value)
        {
            return mutuelleValue(value, false);
        }
        /// <summary>
        /// récupère une valeur textuelle formatée en fonction de l'information choisie
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string mutuelleValue(BenefMutuelle_Fields value, bool formated)
        {
            string lRes = string.Empty;
            try
            {
                switch (value)
                {
                    // Only numIdent reads the tree. The period cases below assign nothing, so they
                    // return the empty string.
                    case BenefMutuelle_Fields.numIdent:
                        lRes = item.Descendants("numIdent").First<XElement>().Value;
                        break;
                    case BenefMutuelle_Fields.periodeDroits1Debut:
                        break;
                    case BenefMutuelle_Fields.periodeDroits1Fin:
                        break;
                    case BenefMutuelle_Fields.periodeDroits2Debut:
                        break;
                    case BenefMutuelle_Fields.periodeDroits2Fin:
                        break;
                    case BenefMutuelle_Fields.periodeDroits3Debut:
                        break;
                    case BenefMutuelle_Fields.periodeDroits3Fin:
                        break;
                    case BenefMutuelle_Fields.periodeDroits4Debut:
                        break;
                    case BenefMutuelle_Fields.periodeDroits4Fin:
                        break;
                    case BenefMutuelle_Fields.periodeDroits5Debut:
                        break;
                    case BenefMutuelle_Fields.periodeDroits5Fin:
                        break;
                }
            }
            catch (Exception)
            {
            }
            return lRes;
        }
        /// <summary>
        /// serialise l'ensemble des champs dans une richtextbox pour permettre un affichage simple des informations
        /// d'identification.
        /// </summary>
        /// <param name="rtfBox"></param>
        public void toRtf(RichTextBox rtfBox)
        {

            // Every piece is inserted through SelectedText at the current caret or selection after
            // setting SelectionFont, so the order of calls here is the order of the report. The
            // current SelectionFont name is reused, so the box must have one. If either name part
            // is empty, the title keeps a leading or trailing space.
            titleRtf(rtfBox, identValue(BenefIdent_Fields.nomUsuel) + " " + identValue(BenefIdent_Fields.prenomUsuel));

            lineRtf(rtfBox, "nom patronymique ", identValue(BenefIdent_Fields.nomPatronymique));
            // The full birth date is preferred. The six-character card date is used only when
            // naissanceDate comes back empty, and both are requested formatted.
            lineRtf(rtfBox, "né(e) le ", identValue(BenefIdent_Fields.naissanceDate).Length > 0 ? identValue(BenefIdent_Fields.naissanceDate, true) : identValue(BenefIdent_Fields.naissanceDateEnCarte, true));

            // When a certified nir exists, it and its certification date replace the plain nir
            // line. Otherwise only the plain nir is shown.
            if (identValue(BenefIdent_Fields.nirCertifie).Length > 0)
            {
                lineRtf(rtfBox, "Nir certifié", identValue(BenefIdent_Fields.nirCertifie));
                lineRtf(rtfBox, "Certifié le", identValue(BenefIdent_Fields.dateCertification));
            }
            else
            {
                lineRtf(rtfBox, "Nir", identValue(BenefIdent_Fields.nir));
            }
            lineRtf(rtfBox, "Rang de naissance", identValue(BenefIdent_Fields.rangDeNaissance));

            titleRtf(rtfBox, "\r\nDONNEES AMO");

            // These four lines request formatted values, so each one goes through cacheManager and
            // DicoValue. The rest of the section shows raw codes, except infoCompl.
            lineRtf(rtfBox, "Qualité", amoValue(BenefAMO_Fields.qualBenef, true));
            lineRtf(rtfBox, "Régime", amoValue(BenefAMO_Fields.codeRegime, true));
            lineRtf(rtfBox, "Caisse", amoValue(BenefAMO_Fields.caisse, true));
            lineRtf(rtfBox, "Gestion", amoValue(BenefAMO_Fields.codeGestion, true));

            if (amoValue(BenefAMO_Fields.libelleExo, false).Length > 0)
            {
                // Written with an empty label, so the line shows a space, a colon and then the
                // exemption text.
                lineRtf(rtfBox, string.Empty, amoValue(BenefAMO_Fields.libelleExo, false));
            }

            lineRtf(rtfBox, "Centre carte", amoValue(BenefAMO_Fields.centreCarte, false));
            lineRtf(rtfBox, "Médecin traitant", amoValue(BenefAMO_Fields.medecinTraitant, false));
            lineRtf(rtfBox, "Information complémentaire", amoValue(BenefAMO_Fields.infoCompl, true));

            // The period header is written directly rather than through lineRtf, so it appears
            // even when there is no period.
            rtfBox.SelectionFont = new System.Drawing.Font(rtfBox.SelectionFont.Name, 7, System.Drawing.FontStyle.Regular);
            rtfBox.SelectedText = "Périodes de droits : \r\n";

            // A period line is written only when its start date is non-empty. The end date is not
            // checked, so a missing end leaves nothing after au. The true flag has no effect,
            // because amoValue does not format period dates.
            if (amoValue(BenefAMO_Fields.periodeDroits1Debut, false).Length > 0)
            {
                rtfBox.SelectedText = "  du " + amoValue(BenefAMO_Fields.periodeDroits1Debut, true) + " au " + amoValue(BenefAMO_Fields.periodeDroits1Fin, true) + "\r\n";
            }

            if (amoValue(BenefAMO_Fields.periodeDroits2Debut, false).Length > 0)
            {
                rtfBox.SelectedText = "  du " + amoValue(BenefAMO_Fields.periodeDroits2Debut, true) + " au " + amoValue(BenefAMO_Fields.periodeDroits2Fin, true) + "\r\n";
            }

            if (amoValue(BenefAMO_Fields.periodeDroits3Debut, false).Length > 0)
            {
                rtfBox.SelectedText = "  du " + amoValue(BenefAMO_Fields.periodeDroits3Debut, true) + " au " + amoValue(BenefAMO_Fields.periodeDroits3Fin, true) + "\r\n";
            }

            if (amoValue(BenefAMO_Fields.periodeDroits4Debut, false).Length > 0)
            {
                rtfBox.SelectedText = "  du " + amoValue(BenefAMO_Fields.periodeDroits4Debut, true) + " au " + amoValue(BenefAMO_Fields.periodeDroits4Fin, true) + "\r\n";
            }

            if (amoValue(BenefAMO_Fields.periodeDroits5Debut, false).Length > 0)
            {
                rtfBox.SelectedText = "  du " + amoValue(BenefAMO_Fields.periodeDroits5Debut, true) + " au " + amoValue(BenefAMO_Fields.periodeDroits5Fin, true) + "\r\n";
            }

            // lineRtf drops the Service line when the label is empty. The service period check
            // below does not depend on it.
            lineRtf(rtfBox, "Service", amoValue(BenefAMO_Fields.codeService, true));
            if (amoValue(BenefAMO_Fields.periodeServiceDebut, false).Length > 0)
            {
                rtfBox.SelectedText = "  du " + amoValue(BenefAMO_Fields.periodeServiceDebut, true) + " au " + amoValue(BenefAMO_Fields.periodeServiceFin, true) + "\r\n";
            }

            // donnée amc : au cas où
            if (amcValue(BenefAMC_Fields.numComplB2, false).Length > 0)
            {
                // The AMC block is written only when numComplB2 is present. The true flags passed
                // below change nothing, because amcValue ignores formatting.
                titleRtf(rtfBox, "\r\nDONNEES AMC");
                lineRtf(rtfBox, "N°AMC form.B2", amcValue(BenefAMC_Fields.numComplB2));
                lineRtf(rtfBox, "N°AMC form.EDI", amcValue(BenefAMC_Fields.numComplEDI));
                lineRtf(rtfBox, "N°Adhérent", amcValue(BenefAMC_Fields.numAdherent));
                lineRtf(rtfBox, "Indicateur traitement", amcValue(BenefAMC_Fields.indicTraitement));
                lineRtf(rtfBox, "Validité du ", amcValue(BenefAMC_Fields.validiteDonneesDebut, true) + " au " + amcValue(BenefAMC_Fields.validiteDonneesFin, true));
                lineRtf(rtfBox, "Code routage flux", amcValue(BenefAMC_Fields.codeRoutageFlux));
                lineRtf(rtfBox, "Identé hôte", amcValue(BenefAMC_Fields.identHote));
                lineRtf(rtfBox, "Nom domaine", amcValue(BenefAMC_Fields.nomDomaine));
                lineRtf(rtfBox, "STS", amcValue(BenefAMC_Fields.codeSTS, true));
                lineRtf(rtfBox, "Type service", amcValue(BenefAMC_Fields.typeService));
                lineRtf(rtfBox, "Services associes", amcValue(BenefAMC_Fields.servicesAssocies));

            }
        }

        /// <summary>
        /// Writes a bold 8-point line ending in a line break. The section titles start with their
        /// own line break, which leaves a blank line above them.
        /// </summary>
        private void titleRtf(RichTextBox rtfBox, string TitleName)
        {
            rtfBox.SelectionFont = new System.Drawing.Font(rtfBox.SelectionFont.Name, 8, System.Drawing.FontStyle.Bold);
            rtfBox.SelectedText = TitleName + "\r\n";
        }

        private void lineRtf(RichTextBox rtfBox, string fieldName, string fieldValue)
        {
            // An empty value produces no output at all, not even its label, which is how missing
            // fields drop out of the report.
            if (fieldValue.Length == 0)
                return;

            // The label is written in regular 7-point and the value in bold 7-point. The font is
            // set again before each insertion because SelectedText takes whatever SelectionFont is
            // current.
            rtfBox.SelectionFont = new System.Drawing.Font(rtfBox.SelectionFont.Name, 7, System.Drawing.FontStyle.Regular);
            rtfBox.SelectedText = fieldName + " : ";
            rtfBox.SelectionFont = new System.Drawing.Font(rtfBox.SelectionFont.Name, 7, System.Drawing.FontStyle.Bold);
            rtfBox.SelectedText = fieldValue + "\r\n";
        }

        /// <summary>
        /// Returns the DicoValue label for valueKey from the given table and remembers it per
        /// field. The cache key does not include valueKey, so once a field has a stored label,
        /// later calls for that field return it whatever key they pass. An empty valueKey returns
        /// empty without touching the cache or DicoValue.
        /// </summary>
        private string cacheManager(api_lec.apiLec_Tables table, object fieldCode, string valueKey)
        {
            string lRes = string.Empty;
            if (valueKey.Length > 0)
            {
                // ContainsKey guards the Add below, so a repeated lookup never raises a
                // duplicate-key error. The DicoValue result is stored even when it is empty, so an
                // empty label is also reused rather than requested again.
                if (_fieldValueCache.ContainsKey(fieldCode.GetType().Name + "." + fieldCode.ToString()))
                    lRes = _fieldValueCache[fieldCode.GetType().Name + "." + fieldCode.ToString()];
                else
                {
                    lRes = _apiLec.DicoValue(table, valueKey);
                    _fieldValueCache.Add(fieldCode.GetType().Name + "." + fieldCode.ToString(), lRes);
                }
            }
            return lRes;
        }
    }
}
