<?xml version="1.0" encoding="utf-8"?>
<!-- C# XML serializer for the root type, shaped like the library's own serializers
     (InterfaceSerializer.cs). Input: <XmlSerializer rootobject privatename namespace> with an
     optional DefaultNamespace and XmlNamespaces/XmlNamespace (prefix, namespace). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
<xsl:output method="text"/>

<xsl:template match="/XmlSerializer">
<xsl:variable name="r" select="@rootobject"/>
<xsl:variable name="v" select="@privatename"/>using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace <xsl:value-of select="@namespace"/> {
	/// &lt;summary&gt;
	/// Reads and writes <xsl:value-of select="$r"/> objects as XML.
	/// &lt;/summary&gt;
	public class <xsl:value-of select="$r"/>Serializer {
		private XmlSerializer s = null;
		private XmlSerializerNamespaces nss = new XmlSerializerNamespaces();

		public <xsl:value-of select="$r"/>Serializer() {
			s = new XmlSerializer(typeof(<xsl:value-of select="$r"/>)<xsl:if test="DefaultNamespace">, "<xsl:value-of select="DefaultNamespace"/>"</xsl:if>);
			// The namespaces written, which also keeps out the xsd and xsi declarations.
			nss.Add("", "<xsl:value-of select="DefaultNamespace"/>");
<xsl:for-each select="XmlNamespaces/XmlNamespace">			nss.Add("<xsl:value-of select="@prefix"/>", "<xsl:value-of select="@namespace"/>");
</xsl:for-each>		}

		public <xsl:value-of select="$r"/> Deserialize(string xml) {
			return Deserialize(new StringReader(xml));
		}

		public <xsl:value-of select="$r"/> Deserialize(XmlDocument doc) {
			return Deserialize(new StringReader(doc.OuterXml));
		}

		public <xsl:value-of select="$r"/> Deserialize(TextReader reader) {
			<xsl:value-of select="$r"/> o = (<xsl:value-of select="$r"/>)s.Deserialize(reader);
			reader.Close();
			return o;
		}

		public XmlDocument Serialize(<xsl:value-of select="$r"/><xsl:text> </xsl:text><xsl:value-of select="$v"/>) {
			StringWriter writer = new StringWriter();
			s.Serialize(writer, <xsl:value-of select="$v"/>, nss);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(writer.ToString());
			// The XML declaration is dropped.
			if (doc.FirstChild is XmlDeclaration) doc.RemoveChild(doc.FirstChild);
			return doc;
		}

		public static <xsl:value-of select="$r"/> ReadFile(string file) {
			try {
				return new <xsl:value-of select="$r"/>Serializer().Deserialize(new StreamReader(file));
			} catch {}
			return new <xsl:value-of select="$r"/>();
		}

		public static bool WriteFile(string file, <xsl:value-of select="$r"/><xsl:text> </xsl:text><xsl:value-of select="$v"/>) {
			try {
				string xml = new <xsl:value-of select="$r"/>Serializer().Serialize(<xsl:value-of select="$v"/>).OuterXml;
				using (StreamWriter w = new StreamWriter(file, false)) {
					w.Write(xml);
				}
				return true;
			} catch {}
			return false;
		}
	}
}
</xsl:template>

</xsl:stylesheet>
