/*
 * Converts TypedCollection objects to and from XML through one XmlSerializer created per instance.
 * Every read path funnels into the TextReader overload. Writing serializes to a string, loads it
 * into an XmlDocument, removes the XML declaration and the xsd/xsi namespace attributes, then
 * reloads the trimmed text. The static ReadFile and WriteFile wrap these with file I/O and swallow
 * every exception.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace DralaLin.Code.Serialization
{
	public class TypedCollectionSerializer
	{
		private XmlSerializer s = null;
        private Type type = null;

		public TypedCollectionSerializer()
		{
            this.type = typeof(TypedCollection);
			this.s = new XmlSerializer(this.type);
		}

		public TypedCollection Deserialize(string xml)
		{
			TextReader textReader = new StringReader(xml);
			return this.Deserialize(textReader);
		}

		public TypedCollection Deserialize(XmlDocument doc)
		{
			TextReader textReader = new StringReader(doc.OuterXml);
			return this.Deserialize(textReader);
		}

		/// <summary>
		/// Closes the caller's reader after deserializing, so a reader passed here cannot be
		/// reused.
		/// </summary>
		public TypedCollection Deserialize(TextReader reader)
		{
			TypedCollection rc = (TypedCollection)this.s.Deserialize(reader);
			reader.Close();
			return rc;
		}


		public XmlDocument Serialize(TypedCollection ns)
		{
			string rc = this.StringSerialize(ns);
			XmlDocument newDocument = new XmlDocument();
			newDocument.PreserveWhitespace = true;
			newDocument.LoadXml(rc);
			newDocument = Clean(newDocument);
			// Reloading the trimmed OuterXml drops whitespace left in front of the root element by
			// the removed declaration.
			newDocument.LoadXml(newDocument.OuterXml.Trim());
			return newDocument;
		}

		private string StringSerialize(TypedCollection ns)
		{
			TextWriter sw = this.WriterSerialize(ns);
			string rc=sw.ToString();
			sw.Close();
			return rc.Trim();
		}

		private TextWriter WriterSerialize(TypedCollection ns)
		{
            TextWriter sw = new StringWriter();
			this.s.Serialize(sw,ns);
			sw.Flush();
			return sw;
		}

		private XmlDocument Clean(XmlDocument doc)
		{
			// Removes the first node, which in XmlSerializer output is the XML declaration, so the
			// result starts at the root element.
			doc.RemoveChild(doc.FirstChild);
			XmlNode child = doc.FirstChild;
			// Picks the first element node, skipping any whitespace or comment nodes; if none is
			// found, child stays the first child node.
			foreach(XmlNode node in doc.ChildNodes)
			{
				if(node.NodeType==XmlNodeType.Element)
				{
					child=node;
					break;
				}
			}

            if (child.Attributes != null)
            {
                XmlAttribute attribute = null;
                attribute = child.Attributes["xmlns:xsd"];
                if (attribute != null)
                {
                    child.Attributes.Remove(attribute);
                }
                attribute = child.Attributes["xmlns:xsi"];
                if (attribute != null)
                {
                    child.Attributes.Remove(attribute);
                }
            }
            
			return doc;
		}

        public static TypedCollection ReadFile(string file)
		{
			TypedCollectionSerializer s = new TypedCollectionSerializer();
			try
			{
				string xml=string.Empty;
				using(StreamReader f = new StreamReader(file))
				{
					xml = f.ReadToEnd();
					f.Close();
				}
				return s.Deserialize(xml);
			}
			catch
			{
			}
            // Any failure, such as a missing file or malformed XML, yields an empty collection
            // instead of an exception.
            return new TypedCollection();
		}

        public static bool WriteFile(string file, TypedCollection config)
		{
			bool rc=false;
			TypedCollectionSerializer s = new TypedCollectionSerializer();
			try
			{
				string xml = s.Serialize(config).OuterXml;
				using(StreamWriter f = new StreamWriter(file,false))
				{
					f.Write(xml);
					f.Flush();
					f.Close();
				}
				rc=true;
			}
			catch
			{
			}
			// True only when serializing and writing both finished; the file is overwritten, not
			// appended to.
			return rc;
		}
	}
}
