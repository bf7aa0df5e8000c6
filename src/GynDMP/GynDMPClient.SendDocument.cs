/*
 * Registers one clinical document with the remote repository as a single
 * ProvideAndRegisterDocumentSet-b call, starting from INI-style text parameters and a file path.
 * dmpSendDoc first checks its inputs and reuses or creates the repository client. It then picks
 * the signing certificate, generates identifiers and, for PDF input, converts the file through
 * Ghostscript. Next it builds the ebXML metadata for a submission set, the document and its XAdES
 * signature, wraps the base64 file in a CDA ClinicalDocument, signs it, and sends it either
 * synchronously or asynchronously. The outcome is reported through the shared dmpResponse* fields,
 * which dmpSendDocDone fills in both call modes, and through the bool return value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Web.Services.Protocols;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Text;
using System.Security.Cryptography.Xml;
using GynDMP.Pkcs11;
using GynDMP.Pkcs12;
using GynDMP.DocumentRepositoryService;
using GynDMP.RegistryService;
using System.Net;
using Microsoft.Web.Services3;
using System.Resources;
using System.Security.Cryptography.Pkcs;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Xml.Schema;
using System.Security.Principal;
using System.Security;
using Microsoft.Win32;
using GhostScript;
using System.Diagnostics;
using lantavo;

namespace GynDMP
{
    public partial class GynDMPClient
    {

        /// <summary>
        /// Returns false after any early check fails, with dmpResponseMessage set. In async mode it
        /// returns true once the request is started, and dmpSendDocDone reports the real outcome
        /// later. In sync mode it returns dmpResponseResult, as left by dmpSendDocDone. parameters
        /// is INI text whose section named by dmpTransaction holds every request key read below.
        /// For PDF input, fileName is replaced by the converted file's path before it is read.
        /// </summary>
        public bool dmpSendDoc(string insc, string fileName, string parameters, bool async)
        {
            // Every GetKeyValue call below uses dmpTransaction as its section name, so the
            // parameters must contain a [TD2_1] section. It is set again after the replacement
            // lookup so that later reads still hit this section.
            dmpTransaction = "TD2_1";
            // Cleared so that trace files written during this call carry no suffix from an earlier
            // call.
            traceSuffixFile = string.Empty;
            // Taken once, so the submission time, the signature entry's times and the CDA author
            // and legalAuthenticator times all share one instant.
            DateTime dtNow = DateTime.Now;
            // The field is static, so it points at whichever client instance sent most recently.
            // It is set before any service call is made.
            TraceExtension.dmpClient = this;

            // Trace de débug
            if (traceEnabled)
            {
                // traceFolder and traceRequestPrefixFile are joined by plain concatenation, so
                // traceFolder needs its trailing separator for the file to land inside it.
                File.WriteAllText(traceFolder + traceRequestPrefixFile + dmpTransaction + "_parameters.txt", parameters);
            }

            // Lecture des paramètres
            CMemIni IniFileDMP_Request = new CMemIni();
            IniFileDMP_Request.LoadFromString(parameters, false);
            // Stores the INS-C on the instance. The local insc parameter is still what the
            // identifiers below are built from.
            INSC = insc;

            // Result and XML are cleared before validation, so an early return does not leave a
            // previous call's success visible.
            dmpResponseXML = string.Empty;
            dmpResponseResult = false;

            // Verif données d'entrée
            DateTime creationDateTime;
            // A missing or empty creationDateTime key fails TryParse and ends the call here, with
            // nothing sent. The parsed value feeds the document entry's creationTime and service
            // times, the CDA effectiveTime, the documentationOf times and the componentOf times.
            if (!DateTime.TryParse(IniFileDMP_Request.GetKeyValue(dmpTransaction, "creationDateTime"), out creationDateTime))
            {
                dmpResponseXML = string.Empty;
                dmpResponseMessage = "La valeur [creationDateTime] n'est pas une date valide";
                dmpResponseResult = false;
                dmpResponsePreFormatedData = string.Empty;
                return false;
            }
            // As the message states, a card whose vitaleEtat is "T" is refused when _runMode is
            // production. The check runs before any network setup.
            if (vitaleEtat == "T" && _runMode == DMPRunMode_Enum.dmpRunMode_Prod)
            {
                dmpResponseXML = string.Empty;
                dmpResponseMessage = "Impossible d'utiliser une carte de test sur un environnement de production";
                dmpResponseResult = false;
                dmpResponsePreFormatedData = string.Empty;
                return false;
            }

            // connexion au web service
            // ------------------------
            if (documentRepositoryService == null)
            {
                // The repository client is created only on the first call and kept in the field.
                // The URL, certificate and TLS settings below are therefore applied once and
                // shared by every later call.
                documentRepositoryService = new DocumentRepositoryService.DocumentRepository_Service();
                // _dmpWSUrl is joined directly to "repository", so it must end with the path
                // separator the service expects.
                documentRepositoryService.Url = _dmpWSUrl + "repository";

                // A client certificate is attached only when one is configured and the URL uses
                // https. A plain http URL gets neither the certificate nor the protocol change.
                if (_authCertificate != null && documentRepositoryService.Url.StartsWith("https"))
                {
                    // ServicePointManager.SecurityProtocol is process-wide, so this choice of TLS
                    // 1.2, 1.1 or 1.0 also applies to every other connection the process opens
                    // afterwards.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                    documentRepositoryService.ClientCertificates.Add(_authCertificate);
                }
            }
            // Set on every call, including on a reused client, so the request goes out without
            // MTOM. The catch near the end handles a response that arrives as multipart XOP
            // anyway.
            documentRepositoryService.RequireMtom = false;

            // Acces carte CPS
            X509Certificate2 authCert;
            X509Certificate2 signCert;
            // Only signCert is passed on, to getXadesSignature. The card or file choice therefore
            // decides which key signs the XAdES document.
            if (_useCPS)
            {
                // The CPS card is read through PKCS#11 for the current run mode, and its
                // authentication and signature certificates are taken from it.
                Pkcs11.Pkcs11 cps = new Pkcs11.Pkcs11(_runMode);
                authCert = cps.authentificationCertificate;
                signCert = cps.signatureCertificate;
            }
            else
            {
                // Without a card, both certificates come from fixed PKCS#12 files on the local
                // disk. Loading them happens outside any try block, so a failure there propagates
                // to the caller.
                Pkcs12.Pkcs12 authPkcs12_cert = new Pkcs12.Pkcs12("C:\\certificats\\authentification.p12", "1234");
                Pkcs12.Pkcs12 signPkcs12_cert = new Pkcs12.Pkcs12("C:\\certificats\\signature.p12", "1234");
                authCert = authPkcs12_cert.certificate;
                signCert = signPkcs12_cert.certificate;
            }

            // Construction des données dans le contexte wse3
            try
            {
                 // Builds the SOAP header for the Provide and Register action. Any exception ends
                 // the call with its message, and because dmpResponseResult was cleared above, the
                 // call reports failure.
                 headerGenerate(documentRepositoryService, insc, "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b");
            }
            catch (Exception ex)
            {
                dmpResponseMessage = "Erreur lors de création de l'en-tête : " + ex.Message;
                return false;
            }

            // Génération de l'OID identifiant de document
            // -------------------------------------------
            if (IniFileDMP_Request.GetKeyValue(dmpTransaction, "action")=="replace" && IniFileDMP_Request.GetKeyValue(dmpTransaction, "uniqueId").Length > 0 && IniFileDMP_Request.GetKeyValue(dmpTransaction, "replaceuniqueid").Length > 0)
                TD2_1_documentOID = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID + "." + IniFileDMP_Request.GetKeyValue(dmpTransaction, "uniqueId") + "." + DateTime.Now.ToString("yyyyMMddHHmmss");
            else
            {
                // Used when the request is not a replacement, or when it lacks uniqueId or
                // replaceuniqueid. The document OID is then the root
                // 2.25.LPS_GynelogOID.LPS_SiteOID. followed by the caller's uniqueId, or by "0."
                // and a GUID rendered as a big decimal integer. For example, with uniqueId 42 the
                // OID ends in ".42". In the replacement case above, uniqueId is followed by a
                // yyyyMMddHHmmss stamp, so each replacement gets a new OID. The "0." arc here and
                // the ".3." and ".4." arcs used for the submission set and signature ids keep
                // generated ids in separate branches under the same root.
                TD2_1_documentOID = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID + ".";
                // A caller-supplied uniqueId is appended as-is, so sending twice with the same
                // uniqueId yields the same document OID.
                if (IniFileDMP_Request.GetKeyValue(dmpTransaction, "uniqueId").Length>0)
                    TD2_1_documentOID += IniFileDMP_Request.GetKeyValue(dmpTransaction, "uniqueId");
                else
                    TD2_1_documentOID += "0." + new ScottGarland.BigInteger(Guid.NewGuid().ToByteArray()).ToString();
            }

            // Valeur uniqueId du submissionSet
            // --------------------------
            string submissionSet_uniqueId = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID + ".3." + new ScottGarland.BigInteger(Guid.NewGuid().ToByteArray()).ToString();

            // Valeur OID BDM de la signature
            // ------------------------------
            string Signature_uniqueId = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID + ".4." + new ScottGarland.BigInteger(Guid.NewGuid().ToByteArray()).ToString();

            // valeur SourcePatientId dans submissionSet et Document
            // ------------------------------
            string submissionSet_patientId = insc + "^^^&1.2.250.1.213.1.4.2&ISO^INS-C^^20100522";

            // Id personnel de santé   
            // ------------------------------
            string psId = string.Empty;
            // psId is an HL7 person identifier built from the card holder's id and names with the
            // national PS authority OID. Without a card, a fixed test identity is used. psId
            // becomes the authorPerson slot of all three author classifications and the
            // legalAuthenticator slot of both extrinsic objects.
            if (_useCPS)
                psId = userId+"^"+userNom+"^"+userPrenom+"^^^^^^&1.2.250.1.71.4.2.1&ISO^D^^^IDNPS";
            else
                psId = "30B0011797/0123XXX^Kit^Editeur^^^^^^&1.2.250.1.71.4.2.1&ISO^D^^^IDNPS";

            // déclaration des variables dans le cas où le fichier à envoyer est Pdf/A-1
            string cda_formatCode = string.Empty;
            string cda_formatDisplayName = string.Empty;
            string ghostscriptPath = string.Empty;
            // Maps the request's mimeType to the XDS-SD format code and display name used in the
            // formatCode classification. Any value outside the five cases leaves both strings
            // empty and does no conversion. The raw mimeType is still written into the CDA text
            // element.
            switch(IniFileDMP_Request.GetKeyValue(dmpTransaction, "mimeType"))
            {
                // Only PDF input goes through Ghostscript. The other cases only set their format
                // code and send the file bytes unchanged.
                case "application/pdf":
                    cda_formatCode = "urn:ihe:iti:xds-sd:pdf:2008";
                    cda_formatDisplayName = "documents à corps non structuré en Pdf/A-1";                    
                    ghostscriptPath = string.Empty;
                    // A "gs" folder next to the application takes priority over any installed
                    // copy.
                    if (Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "gs"))
                    {
                        ghostscriptPath = AppDomain.CurrentDomain.BaseDirectory + "gs";
                    }

                    // The registry fallback is tried only when no local "gs" folder exists. It
                    // reads InstallPath from the HKLM key of the Ghostscript Lite install.
                    if (ghostscriptPath.Length == 0)
                    {

                        RegistryKey localMachine, ghostscriptKey;
                        localMachine = Microsoft.Win32.Registry.LocalMachine;
                        ghostscriptKey = localMachine.OpenSubKey("SOFTWARE\\GPL Ghostscript Lite");
                        if (ghostscriptKey != null)
                        {
                            ghostscriptPath = ghostscriptKey.GetValue("InstallPath").ToString();

                            // Both keys are closed only when the Ghostscript key was found.
                            ghostscriptKey.Close();
                            localMachine.Close();
                        }
                    }

                    // The call fails when neither lookup produced a path, or when the path it
                    // produced does not exist on disk.
                    if (!Directory.Exists(ghostscriptPath) || ghostscriptPath.Length == 0)
                    {
                        dmpResponseXML = string.Empty;
                        dmpResponseMessage = "GPL Ghostscript Lite absent du système. La convertion PDF/A1 a échoué.";
                        dmpResponseResult = false;
                        dmpResponsePreFormatedData = string.Empty;
                        return false;
                    }
                    else
                    { 

                        // The output name is the input name with "A1.pdf" appended, so
                        // "report.pdf" becomes "report.pdfA1.pdf" in the same folder.
                        GhostScriptHelper converter = new GhostScriptHelper(ghostscriptPath);
                        converter.ToPDFA1(fileName, fileName + "A1.pdf");
                        // fileName now points at the converted file, and this is what gets
                        // base64-encoded into the CDA body later on.
                        fileName = fileName + "A1.pdf";

                        // Success of the conversion is judged only by the presence of the output
                        // file, because ToPDFA1's own result is not examined.
                        if (!File.Exists(fileName))
                        {
                            dmpResponseXML = string.Empty;
                            dmpResponseMessage = "La convertion PDF/A1 a échoué";
                            dmpResponseResult = false;
                            dmpResponsePreFormatedData = string.Empty;
                            return false;
                        }
                    }
                break;
                // The text, RTF, JPEG and TIFF cases only choose their format code and display
                // name. Their file is embedded exactly as given.
                case "text/plain":
                    cda_formatCode = "urn:ihe:iti:xds-sd:text:2008";
                    cda_formatDisplayName = "documents à corps non structuré en texte brut";
                    break;
                case "text/rtf":
                    cda_formatCode = "urn:ihe:iti-fr:xds-sd:rtf:2010";
                    cda_formatDisplayName = "documents à corps non structuré en format rtf";
                    break;
                case "image/jpeg":
                    cda_formatCode = "urn:ihe:iti-fr:xds-sd:jpeg:2010";
                    cda_formatDisplayName = "documents à corps non structuré en format jpeg";
                    break;
                case "image/tiff":
                    cda_formatCode = "urn:ihe:iti-fr:xds-sd:tiff:2010";
                    cda_formatDisplayName = "documents à corps non structuré en format tiff";
                    break;
            }


            // Métadonnées ebXML
            // ------------------------
            List<SlotType1> slotList = new List<SlotType1>();
            List<ClassificationType> classifList = new List<ClassificationType>();
            List<ExternalIdentifierType> identifierList = new List<ExternalIdentifierType>();
            ProvideAndRegisterDocumentSetRequestType docRequestType = new ProvideAndRegisterDocumentSetRequestType();

            // Constitution d'un enregistrement registryPackage
            RegistryPackageType registryPackage = new RegistryPackageType();
            // "SubmissionSet01" is a local symbolic id. The classifications, external identifiers
            // and associations below refer to the package through this exact string.
            registryPackage.id = "SubmissionSet01";
            slotList.Clear();
            classifList.Clear();

            // The author details are slots on this classification rather than on the package
            // itself, and its code value is empty.
            ClassificationType submissionSetAuthorClassification = createClassificationScheme("urn:uuid:a7058bb9-b4e4-4307-ba5b-e3f0ab85e12d", "SubmissionSet01", "cla55", string.Empty);
            // authorInstitution follows the pattern Name^^^^^&OID&ISO^IDNST^^^Id. For example,
            // StructName "X" and StructIdNat "Y" give "X^^^^^&1.2.250.1.71.4.2.2&ISO^IDNST^^^Y".
            slotList.Add(createSlot("authorInstitution", _config.GetKeyValue("STRUCTURE", "StructName") + "^^^^^&1.2.250.1.71.4.2.2&ISO^IDNST^^^" + _config.GetKeyValue("STRUCTURE", "StructIdNat")));
            slotList.Add(createSlot("authorPerson", psId));
            // The specialty is prefix_role1/role2^display1 - display2^OID. For example, prefix
            // "P", role codes "A" and "B", and display names "D1" and "D2" give "P_A/B^D1 -
            // D2^1.2.250.1.213.1.1.4.5". The same expression is repeated for the document and the
            // signature authors.
            slotList.Add(createSlot("authorSpecialty", _config.GetKeyValue("MEDECIN", "authorSpecialtyPrefix") + "_" + _config.GetKeyValue("MEDECIN", "subjectRole1Code") + "/" + _config.GetKeyValue("MEDECIN", "subjectRole2Code") + "^" + _config.GetKeyValue("MEDECIN", "subjectRole1DisplayName") + " - " + _config.GetKeyValue("MEDECIN", "subjectRole2DisplayName") + "^1.2.250.1.213.1.1.4.5"));
            submissionSetAuthorClassification.Slot = slotList.ToArray();
            classifList.Add(submissionSetAuthorClassification);
            
            // The content type code and its display name both come from the request. The coding
            // scheme is fixed.
            ClassificationType contentTypeCodeClassification = createClassificationScheme("urn:uuid:aa543740-bdda-424e-8c96-df4873be8500", "SubmissionSet01", "cla56", IniFileDMP_Request.GetKeyValue(dmpTransaction, "registryPackageCode"));
            contentTypeCodeClassification.Slot = new SlotType1[1] {createSlot("codingScheme", "1.2.250.1.213.2.2")};
            contentTypeCodeClassification.Name = createInternationalStringType(IniFileDMP_Request.GetKeyValue(dmpTransaction, "registryPackageDisplayName"), "FR", "UTF8");
            classifList.Add(contentTypeCodeClassification);

            // Marks the package as a submission set. It carries no code value and no slots.
            ClassificationType submissionSetClassification = createClassificationNode("urn:uuid:a54d6aa5-d40d-43f9-88c5-b4633d873bdd", "SubmissionSet01", "cla57", null);
            classifList.Add(submissionSetClassification);

            identifierList.Clear();
            // The patient identifier is the INS-C with a fixed assigning authority, as built in
            // submissionSet_patientId.
            identifierList.Add(createExternalIdentifier("ei22", "urn:uuid:6b5aea1a-874d-4603-a4bc-96a0a7b38446", "SubmissionSet01", submissionSet_patientId, "XDSSubmissionSet.patientId"));
            // sourceId is the bare root 2.25.LPS_GynelogOID.LPS_SiteOID, with no trailing arc.
            identifierList.Add(createExternalIdentifier("ei23", "urn:uuid:554ac39e-e3fe-47fe-b233-965d2a147832", "SubmissionSet01", "2.25." + LPS_GynelogOID + "." + LPS_SiteOID, "XDSSubmissionSet.sourceId"));
            identifierList.Add(createExternalIdentifier("ei24", "urn:uuid:96fdda7c-d067-4183-912e-bf5ee74998a8", "SubmissionSet01", submissionSet_uniqueId, "XDSSubmissionSet.uniqueId"));

            // Only submissionTime remains as a package slot, because the author slots were already
            // copied into their classification. The value is dtNow in UTC as yyyyMMddHHmmss.
            slotList.Clear();
            slotList.Add(createSlot("submissionTime", dtNow.ToUniversalTime().ToString("yyyyMMddHHmmss")));

            registryPackage.Slot = slotList.ToArray();
            registryPackage.Classification = classifList.ToArray();
            registryPackage.ExternalIdentifier = identifierList.ToArray();

            // mimeType is text/xml whatever the input file type, because the registered content is
            // the CDA wrapper and not the raw file.
            ExtrinsicObjectType cda_extrinsic = new ExtrinsicObjectType();
            cda_extrinsic.id = "Document01";
            cda_extrinsic.mimeType = "text/xml";
            cda_extrinsic.objectType = "urn:uuid:7edca82f-054d-47f2-a032-9b2a5b5186c1";
            cda_extrinsic.Name = createInternationalStringType(IniFileDMP_Request.GetKeyValue(dmpTransaction, "title"), "FR", "UTF8");
            // Two-character \r\n sequences typed in the INI description become real line breaks.
            // For example, "a\r\nb" is stored as two lines.
            cda_extrinsic.Description = createInternationalStringType(IniFileDMP_Request.GetKeyValue(dmpTransaction, "description").Replace(@"\r\n", "\r\n"), "FR", "UTF8");

            slotList.Clear();
            // creationTime and both service times all come from the single creationDateTime,
            // converted to UTC. The document therefore describes a single instant.
            slotList.Add(createSlot("creationTime", creationDateTime.ToUniversalTime().ToString("yyyyMMddHHmmss")));
            slotList.Add(createSlot("languageCode", "fr-FR"));
            slotList.Add(createSlot("legalAuthenticator", psId));
            slotList.Add(createSlot("serviceStartTime", creationDateTime.ToUniversalTime().ToString("yyyyMMddHHmmss")));
            slotList.Add(createSlot("serviceStopTime", creationDateTime.ToUniversalTime().ToString("yyyyMMddHHmmss")));
            // The local patient id is qualified by this site's root with the PI type. For example,
            // patientId "123" gives "123^^^&2.25.LPS_GynelogOID.LPS_SiteOID&ISO^PI".
            slotList.Add(createSlot("sourcePatientId", string.Format("{0}^^^&2.25." + LPS_GynelogOID + "." + LPS_SiteOID + "&ISO^PI", IniFileDMP_Request.GetKeyValue(dmpTransaction, "patientId"))));
            // createSlot is given three values here: PID-5 as family^given with the L name type,
            // PID-7 as birth time and PID-8 as gender, all taken from the request.
            slotList.Add(createSlot("sourcePatientInfo", string.Format("PID-5|{0}^{1}^^^^^L", IniFileDMP_Request.GetKeyValue(dmpTransaction, "familySP"), IniFileDMP_Request.GetKeyValue(dmpTransaction, "given")), string.Format("PID-7|{0}", IniFileDMP_Request.GetKeyValue(dmpTransaction, "birthTime")), string.Format("PID-8|{0}", IniFileDMP_Request.GetKeyValue(dmpTransaction, "administrativeGenderCode"))));

            cda_extrinsic.Slot = slotList.ToArray();
            // Cleared only after the package's classifications were copied out, so the document's
            // list starts empty.
            classifList.Clear();

            slotList.Clear();
            slotList.Add(createSlot("authorInstitution", _config.GetKeyValue("STRUCTURE", "StructName") + "^^^^^&1.2.250.1.71.4.2.2&ISO^IDNST^^^" + _config.GetKeyValue("STRUCTURE", "StructIdNat")));
            slotList.Add(createSlot("authorPerson", psId));
            slotList.Add(createSlot("authorSpecialty", _config.GetKeyValue("MEDECIN", "authorSpecialtyPrefix") + "_" + _config.GetKeyValue("MEDECIN", "subjectRole1Code") + "/" + _config.GetKeyValue("MEDECIN", "subjectRole2Code") + "^" + _config.GetKeyValue("MEDECIN", "subjectRole1DisplayName") + " - " + _config.GetKeyValue("MEDECIN", "subjectRole2DisplayName") + "^1.2.250.1.213.1.1.4.5"));
            // The document author classification reuses the same three author slots as the
            // submission set, in the same order.
            classifList.Add(createClassification("urn:uuid:93606bcf-9494-43ec-9b4e-a7748d1a838d", "Document01", "cla58", string.Empty, slotList.ToArray(), null));
            // createClassification takes, in order: the scheme, the classified object's id, the
            // local id, the code, the slots carrying the coding scheme, and the display name. All
            // three code fields here come from the request.
            ClassificationType classCodeClassification = createClassification("urn:uuid:41a5887f-8865-4c09-adf7-e362475b143a", "Document01", "cla59", IniFileDMP_Request.GetKeyValue(dmpTransaction, "classCode"), new SlotType1[1] { createSlot("codingScheme", IniFileDMP_Request.GetKeyValue(dmpTransaction, "classOID")) }, IniFileDMP_Request.GetKeyValue(dmpTransaction, "classDisplayName"));
            classifList.Add(classCodeClassification);
            // The main confidentiality code is always sent. Up to two extra codes under the same
            // scheme are added below.
            ClassificationType confidentialityCodeClassification = createClassification("urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f", "Document01", "cla60", IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessCode"), new SlotType1[1] { createSlot("codingScheme", IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessOID")) }, IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessDisplayName"));
            classifList.Add(confidentialityCodeClassification);
            // 2014/04/08 ajout classification "Masquage aux patients"
            if (IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessPatientCode") != string.Empty)
            {
                // Added only when confidentialityAccessPatientCode is non-empty. Its local id
                // cla16 must stay distinct from the other cla ids in this request.
                classifList.Add(createClassification("urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f", "Document01", "cla16", IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessPatientCode"), new SlotType1[1] { createSlot("codingScheme", IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessPatientOID")) }, IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessPatientDisplayName")));
            }
            // 2014/04/08 ajout classification "Masquage aux PS"
            if (IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessPSCode") != string.Empty)
            {
                // Added only when confidentialityAccessPSCode is non-empty, so a document can
                // carry one, two or three confidentiality codes.
                classifList.Add(createClassification("urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f", "Document01", "cla17", IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessPSCode"), new SlotType1[1] { createSlot("codingScheme", IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessPSOID")) }, IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessPSDisplayName")));
            }

            // The empty strings left by the mimeType switch for unknown types end up here as the
            // format code and display name.
            ClassificationType formatCodeClassification = createClassification("urn:uuid:a09d5840-386c-46f2-b5ad-9c3699a4309d", "Document01", "cla61", cda_formatCode, new SlotType1[1] { createSlot("codingScheme", "1.3.6.1.4.1.19376.1.2.3") }, cda_formatDisplayName);
            classifList.Add(formatCodeClassification);
            // The facility type code and display name come from the STRUCTURE section of the local
            // configuration, not from the request.
            ClassificationType healthcareFacilityTypeCodeClassification = createClassification("urn:uuid:f33fb8ac-18af-42cc-ae0e-ed0b0bdb91e1", "Document01", "cla63", _config.GetKeyValue("STRUCTURE", "secteurActiviteCode"), new SlotType1[1] { createSlot("codingScheme", "1.2.250.1.71.4.2.4") }, _config.GetKeyValue("STRUCTURE", "secteurActiviteDisplayName"));
            classifList.Add(healthcareFacilityTypeCodeClassification);
            ClassificationType practiceSettingCodeClassification = createClassification("urn:uuid:cccf5598-8b07-4b77-a05e-ae952c785ead", "Document01", "cla64", IniFileDMP_Request.GetKeyValue(dmpTransaction, "practiceCode"), new SlotType1[1] { createSlot("codingScheme", IniFileDMP_Request.GetKeyValue(dmpTransaction, "practiceOID")) }, IniFileDMP_Request.GetKeyValue(dmpTransaction, "practiceDisplayName"));
            classifList.Add(practiceSettingCodeClassification);
            ClassificationType typeCodeClassification = createClassification("urn:uuid:f0306f51-975f-434e-a61c-c59651d33983", "Document01", "cla65", IniFileDMP_Request.GetKeyValue(dmpTransaction, "typeCode"), new SlotType1[1] { createSlot("codingScheme", IniFileDMP_Request.GetKeyValue(dmpTransaction, "typeOID")) }, IniFileDMP_Request.GetKeyValue(dmpTransaction, "typeDisplayName"));
            classifList.Add(typeCodeClassification);
            
            // The classification list is copied into the document before being cleared, so the
            // signature entry can start from an empty list.
            cda_extrinsic.Classification = classifList.ToArray();
            identifierList.Clear();
            // ------------------------

            string replacedEntryId = string.Empty;
            XmlDocument cda_doc_xml;


            // Identifiant logique unique du document
            identifierList.Add(createExternalIdentifier("ei25", "urn:uuid:58a6f841-87b3-4a3e-92fd-a8ffeff98427", "Document01", submissionSet_patientId, "XDSDocumentEntry.patientId"));
            
            // Identifiant unique du document
            identifierList.Add(createExternalIdentifier("ei26", "urn:uuid:2e82c1f6-a085-4c72-9da3-8640a32e42ab", "Document01", TD2_1_documentOID, "XDSDocumentEntry.uniqueId"));

            // The document entry carries the same patient id as the submission set, and
            // TD2_1_documentOID as its uniqueId. That OID is also the CDA id root, so the registry
            // metadata and the document content agree.
            cda_extrinsic.ExternalIdentifier = identifierList.ToArray();

            // Ajout du document de signature au standard ebXML
            // ------------------------
            ExtrinsicObjectType signature_extrinsic = new ExtrinsicObjectType();
            // "Signature01" must match the id given to the signature bytes in the Document array
            // and the source of the signs association.
            signature_extrinsic.id = "Signature01";
            signature_extrinsic.mimeType = "text/xml";
            signature_extrinsic.objectType = "urn:uuid:7edca82f-054d-47f2-a032-9b2a5b5186c1";
            signature_extrinsic.Name = createInternationalStringType("Source", "FR", "UTF8");
            // The description is passed as null. What createInternationalStringType does with a
            // null value is up to that helper.
            signature_extrinsic.Description = createInternationalStringType(null, "FR", "UTF8");

            slotList.Clear();
            // The signature entry's times come from dtNow, the moment of sending, and not from the
            // document's creationDateTime.
            slotList.Add(createSlot("creationTime", dtNow.ToUniversalTime().ToString("yyyyMMddHHmmss")));
            slotList.Add(createSlot("languageCode", "art"));
            slotList.Add(createSlot("legalAuthenticator", psId));
            slotList.Add(createSlot("serviceStartTime", dtNow.ToUniversalTime().ToString("yyyyMMddHHmmss")));
            slotList.Add(createSlot("serviceStopTime", dtNow.ToUniversalTime().ToString("yyyyMMddHHmmss")));
            // Unlike the document entry, the signature's sourcePatientId is the INS-C form rather
            // than the local patient id.
            slotList.Add(createSlot("sourcePatientId", submissionSet_patientId));

            signature_extrinsic.Slot = slotList.ToArray();

            classifList.Clear();
            slotList.Clear();
            slotList.Add(createSlot("authorPerson", psId));
            slotList.Add(createSlot("authorSpecialty", _config.GetKeyValue("MEDECIN", "authorSpecialtyPrefix") + "_" + _config.GetKeyValue("MEDECIN", "subjectRole1Code") + "/" + _config.GetKeyValue("MEDECIN", "subjectRole2Code") + "^" + _config.GetKeyValue("MEDECIN", "subjectRole1DisplayName") + " - " + _config.GetKeyValue("MEDECIN", "subjectRole2DisplayName") + "^1.2.250.1.213.1.1.4.5"));
            slotList.Add(createSlot("authorInstitution", _config.GetKeyValue("STRUCTURE", "StructName") + "^^^^^&1.2.250.1.71.4.2.2&ISO^IDNST^^^" + _config.GetKeyValue("STRUCTURE", "StructIdNat")));
            // The signature author classification carries the same three slots as the others, in a
            // different order, with an empty code.
            classifList.Add(createClassification("urn:uuid:93606bcf-9494-43ec-9b4e-a7748d1a838d", "Signature01", "cla66", "", slotList.ToArray(), null));
            // The signature entry's class, confidentiality, event, format and type codes are fixed
            // values. Only the author, facility and practice codes depend on configuration or
            // request.
            ClassificationType sg_classCodeClassification = createClassification("urn:uuid:41a5887f-8865-4c09-adf7-e362475b143a", "Signature01", "cla67", "urn:oid:1.3.6.1.4.1.19376.1.2.1.1.1", new SlotType1[1] { createSlot("codingScheme", "URN") }, "Digital Signature");
            classifList.Add(sg_classCodeClassification);
            ClassificationType sg_confidentialityCodeClassification = createClassification("urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f", "Signature01", "cla68", "N", new SlotType1[1] { createSlot("codingScheme", "2.16.840.1.113883.5.25") }, "Normal");
            // The signature is always marked with both masking codes below, whatever
            // confidentiality the document itself was given.
            classifList.Add(sg_confidentialityCodeClassification);
            // 2014/04/08 ajout classification "Masquage aux patients"
            classifList.Add(createClassification("urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f", "Signature01", "cla74", "INVISIBLE_PATIENT", new SlotType1[1] { createSlot("codingScheme", "1.2.250.1.213.1.1.4.13") }, "Document non visible par le patient"));
            // 2014/04/08 ajout classification "Masquage aux PS"
            classifList.Add(createClassification("urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f", "Signature01", "cla75", "MASQUE_PS", new SlotType1[1] { createSlot("codingScheme", "1.2.250.1.213.1.1.4.13") }, "Document masqué aux professionnels de santé"));
            ClassificationType sg_eventCodeClassification = createClassification("urn:uuid:2c6b8cb7-8b2a-4051-b291-b1ae6a575ef4", "Signature01", "cla69", "1.2.840.10065.1.12.1.14", new SlotType1[1] { createSlot("codingScheme", "1.2.840.10065.1.12") }, "Source");
            classifList.Add(sg_eventCodeClassification);
            ClassificationType sg_formatCodeClassification = createClassification("urn:uuid:a09d5840-386c-46f2-b5ad-9c3699a4309d", "Signature01", "cla70", "http://www.w3.org/2000/09/xmldsig#", new SlotType1[1] { createSlot("codingScheme", "URN") }, "Default Signature Style");
            classifList.Add(sg_formatCodeClassification);
            ClassificationType sg_healthcareFacilityTypeCodeClassification = createClassification("urn:uuid:f33fb8ac-18af-42cc-ae0e-ed0b0bdb91e1", "Signature01", "cla71", _config.GetKeyValue("STRUCTURE", "secteurActiviteCode"), new SlotType1[1] { createSlot("codingScheme", "1.2.250.1.71.4.2.4") }, _config.GetKeyValue("STRUCTURE", "secteurActiviteDisplayName"));
            classifList.Add(sg_healthcareFacilityTypeCodeClassification);
            // The practice setting repeats the document's request values, so both entries share
            // it.
            ClassificationType sg_practiceSettingCodeClassification = createClassification("urn:uuid:cccf5598-8b07-4b77-a05e-ae952c785ead", "Signature01", "cla72", IniFileDMP_Request.GetKeyValue(dmpTransaction, "practiceCode"), new SlotType1[1] { createSlot("codingScheme", IniFileDMP_Request.GetKeyValue(dmpTransaction, "practiceOID")) }, IniFileDMP_Request.GetKeyValue(dmpTransaction, "practiceDisplayName"));
            classifList.Add(sg_practiceSettingCodeClassification);
            ClassificationType sg_typeCodeClassification = createClassification("urn:uuid:f0306f51-975f-434e-a61c-c59651d33983", "Signature01", "cla73", "E1762", new SlotType1[1] { createSlot("codingScheme", "ASTM") }, "Full Document");
            classifList.Add(sg_typeCodeClassification);

            // Copied before clearing, as with the document, so the identifier list can be refilled
            // for the signature.
            signature_extrinsic.Classification = classifList.ToArray();
            identifierList.Clear();
            // ------------------------

            // Identifiant logique unique du document
            identifierList.Add(createExternalIdentifier("ei27", "urn:uuid:58a6f841-87b3-4a3e-92fd-a8ffeff98427", "Signature01", submissionSet_patientId, "XDSDocumentEntry.patientId"));

            // Identifiant unique du document
            identifierList.Add(createExternalIdentifier("ei28", "urn:uuid:2e82c1f6-a085-4c72-9da3-8640a32e42ab", "Signature01", Signature_uniqueId, "XDSDocumentEntry.uniqueId"));

            // The signature's uniqueId is Signature_uniqueId. The same value is passed to
            // getXadesSignature so that the signed content can refer to it.
            signature_extrinsic.ExternalIdentifier = identifierList.ToArray();

            //Liste des éléments
            // ------------------------
            List<IdentifiableType> registryObjectList = new List<IdentifiableType>();
            // Object order in the request: the package, then the document, then the signature,
            // then the associations that link them by their local ids.
            registryObjectList.Add(registryPackage);
            registryObjectList.Add(cda_extrinsic);
            registryObjectList.Add(signature_extrinsic);
            // Two HasMember associations put the document and the signature into the submission
            // set, each with the SubmissionSetStatus value Original. The third, of type signs,
            // points from the signature to the submission set.
            registryObjectList.Add(createAssociation("urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember", "association1", "urn:oasis:names:tc:ebxml-regrep:ObjectType:RegistryObject:Association", "SubmissionSet01", "Document01", "SubmissionSetStatus", "Original"));
            registryObjectList.Add(createAssociation("urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember", "association2", "urn:oasis:names:tc:ebxml-regrep:ObjectType:RegistryObject:Association", "SubmissionSet01", "Signature01", "SubmissionSetStatus", "Original"));
            registryObjectList.Add(createAssociation("urn:ihe:iti:2007:AssociationType:signs", "association3", "urn:oasis:names:tc:ebxml-regrep:ObjectType:RegistryObject:Association", "Signature01", "SubmissionSet01", "SubmissionSetStatus", "Original"));

            // For a replacement, the existing entry is looked up by replaceuniqueid, because the
            // RPLC association needs the registry entry id and not the document's unique id.
            if (IniFileDMP_Request.GetKeyValue(dmpTransaction, "action")=="replace")
            {
                // on recherche le documentEntryUniqueId que l'on veut remplacer
                semAntiResponse = true;
                // Pre-formatting is switched off for the duration of the search so that
                // dmpResponseXML holds the raw registry response parsed just below. The saved
                // value is put back afterwards.
                bool prFormatRespData = preFormatResponseDataEnabled;
                preFormatResponseDataEnabled = false;
                // The query is passed as INI text with its own [TD3_1] section, asking
                // GetDocuments for the single uniqueId to be replaced.
                dmpSearchDocs(insc, "[TD3_1]\r\nQueryName=GetDocuments\r\nXDSDocumentEntry.uniqueId=" + IniFileDMP_Request.GetKeyValue(dmpTransaction, "replaceuniqueid"), false);
                // XElement.Parse needs dmpResponseXML to contain a complete XML response from the
                // search. An empty or partial string throws here, outside the try block below.
                XElement xelemRepoResponse = XElement.Parse(dmpResponseXML);
                System.Xml.Linq.XNamespace ns = XNamespace.Get("urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0");
                try
                {
                    // The first ObjectRef in the rim 3.0 namespace gives the entry id. When the
                    // response holds none, First throws, the catch runs, and replacedEntryId stays
                    // empty.
                    replacedEntryId = xelemRepoResponse.Descendants(ns + "ObjectRef").First().Attribute("id").Value;
                }
                catch (Exception)
                {
                    semAntiResponse = false;
                }
                    
                // The RPLC association points from the new Document01 to the found entry id, with
                // no status slot.
                if (replacedEntryId.Length > 0)
                    registryObjectList.Add(createAssociation("urn:ihe:iti:2007:AssociationType:RPLC", "association4", "urn:oasis:names:tc:ebxml-regrep:ObjectType:RegistryObject:Association", "Document01", replacedEntryId, string.Empty, string.Empty));
                preFormatResponseDataEnabled = prFormatRespData;
                // Restored before any further request key is read. Otherwise the read of
                // replaceuniqueid just below, and every CDA field after it, would look in the
                // wrong section.
                dmpTransaction = "TD2_1";
                semAntiResponse = false;
                // A replacement whose original was not found ends the call here. Only the result
                // and message are set, not the other response fields.
                if (replacedEntryId.Length == 0)
                {
                    dmpResponseResult = false;
                    dmpResponseMessage = "Document à remplacer introuvable : " + IniFileDMP_Request.GetKeyValue(dmpTransaction, "replaceuniqueid");
                    return false;
                }
            }

            // The registry object array is taken only after the optional RPLC association has been
            // appended.
            SubmitObjectsRequest submitObjReq = new SubmitObjectsRequest();
            submitObjReq.RegistryObjectList = registryObjectList.ToArray();

            docRequestType.SubmitObjectsRequest = submitObjReq;

            string cdaPatient = "";
            string cdaAuthor = "";
            string cdaCustodian = "";
            string cdaLegalAuthenticator = "";
            string cdaDocumentationOf = "";
            string cdaComponentOf = "";
            string cdaNonXMLContent = "";
            
            // Gestion du patient
            // ---------------------------------------------
            cdaPatient =
                "   <recordTarget>" +
                "		<patientRole>" +
                "			<id extension=\"{0}\" root=\"1.2.250.1.213.1.4.2\"/>" +
                "			<id extension=\"" + SecurityElement.Escape(IniFileDMP_Request.GetKeyValue(dmpTransaction, "patientId")) + "\" root=\"2.25." + LPS_GynelogOID + "." + LPS_SiteOID + "\"/>" +
                "			<addr nullFlavor=\"NASK\"/>" +
                "			<telecom nullFlavor=\"NASK\"/>" +
                "			<patient>" +
                "				<name>" +
                "					<given>{1}</given>" +
                "					<family qualifier=\"SP\">{2}</family>" +
                "					<suffix/>" +
                "				</name>" +
                "				<administrativeGenderCode code=\"{3}\" codeSystem=\"2.16.840.1.113883.5.1\"/>" +
                "				<birthTime value=\"{4}\"/>" +
                "			</patient>" +
                "		</patientRole>" +
                "	</recordTarget>";
            // Placeholders {0} to {4} take, in order, the INS-C, given name, family name, gender
            // code and birth time, each passed through SecurityElement.Escape, which replaces <,
            // >, &, " and '. The local patientId is escaped inline, because it is concatenated
            // into the template before formatting.
            cdaPatient = string.Format(cdaPatient, new object[] { insc,
                                                                 IniFileDMP_Request.GetKeyValue(dmpTransaction, "given"),
                                                                 IniFileDMP_Request.GetKeyValue(dmpTransaction, "familySP"),
                                                                 IniFileDMP_Request.GetKeyValue(dmpTransaction, "administrativeGenderCode"),
                                                                 IniFileDMP_Request.GetKeyValue(dmpTransaction, "birthTime")}.Select(value => SecurityElement.Escape((string)value)).ToArray());

            // Gestion de l'auteur
            // ---------------
            cdaAuthor =
                "	<author>" +
                "		<functionCode nullFlavor=\"UNK\"/>" +
                "		<time value=\"{0}\"/>" +
                "		<assignedAuthor>" +
                "			<id root=\"1.2.250.1.71.4.2.1\" extension=\"{1}\" assigningAuthorityName=\"GIP-CPS\"/>" +
                "			<code code=\"{2}\" displayName=\"{3}\" codeSystem=\"1.2.250.1.213.1.1.4.5\"/>" +
                "			<addr nullFlavor=\"NASK\"/>" +
                "			<telecom nullFlavor=\"NASK\"/>" +
                "			<assignedPerson>" +
                "				<name>" +
                "					<given>{4}</given>" +
                "					<family>{5}</family>" +
                "					<prefix>Dr.</prefix>" +
                "					<suffix/>" +
                "				</name>" +
                "			</assignedPerson>" +
                "			<representedOrganization>" +
                "				<id root=\"1.2.250.1.71.4.2.2\" extension=\"{6}\"  assigningAuthorityName=\"GIP-CPS\"/>" +
                "				<name>{7}</name>  " +
                "			</representedOrganization>" +
                "		</assignedAuthor>" +
                "	</author>";
            // The format yyyyMMddHHmmsszz00 writes the signed two-digit UTC offset followed by a
            // literal 00. For example, 14:30:05 in a zone at UTC+2 ends in 143005+0200. Item 2 is
            // the composite specialty code, and item 3 is only the role2 display name.
            cdaAuthor = string.Format(cdaAuthor, new object[] { dtNow.ToString("yyyyMMddHHmmsszz00"),
                                                               _config.GetKeyValue("MEDECIN", "PSIdNat"),
                                                               _config.GetKeyValue("MEDECIN", "authorSpecialtyPrefix") + "_" +
                                                               _config.GetKeyValue("MEDECIN", "subjectRole1Code") + "/" +
                                                               _config.GetKeyValue("MEDECIN", "subjectRole2Code"),
                                                               _config.GetKeyValue("MEDECIN", "subjectRole2DisplayName"),
                                                               _config.GetKeyValue("MEDECIN", "given"),
                                                               _config.GetKeyValue("MEDECIN", "family"),
                                                               _config.GetKeyValue("STRUCTURE", "StructIdNat"),
                                                               _config.GetKeyValue("STRUCTURE", "StructName")}.Select(value => SecurityElement.Escape((string)value)).ToArray());
            
            // Gestion de la structure de soin
            // -------------------------------
            cdaCustodian =
                "    <custodian>" +
                "		<assignedCustodian>" +
                "			<representedCustodianOrganization>" +
                "				<id root=\"1.2.250.1.71.4.2.2\" extension=\"" + SecurityElement.Escape(_config.GetKeyValue("STRUCTURE", "StructIdNat")) + "\" assigningAuthorityName=\"GIP-CPS\"/>" +
                "				<name>" + SecurityElement.Escape(_config.GetKeyValue("STRUCTURE", "StructName")) + "</name>" +
                "                <telecom nullFlavor=\"NASK\"/>" +
                "				<addr nullFlavor=\"NASK\"/>" +
                "			</representedCustodianOrganization>" +
                "		</assignedCustodian>" +
                "	</custodian>";

            // Gestion de l'authentificateur légal
            // --------------
            cdaLegalAuthenticator =
                "	<legalAuthenticator>" +
                "		<time value=\"{0}\"/>" +
                "		<signatureCode code=\"S\"/>" +
                "		<assignedEntity>" +
                "			<id root=\"1.2.250.1.71.4.2.1\" extension=\"{1}\" assigningAuthorityName=\"GIP-CPS\"/>" +
                "			<addr nullFlavor=\"NASK\"/>" +
                "			<telecom nullFlavor=\"NASK\"/>" +
                "			<assignedPerson>" +
                "				<name>" +
                "					<given>{2}</given>" +
                "					<family>{3}</family>" +
                "					<suffix/>" +
                "				</name>" +
                "			</assignedPerson>" +
                "		</assignedEntity>" +
                "	</legalAuthenticator>";
            // The legal authenticator reuses the configured PS id and names, plus the same
            // send-time stamp as the author.
            cdaLegalAuthenticator = string.Format(cdaLegalAuthenticator, new object[]{  dtNow.ToString("yyyyMMddHHmmsszz00"),
                                                                                       _config.GetKeyValue("MEDECIN", "PSIdNat"),
                                                                                       _config.GetKeyValue("MEDECIN", "given"),
                                                                                       _config.GetKeyValue("MEDECIN", "family")
            }.Select(value => SecurityElement.Escape((string)value)).ToArray());
                                                                                                    
            // Gestion du service de soin
            // -------------------
            cdaDocumentationOf =
                "	<documentationOf>" +
                "		<serviceEvent>" +
                "			<effectiveTime>" +
                "				<low value=\"{3}\"/>" +
                "				<high value=\"{3}\"/>" +
                "			</effectiveTime>" +
                "			<performer typeCode=\"PRF\">" +
                "				<functionCode nullFlavor=\"UNK\"/>" +
                "				<assignedEntity>" +
                "					<id root=\"1.2.250.1.71.4.2.1\" extension=\"{4}\" assigningAuthorityName=\"GIP-CPS\"/>" +
                "					<addr nullFlavor=\"NASK\"/>" +
                "					<telecom nullFlavor=\"NASK\"/>" +
                "					<assignedPerson>" +
                "						<name>" +
                "							<given>{5}</given>" +
                "							<family>{6}</family>" +
                "							<suffix/>" +
                "						</name>" +
                "					</assignedPerson>" +
                "					<representedOrganization>" +
                "						<id root=\"1.2.250.1.71.4.2.2\" extension=\"{4}\" assigningAuthorityName=\"GIP-CPS\"/>" +
                "						<name>{7}</name>" +
                "						<telecom nullFlavor=\"NASK\"/>" +
                "                        <addr nullFlavor=\"NASK\"/>" +
                "						<standardIndustryClassCode code=\"{8}\" displayName=\"{9}\" codeSystem=\"{10}\"/>" +
                "					</representedOrganization>" +
                "				</assignedEntity>" +
                "			</performer>" +
                "		</serviceEvent>" +
                "	</documentationOf>";
            // In this template, low and high both take item 3, the creation time, so the service
            // event is a single instant. Item 4, PSIdNat, fills both id extension attributes.
            cdaDocumentationOf = string.Format(cdaDocumentationOf, new object[] {   IniFileDMP_Request.GetKeyValue(dmpTransaction, "typeCode"), IniFileDMP_Request.GetKeyValue(dmpTransaction, "typeDisplayName"), IniFileDMP_Request.GetKeyValue(dmpTransaction, "typeOID"), creationDateTime.ToString("yyyyMMddHHmmsszz00"),
                                                                                    _config.GetKeyValue("MEDECIN", "PSIdNat"),
                                                                                    _config.GetKeyValue("MEDECIN", "given"),
                                                                                    _config.GetKeyValue("MEDECIN", "family"), _config.GetKeyValue("STRUCTURE", "StructName"),
                                                                                    _config.GetKeyValue("MEDECIN", "practiceSettingCode"),
                                                                                    _config.GetKeyValue("MEDECIN", "practiceSettingDisplayName"),
                                                                                    _config.GetKeyValue("MEDECIN", "practiceSettingOID")
            }.Select(value => SecurityElement.Escape((string)value)).ToArray());
            // --------------------

            // Gestion du composant encounter
            // ------------------------------
            cdaComponentOf =
                "	<componentOf>" +
                "		<encompassingEncounter>" +
                "			<effectiveTime>" +
                "				<low value=\"{0}\"/>" +
                "			</effectiveTime>" +
                "			<location>" +
                "				<healthCareFacility>" +
                "					<code code=\"{1}\" displayName=\"{2}\" codeSystem=\"{3}\" codeSystemName=\"R02\"/>" +
                "				</healthCareFacility>" +
                "			</location>" +
                "		</encompassingEncounter>" +
                "	</componentOf>";
            // The encounter start is the creation time. The facility code, display name and code
            // system come from the STRUCTURE section, and the code system name is fixed.
            cdaComponentOf = string.Format(cdaComponentOf, new object[] {
                creationDateTime.ToString("yyyyMMddHHmmsszz00"),
                _config.GetKeyValue("STRUCTURE", "secteurActiviteCode"),
                _config.GetKeyValue("STRUCTURE", "secteurActiviteDisplayName"),
                _config.GetKeyValue("STRUCTURE", "secteurActiviteOID")
                }.Select(value => SecurityElement.Escape((string)value)).ToArray());

            // Gestion du corps du message
            // ---------------------------
            cdaNonXMLContent =
                "	<component>" +
                "		<nonXMLBody>" +
                "			<text mediaType=\"{0}\" representation=\"B64\">{1}</text>" +
                "		</nonXMLBody>" +
                "	</component>";
            // The whole file, which may be the converted PDF/A file, is read into memory and
            // base64-encoded. Base64 uses no XML-special characters, so only the media type needs
            // escaping.
            cdaNonXMLContent = string.Format(cdaNonXMLContent, new object[]{
                SecurityElement.Escape(IniFileDMP_Request.GetKeyValue(dmpTransaction, "mimeType")),
            Convert.ToBase64String(File.ReadAllBytes(fileName))});
            
           // replace document case
           string cdaReplace = string.Empty ;
        
            
            // cdaReplace is concatenated into the main template before formatting, so its {5}
            // placeholder is resolved by the outer string.Format to the escaped replaceuniqueid.
            // It is present only when the lookup above found the original.
            if (IniFileDMP_Request.GetKeyValue(dmpTransaction, "action") == "replace" && replacedEntryId.Length>0)
                cdaReplace =
                    "	<relatedDocument typeCode=\"RPLC\">" +
                    "	  <parentDocument>" +
                    "	    <id root=\"{5}\"/>" +
                    "	  </parentDocument>" +
                    "	</relatedDocument>";

            // Gestion de l'en-tête de document
            // --------------------------------
            string cdaMessage =

               "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" +
               "<ClinicalDocument xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns=\"urn:hl7-org:v3\">" +
               "	<realmCode code=\"FR\"/>" +
               "	<typeId root=\"2.16.840.1.113883.1.3\" extension=\"POCD_HD000040\"/>" +
               "	<templateId root=\"2.16.840.1.113883.2.8.2.1\" assigningAuthorityName=\"HL7 France\"/>" +
               "	<templateId root=\"1.2.250.1.213.1.1.1.1\" assigningAuthorityName=\"Cadre InteropASIP\"/>" +
               "	<templateId root=\"1.3.6.1.4.1.19376.1.2.20\" assigningAuthorityName=\"IHE XDS-SD\"/>" +
               "	<id root=\"{0}\"/>" +
               "	<code code=\"{1}\" displayName=\"{2}\" codeSystem=\"{3}\" codeSystemName=\"LOINC\"/>" +
               "	<title>{4}</title>" +
               "	<effectiveTime value=\"{6}\"/>" +
               "	<confidentialityCode code=\"{7}\" displayName=\"{8}\" codeSystem=\"{9}\"/>" +
               "	<languageCode code=\"fr-FR\"/>" +
               "   {10}" +
               "   {11}" +
               "   {12}" +
               "   {13}" +
               "   {14}" +
                  cdaReplace +
               "   {15}" +
               "   {16}" +
               "</ClinicalDocument>";


            // The fragments passed as items 10 to 16 are already escaped XML, and they are
            // inserted verbatim without a second escape. Format arguments are not re-parsed, so
            // any braces inside them stay literal. Item 0, the document OID, is not escaped.
            cdaMessage = string.Format(cdaMessage, new object[]{
                TD2_1_documentOID, 
                SecurityElement.Escape(IniFileDMP_Request.GetKeyValue(dmpTransaction, "typeCode")), 
                SecurityElement.Escape(IniFileDMP_Request.GetKeyValue(dmpTransaction, "typeDisplayName")), 
                SecurityElement.Escape(IniFileDMP_Request.GetKeyValue(dmpTransaction, "typeOID")), 
                SecurityElement.Escape(IniFileDMP_Request.GetKeyValue(dmpTransaction, "title")),
                SecurityElement.Escape(IniFileDMP_Request.GetKeyValue(dmpTransaction, "replaceuniqueid")),
                creationDateTime.ToString("yyyyMMddHHmmsszz00"),
                SecurityElement.Escape(IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessCode")),
                SecurityElement.Escape(IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessDisplayName")),
                SecurityElement.Escape(IniFileDMP_Request.GetKeyValue(dmpTransaction, "confidentialityAccessOID")),
                cdaPatient,
                cdaAuthor,
                cdaCustodian,
                cdaLegalAuthenticator,
                cdaDocumentationOf,
                cdaComponentOf,
                cdaNonXMLContent
            });

            // The unsigned CDA text is traced before parsing, so it is available even when LoadXml
            // rejects it.
            if (traceEnabled)
            {
                File.WriteAllText(traceFolder + traceRequestPrefixFile + "cda_part.xml", cdaMessage);
            }

          
            // chargement du CDA
            cda_doc_xml = new XmlDocument();
            // LoadXml throws an XmlException if the assembled text is not well-formed. No catch
            // surrounds this call, so the exception reaches dmpSendDoc's caller.
            cda_doc_xml.LoadXml(cdaMessage);

            docRequestType.SubmitObjectsRequest = submitObjReq;
            // Construction des données du tableau de document
            docRequestType.Document = new ProvideAndRegisterDocumentSetRequestTypeDocument[2];

            // Signature
            // ---------
            docRequestType.Document[0] = new ProvideAndRegisterDocumentSetRequestTypeDocument();
            // The signature bytes come first in the Document array. Their id must equal the
            // ExtrinsicObject id "Signature01" for the repository to pair content with metadata.
            docRequestType.Document[0].id = "Signature01";
            // getXadesSignature receives the parsed CDA and the three generated identifiers along
            // with signCert. cda_doc_xml must not change between this call and the serialisation
            // of Document01 below.
            docRequestType.Document[0].Value = getXadesSignature(cda_doc_xml, TD2_1_documentOID, submissionSet_uniqueId, Signature_uniqueId, signCert);

            // trace
            if (traceEnabled)
            {

                FileStream fs = new FileStream(traceFolder + traceRequestPrefixFile + "xades_part.xml", FileMode.Create);
                BinaryWriter fw = new BinaryWriter(fs);
                // BinaryWriter.Write with a byte array writes the raw bytes with no length prefix,
                // so the trace file holds exactly the signature document.
                fw.Write(docRequestType.Document[0].Value);
                fs.Close();

                XmlDocument xadesTrace = new XmlDocument();
                // The traced file is reloaded and checked with checkSignature, so this extra
                // verification happens only when tracing is enabled.
                xadesTrace.Load(traceFolder + traceRequestPrefixFile + "xades_part.xml");
                checkSignature(xadesTrace);
            }

            // Contenu du document
            // ---
            docRequestType.Document[1] = new ProvideAndRegisterDocumentSetRequestTypeDocument();
            docRequestType.Document[1].id = "Document01";
            // The document content is the UTF-8 encoding of the parsed CDA's OuterXml, that is,
            // the same tree that was just signed.
            docRequestType.Document[1].Value = Encoding.UTF8.GetBytes(cda_doc_xml.OuterXml);

            DocumentRepositoryService.RegistryResponseType outMessage = null;
            try
            {
                // Because the repository client is shared across calls, the handler is removed
                // before being added again. Repeated async sends therefore keep exactly one
                // subscription, and dmpSendDocDone runs once per completion.
                if (async)
                {
                    documentRepositoryService.DocumentRepository_ProvideAndRegisterDocumentSetbCompleted -= new GynDMP.DocumentRepositoryService.DocumentRepository_ProvideAndRegisterDocumentSetbCompletedEventHandler(dmpSendDocDone);
                    documentRepositoryService.DocumentRepository_ProvideAndRegisterDocumentSetbCompleted += new GynDMP.DocumentRepositoryService.DocumentRepository_ProvideAndRegisterDocumentSetbCompletedEventHandler(dmpSendDocDone);
                    documentRepositoryService.DocumentRepository_ProvideAndRegisterDocumentSetbAsync(docRequestType);
                }
                else
                    outMessage = documentRepositoryService.DocumentRepository_ProvideAndRegisterDocumentSetb(docRequestType);
            }
            catch(Exception ex)
            {
                //----------------------------------------------------------------------
                // Dans certains cas la réponse de la transaction TD2 est mal interprétée et déclenche une erreur,
                // par exemple quand la réponse contient l'attachement XAdES.
                // On appelle alors la procédure de retour comme en synchrone afin de mettre la réponse en forme.
                if (ex.Message.StartsWith("Le client a trouvé 'multipart/related; type=\"application/xop+xml\";"))
                {
                    // outMessage is still null at this point, so dmpSendDocDone receives
                    // completion arguments whose result array holds a null, with no error and no
                    // cancellation. The test matches only this exact French wording of the
                    // framework's message.
                    dmpSendDocDone(null, new DocumentRepositoryService.DocumentRepository_ProvideAndRegisterDocumentSetbCompletedEventArgs(new object[] { outMessage }, null, false, null));
                    return dmpResponseResult;
                }
                //----------------------------------------------------------------------
                dmpResponseMessage = ex.Message;
                // Any other exception ends the call with its message, and no response processing
                // takes place.
                return false;
            }
            // In async mode, true only means the request was started. Success or failure is
            // reported later through dmpSendDocDone and the dmpResponse* fields.
            if (async)
                return true;
            else
            {
                // The synchronous result is wrapped in the same completion argument type as the
                // async event, so dmpSendDocDone handles both modes, and the value it leaves in
                // dmpResponseResult is returned.
                dmpSendDocDone(null, new DocumentRepositoryService.DocumentRepository_ProvideAndRegisterDocumentSetbCompletedEventArgs(new object[] { outMessage }, null, false, null));
                return dmpResponseResult;
            }

        }
    }
}
