/*
 * Rewrites each DMP SOAP request and reply through the shared dmpClient. After serialization it
 * adds the header prepared for the calling proxy, may trace the request, then sends it. Before
 * deserialization it stores and may trace the raw reply, then gives the deserializer the reply, or
 * the root part of an MTOM package.
 */
using System;
using System.IO;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Linq;

namespace GynDMP
{
	public enum DMPRunMode_Enum
	{
		dmpRunMode_Test,
		dmpRunMode_Prod
	}

	/// <summary>
	/// Extension SOAP des services DMP : insère l'en-tête préparé par headerGenerate, trace les échanges,
	/// garde la réponse brute dans dmpResponseXML et rend la partie racine d'une réponse MTOM au désérialiseur.
	/// </summary>
	public class TraceExtension : SoapExtension
	{
		/// <summary>
		/// Static, so every call shares it; it must be set before any request, since both stages
		/// read it without a null check.
		/// </summary>
		public static GynDMPClient dmpClient;

		private Stream oldStream;
		private Stream newStream;

		/// <summary>
		/// The serializer writes into the buffer returned here and the deserializer reads from it;
		/// the network stream is kept so the rewritten message can be passed on.
		/// </summary>
		public override Stream ChainStream(Stream stream)
		{
			oldStream = stream;
			newStream = new MemoryStream();
			return newStream;
		}

		public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
		{
			return null;
		}

		public override object GetInitializer(Type WebServiceType)
		{
			return null;
		}

		public override void Initialize(object initializer)
		{
		}

		public override void ProcessMessage(SoapMessage message)
		{
			switch (message.Stage)
			{
				case SoapMessageStage.AfterSerialize:
					WriteRequest((Microsoft.Web.Services3.WebServicesClientProtocol)((SoapClientMessage)message).Client);
					break;
				case SoapMessageStage.BeforeDeserialize:
					ReadResponse();
					break;
			}
		}

		private void WriteRequest(Microsoft.Web.Services3.WebServicesClientProtocol service)
		{
			newStream.Position = 0;
			XDocument envelope = XDocument.Load(newStream);
			// Taking the namespace from the root finds Header whatever SOAP envelope version the
			// proxy used.
			XNamespace soap = envelope.Root.Name.Namespace;
			XElement header = envelope.Root.Element(soap + "Header");
			if (header == null)
			{
				header = new XElement(soap + "Header");
				// AddFirst keeps Header ahead of Body, as the envelope requires.
				envelope.Root.AddFirst(header);
			}
			XElement prepared;
			// Proxies are matched by instance, and only the children of the prepared element are
			// copied; a proxy with no entry is sent with no added header.
			if (dmpClient.dmpSoapHeaders.TryGetValue(service, out prepared))
				header.Add(prepared.Elements());

			MemoryStream request = new MemoryStream();
			using (XmlWriter writer = XmlWriter.Create(request, new XmlWriterSettings() { Encoding = new UTF8Encoding(false) }))
				envelope.Save(writer);
			byte[] bytes = request.ToArray();
			if (dmpClient.traceEnabled)
				File.WriteAllBytes(dmpClient.traceFolder + dmpClient.traceRequestPrefixFile + dmpClient.dmpTransaction + dmpClient.traceSuffixFile + ".xml", bytes);
			oldStream.Write(bytes, 0, bytes.Length);
		}

		private void ReadResponse()
		{
			MemoryStream response = new MemoryStream();
			oldStream.CopyTo(response);
			byte[] bytes = response.ToArray();
			dmpClient.dmpResponseXML = Encoding.UTF8.GetString(bytes);
			if (dmpClient.traceEnabled)
				File.WriteAllBytes(dmpClient.traceFolder + dmpClient.traceResponsePrefixFile + dmpClient.dmpTransaction + dmpClient.traceSuffixFile + ".xml", bytes);

			// A reply whose text starts with "--" is taken as a MIME boundary line, that is an
			// MTOM package.
			byte[] envelope = dmpClient.dmpResponseXML.TrimStart().StartsWith("--") ? MtomEnvelope(bytes) : bytes;
			newStream.SetLength(0);
			newStream.Write(envelope, 0, envelope.Length);
			newStream.Position = 0;
		}

		/// <summary>Enveloppe SOAP d'un paquet MTOM (multipart/related) : sa partie racine.</summary>
		private static byte[] MtomEnvelope(byte[] package)
		{
			// Latin-1 maps each byte to one char and back, so binary bytes and offsets survive.
			// For "--b\r\nContent-Type: x\r\n\r\n<e/>\r\n--b--", the boundary is "--b", piece [1]
			// is the first part, and the text after its blank line, "<e/>\r\n", is returned.
			Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
			string text = latin1.GetString(package);
			string boundary = text.TrimStart().Split(new[] { "\r\n" }, 2, StringSplitOptions.None)[0];
			string root = text.Split(new[] { boundary }, StringSplitOptions.None)[1];
			return latin1.GetBytes(root.Substring(root.IndexOf("\r\n\r\n") + 4));
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class TraceExtensionAttribute : SoapExtensionAttribute
	{
		private int priority;

		public override Type ExtensionType
		{
			get { return typeof(TraceExtension); }
		}

		public override int Priority
		{
			get { return priority; }
			set { priority = value; }
		}
	}
}
