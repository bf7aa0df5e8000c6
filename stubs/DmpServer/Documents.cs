// Stand-in for the French DMP's web services: the document repository and registry (IHE XDS.b, ebRIM/ebRS 3.0).
// Repository: ProvideAndRegisterDocumentSetRequest -> rs:RegistryResponse; RetrieveDocumentSetRequest -> MTOM package
// with xds-b:RetrieveDocumentSetResponse. Registry: AdhocQueryRequest (FindDocuments, FindSubmissionSets,
// GetAssociations, GetDocuments) -> query:AdhocQueryResponse; SubmitObjectsRequest (update-document-set:
// availability status changes, new metadata versions) -> rs:RegistryResponse. Errors as rs:RegistryErrorList.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Linq;

namespace DmpServer
{
	public partial class DmpListener
	{
		static readonly XNamespace Rim = "urn:oasis:names:tc:ebxml-regrep:xsd:rim:3.0";
		static readonly XNamespace Rs = "urn:oasis:names:tc:ebxml-regrep:xsd:rs:3.0";
		static readonly XNamespace Lcm = "urn:oasis:names:tc:ebxml-regrep:xsd:lcm:3.0";
		static readonly XNamespace Query = "urn:oasis:names:tc:ebxml-regrep:xsd:query:3.0";
		static readonly XNamespace XdsB = "urn:ihe:iti:xds-b:2007";
		const string DsNs = "http://www.w3.org/2000/09/xmldsig#";

		const string Approved = "urn:oasis:names:tc:ebxml-regrep:StatusType:Approved";
		const string Deprecated = "urn:oasis:names:tc:ebxml-regrep:StatusType:Deprecated";
		const string Deleted = "urn:asip:ci-sis:2010:StatusType:Deleted";
		const string Success = "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success";
		const string Failure = "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Failure";
		const string DocPatientScheme = "urn:uuid:58a6f841-87b3-4a3e-92fd-a8ffeff98427";
		const string DocUniqueIdScheme = "urn:uuid:2e82c1f6-a085-4c72-9da3-8640a32e42ab";
		const string SetPatientScheme = "urn:uuid:6b5aea1a-874d-4603-a4bc-96a0a7b38446";
		const string HasMember = "urn:oasis:names:tc:ebxml-regrep:AssociationType:HasMember";
		const string FindDocuments = "urn:uuid:14d4debf-8f97-4251-9a74-a90016b0af0d";
		const string FindSubmissionSets = "urn:uuid:f26abbcb-ac74-4422-8a30-edb644bbc1a9";
		const string GetAssociations = "urn:uuid:a7ae438b-4bc2-4642-93e9-be891f7bb155";
		const string GetDocuments = "urn:uuid:5c4f972b-d56b-40ac-a5fc-c8ca9b40b9d4";
		// This stand-in's repository (an OID made from a UUID, 2.25 arc).
		const string RepositoryUniqueId = "2.25.265711519358114624376536294457946286207";

		class RegistryException : Exception
		{
			public string Code;
			public RegistryException(string code, string context) : base(context) { Code = code; }
		}

		// The registry's objects (ExtrinsicObject, RegistryPackage, Association, as stored: urn:uuid ids, lid, status,
		// VersionInfo) and the repository's documents by uniqueId.
		readonly List<XElement> registry = new List<XElement>();
		readonly Dictionary<string, byte[]> documents = new Dictionary<string, byte[]>();

		// ---- Repository ----

