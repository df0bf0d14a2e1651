/*
 * Reads and writes Method objects as XML through a single XmlSerializer that the constructor
 * creates and every call on the instance shares. The string and XmlDocument overloads of
 * Deserialize both hand a StringReader to the TextReader overload, which closes it when done.
 * Serialize turns the object into text, loads it into a whitespace-preserving XmlDocument, has
 * Clean remove the XML declaration and the xsd and xsi namespace declarations on the root element,
 * then reloads the trimmed text. ReadFile and WriteFile are static wrappers that catch every
 * exception, returning a new Method or false.
 */
using System;
using System.IO;

using System.Xml.Serialization;
using System.Xml;

namespace DralaLin.Code.Serialization{
/// <include file='Serialization.Doc.xml' path='DralaLin/MethodSerializer/Class/*'/>
	public class MethodSerializer {
		/// <summary>
		/// Built once per instance so repeated calls reuse the same serializer.
		/// </summary>
		private XmlSerializer	s	=	null;
		private Type			type=	null;

/// <include file='Serialization.Doc.xml' path='DralaLin/MethodSerializer/Constructor/*'/>
		public MethodSerializer() {
			type	=	typeof(Method);
			s		=	new XmlSerializer(type);
		}
	
		// Convert from Xml to Object

/// <include file='Serialization.Doc.xml' path='DralaLin/MethodSerializer/Deserialize/*'/>
		public Method Deserialize( string xml) {
			TextReader reader	=	new StringReader( xml);
			return Deserialize( reader);
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/MethodSerializer/Deserialize/*'/>
		public Method Deserialize( XmlDocument doc) {
			// OuterXml reproduces the document as text, which the TextReader overload then parses
			// again.
			TextReader reader	= new StringReader( doc.OuterXml);
			return Deserialize( reader);
		}
/// <include file='Serialization.Doc.xml' path='DralaLin/MethodSerializer/Deserialize/*'/>
		public Method Deserialize( TextReader reader) {
			Method c	=	(Method) s.Deserialize(reader);
			// This closes the reader the caller supplied; a reader cannot be reused after this
			// call.
			reader.Close();
			return c	;
		}

		
		// Convert from Object to Xml

/// <include file='Serialization.Doc.xml' path='DralaLin/MethodSerializer/Serialize/*'/>
		public XmlDocument Serialize( Method ns) {
			string xml			=	StringSerialize(ns);

			XmlDocument doc		=	new XmlDocument();
			// Preserving whitespace keeps the serializer's indentation, including any whitespace
			// node left at document level once the declaration is removed.
			doc.PreserveWhitespace = true;
			doc.LoadXml(xml);
			doc					=	Clean(doc);
			// The reload with trimmed text removes whitespace that remained around the root after
			// Clean ran.
			doc.LoadXml(doc.OuterXml.Trim());
			return doc;
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/MethodSerializer/Serialize/*'/>
		private string StringSerialize( Method ns) {
			TextWriter writer		=	WriterSerialize(ns);
			string xmlstring		=	writer.ToString();
			writer.Close();
			// Trim removes leading whitespace, which is not allowed before an XML declaration and
			// would make LoadXml fail.
			return xmlstring.Trim();
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/MethodSerializer/Serialize/*'/>
		private TextWriter WriterSerialize( Method ns) {
			TextWriter thewriter		=	new StringWriter();
			s.Serialize(thewriter, ns);
			thewriter.Flush();
			return thewriter;
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/MethodSerializer/RemoveHeader/*'/>
		private XmlDocument Clean( XmlDocument doc) {
			// ? Remove document header.
			doc.RemoveChild(doc.FirstChild);

			// Remove any attributes added during the serialization before returning.
			XmlNode first	=	doc.FirstChild;
			// The first element found is the root; whitespace nodes that come before it are
			// skipped.
			foreach (XmlNode node in doc.ChildNodes) {
				if (node.NodeType == XmlNodeType.Element) {
					first = node;
					break;
				}
			}
			if (first.Attributes != null) {
				XmlAttribute rm_attr = null;
				// Remove xsd 
				rm_attr	=	first.Attributes["xmlns:xsd"];
				// Only the xmlns:xsd declaration is removed; a missing attribute yields null and
				// is left alone.
				if (rm_attr != null) {first.Attributes.Remove(rm_attr);}

				// Remove xsi 
				rm_attr	=	first.Attributes["xmlns:xsi"];
				if (rm_attr != null) {first.Attributes.Remove(rm_attr);}
			}

			return doc;
		}


/// <include file='Serialization.Doc.xml' path='DralaLin/MethodSerializer/ReadFile/*'/>
		public static Method ReadFile( string file) {
			MethodSerializer cs	=	new MethodSerializer();
			
			try {
				string xml			=	string.Empty;
				using (StreamReader r = new StreamReader(file)) {
					xml = r.ReadToEnd();
					r.Close();
				}
				// Malformed XML or a root that does not match Method throws here and falls through
				// to the default below.
				return cs.Deserialize(xml);
			} catch {}
			
			// A fresh Method stands for every failure, so an empty result does not prove the file
			// was empty.
			return new Method();

		}

/// <include file='Serialization.Doc.xml' path='DralaLin/MethodSerializer/WriteFile/*'/>
		public static bool WriteFile( string file, Method config) {
			bool success		=	false;
			MethodSerializer cs	=	new MethodSerializer();

			try {
				string xml		=	cs.Serialize(config).OuterXml;
				// Existing content is replaced, not appended.
				using (StreamWriter w = new StreamWriter(file, false)) {
					w.Write(xml);
					w.Flush();
					w.Close();
				}
				success	=	true;
			} catch {}

			// True only when serialization and the write both finished without throwing.
			return success;

		}




	}
}
