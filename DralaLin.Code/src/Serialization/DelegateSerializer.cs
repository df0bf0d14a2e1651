using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace DralaLin.Code.Serialization
{
	/// <summary>
	/// Serializer class for Delegates.
	/// </summary>
	public class DelegateSerializer
	{
		#region Fields
		private XmlSerializer s = null;
		private Type type = null;
		#endregion
		
		#region Initialization

		/// <summary>
		/// Creates and initializes an isntance of a DelegateSerializer.
		/// </summary>
		public DelegateSerializer()
		{
			type = typeof(Delegate);
			s = new XmlSerializer(type);
		}

		#endregion

		#region Deserialize

		public Delegate Deserialize(string xml)
		{
			TextReader reader = new StringReader(xml);
			return Deserialize(reader);
		}

		public Delegate Deserialize(XmlDocument doc)
		{
			TextReader reader = new StringReader(doc.OuterXml);
			return Deserialize(reader);
		}

		/// <summary>
		/// Prohibit makes a DOCTYPE fail with XmlException, and a null resolver keeps external
		/// resources from being fetched. On success the reader passed in is closed, even one the
		/// caller opened.
		/// </summary>
		public Delegate Deserialize(TextReader reader)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			XmlReader xr = XmlReader.Create(reader, settings);
			Delegate ns = (Delegate)s.Deserialize(xr);
			reader.Close();
			return ns;
		}
		#endregion

		#region Serialize

		/// <summary>
		/// Returns the element without the XML declaration and without the xsd and xsi namespace
		/// declarations XmlSerializer adds to the root.
		/// </summary>
		public XmlDocument Serialize(Delegate ns)
		{
			string xml = StringSerialize(ns);
			
			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			doc.LoadXml(xml);
			doc = Clean(doc);
			// Reloading the trimmed text drops the whitespace left ahead of the root once the
			// declaration is gone.
			doc.LoadXml(doc.OuterXml.Trim());
			
			return doc;
		}

		private string StringSerialize(Delegate ns)
		{
			TextWriter writer = WriterSerialize(ns);
			string text = writer.ToString();
			writer.Close();
			return text.Trim();
		}

		private TextWriter WriterSerialize(Delegate ns)
		{
			TextWriter writer = new StringWriter();
			s.Serialize(writer, ns);
			writer.Flush();
			return writer;
		}

		#endregion

		#region Serializer support methods

		/// <summary>
		/// This method cleans up the document for pushing out to configuration.
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		private XmlDocument Clean(XmlDocument doc)
		{
			// The first child is the XML declaration XmlSerializer writes, and this removal counts
			// on it being there.
			doc.RemoveChild(doc.FirstChild);
			
			XmlNode lastnode = doc.FirstChild;
			// With PreserveWhitespace on, a whitespace node can precede the root, so the first
			// element is searched for.
			foreach(XmlNode x in doc.ChildNodes)
			{
				if(x.NodeType == XmlNodeType.Element)
				{
					lastnode = x;
					break;
				}
			}
			if(lastnode.Attributes != null)
			{
				XmlAttribute a = null;
				a = lastnode.Attributes["xmlns:xsd"];
				if(a != null) lastnode.Attributes.Remove(a);
				a = lastnode.Attributes["xmlns:xsi"];
				if(a != null) lastnode.Attributes.Remove(a);
			}
			
			return doc;
		}
		#endregion

		#region Delegate Serializer Statics
		/// <summary>
		/// Read an xml file and returns the data as a Delegate object.
		/// </summary>
		/// <param name="file">The file to read.</param>
		/// <returns></returns>
		public static Delegate ReadFile(string file)
		{
			DelegateSerializer cs = new DelegateSerializer();
			try
			{
				string xml = string.Empty;
				using(StreamReader reader = new StreamReader(file))
				{
					xml = reader.ReadToEnd();
					reader.Close();
				}
				// Any failure, from a missing file to malformed XML, yields an empty Delegate. A
				// caller cannot tell that apart from a saved empty one.
				return cs.Deserialize(xml);
			}
			catch{}
			return new Delegate();
		}

		/// <summary>
		/// Writes an object to an xml file.
		/// </summary>
		/// <param name="file">The file to write.</param>
		/// <param name="config"></param>
		public static bool WriteFile(string file, Delegate config)
		{
			// Overwrites the file and returns false on any failure instead of throwing. The text
			// has no declaration, so the UTF-8 file carries no utf-16 label.
			bool saved = false;
			DelegateSerializer cs = new DelegateSerializer();
			try
			{
				string xml = cs.Serialize(config).OuterXml;
				using(StreamWriter writer = new StreamWriter(file, false))
				{
					writer.Write(xml);
					writer.Flush();
					writer.Close();
				}
				saved = true;
			}
			catch{}
			return saved;
		}
		#endregion
	}
}
