// Stand-in for the maker's DralaLin.Text library (not available): turns plain text into XML for
// Tools > XMLize Text (MenuHandlers.cs).
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace DralaLin.Text {
	/// <summary>
	/// Wraps text in a &lt;text&gt; root with one &lt;line&gt; element per line, its characters
	/// escaped, so that any text becomes well-formed XML.
	/// </summary>
	public class TextXmlizer {
		private string xml;

		public TextXmlizer(string text) {
			if (text == null) {text = string.Empty;}
			string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			settings.Indent = true;
			settings.IndentChars = "\t";
			StringWriter sw = new StringWriter();
			using (XmlWriter w = XmlWriter.Create(sw, settings)) {
				w.WriteStartElement("text");
				foreach (string line in lines) {
					w.WriteElementString("line", line);
				}
				w.WriteEndElement();
			}
			xml = sw.ToString();
		}

		/// <summary>
		/// The XML made from the text.
		/// </summary>
		public string Xml {
			get {return xml;}
		}
	}
}