		XElement ProvideAndRegister(XElement request)
		{
			try
			{
				List<XElement> objects = RegistryObjects(request.Element(Lcm + "SubmitObjectsRequest"));
				List<XElement> entries = objects.Where(o => o.Name == Rim + "ExtrinsicObject").ToList();
				Dictionary<string, byte[]> sent = new Dictionary<string, byte[]>();
				foreach (XElement document in request.Elements(XdsB + "Document"))
					sent[(string)document.Attribute("id") ?? string.Empty] = Convert.FromBase64String(document.Value);

				lock (storeLock)
				{
					// The patient is taken from the first object that carries a patient
					// identifier, and the other objects are not compared with it. An XDS.b
					// registry instead rejects a submission whose objects name different patients.
					string patient = objects.Select(PatientOf).First(p => p != null);
					if (!patients.ContainsKey(patient))
						throw new RegistryException("XDSUnknownPatientId", "Patient inconnu (pas de DMP) : " + patient);
					CheckSignature(objects, entries, sent);

					List<XElement> replaced = new List<XElement>();
					foreach (XElement association in objects.Where(o => IsAssociation(o, "urn:ihe:iti:2007:AssociationType:RPLC")))
						replaced.Add(registry.First(o => o.Name == Rim + "ExtrinsicObject" && Id(o) == (string)association.Attribute("targetObject")));

					Dictionary<XElement, byte[]> data = entries.ToDictionary(e => e, e => sent[Id(e)]);
					AssignIds(objects);
					foreach (XElement entry in entries)
					{
						using (SHA1 sha1 = SHA1.Create())
							SetSlot(entry, "hash", BitConverter.ToString(sha1.ComputeHash(data[entry])).Replace("-", "").ToLowerInvariant());
						SetSlot(entry, "size", data[entry].Length.ToString());
						SetSlot(entry, "repositoryUniqueId", RepositoryUniqueId);
						documents[ExternalId(entry, DocUniqueIdScheme)] = data[entry];
					}
					foreach (XElement o in objects)
						Register(o, Id(o), 1);
					foreach (XElement target in replaced)
						target.SetAttributeValue("status", Deprecated);
				}
				return RegistryResponse(Rs + "RegistryResponse", null);
			}
			catch (RegistryException e)
			{
				return RegistryResponse(Rs + "RegistryResponse", e);
			}
		}

		XElement RetrieveDocumentSet(XElement request, List<Attachment> attachments)
		{
			// Only the first DocumentRequest is read, and the RepositoryUniqueId it names is never
			// compared with this repository's. An XDS.b retrieve may ask for several documents in
			// one request and gets one DocumentResponse for each.
			string uniqueId = ((string)request.Element(XdsB + "DocumentRequest")?.Element(XdsB + "DocumentUniqueId") ?? string.Empty).Trim();
			lock (storeLock)
			{
				XElement entry = registry.FirstOrDefault(o => o.Name == Rim + "ExtrinsicObject" && ExternalId(o, DocUniqueIdScheme) == uniqueId && Status(o) != Deleted);
				byte[] data;
				if (entry == null || !documents.TryGetValue(uniqueId, out data))
					return new XElement(XdsB + "RetrieveDocumentSetResponse", new XElement(Rs + "RegistryResponse", new XAttribute("status", Failure),
						new XElement(Rs + "RegistryErrorList", Error("XDSDocumentUniqueIdError", "Document inconnu : " + uniqueId, uniqueId))));
				string mimeType = (string)entry.Attribute("mimeType") ?? "application/octet-stream";
				return new XElement(XdsB + "RetrieveDocumentSetResponse", new XElement(Rs + "RegistryResponse", new XAttribute("status", Success)),
					new XElement(XdsB + "DocumentResponse",
						new XElement(XdsB + "RepositoryUniqueId", RepositoryUniqueId),
						new XElement(XdsB + "DocumentUniqueId", uniqueId),
						new XElement(XdsB + "mimeType", mimeType),
						new XElement(XdsB + "Document", XopInclude(attachments, mimeType, data))));
			}
		}

