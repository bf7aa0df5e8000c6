/*
 * Exchanges patient administrative data with a remote patients SOAP service in HL7 v3 form.
 * dmpLoadPatientDone handles a finished demographics query: it turns the acknowledgement into the
 * shared dmpResponseCode, dmpResponseMessage and dmpResponseResult fields, and can flatten the
 * patient into INI-style text under a [TD1_3] section. dmpSavePatient goes the other way: it reads
 * the same TD1_3 keys from INI text, builds a PRPA_IN201314UV02 revise message and sends it either
 * synchronously or asynchronously on the shared gdpService instance. Callers read the outcome from
 * the response fields once the call returns or the completion has fired.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using GynDMP.PatientsService;
using Microsoft.Web.Services3;

using lantavo;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace GynDMP
{
    public partial class GynDMPClient
    {
        #region PRIVATES

        /// <summary>
        /// Completion handler for the asynchronous demographics query. It fills the shared response
        /// fields from the reply, optionally builds dmpResponsePreFormatedData, and then raises
        /// OnAsyncEndOfProcess so the caller knows the fields are ready.
        /// </summary>
        private void dmpLoadPatientDone(object sender, PatientGetDemographics_PRPA_IN201307UV02CompletedEventArgs e)
        {
            try
            {
                // A transport or SOAP failure comes back in e.Error; reading e.Result in that
                // state would throw, so the handler reports the error and notifies the caller
                // without parsing anything.
                if (e.Error != null)
                {
                    dmpResponseCode = "ERROR";
                    dmpResponseMessage = e.Error.Message;
                    dmpResponseResult = false;
                    // The event is only raised when someone is subscribed; on this path it fires
                    // before the early return so the caller is not left waiting.
                    if (OnAsyncEndOfProcess != null)
                        OnAsyncEndOfProcess(this, null);
                    return;
                }
            }
            catch (System.Net.WebException wex)
            {
                dmpResponseResult = false;
                dmpResponseMessage = wex.Message;
                return;
            }
            catch (Exception ex)
            {
                dmpResponseResult = false;
                dmpResponseMessage = ex.Message;
                return;
            }

            // - récupération de PRPA_IN201308UV02 :
            PRPA_IN201308UV02 rslt = e.Result;

            // Only the first acknowledgement is read. AA is HL7 "accepted" and AE is "application
            // error"; the remaining codes leave the response fields exactly as they were before
            // the handler ran.
            switch (rslt.acknowledgement[0].typeCode)
            {
                case AcknowledgementType.AA:
                    dmpResponseCode = rslt.controlActProcess.reasonCode[0].code; // ok
                    dmpResponseMessage = rslt.controlActProcess.reasonCode[0].displayName;
                    // An accepted reply counts as success only when its reason code is CNSLT_DATA;
                    // any other accepted reason code still gives false, with its code and display
                    // name kept for the caller.
                    dmpResponseResult = dmpResponseCode == "CNSLT_DATA";
                    break;
                // The error code and text come from the first acknowledgement detail, for example
                // code 5002 with a "patient not found" text.
                case AcknowledgementType.AE:
                    dmpResponseCode = rslt.acknowledgement[0].acknowledgementDetail[0].code.code; // ex : 5002
                    dmpResponseMessage = rslt.acknowledgement[0].acknowledgementDetail[0].text.Text[0]; // ex : Patient non trouvé.
                    dmpResponseResult = false;
                    break;
                case AcknowledgementType.AR:
                    break;
                case AcknowledgementType.CA:
                    break;
                case AcknowledgementType.CE:
                    break;
                case AcknowledgementType.CR:
                    break;
            }
            // Preformatting runs only on success and only when the caller enabled it, so a failed
            // or unparsed reply leaves dmpResponsePreFormatedData unchanged.
            if (dmpResponseResult)
                if (preFormatResponseDataEnabled)
                {
                    try
                    {
                        PRPA_MT201303UV02Person curSubject1Patient;
                        // The patient's Item is cast to a person; if it holds another type, the
                        // cast throws and the catch below turns the whole result into a failure.
                        curSubject1Patient = (PRPA_MT201303UV02Person)e.Result.controlActProcess.subject[0].registrationEvent.subject1.patient.Item;
                        // The output uses the same [TD1_3] section and key names that
                        // dmpSavePatient reads, so text loaded here can be edited and passed back
                        // to save.
                        dmpResponsePreFormatedData = ("[TD1_3]\r\n");
                        dmpResponsePreFormatedData += ("insc=" + e.Result.controlActProcess.subject[0].registrationEvent.subject1.patient.id[0].extension + "\r\n");
                        // Each name part's key is its type name minus the first two characters,
                        // plus its qualifier if any. An enfamily part qualified BR gives
                        // "familyBR=...", and an engiven part gives "given=...", which match the
                        // keys dmpSavePatient expects.
                        foreach (ENXP curNPart in curSubject1Patient.name[0].Items)
                        {
                            // Only the first qualifier and the first text entry of each part are
                            // written out.
                            if (curNPart.qualifier != null)
                                dmpResponsePreFormatedData += (curNPart.GetType().Name.Substring(2) + curNPart.qualifier[0].ToString() + "=" + curNPart.Text[0] + "\r\n");
                            else dmpResponsePreFormatedData += (curNPart.GetType().Name.Substring(2) + "=" + curNPart.Text[0] + "\r\n");
                        }
                        // A missing telecom array is replaced by an empty one so that a patient
                        // without phone or mail adds no lines and does not throw.
                        foreach (TEL curTEL in curSubject1Patient.telecom ?? new TEL[0])
                        {
                            // Il y a pour le moment (Janvier 2020 W5d) 2 formats incompatibles supportés :
                            if (curTEL.value.StartsWith("tel:"))
                            {
                                // A tel: entry is written only when it carries a use code, which
                                // becomes the key suffix, for example use HP gives
                                // "telecomHP=tel:..."; a tel: entry without a use is dropped.
                                if (curTEL.use != null)
                                    dmpResponsePreFormatedData += ("telecom" + curTEL.use[0].ToString() + "=" + curTEL.value + "\r\n");
                            }
                            else if (curTEL.value.StartsWith("mailto:"))
                            {
                                // Mail entries carry no use code, both here and when built in
                                // dmpSavePatient, so they are recognised by their mailto: prefix
                                // and always use the fixed key telecomMailto. Values with neither
                                // prefix are skipped.
                                dmpResponsePreFormatedData += ("telecomMailto=" + curTEL.value + "\r\n");
                            }
                        }
                        // The gender code and birth time are written as raw values, with no
                        // reformatting.
                        dmpResponsePreFormatedData += ("administrativeGenderCode=" + curSubject1Patient.administrativeGenderCode.code + "\r\n");
                        dmpResponsePreFormatedData += ("birthTime=" + curSubject1Patient.birthTime.value + "\r\n");
                        // curSubject1Patient.addr[0] is always present in a response message
                        foreach (ADXP curAPart in curSubject1Patient.addr[0].Items)
                        {
                            // Address parts without text are skipped. The key is the type name
                            // minus its first four characters, so adxpcity becomes "city" and
                            // adxppostalCode becomes "postalCode", which again match the save
                            // keys.
                            if (curAPart.Text != null)
                                dmpResponsePreFormatedData += (curAPart.GetType().Name.Substring(4) + "=" + curAPart.Text[0] + "\r\n");
                        }
                        // Each administrative observation becomes a "code=value" line. Its value
                        // is cast to BL, so a non-boolean observation throws and fails the whole
                        // load. A bool prints as "True" or "False", for example
                        // "OPPOSITION_BRIS_DE_GLACE=True", and dmpSavePatient lowercases the value
                        // before comparing, so it reads back correctly.
                        foreach (PRPA_MT201303UV02Subject4 curSubject4 in e.Result.controlActProcess.subject[0].registrationEvent.subject1.patient.subjectOf)
                        {
                            BL curAdminObs = (BL)curSubject4.administrativeObservation.value;
                            dmpResponsePreFormatedData += (curSubject4.administrativeObservation.code.code + "=" + curAdminObs.value.ToString() + "\r\n");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any missing element or failed cast while formatting turns the success
                        // into a failure carrying the exception message; the text built up to that
                        // point stays in dmpResponsePreFormatedData.
                        dmpResponseResult = false;
                        dmpResponseMessage = ex.Message;
                    }
                }
            // The completion event is raised on both the success and the acknowledged-error paths,
            // after all fields are set.
            if (OnAsyncEndOfProcess != null)
                OnAsyncEndOfProcess(this, null);
        }

        /// <summary>
        /// Sends a patient data revision for the given INSC. parameters is INI text with a TD1_3
        /// section, usually in the shape produced by dmpLoadPatientDone. When async is true, a true
        /// return only means the request was sent; otherwise the return is dmpResponseResult after
        /// the reply has been processed.
        /// </summary>
        public bool dmpSavePatient(string insc, string parameters, bool async)
        {
            // Parses the INI text in memory; every patient field below is read from its TD1_3
            // section.
            CMemIni parametersIni = new CMemIni();
            parametersIni.LoadFromString(parameters, false);

            INSC = insc;
            // All response fields are cleared first, so values left by an earlier call cannot be
            // mistaken for this call's outcome; every early return below therefore reports false.
            dmpResponseXML = string.Empty;
            dmpResponseResult = false;
            dmpResponseCode = string.Empty;
            dmpResponseMessage = string.Empty;
            dmpResponsePreFormatedData = string.Empty;
            dmpTransaction = "TD1_3b";
            traceSuffixFile = string.Empty;
            // Points the static TraceExtension at this client before the request is built and
            // sent.
            TraceExtension.dmpClient = this;
            // A card in state "T" is refused in production run mode before any service object or
            // message is created.
            if (vitaleEtat == "T")
                if (_runMode == DMPRunMode_Enum.dmpRunMode_Prod)
                {
                    dmpResponseXML = string.Empty;
                    dmpResponseMessage = "Impossible d'utiliser une carte de test sur un environnement de production";
                    dmpResponseResult = false;
                    dmpResponsePreFormatedData = string.Empty;
                    return false;
                }

            #region CREATION DU SERVICE WEB
            // The service proxy is created once and then reused for every later call; its URL and
            // client certificate are set only at that point.
            if (gdpService == null)
            {
                gdpService = new GynDMP.PatientsService.GDP_Service();
                gdpService.Url = _dmpWSUrl + "patients";
                // The client certificate is attached only for https URLs and only when one is
                // loaded.
                if (_authCertificate != null && gdpService.Url.StartsWith("https"))
                {
                    // ServicePointManager.SecurityProtocol is process-wide, so enabling TLS 1.0 to
                    // 1.2 here also affects every other connection the process opens.
                    System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls;
                    gdpService.ClientCertificates.Add(_authCertificate);
                }
            }
            #endregion

            #region CONSTRUCTION DE L'EN-TETE DU MESSAGE (SOAP)
            try
            {
                // Builds the SOAP header for this interaction. A failure stops the call with a
                // prefixed message, and nothing is sent.
                headerGenerate(gdpService, insc, "urn:hl7-org:v3:PRPA_IN201314UV02");
            }
            catch (Exception ex)
            {
                dmpResponseMessage = "Erreur lors de création de l'en-tête : " + ex.Message;
                return false;
            }
            #endregion

            #region DEBUT DE CONSTRUCTION DU MESSAGE
            // Start of the PRPA_IN201314UV02 revise message. The envelope fields below are fixed
            // except for the message id, the creation time and the processing code.
            PRPA_IN201314UV02 newMsg = new PRPA_IN201314UV02();

            newMsg.ITSVersion = "XML_1.0";
            II id = new II();
            id.root = "1.2.250.1.999.1.1.356.3";
            // A new GUID for each call gives every message its own id.
            id.extension = System.Guid.NewGuid().ToString();
            newMsg.id = id;
            TS creationTime = new TS();
            // The creation time uses local time as a 14-digit year-to-second stamp, with no zone
            // offset.
            creationTime.value = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            newMsg.creationTime = creationTime;
            II interactionId = new II();
            interactionId.root = "2.16.840.1.113883.1.6";
            interactionId.extension = "PRPA_IN201314UV02";
            newMsg.interactionId = interactionId;
            CS processingCode_ = new CS();
            // processingCode comes from client state rather than a constant.
            processingCode_.code = processingCode;
            newMsg.processingCode = processingCode_;
            CS processingModeCode = new CS();
            processingModeCode.code = "T";
            newMsg.processingModeCode = processingModeCode;
            CS acceptAckCode = new CS();
            acceptAckCode.code = "AL";
            newMsg.acceptAckCode = acceptAckCode;
            // receiver:
            MCCI_MT000100UV01Receiver receiver = new MCCI_MT000100UV01Receiver();
            receiver.typeCode = CommunicationFunctionType.RCV;
            // receiver.device:
            MCCI_MT000100UV01Device receiverDevice = new MCCI_MT000100UV01Device();
            receiverDevice.classCode = EntityClassDevice.DEV;
            receiverDevice.determinerCode = EntityDeterminerSpecific.INSTANCE;
            II receiverDeviceId = new II();
            receiverDeviceId.root = "1.2.250.1.213.4.1.1.1";
            receiverDevice.id = new II[] { receiverDeviceId };
            SC receiverDeviceName = new SC();
            receiverDeviceName.Text = new string[] { "DMP" };
            receiverDevice.softwareName = receiverDeviceName;
            receiver.device = receiverDevice;
            newMsg.receiver = new MCCI_MT000100UV01Receiver[] { receiver };
            // sender:
            MCCI_MT000100UV01Sender sender = new MCCI_MT000100UV01Sender();
            sender.typeCode = CommunicationFunctionType.SND;
            // sender.device:
            MCCI_MT000100UV01Device senderDevice = new MCCI_MT000100UV01Device();
            senderDevice.classCode = EntityClassDevice.DEV;
            senderDevice.determinerCode = EntityDeterminerSpecific.INSTANCE;
            II senderId = new II();
            senderId.root = "1.2.250.1.999.1.1.356";
            senderDevice.id = new II[] { senderId };
            SC senderDeviceName = new SC();
            senderDeviceName.Text = new string[] { LPS_Nom };
            senderDevice.softwareName = senderDeviceName;
            SC senderModelName = new SC();
            senderModelName.Text = new string[] { LPS_Editeur };
            senderDevice.manufacturerModelName = senderModelName;
            sender.device = senderDevice;
            newMsg.sender = sender;
            // controlActProcess:
            PRPA_IN201314UV02MFMI_MT700721UV01ControlActProcess controlActProcess = new PRPA_IN201314UV02MFMI_MT700721UV01ControlActProcess();
            controlActProcess.classCode = ActClassControlAct.CACT;
            controlActProcess.moodCode = x_ActMoodIntentEvent.EVN;
            CE reasonCode = new CE();
            // The MODIF_DATA reason code marks the request as a modification of the record's
            // management data.
            reasonCode.code = "MODIF_DATA";
            reasonCode.codeSystem = "1.2.250.1.213.1.1.4.11";
            reasonCode.displayName = "Modification des données de gestion du dossier";
            controlActProcess.reasonCode = new CE[] { reasonCode };

            // PRPA_IN201314UV02MFMI_MT700721UV01Subject1 :
            PRPA_IN201314UV02MFMI_MT700721UV01Subject1 requestSubject = new PRPA_IN201314UV02MFMI_MT700721UV01Subject1();
            requestSubject.typeCode = ActRelationshipHasSubject.SUBJ;
            requestSubject.contextConductionInd = false;
            // PRPA_IN201314UV02MFMI_MT700721UV01RegistrationRequest
            PRPA_IN201314UV02MFMI_MT700721UV01RegistrationRequest registrationRequest = new PRPA_IN201314UV02MFMI_MT700721UV01RegistrationRequest();
            registrationRequest.classCode = ActClassRegistration.REG;
            registrationRequest.moodCode = ActMoodRequest.RQO;
            // registrationRequest.statusCode :
            PRPA_MT201302UV02PatientstatusCode rStatusCode = new PRPA_MT201302UV02PatientstatusCode();
            rStatusCode.code = "active";
            registrationRequest.statusCode = rStatusCode;
            // registrationRequest.subject1:
            PRPA_IN201314UV02MFMI_MT700721UV01Subject2 patientSubject = new PRPA_IN201314UV02MFMI_MT700721UV01Subject2();
            patientSubject.typeCode = ParticipationTargetSubject.SBJ;
            // patient: 
            PRPA_MT201302UV02Patient patient = new PRPA_MT201302UV02Patient();
            PRPA_MT201302UV02Patientid pId1 = new PRPA_MT201302UV02Patientid();
            pId1.root = "1.2.250.1.213.1.4.2";
            // The patient is identified by the INSC passed to this method, not by any value in the
            // INI text.
            pId1.extension = insc;
            patient.id = new PRPA_MT201302UV02Patientid[] { pId1 };
            patient.classCode = RoleClassPatient.PAT;
            patient.statusCode = rStatusCode;
            PRPA_MT201302UV02Person person = new PRPA_MT201302UV02Person();
            CE administrativeGenderCode = new CE();
            // Keys absent from the INI are read as whatever GetKeyValue returns, and are sent as
            // is.
            administrativeGenderCode.code = parametersIni.GetKeyValue("TD1_3", "administrativeGenderCode");
            person.administrativeGenderCode = administrativeGenderCode;
            PN name = new PN();
            // The name always has four slots: prefix, birth family name (BR), used family name
            // (SP) and given name. When no prefix is given, slot 0 stays null.
            name.Items = new ENXP[4];
            if (parametersIni.GetKeyValue("TD1_3", "prefix").Length > 0)
            {
                enprefix prefix = new enprefix();
                prefix.Text = new string[] { parametersIni.GetKeyValue("TD1_3", "prefix") };
                name.Items[0] = prefix;
            }
            enfamily familyBR = new enfamily();
            familyBR.Text = new string[] { parametersIni.GetKeyValue("TD1_3", "familyBR") };
            familyBR.qualifier = new EntityNamePartQualifier[] { EntityNamePartQualifier.BR };
            name.Items[1] = familyBR;
            enfamily familySP = new enfamily();
            familySP.Text = new string[] { parametersIni.GetKeyValue("TD1_3", "familySP") };
            familySP.qualifier = new EntityNamePartQualifier[] { EntityNamePartQualifier.SP };
            name.Items[2] = familySP;
            engiven given = new engiven();
            given.Text = new string[] { parametersIni.GetKeyValue("TD1_3", "given") };
            name.Items[3] = given;
            person.name = new PN[] { name };
            patient.Item = person;
            // The telecom array is sized in a first pass and filled in a second. A phone counts
            // only if longer than 4 characters and a mail only if longer than 7, which are the
            // lengths of "tel:" and "mailto:". For example, telecomHP "tel:0102" and telecomMailto
            // "mailto:a@b" give an array of 2, with HP at index 0 and the mail at index 1.
            int telecomCnt = 0;
            if (parametersIni.GetKeyValue("TD1_3", "telecomHP").Length > 4)
                telecomCnt++;
            if (parametersIni.GetKeyValue("TD1_3", "telecomMC").Length > 4)
                telecomCnt++;
            if (parametersIni.GetKeyValue("TD1_3", "telecomMailto").Length > 7)
                telecomCnt++;
            person.telecom = new TEL[telecomCnt];
            // The counter is reset so that it now serves as the write index. Each block below must
            // use the same test as the counting pass, or the array would be too short or leave a
            // null slot.
            telecomCnt = 0;
            if (parametersIni.GetKeyValue("TD1_3", "telecomHP").Length > 4)
            {
                TEL telecom = new TEL();
                telecom.use = new TelecommunicationAddressUse[] { TelecommunicationAddressUse.HP };
                telecom.value = parametersIni.GetKeyValue("TD1_3", "telecomHP");
                person.telecom[telecomCnt] = telecom;
                telecomCnt++;
            }
            if (parametersIni.GetKeyValue("TD1_3", "telecomMC").Length > 4)
            {
                TEL telecom = new TEL();
                telecom.use = new TelecommunicationAddressUse[] { TelecommunicationAddressUse.MC };
                telecom.value = parametersIni.GetKeyValue("TD1_3", "telecomMC");
                person.telecom[telecomCnt] = telecom;
                telecomCnt++;
            }
            // The mail entry gets no use code; dmpLoadPatientDone recognises it by its mailto:
            // prefix.
            if (parametersIni.GetKeyValue("TD1_3", "telecomMailto").Length > 7)
            {
                TEL telecom = new TEL();
                telecom.value = parametersIni.GetKeyValue("TD1_3", "telecomMailto");
                person.telecom[telecomCnt] = telecom;
            }
            //birthTime
            TS birthTime = new TS();
            birthTime.value = parametersIni.GetKeyValue("TD1_3", "birthTime");
            person.birthTime = birthTime;
            // An address is sent only when city is not empty. The street, postal code and country
            // are then sent even if they are empty.
            if (parametersIni.GetKeyValue("TD1_3", "city").Length > 0)
            {
                AD postalAddress = new AD();
                adxpstreetAddressLine streetAddressLine = new adxpstreetAddressLine();
                streetAddressLine.Text = new string[] { parametersIni.GetKeyValue("TD1_3", "streetAddressLine") };
                // The address parts always go in the order street line, postal code, city,
                // country.
                postalAddress.Items = new ADXP[4];
                postalAddress.Items[0] = streetAddressLine;
                adxppostalCode postalCode = new adxppostalCode();
                postalCode.Text = new string[] { parametersIni.GetKeyValue("TD1_3", "postalCode") };
                postalAddress.Items[1] = postalCode;
                adxpcity city = new adxpcity();
                city.Text = new string[] { parametersIni.GetKeyValue("TD1_3", "city") };
                postalAddress.Items[2] = city;
                adxpcountry country = new adxpcountry();
                country.Text = new string[] { parametersIni.GetKeyValue("TD1_3", "country") };
                postalAddress.Items[3] = country;
                person.addr = new AD[] { postalAddress };
            }
            // subjectOf always holds three observations in a fixed order: reactivation consent,
            // break-glass opposition, and emergency-access opposition.
            PRPA_MT201302UV02Subject4 consentSubject = new PRPA_MT201302UV02Subject4();
            consentSubject.typeCode = ParticipationTargetSubject.SBJ;
            PRPA_MT201302UV02AdministrativeObservation consentObservation = new PRPA_MT201302UV02AdministrativeObservation();
            consentObservation.classCode = ActClassObservation.OBS;
            consentObservation.moodCode = ActMood.EVN;
            CD consentCode = new CD();
            consentCode.code = "CONSENTEMENT_REACTIVATION_DMP";
            consentCode.codeSystem = "1.2.250.1.213.4.1.2.3";
            consentCode.displayName = "Consentement à la réactivation du DMP";
            consentObservation.code = consentCode;
            BL consentValue = new BL();
            // Consent to reactivation is always sent as true, dated now in dmpDateFormatCDA.
            consentValue.value = true;
            // valueSpecified must be set, or the serializer leaves the boolean value out of the
            // XML.
            consentValue.valueSpecified = true;
            consentObservation.value = consentValue;
            SXCM_TS[] consentEffectiveTime = new SXCM_TS[1];
            SXCM_TS cet = new SXCM_TS();
            cet.value = System.DateTime.Now.ToString(dmpDateFormatCDA);
            consentEffectiveTime[0] = cet;
            consentObservation.effectiveTime = consentEffectiveTime;
            consentSubject.administrativeObservation = consentObservation;
            patient.subjectOf = new PRPA_MT201302UV02Subject4[3];
            patient.subjectOf[0] = consentSubject;

            PRPA_MT201302UV02Subject4 breakGlassOppositionSubject = new PRPA_MT201302UV02Subject4();
            breakGlassOppositionSubject.typeCode = ParticipationTargetSubject.SBJ;
            PRPA_MT201302UV02AdministrativeObservation breakGlassOppositionObservation = new PRPA_MT201302UV02AdministrativeObservation();
            breakGlassOppositionObservation.classCode = ActClassObservation.OBS;
            breakGlassOppositionObservation.moodCode = ActMood.EVN;
            CD breakGlassOppositionCode = new CD();
            breakGlassOppositionCode.code = "OPPOSITION_BRIS_DE_GLACE";
            breakGlassOppositionCode.codeSystem = "1.2.250.1.213.4.1.2.3";
            breakGlassOppositionCode.displayName = "opposition au mode bris de glace";
            breakGlassOppositionObservation.code = breakGlassOppositionCode;
            BL breakGlassOppositionValue = new BL();
            // Only the text "true" in any letter case gives true, so "True" from
            // dmpLoadPatientDone works; any other text, including "1" or "yes", sends false.
            breakGlassOppositionValue.value = parametersIni.GetKeyValue("TD1_3", "OPPOSITION_BRIS_DE_GLACE").ToLower() == "true";
            breakGlassOppositionValue.valueSpecified = true;
            breakGlassOppositionObservation.value = breakGlassOppositionValue;
            breakGlassOppositionSubject.administrativeObservation = breakGlassOppositionObservation;
            patient.subjectOf[1] = breakGlassOppositionSubject;

            PRPA_MT201302UV02Subject4 emergencyAccessOppositionSubject = new PRPA_MT201302UV02Subject4();
            emergencyAccessOppositionSubject.typeCode = ParticipationTargetSubject.SBJ;
            PRPA_MT201302UV02AdministrativeObservation emergencyAccessOppositionObservation = new PRPA_MT201302UV02AdministrativeObservation();
            emergencyAccessOppositionObservation.classCode = ActClassObservation.OBS;
            emergencyAccessOppositionObservation.moodCode = ActMood.EVN;
            CD emergencyAccessOppositionCode = new CD();
            emergencyAccessOppositionCode.code = "OPPOSITION_ACCES_URGENCE";
            emergencyAccessOppositionCode.codeSystem = "1.2.250.1.213.4.1.2.3";
            emergencyAccessOppositionCode.displayName = "opposition à l'accès au mode Urgence";
            emergencyAccessOppositionObservation.code = emergencyAccessOppositionCode;
            BL emergencyAccessOppositionValue = new BL();
            // Same rule as the break-glass flag: only case-insensitive "true" is true.
            emergencyAccessOppositionValue.value = parametersIni.GetKeyValue("TD1_3", "OPPOSITION_ACCES_URGENCE").ToLower() == "true";
            emergencyAccessOppositionValue.valueSpecified = true;
            emergencyAccessOppositionObservation.value = emergencyAccessOppositionValue;
            emergencyAccessOppositionSubject.administrativeObservation = emergencyAccessOppositionObservation;
            patient.subjectOf[2] = emergencyAccessOppositionSubject;

            patientSubject.patient = patient;
            registrationRequest.subject1 = patientSubject;
            MFMI_MT700721UV01Author2 rAuthor = new MFMI_MT700721UV01Author2();
            rAuthor.typeCode = ParticipationAuthorOriginator.AUT;
            COCT_MT090003UV01AssignedEntity assignedEntity = new COCT_MT090003UV01AssignedEntity();
            assignedEntity.classCode = RoleClassAssignedEntity.ASSIGNED;
            II assignedEntityId = new II();
            assignedEntityId.root = "1.2.250.1.71.4.2.1";
            // The author's identity comes from the client's MEDECIN and STRUCTURE configuration,
            // not from the parameters argument.
            assignedEntityId.extension = _config.GetKeyValue("MEDECIN", "PSIdNat");
            assignedEntity.id = new II[] { assignedEntityId };
            CE code = new CE();
            // The role code is prefix_role1/role2. With prefix "X" and role codes "R1" and "R2" it
            // becomes "X_R1/R2", and the display name becomes "name1 - name2".
            code.code = _config.GetKeyValue("MEDECIN", "authorSpecialtyPrefix") + "_" + _config.GetKeyValue("MEDECIN", "subjectRole1Code") + "/" + _config.GetKeyValue("MEDECIN", "subjectRole2Code");
            code.displayName = _config.GetKeyValue("MEDECIN", "subjectRole1DisplayName") + " - " + _config.GetKeyValue("MEDECIN", "subjectRole2DisplayName");
            code.codeSystem = "1.2.250.1.213.1.1.4.5";
            assignedEntity.code = code;
            //assignedPerson
            COCT_MT090003UV01Person assignedPerson = new COCT_MT090003UV01Person();
            assignedPerson.determinerCode = EntityDeterminerSpecific.INSTANCE;
            assignedPerson.classCode = EntityClassPerson.PSN;
            PN assignedPersonName = new PN();
            assignedPersonName.Items = new ENXP[2];
            enfamily family = new enfamily();
            family.Text = new string[] { _config.GetKeyValue("MEDECIN", "family") };
            assignedPersonName.Items[0] = family;
            engiven assignedPersonGiven = new engiven();
            assignedPersonGiven.Text = new string[] { _config.GetKeyValue("MEDECIN", "given") };
            assignedPersonName.Items[1] = assignedPersonGiven;
            assignedPerson.name = new EN[] { assignedPersonName };
            // representedOrganization:
            COCT_MT150003UV03Organization representedOrganization = new COCT_MT150003UV03Organization();
            representedOrganization.classCode = EntityClassOrganization.ORG;
            representedOrganization.determinerCode = EntityDeterminerSpecific.INSTANCE;
            II organizationId = new II();
            organizationId.root = "1.2.250.1.71.4.2.2";
            // The organisation id reuses the practitioner's PSIdNat, under a different root than
            // the person id.
            organizationId.extension = _config.GetKeyValue("MEDECIN", "PSIdNat");
            representedOrganization.id = new II[] { organizationId };
            ON organizationName = new ON();
            organizationName.Text = new string[] { _config.GetKeyValue("STRUCTURE", "StructName") };
            representedOrganization.name = new ON[] { organizationName };
            COCT_MT150003UV03ContactParty contactParty = new COCT_MT150003UV03ContactParty();
            contactParty.classCode = RoleClassContact.CON;
            contactParty.contactPerson = null;
            representedOrganization.contactParty = new COCT_MT150003UV03ContactParty[] { contactParty };
            assignedEntity.representedOrganization = representedOrganization;

            // The assigned person is attached last, after the organisation, and completes the
            // author.
            assignedEntity.Item = assignedPerson;
            rAuthor.assignedEntity = assignedEntity;
            registrationRequest.author = rAuthor;
            requestSubject.registrationRequest = registrationRequest;
            controlActProcess.subject = requestSubject;
            newMsg.controlActProcess = controlActProcess;
            #endregion

            // response stays null on the async path; only the synchronous call fills it.
            PRPA_IN201314UV02_ResponseType response = null;
            try
            {
                #region CALL
                if (async)
                {
                    // Because the service object is shared, handlers from earlier calls may still
                    // be attached. Removing the reactivation handler and this method's own handler
                    // before adding it again means exactly one completion handler runs for this
                    // request.
                    gdpService.PatientRevise_PRPA_IN201314UV02Completed -= new GynDMP.PatientsService.PatientRevise_PRPA_IN201314UV02CompletedEventHandler(dmpReactivationDone);
                    gdpService.PatientRevise_PRPA_IN201314UV02Completed -= new GynDMP.PatientsService.PatientRevise_PRPA_IN201314UV02CompletedEventHandler(dmpSavePatientDone);
                    gdpService.PatientRevise_PRPA_IN201314UV02Completed += new GynDMP.PatientsService.PatientRevise_PRPA_IN201314UV02CompletedEventHandler(dmpSavePatientDone);
                    // The async call returns at once; the outcome is delivered later to
                    // dmpSavePatientDone.
                    gdpService.PatientRevise_PRPA_IN201314UV02Async(newMsg);
                }
                else
                {
                    // The synchronous call blocks until the reply arrives; a SOAP or network
                    // failure throws into the catch below.
                    response = gdpService.PatientRevise_PRPA_IN201314UV02(newMsg);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // A failed send returns false with the exception text; dmpResponseResult was
                // already cleared at the start.
                dmpResponseMessage = ex.Message;
                return false;
            }

            if (async)
            {
                // True here only means the request was sent. The caller must wait for the
                // completion before reading the response fields.
                return true;
            }
            else
            {
                // The synchronous reply is wrapped in completed-event arguments with no error and
                // no cancellation, so it goes through the same handler as the async path, and the
                // result that handler sets is returned.
                dmpSavePatientDone(null, new PatientRevise_PRPA_IN201314UV02CompletedEventArgs(new object[] { response }, null, false, null));
                return dmpResponseResult;
            }
        }

        #endregion
    }
}
