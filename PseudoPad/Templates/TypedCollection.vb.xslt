<?xml version="1.0" encoding="utf-8"?>
<!-- VB.NET typed collection: from a package's code-model XML (PackageSerializer), each
     TypedCollection as a CollectionBase class inside its Namespace block; fully qualified names,
     so the block can follow the renderer's own namespace in one file. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
<xsl:output method="text"/>

<xsl:template match="/">
<xsl:apply-templates select="Package/Namespaces/Namespace[Collections/TypedCollection]"/>
</xsl:template>

<xsl:template match="Namespace">Namespace <xsl:value-of select="@name"/>
<xsl:text>
</xsl:text>
<xsl:apply-templates select="Collections/TypedCollection"/>End Namespace
</xsl:template>

<xsl:template match="TypedCollection">
<xsl:variable name="n" select="@name"/>
<xsl:variable name="t" select="@type"/>
<xsl:choose>
<xsl:when test="Comments/Comment"><xsl:for-each select="Comments/Comment">	''' <xsl:value-of select="."/><xsl:text>
</xsl:text></xsl:for-each></xsl:when>
<xsl:otherwise>	''' &lt;summary&gt;
	''' A collection that stores <xsl:value-of select="$t"/> objects.
	''' &lt;/summary&gt;
</xsl:otherwise>
</xsl:choose>
<xsl:for-each select="Attributes/Attribute">	&lt;<xsl:value-of select="."/>&gt; _
</xsl:for-each>	&lt;System.Serializable()&gt; _
	<xsl:choose><xsl:when test="contains(@visibilitymodifiers, 'Public')">Public</xsl:when><xsl:otherwise>Friend</xsl:otherwise></xsl:choose> Class <xsl:value-of select="$n"/>
		Inherits System.Collections.CollectionBase

		Public Sub New()
		End Sub

		Public Sub New(ByVal value As <xsl:value-of select="$n"/>)
			Me.AddRange(value)
		End Sub

		Public Sub New(ByVal value() As <xsl:value-of select="$t"/>)
			Me.AddRange(value)
		End Sub

		Default Public Property Item(ByVal index As Integer) As <xsl:value-of select="$t"/>
			Get
				Return CType(List(index), <xsl:value-of select="$t"/>)
			End Get
			Set(ByVal value As <xsl:value-of select="$t"/>)
				List(index) = value
			End Set
		End Property

		Public Function Add(ByVal value As <xsl:value-of select="$t"/>) As Integer
			Return List.Add(value)
		End Function

		Public Sub AddRange(ByVal value() As <xsl:value-of select="$t"/>)
			For i As Integer = 0 To value.Length - 1
				Me.Add(value(i))
			Next
		End Sub

		Public Sub AddRange(ByVal value As <xsl:value-of select="$n"/>)
			For i As Integer = 0 To value.Count - 1
				Me.Add(value(i))
			Next
		End Sub

		Public Function Contains(ByVal value As <xsl:value-of select="$t"/>) As Boolean
			Return List.Contains(value)
		End Function

		Public Sub CopyTo(ByVal array() As <xsl:value-of select="$t"/>, ByVal index As Integer)
			List.CopyTo(array, index)
		End Sub

		Public Function IndexOf(ByVal value As <xsl:value-of select="$t"/>) As Integer
			Return List.IndexOf(value)
		End Function

		Public Sub Insert(ByVal index As Integer, ByVal value As <xsl:value-of select="$t"/>)
			List.Insert(index, value)
		End Sub

		Public Sub Remove(ByVal value As <xsl:value-of select="$t"/>)
			List.Remove(value)
		End Sub
	End Class
</xsl:template>

</xsl:stylesheet>