		// The signature document (source of the urn:ihe:iti:2007:AssociationType:signs association): a valid XML-DSig
		// (RSA-SHA256, certificate in KeyInfo) whose signed ds:Manifest holds, for each other document of the submission,
		// a Reference "urn:oid:<uniqueId>" with the SHA-256 of the document's bytes.
		static void CheckSignature(List<XElement> objects, List<XElement> entries, Dictionary<string, byte[]> sent)
		{
			XElement signs = objects.FirstOrDefault(o => IsAssociation(o, "urn:ihe:iti:2007:AssociationType:signs"));
			XElement signature = entries.FirstOrDefault(e => Id(e) == (string)signs.Attribute("sourceObject"))
				?? entries.FirstOrDefault(e => Id(e) == (string)signs.Attribute("targetObject"));

			XmlDocument document = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
			try { document.Load(new MemoryStream(sent[Id(signature)])); }
			catch (XmlException e) { throw new RegistryException("DMPInvalidSignature", "Document de signature illisible : " + e.Message); }
			XmlElement signatureElement = document.GetElementsByTagName("Signature", DsNs).OfType<XmlElement>().FirstOrDefault();
			if (signatureElement == null)
				throw new RegistryException("DMPInvalidSignature", "Le document de signature ne contient pas de ds:Signature");
			SignedXml signedXml = new SignedXml(document);
			X509Certificate2 certificate;
			try
			{
				signedXml.LoadXml(signatureElement);
				certificate = signedXml.KeyInfo.OfType<KeyInfoX509Data>().SelectMany(d => d.Certificates.OfType<X509Certificate2>()).FirstOrDefault();
			}
			catch (CryptographicException e) { throw new RegistryException("DMPInvalidSignature", "Signature illisible : " + e.Message); }
			if (certificate == null)
				throw new RegistryException("DMPInvalidSignature", "Certificat du signataire absent de KeyInfo");
			if (signedXml.SignedInfo.SignatureMethod != "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256")
				throw new RegistryException("DMPInvalidSignature", "Algorithme de signature non accepté : " + signedXml.SignedInfo.SignatureMethod);
			bool valid;
			try { valid = signedXml.CheckSignature(certificate, true); }
			catch (CryptographicException e) { throw new RegistryException("DMPInvalidSignature", "Vérification de la signature impossible : " + e.Message); }
			if (!valid)
				throw new RegistryException("DMPInvalidSignature", "La signature XML du lot de soumission n'est pas valide");

			// Manifests covered by the signature: referenced from SignedInfo, directly or through their ds:Object.
			HashSet<string> signedUris = new HashSet<string>(signedXml.SignedInfo.References.OfType<Reference>().Select(r => r.Uri));
			Dictionary<string, XmlElement> manifestReferences = new Dictionary<string, XmlElement>();
			foreach (XmlElement manifest in document.GetElementsByTagName("Manifest", DsNs))
			{
				XmlElement holder = manifest.ParentNode as XmlElement;
				if (!signedUris.Contains("#" + manifest.GetAttribute("Id")) && !(holder != null && holder.LocalName == "Object" && signedUris.Contains("#" + holder.GetAttribute("Id"))))
					continue;
				foreach (XmlElement reference in manifest.GetElementsByTagName("Reference", DsNs))
					manifestReferences[reference.GetAttribute("URI")] = reference;
			}
			foreach (XElement entry in entries.Where(e => e != signature))
			{
				string uniqueId = ExternalId(entry, DocUniqueIdScheme);
				XmlElement reference;
				if (!manifestReferences.TryGetValue("urn:oid:" + uniqueId, out reference))
					throw new RegistryException("DMPInvalidSignature", "Le manifeste signé ne référence pas le document urn:oid:" + uniqueId);
				XmlElement method = reference.GetElementsByTagName("DigestMethod", DsNs).OfType<XmlElement>().FirstOrDefault();
				XmlElement value = reference.GetElementsByTagName("DigestValue", DsNs).OfType<XmlElement>().FirstOrDefault();
				if (method == null || method.GetAttribute("Algorithm") != "http://www.w3.org/2001/04/xmlenc#sha256" || value == null)
					throw new RegistryException("DMPInvalidSignature", "Empreinte SHA-256 absente du manifeste pour urn:oid:" + uniqueId);
				string digest;
				using (SHA256 sha256 = SHA256.Create())
					digest = Convert.ToBase64String(sha256.ComputeHash(sent[Id(entry)]));
				if (value.InnerText.Trim() != digest)
					throw new RegistryException("DMPInvalidSignature", "L'empreinte du manifeste ne correspond pas au document urn:oid:" + uniqueId);
			}
		}

		// ---- Registry ----

