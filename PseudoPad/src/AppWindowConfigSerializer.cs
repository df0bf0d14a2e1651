/*
 * Converts AppWindowConfig objects to and from XML text with one XmlSerializer per instance.
 * String and XmlDocument input is wrapped in a TextReader and funneled through the TextReader
 * overload. Writing serializes into a StringWriter, reloads the text as an XmlDocument and strips
 * the declaration and xsd/xsi namespaces. ReadFile and WriteFile turn any exception into a default
 * config or a false result.
 */
namespace PseudoPad {
	using System;
	using System.IO;
	using System.Xml;
	using System.Xml.Serialization;

	/// <remarks/>
	public class AppWindowConfigSerializer {
	
		private XmlSerializer s = null;
		private Type type = null;
	
		/// <remarks/>
		public AppWindowConfigSerializer() {
			type = typeof(AppWindowConfig);
			// Made once here and reused by every Serialize and Deserialize call on this instance.
			s = new XmlSerializer(type);
		}

		/// <remarks/>
		public AppWindowConfig Deserialize(string xml) {
			TextReader r = new StringReader(xml);
			return Deserialize(r);
		}
	
		/// <remarks/>
		public AppWindowConfig Deserialize(XmlDocument doc) {
			TextReader reader = new StringReader(doc.OuterXml);
			return Deserialize(reader);
		}
	
		/// <remarks/>
		public AppWindowConfig Deserialize(TextReader reader) {
			// Closes the reader it was given, so callers must not use it afterwards; malformed XML
			// makes the serializer throw.
			AppWindowConfig o = (AppWindowConfig) s.Deserialize(reader);
			reader.Close();
			return o;
		}
	
		/// <remarks/>
		public XmlDocument Serialize(AppWindowConfig appwindowconfig) {
			string xml = StringSerialize(appwindowconfig);
			XmlDocument output = new XmlDocument();
			// Keeps the serializer's indentation text nodes, so OuterXml still carries its line
			// breaks when written to file.
			output.PreserveWhitespace = true;
			output.LoadXml(xml);
			output = Clean(output);
			return output;
		}
		
		private string StringSerialize(AppWindowConfig appwindowconfig) {
			TextWriter writer = WriterSerialize(appwindowconfig);
			string output = writer.ToString();
			writer.Close();
			return output;
		}
			
		private TextWriter WriterSerialize(AppWindowConfig appwindowconfig) {
			TextWriter writer = new StringWriter();
			s.Serialize(writer,appwindowconfig);
			writer.Flush();
			return writer;
		}
	
		/// <summary>
		/// Removes the document's first child, which in this serializer output is the XML
		/// declaration. Takes the first element node as root and drops its xmlns:xsd and xmlns:xsi
		/// attributes, leaving a bare AppWindowConfig element.
		/// </summary>
		private XmlDocument Clean(XmlDocument doc) {
			// remove instruction
			doc.RemoveChild(doc.FirstChild);			
			
			// set root
			XmlNode root = doc.FirstChild;
			foreach(XmlNode node in doc.ChildNodes) {
				if(node.NodeType == XmlNodeType.Element) {
					root = node;
					break;
				}
			}
			
			if(root.Attributes != null) {
				XmlAttribute attrib = null;
				
				// remove xmlns namespaces
				attrib = null;				
				attrib = root.Attributes["xmlns:xsd"];
				if(attrib != null) {
					root.Attributes.Remove(attrib);
				}
				attrib = root.Attributes["xmlns:xsi"];
				if(attrib != null) {
					root.Attributes.Remove(attrib);
				}
			}
			
			// done
			return doc;
		}
	
		/// <remarks/>
		public static AppWindowConfig ReadFile(string file) {
			AppWindowConfigSerializer _xmla = new AppWindowConfigSerializer();
			
			try {
				string xml = string.Empty;
				using(StreamReader r = new StreamReader(file)) {
					xml = r.ReadToEnd();
					r.Close();
				}			
				return _xmla.Deserialize(xml);
			} catch(Exception) {
			}
			
			// Reached when the file is missing, unreadable or not valid config XML; callers get
			// constructor defaults and cannot tell this from a real file.
			return new AppWindowConfig();
		}
		
		/// <remarks/>
		public static bool WriteFile(string file, AppWindowConfig config) {
			bool success = false;
			AppWindowConfigSerializer _xmla = new AppWindowConfigSerializer();
			
			try {
				string xml = _xmla.Serialize(config).OuterXml;
				using(StreamWriter w = new StreamWriter(file, false)) {
					w.Write(xml);
					w.Flush();
					w.Close();
				}			
				success = true;
			} catch(Exception) {
			}
			
			return success;
		}
	}
}
