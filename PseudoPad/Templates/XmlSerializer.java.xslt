<?xml version="1.0" encoding="utf-8"?>
<!-- Java XML serializer for the root type through JAXB, shaped like the library's own
     serializers (InterfaceSerializer.cs). Input: <XmlSerializer rootobject privatename namespace>;
     JAXB takes the XML namespaces from the classes' annotations. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
<xsl:output method="text"/>

<xsl:template match="/XmlSerializer">
<xsl:variable name="r" select="@rootobject"/>
<xsl:variable name="v" select="@privatename"/>package <xsl:value-of select="@namespace"/>;

import java.io.*;
import javax.xml.bind.*;

/**
 * Reads and writes <xsl:value-of select="$r"/> objects as XML.
 */
public class <xsl:value-of select="$r"/>Serializer {
	private JAXBContext context;

	public <xsl:value-of select="$r"/>Serializer() throws JAXBException {
		context = JAXBContext.newInstance(<xsl:value-of select="$r"/>.class);
	}

	public <xsl:value-of select="$r"/> deserialize(String xml) throws JAXBException {
		return deserialize(new StringReader(xml));
	}

	public <xsl:value-of select="$r"/> deserialize(Reader reader) throws JAXBException {
		return (<xsl:value-of select="$r"/>)context.createUnmarshaller().unmarshal(reader);
	}

	public String serialize(<xsl:value-of select="$r"/><xsl:text> </xsl:text><xsl:value-of select="$v"/>) throws JAXBException {
		StringWriter writer = new StringWriter();
		Marshaller m = context.createMarshaller();
		// No XML declaration.
		m.setProperty(Marshaller.JAXB_FRAGMENT, Boolean.TRUE);
		m.marshal(<xsl:value-of select="$v"/>, writer);
		return writer.toString();
	}

	public static <xsl:value-of select="$r"/> readFile(String file) {
		try {
			return new <xsl:value-of select="$r"/>Serializer().deserialize(new FileReader(file));
		} catch (Exception e) {
			return new <xsl:value-of select="$r"/>();
		}
	}

	public static boolean writeFile(String file, <xsl:value-of select="$r"/><xsl:text> </xsl:text><xsl:value-of select="$v"/>) {
		try {
			Writer w = new FileWriter(file);
			w.write(new <xsl:value-of select="$r"/>Serializer().serialize(<xsl:value-of select="$v"/>));
			w.close();
			return true;
		} catch (Exception e) {
			return false;
		}
	}
}
</xsl:template>

</xsl:stylesheet>