		XElement StoredQuery(XElement request)
		{
			string returnType = (string)request.Element(Query + "ResponseOption")?.Attribute("returnType") ?? "ObjectRef";
			XElement adhocQuery = request.Element(Rim + "AdhocQuery");
			Dictionary<string, List<string>> parameters = (adhocQuery?.Elements(Rim + "Slot") ?? Enumerable.Empty<XElement>())
				.GroupBy(s => (string)s.Attribute("name") ?? string.Empty)
				.ToDictionary(g => g.Key, g => g.SelectMany(s => s.Descendants(Rim + "Value")).SelectMany(v => QueryValues(v.Value)).ToList());
			try
			{
				List<XElement> found;
				lock (storeLock)
				{
					IEnumerable<XElement> live = registry.Where(o => Status(o) != Deleted);
					switch ((string)adhocQuery?.Attribute("id"))
					{
						case FindDocuments:
							// Entries are filtered only by patient and status. Any other
							// FindDocuments parameter that an XDS.b registry honours, such as
							// class code or creation time bounds, ends up in parameters but
							// changes nothing here.
							found = Matching(live.Where(o => o.Name == Rim + "ExtrinsicObject"), parameters, "$XDSDocumentEntryPatientId", "$XDSDocumentEntryStatus", true);
							break;
						case FindSubmissionSets:
							found = Matching(live.Where(o => o.Name == Rim + "RegistryPackage"), parameters, "$XDSSubmissionSetPatientId", "$XDSSubmissionSetStatus", true);
							break;
						case GetAssociations:
							List<string> uuids = Required(parameters, "$uuid");
							HashSet<string> deleted = new HashSet<string>(registry.Where(o => Status(o) == Deleted).Select(Id));
							found = live.Where(o => o.Name == Rim + "Association"
								&& (uuids.Contains((string)o.Attribute("sourceObject")) || uuids.Contains((string)o.Attribute("targetObject")))
								&& !deleted.Contains((string)o.Attribute("sourceObject")) && !deleted.Contains((string)o.Attribute("targetObject"))).ToList();
							break;
						case GetDocuments:
							List<string> ids = parameters.ContainsKey("$XDSDocumentEntryEntryUUID") ? parameters["$XDSDocumentEntryEntryUUID"] : null;
							List<string> uniqueIds = parameters.ContainsKey("$XDSDocumentEntryUniqueId") ? parameters["$XDSDocumentEntryUniqueId"] : null;
							if (ids == null && uniqueIds == null)
								throw new RegistryException("XDSStoredQueryParamNumber", "Paramètre $XDSDocumentEntryEntryUUID ou $XDSDocumentEntryUniqueId attendu");
							found = Matching(live.Where(o => o.Name == Rim + "ExtrinsicObject"
								&& ((ids != null && ids.Contains(Id(o))) || (uniqueIds != null && uniqueIds.Contains(ExternalId(o, DocUniqueIdScheme))))),
								parameters, "$XDSDocumentEntryPatientId", "$XDSDocumentEntryStatus", false)
								.OrderBy(o => Status(o) == Approved ? 0 : 1).ToList();   // current versions first
							break;
						default:
							throw new RegistryException("XDSUnknownStoredQuery", "Requête stockée inconnue : " + (string)adhocQuery?.Attribute("id"));
					}
					found = found.Select(o => returnType == "LeafClass" ? new XElement(o) : new XElement(Rim + "ObjectRef", new XAttribute("id", Id(o)))).ToList();
				}
				return new XElement(Query + "AdhocQueryResponse", new XAttribute("status", Success),
					new XAttribute("startIndex", "0"), new XAttribute("totalResultCount", found.Count),
					new XElement(Rim + "RegistryObjectList", found));
			}
			catch (RegistryException e)
			{
				XElement response = RegistryResponse(Query + "AdhocQueryResponse", e);
				response.Add(new XElement(Rim + "RegistryObjectList"));
				return response;
			}
		}

		// Objects of the asked patient (which must have a DMP) and statuses; both parameters required by Find*, optional otherwise.
		List<XElement> Matching(IEnumerable<XElement> candidates, Dictionary<string, List<string>> parameters, string patientParameter, string statusParameter, bool required)
		{
			if (required || parameters.ContainsKey(patientParameter))
			{
				List<string> patientIds = Required(parameters, patientParameter);
				string patient = patientIds[0].Split('^')[0];
				if (!patients.ContainsKey(patient))
					throw new RegistryException("XDSUnknownPatientId", "Patient inconnu (pas de DMP) : " + patientIds[0]);
				candidates = candidates.Where(o => PatientOf(o) == patient);
			}
			if (required || parameters.ContainsKey(statusParameter))
			{
				List<string> statuses = Required(parameters, statusParameter);
				candidates = candidates.Where(o => statuses.Contains(Status(o)));
			}
			return candidates.ToList();
		}

		static List<string> Required(Dictionary<string, List<string>> parameters, string name)
		{
			List<string> values;
			if (!parameters.TryGetValue(name, out values) || values.Count == 0)
				throw new RegistryException("XDSStoredQueryParamNumber", "Paramètre " + name + " absent");
			return values;
		}

