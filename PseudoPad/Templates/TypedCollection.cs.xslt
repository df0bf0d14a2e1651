<?xml version="1.0" encoding="utf-8"?>
<!-- C# typed collection: from a package's code-model XML (PackageSerializer), each TypedCollection
     as a CollectionBase class like EnumeratorValues.cs, inside a "namespace X {" block that the
     renderers cut away when the class goes into a namespace they have already opened. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
<xsl:output method="text"/>

<xsl:template match="/">
<xsl:apply-templates select="Package/Namespaces/Namespace[Collections/TypedCollection]"/>
</xsl:template>

<xsl:template match="Namespace">namespace <xsl:value-of select="@name"/> {
<xsl:apply-templates select="Collections/TypedCollection"/>}
</xsl:template>

<xsl:template match="TypedCollection">
<xsl:variable name="n" select="@name"/>
<xsl:variable name="t" select="@type"/>
<xsl:choose>
<xsl:when test="Comments/Comment"><xsl:for-each select="Comments/Comment">	/// <xsl:value-of select="."/><xsl:text>
</xsl:text></xsl:for-each></xsl:when>
<xsl:otherwise>	/// &lt;summary&gt;
	/// A collection that stores <xsl:value-of select="$t"/> objects.
	/// &lt;/summary&gt;
</xsl:otherwise>
</xsl:choose>
<xsl:for-each select="Attributes/Attribute">	[<xsl:value-of select="."/>]
</xsl:for-each>	[System.Serializable]
	<xsl:choose><xsl:when test="contains(@visibilitymodifiers, 'Public')">public</xsl:when><xsl:otherwise>internal</xsl:otherwise></xsl:choose> class <xsl:value-of select="$n"/> : System.Collections.CollectionBase {
		public <xsl:value-of select="$n"/>() {}
		public <xsl:value-of select="$n"/>(<xsl:value-of select="$n"/> value) {
			AddRange(value);
		}
		public <xsl:value-of select="$n"/>(<xsl:value-of select="$t"/>[] value) {
			AddRange(value);
		}

		public <xsl:value-of select="$t"/> this[int index] {
			get { return ((<xsl:value-of select="$t"/>)List[index]); }
			set { List[index] = value; }
		}

		public int Add(<xsl:value-of select="$t"/> value) {
			return List.Add(value);
		}
		public void AddRange(<xsl:value-of select="$t"/>[] value) {
			for (int c = 0;c &lt; value.Length;c++) {
				Add(value[c]);
			}
		}
		public void AddRange(<xsl:value-of select="$n"/> value) {
			for (int c = 0;c &lt; value.Count;c++) {
				Add(value[c]);
			}
		}

		public bool Contains(<xsl:value-of select="$t"/> value) {
			return List.Contains(value);
		}

		public void CopyTo(<xsl:value-of select="$t"/>[] array, int index) {
			((System.Collections.ICollection)List).CopyTo(array, index);
		}

		public int IndexOf(<xsl:value-of select="$t"/> value) {
			return List.IndexOf(value);
		}

		public void Insert(int index, <xsl:value-of select="$t"/> value) {
			List.Insert(index, value);
		}

		public void Remove(<xsl:value-of select="$t"/> value) {
			List.Remove(value);
		}
	}
</xsl:template>

</xsl:stylesheet>
