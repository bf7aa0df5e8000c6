/*
 * Sends one metadata update to the document registry. dmpDocSetAttributes parses a parameter
 * string and builds a submission set and one association. For new entries it also builds a
 * document entry with its classifications and identifiers, then calls the registry either
 * synchronously or asynchronously. Both paths end in dmpDocSetAttributesDone, which turns the
 * registry reply into dmpResponseCode, dmpResponseMessage and dmpResponseResult and raises
 * OnAsyncEndOfProcess. Those fields, the cached documentRegistryService proxy and
 * TraceExtension.dmpClient are shared client state, so read the response fields only after a sync
 * return or after the end-of-process event in async mode.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.AccessControl;
using System.Web;
using Microsoft.Web.Services3;

using System.Net;


namespace GynDMP
{
    public partial class GynDMPClient
    {
        #region  DMP_setDocumentAttributes
        /// <summary>
        /// In sync mode the return value is the registry outcome. In async mode true only means the
        /// request was sent; the real result arrives through dmpDocSetAttributesDone. Any false
        /// return leaves the reason in dmpResponseMessage. insc is stored in INSC and passed to
        /// headerGenerate, and parameters supplies the values read from its TD3_3 section.
        /// </summary>
        public bool dmpDocSetAttributes(string insc, string parameters, bool async)
        {

            // The trace naming state is set first, so the parameter dump below and any tracing
            // during the SOAP call file their output under this transaction code.
            traceSuffixFile = string.Empty;
            dmpTransaction = "TD3_3";
            // TraceExtension.dmpClient is a static field, so it is set to this client just before
            // the request so that code reaching it through TraceExtension sees the current
            // instance.
            TraceExtension.dmpClient = this;

            // With tracing on, the raw parameter text is written to traceFolder +
            // traceRequestPrefixFile + "TD3_3_parameters.txt". The parts are joined with no
            // separator, so traceFolder must already end with a path separator. Each call
            // overwrites the previous dump.
            if (traceEnabled)
                System.IO.File.WriteAllText(traceFolder + traceRequestPrefixFile + dmpTransaction + "_parameters.txt", parameters);

            lantavo.CMemIni cmi = new lantavo.CMemIni();

            // Every request-specific value below is read from this object with
            // GetKeyValue("TD3_3", key). The author specialty and institution of the submission
            // set come from _config instead.
            cmi.LoadFromString(parameters,false);

            // The response fields are cleared before any check, so an early return never leaves a
            // previous call's result in place.
            INSC = insc;
            dmpResponseXML = string.Empty;
            dmpResponseResult = false;
            dmpResponseCode = string.Empty;
            dmpResponseMessage = string.Empty;
            dmpResponsePreFormatedData = string.Empty;


            // A card in state "T" is refused in production mode before any header, proxy or
            // network work is done.
            if ((vitaleEtat == "T") && (_runMode == DMPRunMode_Enum.dmpRunMode_Prod))
            {
                dmpResponseXML = string.Empty;
                dmpResponseMessage = "Impossible d'utiliser une carte de test sur un environnement de production";
                dmpResponseResult = false;
                dmpResponsePreFormatedData = string.Empty;
                return false;
            }

            // The registry proxy is created once and reused by later calls. Its URL is _dmpWSUrl
            // with "registry" appended directly, so _dmpWSUrl needs its own trailing separator.
            // The client certificate is attached only here, for an https URL and a non-null
            // _authCertificate, so changing either after the first call does not affect the cached
            // proxy.
            if (documentRegistryService == null)
            {
                documentRegistryService = new DocumentRegistryService.DocumentRegistry_Service();
                documentRegistryService.Url = _dmpWSUrl + "registry";
                if (_authCertificate != null && documentRegistryService.Url.StartsWith("https"))
                {
                    // ServicePointManager.SecurityProtocol is process-wide, so this setting
                    // applies to every later HTTPS connection in the application, not only to this
                    // proxy.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                    documentRegistryService.ClientCertificates.Add(_authCertificate);
                }
            }

            try
            {
                // Any exception while building the SOAP header stops the call with false before
                // the request is built. The cause is left in dmpResponseMessage behind a fixed
                // prefix.
                headerGenerate(documentRegistryService, insc, "urn:ihe:iti:2010:UpdateDocumentSet", "https://servicelocation/DocumentRegistry_Service");
            }
            catch (Exception e)
            {
                dmpResponseMessage = "Erreur lors de création de l'en-tête : " + e.Message;
                return false;
            }

            // L'auteur CPS
            string authorCPS = _useCPS ? (userId + "^" + userNom + "^" + userPrenom + "^^^^^^&1.2.250.1.71.4.2.1&ISO^D^^^IDNPS") : "30B0011797/0123XXX^Kit^Editeur^^^^^^&1.2.250.1.71.4.2.1&ISO^D^^^IDNPS";

            // On form the request
            List<DocumentRegistryService.SlotType1> slots = null;
            // documentEntryId and submissionSetId are symbolic ids valid only inside this request.
            // Classifications, identifiers and the association reach the submission set and
            // document entry through these exact strings, so renaming one means renaming every
            // reference.
            string documentEntryId = "Document01";
            // lid is only used on the document entry, but it is read even when the action is a
            // status change and no entry is built.
            string lidDocumentEntry = cmi.GetKeyValue("TD3_3", "lid");
            string submissionSetId = "SubmissionSet01";
            DocumentRegistryService.SubmitObjectsRequest submitObjectRequests = new DocumentRegistryService.SubmitObjectsRequest();


            DocumentRegistryService.RegistryPackageType registryPackage = new DocumentRegistryService.RegistryPackageType();
            registryPackage.id = submissionSetId;

            slots = new List<DocumentRegistryService.SlotType1>();
            // submissionTime is the current time converted to UTC and formatted as 14 digits, from
            // year down to seconds.
            slots.Add(createRegistrySlot("submissionTime", DateTime.Now.ToUniversalTime().ToString("yyyyMMddHHmmss")));
            registryPackage.Slot = slots.ToArray();


            registryPackage.Name = new DocumentRegistryService.InternationalStringType();
            // The same TD3_3 Name value titles the submission set here and, for new entries, the
            // document entry as well.
            registryPackage.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "Name")) };

            DocumentRegistryService.ClassificationType submissionSetAuthorClassification = new DocumentRegistryService.ClassificationType();
            // The author classification carries an empty node value; its content is entirely in
            // the three slots below.
            submissionSetAuthorClassification.classificationScheme = "urn:uuid:a7058bb9-b4e4-4307-ba5b-e3f0ab85e12d";
            submissionSetAuthorClassification.classifiedObject = submissionSetId;
            submissionSetAuthorClassification.id = "cla25";
            submissionSetAuthorClassification.nodeRepresentation = string.Empty;

            // Gestion des sous-champs
            slots = new List<DocumentRegistryService.SlotType1>();
            // authorCPS is a caret-separated value: userId, userNom and userPrenom fill its first
            // three components when _useCPS is set, otherwise a fixed author value is used.
            slots.Add(createRegistrySlot("authorPerson", authorCPS));
            // authorSpecialty is assembled from MEDECIN settings as prefix_role1/role2^display1 -
            // display2^OID. For example, prefix "P", role codes "A" and "B" and display names "X"
            // and "Y" give "P_A/B^X - Y^1.2.250.1.213.1.1.4.5".
            slots.Add(createRegistrySlot("authorSpecialty", _config.GetKeyValue("MEDECIN", "authorSpecialtyPrefix") + "_" + _config.GetKeyValue("MEDECIN", "subjectRole1Code") + "/" + _config.GetKeyValue("MEDECIN", "subjectRole2Code") + "^" + _config.GetKeyValue("MEDECIN", "subjectRole1DisplayName") + " - " + _config.GetKeyValue("MEDECIN", "subjectRole2DisplayName") + "^1.2.250.1.213.1.1.4.5"));
            // Split on carets, this value has ten components: StructName first, four empty ones,
            // the assigning-authority component, "IDNST", two empty ones, and StructIdNat last.
            slots.Add(createRegistrySlot("authorInstitution", _config.GetKeyValue("STRUCTURE", "StructName") + "^^^^^&1.2.250.1.71.4.2.2&ISO^IDNST^^^" + _config.GetKeyValue("STRUCTURE", "StructIdNat")));
            submissionSetAuthorClassification.Slot = slots.ToArray();



            DocumentRegistryService.ClassificationType contentTypeCodeClassification = new DocumentRegistryService.ClassificationType();
            contentTypeCodeClassification.classificationScheme = "urn:uuid:aa543740-bdda-424e-8c96-df4873be8500";
            contentTypeCodeClassification.classifiedObject = submissionSetId;
            contentTypeCodeClassification.id = "cla26";
            // The content type code, its OID and its display name all come from the parameters;
            // contentTypeOID goes into the codingScheme slot.
            contentTypeCodeClassification.nodeRepresentation = cmi.GetKeyValue("TD3_3","contentTypeCode");


            slots = new List<DocumentRegistryService.SlotType1>();
            slots.Add(createRegistrySlot("codingScheme", cmi.GetKeyValue("TD3_3", "contentTypeOID")));
            contentTypeCodeClassification.Name = new DocumentRegistryService.InternationalStringType();
            contentTypeCodeClassification.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "contentTypeDisplayName")) };
            
            contentTypeCodeClassification.Slot = slots.ToArray();


            DocumentRegistryService.ClassificationType submissionSetClassification = new DocumentRegistryService.ClassificationType();
            // Unlike the other classifications, this one sets classificationNode instead of
            // classificationScheme and nodeRepresentation, and it has no slots and no name.
            submissionSetClassification.classificationNode = "urn:uuid:a54d6aa5-d40d-43f9-88c5-b4633d873bdd";
            submissionSetClassification.classifiedObject = submissionSetId;
            submissionSetClassification.id = "cla27";


            DocumentRegistryService.ExternalIdentifierType patientIdExternalIdentifier = new DocumentRegistryService.ExternalIdentifierType();
            patientIdExternalIdentifier.id = "ei11";
            patientIdExternalIdentifier.identificationScheme = "urn:uuid:6b5aea1a-874d-4603-a4bc-96a0a7b38446";
            // The submission set's patient id is read from the XDSDocumentEntry.patientId key, the
            // same value later given to the document entry, so both carry one patient identifier.
            patientIdExternalIdentifier.value = cmi.GetKeyValue("TD3_3", "XDSDocumentEntry.patientId");
            patientIdExternalIdentifier.Name = new DocumentRegistryService.InternationalStringType();
            patientIdExternalIdentifier.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType("XDSSubmissionSet.patientId") };


            DocumentRegistryService.ExternalIdentifierType sourceIdExternalIdentifier = new DocumentRegistryService.ExternalIdentifierType();
            sourceIdExternalIdentifier.id = "ei12";
            sourceIdExternalIdentifier.identificationScheme = "urn:uuid:554ac39e-e3fe-47fe-b233-965d2a147832";
            // sourceId is "2.25." followed by LPS_GynelogOID and LPS_SiteOID, joined with dots.
            sourceIdExternalIdentifier.value = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID;
            sourceIdExternalIdentifier.Name = new DocumentRegistryService.InternationalStringType();
            sourceIdExternalIdentifier.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType("XDSSubmissionSet.sourceId") };


            DocumentRegistryService.ExternalIdentifierType uniqueIdExternalIdentifier = new DocumentRegistryService.ExternalIdentifierType();
            uniqueIdExternalIdentifier.id = "ei13";
            uniqueIdExternalIdentifier.identificationScheme = "urn:uuid:96fdda7c-d067-4183-912e-bf5ee74998a8";
            // The submission set uniqueId extends the sourceId prefix with ".3." and the string
            // form of a BigInteger built from the 16 bytes of a new GUID. As a result, every call
            // produces a different value, even for identical parameters.
            string ei13Value = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID + ".3." + new ScottGarland.BigInteger(System.Guid.NewGuid().ToByteArray()).ToString();
            uniqueIdExternalIdentifier.value = ei13Value;
            uniqueIdExternalIdentifier.Name = new DocumentRegistryService.InternationalStringType();
            uniqueIdExternalIdentifier.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType("XDSSubmissionSet.uniqueId") };


            // Array order here sets element order in the request. The submission set always gets
            // all three classifications and all three identifiers.
            registryPackage.Classification = new DocumentRegistryService.ClassificationType[] { submissionSetAuthorClassification, contentTypeCodeClassification, submissionSetClassification };
            registryPackage.ExternalIdentifier = new DocumentRegistryService.ExternalIdentifierType[] { patientIdExternalIdentifier, sourceIdExternalIdentifier, uniqueIdExternalIdentifier };

            DocumentRegistryService.AssociationType1 association = new DocumentRegistryService.AssociationType1();
            // The action key selects the association. "delete", "archive" and "desarchive" change
            // the availability status of the existing object named by registryObject, each with
            // its own OriginalStatus and NewStatus pair. Any other value, including an empty or
            // missing one, falls through to the HasMember branch.
            if (cmi.GetKeyValue("TD3_3", "action") == "delete")
            {
                association.associationType = "urn:ihe:iti:2010:AssociationType:UpdateAvailabilityStatus";
                association.id = "association1";
                association.objectType = "urn:oasis:names:tc:ebxml-regrep:ObjectType:RegistryObject:Association";
                association.sourceObject = submissionSetId;
                // For a status change the association targets the registry object id from the
                // parameters, not Document01, because no document entry is sent.
                association.targetObject = cmi.GetKeyValue("TD3_3", "registryObject");
                slots = new List<DocumentRegistryService.SlotType1>();
                slots.Add(createRegistrySlot("OriginalStatus", "urn:oasis:names:tc:ebxml-regrep:StatusType:Approved"));
                slots.Add(createRegistrySlot("NewStatus", "urn:asip:ci-sis:2010:StatusType:Deleted"));
            }
            else if (cmi.GetKeyValue("TD3_3", "action") == "archive")
            {
                association.associationType = "urn:ihe:iti:2010:AssociationType:UpdateAvailabilityStatus";
                association.id = "association1";
                association.objectType = "urn:oasis:names:tc:ebxml-regrep:ObjectType:RegistryObject:Association";
                association.sourceObject = submissionSetId;
                association.targetObject = cmi.GetKeyValue("TD3_3", "registryObject");
                slots = new List<DocumentRegistryService.SlotType1>();
                slots.Add(createRegistrySlot("OriginalStatus", "urn:oasis:names:tc:ebxml-regrep:StatusType:Approved"));
                slots.Add(createRegistrySlot("NewStatus", "urn:asip:ci-sis:2010:StatusType:Archived"));
            }
            else if (cmi.GetKeyValue("TD3_3", "action") == "desarchive")
            {
                association.associationType = "urn:ihe:iti:2010:AssociationType:UpdateAvailabilityStatus";
                association.id = "association1";
                association.objectType = "urn:oasis:names:tc:ebxml-regrep:ObjectType:RegistryObject:Association";
                association.sourceObject = submissionSetId;
                association.targetObject = cmi.GetKeyValue("TD3_3", "registryObject");
                slots = new List<DocumentRegistryService.SlotType1>();
                // desarchive is the reverse of archive: the status goes from Archived back to
                // Approved.
                slots.Add(createRegistrySlot("OriginalStatus", "urn:asip:ci-sis:2010:StatusType:Archived"));
                slots.Add(createRegistrySlot("NewStatus", "urn:oasis:names:tc:ebxml-regrep:StatusType:Approved"));
            }
            else // action = new or new_version
            {
                // For a new entry or new version, the association links the submission set to
                // Document01 and passes VersionInfo as PreviousVersion.
                association.associationType = "urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember";
                association.id = "association1";
                association.objectType = "urn:oasis:names:tc:ebxml-regrep:ObjectType:RegistryObject:Association";
                association.sourceObject = submissionSetId;
                association.targetObject = documentEntryId;
                slots = new List<DocumentRegistryService.SlotType1>();
                slots.Add(createRegistrySlot("SubmissionSetStatus", "Original"));
                slots.Add(createRegistrySlot("PreviousVersion", cmi.GetKeyValue("TD3_3","VersionInfo")));
            }
            // Every branch builds a fresh slot list, so the slots attached here belong only to the
            // association.
            association.Slot = slots.ToArray();


            DocumentRegistryService.ExtrinsicObjectType extrinsicObject=null;
            // The three status-change actions send no document entry. extrinsicObject then stays
            // null, and so does the third element of RegistryObjectList.
            if ((cmi.GetKeyValue("TD3_3", "action") == "delete") || (cmi.GetKeyValue("TD3_3", "action") == "archive") || (cmi.GetKeyValue("TD3_3", "action") == "desarchive"))
            {
            }
            else
            {
                extrinsicObject = new DocumentRegistryService.ExtrinsicObjectType();
                extrinsicObject.id = documentEntryId;
                // mimeType is fixed to text/xml whatever format code is passed below.
                extrinsicObject.lid = lidDocumentEntry;
                extrinsicObject.mimeType = "text/xml";
                extrinsicObject.objectType = "urn:uuid:7edca82f-054d-47f2-a032-9b2a5b5186c1";

                extrinsicObject.Name = new DocumentRegistryService.InternationalStringType();
                extrinsicObject.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "Name")) };

                // Only the literal text "null" suppresses the description; any other value,
                // including an empty one, produces a Description element.
                if (cmi.GetKeyValue("TD3_3", "Description") != "null")
                {
                    extrinsicObject.Description = new DocumentRegistryService.InternationalStringType();
                    // Replace turns each escaped four-character sequence (backslash, r, backslash,
                    // n) into a real CR LF pair, so multi-line text can travel in one parameter
                    // value.
                    extrinsicObject.Description.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "Description").Replace(@"\r\n", "\r\n")) };
                }

                slots = new List<DocumentRegistryService.SlotType1>();
                slots.Add(createRegistrySlot("creationTime", cmi.GetKeyValue("TD3_3", "creationTime")));
                slots.Add(createRegistrySlot("hash", cmi.GetKeyValue("TD3_3", "hash")));
                slots.Add(createRegistrySlot("size", cmi.GetKeyValue("TD3_3", "size")));
                slots.Add(createRegistrySlot("repositoryUniqueId", cmi.GetKeyValue("TD3_3", "repositoryUniqueId")));
                slots.Add(createRegistrySlot("languageCode", "fr-FR"));
                slots.Add(createRegistrySlot("legalAuthenticator", cmi.GetKeyValue("TD3_3", "legalAuthenticator")));
                slots.Add(createRegistrySlot("serviceStartTime", cmi.GetKeyValue("TD3_3", "serviceStartTime")));
                // serviceStopTime is optional and becomes a slot only when it is non-empty.
                if (cmi.GetKeyValue("TD3_3", "serviceStopTime").Length>0)
                    slots.Add(createRegistrySlot("serviceStopTime", cmi.GetKeyValue("TD3_3", "serviceStopTime")));
                slots.Add(createRegistrySlot("sourcePatientId", cmi.GetKeyValue("TD3_3", "sourcePatientId")));
                // sourcePatientInfo becomes a multi-valued slot. Escaped breaks are made real,
                // Trim drops breaks at both ends so no empty first or last value appears, and the
                // text is split at each CR LF. For example, a value holding a, an escaped break, b
                // and a trailing escaped break gives the two values "a" and "b".
                slots.Add(createRegistrySlot("sourcePatientInfo", Regex.Split(cmi.GetKeyValue("TD3_3", "sourcePatientInfo").Replace(@"\r\n", "\r\n").Trim(), "\r\n")));
                extrinsicObject.Slot = slots.ToArray();

                // This Name replaces the one assigned above with the same value.
                extrinsicObject.Name = new DocumentRegistryService.InternationalStringType();
                extrinsicObject.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "Name")) };
                DocumentRegistryService.ClassificationType eventCodeClassification = null;
                // The event code classification exists only when eventCodeListCode is non-empty.
                // Otherwise it stays null and takes the first position of the classification array
                // as null.
                if (cmi.GetKeyValue("TD3_3", "eventCodeListCode").Length>0)
                {
                    eventCodeClassification = new DocumentRegistryService.ClassificationType();
                    eventCodeClassification.classificationScheme = "urn:uuid:2c6b8cb7-8b2a-4051-b291-b1ae6a575ef4";
                    eventCodeClassification.classifiedObject = documentEntryId;
                    eventCodeClassification.id = "cla28";
                    eventCodeClassification.nodeRepresentation = cmi.GetKeyValue("TD3_3","eventCodeListCode");
                    slots = new List<DocumentRegistryService.SlotType1>();
                    slots.Add(createRegistrySlot("codingScheme", cmi.GetKeyValue("TD3_3", "eventCodeListOID")));
                    eventCodeClassification.Name = new DocumentRegistryService.InternationalStringType();
                    eventCodeClassification.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "eventCodeListDisplayName")) };
                    eventCodeClassification.Slot = slots.ToArray();
                }



                // The document author comes from authorInstitution1, authorPerson1 and
                // authorSpecialty1 in the parameters, independently of authorCPS used for the
                // submission set. authorRole is added only when authorRole1 is non-empty.
                DocumentRegistryService.ClassificationType authorClassification = new DocumentRegistryService.ClassificationType();
                authorClassification.classificationScheme = "urn:uuid:93606bcf-9494-43ec-9b4e-a7748d1a838d";
                authorClassification.classifiedObject = documentEntryId;
                authorClassification.id = "cla58";
                authorClassification.nodeRepresentation = string.Empty;
                slots = new List<DocumentRegistryService.SlotType1>();
                slots.Add(createRegistrySlot("authorInstitution", cmi.GetKeyValue("TD3_3", "authorInstitution1")));
                slots.Add(createRegistrySlot("authorPerson", cmi.GetKeyValue("TD3_3", "authorPerson1")));
                slots.Add(createRegistrySlot("authorSpecialty", cmi.GetKeyValue("TD3_3", "authorSpecialty1")));
                if (cmi.GetKeyValue("TD3_3", "authorRole1").Length>0)
                {
                    slots.Add(createRegistrySlot("authorRole", cmi.GetKeyValue("TD3_3", "authorRole1")));
                }
                authorClassification.Slot = slots.ToArray();


                DocumentRegistryService.ClassificationType classCodeClassification = new DocumentRegistryService.ClassificationType();
                classCodeClassification.classificationScheme = "urn:uuid:41a5887f-8865-4c09-adf7-e362475b143a";
                classCodeClassification.classifiedObject = documentEntryId;
                classCodeClassification.id = "cla59";
                classCodeClassification.nodeRepresentation = cmi.GetKeyValue("TD3_3", "classCode");


                slots = new List<DocumentRegistryService.SlotType1>();
                slots.Add(createRegistrySlot("codingScheme", cmi.GetKeyValue("TD3_3", "classOID")));
                classCodeClassification.Slot = slots.ToArray();
                classCodeClassification.Name = new DocumentRegistryService.InternationalStringType();
                classCodeClassification.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "classDisplayName")) };


                // Each coded classification from here on follows one pattern: the code goes in
                // nodeRepresentation, its OID in a codingScheme slot and its display name in Name,
                // all read from TD3_3 keys named after the code.
                DocumentRegistryService.ClassificationType confidentialityCodeClassification = new DocumentRegistryService.ClassificationType();
                confidentialityCodeClassification.classificationScheme = "urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f";
                confidentialityCodeClassification.classifiedObject = documentEntryId;
                confidentialityCodeClassification.id = "cla60";
                confidentialityCodeClassification.nodeRepresentation = cmi.GetKeyValue("TD3_3", "confidentialityAccessCode");


                slots = new List<DocumentRegistryService.SlotType1>();
                slots.Add(createRegistrySlot("codingScheme", cmi.GetKeyValue("TD3_3", "confidentialityAccessOID")));
                confidentialityCodeClassification.Slot = slots.ToArray();
                confidentialityCodeClassification.Name = new DocumentRegistryService.InternationalStringType();
                confidentialityCodeClassification.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "confidentialityAccessDisplayName")) };


                // This second confidentiality entry reuses the confidentiality scheme under id
                // cla601, so the document can carry two confidentiality codes at once.
                DocumentRegistryService.ClassificationType confidentialityPSCodeClassification = new DocumentRegistryService.ClassificationType();
                confidentialityPSCodeClassification.classificationScheme = "urn:uuid:f4f85eac-e6cb-4883-b524-f2705394840f";
                confidentialityPSCodeClassification.classifiedObject = documentEntryId;
                confidentialityPSCodeClassification.id = "cla601";

                slots = new List<DocumentRegistryService.SlotType1>();
                // MASQUE_PS is checked first, so when both MASQUE_PS and INVISIBLE_PATIENT are
                // given only the MASQUE_PS code is sent. When neither matches exactly, the
                // classification becomes null.
                if (cmi.GetKeyValue("TD3_3", "confidentialityAccessPSCode")=="MASQUE_PS")
                {
                    confidentialityPSCodeClassification.nodeRepresentation = cmi.GetKeyValue("TD3_3", "confidentialityAccessPSCode");
                    slots.Add(createRegistrySlot("codingScheme", cmi.GetKeyValue("TD3_3", "confidentialityAccessPSOID")));
                    confidentialityPSCodeClassification.Slot = slots.ToArray();
                    confidentialityPSCodeClassification.Name = new DocumentRegistryService.InternationalStringType();
                    confidentialityPSCodeClassification.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "confidentialityAccessPSDisplayName")) };
                }
                else if (cmi.GetKeyValue("TD3_3", "confidentialityAccessPatientCode")=="INVISIBLE_PATIENT")
                {
                    confidentialityPSCodeClassification.nodeRepresentation = cmi.GetKeyValue("TD3_3", "confidentialityAccessPatientCode");
                    slots.Add(createRegistrySlot("codingScheme", cmi.GetKeyValue("TD3_3", "confidentialityAccessPatientOID")));
                    confidentialityPSCodeClassification.Slot = slots.ToArray();
                    confidentialityPSCodeClassification.Name = new DocumentRegistryService.InternationalStringType();
                    confidentialityPSCodeClassification.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "confidentialityAccessPatientDisplayName")) };
                }
                else
                    confidentialityPSCodeClassification = null;


                DocumentRegistryService.ClassificationType formatCodeClassification = new DocumentRegistryService.ClassificationType();
                formatCodeClassification.classificationScheme = "urn:uuid:a09d5840-386c-46f2-b5ad-9c3699a4309d";
                formatCodeClassification.classifiedObject = documentEntryId;
                formatCodeClassification.id = "cla61";
                formatCodeClassification.nodeRepresentation = cmi.GetKeyValue("TD3_3", "mimeTypeCode");


                slots = new List<DocumentRegistryService.SlotType1>();
                slots.Add(createRegistrySlot("codingScheme", cmi.GetKeyValue("TD3_3", "mimeTypeOID")));
                formatCodeClassification.Slot = slots.ToArray();
                formatCodeClassification.Name = new DocumentRegistryService.InternationalStringType();
                formatCodeClassification.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "mimeTypeDisplayName")) };


                DocumentRegistryService.ClassificationType healthcareFacilityTypeCodeClassification = new DocumentRegistryService.ClassificationType();
                healthcareFacilityTypeCodeClassification.classificationScheme = "urn:uuid:f33fb8ac-18af-42cc-ae0e-ed0b0bdb91e1";
                healthcareFacilityTypeCodeClassification.classifiedObject = documentEntryId;
                healthcareFacilityTypeCodeClassification.id = "cla63";
                // The healthcare facility type code takes its code, OID and display name from the
                // secteurActivite keys.
                healthcareFacilityTypeCodeClassification.nodeRepresentation = cmi.GetKeyValue("TD3_3", "secteurActiviteCode");


                slots = new List<DocumentRegistryService.SlotType1>();
                slots.Add(createRegistrySlot("codingScheme", cmi.GetKeyValue("TD3_3", "secteurActiviteOID")));
                healthcareFacilityTypeCodeClassification.Slot = slots.ToArray();
                healthcareFacilityTypeCodeClassification.Name = new DocumentRegistryService.InternationalStringType();
                healthcareFacilityTypeCodeClassification.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "secteurActiviteDisplayName")) };


                DocumentRegistryService.ClassificationType practiceSettingCodeClassification = new DocumentRegistryService.ClassificationType();
                practiceSettingCodeClassification.classificationScheme = "urn:uuid:cccf5598-8b07-4b77-a05e-ae952c785ead";
                practiceSettingCodeClassification.classifiedObject = documentEntryId;
                practiceSettingCodeClassification.id = "cla64";
                practiceSettingCodeClassification.nodeRepresentation = cmi.GetKeyValue("TD3_3", "practiceCode");


                slots = new List<DocumentRegistryService.SlotType1>();
                slots.Add(createRegistrySlot("codingScheme", cmi.GetKeyValue("TD3_3", "practiceOID")));
                practiceSettingCodeClassification.Slot = slots.ToArray();
                practiceSettingCodeClassification.Name = new DocumentRegistryService.InternationalStringType();
                practiceSettingCodeClassification.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "practiceDisplayName")) };

                DocumentRegistryService.ClassificationType typeCodeClassification = new DocumentRegistryService.ClassificationType();
                typeCodeClassification.classificationScheme = "urn:uuid:f0306f51-975f-434e-a61c-c59651d33983";
                typeCodeClassification.classifiedObject = documentEntryId;
                typeCodeClassification.id = "cla65";
                typeCodeClassification.nodeRepresentation = cmi.GetKeyValue("TD3_3", "typeCode");


                slots = new List<DocumentRegistryService.SlotType1>();
                slots.Add(createRegistrySlot("codingScheme", cmi.GetKeyValue("TD3_3", "typeOID")));
                typeCodeClassification.Slot = slots.ToArray();
                typeCodeClassification.Name = new DocumentRegistryService.InternationalStringType();
                typeCodeClassification.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType(cmi.GetKeyValue("TD3_3", "typeDisplayName")) };


                DocumentRegistryService.ExternalIdentifierType documentPatientIdExternalIdentifier = new DocumentRegistryService.ExternalIdentifierType();
                documentPatientIdExternalIdentifier.id = "ei25";
                documentPatientIdExternalIdentifier.identificationScheme = "urn:uuid:58a6f841-87b3-4a3e-92fd-a8ffeff98427";
                documentPatientIdExternalIdentifier.registryObject = documentEntryId;
                // The document entry's patient id uses the same parameter as the submission set
                // patient id. Its uniqueId is taken from XDSDocumentEntry.uniqueId instead of
                // being generated like ei13Value.
                documentPatientIdExternalIdentifier.value = cmi.GetKeyValue("TD3_3", "XDSDocumentEntry.patientId");
                documentPatientIdExternalIdentifier.Name = new DocumentRegistryService.InternationalStringType();
                documentPatientIdExternalIdentifier.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType("XDSDocumentEntry.patientId") };


                DocumentRegistryService.ExternalIdentifierType documentUniqueIdExternalIdentifier = new DocumentRegistryService.ExternalIdentifierType();
                documentUniqueIdExternalIdentifier.id = "ei26";
                documentUniqueIdExternalIdentifier.identificationScheme = "urn:uuid:2e82c1f6-a085-4c72-9da3-8640a32e42ab";
                documentUniqueIdExternalIdentifier.registryObject = documentEntryId;
                documentUniqueIdExternalIdentifier.value =  cmi.GetKeyValue("TD3_3", "XDSDocumentEntry.uniqueId");
                documentUniqueIdExternalIdentifier.Name = new DocumentRegistryService.InternationalStringType();
                documentUniqueIdExternalIdentifier.Name.LocalizedString = new DocumentRegistryService.LocalizedStringType[] { createLocalizedStringType("XDSDocumentEntry.uniqueId") };

                // The classification array has nine positions in a fixed order;
                // eventCodeClassification and confidentialityPSCodeClassification may be null in
                // theirs.
                extrinsicObject.Classification = new DocumentRegistryService.ClassificationType[] { eventCodeClassification, authorClassification, classCodeClassification, confidentialityCodeClassification, confidentialityPSCodeClassification, formatCodeClassification, healthcareFacilityTypeCodeClassification, practiceSettingCodeClassification, typeCodeClassification };
                extrinsicObject.ExternalIdentifier = new DocumentRegistryService.ExternalIdentifierType[] { documentPatientIdExternalIdentifier, documentUniqueIdExternalIdentifier };
            }

            // The request lists three objects in this order: submission set, association, then the
            // document entry, which is null for status changes.
            submitObjectRequests.RegistryObjectList = new DocumentRegistryService.IdentifiableType[]{
                registryPackage,
                association,
                extrinsicObject };


            DocumentRegistryService.RegistryResponseType response = null;
            try
            {
                // In async mode the handler is removed before it is added, so repeated calls on
                // the cached proxy keep a single subscription and dmpDocSetAttributesDone runs
                // once per completion.
                if (async)
                {
                    documentRegistryService.DocumentRegistry_UpdateDocumentSetCompleted -= new DocumentRegistryService.DocumentRegistry_UpdateDocumentSetCompletedEventHandler(dmpDocSetAttributesDone);
                    documentRegistryService.DocumentRegistry_UpdateDocumentSetCompleted += new DocumentRegistryService.DocumentRegistry_UpdateDocumentSetCompletedEventHandler(dmpDocSetAttributesDone);
                    documentRegistryService.DocumentRegistry_UpdateDocumentSetAsync(submitObjectRequests);
                }
                else
                    response = documentRegistryService.DocumentRegistry_UpdateDocumentSet(submitObjectRequests);
            }
            catch (Exception e)
            {
                // An exception while sending ends the call with false and only its message.
                // dmpResponseCode stays empty and OnAsyncEndOfProcess is not raised.
                dmpResponseMessage = e.Message;
                return false;
            }
            if (async)
                return true;
            else
            {
                // The sync path wraps the response in completion arguments with no error and not
                // cancelled, so the same handler fills the response fields. Result then returns
                // response directly, and OnAsyncEndOfProcess is raised in this mode too.
                dmpDocSetAttributesDone(null, new DocumentRegistryService.DocumentRegistry_UpdateDocumentSetCompletedEventArgs(new object[]{response}, null, false, null));
                return dmpResponseResult;
            }
                



        }

        /// <summary>
        /// Converts a completed update into the client's response fields. In async mode it runs
        /// from the proxy's completion callback; in sync mode dmpDocSetAttributes calls it
        /// directly.
        /// </summary>
        private void dmpDocSetAttributesDone(object sender, DocumentRegistryService.DocumentRegistry_UpdateDocumentSetCompletedEventArgs e)
        {


            try
            {
                // An error reported by the async call sets code "ERROR" with the error text and
                // still raises end of process, so an async caller learns of the failure through
                // the same event.
                if (e.Error != null)
                {
                    dmpResponseCode = "ERROR";
                    dmpResponseMessage = e.Error.Message;
                    dmpResponseResult = false;
                    if (OnAsyncEndOfProcess != null)
                        OnAsyncEndOfProcess(this, null);
                    return;
                }
            }
            catch (WebException e1)
            {
                // These catch paths set the failure fields and return without raising
                // OnAsyncEndOfProcess.
                dmpResponseResult = false;
                dmpResponseMessage = e1.Message;
                return;
            }
            catch (Exception e2)
            {
                dmpResponseResult = false;
                dmpResponseMessage = e2.Message;
                return;
            }


            // Only the first RegistryError is reported: its errorCode becomes dmpResponseCode and
            // its codeContext becomes the message. Reading Result calls RaiseExceptionIfNecessary,
            // which throws when the operation was cancelled, and nothing here catches that.
            if (e.Result.RegistryErrorList!=null)
            {
                dmpResponseCode = e.Result.RegistryErrorList.RegistryError[0].errorCode;
                dmpResponseMessage = e.Result.RegistryErrorList.RegistryError[0].codeContext;
                dmpResponseResult = false;
            }
            else
            {
                // With no error list the update succeeded: the registry status string becomes
                // dmpResponseCode and the message is fixed to "OK".
                dmpResponseCode = e.Result.status;
                dmpResponseMessage = "OK";
                dmpResponseResult = true;
            }
            // Raised in both sync and async mode, after every response field is set, so handlers
            // can read them directly.
            if (OnAsyncEndOfProcess != null)
                OnAsyncEndOfProcess(this, null);
        }

        #endregion


    }
}