		// A stored query value: 'single' or ('one','two') lists.
		static IEnumerable<string> QueryValues(string value)
		{
			value = value.Trim();
			if (value.StartsWith("(") && value.EndsWith(")"))
				value = value.Substring(1, value.Length - 2);
			return value.Split(',').Select(v => v.Trim().Trim('\'').Trim()).Where(v => v.Length > 0);
		}

		// UpdateDocumentSet: availability status changes (UpdateAvailabilityStatus associations, OriginalStatus checked)
		// and new metadata versions (ExtrinsicObject with an existing lid, HasMember association with PreviousVersion checked).
		XElement UpdateDocumentSet(XElement request)
		{
			try
			{
				List<XElement> objects = RegistryObjects(request);
				List<XElement> sets = objects.Where(o => o.Name == Rim + "RegistryPackage").ToList();
				List<XElement> entries = objects.Where(o => o.Name == Rim + "ExtrinsicObject").ToList();
				if (sets.Count != 1)
					throw new RegistryException("XDSRegistryMetadataError", "La mise à jour doit contenir un lot de soumission (RegistryPackage)");
				lock (storeLock)
				{
					List<Tuple<XElement, string>> statusChanges = new List<Tuple<XElement, string>>();
					List<Tuple<XElement, XElement, int>> versions = new List<Tuple<XElement, XElement, int>>();
					foreach (XElement association in objects.Where(o => o.Name == Rim + "Association"))
					{
						if (IsAssociation(association, "urn:ihe:iti:2010:AssociationType:UpdateAvailabilityStatus"))
						{
							string targetId = (string)association.Attribute("targetObject");
							XElement target = registry.FirstOrDefault(o => Id(o) == targetId && o.Name != Rim + "Association" && Status(o) != Deleted);
							if (target == null)
								throw new RegistryException("XDSMetadataUpdateError", "Objet à mettre à jour inconnu : " + targetId);
							string original = SlotValue(association, "OriginalStatus"), status = SlotValue(association, "NewStatus");
							if (original != Status(target))
								throw new RegistryException("XDSMetadataUpdateError", "Statut d'origine " + original + " différent du statut actuel " + Status(target) + " de " + targetId);
							statusChanges.Add(Tuple.Create(target, status));
						}
						else if (IsAssociation(association, HasMember) && entries.Any(e => Id(e) == (string)association.Attribute("targetObject")))
						{
							XElement entry = entries.First(e => Id(e) == (string)association.Attribute("targetObject"));
							string lid = (string)entry.Attribute("lid");
							XElement current = registry.Where(o => o.Name == Rim + "ExtrinsicObject" && (string)o.Attribute("lid") == lid)
								.OrderByDescending(Version).FirstOrDefault();
							if (current == null || Status(current) == Deleted)
								throw new RegistryException("XDSMetadataUpdateError", "Document logique inconnu (lid) : " + lid);
							if (SlotValue(association, "PreviousVersion") != Version(current).ToString())
								throw new RegistryException("XDSMetadataVersionError", "PreviousVersion " + SlotValue(association, "PreviousVersion") + " différente de la version actuelle " + Version(current) + " du document " + lid);
							versions.Add(Tuple.Create(current, entry, Version(current) + 1));
						}
					}
					foreach (XElement entry in entries.Where(e => !versions.Any(v => v.Item2 == e)))
						throw new RegistryException("XDSMetadataUpdateError", "Fiche " + Id(entry) + " sans association HasMember portant PreviousVersion");

					AssignIds(objects);
					foreach (Tuple<XElement, string> change in statusChanges)
						change.Item1.SetAttributeValue("status", change.Item2);
					foreach (Tuple<XElement, XElement, int> version in versions)
						version.Item1.SetAttributeValue("status", Deprecated);
					foreach (XElement o in objects)
					{
						Tuple<XElement, XElement, int> version = versions.FirstOrDefault(v => v.Item2 == o);
						Register(o, version == null ? Id(o) : (string)o.Attribute("lid"), version == null ? 1 : version.Item3);
					}
				}
				return RegistryResponse(Rs + "RegistryResponse", null);
			}
			catch (RegistryException e)
			{
				return RegistryResponse(Rs + "RegistryResponse", e);
			}
		}

		// ---- Helpers ----

		static List<XElement> RegistryObjects(XElement submitObjectsRequest)
		{
			List<XElement> objects = submitObjectsRequest.Element(Rim + "RegistryObjectList").Elements().Select(e => new XElement(e)).ToList();
			foreach (XElement o in objects)
				o.DescendantsAndSelf().Attributes().Where(a => a.IsNamespaceDeclaration).Remove();
			return objects;
		}

