<?xml version="1.0" encoding="utf-8"?>
<!-- Java typed collection: from a package's code-model XML (PackageSerializer), each
     TypedCollection as a class over a java.util.ArrayList, after its package line. The class
     ends with "} " and a line end: the three characters the renderers cut from its end when
     they embed it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
<xsl:output method="text"/>

<xsl:template match="/">
<xsl:apply-templates select="Package/Namespaces/Namespace/Collections/TypedCollection"/>
</xsl:template>

<xsl:template match="TypedCollection">
<xsl:variable name="n" select="@name"/>
<xsl:variable name="t" select="@type"/>package <xsl:value-of select="../../@name"/>;

<xsl:choose>
<xsl:when test="Comments/Comment">/**
<xsl:for-each select="Comments/Comment"> * <xsl:value-of select="."/><xsl:text>
</xsl:text></xsl:for-each> */
</xsl:when>
<xsl:otherwise>/**
 * A collection that stores <xsl:value-of select="$t"/> objects.
 */
</xsl:otherwise>
</xsl:choose>
<xsl:if test="contains(@visibilitymodifiers, 'Public')">public </xsl:if>class <xsl:value-of select="$n"/> {
	private java.util.ArrayList list = new java.util.ArrayList();

	public <xsl:value-of select="$n"/>() {
	}

	public <xsl:value-of select="$n"/>(<xsl:value-of select="$n"/> value) {
		this.addAll(value);
	}

	public <xsl:value-of select="$n"/>(<xsl:value-of select="$t"/>[] value) {
		this.addAll(value);
	}

	public <xsl:value-of select="$t"/> get(int index) {
		return (<xsl:value-of select="$t"/>)list.get(index);
	}

	public void set(int index, <xsl:value-of select="$t"/> value) {
		list.set(index, value);
	}

	public int add(<xsl:value-of select="$t"/> value) {
		list.add(value);
		return list.size() - 1;
	}

	public void addAll(<xsl:value-of select="$t"/>[] value) {
		for (int i = 0; i &lt; value.length; i++) {
			this.add(value[i]);
		}
	}

	public void addAll(<xsl:value-of select="$n"/> value) {
		for (int i = 0; i &lt; value.size(); i++) {
			this.add(value.get(i));
		}
	}

	public boolean contains(<xsl:value-of select="$t"/> value) {
		return list.contains(value);
	}

	public int indexOf(<xsl:value-of select="$t"/> value) {
		return list.indexOf(value);
	}

	public void insert(int index, <xsl:value-of select="$t"/> value) {
		list.add(index, value);
	}

	public void remove(<xsl:value-of select="$t"/> value) {
		list.remove(value);
	}

	public int size() {
		return list.size();
	}

	public java.util.Iterator iterator() {
		return list.iterator();
	}
} 
</xsl:template>

</xsl:stylesheet>
