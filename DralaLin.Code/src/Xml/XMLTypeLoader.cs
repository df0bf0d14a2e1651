/*
 * Builds a tree of XmlTypeInfo nodes that describes the shape of an XML document. Each element
 * becomes a node that records its prefix, whether it holds text, its namespace declarations and
 * its attributes, whose types are guessed from their values; child elements are nested under their
 * parent. The public Parse overloads reset the static name list and then recurse from the document
 * element. The string constructor and the XmlDocument setter both call Parse, so XmlTypeInfo
 * follows the loaded document. CleanName turns separated names into capitalized words.
 */
using System;
using System.Xml;
using System.Collections.Specialized;


namespace DralaLin.Code.Xml
{
	public class XmlTypeLoader
	{
		private XmlDocument xmldocument;
		private XmlTypeInfo xmltypeinfo;
		
		public XmlTypeLoader(string xml)
		{
			xmldocument = new XmlDocument();
			// LoadXml throws on malformed XML, so no loader is created from bad input.
			xmldocument.LoadXml(xml);
			xmltypeinfo = Parse(xmldocument);
		}

		public XmlTypeLoader(XmlDocument doc)
		{
			// Goes through the property setter, so the document is parsed here as well.
			this.XmlDocument = doc;
		}

		public XmlDocument XmlDocument
		{
			get
			{
				return xmldocument;
			}
			set
			{
				xmldocument = value;
				xmltypeinfo = Parse(value);
			}
		}
		
		public XmlTypeInfo XmlTypeInfo
		{
			get
			{
				return xmltypeinfo;
			}
			set
			{
				xmltypeinfo = value;
			}
		}
		
		public static XmlTypeInfo Parse(string xml)
		{
			// Ensure names are unique.
			classes = new StringCollection();

			XmlDocument x = new XmlDocument();
			x.LoadXml(xml);
			return Parse(x);
		}
		
		public static XmlTypeInfo Parse(XmlDocument doc)
		{
			// Ensure names are unique.
			classes = new StringCollection();

			return Parse(doc.DocumentElement, null);
		}

		/// <summary>
		/// This list is static, so every loader and every parse shares it; only the public Parse
		/// overloads reset it.
		/// </summary>
		static private StringCollection classes = new StringCollection();
		
		static private XmlTypeInfo Parse(XmlNode node, XmlTypeInfo parent)
		{
			XmlTypeInfo ret = new XmlTypeInfo(node.LocalName);
			if (!node.Prefix.Equals(string.Empty))
			{
				ret.Prefix = node.Prefix;
			}
			ret.Parent = parent;
			classes.Add(ret.ClassName);
			
			// If it has a child node that is text...
			bool hastext = false;
			// Only direct Text children count, so mixed content such as <a>x<b/></a> is marked
			// Text and still gets a child for b.
			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.NodeType == XmlNodeType.Text)
				{
					hastext = true;
					break;
				}
			}
			if (hastext)
			{
				ret.Text = true;
			}
			
			// Collect attributes first.
			if (node.Attributes != null)
			{
				XmlTypeNamespace xmlns;
				XmlTypeAttribute xmlattribute;
				foreach (XmlAttribute atr in node.Attributes)
				{
					// Matches both a default declaration (xmlns="...", LocalName "xmlns") and a
					// prefixed one (xmlns:p="...", LocalName "p").
					if (atr.Prefix.Equals("xmlns") || atr.Name.Equals("xmlns"))
					{
						xmlns = new XmlTypeNamespace();
						xmlns.Name = atr.LocalName;
						xmlns.Space = atr.Value;
						ret.Namespaces.Add(xmlns);
					}
					else
					{
						// The attribute's type is guessed from this single value, for example "42"
						// gives Integer.
						xmlattribute = new XmlTypeAttribute(ret, atr.LocalName, atr.Value);
						if (!atr.Prefix.Equals(string.Empty))
						{
							xmlattribute.Prefix = atr.Prefix;
						}
						ret.Attributes.Add(xmlattribute);
					}
				}
			}
			
			// Add child elements.
			foreach (XmlNode child in node.ChildNodes)
			{
				// If type is node, and has element or attributes recursive on it.
				if (child.NodeType == XmlNodeType.Element && (child.HasChildNodes || (child.Attributes != null && child.Attributes.Count > 0)))
				{
					// A repeated sibling name only flags the first child as Array; the later
					// occurrences are skipped, so their extra attributes or children are never
					// merged in.
					bool dup = false;
					foreach (XmlTypeInfo c in ret.Children)
					{
						if (c.Name.Equals(child.LocalName))
						{
							c.Array = true;
							dup = true;
							break;
						}
					}
					if (dup)
						continue;

					// Elements with text, children or attributes recurse and become full nodes
					// with this node as their parent.
					XmlTypeInfo xti = Parse(child, ret);
					if (xti != null)
					{
						ret.Children.Add(xti);
					}
				}
				else if (child.NodeType == XmlNodeType.Element)
				{
					// Only empty elements with no attributes, such as <b/>, reach here; they
					// become text leaves without recursion.
					bool dup = false;
					foreach (XmlTypeInfo c in ret.Children)
					{
						if (c.Name.Equals(child.LocalName))
						{
							c.Array = true;
							dup = true;
							break;
						}
					}
					if (!dup)
					{
						XmlTypeInfo xti = new XmlTypeInfo(ret, child.LocalName);
						if (!child.Prefix.Equals(string.Empty))
						{
							xti.Prefix = child.Prefix;
						}
						xti.Text = true;
						if (xti != null)
						{
							ret.Children.Add(xti);
						}
					}
				}
			}
			
			return ret;
		}

        public static string CleanName(string name)
        {
            // The name must not be empty, since Substring(0, 1) throws on an empty string. For
            // example, "my_item-name" becomes "My_item-name", then "MyItem-name", then
            // "MyItemName".
            char[] seps = new char[] { '.', '_', '-' };
            bool nooccur = true;
            foreach (char c in seps)
            {
                if (name.IndexOf(c) > -1)
                {
                    nooccur = false;
                    break;
                }
            }

            // Make sure first char is always capped.
            name = name.Substring(0, 1).ToUpper() + name.Substring(1);

            // Remove separators from names.
            if (!nooccur)
            {
                string cname;
                for (int i = 0; i < seps.Length; i++)
            {
                    cname = string.Empty;
                    if (name.IndexOf(seps[i]) > -1)
                    {
                        string[] data = name.Split(seps[i]);
                        foreach (string s in data)
                        {
                            // Empty pieces from adjacent or edge separators are dropped, so "a__b"
                            // becomes "AB".
                            if (s.Length == 0)
                                continue;
                            cname += s.Substring(0, 1).ToUpper();
                            cname += s.Substring(1);
                        }
                        name = cname;
                    }
                }
            }

            return name;
        }        
	}
}
