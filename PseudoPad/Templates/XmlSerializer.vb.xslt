<?xml version="1.0" encoding="utf-8"?>
<!-- VB.NET XML serializer for the root type, shaped like the library's own serializers
     (InterfaceSerializer.cs). Input: <XmlSerializer rootobject privatename namespace> with an
     optional DefaultNamespace and XmlNamespaces/XmlNamespace (prefix, namespace). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
<xsl:output method="text"/>

<xsl:template match="/XmlSerializer">
<xsl:variable name="r" select="@rootobject"/>Imports System
Imports System.IO
Imports System.Xml
Imports System.Xml.Serialization

Namespace <xsl:value-of select="@namespace"/>
	''' &lt;summary&gt;
	''' Reads and writes <xsl:value-of select="$r"/> objects as XML.
	''' &lt;/summary&gt;
	Public Class <xsl:value-of select="$r"/>Serializer
		Private s As XmlSerializer
		Private nss As New XmlSerializerNamespaces()

		Public Sub New()
			s = New XmlSerializer(GetType(<xsl:value-of select="$r"/>)<xsl:if test="DefaultNamespace">, "<xsl:value-of select="DefaultNamespace"/>"</xsl:if>)
			' The namespaces written, which also keeps out the xsd and xsi declarations.
			nss.Add("", "<xsl:value-of select="DefaultNamespace"/>")
<xsl:for-each select="XmlNamespaces/XmlNamespace">			nss.Add("<xsl:value-of select="@prefix"/>", "<xsl:value-of select="@namespace"/>")
</xsl:for-each>		End Sub

		Public Function Deserialize(ByVal xml As String) As <xsl:value-of select="$r"/>
			Return Deserialize(New StringReader(xml))
		End Function

		Public Function Deserialize(ByVal doc As XmlDocument) As <xsl:value-of select="$r"/>
			Return Deserialize(New StringReader(doc.OuterXml))
		End Function

		Public Function Deserialize(ByVal reader As TextReader) As <xsl:value-of select="$r"/>
			Dim o As <xsl:value-of select="$r"/> = CType(s.Deserialize(reader), <xsl:value-of select="$r"/>)
			reader.Close()
			Return o
		End Function

		Public Function Serialize(ByVal value As <xsl:value-of select="$r"/>) As XmlDocument
			Dim writer As New StringWriter()
			s.Serialize(writer, value, nss)
			Dim doc As New XmlDocument()
			doc.LoadXml(writer.ToString())
			' The XML declaration is dropped.
			If TypeOf doc.FirstChild Is XmlDeclaration Then doc.RemoveChild(doc.FirstChild)
			Return doc
		End Function

		Public Shared Function ReadFile(ByVal file As String) As <xsl:value-of select="$r"/>
			Try
				Return New <xsl:value-of select="$r"/>Serializer().Deserialize(New StreamReader(file))
			Catch
			End Try
			Return New <xsl:value-of select="$r"/>()
		End Function

		Public Shared Function WriteFile(ByVal file As String, ByVal value As <xsl:value-of select="$r"/>) As Boolean
			Try
				Dim xml As String = New <xsl:value-of select="$r"/>Serializer().Serialize(value).OuterXml
				Dim w As New StreamWriter(file, False)
				w.Write(xml)
				w.Close()
				Return True
			Catch
			End Try
			Return False
		End Function
	End Class
End Namespace
</xsl:template>

</xsl:stylesheet>