		// Symbolic ids (Document01, SubmissionSet01, association1, cla58, ei25...) replaced by urn:uuid ids, and every
		// reference to them (classifiedObject, registryObject, sourceObject, targetObject) with them.
		static void AssignIds(List<XElement> objects)
		{
			Dictionary<string, string> ids = new Dictionary<string, string>();
			foreach (XAttribute id in objects.SelectMany(o => o.DescendantsAndSelf()).Attributes("id"))
				if (!id.Value.StartsWith("urn:uuid:"))
					ids[id.Value] = "urn:uuid:" + Guid.NewGuid();
			string[] references = { "id", "classifiedObject", "registryObject", "sourceObject", "targetObject" };
			foreach (XAttribute attribute in objects.SelectMany(o => o.DescendantsAndSelf()).Attributes().Where(a => references.Contains(a.Name.LocalName)).ToList())
				if (ids.ContainsKey(attribute.Value))
					attribute.Value = ids[attribute.Value];
		}

		// Stores a submitted object: lid, status Approved, VersionInfo.
		void Register(XElement o, string lid, int version)
		{
			o.SetAttributeValue("lid", lid);
			o.SetAttributeValue("status", Approved);
			o.Elements(Rim + "VersionInfo").Remove();
			Insert(o, new XElement(Rim + "VersionInfo", new XAttribute("versionName", version)));
			registry.Add(o);
		}

		static void SetSlot(XElement o, string name, string value)
		{
			o.Elements(Rim + "Slot").Where(s => (string)s.Attribute("name") == name).Remove();
			Insert(o, new XElement(Rim + "Slot", new XAttribute("name", name), new XElement(Rim + "ValueList", new XElement(Rim + "Value", value))));
		}

		// Adds a child where ebRIM's sequence puts it: Slot, Name, Description, VersionInfo, Classification, ExternalIdentifier.
		static void Insert(XElement o, XElement child)
		{
			string[] order = { "Slot", "Name", "Description", "VersionInfo", "Classification", "ExternalIdentifier" };
			int rank = Array.IndexOf(order, child.Name.LocalName);
			XElement after = o.Elements().LastOrDefault(e => Array.IndexOf(order, e.Name.LocalName) >= 0 && Array.IndexOf(order, e.Name.LocalName) <= rank);
			if (after != null)
				after.AddAfterSelf(child);
			else
				o.AddFirst(child);
		}

		static XElement RegistryResponse(XName name, RegistryException error)
		{
			return new XElement(name, new XAttribute("status", error == null ? Success : Failure),
				error == null ? null : new XElement(Rs + "RegistryErrorList", new XAttribute("highestSeverity", "urn:oasis:names:tc:ebxml-regrep:ErrorSeverityType:Error"),
					Error(error.Code, error.Message, null)));
		}

		static XElement Error(string code, string context, string location)
		{
			return new XElement(Rs + "RegistryError", new XAttribute("errorCode", code), new XAttribute("codeContext", context),
				new XAttribute("severity", "urn:oasis:names:tc:ebxml-regrep:ErrorSeverityType:Error"),
				location == null ? null : new XAttribute("location", location));
		}

		static string Id(XElement o) { return (string)o.Attribute("id") ?? string.Empty; }
		static string Status(XElement o) { return (string)o.Attribute("status"); }
		static int Version(XElement o) { int v; return int.TryParse((string)o.Element(Rim + "VersionInfo")?.Attribute("versionName"), out v) ? v : 1; }
		static bool IsAssociation(XElement o, string type) { return o.Name == Rim + "Association" && (string)o.Attribute("associationType") == type; }

		static string SlotValue(XElement o, string name)
		{
			return o.Elements(Rim + "Slot").Where(s => (string)s.Attribute("name") == name).Descendants(Rim + "Value").Select(v => v.Value.Trim()).FirstOrDefault();
		}

		static string ExternalId(XElement o, string scheme)
		{
			return (string)o.Elements(Rim + "ExternalIdentifier").FirstOrDefault(e => (string)e.Attribute("identificationScheme") == scheme)?.Attribute("value");
		}

		static string PatientOf(XElement o)
		{
			return (ExternalId(o, DocPatientScheme) ?? ExternalId(o, SetPatientScheme))?.Split('^')[0].Trim();
		}
	}
}
