/*
 * Sends patient-management and registry-search requests to the DMP web services and keeps the
 * outcome of the last call in the public dmpResponse* fields. The constructor parses the INI
 * configuration once and derives the software identity and the HL7 processing code. Each public
 * transaction resets the response fields, points TraceExtension at this client and refuses a test
 * card in production. It then creates its service proxy on first use and calls headerGenerate,
 * which stores a WS-Addressing and SAML header in dmpSoapHeaders under that proxy. A synchronous
 * call passes the reply straight to the completion handler through hand-built event args; an
 * asynchronous call leaves the handler to the proxy's Completed event. Private helpers build the
 * HL7 sender and receiver blocks, ebRIM registry objects and an XAdES signature document.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using Microsoft.Web.Services3;
using lantavo;

namespace GynDMP
{
	public partial class GynDMPClient
	{
		#region Configuration
		/// <summary>
		/// Base URL for every proxy. "patients" and "registry" are appended with no separator, so
		/// the value must already end with whatever separator those service paths need.
		/// </summary>
		private string _dmpWSUrl;
		/// <summary>
		/// Only dmpRunMode_Prod is ever tested. It selects processing code "P", and together with
		/// vitaleEtat "T" it makes every transaction return false before anything is sent.
		/// </summary>
		private DMPRunMode_Enum _runMode;
		/// <summary>
		/// Parsed once in the constructor. Its [MEDECIN] and [STRUCTURE] keys are read again on
		/// every header and request build, so their values stay fixed for the life of the client.
		/// </summary>
		private CMemIni _config;
		/// <summary>
		/// Only decides the Authentification_Mode attribute of the SAML assertion: DIRECTE when
		/// true, INDIRECTE when false.
		/// </summary>
		private bool _useCPS;
		/// <summary>
		/// When not null, this certificate is added as the TLS client certificate to each new proxy
		/// whose Url starts with "https", and its Subject becomes the SAML Issuer. When null, the
		/// Issuer falls back to "CN=" followed by StructIdNat.
		/// </summary>
		private X509Certificate2 _authCertificate;

		/// <summary>
		/// These four values are read from [LPS] in the constructor. GynelogOID and SiteOID are
		/// joined after "2.25." to form the software OID used in request ids, the HL7 sender and
		/// the LPS_ID attribute.
		/// </summary>
		private string LPS_Nom;
		private string LPS_Editeur;
		private string LPS_GynelogOID;
		private string LPS_SiteOID;

		/// <summary>
		/// "P" in production and "T" in any other run mode; it is copied into the processingCode of
		/// every HL7 request built here.
		/// </summary>
		private string processingCode;
		private string dmpDateFormatCDA = "yyyyMMddHHmmss";
		/// <summary>
		/// Reset to empty at the start of each transaction shown, before any request is sent.
		/// </summary>
		internal string traceSuffixFile = string.Empty;
		private bool semAntiResponse;
		/// <summary>
		/// Holds the uniqueId filter that dmpSearchDocs leaves for its FindDocuments handler. The
		/// method clears it on every search, so any other query name leaves it empty.
		/// </summary>
		private string td3_1_filterXDSDocumentEntryUniqueId = string.Empty;

		/// <summary>
		/// Each proxy is created on first use and then reused, so its Url and client certificate
		/// are the ones set at that first call.
		/// </summary>
		private PatientsService.GDP_Service gdpService;
		private DocumentRepositoryService.DocumentRepository_Service documentRepositoryService;
		private DocumentRegistryService.DocumentRegistry_Service documentRegistryService;

		/// <summary>En-tête SOAP (WS-Addressing et VIHF) de chaque service, que TraceExtension insère dans sa prochaine requête</summary>
		internal System.Collections.Generic.Dictionary<WebServicesClientProtocol, XElement> dmpSoapHeaders = new System.Collections.Generic.Dictionary<WebServicesClientProtocol, XElement>();

		/// <summary>
		/// These fields hold the outcome of the most recent transaction and are cleared before each
		/// call. After an asynchronous call they are only final once the completion handler has
		/// run.
		/// </summary>
		public bool dmpResponseResult;
		public string dmpResponseCode = string.Empty;
		public string dmpResponseMessage = string.Empty;
		public string dmpResponseXML = string.Empty;
		public string dmpResponsePreFormatedData = string.Empty;
		public string dmpTransaction = string.Empty;
		/// <summary>
		/// Set to the INS-C passed to the latest transaction.
		/// </summary>
		public string INSC = string.Empty;
		/// <summary>
		/// The value "T" combined with the production run mode blocks each transaction with a
		/// message and a false result.
		/// </summary>
		public string vitaleEtat = string.Empty;
		public string userId = string.Empty;
		public string userNom = string.Empty;
		public string userPrenom = string.Empty;
		public bool preFormatResponseDataEnabled = true;
		/// <summary>
		/// When true, dmpSearchDocs writes its raw parameters to traceFolder +
		/// traceRequestPrefixFile + transaction + "_parameters.txt". The parts are concatenated as
		/// they are, so traceFolder needs its own trailing separator; for TD3_1 the file is
		/// "Request_TD3_1_parameters.txt".
		/// </summary>
		public bool traceEnabled;
		public string traceFolder = string.Empty;
		public string traceRequestPrefixFile = "Request_";
		public string traceResponsePrefixFile = "Response_";
		public string TD2_1_documentOID = string.Empty;

		/// <summary>
		/// dmpSavePatientDone and dmpSendDocDone raise this with null EventArgs. They do so whether
		/// they run from an asynchronous completion or are called directly after a synchronous
		/// send.
		/// </summary>
		public event EventHandler OnAsyncEndOfProcess;

		/// <param name="dmpWSUrl">URL de base des services DMP (suivie de patients, registry, repository)</param>
		/// <param name="config">paramètres au format INI : sections [MEDECIN], [STRUCTURE] et [LPS]</param>
		/// <param name="authCertificate">certificat d'authentification TLS (https), peut être null</param>
		public GynDMPClient(string dmpWSUrl, DMPRunMode_Enum runMode, string config, bool useCPS, X509Certificate2 authCertificate)
		{
			_dmpWSUrl = dmpWSUrl;
			_runMode = runMode;
			_config = new CMemIni();
			// The parsed sections stay in _config; only the [LPS] values below are copied into
			// fields.
			_config.LoadFromString(config, false);
			_useCPS = useCPS;
			_authCertificate = authCertificate;

			LPS_Nom = _config.GetKeyValue("LPS", "Nom");
			LPS_Editeur = _config.GetKeyValue("LPS", "Editeur");
			LPS_GynelogOID = _config.GetKeyValue("LPS", "OID");
			LPS_SiteOID = _config.GetKeyValue("LPS", "SiteOID");
			// Any run mode other than production, not only a test mode, gives "T".
			processingCode = (runMode == DMPRunMode_Enum.dmpRunMode_Prod) ? "P" : "T";
		}

		/// <summary>
		/// Uses the proxy's own Url as the WS-Addressing To. A null service passes null on to the
		/// other overload, which then throws ArgumentNullException.
		/// </summary>
		private void headerGenerate(WebServicesClientProtocol service, string insc, string action)
		{
			headerGenerate(service, insc, action, service == null ? null : service.Url);
		}

		/// <summary>
		/// Prépare l'en-tête SOAP de la prochaine requête : WS-Addressing et jeton VIHF (assertion SAML 2.0)
		/// </summary>
		private void headerGenerate(WebServicesClientProtocol service, string insc, string action, string to)
		{
			// Callers wrap this method in try/catch and turn these exceptions into
			// dmpResponseMessage with a false result, so a missing INS-C stops the transaction
			// before any request is built.
			if (service == null)
				throw new ArgumentNullException("service");
			if (string.IsNullOrEmpty(action))
				throw new ArgumentException("Action WS-Addressing absente", "action");
			if (string.IsNullOrEmpty(insc))
				throw new ArgumentException("INS-C du patient absent", "insc");

			XNamespace soap = "http://www.w3.org/2003/05/soap-envelope";
			XNamespace wsa = "http://www.w3.org/2005/08/addressing";
			XNamespace wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
			XNamespace saml = "urn:oasis:names:tc:SAML:2.0:assertion";
			XNamespace hl7 = "urn:hl7-org:v3";
			XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
			// A single UTC instant feeds IssueInstant, AuthnInstant and the validity window. The
			// format writes a literal Z. Example: issued at 10:00:00Z, the assertion is valid from
			// 09:55:00Z until just before 11:00:00Z.
			DateTime now = DateTime.UtcNow;
			string utc = "yyyy-MM-ddTHH:mm:ssZ";

			// Builds a SAML Attribute with one AttributeValue. The value is an object, so it can
			// be plain text or an XElement such as the one returned by role.
			Func<string, object, XElement> attribute = (name, value) =>
				new XElement(saml + "Attribute", new XAttribute("Name", name),
					new XElement(saml + "AttributeValue", value));
			// Builds an hl7:Role typed as hl7:CE. The hl7 prefix is declared on the element itself
			// so that the xsi:type value "hl7:CE" resolves wherever the element is placed.
			Func<string, string, string, XElement> role = (code, codeSystem, displayName) =>
				new XElement(hl7 + "Role", new XAttribute(XNamespace.Xmlns + "hl7", hl7), new XAttribute(xsi + "type", "hl7:CE"),
					new XAttribute("code", code), new XAttribute("codeSystem", codeSystem), new XAttribute("displayName", displayName));

			// Replaces any earlier header for this proxy, so only the latest one per service is
			// kept. Each call creates a new MessageID and a new assertion ID; the ID starts with
			// "_" because an XML ID cannot start with a digit. Ressource_Id joins the INS-C to the
			// assigning authority with "^^^&...&ISO".
			dmpSoapHeaders[service] = new XElement("Header",
				new XElement(wsa + "Action", new XAttribute(soap + "mustUnderstand", "true"), action),
				new XElement(wsa + "MessageID", "urn:uuid:" + Guid.NewGuid().ToString()),
				new XElement(wsa + "To", to),
				new XElement(wsa + "ReplyTo", new XElement(wsa + "Address", "http://www.w3.org/2005/08/addressing/anonymous")),
				new XElement(wsse + "Security", new XAttribute(soap + "mustUnderstand", "true"),
					new XElement(saml + "Assertion",
						new XAttribute("ID", "_" + Guid.NewGuid().ToString()),
						new XAttribute("IssueInstant", now.ToString(utc)),
						new XAttribute("Version", "2.0"),
						new XElement(saml + "Issuer", new XAttribute("Format", "urn:oasis:names:tc:SAML:1.1:nameid-format:X509SubjectName"),
							_authCertificate != null ? _authCertificate.Subject : "CN=" + _config.GetKeyValue("STRUCTURE", "StructIdNat")),
						new XElement(saml + "Subject",
							new XElement(saml + "NameID", new XAttribute("Format", "urn:oasis:names:tc:SAML:1.1:nameid-format:unspecified"),
								_config.GetKeyValue("MEDECIN", "PSIdNat")),
							new XElement(saml + "SubjectConfirmation", new XAttribute("Method", "urn:oasis:names:tc:SAML:2.0:cm:sender-vouches"))),
						new XElement(saml + "Conditions",
							new XAttribute("NotBefore", now.AddMinutes(-5).ToString(utc)),
							new XAttribute("NotOnOrAfter", now.AddHours(1).ToString(utc))),
						new XElement(saml + "AuthnStatement", new XAttribute("AuthnInstant", now.ToString(utc)),
							new XElement(saml + "AuthnContext",
								new XElement(saml + "AuthnContextClassRef", "urn:oasis:names:tc:SAML:2.0:ac:classes:TLSClient"))),
						new XElement(saml + "AttributeStatement",
							attribute("VIHF_Version", "3.0"),
							attribute("urn:oasis:names:tc:xspa:1.0:subject:subject-id",
								_config.GetKeyValue("MEDECIN", "family") + " " + _config.GetKeyValue("MEDECIN", "given")),
							new XElement(saml + "Attribute", new XAttribute("Name", "urn:oasis:names:tc:xacml:2.0:subject:role"),
								new XElement(saml + "AttributeValue",
									role(_config.GetKeyValue("MEDECIN", "subjectRole1Code"), "1.2.250.1.71.1.2.7", _config.GetKeyValue("MEDECIN", "subjectRole1DisplayName"))),
								new XElement(saml + "AttributeValue",
									role(_config.GetKeyValue("MEDECIN", "subjectRole2Code"), "1.2.250.1.71.4.2.5", _config.GetKeyValue("MEDECIN", "subjectRole2DisplayName")))),
							attribute("Identifiant_Structure", _config.GetKeyValue("STRUCTURE", "StructIdNat")),
							attribute("Secteur_Activite", _config.GetKeyValue("STRUCTURE", "secteurActiviteCode") + "^" + _config.GetKeyValue("STRUCTURE", "secteurActiviteOID")),
							attribute("urn:oasis:names:tc:xspa:1.0:subject:purposeofuse",
								role("normal", "1.2.250.1.213.1.1.4.248", "Accès normal")),
							attribute("Authentification_Mode", _useCPS ? "DIRECTE" : "INDIRECTE"),
							attribute("Ressource_URN", "urn:dmp"),
							attribute("Ressource_Id", insc + "^^^&1.2.250.1.213.1.4.2&ISO"),
							attribute("LPS_Nom", LPS_Nom),
							attribute("LPS_ID", "2.25." + LPS_GynelogOID + "." + LPS_SiteOID)))));
		}
		#endregion

		#region GestionPatients
		/// <summary>
		/// TD1_1 : création du DMP du patient (PRPA_IN201311UV02), données du patient dans la section [TD1_1]
		/// </summary>
		public bool dmpCreate(string insc, string parameters, bool async)
		{
			// The patient data is read only from the [TD1_1] section of this local INI.
			CMemIni config = new CMemIni();
			config.LoadFromString(parameters, false);

			// Clears the previous outcome before validation, so an early return never leaves stale
			// results behind.
			INSC = insc;
			dmpResponseXML = String.Empty;
			dmpResponseResult = false;
			dmpResponseCode = String.Empty;
			dmpResponseMessage = String.Empty;
			dmpResponsePreFormatedData = string.Empty;
			dmpTransaction = "TD1_1";
			traceSuffixFile = string.Empty;
			// TraceExtension.dmpClient is a member of the type, so with several clients it refers
			// to whichever one started a transaction most recently.
			TraceExtension.dmpClient = this;

			// Checked before the proxy is created or any request is sent; this path raises no
			// event.
			if (vitaleEtat == "T" && _runMode == DMPRunMode_Enum.dmpRunMode_Prod)
			{
				dmpResponseXML = String.Empty;
				dmpResponseMessage = "Impossible d'utiliser une carte de test sur un environnement de production";
				dmpResponseResult = false;
				dmpResponsePreFormatedData = String.Empty;
				return false;
			}

			// The proxy is created once and reused. A later change to _dmpWSUrl or
			// _authCertificate would not reach it, but the constructor is the only place shown
			// that sets either.
			if (gdpService == null)
			{
				gdpService = new PatientsService.GDP_Service();
				gdpService.Url = _dmpWSUrl + "patients";
				if (_authCertificate != null && gdpService.Url.StartsWith("https"))
				{
					// ServicePointManager.SecurityProtocol applies to the whole process and
					// affects every connection, not only this proxy.
					System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls;
					gdpService.ClientCertificates.Add(_authCertificate);
				}
			}
			try
			{
				// This action must match the message sent below, PRPA_IN201311UV02.
				headerGenerate(gdpService, insc, "urn:hl7-org:v3:PRPA_IN201311UV02");
			}
			catch (Exception ex)
			{
				dmpResponseMessage = "Erreur lors de création de l'en-tête : " + ex.Message;
				return false;
			}

			// patientPerson : les clés que dmpSavePatient lit dans [TD1_3], ici dans [TD1_1]
			PatientsService.PRPA_MT201302UV02Person person = new PatientsService.PRPA_MT201302UV02Person()
			{
				name = new PatientsService.PN[] {
					new PatientsService.PN() {
						// The order is prefix, BR family name, SP family name, then given name.
						// Where drops the null entries, so an empty prefix and an empty SP name
						// leave only the BR family name and the given name.
						Items = new PatientsService.ENXP[] {
							config.GetKeyValue("TD1_1", "prefix").Length > 0 ? new PatientsService.enprefix() { Text = new string[] { config.GetKeyValue("TD1_1", "prefix") } } : null,
							new PatientsService.enfamily() { Text = new string[] { config.GetKeyValue("TD1_1", "familyBR") }, qualifier = new PatientsService.EntityNamePartQualifier[] { PatientsService.EntityNamePartQualifier.BR } },
							config.GetKeyValue("TD1_1", "familySP").Length > 0 ? new PatientsService.enfamily() { Text = new string[] { config.GetKeyValue("TD1_1", "familySP") }, qualifier = new PatientsService.EntityNamePartQualifier[] { PatientsService.EntityNamePartQualifier.SP } } : null,
							new PatientsService.engiven() { Text = new string[] { config.GetKeyValue("TD1_1", "given") } }
						}.Where(part => part != null).ToArray()
					}
				},
				telecom = new PatientsService.TEL[] {
					config.GetKeyValue("TD1_1", "telecomHP").Length > 4 ? new PatientsService.TEL() { use = new PatientsService.TelecommunicationAddressUse[] { PatientsService.TelecommunicationAddressUse.HP }, value = config.GetKeyValue("TD1_1", "telecomHP") } : null,
					config.GetKeyValue("TD1_1", "telecomMC").Length > 4 ? new PatientsService.TEL() { use = new PatientsService.TelecommunicationAddressUse[] { PatientsService.TelecommunicationAddressUse.MC }, value = config.GetKeyValue("TD1_1", "telecomMC") } : null,
					config.GetKeyValue("TD1_1", "telecomMailto").Length > 7 ? new PatientsService.TEL() { value = config.GetKeyValue("TD1_1", "telecomMailto") } : null
				}.Where(tel => tel != null).ToArray(),
				administrativeGenderCode = new PatientsService.CE() { code = config.GetKeyValue("TD1_1", "administrativeGenderCode") },
				birthTime = new PatientsService.TS() { value = config.GetKeyValue("TD1_1", "birthTime") }
			};
			// The address is added only when city is not empty. Once it is added, all four parts
			// are sent, even the ones that are empty.
			if (config.GetKeyValue("TD1_1", "city").Length > 0)
			{
				person.addr = new PatientsService.AD[] {
					new PatientsService.AD() {
						Items = new PatientsService.ADXP[] {
							new PatientsService.adxpstreetAddressLine() { Text = new string[] { config.GetKeyValue("TD1_1", "streetAddressLine") } },
							new PatientsService.adxppostalCode() { Text = new string[] { config.GetKeyValue("TD1_1", "postalCode") } },
							new PatientsService.adxpcity() { Text = new string[] { config.GetKeyValue("TD1_1", "city") } },
							new PatientsService.adxpcountry() { Text = new string[] { config.GetKeyValue("TD1_1", "country") } }
						}
					}
				};
			}

			// The message id root is the software OID plus ".5", with a new GUID as the extension.
			// creationTime uses local time (DateTime.Now), while the SOAP header uses UTC.
			PatientsService.PRPA_IN201311UV02 oRequest = new PatientsService.PRPA_IN201311UV02();
			oRequest.ITSVersion = "XML_1.0";
			oRequest.id = new PatientsService.II();
			oRequest.id.root = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID + ".5";
			oRequest.id.extension = System.Guid.NewGuid().ToString();

			oRequest.creationTime = new PatientsService.TS();
			oRequest.creationTime.value = System.DateTime.Now.ToString("yyyyMMddHHmmss");

			oRequest.interactionId = new PatientsService.II();
			oRequest.interactionId.root = "2.16.840.1.113883.1.6";
			oRequest.interactionId.extension = "PRPA_IN201311UV02";

			// The processing code follows the run mode; processingModeCode "T" and acceptAckCode
			// "AL" are fixed.
			oRequest.processingCode = new PatientsService.CS() { code = processingCode };
			oRequest.processingModeCode = new PatientsService.CS() { code = "T" };
			oRequest.acceptAckCode = new PatientsService.CS() { code = "AL" };

			oRequest.receiver = hl7Receiver();

			oRequest.sender = hl7Sender();

			// The nesting goes subject, then registrationRequest, then subject1.patient, which
			// carries the INS-C id, the person and two opposition observations. The author code is
			// fixed when subjectRole1Code is SECRETARIAT_MEDICAL. Otherwise it is built as
			// prefix_role1/role2, so prefix "A", role1 "B" and role2 "C" give "A_B/C", with
			// display names "X - Y".
			oRequest.controlActProcess = new PatientsService.PRPA_IN201314UV02MFMI_MT700721UV01ControlActProcess()
			{
				classCode = PatientsService.ActClassControlAct.CACT,
				moodCode = PatientsService.x_ActMoodIntentEvent.EVN,
				subject = new PatientsService.PRPA_IN201314UV02MFMI_MT700721UV01Subject1()
				{
					typeCode = PatientsService.ActRelationshipHasSubject.SUBJ,
					contextConductionInd = false,
					registrationRequest = new PatientsService.PRPA_IN201314UV02MFMI_MT700721UV01RegistrationRequest()
					{
						classCode = PatientsService.ActClassRegistration.REG,
						moodCode = PatientsService.ActMoodRequest.RQO,
						statusCode = new PatientsService.PRPA_MT201302UV02PatientstatusCode() { code = "active" },
						subject1 = new PatientsService.PRPA_IN201314UV02MFMI_MT700721UV01Subject2()
						{
							typeCode = PatientsService.ParticipationTargetSubject.SBJ,
							patient = new PatientsService.PRPA_MT201302UV02Patient()
							{
								id = new PatientsService.PRPA_MT201302UV02Patientid[] {
									new PatientsService.PRPA_MT201302UV02Patientid() { root = "1.2.250.1.213.1.4.2", extension = insc }
								},
								classCode = PatientsService.RoleClassPatient.PAT,
								statusCode = new PatientsService.PRPA_MT201302UV02PatientstatusCode() { code = "active" },
								Item = person,
								subjectOf = new PatientsService.PRPA_MT201302UV02Subject4[] {
									new PatientsService.PRPA_MT201302UV02Subject4()
									{
										// Each opposition is true only when its key's text is
										// "true" in any letter case. Any other text, including an
										// empty key, sends false, and valueSpecified forces the
										// value to be written either way.
										typeCode = PatientsService.ParticipationTargetSubject.SBJ,
										administrativeObservation = new PatientsService.PRPA_MT201302UV02AdministrativeObservation()
										{
											classCode = PatientsService.ActClassObservation.OBS,
											moodCode = PatientsService.ActMood.EVN,
											code = new PatientsService.CD() { code = "OPPOSITION_BRIS_DE_GLACE", codeSystem = "1.2.250.1.213.4.1.2.3", displayName = "opposition au mode bris de glace" },
											value = new PatientsService.BL() { value = config.GetKeyValue("TD1_1", "OPPOSITION_BRIS_DE_GLACE").ToLower() == "true", valueSpecified = true }
										}
									},
									new PatientsService.PRPA_MT201302UV02Subject4()
									{
										typeCode = PatientsService.ParticipationTargetSubject.SBJ,
										administrativeObservation = new PatientsService.PRPA_MT201302UV02AdministrativeObservation()
										{
											classCode = PatientsService.ActClassObservation.OBS,
											moodCode = PatientsService.ActMood.EVN,
											code = new PatientsService.CD() { code = "OPPOSITION_ACCES_URGENCE", codeSystem = "1.2.250.1.213.4.1.2.3", displayName = "opposition à l'accès au mode Urgence" },
											value = new PatientsService.BL() { value = config.GetKeyValue("TD1_1", "OPPOSITION_ACCES_URGENCE").ToLower() == "true", valueSpecified = true }
										}
									}
								}
							}
						},
						author = new PatientsService.MFMI_MT700721UV01Author2()
						{
							typeCode = PatientsService.ParticipationAuthorOriginator.AUT,
							assignedEntity = new PatientsService.COCT_MT090003UV01AssignedEntity()
							{
								classCode = PatientsService.RoleClassAssignedEntity.ASSIGNED,
								id = new PatientsService.II[] {
									new PatientsService.II() { root = "1.2.250.1.71.4.2.1", extension = _config.GetKeyValue("MEDECIN", "PSIdNat") }
								},
								code = (_config.GetKeyValue("MEDECIN", "subjectRole1Code") == "SECRETARIAT_MEDICAL") ?
									new PatientsService.CE()
									{
										code = "SECRETARIAT_MEDICAL",
										displayName = "Secrétariat médical",
										codeSystem = "1.2.250.1.213.1.1.4.6"
									} :
									new PatientsService.CE()
									{
										code = _config.GetKeyValue("MEDECIN", "authorSpecialtyPrefix") + "_" + _config.GetKeyValue("MEDECIN", "subjectRole1Code") + "/" + _config.GetKeyValue("MEDECIN", "subjectRole2Code"),
										displayName = _config.GetKeyValue("MEDECIN", "subjectRole1DisplayName") + " - " + _config.GetKeyValue("MEDECIN", "subjectRole2DisplayName"),
										codeSystem = "1.2.250.1.213.1.1.4.5"
									},
								Item = new PatientsService.COCT_MT090003UV01Person()
								{
									determinerCode = PatientsService.EntityDeterminerSpecific.INSTANCE,
									classCode = PatientsService.EntityClassPerson.PSN,
									name = new PatientsService.EN[] {
										new PatientsService.PN() {
											// The author's name is family then given, with no
											// qualifiers. The represented organization takes its
											// id from PSIdNat and its name from StructName.
											Items = new PatientsService.ENXP[] {
												new PatientsService.enfamily() { Text = new string[] { _config.GetKeyValue("MEDECIN", "family") } },
												new PatientsService.engiven() { Text = new string[] { _config.GetKeyValue("MEDECIN", "given") } }
											}
										}
									}
								},
								representedOrganization = new PatientsService.COCT_MT150003UV03Organization()
								{
									classCode = PatientsService.EntityClassOrganization.ORG,
									determinerCode = PatientsService.EntityDeterminerSpecific.INSTANCE,
									id = new PatientsService.II[] {
										new PatientsService.II() { root = "1.2.250.1.71.4.2.2", extension = _config.GetKeyValue("MEDECIN", "PSIdNat") }
									},
									name = new PatientsService.ON[] {
										new PatientsService.ON() { Text = new string[] { _config.GetKeyValue("STRUCTURE", "StructName") } }
									},
									contactParty = new PatientsService.COCT_MT150003UV03ContactParty[] {
										new PatientsService.COCT_MT150003UV03ContactParty() { classCode = PatientsService.RoleClassContact.CON, contactPerson = null }
									}
								}
							}
						}
					}
				}
			};

			PatientsService.PRPA_IN201311UV02_ResponseType oResponse = null;
			try
			{
				if (async)
				{
					// The handler is removed before it is added, so repeated calls on the reused
					// proxy attach exactly one dmpCreateDone.
					gdpService.PatientAdd_PRPA_IN201311UV02Completed -= new PatientsService.PatientAdd_PRPA_IN201311UV02CompletedEventHandler(dmpCreateDone);
					gdpService.PatientAdd_PRPA_IN201311UV02Completed += new PatientsService.PatientAdd_PRPA_IN201311UV02CompletedEventHandler(dmpCreateDone);
					// A true return on this path only means the request was sent; the outcome
					// arrives later through dmpCreateDone.
					gdpService.PatientAdd_PRPA_IN201311UV02Async(oRequest);
				}
				else
				{
					oResponse = gdpService.PatientAdd_PRPA_IN201311UV02(oRequest);
				}
			}
			catch (Exception err)
			{
				// Only exceptions thrown while sending land here, and they end the call with
				// false.
				dmpResponseMessage = err.Message;
				return false;
			}
			if (async) return true;

			// Wrapping the reply in event args with no error and not cancelled lets dmpCreateDone
			// handle synchronous and asynchronous replies the same way. The method returns
			// whatever result that handler sets.
			dmpCreateDone(null, new PatientsService.PatientAdd_PRPA_IN201311UV02CompletedEventArgs(new object[] { oResponse }, null, false, null));
			return dmpResponseResult;
		}

		/// <summary>
		/// TD1_3 : lecture des données administratives du patient (PRPA_IN201307UV02), rendues en section [TD1_3]
		/// </summary>
		public bool dmpLoadPatient(string insc, bool async)
		{
			// The resets and guards match dmpCreate; only the transaction name and the message
			// differ.
			INSC = insc;
			dmpResponseXML = String.Empty;
			dmpResponseResult = false;
			dmpResponseCode = String.Empty;
			dmpResponseMessage = String.Empty;
			dmpResponsePreFormatedData = string.Empty;
			dmpTransaction = "TD1_3";
			traceSuffixFile = string.Empty;
			TraceExtension.dmpClient = this;

			if (vitaleEtat == "T" && _runMode == DMPRunMode_Enum.dmpRunMode_Prod)
			{
				dmpResponseXML = String.Empty;
				dmpResponseMessage = "Impossible d'utiliser une carte de test sur un environnement de production";
				dmpResponseResult = false;
				dmpResponsePreFormatedData = String.Empty;
				return false;
			}

			if (gdpService == null)
			{
				gdpService = new PatientsService.GDP_Service();
				gdpService.Url = _dmpWSUrl + "patients";
				if (_authCertificate != null && gdpService.Url.StartsWith("https"))
				{
					System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls;
					gdpService.ClientCertificates.Add(_authCertificate);
				}
			}
			try
			{
				// This action must match the PRPA_IN201307UV02 query sent below.
				headerGenerate(gdpService, insc, "urn:hl7-org:v3:PRPA_IN201307UV02");
			}
			catch (Exception ex)
			{
				dmpResponseMessage = "Erreur lors de création de l'en-tête : " + ex.Message;
				return false;
			}

			// The message id is built like the one in dmpCreate; the queryId below gets its own
			// new GUID under the same root.
			PatientsService.PRPA_IN201307UV02 oRequest = new PatientsService.PRPA_IN201307UV02();
			oRequest.ITSVersion = "XML_1.0";
			oRequest.id = new PatientsService.II();
			oRequest.id.root = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID + ".5";
			oRequest.id.extension = System.Guid.NewGuid().ToString();

			oRequest.creationTime = new PatientsService.TS();
			oRequest.creationTime.value = System.DateTime.Now.ToString("yyyyMMddHHmmss");

			oRequest.interactionId = new PatientsService.II();
			oRequest.interactionId.root = "2.16.840.1.113883.1.6";
			oRequest.interactionId.extension = "PRPA_IN201307UV02";

			oRequest.processingCode = new PatientsService.CS() { code = processingCode };
			oRequest.processingModeCode = new PatientsService.CS() { code = "T" };
			oRequest.acceptAckCode = new PatientsService.CS() { code = "AL" };

			oRequest.receiver = hl7Receiver();

			oRequest.sender = hl7Sender();

			// A single parameter identifies the patient by INS-C under semanticsText "Patient.Id".
			// statusCode "new" and responsePriorityCode "I" are fixed.
			oRequest.controlActProcess = new PatientsService.PRPA_IN201307UV02QUQI_MT021001UV01ControlActProcess()
			{
				classCode = PatientsService.ActClassControlAct.CACT,
				moodCode = PatientsService.x_ActMoodIntentEvent.EVN,
				queryByParameter = new PatientsService.PRPA_MT201307UV02QueryByParameter()
				{
					queryId = new PatientsService.II() { root = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID + ".5", extension = System.Guid.NewGuid().ToString() },
					statusCode = new PatientsService.CS() { code = "new" },
					responsePriorityCode = new PatientsService.CS() { code = "I" },
					parameterList = new PatientsService.PRPA_MT201307UV02ParameterList()
					{
						patientIdentifier = new PatientsService.PRPA_MT201307UV02PatientIdentifier[] {
							new PatientsService.PRPA_MT201307UV02PatientIdentifier()
							{
								value = new PatientsService.II[] { new PatientsService.II() { root = "1.2.250.1.213.1.4.2", extension = insc } },
								semanticsText = new PatientsService.ST() { Text = new string[] { "Patient.Id" } }
							}
						}
					}
				}
			};

			// The reply is a PRPA_IN201308UV02, which is handed to dmpLoadPatientDone.
			PatientsService.PRPA_IN201308UV02 oResponse = null;
			try
			{
				if (async)
				{
					// The handler is removed and then added so that only one dmpLoadPatientDone
					// stays attached to the reused proxy.
					gdpService.PatientGetDemographics_PRPA_IN201307UV02Completed -= new PatientsService.PatientGetDemographics_PRPA_IN201307UV02CompletedEventHandler(dmpLoadPatientDone);
					gdpService.PatientGetDemographics_PRPA_IN201307UV02Completed += new PatientsService.PatientGetDemographics_PRPA_IN201307UV02CompletedEventHandler(dmpLoadPatientDone);
					gdpService.PatientGetDemographics_PRPA_IN201307UV02Async(oRequest);
				}
				else
				{
					oResponse = gdpService.PatientGetDemographics_PRPA_IN201307UV02(oRequest);
				}
			}
			catch (Exception err)
			{
				dmpResponseMessage = err.Message;
				return false;
			}
			if (async) return true;

			// On the synchronous path, dmpLoadPatientDone sets the returned dmpResponseResult.
			dmpLoadPatientDone(null, new PatientsService.PatientGetDemographics_PRPA_IN201307UV02CompletedEventArgs(new object[] { oResponse }, null, false, null));
			return dmpResponseResult;
		}

		/// <summary>
		/// Fin de TD1_3b (dmpSavePatient) : succès = AA avec le motif MODIF_DATA
		/// </summary>
		private void dmpSavePatientDone(object sender, PatientsService.PatientRevise_PRPA_IN201314UV02CompletedEventArgs e)
		{
			try
			{
				// A transport or SOAP failure sets the code "ERROR", copies the exception message
				// and raises the end event.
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
			catch (System.Net.WebException err)
			{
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

			// A missing result is reported as a failure with an empty code.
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
				// Only the first acknowledgement is read. AA means success; AE copies the text and
				// code of its first detail; any other type leaves the fields as they were.
				switch (oResponse.acknowledgement[0].typeCode)
				{
					case PatientsService.AcknowledgementType.AA:
						dmpResponseResult = true;
						break;
					case PatientsService.AcknowledgementType.AE:
						dmpResponseResult = false;
						dmpResponseMessage = oResponse.acknowledgement[0].acknowledgementDetail[0].text.Text[0];
						dmpResponseCode = oResponse.acknowledgement[0].acknowledgementDetail[0].code.code;
						break;
					default:
						break;
				}
			}
			else if (e.Result.Item.GetType() == typeof(PatientsService.PRPA_IN201315UV02))
			{
				// This response is also checked against its reason code. AA counts as success only
				// when the first reason code is MODIF_DATA; any other code gives false but still
				// copies the code and its display name.
				PatientsService.PRPA_IN201315UV02 oResponse = (PatientsService.PRPA_IN201315UV02)e.Result.Item;
				switch (oResponse.acknowledgement[0].typeCode)
				{
					case PatientsService.AcknowledgementType.AA:
						dmpResponseCode = oResponse.controlActProcess.reasonCode[0].code;
						dmpResponseMessage = oResponse.controlActProcess.reasonCode[0].displayName;
						dmpResponseResult = dmpResponseCode == "MODIF_DATA";
						break;
					case PatientsService.AcknowledgementType.AE:
						// On AE only the message is copied; the code and the result keep their
						// earlier values.
						dmpResponseMessage = oResponse.acknowledgement[0].acknowledgementDetail[0].text.Text[0];
						break;
					default:
						break;
				}
			}
			else
			{
				dmpResponseCode = String.Empty;
				dmpResponseMessage = "Le retour de la fonction a un type inconnu";
				dmpResponseResult = false;
				if (OnAsyncEndOfProcess != null)
					OnAsyncEndOfProcess(this, null);
				return;
			}
			// Every branch that does not return early ends here and raises the end event once.
			if (OnAsyncEndOfProcess != null)
				OnAsyncEndOfProcess(this, null);
		}
		/// <summary>Destinataire HL7 des requêtes du service patients : le DMP</summary>
		private PatientsService.MCCI_MT000100UV01Receiver[] hl7Receiver()
		{
			// A new array is built on each call. It holds one receiver device with a fixed id and
			// the software name "DMP".
			return new PatientsService.MCCI_MT000100UV01Receiver[] {
				new PatientsService.MCCI_MT000100UV01Receiver()
				{
					typeCode = PatientsService.CommunicationFunctionType.RCV,
					device = new PatientsService.MCCI_MT000100UV01Device()
					{
						classCode = PatientsService.EntityClassDevice.DEV,
						determinerCode = PatientsService.EntityDeterminerSpecific.INSTANCE,
						id = new PatientsService.II[] { new PatientsService.II() { root = "1.2.250.1.213.4.1.1.1" } },
						softwareName = new PatientsService.SC() { Text = new string[] { "DMP" } }
					}
				}
			};
		}

		/// <summary>Émetteur HL7 des requêtes du service patients : le logiciel (LPS)</summary>
		private PatientsService.MCCI_MT000100UV01Sender hl7Sender()
		{
			// The sender id is the bare software OID, without the ".5" suffix used in message ids.
			// Its name and manufacturer come from [LPS].
			return new PatientsService.MCCI_MT000100UV01Sender()
			{
				typeCode = PatientsService.CommunicationFunctionType.SND,
				device = new PatientsService.MCCI_MT000100UV01Device()
				{
					classCode = PatientsService.EntityClassDevice.DEV,
					determinerCode = PatientsService.EntityDeterminerSpecific.INSTANCE,
					id = new PatientsService.II[] { new PatientsService.II() { root = "2.25." + LPS_GynelogOID + "." + LPS_SiteOID } },
					softwareName = new PatientsService.SC() { Text = new string[] { LPS_Nom } },
					manufacturerModelName = new PatientsService.SC() { Text = new string[] { LPS_Editeur } }
				}
			};
		}
		#endregion

		#region GestionDocuments
		/// <summary>Slot ebRIM de la requête TD2_1</summary>
		private RegistryService.SlotType1 createSlot(string name, params string[] values)
		{
			// A null name leaves slot.name unset. The values array itself is assigned, so calling
			// with no values gives an empty list.
			RegistryService.SlotType1 slot = new RegistryService.SlotType1();
			if (name != null) slot.name = name;
			slot.ValueList = new RegistryService.ValueListType();
			slot.ValueList.Value = values;

			return slot;
		}

		/// <summary>Texte localisé ebRIM de la requête TD2_1 (null sans valeur : l'élément est alors omis)</summary>
		private RegistryService.InternationalStringType createInternationalStringType(string value, string lang, string charset)
		{
			// Only a null value returns null. An empty string still produces a LocalizedString.
			if (value == null)
				return null;

			RegistryService.LocalizedStringType localizedString = new RegistryService.LocalizedStringType();
			localizedString.charset = charset;
			localizedString.lang = lang;
			localizedString.value = value;

			RegistryService.InternationalStringType ret = new RegistryService.InternationalStringType();
			ret.LocalizedString = new RegistryService.LocalizedStringType[] { localizedString };
			return ret;
		}

		/// <summary>
		/// Sets classificationScheme. createClassificationNode sets classificationNode instead; the
		/// other three fields are filled the same way.
		/// </summary>
		private RegistryService.ClassificationType createClassificationScheme(string classificationScheme, string classifiedObject, string id, string nodeRepresentation)
		{
			RegistryService.ClassificationType classification = new RegistryService.ClassificationType();
			classification.classificationScheme = classificationScheme;
			classification.classifiedObject = classifiedObject;
			classification.id = id;
			classification.nodeRepresentation = nodeRepresentation;

			return classification;
		}

		private RegistryService.ClassificationType createClassificationNode(string classificationNode, string classifiedObject, string id, string nodeRepresentation)
		{
			RegistryService.ClassificationType classification = new RegistryService.ClassificationType();
			classification.classificationNode = classificationNode;
			classification.classifiedObject = classifiedObject;
			classification.id = id;
			classification.nodeRepresentation = nodeRepresentation;

			return classification;
		}

		/// <summary>
		/// Adds the slots and a French UTF8 name to a scheme-based classification; a null name
		/// leaves Name unset.
		/// </summary>
		private RegistryService.ClassificationType createClassification(string classificationScheme, string classifiedObject, string id, string nodeRepresentation, RegistryService.SlotType1[] slots, string name)
		{
			RegistryService.ClassificationType classification = createClassificationScheme(classificationScheme, classifiedObject, id, nodeRepresentation);
			classification.Slot = slots;
			classification.Name = createInternationalStringType(name, "FR", "UTF8");

			return classification;
		}

		private RegistryService.ExternalIdentifierType createExternalIdentifier(string id, string identificationScheme, string registryObject, string value, string name)
		{
			// The name is wrapped by createInternationalStringType, so a null name leaves Name
			// unset.
			RegistryService.ExternalIdentifierType identifier = new RegistryService.ExternalIdentifierType();
			identifier.id = id;
			identifier.identificationScheme = identificationScheme;
			identifier.registryObject = registryObject;
			identifier.value = value;
			identifier.Name = createInternationalStringType(name, "FR", "UTF8");

			return identifier;
		}

		private RegistryService.AssociationType1 createAssociation(string associationType, string id, string objectType, string sourceObject, string targetObject, string slotName, string slotValue)
		{
			RegistryService.AssociationType1 association = new RegistryService.AssociationType1();
			association.associationType = associationType;
			association.id = id;
			association.objectType = objectType;
			association.sourceObject = sourceObject;
			association.targetObject = targetObject;
			// The slot is added only when slotName is not empty, and slotName must not be null
			// because its Length is read.
			if (slotName.Length > 0)
				association.Slot = new RegistryService.SlotType1[] { createSlot(slotName, slotValue) };

			return association;
		}

		/// <summary>
		/// Document de signature IHE (XML-DSig enveloppante RSA-SHA256, XAdES) : le manifeste référence le document
		/// urn:oid:documentOID par l'empreinte SHA-256 des octets envoyés (UTF8 de cda.OuterXml)
		/// </summary>
		private byte[] getXadesSignature(System.Xml.XmlDocument document, string documentOID, string submissionSetUniqueId, string signatureUniqueId, X509Certificate2 signCert)
		{
			// The manifest digest is SHA-256 over UTF8 of document.OuterXml. The document bytes
			// that are sent must be exactly that encoding, or the manifest reference will not
			// match.
			XNamespace ds = System.Security.Cryptography.Xml.SignedXml.XmlDsigNamespaceUrl;
			XNamespace xades = "http://uri.etsi.org/01903/v1.3.2#";
			string sha256Url = "http://www.w3.org/2001/04/xmlenc#sha256";
			// One hash instance serves both the document digest and the certificate digest in
			// CertDigest.
			System.Security.Cryptography.SHA256 sha256 = System.Security.Cryptography.SHA256.Create();

			// Objets signés : manifeste, propriétés XAdES, propriété nommant le lot de soumission
			XElement objects = new XElement(ds + "Objects",
				new XElement(ds + "Manifest", new XAttribute("Id", "manifest"),
					new XElement(ds + "Reference", new XAttribute("URI", "urn:oid:" + documentOID),
						new XElement(ds + "DigestMethod", new XAttribute("Algorithm", sha256Url)),
						new XElement(ds + "DigestValue", Convert.ToBase64String(sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(document.OuterXml)))))),
				new XElement(xades + "QualifyingProperties", new XAttribute(XNamespace.Xmlns + "xades", xades), new XAttribute("Target", "#" + signatureUniqueId),
					new XElement(xades + "SignedProperties", new XAttribute("Id", "signedProperties"),
						new XElement(xades + "SignedSignatureProperties",
							new XElement(xades + "SigningTime", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ")),
							new XElement(xades + "SigningCertificate",
								new XElement(xades + "Cert",
									new XElement(xades + "CertDigest",
										new XElement(ds + "DigestMethod", new XAttribute("Algorithm", sha256Url)),
										new XElement(ds + "DigestValue", Convert.ToBase64String(sha256.ComputeHash(signCert.RawData)))),
									new XElement(xades + "IssuerSerial",
										new XElement(ds + "X509IssuerName", signCert.Issuer),
										new XElement(ds + "X509SerialNumber", new ScottGarland.BigInteger(signCert.GetSerialNumber().Reverse().ToArray()).ToString()))))))),
				new XElement(ds + "SignatureProperties", new XAttribute("Id", "signatureProperties"),
					new XElement(ds + "SignatureProperty", new XAttribute("Id", "submissionSetUniqueId"), new XAttribute("Target", "#" + signatureUniqueId),
						submissionSetUniqueId)));

			// The objects are serialized without formatting and loaded with whitespace preserved,
			// so the document has no whitespace text nodes and the digests are computed over
			// exactly these nodes.
			System.Xml.XmlDocument objectsDocument = new System.Xml.XmlDocument();
			objectsDocument.PreserveWhitespace = true;
			objectsDocument.LoadXml(objects.ToString(SaveOptions.DisableFormatting));

			System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml(objectsDocument);
			// certificat de la carte CPS : sa clé privée signe sur la carte (Pkcs11.Pkcs11Certificate.cardPrivateKey)
			Pkcs11.Pkcs11Certificate cardCertificate = signCert as Pkcs11.Pkcs11Certificate;
			// A PKCS#11 card certificate that exposes a private key signs with that key. Any other
			// certificate uses GetRSAPrivateKey, which needs an RSA private key.
			signedXml.SigningKey = (cardCertificate != null && cardCertificate.cardPrivateKey != null) ? cardCertificate.cardPrivateKey : signCert.GetRSAPrivateKey();
			// This Id is the target named by QualifyingProperties and by the submissionSetUniqueId
			// property, so the references resolve to this signature.
			signedXml.Signature.Id = signatureUniqueId;
			signedXml.SignedInfo.CanonicalizationMethod = System.Security.Cryptography.Xml.SignedXml.XmlDsigExcC14NTransformUrl;
			signedXml.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
			// Three references point at the manifest, the signed properties and the signature
			// properties by Id. The third has no Type, and each one uses exclusive C14N and
			// SHA-256.
			foreach (string[] target in new string[][] {
				new string[] { "manifest", "http://www.w3.org/2000/09/xmldsig#Manifest" },
				new string[] { "signedProperties", "http://uri.etsi.org/01903#SignedProperties" },
				new string[] { "signatureProperties", null } })
			{
				System.Security.Cryptography.Xml.Reference reference = new System.Security.Cryptography.Xml.Reference("#" + target[0]);
				reference.Type = target[1];
				reference.DigestMethod = sha256Url;
				reference.AddTransform(new System.Security.Cryptography.Xml.XmlDsigExcC14NTransform());
				signedXml.AddReference(reference);
			}
			// Each child of Objects becomes a ds:Object, so there are three: Manifest,
			// QualifyingProperties and SignatureProperties. SignedXml resolves the "#id"
			// references against these objects when it computes the signature.
			foreach (System.Xml.XmlNode node in objectsDocument.DocumentElement.ChildNodes)
			{
				System.Security.Cryptography.Xml.DataObject dataObject = new System.Security.Cryptography.Xml.DataObject();
				dataObject.Data = node.SelectNodes(".");
				signedXml.AddObject(dataObject);
			}
			signedXml.KeyInfo = new System.Security.Cryptography.Xml.KeyInfo();
			// KeyInfo carries the signing certificate, which is what checkSignature uses for
			// verification.
			signedXml.KeyInfo.AddClause(new System.Security.Cryptography.Xml.KeyInfoX509Data(signCert));
			signedXml.ComputeSignature();

			// The signature is imported into a new document with whitespace preserved. No XML
			// declaration is added before the UTF8 bytes are returned.
			System.Xml.XmlDocument signature = new System.Xml.XmlDocument();
			signature.PreserveWhitespace = true;
			signature.AppendChild(signature.ImportNode(signedXml.GetXml(), true));
			return System.Text.Encoding.UTF8.GetBytes(signature.OuterXml);
		}

		/// <summary>Vérifie la signature XML-DSig d'un document de signature (clé du certificat de KeyInfo)</summary>
		private bool checkSignature(System.Xml.XmlDocument document)
		{
			try
			{
				// Only the first Signature element in the XML-DSig namespace is checked. A
				// document without one returns false.
				System.Xml.XmlNodeList signatures = document.GetElementsByTagName("Signature", System.Security.Cryptography.Xml.SignedXml.XmlDsigNamespaceUrl);
				if (signatures.Count == 0)
					return false;
				System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml(document);
				signedXml.LoadXml((System.Xml.XmlElement)signatures[0]);
				// CheckSignature() takes the key from the certificate in KeyInfo. Any exception,
				// for example from malformed XML, also returns false.
				return signedXml.CheckSignature();
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>Fin de TD2_1 (dmpSendDoc) : succès = statut Success du RegistryResponse</summary>
		private void dmpSendDocDone(object sender, DocumentRepositoryService.DocumentRepository_ProvideAndRegisterDocumentSetbCompletedEventArgs e)
		{
			try
			{
				// A failed call sets the code "ERROR" and raises the end event.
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
			catch (System.Net.WebException e1)
			{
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

			if (e.Result == null)
			{
				dmpResponseCode = String.Empty;
				dmpResponseMessage = "Le retour de la fonction est NULL";
				dmpResponseResult = false;
				if (OnAsyncEndOfProcess != null)
					OnAsyncEndOfProcess(this, null);
				return;
			}
			// When an error list is present, the first error's errorCode and codeContext are
			// reported, whatever the status.
			if (e.Result.RegistryErrorList != null)
			{
				dmpResponseCode = e.Result.RegistryErrorList.RegistryError[0].errorCode;
				dmpResponseMessage = e.Result.RegistryErrorList.RegistryError[0].codeContext;
				dmpResponseResult = false;
			}
			else
			{
				// Without errors, only the exact Success status counts. Any other status, such as
				// PartialSuccess, gives false while the message still reads "OK".
				dmpResponseCode = e.Result.status;
				dmpResponseMessage = "OK";
				dmpResponseResult = e.Result.status == "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success";
			}
			if (OnAsyncEndOfProcess != null)
				OnAsyncEndOfProcess(this, null);
		}

		/// <summary>
		/// TD3_1 : recherche de documents par une requête stockée IHE. Section [TD3_1] : QueryName (FindDocuments,
		/// FindSubmissionSets, GetAssociations, GetDocuments), status (statuts cherchés en plus de Approved, séparés
		/// par des virgules), registryObject_1..count (UUID des objets), XDSDocumentEntry.uniqueId
		/// </summary>
		public bool dmpSearchDocs(string insc, string parameters, bool async)
		{
			// The transaction name is set before tracing because it is part of the trace file
			// name.
			traceSuffixFile = string.Empty;
			dmpTransaction = "TD3_1";
			TraceExtension.dmpClient = this;

			// The parameters are written before any check and overwrite the file of the previous
			// TD3_1 call.
			if (traceEnabled)
				System.IO.File.WriteAllText(traceFolder + traceRequestPrefixFile + dmpTransaction + "_parameters.txt", parameters);

			CMemIni cmi = new CMemIni();
			cmi.LoadFromString(parameters, false);

			INSC = insc;
			dmpResponseXML = string.Empty;
			dmpResponseResult = false;
			dmpResponseCode = string.Empty;
			dmpResponseMessage = string.Empty;
			dmpResponsePreFormatedData = string.Empty;

			// The test-card guard runs after the trace has been written but before any proxy or
			// header is created.
			if (vitaleEtat == "T" && _runMode == DMPRunMode_Enum.dmpRunMode_Prod)
			{
				dmpResponseXML = string.Empty;
				dmpResponseMessage = "Impossible d'utiliser une carte de test sur un environnement de production";
				dmpResponseResult = false;
				dmpResponsePreFormatedData = string.Empty;
				return false;
			}

			// The registry proxy is created on first use in the same way as the patients proxy,
			// and it reuses the same process-wide TLS setting.
			if (documentRegistryService == null)
			{
				documentRegistryService = new DocumentRegistryService.DocumentRegistry_Service();
				documentRegistryService.Url = _dmpWSUrl + "registry";
				if (_authCertificate != null && documentRegistryService.Url.StartsWith("https"))
				{
					System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls;
					documentRegistryService.ClientCertificates.Add(_authCertificate);
				}
			}

			try
			{
				// Every query name uses this action; the query itself is chosen by the AdhocQuery
				// id below.
				headerGenerate(documentRegistryService, insc, "urn:ihe:iti:2007:RegistryStoredQuery");
			}
			catch (Exception e)
			{
				dmpResponseMessage = "Erreur lors de création de l'en-tête : " + e.Message;
				return false;
			}

			// Valeurs des paramètres de la requête stockée
			string patientId = "'" + insc + "^^^&1.2.250.1.213.1.4.2&ISO'";
			// Approved is always searched. Extra statuses are trimmed and empty entries are
			// skipped, so "X, ,Y" gives ('…Approved','X','Y').
			string statusList = "('urn:oasis:names:tc:ebxml-regrep:StatusType:Approved'";
			foreach (string status in cmi.GetKeyValue("TD3_1", "status").Split(','))
				if (status.Trim().Length > 0) statusList += ",'" + status.Trim() + "'";
			statusList += ")";
			// A count that is missing or not a number parses to 0 and gives "()". A count of 2
			// gives "('r1','r2')" from registryObject_1 and registryObject_2.
			string uuidList = string.Empty;
			int count;
			int.TryParse(cmi.GetKeyValue("TD3_1", "count"), out count);
			for (int i = 1; i <= count; i++)
				uuidList += (i == 1 ? "(" : ",") + "'" + cmi.GetKeyValue("TD3_1", "registryObject_" + i) + "'";
			uuidList += count > 0 ? ")" : "()";
			string uniqueId = cmi.GetKeyValue("TD3_1", "XDSDocumentEntry.uniqueId");

			// LeafClass with composed objects is the default. FindSubmissionSets, and GetDocuments
			// with a uniqueId, switch to ObjectRef.
			DocumentRegistryService.AdhocQueryRequest request = new DocumentRegistryService.AdhocQueryRequest();
			request.ResponseOption = new DocumentRegistryService.ResponseOptionType();
			request.ResponseOption.returnType = "LeafClass";
			request.ResponseOption.returnComposedObjects = true;
			request.AdhocQuery = new DocumentRegistryService.AdhocQueryType();
			// The filter is cleared here so that only the FindDocuments branch sets it.
			td3_1_filterXDSDocumentEntryUniqueId = string.Empty;

			// Each query name gets its own completion handler; the same one is used for the
			// synchronous and the asynchronous path.
			DocumentRegistryService.DocumentRegistry_RegistryStoredQueryCompletedEventHandler searchDone;
			switch (cmi.GetKeyValue("TD3_1", "QueryName"))
			{
				case "FindDocuments":
					// The id selects the stored query named by the case label. The slots carry the
					// patient id and the status list.
					request.AdhocQuery.id = "urn:uuid:14d4debf-8f97-4251-9a74-a90016b0af0d";
					request.AdhocQuery.Slot = new DocumentRegistryService.SlotType1[] {
						createRegistrySlot("$XDSDocumentEntryPatientId", patientId),
						createRegistrySlot("$XDSDocumentEntryStatus", statusList) };
					// Only this query passes uniqueId on, as a filter kept for
					// dmpSearchDocsDoneFindDocuments.
					td3_1_filterXDSDocumentEntryUniqueId = uniqueId;
					searchDone = dmpSearchDocsDoneFindDocuments;
					break;
				case "FindSubmissionSets":
					request.AdhocQuery.id = "urn:uuid:f26abbcb-ac74-4422-8a30-edb644bbc1a9";
					request.AdhocQuery.Slot = new DocumentRegistryService.SlotType1[] {
						createRegistrySlot("$XDSSubmissionSetPatientId", patientId),
						createRegistrySlot("$XDSSubmissionSetStatus", statusList) };
					request.ResponseOption.returnType = "ObjectRef";
					searchDone = dmpSearchDocsDoneFindSubmissionSets;
					break;
				case "GetAssociations":
					request.AdhocQuery.id = "urn:uuid:a7ae438b-4bc2-4642-93e9-be891f7bb155";
					// The registry object list from registryObject_1..count becomes the $uuid
					// parameter.
					request.AdhocQuery.Slot = new DocumentRegistryService.SlotType1[] { createRegistrySlot("$uuid", uuidList) };
					searchDone = dmpSearchDocsDoneGetAssociations;
					break;
				case "GetDocuments":
					request.AdhocQuery.id = "urn:uuid:5c4f972b-d56b-40ac-a5fc-c8ca9b40b9d4";
					// A non-empty uniqueId wins over the UUID list, which is then ignored.
					if (uniqueId.Length > 0)
					{
						// recherche de l'entrée d'un document par son uniqueId : réponse en ObjectRef
						request.AdhocQuery.Slot = new DocumentRegistryService.SlotType1[] { createRegistrySlot("$XDSDocumentEntryUniqueId", "('" + uniqueId + "')") };
						request.ResponseOption.returnType = "ObjectRef";
					}
					else
						request.AdhocQuery.Slot = new DocumentRegistryService.SlotType1[] { createRegistrySlot("$XDSDocumentEntryEntryUUID", uuidList) };
					searchDone = dmpSearchDocsDoneGetDocuments;
					break;
				default:
					// An unknown or empty QueryName returns false here, after the header was built
					// but before anything is sent.
					dmpResponseMessage = "La valeur [QueryName] n'est pas une requête connue";
					return false;
			}

			DocumentRegistryService.AdhocQueryResponse response = null;
			try
			{
				if (async)
				{
					// All four handlers share a single event, so all of them are removed before
					// the selected one is added. Only the handler for this query then runs when
					// the completion arrives.
					documentRegistryService.DocumentRegistry_RegistryStoredQueryCompleted -= dmpSearchDocsDoneFindDocuments;
					documentRegistryService.DocumentRegistry_RegistryStoredQueryCompleted -= dmpSearchDocsDoneFindSubmissionSets;
					documentRegistryService.DocumentRegistry_RegistryStoredQueryCompleted -= dmpSearchDocsDoneGetAssociations;
					documentRegistryService.DocumentRegistry_RegistryStoredQueryCompleted -= dmpSearchDocsDoneGetDocuments;
					documentRegistryService.DocumentRegistry_RegistryStoredQueryCompleted += searchDone;
					documentRegistryService.DocumentRegistry_RegistryStoredQueryAsync(request);
				}
				else
					response = documentRegistryService.DocumentRegistry_RegistryStoredQuery(request);
			}
			catch (Exception e)
			{
				dmpResponseMessage = e.Message;
				return false;
			}
			if (async)
				return true;

			// The synchronous reply goes through the same handler with no error and not cancelled,
			// and the result that handler sets is returned.
			searchDone(null, new DocumentRegistryService.DocumentRegistry_RegistryStoredQueryCompletedEventArgs(new object[] { response }, null, false, null));
			return dmpResponseResult;
		}
		#endregion
	}
}
