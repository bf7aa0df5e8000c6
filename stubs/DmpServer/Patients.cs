// Stand-in for the French DMP's web services: the patients service (HL7 v3, urn:hl7-org:v3).
// PRPA_IN201311UV02 (create the DMP) -> PRPA_IN201311UV02_Response holding PRPA_IN201312UV02 (AA) or PRPA_IN201313UV02 (AE);
// PRPA_IN201314UV02 (revise: REAC reactivates, MODIF_DATA replaces the data) -> PRPA_IN201314UV02_Response holding
// PRPA_IN201315UV02 (AA) or PRPA_IN201316UV02 (AE); PRPA_IN201307UV02 (get demographics) -> PRPA_IN201308UV02.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace DmpServer
{
	public partial class DmpListener
	{
		static readonly XNamespace V3 = "urn:hl7-org:v3";
		const string InsOid = "1.2.250.1.213.1.4.2";
		const string DmpDeviceOid = "1.2.250.1.213.4.1.1.1";
		const string ReasonCodeSystem = "1.2.250.1.213.1.1.4.11";

		// What the DMP keeps of a patient: the parts of the patientPerson and the administrative observations.
		class Patient
		{
			public string Insc;
			public List<Part> Name = new List<Part>(), Addr = new List<Part>();
			public List<Part> Telecom = new List<Part>();            // Qualifier = use, Text = value
			public string Gender, GenderSystem, BirthTime;
			public List<Observation> Observations = new List<Observation>();
		}

		class Part
		{
			public string Kind, Qualifier, Text;
		}

		class Observation
		{
			public string Code, CodeSystem, DisplayName, EffectiveTime;
			public bool Value;
		}

		readonly object storeLock = new object();
		readonly Dictionary<string, Patient> patients = new Dictionary<string, Patient>();

		XElement PatientAdd(XElement request)
		{
			XElement patient = request.Descendants(V3 + "patient").FirstOrDefault();
			string insc = InscOf(patient);
			lock (storeLock)
			{
				if (insc == null)
					return Hl7Wrapped("PRPA_IN201311UV02_Response", Hl7Answer("PRPA_IN201313UV02", request, null, null, "DMPInvalidRequest", "Identifiant national de santé (INS-C, racine " + InsOid + ") absent"));
				if (patients.ContainsKey(insc))
					return Hl7Wrapped("PRPA_IN201311UV02_Response", Hl7Answer("PRPA_IN201313UV02", request, null, null, "DMPAlreadyExists", "Un DMP existe déjà pour ce patient"));
				Patient stored = new Patient { Insc = insc };
				ReadPatient(patient, stored);
				patients[insc] = stored;
			}
			return Hl7Wrapped("PRPA_IN201311UV02_Response", Hl7Answer("PRPA_IN201312UV02", request, "CREA_RD", "Création du dossier", null, null));
		}

		XElement PatientRevise(XElement request)
		{
			XElement patient = request.Descendants(V3 + "patient").FirstOrDefault();
			string insc = InscOf(patient);
			string reason = (string)request.Element(V3 + "controlActProcess")?.Element(V3 + "reasonCode")?.Attribute("code");
			lock (storeLock)
			{
				Patient stored;
				if (insc == null || !patients.TryGetValue(insc, out stored))
					return Hl7Wrapped("PRPA_IN201314UV02_Response", Hl7Answer("PRPA_IN201316UV02", request, null, null, "5002", "Patient non trouvé"));
				// REAC answers success without changing anything, since this stub keeps no closed
				// or active state for a record (GetDemographics always reports it active), unlike
				// the DMP, where reactivation reopens a closed record.
				if (reason == "REAC")
					return Hl7Wrapped("PRPA_IN201314UV02_Response", Hl7Answer("PRPA_IN201315UV02", request, "REAC", "Réactivation de dossier", null, null));
				if (reason == "MODIF_DATA")
				{
					ReadPatient(patient, stored);
					return Hl7Wrapped("PRPA_IN201314UV02_Response", Hl7Answer("PRPA_IN201315UV02", request, "MODIF_DATA", "Modification des données de gestion du dossier", null, null));
				}
				return Hl7Wrapped("PRPA_IN201314UV02_Response", Hl7Answer("PRPA_IN201316UV02", request, null, null, "DMPInvalidRequest", "Motif de mise à jour inconnu : " + (reason ?? "absent")));
			}
		}

		XElement PatientGetDemographics(XElement request)
		{
			XElement value = request.Element(V3 + "controlActProcess")?.Element(V3 + "queryByParameter")?.Element(V3 + "parameterList")
				?.Element(V3 + "patientIdentifier")?.Element(V3 + "value");
			string insc = (string)value?.Attribute("root") == InsOid ? (string)value.Attribute("extension") : null;
			lock (storeLock)
			{
				Patient stored;
				if (insc == null || !patients.TryGetValue(insc, out stored))
					return Hl7Answer("PRPA_IN201308UV02", request, null, null, "5002", "Patient non trouvé", new XElement(V3 + "queryAck", new XElement(V3 + "queryResponseCode", new XAttribute("code", "NF"))));
				return Hl7Answer("PRPA_IN201308UV02", request, "CNSLT_DATA", "Consultation des données de gestion du dossier", null, null,
					new XElement(V3 + "subject", new XAttribute("typeCode", "SUBJ"),
						new XElement(V3 + "registrationEvent", new XAttribute("classCode", "REG"), new XAttribute("moodCode", "EVN"),
							new XElement(V3 + "statusCode", new XAttribute("code", "active")),
							new XElement(V3 + "subject1", new XAttribute("typeCode", "SBJ"), PatientElement(stored)))),
					new XElement(V3 + "queryAck", new XElement(V3 + "queryResponseCode", new XAttribute("code", "OK"))));
			}
		}

		static string InscOf(XElement patient)
		{
			XElement id = patient?.Elements(V3 + "id").FirstOrDefault(i => (string)i.Attribute("root") == InsOid);
			string insc = (string)id?.Attribute("extension");
			return string.IsNullOrWhiteSpace(insc) ? null : insc.Trim();
		}

		// Takes the request's patient data (PRPA_MT201302UV02 patient/patientPerson and subjectOf observations).
		static void ReadPatient(XElement patient, Patient stored)
		{
			XElement person = patient.Element(V3 + "patientPerson");
			if (person != null)
			{
				stored.Name = Parts(person.Element(V3 + "name"));
				stored.Addr = Parts(person.Element(V3 + "addr"));
				stored.Telecom = person.Elements(V3 + "telecom").Where(t => !string.IsNullOrEmpty((string)t.Attribute("value")))
					.Select(t => new Part { Kind = "telecom", Qualifier = (string)t.Attribute("use"), Text = (string)t.Attribute("value") }).ToList();
				stored.Gender = (string)person.Element(V3 + "administrativeGenderCode")?.Attribute("code");
				stored.GenderSystem = (string)person.Element(V3 + "administrativeGenderCode")?.Attribute("codeSystem") ?? "2.16.840.1.113883.5.1";
				stored.BirthTime = (string)person.Element(V3 + "birthTime")?.Attribute("value");
			}
			foreach (XElement observation in patient.Elements(V3 + "subjectOf").Elements(V3 + "administrativeObservation"))
			{
				XElement code = observation.Element(V3 + "code");
				if ((string)code?.Attribute("code") == null)
					continue;
				stored.Observations.RemoveAll(o => o.Code == (string)code.Attribute("code"));
				stored.Observations.Add(new Observation
				{
					Code = (string)code.Attribute("code"),
					CodeSystem = (string)code.Attribute("codeSystem"),
					DisplayName = (string)code.Attribute("displayName"),
					Value = (string)observation.Element(V3 + "value")?.Attribute("value") == "true",
					EffectiveTime = (string)observation.Element(V3 + "effectiveTime")?.Attribute("value"),
				});
			}
		}

		// The parts of a name or an address (family/given/prefix with their qualifier; streetAddressLine, city, ...), empty ones left out.
		static List<Part> Parts(XElement element)
		{
			if (element == null)
				return new List<Part>();
			return element.Elements().Where(e => e.Value.Trim().Length > 0)
				.Select(e => new Part { Kind = e.Name.LocalName, Qualifier = (string)e.Attribute("qualifier"), Text = e.Value.Trim() }).ToList();
		}

		// PRPA_MT201303UV02 patient, as the DMP answers it.
		static XElement PatientElement(Patient stored)
		{
			return new XElement(V3 + "patient", new XAttribute("classCode", "PAT"),
				new XElement(V3 + "id", new XAttribute("root", InsOid), new XAttribute("extension", stored.Insc)),
				new XElement(V3 + "statusCode", new XAttribute("code", "active")),
				new XElement(V3 + "patientPerson", new XAttribute("classCode", "PSN"), new XAttribute("determinerCode", "INSTANCE"),
					new XElement(V3 + "name", stored.Name.Select(p => new XElement(V3 + p.Kind, p.Qualifier == null ? null : new XAttribute("qualifier", p.Qualifier), p.Text))),
					stored.Telecom.Select(t => new XElement(V3 + "telecom", t.Qualifier == null ? null : new XAttribute("use", t.Qualifier), new XAttribute("value", t.Text))),
					stored.Gender == null ? null : new XElement(V3 + "administrativeGenderCode", new XAttribute("code", stored.Gender), new XAttribute("codeSystem", stored.GenderSystem)),
					stored.BirthTime == null ? null : new XElement(V3 + "birthTime", new XAttribute("value", stored.BirthTime)),
					new XElement(V3 + "addr", stored.Addr.Count > 0 ? stored.Addr.Select(p => new XElement(V3 + p.Kind, p.Text))
						: new[] { "streetAddressLine", "postalCode", "city", "country" }.Select(kind => new XElement(V3 + kind, string.Empty)))),
				stored.Observations.Select(o => new XElement(V3 + "subjectOf", new XAttribute("typeCode", "SBJ"),
					new XElement(V3 + "administrativeObservation", new XAttribute("classCode", "OBS"), new XAttribute("moodCode", "EVN"),
						new XElement(V3 + "code", new XAttribute("code", o.Code),
							o.CodeSystem == null ? null : new XAttribute("codeSystem", o.CodeSystem),
							o.DisplayName == null ? null : new XAttribute("displayName", o.DisplayName)),
						new XElement(V3 + "value", new XAttribute(Xsi + "type", "BL"), new XAttribute("value", o.Value ? "true" : "false")),
						o.EffectiveTime == null ? null : new XElement(V3 + "effectiveTime", new XAttribute("value", o.EffectiveTime))))));
		}

		static XElement Hl7Wrapped(string wrapper, XElement message)
		{
			return new XElement(V3 + wrapper, message);
		}

		// An HL7 v3 answer message: transmission wrapper, acknowledgement (AA with the reason code, or AE with the detail),
		// and controlActProcess with whatever the answer carries.
		static XElement Hl7Answer(string interaction, XElement request, string reason, string reasonDisplay, string errorCode, string errorText, params XElement[] controlActContent)
		{
			XElement requestId = request.Element(V3 + "id");
			XElement senderId = request.Element(V3 + "sender")?.Element(V3 + "device")?.Element(V3 + "id");
			return new XElement(V3 + interaction, new XAttribute("ITSVersion", "XML_1.0"),
				new XElement(V3 + "id", new XAttribute("root", DmpDeviceOid), new XAttribute("extension", Guid.NewGuid().ToString())),
				new XElement(V3 + "creationTime", new XAttribute("value", DateTime.Now.ToString("yyyyMMddHHmmss"))),
				new XElement(V3 + "interactionId", new XAttribute("root", "2.16.840.1.113883.1.6"), new XAttribute("extension", interaction)),
				new XElement(V3 + "processingCode", new XAttribute("code", (string)request.Element(V3 + "processingCode")?.Attribute("code") ?? "P")),
				new XElement(V3 + "processingModeCode", new XAttribute("code", "T")),
				new XElement(V3 + "acceptAckCode", new XAttribute("code", "NE")),
				new XElement(V3 + "receiver", new XAttribute("typeCode", "RCV"),
					new XElement(V3 + "device", new XAttribute("classCode", "DEV"), new XAttribute("determinerCode", "INSTANCE"),
						senderId == null ? new XElement(V3 + "id", new XAttribute("nullFlavor", "UNK")) : new XElement(senderId))),
				new XElement(V3 + "sender", new XAttribute("typeCode", "SND"),
					new XElement(V3 + "device", new XAttribute("classCode", "DEV"), new XAttribute("determinerCode", "INSTANCE"),
						new XElement(V3 + "id", new XAttribute("root", DmpDeviceOid)),
						new XElement(V3 + "softwareName", "DMP"))),
				new XElement(V3 + "acknowledgement", new XAttribute("typeCode", errorCode == null ? "AA" : "AE"),
					requestId == null ? null : new XElement(V3 + "targetMessage", new XElement(requestId)),
					errorCode == null ? null : new XElement(V3 + "acknowledgementDetail", new XAttribute("typeCode", "E"),
						new XElement(V3 + "code", new XAttribute("code", errorCode)),
						new XElement(V3 + "text", errorText))),
				new XElement(V3 + "controlActProcess", new XAttribute("classCode", "CACT"), new XAttribute("moodCode", "EVN"),
					reason == null ? null : new XElement(V3 + "reasonCode", new XAttribute("code", reason), new XAttribute("codeSystem", ReasonCodeSystem), new XAttribute("displayName", reasonDisplay)),
					controlActContent));
		}
	}
}
