/*
 * Turns an XML sample, parsed by XmlTypeLoader into a tree of XmlTypeInfo nodes, into a code model
 * of serializable classes and a matching serializer class. The constructors load the tree and
 * gather every node's namespace declarations into nss. Build then runs LoadAll to settle class
 * names and BuildClass to walk the tree depth first, adding one attributed class per distinct
 * element. GetSupportPacks writes a Serializer class as raw C# text from nss and the same tree.
 * XmlSerializerGenerator instead describes its serializer as a small XML document and hands it to
 * the inherited template transform.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using DralaLin.Code.Generation;
using DralaLin.Code.Utilities;

namespace DralaLin.Code.Xml {

	/// <summary>
	/// Provides an interface for building code from xml based loosely on XSD specifications.
	/// </summary>
	public class XmlNsCodeBuilder : ICodeBuilder {
		private XmlTypeInfo root = null;
		/// <summary>
		/// Namespace declarations gathered from every node of the tree, used to resolve prefixes in
		/// generated Namespace= arguments and to emit the serializer's namespace setup.
		/// </summary>
		private XmlTypeNamespaces nss = null;
		private ProgressHandler progress;

		/// <summary>Publishes code progress event.</summary>
		public event ProgressHandler Progress { add { progress += value; } remove { progress -= value; } }
		/// <summary>
		/// Placeholder code namespace; both constructors overwrite it with the package argument.
		/// </summary>
		private string ns = "Generated.From.Xml";
		/// <summary>
		/// Progress total and current position reported by Fire; max is set from the node count in
		/// Build, and now counts BuildClass calls.
		/// </summary>
		private int max = 0;
		private int now = 0;
		/// <summary>
		/// Nodes already processed; LoadAll fills it for naming, Build clears it, and BuildClass
		/// then refills it so FindDuplicate only matches classes already generated.
		/// </summary>
		private XmlTypeInfos all = null;
		/// <summary>
		/// Class names handed out so far by LoadKids, used to spot clashes between distinct nodes.
		/// </summary>
		private StringCollection names = null;

		/// <summary>Default constructor.</summary>
		public XmlNsCodeBuilder(string package, string xml) {
			ns = package;
			// The loader does the XML parsing; this builder only reads the resulting tree from its
			// XmlTypeInfo property.
			XmlTypeLoader loader = new XmlTypeLoader(xml);
			this.root = loader.XmlTypeInfo;
			// Namespaces are collected here, before Build, because both BuildClass and
			// BuildSerializer look prefixes up in nss.
			LoadNamespaces();
		}
		/// <summary>Default constructor.</summary>
		public XmlNsCodeBuilder(string package, XmlDocument doc) {
			ns = package;
			XmlTypeLoader loader = new XmlTypeLoader(doc);
			this.root = loader.XmlTypeInfo;
			LoadNamespaces();
		}
		private void LoadNamespaces() {
			nss = new XmlTypeNamespaces();
			LoadNamespaces(root);
		}
		/// <summary>
		/// Depth-first walk adding each node's declared namespaces to nss, so a prefix declared on
		/// any element can be resolved anywhere in the tree.
		/// </summary>
		private void LoadNamespaces(XmlTypeInfo node) {
			foreach (XmlTypeNamespace xtn in node.Namespaces) {
				nss.Add(xtn);
			}
			foreach (XmlTypeInfo xti in node.Children) {
				LoadNamespaces(xti);
			}
		}
		/// <summary>Represents the xml type root object.</summary>
		public XmlTypeInfo Root { get { return root; } set { root = value; } }
		/// <summary>Represents the xml type package name.</summary>
		public string Namespace { get { return ns; } set { ns = value; } }
		/// <summary>Builds a package.</summary>
		/// <returns>Package instance.</returns>
		public Package Build() {
			Package package = new Package("XmlGen");
			Namespace nsp = new Namespace(ns);
			// System.IO and System.Xml.Serialization are imported for the XmlSerializerNamespaces
			// type and the Xml* attributes placed on the generated classes.
			nsp.Imports.Add("System.IO");
			nsp.Imports.Add("System.Xml.Serialization");
			// LoadAll must come before BuildClass: it renames clashing child class names, and
			// those names are then used for field and property types.
			LoadAll();
			// max is the number of descendant nodes (LoadKids does not add the root), and clearing
			// all afterwards lets BuildClass treat it as the set of classes already emitted.
			max = all.Count;
			all.Clear();
			BuildClass(root, ref nsp);
			// Resetting now to 0 before the final event marks completion for listeners.
			now = 0; Fire("Done.");
			package.Namespaces.Add(nsp);
			return package;
		}
		private void Fire(string message) {
			if (progress != null) { progress(this, new ProgressArgs(max, now, message)); }
		}
		/// <summary>
		/// Builds one class for the node and then recurses into its non-text children, so classes
		/// are added parent first. A node equal to one already built is skipped, which keeps
		/// repeated element shapes to a single class; now is advanced for skipped nodes too so
		/// progress still moves.
		/// </summary>
		private void BuildClass(XmlTypeInfo root, ref Namespace nsp) {
			XmlTypeInfo duplicate = FindDuplicate(root);
			now++;
			if (duplicate != null) {
				Fire("Duplicate " + duplicate.Name + " skipped...");
				return;
			}
			string clazz = root.ClassName;
			string var = VarName(root.Name);
			Class c = new Class(clazz, VisibilityModifiers.Public, nsp);
			// A node without a parent is the document element and gets the XmlRoot attribute. With
			// Name "config" and an empty Prefix the text is XmlRoot("config"); with a prefix, {1}
			// closes the first string and adds ", Namespace=" plus the looked-up URI, giving
			// XmlRoot("config", Namespace="<uri>").
			if (root.Parent == null) {
				c.Comments.Add(string.Format("<summary>Represents an xml root {0} document element.</summary>", root.Name));
				c.Attributes.Add(string.Format("XmlRoot(\"{0}{1}\")", root.Name, root.Prefix.Equals(string.Empty) ? string.Empty : "\", Namespace=\"" + nss.GetSpace(root.Prefix)));
			} else {
				c.Comments.Add(string.Format("<summary>Represents a {0}.{1} node.</summary>", root.Parent.Name, root.Name));
			}

			// The xmlns backing field is only added when this element declares namespaces,
			// matching the xmlns property added further down.
			if (root.Namespaces != null && root.Namespaces.Count > 0) {
				Field xmlns = new Field("attribute_xmlns", "XmlSerializerNamespaces");
				xmlns.VisibilityModifiers = VisibilityModifiers.Private;
				c.Fields.Add(xmlns);
			}
			// Backing fields are named attribute_ or element_ plus the lower-cased cleaned name;
			// these names must stay identical to the PrivateField names set on the properties
			// below.
			foreach (XmlTypeAttribute xta in root.Attributes) {
				Field f = new Field("attribute_" + VarName(xta.Name), NameType(xta.Type));
				f.VisibilityModifiers = VisibilityModifiers.Private;
				c.Fields.Add(f);
			}
			foreach (XmlTypeInfo xti in root.Children) {
				Field f = new Field();
				f.Name = "element_" + VarName(xti.Name);
				f.VisibilityModifiers = VisibilityModifiers.Private;
				// The field's type mirrors the property branches below: an array container of text
				// becomes string[], a text element string (or string[] when repeated), and other
				// children their class name, or the container's ArrayType as an array.
				if (xti.IsArrayContainer && xti.Children != null && xti.Children.Count > 0 && xti.Children[0].IsTextContainer) {
					f.Type = "System.String";
					f.Array = true;
				} else if (xti.IsTextContainer) {
					f.Type = "System.String";
					if (xti.Array) { f.Array = true; }
				} else {
					f.Type = xti.ClassName;
					if (xti.Array || xti.IsArrayContainer) {
						if (xti.IsArrayContainer) {
							f.Type = xti.ArrayType;
						}
						f.Array = true;
					}
				}
				c.Fields.Add(f);
			}

			// An element with its own text content gets a string field for it, paired with the
			// XmlText property below.
			if (root.Text) {
				Field text = new Field("element_text", "System.String");
				text.VisibilityModifiers = VisibilityModifiers.Private;
				c.Fields.Add(text);
			}

			// XmlNamespaceDeclarations on this property makes XmlSerializer write the namespace
			// prefixes stored in it; the serializer code from AddXmlns fills it.
			if (root.Namespaces != null && root.Namespaces.Count > 0) {
				Property xmlns = new Property("xmlns", "XmlSerializerNamespaces");
				xmlns.VisibilityModifiers = VisibilityModifiers.Public;
				xmlns.Comments.Add("<summary>XmlSerializerNamespaces attribute.</summary>");
				xmlns.Attributes.Add("XmlNamespaceDeclarations");
				Field f = new Field("attribute_xmlns", "XmlSerializerNamespaces");
				f.VisibilityModifiers = VisibilityModifiers.Private;
				xmlns.PrivateField = f;
				c.Properties.Add(xmlns);
			}


			foreach (XmlTypeAttribute xta in root.Attributes) {
				// Attribute types map through NameType, so a Bool attribute becomes a
				// System.Boolean property and an unknown type falls back to System.String.
				Property p = new Property(NameProperty(xta), NameType(xta.Type));
				p.VisibilityModifiers = VisibilityModifiers.Public;
				p.Comments.Add(string.Format("<summary>{0} {1} attribute.</summary>", NameType(xta.Type), xta.Name));
				p.Attributes.Add(string.Format("XmlAttribute(\"{0}{1}\")", xta.Name, xta.Prefix.Equals(string.Empty) ? string.Empty : "\", Namespace=\"" + nss.GetSpace(xta.Prefix)));
				Field f = new Field("attribute_" + VarName(xta.Name), NameType(xta.Type));
				f.VisibilityModifiers = VisibilityModifiers.Private;
				p.PrivateField = f;
				c.Properties.Add(p);
			}


			// The branch order matters: a text-only array container is tested before the general
			// array container, and both before the plain repeated and single element cases, since
			// a node can satisfy more than one test.
			foreach (XmlTypeInfo xti in root.Children) {
				string type = xti.ClassName;
				string varName = VarName(xti.Name);

				// A wrapper element whose items are plain text becomes a string array; XmlArray
				// names the wrapper and XmlArrayItem names each item using RawArrayType.
				if (xti.IsArrayContainer && xti.Children != null && xti.Children.Count > 0 && xti.Children[0].IsTextContainer) {
					Property prop = new Property(NameProperty(xti), "System.String");
					prop.VisibilityModifiers = VisibilityModifiers.Public;
					prop.Comments.Add(string.Format("<summary>{0}[] {1} xml array element.</summary>", ClassName(xti.ArrayType), xti.Name));
					prop.Attributes.Add(string.Format("XmlArrayItem(\"{0}\", typeof(System.String))", xti.RawArrayType));
					prop.Attributes.Add(string.Format("XmlArray(\"{0}{1}\")", xti.Name, xti.Prefix.Equals(string.Empty) ? string.Empty : "\", Namespace=\"" + nss.GetSpace(xti.Prefix)));
					prop.Array = true;
					Field f = new Field("element_" + varName, "System.String");
					f.VisibilityModifiers = VisibilityModifiers.Private;
					f.Array = true;
					prop.PrivateField = f;
					c.Properties.Add(prop);
				} else
				if (xti.IsTextContainer) {
					Property prop = new Property(NameProperty(xti), "System.String");
					prop.VisibilityModifiers = VisibilityModifiers.Public;
					prop.Comments.Add(string.Format("<summary>String {0} element.</summary>", xti.Name));
					prop.Attributes.Add(string.Format("XmlElement(\"{0}{1}\")", xti.Name, xti.Prefix.Equals(string.Empty) ? string.Empty : "\", Namespace=\"" + nss.GetSpace(xti.Prefix)));
					Field f = new Field("element_" + varName, "System.String");
					f.VisibilityModifiers = VisibilityModifiers.Private;
					if (xti.Array) {
						prop.Array = true;
						f.Array = true;
					}
					prop.PrivateField = f;
					c.Properties.Add(prop);
				} else
				if (xti.IsArrayContainer) {
					// A wrapper element holding complex items becomes an array of ArrayType, with
					// XmlArrayItem giving the item element name and its generated class.
					Property prop = new Property(NameProperty(xti), xti.ArrayType);
					prop.VisibilityModifiers = VisibilityModifiers.Public;
					prop.Comments.Add(string.Format("<summary>{0}[] {1} xml array element.</summary>", ClassName(xti.ArrayType), xti.Name));
					prop.Attributes.Add(string.Format("XmlArrayItem(\"{0}\", typeof({1}))", xti.RawArrayType, ClassName(xti.ArrayType)));
					prop.Attributes.Add(string.Format("XmlArray(\"{0}{1}\")", xti.Name, xti.Prefix.Equals(string.Empty) ? string.Empty : "\", Namespace=\"" + nss.GetSpace(xti.Prefix)));
					prop.Array = true;
					Field f = new Field("element_" + varName, xti.ArrayType);
					f.VisibilityModifiers = VisibilityModifiers.Private;
					f.Array = true;
					prop.PrivateField = f;
					c.Properties.Add(prop);
				} else
				if (xti.Array) {
					Property prop = new Property(CollectionGenerator.CollectionName(type, false), type);
					prop.VisibilityModifiers = VisibilityModifiers.Public;
					prop.Comments.Add(string.Format("<summary>{0}[] {1} xml element.</summary>", type, xti.Name));
					prop.Attributes.Add(string.Format("XmlElement(\"{0}{1}\")", xti.Name, xti.Prefix.Equals(string.Empty) ? string.Empty : "\", Namespace=\"" + nss.GetSpace(xti.Prefix)));
					prop.Array = true;
					Field f = new Field("element_" + varName, type);
					f.VisibilityModifiers = VisibilityModifiers.Private;
					f.Array = true;
					prop.PrivateField = f;
					c.Properties.Add(prop);
				} else {
					Property prop = new Property(NameProperty(xti), type);
					prop.VisibilityModifiers = VisibilityModifiers.Public;
					prop.Comments.Add(string.Format("<summary>{0} xml element.</summary>", xti.Name));
					prop.Attributes.Add(string.Format("XmlElement(\"{0}{1}\")", xti.Name, xti.Prefix.Equals(string.Empty) ? string.Empty : "\", Namespace=\"" + nss.GetSpace(xti.Prefix)));
					Field f = new Field("element_" + varName, type);
					f.VisibilityModifiers = VisibilityModifiers.Private;
					f.Array = true;
					prop.PrivateField = f;
					c.Properties.Add(prop);
				}
			}

			// The property is normally called Text; an element literally named "Text" gets
			// TextValue so the member name differs from its class name.
			if (root.Text) {
				string name = "Text";
				if (root.Name.Equals("Text")) {
					name += "Value";
				}
				Property prop = new Property(name, "System.String");
				prop.VisibilityModifiers = VisibilityModifiers.Public;
				prop.Comments.Add("<summary>String text element.</summary>");
				prop.Attributes.Add("XmlText()");
				Field f = new Field("element_text", "System.String");
				f.VisibilityModifiers = VisibilityModifiers.Private;
				prop.PrivateField = f;
				c.Properties.Add(prop);
			}

			nsp.Classes.Add(c);
			Fire(c.Name + " generated...");
			// Recursion covers only children with their own classes: text elements need none, and
			// an array container is passed over in favour of its first child, which is the item
			// type.
			foreach (XmlTypeInfo xti in root.Children) {
				if (!xti.IsTextContainer) {
					if (xti.IsArrayContainer) {
						if (!xti.Children[0].IsTextContainer) {
							BuildClass(xti.Children[0], ref nsp);
						}
					} else {
						BuildClass(xti, ref nsp);
					}
				}
			}
			// The node is recorded only after its subtree, so later equal nodes are skipped by
			// FindDuplicate at the top of BuildClass.
			all.Add(root);
		}

		#region ICodeBuilder Members

		/// <summary>
		/// Only C# gets a support pack, since BuildSerializer writes C# text; any other language
		/// receives an empty collection.
		/// </summary>
		public SourcePacks GetSupportPacks(LanguageDescription lang) {
			if (!lang.Name.Equals("C#")) {
				return new SourcePacks();
			}
			string code = BuildSerializer();
			SourcePack sp = new SourcePack();
			sp.Code = code;
			sp.Name = ClassName(root.Name);
			sp.LanguageDescription = LanguageDescription.CSharp;
			SourcePacks packs = new SourcePacks();
			packs.Add(sp);
			return packs;
		}

		#endregion
		/// <summary>
		/// Recreates both collections and walks the tree, so calling it again restarts naming from
		/// scratch.
		/// </summary>
		private void LoadAll() {
			all = new XmlTypeInfos();
			names = new StringCollection();
			LoadKids(root);
		}
		/// <summary>
		/// For each child, a node equal to one seen earlier takes that node's class name so both
		/// map to one class; otherwise a name already in use is prefixed with the parent's class
		/// name. For example, a second distinct Item under Order becomes OrderItem.
		/// </summary>
		private void LoadKids(XmlTypeInfo xti) {
			foreach (XmlTypeInfo kid in xti.Children) {
				XmlTypeInfo match = FindDuplicate(kid);
				if (match != null) {
					kid.ClassName = match.ClassName;
				} else {
					if (names.Contains(kid.ClassName)) {
						kid.ClassName = xti.ClassName + kid.ClassName;
					}
					names.Add(kid.ClassName);
				}
				all.Add(kid);
				LoadKids(kid);
			}
		}
		/// <summary>
		/// Equality is decided by XmlTypeInfo.Equals, and the reference check keeps a node from
		/// matching itself. If all has not been built yet it triggers LoadAll.
		/// </summary>
		private XmlTypeInfo FindDuplicate(XmlTypeInfo xti) {
			if (all == null) { LoadAll(); }
			foreach (XmlTypeInfo info in all) {
				if (info != xti) {
					if (info.Equals(xti)) {
						return info;
					}
				}
			}

			return null;
		}
		/// <summary>
		/// A C# member cannot share its enclosing type's name, so a property whose name equals the
		/// parent's class name gets a Value suffix, for example Item inside class Item becomes
		/// ItemValue.
		/// </summary>
		private string NameProperty(XmlInfoObject xio) {
			string clazz = ClassName(xio.Name);
			if (clazz.Equals(xio.Parent.ClassName)) {
				return clazz + "Value";
			}
			return clazz;
		}
		private string NameType(XmlDataType xdt) {
			switch (xdt) {
				case XmlDataType.Bool: return "System.Boolean";
				case XmlDataType.Integer: return "System.Int32";
				case XmlDataType.Number: return "System.Decimal";
				case XmlDataType.Date: return "System.DateTime";
				default: return "System.String";
			}
		}
		/// <summary>
		/// Upper-cases only the first character of the cleaned name, so "order" becomes "Order" and
		/// the rest is left as is; the cleaned name must be non-empty for Substring(0, 1).
		/// </summary>
		private string ClassName(string name) {
			name = XmlTypeLoader.CleanName(name);
			return name.Substring(0, 1).ToUpper() + name.Substring(1, name.Length - 1);
		}
		private string VarName(string name) {
			name = XmlTypeLoader.CleanName(name);
			return name.ToLower();
		}
		/// <summary>
		/// Emits the serializer as C# source text. The Deserialize overloads for a string and an
		/// XmlDocument both wrap their input in a StringReader and call the TextReader overload,
		/// which closes the reader. Serialize goes through StringSerialize and WriterSerialize to a
		/// StringWriter, then reloads the text into an XmlDocument with whitespace preserved.
		/// </summary>
		private string BuildSerializer() {
			string rootclass = ClassName(root.Name);
			string rootvar = VarName(root.Name);
			StringBuilder csc = new StringBuilder();
			csc.Append("\t/// <summary>" + rootclass + " Xml serialization utility.</summary>\r\n");
			csc.Append("\tpublic class " + rootclass + "Serializer {\r\n");
			csc.Append("\t\tprivate XmlSerializer s = null;\r\n");
			csc.Append("\t\tprivate Type type = null;\r\n");
			csc.Append("\r\n");
			csc.Append("\t\t/// <summary>Default constructor.</summary>\r\n");
			csc.Append("\t\tpublic " + rootclass + "Serializer() {\r\n");
			csc.Append("\t\t\tthis.type = typeof(" + rootclass + ");\r\n");
			csc.Append("\t\t\tthis.s = new XmlSerializer(this.type);\r\n");
			csc.Append("\t\t}\r\n");
			csc.Append("\r\n");

			csc.Append("\t\t/// <summary>Deserializes to an instance of " + rootclass + ".</summary>\r\n");
			csc.Append("\t\t/// <param name=\"xml\">String xml.</param>\r\n");
			csc.Append("\t\t/// <returns>" + rootclass + " result.</returns>\r\n");
			csc.Append("\t\tpublic " + rootclass + " Deserialize(string xml) {\r\n");
			csc.Append("\t\t\tTextReader reader = new StringReader(xml);\r\n");
			csc.Append("\t\t\treturn Deserialize(reader);\r\n");
			csc.Append("\t\t}\r\n");
			csc.Append("\r\n");

			csc.Append("\t\t/// <summary>Deserializes to an instance of " + rootclass + ".</summary>\r\n");
			csc.Append("\t\t/// <param name=\"doc\">XmlDocument instance.</param>\r\n");
			csc.Append("\t\t/// <returns>" + rootclass + " result.</returns>\r\n");
			csc.Append("\t\tpublic " + rootclass + " Deserialize(XmlDocument doc) {\r\n");
			csc.Append("\t\t\tTextReader reader = new StringReader(doc.OuterXml);\r\n");
			csc.Append("\t\t\treturn Deserialize(reader);\r\n");
			csc.Append("\t\t}\r\n");
			csc.Append("\r\n");

			csc.Append("\t\t/// <summary>Deserializes to an instance of " + rootclass + ".</summary>\r\n");
			csc.Append("\t\t/// <param name=\"reader\">TextReader instance.</param>\r\n");
			csc.Append("\t\t/// <returns>" + rootclass + " result.</returns>\r\n");
			csc.Append("\t\tpublic " + rootclass + " Deserialize(TextReader reader) {\r\n");
			csc.Append("\t\t\t" + rootclass + " o = (" + rootclass + ")s.Deserialize(reader);\r\n");
			csc.Append("\t\t\treader.Close();\r\n");
			csc.Append("\t\t\treturn o;\r\n");
			csc.Append("\t\t}\r\n");
			csc.Append("\r\n");

			csc.Append("\t\t/// <summary>Serializes to an XmlDocument.</summary>\r\n");
			csc.Append("\t\t/// <param name=\"" + rootvar + "\">" + rootclass + " to serialize.</param>\r\n");
			csc.Append("\t\t/// <returns>XmlDocument instance.</returns>\r\n");
			csc.Append("\t\tpublic XmlDocument Serialize(" + rootclass + " " + rootvar + ") {\r\n");
			csc.Append("\t\t\tstring xml = StringSerialize(" + rootvar + ");\r\n");
			csc.Append("\t\t\tXmlDocument doc = new XmlDocument();\r\n");
			csc.Append("\t\t\tdoc.PreserveWhitespace = true;\r\n");
			csc.Append("\t\t\tdoc.LoadXml(xml);\r\n");
			csc.Append("\t\t\t//doc = Clean(doc);\r\n");
			csc.Append("\t\t\treturn doc;\r\n");
			csc.Append("\t\t}\r\n");
			csc.Append("\r\n");

			csc.Append("\t\tprivate string StringSerialize(" + rootclass + " " + rootvar + ") {\r\n");
			csc.Append("\t\t\tTextWriter w = WriterSerialize(" + rootvar + ");\r\n");
			csc.Append("\t\t\tstring xml = w.ToString();\r\n");
			csc.Append("\t\t\tw.Close();\r\n");
			csc.Append("\t\t\treturn xml;\r\n");
			csc.Append("\t\t}\r\n");
			csc.Append("\r\n");

			csc.Append("\t\tprivate TextWriter WriterSerialize(" + rootclass + " " + rootvar + ") {\r\n");
			csc.Append("\t\t\tTextWriter w = new StringWriter();\r\n");
			// When namespaces exist, the first one with an empty or "xmlns" name becomes the
			// default namespace of a newly created XmlSerializer; the break keeps it to one.
			// AddXmlns then writes the prefix registrations.
			if (nss != null && nss.Count > 0) {
				foreach (XmlTypeNamespace xtn in nss) {
					if (xtn.Name.Equals(string.Empty) || xtn.Name.Equals("xmlns")) {
						csc.Append(string.Format("\t\t\tthis.s = new XmlSerializer(this.type, \"{0}\");\r\n", xtn.Space));
						break;
					}
				}
				AddXmlns(rootvar, root, ref csc);
			}
			csc.Append("\t\t\ts.Serialize(w, " + rootvar + ");\r\n");
			csc.Append("\t\t\tw.Flush();\r\n");
			csc.Append("\t\t\treturn w;\r\n");
			csc.Append("\t\t}\r\n");
			csc.Append("\r\n");

			// The emitted Clean removes the document's first child, then strips xmlns:xsd and
			// xmlns:xsi from the first element found.
			csc.Append("\t\tprivate XmlDocument Clean(XmlDocument doc) {\r\n");
			csc.Append("\t\t\tdoc.RemoveChild(doc.FirstChild);\r\n");
			csc.Append("\t\t\tXmlNode first = doc.FirstChild;\r\n");
			csc.Append("\t\t\tforeach (XmlNode n in doc.ChildNodes) {\r\n");
			csc.Append("\t\t\t\tif (n.NodeType == XmlNodeType.Element) {\r\n");
			csc.Append("\t\t\t\t\tfirst = n;\r\n");
			csc.Append("\t\t\t\t\tbreak;\r\n");
			csc.Append("\t\t\t\t}\r\n");
			csc.Append("\t\t\t}\r\n");
			csc.Append("\t\t\tif (first.Attributes != null) {\r\n");
			csc.Append("\t\t\t\tXmlAttribute a = null;\r\n");
			csc.Append("\t\t\t\ta = first.Attributes[\"xmlns:xsd\"];\r\n");
			csc.Append("\t\t\t\tif (a != null) { first.Attributes.Remove(a); }\r\n");
			csc.Append("\t\t\t\ta = first.Attributes[\"xmlns:xsi\"];\r\n");
			csc.Append("\t\t\t\tif (a != null) { first.Attributes.Remove(a); }\r\n");
			csc.Append("\t\t\t}\r\n");
			csc.Append("\t\t\treturn doc;\r\n");
			csc.Append("\t\t}\r\n");
			csc.Append("\r\n");
			csc.Append("\t\t/// <summary>Reads config data from config file.</summary>\r\n");
			csc.Append("\t\t/// <param name=\"file\">Config file name.</param>\r\n");
			csc.Append("\t\t/// <returns></returns>\r\n");
			// The emitted ReadFile catches every exception and returns a new empty root object, so
			// callers cannot tell a missing file from a parse failure.
			csc.Append("\t\tpublic static " + rootclass + " ReadFile(string file) {\r\n");
			csc.Append("\t\t\t" + rootclass + "Serializer serializer = new " + rootclass + "Serializer();\r\n");
			csc.Append("\t\t\ttry {\r\n");
			csc.Append("\t\t\t\tstring xml = string.Empty;\r\n");
			csc.Append("\t\t\t\tusing (StreamReader reader = new StreamReader(file)) {\r\n");
			csc.Append("\t\t\t\t\txml = reader.ReadToEnd();\r\n");
			csc.Append("\t\t\t\t\treader.Close();\r\n");
			csc.Append("\t\t\t\t}\r\n");
			csc.Append("\t\t\t\treturn serializer.Deserialize(xml);\r\n");
			csc.Append("\t\t\t} catch {}\r\n");
			csc.Append("\t\t\treturn new " + rootclass + "();\r\n");
			csc.Append("\t\t}\r\n");
			csc.Append("\r\n");
			csc.Append("\t\t/// <summary>Writes config data to config file.</summary>\r\n");
			csc.Append("\t\t/// <param name=\"file\">Config file name.</param>\r\n");
			csc.Append("\t\t/// <param name=\"config\">Config object.</param>\r\n");
			csc.Append("\t\t/// <returns></returns>\r\n");
			// The emitted WriteFile overwrites the file (append false) and reports failure only
			// through its false return value.
			csc.Append("\t\tpublic static bool WriteFile(string file, " + rootclass + " config) {\r\n");
			csc.Append("\t\t\tbool ok = false;\r\n");
			csc.Append("\t\t\t" + rootclass + "Serializer serializer = new " + rootclass + "Serializer();\r\n");
			csc.Append("\t\t\ttry {\r\n");
			csc.Append("\t\t\t\tstring xml = serializer.Serialize(config).OuterXml;\r\n");
			csc.Append("\t\t\t\tusing (StreamWriter writer = new StreamWriter(file, false)) {\r\n");
			csc.Append("\t\t\t\t\twriter.Write(xml);\r\n");
			csc.Append("\t\t\t\t\twriter.Flush();\r\n");
			csc.Append("\t\t\t\t\twriter.Close();\r\n");
			csc.Append("\t\t\t\t}\r\n");
			csc.Append("\t\t\t\tok = true;\r\n");
			csc.Append("\t\t\t} catch {}\r\n");
			csc.Append("\t\t\treturn ok;\r\n");
			csc.Append("\t\t}\r\n");
			csc.Append("\t}");


			return csc.ToString();
		}
		/// <summary>
		/// Recursively emits statements that create an XmlSerializerNamespaces on each object whose
		/// element declares namespaces and add every prefixed declaration to it. The default
		/// namespace is skipped here because WriterSerialize passes it to the XmlSerializer
		/// constructor.
		/// </summary>
		private void AddXmlns(string var, XmlTypeInfo root, ref StringBuilder code) {
			if (root.Namespaces.Count > 0) {
				// The path is relative to the root variable; for the root itself it is empty, so
				// the statement targets var.xmlns directly.
				string p = GetProperyName(root);
				if (!p.Equals(string.Empty)) { p = "." + p; }

				code.Append("\t\t\t" + var + p + ".xmlns = new XmlSerializerNamespaces();\r\n");
				foreach (XmlTypeNamespace xtn in root.Namespaces) {
					if (!xtn.Name.Equals(string.Empty) && !xtn.Name.Equals("xmlns"))
						code.Append(string.Format("\t\t\t" + var + p + ".xmlns.Add(\"{0}\", \"{1}\");\r\n", xtn.Name, xtn.Space));
				}
			}
			foreach (XmlTypeInfo xti in root.Children) {
				AddXmlns(var, xti, ref code);
			}
		}
		/// <summary>
		/// Builds a dotted path of class names from the node up to, but not including, the root.
		/// For a node Item under Order under the root, the loop yields "Item", then "Order.Item",
		/// and stops when it reaches the parentless root.
		/// </summary>
		private string GetProperyName(XmlTypeInfo root) {
			string prop = string.Empty;
			XmlTypeInfo xti = root;
			while (xti != null && xti.Parent != null) {
				if (prop.Equals(string.Empty)) {
					prop = xti.ClassName;
				} else {
					prop = xti.ClassName + "." + prop;
				}
				xti = xti.Parent;
			}
			return prop;
		}
	}

	/// <summary>
	/// Produces the serializer source by feeding a generated XML description into the inherited
	/// XSLT-based Transform instead of writing C# directly, so it can serve any language whose
	/// template is supplied.
	/// </summary>
	public class XmlSerializerGenerator : TemplateCodeGenerator {
		private string root;
		private string ns;
		private string defaultns;
		/// <summary>
		/// Prefix-to-URI map written out as XmlNamespace entries; Hashtable gives no guaranteed
		/// order, so entry order in the generated XML may vary.
		/// </summary>
		private Hashtable nss = new Hashtable();
		public XmlSerializerGenerator(string rootSerializableObject, string codeNamespace, string xslt, LanguageDescription lang) {
			root = rootSerializableObject;
			ns = codeNamespace;
			// xslt and lang are inherited members that Transform uses; the second constructor also
			// sets the default XML namespace.
			this.xslt = xslt;
			this.lang = lang;
		}
		public XmlSerializerGenerator(string rootSerializableObject, string codeNamespace, string xslt, LanguageDescription lang, string defaultXmlNamespace)
			: this(rootSerializableObject, codeNamespace, xslt, lang) {
			defaultns = defaultXmlNamespace;
		}
		public Hashtable XmlNamespaces { get { return nss; } set { nss = value; } }
		public string DefaultXmlNamespace { get { return defaultns; } set { defaultns = value; } }
		public string CodeNamespace { get { return ns; } set { ns = value; } }
		public string RootSerializableObject { get { return root; } set { root = value; } }

		/// <summary>Renders the xsl to xml source code.</summary>
		/// <returns>SourcePacks.</returns>
		public override SourcePacks Render() {
			SourcePacks packs = new SourcePacks();
			XmlDocument xsl = new XmlDocument();
			// The description built by GetXml is the input document that the transform turns into
			// source.
			xsl.LoadXml(GetXml());

			// transform the xml doc with the xsl doc to create the result
			SourcePack pack = Transform(xsl);
			// The pack name follows the same root plus Serializer pattern as the class written by
			// XmlNsCodeBuilder.
			pack.Name = root + "Serializer";
			packs.Add(pack);
			return packs;
		}
		private string GetXml() {
			StringBuilder sb = new StringBuilder();
			// privatename is the root name lower-cased, for example Config gives config, for use
			// in the template.
			sb.AppendFormat("<XmlSerializer rootobject=\"{0}\" privatename=\"{1}\" namespace=\"{2}\">\r\n", root, root.ToLower(), ns);
			// DefaultNamespace is written only when one is set, and XmlNamespaces only when the
			// map has entries, so the template must cope with either element being absent.
			if (defaultns != null && !defaultns.Equals(string.Empty)) {
				sb.AppendFormat("\t<DefaultNamespace>{0}</DefaultNamespace>\r\n", defaultns);
			}
			if (nss != null && nss.Count > 0) {
				sb.Append("\t<XmlNamespaces>\r\n");
				foreach (string key in nss.Keys) {
					sb.AppendFormat("<XmlNamespace prefix=\"{0}\" namespace=\"{1}\" />", key, nss[key]);
				}
				sb.Append("\t</XmlNamespaces>\r\n");
			}
			sb.Append("</XmlSerializer>");
			return sb.ToString();
		}

	}


}
