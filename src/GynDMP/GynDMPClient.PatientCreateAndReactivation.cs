/*
 * Builds and sends a request to reactivate a patient's record on the patient web service, and
 * turns the HL7 v3 acknowledgements of that request and of a patient creation into the shared
 * response fields dmpResponseCode, dmpResponseMessage and dmpResponseResult. dmpReactivation
 * resets those fields, lazily creates the shared gdpService and adds the header. It then either
 * sends asynchronously with dmpReactivationDone attached to the completion event, or calls
 * synchronously and hands the result to the same handler through event args it builds itself. Both
 * handlers read only the first acknowledgement, branch on the concrete response type, and raise
 * OnAsyncEndOfProcess on the paths that finish normally, so callers read the response fields after
 * that event or after the synchronous return.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using GynDMP.PatientsService;                   //Classes utilisées pour la gestion des patients
using lantavo;

namespace GynDMP
{
	public partial class GynDMPClient
	{
		#region GestionPatients
		/// <summary>
		/// Completion handler for the patient creation call; its outcome is written only into the
		/// response fields, never returned.
		/// </summary>
		private void dmpCreateDone(Object sender, GynDMP.PatientsService.PatientAdd_PRPA_IN201311UV02CompletedEventArgs e)
		{
			try
			{
				// A transport or SOAP fault arrives in e.Error; it is reported as code "ERROR"
				// with the fault message, and the end event still fires so an asynchronous caller
				// is released.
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
			catch (WebException err)
			{
				// Exceptions raised while reading the event args are recorded, but these paths
				// return without raising OnAsyncEndOfProcess.
				dmpResponseResult = false;
				dmpResponseMessage = err.Message;
                return;
			}
			catch (Exception err)
			{
				dmpResponseResult = false;
				dmpResponseMessage = err.Message;
				return;
			}

			// The exact runtime type of e.Result.Item selects the parser; because GetType is
			// compared rather than using "is", a subclass of either response type falls through to
			// the unknown-type branch.
			if (e.Result.Item.GetType() == typeof(PatientsService.PRPA_IN201312UV02))
			{
				PatientsService.PRPA_IN201312UV02 oResponse = (PatientsService.PRPA_IN201312UV02)e.Result.Item;
				// Only the first acknowledgement is read; an empty array throws here, outside the
				// try, so the exception leaves the handler.
				switch (oResponse.acknowledgement[0].typeCode)
				{
					case PatientsService.AcknowledgementType.AA:
						dmpResponseCode = oResponse.controlActProcess.reasonCode[0].code;
						dmpResponseMessage = oResponse.controlActProcess.reasonCode[0].displayName;
						// An accepted acknowledgement counts as success only when the reason code
						// is exactly "CREA_RD"; any other reason keeps its code and display name
						// but sets the result to false.
						dmpResponseResult = dmpResponseCode == "CREA_RD";
						break;
					// On an application error the first acknowledgement detail supplies both the
					// code and the first text line.
					case PatientsService.AcknowledgementType.AE:
						dmpResponseCode = oResponse.acknowledgement[0].acknowledgementDetail[0].code.code;
						dmpResponseMessage = oResponse.acknowledgement[0].acknowledgementDetail[0].text.Text[0];
						dmpResponseResult = false;
						break;
					// AR and the C* acknowledgement types change nothing, so the response fields
					// keep whatever values they held before the handler ran.
					case PatientsService.AcknowledgementType.AR:
						break;
					case PatientsService.AcknowledgementType.CA:
						break;
					case PatientsService.AcknowledgementType.CE:
						break;
					case PatientsService.AcknowledgementType.CR:
						break;
					default:
						break;
				}

			}
			else if (e.Result.Item.GetType() == typeof(PatientsService.PRPA_IN201313UV02))
			{
				PatientsService.PRPA_IN201313UV02 oResponse = (PatientsService.PRPA_IN201313UV02)e.Result.Item;
				switch (oResponse.acknowledgement[0].typeCode)
				{
					case PatientsService.AcknowledgementType.AA:
						// For this response type an accepted acknowledgement is success on its
						// own; code and message are left as they were.
						dmpResponseResult = true;
						break;
					case PatientsService.AcknowledgementType.AE:
						dmpResponseCode = oResponse.acknowledgement[0].acknowledgementDetail[0].code.code;
						dmpResponseMessage = oResponse.acknowledgement[0].acknowledgementDetail[0].text.Text[0];
						dmpResponseResult = false;
						break;
					case PatientsService.AcknowledgementType.AR:
						break;
					case PatientsService.AcknowledgementType.CA:
						break;
					case PatientsService.AcknowledgementType.CE:
						break;
					case PatientsService.AcknowledgementType.CR:
						break;
					default:
						break;
				}
			}
			else
			{
				// Neither known response type: the code is cleared and a fixed message says the
				// reply could not be parsed.
				dmpResponseCode = String.Empty;
				dmpResponseMessage = "Le type de retour ne peut être analysé";
				dmpResponseResult = false;
				if (OnAsyncEndOfProcess != null)
					OnAsyncEndOfProcess(this, null);
				return;
			}
			// Raised for both known response types, whichever acknowledgement was found.
			if (OnAsyncEndOfProcess != null)
				OnAsyncEndOfProcess(this, null);
		}

        /// <summary>
        /// Returns true for an asynchronous send once the request is handed off, and otherwise the
        /// result computed by dmpReactivationDone; on false the reason is in dmpResponseMessage.
        /// parameters is INI-style text holding the patient name keys read below.
        /// </summary>
        public bool dmpReactivation(string insc, string parameters, bool async)
        {
			// The per-call parameters are loaded into their own CMemIni, separate from the
			// client's _config that supplies the author data.
			CMemIni config = new CMemIni();
			config.LoadFromString(parameters, false);

			// All response fields are cleared before any early return, so a failure never leaves a
			// previous call's values visible; dmpResponseResult starts false, which stays the
			// result for acknowledgement types the handler ignores.
			INSC = insc;
			dmpResponseXML = String.Empty;
			dmpResponseResult = false;
			dmpResponseCode = String.Empty;
			dmpResponseMessage = String.Empty;
			dmpResponsePreFormatedData = string.Empty;
			// dmpTransaction and traceSuffixFile, together with TraceExtension.dmpClient set to
			// this client, tell the trace extension which client and transaction the exchanged
			// messages belong to.
			dmpTransaction = "TD1_2";
            traceSuffixFile = string.Empty;
			TraceExtension.dmpClient = this;

			// A card in state "T" is refused in production run mode before any network work.
			if (vitaleEtat == "T" && _runMode == DMPRunMode_Enum.dmpRunMode_Prod)
			{
                dmpResponseXML = String.Empty;
                dmpResponseMessage = "Impossible d'utiliser une carte de test sur un environnement de production";
                dmpResponseResult = false;
				dmpResponsePreFormatedData = String.Empty;
                return false;
			}

			// The proxy is created once and reused across calls, so its URL and client certificate
			// are fixed by the first call that creates it.
			if (gdpService == null)
			{
				gdpService = new PatientsService.GDP_Service();
				gdpService.Url = _dmpWSUrl + "patients";
                if (_authCertificate != null && gdpService.Url.StartsWith("https"))
                {
                    // ServicePointManager.SecurityProtocol is process-wide, so this assignment
                    // also affects every other HTTPS connection in the process.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                    gdpService.ClientCertificates.Add(_authCertificate);
                }
			}
			try
			{
                // The header is built with the SOAP action of the revise interaction; a failure
                // here stops the call with a prefixed message.
                headerGenerate(gdpService, insc, "urn:hl7-org:v3:PRPA_IN201314UV02");
			}
			catch (Exception ex)
			{
				dmpResponseMessage = "Erreur lors de création de l'en-tête : " + ex.Message;
				return false;
			}





            PRPA_IN201314UV02 oRequest = new PRPA_IN201314UV02();
            oRequest.ITSVersion = "XML_1.0";
            oRequest.id = new II();
            // The message id root is "2.25." followed by the two configured OIDs and ".5"; with
            // LPS_GynelogOID "A" and LPS_SiteOID "B" it is "2.25.A.B.5". The sender device id
            // below uses the same root without ".5".
            oRequest.id.root = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID + ".5";
            // A fresh GUID as extension makes each message id unique even though the root never
            // changes.
            oRequest.id.extension = System.Guid.NewGuid().ToString();

            oRequest.creationTime = new TS();
            // Local time in 14 digits, year down to seconds, with no zone offset.
            oRequest.creationTime.value = System.DateTime.Now.ToString("yyyyMMddHHmmss");

            oRequest.interactionId = new II();
            oRequest.interactionId.root = "2.16.840.1.113883.1.6";
            oRequest.interactionId.extension = "PRPA_IN201314UV02";

			// processingCode is taken from the client's field, while the mode is fixed at "T" and
			// acceptAckCode "AL" asks, in HL7 v3, for an acknowledgement in every case.
			oRequest.processingCode = new CS()
            {
                code = processingCode
            };

            oRequest.processingModeCode = new CS()
            {
                code = "T"
            };

            oRequest.acceptAckCode = new CS()
            {
                code = "AL"
            };

            // A single receiver device, identified by a fixed root and named "DMP" as its
            // software.
            oRequest.receiver = new MCCI_MT000100UV01Receiver[] {
                new MCCI_MT000100UV01Receiver()
                {
                    typeCode = CommunicationFunctionType.RCV,
                    device = new MCCI_MT000100UV01Device()
                    {
                        classCode = EntityClassDevice.DEV,
                        determinerCode = EntityDeterminerSpecific.INSTANCE,
                        id = new II[] { 
                            new II()
                            {
                                root = "1.2.250.1.213.4.1.1.1"
                            }
                        },
                        softwareName = new SC()
                        {
                            Text = new string[] { "DMP" }
                        }
                    }
                }
            };

            // The sender device carries the software name LPS_Nom and the editor LPS_Editeur.
            oRequest.sender = new MCCI_MT000100UV01Sender()
            {
                typeCode = CommunicationFunctionType.SND,
                device = new MCCI_MT000100UV01Device()
                {
                    classCode = EntityClassDevice.DEV,
                    determinerCode = EntityDeterminerSpecific.INSTANCE,
                    id = new II[] { 
                        new II()
                        {
                            root = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID
                        }
                    },
                    softwareName = new SC()
                    {
                        Text = new string[] { LPS_Nom }
                    },
                    manufacturerModelName = new SC() 
                    {
                        Text = new string[] { LPS_Editeur }
                    }
                }
            };


            // The control act carries the reason code checked by the handler, the patient to
            // reactivate, and the author. The author id and the organization id both use
            // MEDECIN/PSIdNat from _config, under two different roots. The author role is the
            // fixed SECRETARIAT_MEDICAL code when subjectRole1Code equals it; otherwise the code
            // is authorSpecialtyPrefix + "_" + subjectRole1Code + "/" + subjectRole2Code, so
            // prefix "P" with roles "A" and "B" gives "P_A/B", and the display joins the two role
            // names with " - ".
            oRequest.controlActProcess = new PRPA_IN201314UV02MFMI_MT700721UV01ControlActProcess()
            {
                classCode = ActClassControlAct.CACT,
                moodCode = x_ActMoodIntentEvent.EVN,
                reasonCode = new CE[] {
                    new CE()
                    {
                        // dmpReactivationDone treats an accepted PRPA_IN201315UV02 as success only
                        // when the reply carries this "REAC" reason code.
                        code="REAC", codeSystem="1.2.250.1.213.1.1.4.11",
                        displayName="Réactivation de dossier"
                    }
                },
                subject = new PRPA_IN201314UV02MFMI_MT700721UV01Subject1()
                {
                    typeCode = ActRelationshipHasSubject.SUBJ,
                    contextConductionInd = false,
                    registrationRequest = new PRPA_IN201314UV02MFMI_MT700721UV01RegistrationRequest()
                    {
                        classCode = ActClassRegistration.REG,
                        moodCode = ActMoodRequest.RQO,
                        statusCode = new PRPA_MT201302UV02PatientstatusCode()
                        {
                            code = "active"
                        },
                        subject1 = new PRPA_IN201314UV02MFMI_MT700721UV01Subject2()
                        {
                            typeCode = ParticipationTargetSubject.SBJ,
                            patient = new PRPA_MT201302UV02Patient()
                            {
                                id = new PRPA_MT201302UV02Patientid[]{
                                    new PRPA_MT201302UV02Patientid(){
                                        // The patient is identified only by the insc argument,
                                        // under a fixed root.
                                        root="1.2.250.1.213.1.4.2",extension=insc
                                    }
                                },
                                classCode = RoleClassPatient.PAT,
                                statusCode = new PRPA_MT201302UV02PatientstatusCode()
                                {
                                    code = "active"
                                },
                                Item = new PRPA_MT201302UV02Person()
                                {
                                    name = new PN[] {
                                        new PN(){
                                            // Name parts come from section TD1_2 of parameters.
                                            // Family name with qualifier BR and given name are
                                            // always sent, and a family name with qualifier SP is
                                            // added only when familySP is non-empty: an empty
                                            // familySP yields two parts, otherwise three in the
                                            // order BR, given, SP. Length is read without a null
                                            // check, so GetKeyValue must return a string for a
                                            // missing key.
                                            Items= (config.GetKeyValue("TD1_2","familySP").Length>0) ? 
                                                    new ENXP[] {
                                                        new enfamily() { Text=new string[]{config.GetKeyValue("TD1_2","familyBR")}, qualifier= new EntityNamePartQualifier[] { EntityNamePartQualifier.BR } },
                                                        new engiven() { Text=new string[]{config.GetKeyValue("TD1_2","given")} },
                                                        new enfamily() { Text=new string[]{config.GetKeyValue("TD1_2","familySP")}, qualifier= new EntityNamePartQualifier[] { EntityNamePartQualifier.SP } }
                                                    }
                                                    :
                                                    new ENXP[] {
                                                        new enfamily() { Text=new string[]{config.GetKeyValue("TD1_2","familyBR")}, qualifier= new EntityNamePartQualifier[] { EntityNamePartQualifier.BR } },
                                                        new engiven() { Text=new string[]{config.GetKeyValue("TD1_2","given")} }
                                                    }
                                        }
                                    }
                                },
                                subjectOf = new PRPA_MT201302UV02Subject4[] {
                                    new PRPA_MT201302UV02Subject4()
                                    {
                                        // A consent observation with value true and the current
                                        // local time, formatted with dmpDateFormatCDA, records the
                                        // patient's consent to reactivation.
                                        typeCode=ParticipationTargetSubject.SBJ,
                                        administrativeObservation = new PRPA_MT201302UV02AdministrativeObservation()
                                        {
                                            classCode = ActClassObservation.OBS,
                                            moodCode = ActMood.EVN,
                                            code = new CD(){
                                                code="CONSENTEMENT_REACTIVATION_DMP",
                                                codeSystem="1.2.250.1.213.4.1.2.3",
                                                displayName="Consentement à la réactivation du DMP"
                                            },
                                            value = new BL(){
                                                  value=true,valueSpecified=true
                                            },
                                            effectiveTime = new SXCM_TS[]{
                                                new SXCM_TS(){
                                                    value=System.DateTime.Now.ToString(dmpDateFormatCDA)
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        },
                        author = new MFMI_MT700721UV01Author2()
                        {
                            typeCode = ParticipationAuthorOriginator.AUT,
                            assignedEntity = new COCT_MT090003UV01AssignedEntity()
                            {
                                classCode = RoleClassAssignedEntity.ASSIGNED,
                                id = new II[] { 
                                    new II() { root= "1.2.250.1.71.4.2.1", extension=_config.GetKeyValue("MEDECIN","PSIdNat") } 
                                },
                                code = (_config.GetKeyValue("MEDECIN", "subjectRole1Code") == "SECRETARIAT_MEDICAL") ?
                                       new CE()
                                        {
                                            code="SECRETARIAT_MEDICAL",
                                            displayName="Secrétariat médical",
                                            codeSystem="1.2.250.1.213.1.1.4.6"
                                        } :
                                        new CE()
                                        {
                                            code=_config.GetKeyValue("MEDECIN","authorSpecialtyPrefix") + "_" + _config.GetKeyValue("MEDECIN", "subjectRole1Code") + "/" + _config.GetKeyValue("MEDECIN", "subjectRole2Code"),
                                            displayName=_config.GetKeyValue("MEDECIN", "subjectRole1DisplayName") + " - " + _config.GetKeyValue("MEDECIN", "subjectRole2DisplayName"),
                                            codeSystem="1.2.250.1.213.1.1.4.5"
                                        },
                                Item = new COCT_MT090003UV01Person()
                                {
                                    determinerCode = EntityDeterminerSpecific.INSTANCE,
                                    classCode = EntityClassPerson.PSN,
                                    name = new EN[] { 
                                        new PN() {
                                            // The author's family and given names come from the
                                            // MEDECIN section of _config.
                                            Items = new ENXP[] {
                                                new enfamily() { Text= new string[] { _config.GetKeyValue("MEDECIN","family") } },
                                                new engiven() { Text=new string[] { _config.GetKeyValue("MEDECIN","given") } }
                                            }
                                        }
                                    }
                                },
                                representedOrganization = new COCT_MT150003UV03Organization()
                                {
                                    classCode = EntityClassOrganization.ORG,
                                    determinerCode = EntityDeterminerSpecific.INSTANCE,
                                    id = new II[] { 
                                        new II() { root= "1.2.250.1.71.4.2.2", extension= _config.GetKeyValue("MEDECIN","PSIdNat") } 
                                    },
                                    name = new ON[] {
                                        new ON() { Text= new string[] { _config.GetKeyValue("STRUCTURE","StructName") } }
                                    },
                                    contactParty = new COCT_MT150003UV03ContactParty[]{
                                        new COCT_MT150003UV03ContactParty() {
                                            // A contact party is sent with no contact person.
                                            classCode = RoleClassContact.CON,
                                            contactPerson=null
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // Stays null in asynchronous mode; only the synchronous call fills it.
            PRPA_IN201314UV02_ResponseType oResponse = null;
            try
            {
                if (async)
                {
                    // gdpService is shared by the patient operations, so dmpSavePatientDone is
                    // detached and dmpReactivationDone is detached before being reattached; this
                    // leaves one handler on the event, so a completion is processed once and by
                    // the right handler even after repeated calls.
                    gdpService.PatientRevise_PRPA_IN201314UV02Completed -= new PatientsService.PatientRevise_PRPA_IN201314UV02CompletedEventHandler(dmpReactivationDone);
                    gdpService.PatientRevise_PRPA_IN201314UV02Completed -= new PatientsService.PatientRevise_PRPA_IN201314UV02CompletedEventHandler(dmpSavePatientDone);
                    gdpService.PatientRevise_PRPA_IN201314UV02Completed += new PatientsService.PatientRevise_PRPA_IN201314UV02CompletedEventHandler(dmpReactivationDone);
                    // Returns once the request is queued; the outcome arrives later through
                    // dmpReactivationDone and OnAsyncEndOfProcess.
                    gdpService.PatientRevise_PRPA_IN201314UV02Async(oRequest);
                }
                else
                {
                    oResponse = gdpService.PatientRevise_PRPA_IN201314UV02(oRequest);
                }
            }
            catch (Exception err)
            {
                // Exceptions while sending, including a SOAP fault thrown by the synchronous call,
                // end the call here without running the handler or raising the end event.
                dmpResponseMessage = err.Message;
                return false;
            }
            // In asynchronous mode true only means the request was sent.
            if (async) return true;

            // The synchronous response is wrapped in event args with no error and no cancellation,
            // so the same handler parses it and sets dmpResponseResult, which is then returned.
            dmpReactivationDone(null, new PatientsService.PatientRevise_PRPA_IN201314UV02CompletedEventArgs(new object[] { oResponse }, null, false, null));
            return dmpResponseResult;
        }

        /// <summary>
        /// Parses the reactivation reply, whether it comes from the completion event or from the
        /// synchronous path.
        /// </summary>
        private void dmpReactivationDone(Object sender, GynDMP.PatientsService.PatientRevise_PRPA_IN201314UV02CompletedEventArgs e)
        {
			try
			{
				// A fault reported through the event args gives code "ERROR", the fault message
				// and the end event.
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
			catch (WebException err)
			{
				// As in dmpCreateDone, these paths record the exception and return without the end
				// event.
				dmpResponseResult = false;
				dmpResponseMessage = err.Message;
                return;
			}
			catch (Exception err)
			{
				dmpResponseResult = false;
				dmpResponseMessage = err.Message;
				return;
			}

			// A null result, such as a synchronous call that returned nothing, is reported with a
			// fixed message instead of being dereferenced.
			if (e.Result == null)
			{
				dmpResponseCode = String.Empty;
				dmpResponseMessage = "Le retour de la fonction est NULL";
				dmpResponseResult = false;
				if (OnAsyncEndOfProcess != null)
					OnAsyncEndOfProcess(this, null);
				return;
			}
            else if (e.Result.Item.GetType() == typeof(PatientsService.PRPA_IN201316UV02))
            {
                PatientsService.PRPA_IN201316UV02 oResponse = (PatientsService.PRPA_IN201316UV02)e.Result.Item;
                // Only the first acknowledgement counts; an empty array throws outside the try.
                switch (oResponse.acknowledgement[0].typeCode)
                {
                    case PatientsService.AcknowledgementType.AA:
                        // Accepted means success here, leaving code and message empty as reset by
                        // dmpReactivation.
                        dmpResponseResult = true;
                        break;
                    // On an application error the first detail supplies the message and the code.
                    case PatientsService.AcknowledgementType.AE:
                        dmpResponseResult = false;
                        dmpResponseMessage = oResponse.acknowledgement[0].acknowledgementDetail[0].text.Text[0];
                        dmpResponseCode = oResponse.acknowledgement[0].acknowledgementDetail[0].code.code;
                        break;
                    case PatientsService.AcknowledgementType.AR:
                        break;
                    case PatientsService.AcknowledgementType.CA:
                        break;
                    case PatientsService.AcknowledgementType.CE:
                        break;
                    case PatientsService.AcknowledgementType.CR:
                        break;
                    default:
                        break;
                }
            }
            else if (e.Result.Item.GetType() == typeof(PatientsService.PRPA_IN201315UV02))
            {
                PatientsService.PRPA_IN201315UV02 oResponse = (PatientsService.PRPA_IN201315UV02)e.Result.Item;
                switch (oResponse.acknowledgement[0].typeCode)
                {
                    case PatientsService.AcknowledgementType.AA:
                        dmpResponseCode = oResponse.controlActProcess.reasonCode[0].code;
                        dmpResponseMessage = oResponse.controlActProcess.reasonCode[0].displayName;
                        // Accepted counts as success only when the reason code is exactly "REAC",
                        // the code sent in the request; the code and display name are kept either
                        // way.
                        dmpResponseResult = dmpResponseCode == "REAC";
                        break;
                    case PatientsService.AcknowledgementType.AE:
                        // Only the message is set; the result stays false from the reset in
                        // dmpReactivation.
                        dmpResponseMessage = oResponse.acknowledgement[0].acknowledgementDetail[0].text.Text[0];
                        break;
                    case PatientsService.AcknowledgementType.AR:
                        break;
                    case PatientsService.AcknowledgementType.CA:
                        break;
                    case PatientsService.AcknowledgementType.CE:
                        break;
                    case PatientsService.AcknowledgementType.CR:
                        break;
                    default:
                        break;
                }
            }
			else
			{
				// Any other response type is rejected with a fixed message.
				dmpResponseCode = String.Empty;
				dmpResponseMessage = "Le retour de la fonction a un type inconnu";
				dmpResponseResult = false;
				if (OnAsyncEndOfProcess != null)
					OnAsyncEndOfProcess(this, null);
				return;
			}
			// End event for both known response types; the synchronous caller reads
			// dmpResponseResult after this returns.
			if (OnAsyncEndOfProcess != null)
				OnAsyncEndOfProcess(this, null);
        }

		#endregion
	}
}
