/*
 * Moves Package objects between object form, XML text, XmlDocument and files, through one
 * XmlSerializer that the constructor creates and all instance calls reuse. Every Deserialize
 * overload ends in the TextReader one, which builds the Package and closes the reader. Serialize
 * writes the Package into a StringWriter, parses the trimmed text with whitespace preserved, lets
 * Clean drop the declaration and the xsd and xsi namespace declarations from the root, then
 * reparses the trimmed document. ReadFile and WriteFile are static wrappers that swallow every
 * exception and report failure as a new Package or as false.
 */
using System;
using System.IO;

using System.Xml.Serialization;
using System.Xml;

namespace DralaLin.Code.Serialization{
/// <include file='Serialization.Doc.xml' path='DralaLin/PackageSerializer/Class/*'/>
	public class PackageSerializer {
		/// <summary>
		/// Reused by every Deserialize and Serialize call on this instance; it is built once in the
		/// constructor.
		/// </summary>
		private XmlSerializer	s	=	null;
		/// <summary>
		/// Holds typeof(Package), the root type this serializer reads and writes.
		/// </summary>
		private Type			type=	null;

/// <include file='Serialization.Doc.xml' path='DralaLin/PackageSerializer/Constructor/*'/>
		public PackageSerializer() {
			type	=	typeof(Package);
			s		=	new XmlSerializer(type);
		}
	
		// Convert from Xml to Object

/// <include file='Serialization.Doc.xml' path='DralaLin/PackageSerializer/Deserialize/*'/>
		public Package Deserialize( string xml) {
			TextReader reader	=	new StringReader( xml);
			return Deserialize( reader);
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/PackageSerializer/Deserialize/*'/>
		public Package Deserialize( XmlDocument doc) {
			// The document is handed over as OuterXml text, so the serializer parses it again.
			TextReader reader	= new StringReader( doc.OuterXml);
			return Deserialize( reader);
		}
/// <include file='Serialization.Doc.xml' path='DralaLin/PackageSerializer/Deserialize/*'/>
		public Package Deserialize( TextReader reader) {
			Package c	=	(Package) s.Deserialize(reader);
			// The reader is closed here whoever supplied it, so a caller's reader is unusable
			// afterwards.
			reader.Close();
			return c	;
		}

		
		// Convert from Object to Xml

/// <include file='Serialization.Doc.xml' path='DralaLin/PackageSerializer/Serialize/*'/>
		public XmlDocument Serialize( Package package) {
			string xml			=	StringSerialize(package);

			XmlDocument doc		=	new XmlDocument();
			// Whitespace is kept, so once the declaration is gone the first child may be a
			// whitespace node rather than the root.
			doc.PreserveWhitespace = true;
			doc.LoadXml(xml);
			doc					=	Clean(doc);
			// Reparsing the trimmed OuterXml removes the whitespace that remained at the
			// document's ends.
			doc.LoadXml(doc.OuterXml.Trim());
			return doc;
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/PackageSerializer/Serialize/*'/>
		private string StringSerialize( Package package) {
			TextWriter writer		=	WriterSerialize(package);
			string xmlstring		=	writer.ToString();
			writer.Close();
			// LoadXml fails if anything, even whitespace, precedes the XML declaration, so leading
			// whitespace is trimmed.
			return xmlstring.Trim();
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/PackageSerializer/Serialize/*'/>
		private TextWriter WriterSerialize( Package package) {
			TextWriter thewriter		=	new StringWriter();
			s.Serialize(thewriter, package);
			thewriter.Flush();
			return thewriter;
		}

/// <include file='Serialization.Doc.xml' path='DralaLin/PackageSerializer/RemoveHeader/*'/>
		private XmlDocument Clean( XmlDocument doc) {
			// ? Remove document header.
			doc.RemoveChild(doc.FirstChild);

			// Remove any attributes added during the serialization before returning.
			XmlNode first	=	doc.FirstChild;
			// Searches for the first element node, the root, instead of assuming FirstChild is it.
			foreach (XmlNode node in doc.ChildNodes) {
				if (node.NodeType == XmlNodeType.Element) {
					first = node;
					break;
				}
			}
			// Attributes is null on non-element nodes, which first still is when no element was
			// found.
			if (first.Attributes != null) {
				XmlAttribute rm_attr = null;
				// Remove xsd 
				rm_attr	=	first.Attributes["xmlns:xsd"];
				// Only the xmlns:xsd declaration is removed, and only when it exists.
				if (rm_attr != null) {first.Attributes.Remove(rm_attr);}

				// Remove xsi 
				rm_attr	=	first.Attributes["xmlns:xsi"];
				if (rm_attr != null) {first.Attributes.Remove(rm_attr);}
			}

			return doc;
		}


/// <include file='Serialization.Doc.xml' path='DralaLin/PackageSerializer/ReadFile/*'/>
		public static Package ReadFile( string file) {
			PackageSerializer cs	=	new PackageSerializer();
			
			try {
				string xml			=	string.Empty;
				using (StreamReader r = new StreamReader(file)) {
					xml = r.ReadToEnd();
					r.Close();
				}
				// A missing file, unreadable text or XML that does not fit Package throws and is
				// silently caught.
				return cs.Deserialize(xml);
			} catch {}
			
			// Every failure yields a new Package, so an empty result cannot be told apart from a
			// failed read.
			return new Package();

		}

/// <include file='Serialization.Doc.xml' path='DralaLin/PackageSerializer/WriteFile/*'/>
		public static bool WriteFile( string file, Package config) {
			bool success		=	false;
			PackageSerializer cs	=	new PackageSerializer();

			try {
				string xml		=	cs.Serialize(config).OuterXml;
				// Passing false overwrites an existing file rather than appending.
				using (StreamWriter w = new StreamWriter(file, false)) {
					w.Write(xml);
					w.Flush();
					w.Close();
				}
				success	=	true;
			} catch {}

			// False means something threw before the write completed; the exception itself is
			// discarded.
			return success;

		}




	}
}
