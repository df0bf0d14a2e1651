using System;
using System.IO;

using System.Xml.Serialization;
using System.Xml;

namespace DralaLin.Code.Serialization{
/// <include file='Serialization.Doc.xml' path='DralaLin/ObjectSerializer/Class/*'/>
	public class ObjectSerializer {
		private XmlSerializer	s	=	null;
		private Type			type=	null;

/// <include file='Serialization.Doc.xml' path='DralaLin/ObjectSerializer/Constructor/*'/>
		public ObjectSerializer( Type type) {
			// The type fixes the expected root element; XML for any other type fails to
			// deserialize.
			this.type	=	type;
			s		=	new XmlSerializer(this.type);
		}
	
		// Convert from Xml to Object

/// <include file='Serialization.Doc.xml' path='DralaLin/ObjectSerializer/Deserialize/*'/>
		public object Deserialize( string xml) {
			TextReader reader	=	new StringReader( xml);
			return Deserialize( reader);
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/ObjectSerializer/Deserialize/*'/>
		public object Deserialize( XmlDocument doc) {
			TextReader reader	= new StringReader( doc.OuterXml);
			return Deserialize( reader);
		}
/// <include file='Serialization.Doc.xml' path='DralaLin/ObjectSerializer/Deserialize/*'/>
		public object Deserialize( TextReader reader) {
			// The reader is closed even when the caller passed it in; if deserializing throws, it
			// is left open.
			object c	=	s.Deserialize(reader);
			reader.Close();
			return c	;
		}

		
		// Convert from Object to Xml

/// <include file='Serialization.Doc.xml' path='DralaLin/ObjectSerializer/Serialize/*'/>
		public XmlDocument Serialize( object obj) {
			string xml			=	StringSerialize(obj);

			XmlDocument doc		=	new XmlDocument();
			// Whitespace is kept so that the text written back matches the serializer's own
			// layout.
			doc.PreserveWhitespace = true;
			doc.LoadXml(xml);
			// Clean drops the leading XML declaration and strips the xsd and xsi namespace
			// declarations from the root.
			doc					=	Clean(doc);
			// Reloading from the trimmed outer XML removes whitespace left in front of the root
			// once the declaration is gone.
			doc.LoadXml(doc.OuterXml.Trim());
			return doc;
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/ObjectSerializer/Serialize/*'/>
		private string StringSerialize( object obj) {
			TextWriter writer		=	WriterSerialize(obj);
			string xmlstring		=	writer.ToString();
			writer.Close();
			// Trim strips leading whitespace so the declaration is the document's first child when
			// it is loaded.
			return xmlstring.Trim();
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/ObjectSerializer/Serialize/*'/>
		private TextWriter WriterSerialize( object obj) {
			TextWriter thewriter		=	new StringWriter();
			s.Serialize(thewriter, obj);
			thewriter.Flush();
			return thewriter;
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/ObjectSerializer/RemoveHeader/*'/>
		private XmlDocument Clean( XmlDocument doc) {
			// ? Remove document header.
			doc.RemoveChild(doc.FirstChild);

			// Remove any attributes added during the serialization before returning.
			XmlNode first	=	doc.FirstChild;
			// The root is the first element child; comments or whitespace before it are skipped.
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
				if (rm_attr != null) {first.Attributes.Remove(rm_attr);}

				// Remove xsi 
				rm_attr	=	first.Attributes["xmlns:xsi"];
				if (rm_attr != null) {first.Attributes.Remove(rm_attr);}
			}

			return doc;
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/ObjectSerializer/ReadFile/*'/>
		public static object ReadFile( string file, Type type) {
			ObjectSerializer cs	=	new ObjectSerializer(type);
			
			try {
				string xml			=	string.Empty;
				using (StreamReader r = new StreamReader(file)) {
					xml = r.ReadToEnd();
					r.Close();
				}
				// Any failure, including XML for a type other than the one given, is swallowed
				// here.
				return cs.Deserialize(xml);
			} catch {}
			
			// On failure a new instance is returned: a Package when the requested type accepts one,
			// otherwise a new object of the requested type.
			if (type.IsAssignableFrom(typeof(Package))) {return new Package();}
			return Activator.CreateInstance(type, true);

		}

/// <include file='Serialization.Doc.xml' path='DralaLin/ObjectSerializer/WriteFile/*'/>
		public static bool WriteFile( string file, object obj) {
			bool success		=	false;
			// The serializer is built from the object's runtime type, so a null obj throws here,
			// outside the try, rather than returning false.
			ObjectSerializer cs	=	new ObjectSerializer(obj.GetType());

			try {
				string xml		=	cs.Serialize(obj).OuterXml;
				// An existing file is overwritten, and the text is written without an XML
				// declaration.
				using (StreamWriter w = new StreamWriter(file, false)) {
					w.Write(xml);
					w.Flush();
					w.Close();
				}
				success	=	true;
			} catch {}

			return success;

		}




	}
}
