// Stand-in for the French DMP's web services (the national shared medical record), which can't be had here.
// It serves, on one HttpListener prefix, the three services GynDMP calls: prefix + "patients" (HL7 v3 patient
// add / revise / get demographics), prefix + "repository" (IHE XDS.b provide-and-register, retrieve) and
// prefix + "registry" (IHE XDS.b stored queries, update-document-set). SOAP 1.2, WS-Addressing action and
// VIHF (SAML 2.0 assertion in wsse:Security) checked; all state in memory, per DmpListener instance.
// This file: HTTP and SOAP plumbing, and the command line (mono DmpServer.exe http://127.0.0.1:PORT/dmp/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace DmpServer
{
	public partial class DmpListener
	{
		static readonly XNamespace Soap12 = "http://www.w3.org/2003/05/soap-envelope";
		static readonly XNamespace Wsa = "http://www.w3.org/2005/08/addressing";
		static readonly XNamespace Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
		static readonly XNamespace Saml = "urn:oasis:names:tc:SAML:2.0:assertion";
		static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
		static readonly XNamespace Xop = "http://www.w3.org/2004/08/xop/include";

		readonly HttpListener listener = new HttpListener();
		readonly string basePath;
		readonly Dictionary<XName, Operation> operations;

		// One operation of a service: the body element it takes, its service path, its action, its handler
		// (the handler gets the body element and a list it may fill with MTOM attachments).
		class Operation
		{
			public string Service, Action;
			public Func<XElement, List<Attachment>, XElement> Handle;
		}

		class Attachment
		{
			public string ContentId, MimeType;
			public byte[] Data;
		}

		class SoapFault : Exception
		{
			public SoapFault(string message) : base(message) { }
		}

		public DmpListener(string prefix)
		{
			if (!prefix.EndsWith("/"))
				prefix += "/";
			listener.Prefixes.Add(prefix);
			basePath = new Uri(prefix.Replace("*", "localhost").Replace("+", "localhost")).AbsolutePath;
			operations = new Dictionary<XName, Operation>
			{
				{ V3 + "PRPA_IN201311UV02", Op("patients", "urn:hl7-org:v3:PRPA_IN201311UV02", (b, a) => PatientAdd(b)) },
				{ V3 + "PRPA_IN201314UV02", Op("patients", "urn:hl7-org:v3:PRPA_IN201314UV02", (b, a) => PatientRevise(b)) },
				{ V3 + "PRPA_IN201307UV02", Op("patients", "urn:hl7-org:v3:PRPA_IN201307UV02", (b, a) => PatientGetDemographics(b)) },
				{ XdsB + "ProvideAndRegisterDocumentSetRequest", Op("repository", "urn:ihe:iti:2007:ProvideAndRegisterDocumentSet-b", (b, a) => ProvideAndRegister(b)) },
				{ XdsB + "RetrieveDocumentSetRequest", Op("repository", "urn:ihe:iti:2007:RetrieveDocumentSet", RetrieveDocumentSet) },
				{ Query + "AdhocQueryRequest", Op("registry", "urn:ihe:iti:2007:RegistryStoredQuery", (b, a) => StoredQuery(b)) },
				{ Lcm + "SubmitObjectsRequest", Op("registry", "urn:ihe:iti:2010:UpdateDocumentSet", (b, a) => UpdateDocumentSet(b)) },
			};
		}

		static Operation Op(string service, string action, Func<XElement, List<Attachment>, XElement> handle)
		{
			return new Operation { Service = service, Action = action, Handle = handle };
		}

		public void Start()
		{
			listener.Start();
			new Thread(Loop) { IsBackground = true, Name = "DmpListener" }.Start();
		}

		public void Stop()
		{
			try { listener.Stop(); listener.Close(); }
			catch (ObjectDisposedException) { }
		}

		void Loop()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }   // stopped
				ThreadPool.QueueUserWorkItem(_ => Serve(context));
			}
		}

		void Serve(HttpListenerContext context)
		{
			try
			{
				byte[] raw;
				using (MemoryStream buffer = new MemoryStream())
				{
					context.Request.InputStream.CopyTo(buffer);
					raw = buffer.ToArray();
				}
				try
				{
					if (context.Request.HttpMethod != "POST")
						throw new SoapFault("Seule la méthode POST est acceptée");
					XDocument request;
					try { request = XDocument.Load(new MemoryStream(raw)); }
					catch (XmlException e) { throw new SoapFault("Message SOAP illisible : " + e.Message); }
					XElement envelope = request.Root;
					if (envelope.Name != Soap12 + "Envelope")
						throw new SoapFault("Enveloppe SOAP attendue");
					XElement header = envelope.Element(Soap12 + "Header");
					XElement body = envelope.Element(Soap12 + "Body")?.Elements().FirstOrDefault();
					if (body == null)
						throw new SoapFault("Corps SOAP vide");

					string service = context.Request.Url.AbsolutePath.Substring(Math.Min(basePath.Length, context.Request.Url.AbsolutePath.Length)).Trim('/');
					Operation operation;
					if (!operations.TryGetValue(body.Name, out operation) || operation.Service != service)
						throw new SoapFault("Opération inconnue du service '" + service + "' : " + body.Name);

					string action = (string)header?.Element(Wsa + "Action");
					if (action == null)
						throw new SoapFault("En-tête WS-Addressing Action absent");
					action = action.Trim();
					if (action != operation.Action)
						throw new SoapFault("Action WS-Addressing '" + action + "' inattendue, '" + operation.Action + "' attendue");
					XElement security = header.Element(Wsse + "Security");
					// Only the presence of a saml:Assertion is checked here. Its signature,
					// issuer, validity dates and attributes are never read, whereas the DMP
					// rejects a VIHF token whose content or signature does not check out.
					if (security == null || security.Element(Saml + "Assertion") == null)
						throw new SoapFault("Jeton VIHF absent : wsse:Security doit contenir une assertion SAML 2.0");

					List<Attachment> attachments = new List<Attachment>();
					XElement answer = operation.Handle(body, attachments);
					// Every response action is built as the request action plus "Response". That
					// matches the XDS.b actions, but not HL7 v3 web services, whose response
					// action is the id of the response interaction (for example PRPA_IN201308UV02
					// answering PRPA_IN201307UV02).
					XElement answerEnvelope = Envelope(new XElement(Soap12 + "Header",
							new XElement(Wsa + "Action", action + "Response"),
							header.Element(Wsa + "MessageID") == null ? null : new XElement(Wsa + "RelatesTo", (string)header.Element(Wsa + "MessageID"))),
						answer);
					if (operation.Action == "urn:ihe:iti:2007:RetrieveDocumentSet")
						WriteMtom(context.Response, answerEnvelope, attachments);
					else
						Write(context.Response, 200, answerEnvelope);
				}
				catch (SoapFault fault)
				{
					Write(context.Response, 500, Fault(true, fault.Message));
				}
				catch (Exception e)
				{
					Write(context.Response, 500, Fault(false, "Erreur interne du service : " + e.Message));
				}
			}
			catch (Exception) { }   // connection lost
		}

		static XElement Envelope(XElement header, XElement body)
		{
			return new XElement(Soap12 + "Envelope",
				new XAttribute(XNamespace.Xmlns + "env", Soap12),
				new XAttribute(XNamespace.Xmlns + "wsa", Wsa),
				new XAttribute(XNamespace.Xmlns + "xsi", Xsi),
				new XAttribute(XNamespace.Xmlns + "rim", Rim),
				new XAttribute(XNamespace.Xmlns + "rs", Rs),
				new XAttribute(XNamespace.Xmlns + "query", Query),
				new XAttribute(XNamespace.Xmlns + "xdsb", XdsB),
				header,
				new XElement(Soap12 + "Body", body));
		}

		static XElement Fault(bool sender, string message)
		{
			return Envelope(null, new XElement(Soap12 + "Fault",
				new XElement(Soap12 + "Code", new XElement(Soap12 + "Value", sender ? "env:Sender" : "env:Receiver")),
				new XElement(Soap12 + "Reason", new XElement(Soap12 + "Text", new XAttribute(XNamespace.Xml + "lang", "fr"), message))));
		}

		static byte[] Serialize(XElement envelope)
		{
			MemoryStream stream = new MemoryStream();
			using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
				new XDocument(envelope).Save(writer);
			return stream.ToArray();
		}

		static void Write(HttpListenerResponse response, int status, XElement envelope)
		{
			byte[] bytes = Serialize(envelope);
			response.StatusCode = status;
			response.ContentType = "application/soap+xml; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}

		// MTOM/XOP package: the root part is the SOAP envelope (xop:Include in place of the documents),
		// each document follows as a raw binary part.
		static void WriteMtom(HttpListenerResponse response, XElement envelope, List<Attachment> attachments)
		{
			string boundary = "MIMEBoundary_" + Guid.NewGuid().ToString("N");
			string soapType = "application/soap+xml";
			MemoryStream package = new MemoryStream();
			Action<string> text = s => { byte[] b = Encoding.ASCII.GetBytes(s); package.Write(b, 0, b.Length); };
			Action<string, string, byte[]> part = (contentType, contentId, data) =>
			{
				text("--" + boundary + "\r\nContent-Type: " + contentType + "\r\nContent-Transfer-Encoding: binary\r\nContent-ID: <" + contentId + ">\r\n\r\n");
				package.Write(data, 0, data.Length);
				text("\r\n");
			};
			part("application/xop+xml; charset=UTF-8; type=\"" + soapType + "\"", "root", Serialize(envelope));
			foreach (Attachment attachment in attachments)
				part(attachment.MimeType, attachment.ContentId, attachment.Data);
			text("--" + boundary + "--\r\n");

			byte[] bytes = package.ToArray();
			response.StatusCode = 200;
			response.ContentType = "multipart/related; type=\"application/xop+xml\"; start=\"<root>\"; start-info=\"" + soapType + "\"; boundary=\"" + boundary + "\"";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}

		// The element that replaces a document's bytes in the root part, and the part that carries them.
		static XElement XopInclude(List<Attachment> attachments, string mimeType, byte[] data)
		{
			string contentId = "document" + (attachments.Count + 1) + "@dmp";
			attachments.Add(new Attachment { ContentId = contentId, MimeType = mimeType, Data = data });
			return new XElement(Xop + "Include", new XAttribute(XNamespace.Xmlns + "xop", Xop), new XAttribute("href", "cid:" + Uri.EscapeDataString(contentId)));
		}
	}

	static class Program
	{
		static void Main(string[] args)
		{
			if (args.Length != 1 || !args[0].StartsWith("http"))
			{
				Console.Error.WriteLine("usage: mono DmpServer.exe http://127.0.0.1:PORT/dmp/");
				Environment.Exit(2);
			}
			DmpListener dmp = new DmpListener(args[0]);
			dmp.Start();
			string prefix = args[0].TrimEnd('/') + "/";
			Console.WriteLine("DmpServer (stand-in for the DMP web services) listening on " + prefix + " : " + prefix + "patients, " + prefix + "registry, " + prefix + "repository");
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			dmp.Stop();
		}
	}
}
