/*
 * Converts Interface objects to and from XML text, XmlDocument instances and files, using one
 * XmlSerializer that the constructor builds and every instance call shares. All Deserialize
 * overloads end in the TextReader overload, which deserializes and then closes the reader.
 * Serialize gets text from WriterSerialize through StringSerialize, parses it into an XmlDocument,
 * lets Clean strip the XML declaration and the xsd and xsi prefix declarations from the root, and
 * reparses the trimmed result. The static ReadFile and WriteFile wrap these in file I/O, catch
 * every exception, and report failure as a new Interface or as false.
 */
using System;
using System.IO;

using System.Xml.Serialization;
using System.Xml;

namespace DralaLin.Code.Serialization{
/// <include file='Serialization.Doc.xml' path='DralaLin/InterfaceSerializer/Class/*'/>
	public class InterfaceSerializer {
		/// <summary>
		/// Created once in the constructor and reused by every Deserialize and Serialize call on
		/// this instance.
		/// </summary>
		private XmlSerializer	s	=	null;
		/// <summary>
		/// The Type handed to XmlSerializer; it is set only in the constructor.
		/// </summary>
		private Type			type=	null;

/// <include file='Serialization.Doc.xml' path='DralaLin/InterfaceSerializer/Constructor/*'/>
		public InterfaceSerializer() {
			type	=	typeof(Interface);
			s		=	new XmlSerializer(type);
		}
	
		// Convert from Xml to Object

/// <include file='Serialization.Doc.xml' path='DralaLin/InterfaceSerializer/Deserialize/*'/>
		public Interface Deserialize( string xml) {
			TextReader reader	=	new StringReader( xml);
			return Deserialize( reader);
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/InterfaceSerializer/Deserialize/*'/>
		public Interface Deserialize( XmlDocument doc) {
			// The document goes back to text through OuterXml and is parsed again by the
			// serializer, rather than being read from the DOM directly.
			TextReader reader	= new StringReader( doc.OuterXml);
			return Deserialize( reader);
		}
/// <include file='Serialization.Doc.xml' path='DralaLin/InterfaceSerializer/Deserialize/*'/>
		public Interface Deserialize( TextReader reader) {
			Interface c	=	(Interface) s.Deserialize(reader);
			// The caller's reader is closed here, so it cannot be reused afterwards; if the XML is
			// malformed, Deserialize throws first and this close is skipped.
			reader.Close();
			return c	;
		}

		
		// Convert from Object to Xml

/// <include file='Serialization.Doc.xml' path='DralaLin/InterfaceSerializer/Serialize/*'/>
		public XmlDocument Serialize( Interface ns) {
			string xml			=	StringSerialize(ns);

			XmlDocument doc		=	new XmlDocument();
			// Whitespace nodes are kept, so a whitespace node can remain before the root once the
			// declaration is gone; Clean and the trimmed reload below handle that.
			doc.PreserveWhitespace = true;
			doc.LoadXml(xml);
			doc					=	Clean(doc);
			// Reloading the trimmed OuterXml drops any whitespace left at either end of the text
			// after the declaration was removed.
			doc.LoadXml(doc.OuterXml.Trim());
			return doc;
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/InterfaceSerializer/Serialize/*'/>
		private string StringSerialize( Interface ns) {
			TextWriter writer		=	WriterSerialize(ns);
			string xmlstring		=	writer.ToString();
			writer.Close();
			// Trimming ensures no whitespace precedes the XML declaration, which LoadXml would
			// otherwise reject.
			return xmlstring.Trim();
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/InterfaceSerializer/Serialize/*'/>
		private TextWriter WriterSerialize( Interface ns) {
			TextWriter thewriter		=	new StringWriter();
			s.Serialize(thewriter, ns);
			thewriter.Flush();
			return thewriter;
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/InterfaceSerializer/RemoveHeader/*'/>
		private XmlDocument Clean( XmlDocument doc) {
			// ? Remove document header.
			doc.RemoveChild(doc.FirstChild);

			// Remove any attributes added during the serialization before returning.
			XmlNode first	=	doc.FirstChild;
			// Because whitespace is preserved, the new first child may not be the root, so the
			// loop takes the first element node instead.
			foreach (XmlNode node in doc.ChildNodes) {
				if (node.NodeType == XmlNodeType.Element) {
					first = node;
					break;
				}
			}
			// Attributes is null for non-element nodes, which first still is if the loop found no
			// element.
			if (first.Attributes != null) {
				XmlAttribute rm_attr = null;
				// Remove xsd 
				rm_attr	=	first.Attributes["xmlns:xsd"];
				if (rm_attr != null) {first.Attributes.Remove(rm_attr);}

				// Remove xsi 
				rm_attr	=	first.Attributes["xmlns:xsi"];
				if (rm_attr != null) {first.Attributes.Remove(rm_attr);}
			}

			return doc;
		}


/// <include file='Serialization.Doc.xml' path='DralaLin/InterfaceSerializer/ReadFile/*'/>
		public static Interface ReadFile( string file) {
			InterfaceSerializer cs	=	new InterfaceSerializer();
			
			try {
				string xml			=	string.Empty;
				using (StreamReader r = new StreamReader(file)) {
					xml = r.ReadToEnd();
					r.Close();
				}
				// Any failure, whether a missing file, unreadable text or XML that does not fit
				// Interface, is swallowed and ends at the return below.
				return cs.Deserialize(xml);
			} catch {}
			
			// Callers cannot tell a failed read from a file that held an empty Interface.
			return new Interface();

		}

/// <include file='Serialization.Doc.xml' path='DralaLin/InterfaceSerializer/WriteFile/*'/>
		public static bool WriteFile( string file, Interface config) {
			bool success		=	false;
			InterfaceSerializer cs	=	new InterfaceSerializer();

			try {
				string xml		=	cs.Serialize(config).OuterXml;
				// Passing false overwrites an existing file instead of appending to it.
				using (StreamWriter w = new StreamWriter(file, false)) {
					w.Write(xml);
					w.Flush();
					w.Close();
				}
				// Reached only after the file is fully written; any earlier exception leaves the
				// result false.
				success	=	true;
			} catch {}

			return success;

		}




	}
}
