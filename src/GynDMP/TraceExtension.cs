using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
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
	/// garde la réponse brute dans dmpResponseXML et rend l'enveloppe d'une réponse MTOM au désérialiseur.
	/// </summary>
	public class TraceExtension : SoapExtension
	{
		public static GynDMPClient dmpClient;

		private Stream oldStream;
		private Stream newStream;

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
			XNamespace soap = envelope.Root.Name.Namespace;
			XElement header = envelope.Root.Element(soap + "Header");
			if (header == null)
			{
				header = new XElement(soap + "Header");
				envelope.Root.AddFirst(header);
			}
			XElement prepared;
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

			byte[] envelope = dmpClient.dmpResponseXML.TrimStart().StartsWith("--") ? MtomEnvelope(bytes) : bytes;
			newStream.SetLength(0);
			newStream.Write(envelope, 0, envelope.Length);
			newStream.Position = 0;
		}

		/// <summary>
		/// Enveloppe SOAP d'un paquet MTOM (multipart/related) : la partie racine où chaque xop:Include
		/// est remplacé par le base64 de la partie qu'il désigne.
		/// </summary>
		private static byte[] MtomEnvelope(byte[] package)
		{
			Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
			string text = latin1.GetString(package);
			string boundary = text.TrimStart().Split(new[] { "\r\n" }, 2, StringSplitOptions.None)[0];
			string[] parts = text.Split(new[] { boundary }, StringSplitOptions.None);

			XDocument root = null;
			var contents = new System.Collections.Generic.Dictionary<string, string>();
			foreach (string part in parts)
			{
				int bodyStart = part.IndexOf("\r\n\r\n");
				if (bodyStart < 0)
					continue;
				string headers = part.Substring(0, bodyStart);
				string body = part.Substring(bodyStart + 4);
				if (body.EndsWith("\r\n"))
					body = body.Substring(0, body.Length - 2);
				Match id = Regex.Match(headers, @"Content-ID:\s*<?([^>\r\n]+)>?", RegexOptions.IgnoreCase);
				if (root == null)
					root = XDocument.Parse(Encoding.UTF8.GetString(latin1.GetBytes(body)));
				else if (id.Success)
					contents[id.Groups[1].Value] = Convert.ToBase64String(latin1.GetBytes(body));
			}

			XNamespace xop = "http://www.w3.org/2004/08/xop/include";
			foreach (XElement include in root.Descendants(xop + "Include").ToList())
			{
				string cid = Uri.UnescapeDataString(include.Attribute("href").Value.Substring(4));
				include.ReplaceWith(new XText(contents[cid]));
			}
			return new UTF8Encoding(false).GetBytes(root.ToString(SaveOptions.DisableFormatting));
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
