/*
 * Turns a code model of namespaces, classes, structs, interfaces, enums and typed collections into
 * XML Schema text, packed as xsd source packs by package, namespace, container or type. Enums
 * become string restrictions, while classes, structs and interfaces all become complex types whose
 * properties are split by their Xml* attribute strings. Element and array markers or a
 * non-primitive type make an element; an attribute marker or a primitive type makes an XML
 * attribute. The includes collection is shared state: GetElements and standalone collections add
 * referenced type names, and RenderHeading writes them as xs:include lines and then empties it, so
 * a heading lists only names gathered before it is built. Methods, events, fields, modifiers and
 * similar members render as empty text.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO.Compression;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;
using DralaLin.Code.Generation;
using DralaLin.Data;

namespace DralaLin.Code.Xsd
{
	/// <summary>
	/// An renderer for converting entities to XSD files. This is a work in progress. Classes, structs, and enums
	/// should work well.
	/// </summary>
	public class XsdCodeRenderer : AbstractCodeRenderer
	{
		/// <summary>
		/// Names of non-primitive types that the schema being built refers to. Each render mode
		/// starts it empty, AddInclude keeps it free of duplicates, and RenderHeading turns it into
		/// xs:include lines and clears it.
		/// </summary>
		private StringCollection includes = new StringCollection();
		/// <summary>
		/// Written as the use value of every xs:attribute; since the enum is formatted by member
		/// name, optional yields use="optional".
		/// </summary>
		private AttributeUse attribuse = AttributeUse.optional;

		/// <summary>
		/// Determines what usage will be applied to attributes.  Optional is default.
		/// </summary>
		[Description("Determines what usage will be applied to attributes.  Optional is default.")]
		[Category("Preference")]
		public AttributeUse DefaultAttributeUse
		{
			get { return attribuse; }
			set { attribuse = value; }
		}

		/// <summary>
		/// Determines how the output will be broken.  Package is all in one.  Namespace is by namespace.  Member container dumps all types in their own source pack,
		/// and groups all enums in one, and all delegates in one.  By type renders all entities to their own source pack.
		/// </summary>
		[Description("Determines how the output will be broken.  Package is all in one.  Namespace is by namespace.  Member container dumps all types in their own source pack, and groups all enums in one, and all delegates in one.  By type renders all entities to their own source pack.")]
		[Category("Output")]
		public override RenderMode RenderMode
		{
			get { return base.RenderMode; }
			set 
			{ 
				// Only ByMemberContainer is refused, with an ArgumentException, before the base
				// property is touched; any other mode is stored by the base class.
				if (value == RenderMode.ByMemberContainer) throw new ArgumentException("This renderer does not support ByMemberContainer render mode.");
				base.RenderMode = value; 
			}
		}

		#region Render Package, Namespace, MemberContainer, Type

		/// <summary>
		/// Renders every namespace on its own and joins the results into one pack, named after the
		/// package, or Schema when the package name is null or empty.
		/// </summary>
		protected override SourcePack RenderByPackage(Package pkg)
		{
			includes = new StringCollection();
			SourcePacks list = new SourcePacks();
			foreach (Namespace ns in pkg.Namespaces)
				list.Add(RenderByNamespace(ns));
			string name = "Schema";
			if (pkg.Name != null && !pkg.Name.Equals(string.Empty))
				name = pkg.Name;
			SourcePack sp = new SourcePack(name);
			// True only for the first namespace pack, whose opening schema line is kept whole.
			bool s = true;
			// Namespace schemas are merged into one schema: each later schema drops its opening line
			// and the earlier its closing tag, with blank lines between their bodies.
			foreach (SourcePack s2 in list)
			{
				string code = s2.Code;
				if (!s)
				{
					// For example, with H as the opening line, joining H, A, </xs:schema> with H,
					// B, </xs:schema> (each on its own line) gives H, A, a blank line, B,
					// </xs:schema>.
					sp.Code = sp.Code.Substring(0, sp.Code.LastIndexOf("</xs:schema>")) + "\r\n";
					code = code.Substring(code.IndexOf("\r\n") + 2);
				}
				sp.Code += code;
				s = false;
			}
			sp.LanguageDescription = LanguageDescription.XML;
			sp.LanguageDescription.FileExtension = "xsd";
			return sp;
		}

		/// <summary>
		/// Builds one schema for the namespace: the heading, then enums, delegates, interfaces,
		/// classes, structs and collections in that order, each at nesting 1 and followed by a line
		/// break, then the root element declaration and the closing tag.
		/// </summary>
		protected override SourcePack RenderByNamespace(Namespace ns)
		{
			string name = "Schema";
			if (ns.Name != null && !ns.Name.Equals(string.Empty))
				name = ns.Name;

			// Cleared here and again by RenderHeading just below, so the heading of a namespace
			// schema carries no xs:include lines; names that GetElements gathers during the body
			// stay in the collection until the next heading or render clears them.
			includes = new StringCollection();
			SourcePack sp = new SourcePack(name);
			sp.LanguageDescription = LanguageDescription.XML;
			sp.LanguageDescription.FileExtension = "xsd";
			StringBuilder sb = new StringBuilder();

			// Delegates count toward the total and tick the progress even though RenderDelegate
			// returns empty text, so each delegate still leaves a blank line behind.
			int count = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
			int progress = 0;

			sb.Append(RenderHeading(ns));
			foreach (Enumerator en in ns.Enumerators)
			{
				FireProgress(count, ++progress, "Rendering enum " + en.Name);
				sb.Append(RenderEnumerator(en, false, 1));
				sb.Append("\r\n");
			}
			foreach (Delegate del in ns.Delegates)
			{
				FireProgress(count, ++progress, "Rendering delegate " + del.Name);
				sb.Append(RenderDelegate(del, false, 1));
				sb.Append("\r\n");
			}
			foreach (Interface ntf in ns.Interfaces)
			{
				FireProgress(count, ++progress, "Rendering interface " + ntf.Name);
				sb.Append(RenderInterface(ntf, false, 1));
				sb.Append("\r\n");
			}
			foreach (Class cls in ns.Classes)
			{
				FireProgress(count, ++progress, "Rendering class " + cls.Name);
				sb.Append(RenderClass(cls, false, 1));
				sb.Append("\r\n");
			}
			foreach (Struct str in ns.Structs)
			{
				FireProgress(count, ++progress, "Rendering struct " + str.Name);
				sb.Append(RenderStruct(str, false, 1));
				sb.Append("\r\n");
			}
			foreach (TypedCollection tc in ns.Collections)
			{
				FireProgress(count, ++progress, "Rendering collection " + tc.Name);
				// Not standalone, so no heading, closing tag or include is produced for the
				// collection's item type.
				sb.Append(RenderCollection(tc, false));
				sb.Append("\r\n");
			}
			// Empty when no class or struct carries XmlRoot("..."), leaving just the surrounding
			// line breaks.
			sb.Append("\r\n" + DocumentElement(ns) + "\r\n");
			sb.Append("</xs:schema>");

			sp.Code = sb.ToString();
			// The final report passes 0 as progress with the total count, after every item has
			// been reported.
			base.FireProgress(count, 0, "Render complete.");
			return sp;
		}

		/// <summary>
		/// Splits a namespace into packs: all enums share one schema, and each interface, class,
		/// struct and collection gets a standalone schema of its own. Delegates are neither
		/// rendered nor packed, yet are still part of count, so with two enums and one delegate the
		/// last item report is 2 of 3.
		/// </summary>
		protected override SourcePacks RenderByContainer(Namespace ns)
		{
			includes = new StringCollection();
			SourcePacks sps = new SourcePacks();
			int count = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
			int progress = 0;

			if (ns.Enumerators.Count > 0)
			{
				// String concatenation treats a null namespace name as empty, giving "_Enums".
				SourcePack allen = new SourcePack(ns.Name + "_Enums");
				allen.LanguageDescription = LanguageDescription.XML;
				allen.LanguageDescription.FileExtension = "xsd";
				// The heading comes first while includes is empty, so the enum schema has no
				// xs:include lines; its enums refer only to xs:string.
				allen.Code = RenderHeading(ns);
				int c = 0;
				foreach (Enumerator en in ns.Enumerators)
				{
					FireProgress(count, ++progress, "Rendering enum " + en.Name);
					allen.Code += RenderEnumerator(en, false, 1);
					// Puts a line break between enums but not after the last, since the closing
					// tag below supplies its own.
					if (++c < ns.Enumerators.Count)
						allen.Code += "\r\n";
				}
				allen.Code += "\r\n</xs:schema>";
				if (allen.Code != null && allen.Code.Length > 0)
					sps.Add(allen);
			}
			// Standalone rendering adds the heading and closing tag inside the render call itself,
			// so each pack holds a complete schema.
			foreach (Interface ntf in ns.Interfaces)
			{
				FireProgress(count, ++progress, "Rendering interface " + ntf.Name);
				SourcePack sp = new SourcePack(ntf.Name);
				sp.LanguageDescription = LanguageDescription.XML;
				sp.LanguageDescription.FileExtension = "xsd";
				sp.Code += RenderInterface(ntf, true, 1);
				sps.Add(sp);
			}
			foreach (Class cls in ns.Classes)
			{
				FireProgress(count, ++progress, "Rendering class " + cls.Name);
				SourcePack sp = new SourcePack(cls.Name);
				sp.LanguageDescription = LanguageDescription.XML;
				sp.LanguageDescription.FileExtension = "xsd";
				sp.Code += RenderClass(cls, true, 1);
				sps.Add(sp);
			}
			foreach (Struct str in ns.Structs)
			{
				FireProgress(count, ++progress, "Rendering struct " + str.Name);
				SourcePack sp = new SourcePack(str.Name);
				sp.LanguageDescription = LanguageDescription.XML;
				sp.LanguageDescription.FileExtension = "xsd";
				sp.Code += RenderStruct(str, true, 1);
				sps.Add(sp);
			}
			foreach (TypedCollection tc in ns.Collections)
			{
				FireProgress(count, ++progress, "Rendering collection " + tc.Name);
				SourcePack sp = new SourcePack(tc.Name);
				sp.LanguageDescription = LanguageDescription.XML;
				sp.LanguageDescription.FileExtension = "xsd";
				sp.Code += RenderCollection(tc, true);
				sps.Add(sp);
			}
			base.FireProgress(count, 0, "Render complete.");
			return sps;
		}

		/// <summary>
		/// Like RenderByContainer, but each enum also gets its own standalone pack; delegates are
		/// again skipped while still counted in the progress total.
		/// </summary>
		protected override SourcePacks RenderByType(Namespace ns)
		{
			includes = new StringCollection();
			SourcePacks sps = new SourcePacks();
			int count = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
			int progress = 0;

			foreach (Enumerator en in ns.Enumerators)
			{
				FireProgress(count, ++progress, "Rendering enum " + en.Name);
				SourcePack sp = new SourcePack(en.Name);
				sp.LanguageDescription = LanguageDescription.XML;
				sp.LanguageDescription.FileExtension = "xsd";
				sp.Code += RenderEnumerator(en, true, 1);
				sps.Add(sp);
			}
			foreach (Interface ntf in ns.Interfaces)
			{
				FireProgress(count, ++progress, "Rendering interface " + ntf.Name);
				SourcePack sp = new SourcePack(ntf.Name);
				sp.LanguageDescription = LanguageDescription.XML;
				sp.LanguageDescription.FileExtension = "xsd";
				sp.Code += RenderInterface(ntf, true, 1);
				sps.Add(sp);
			}
			foreach (Class cls in ns.Classes)
			{
				FireProgress(count, ++progress, "Rendering class " + cls.Name);
				SourcePack sp = new SourcePack(cls.Name);
				sp.LanguageDescription = LanguageDescription.XML;
				sp.LanguageDescription.FileExtension = "xsd";
				sp.Code += RenderClass(cls, true, 1);
				sps.Add(sp);
			}
			foreach (Struct str in ns.Structs)
			{
				FireProgress(count, ++progress, "Rendering struct " + str.Name);
				SourcePack sp = new SourcePack(str.Name);
				sp.LanguageDescription = LanguageDescription.XML;
				sp.LanguageDescription.FileExtension = "xsd";
				sp.Code = RenderStruct(str, true, 1);
				sps.Add(sp);
			}
			foreach (TypedCollection tc in ns.Collections)
			{
				FireProgress(count, ++progress, "Rendering collection " + tc.Name);
				SourcePack sp = new SourcePack(tc.Name);
				sp.LanguageDescription = LanguageDescription.XML;
				sp.LanguageDescription.FileExtension = "xsd";
				sp.Code += RenderCollection(tc, true);
				sps.Add(sp);
			}
			base.FireProgress(count, 0, "Render complete.");
			return sps;
		}

		/// <summary>
		/// Finds the type whose element declaration closes the namespace schema: the first XmlRoot
		/// class, replaced by the first XmlRoot struct if any struct has one, so a root struct wins
		/// over a root class.
		/// </summary>
		private string DocumentElement(Namespace ns)
		{
			MemberContainer mc = null;
			foreach (Class cls in ns.Classes)
				if (IsXmlRoot(cls))
				{
					mc = cls;
					break;
				}
			foreach (Struct str in ns.Structs)
				if (IsXmlRoot(str))
				{
					mc = str;
					break;
				}
			return DocumentElement(mc);
		}

		/// <summary>
		/// The null check covers a namespace with no root type; the IsXmlRoot check lets standalone
		/// rendering call this for any type.
		/// </summary>
		private string DocumentElement(MemberContainer mc)
		{
			if (mc == null || !IsXmlRoot(mc))
				return string.Empty;
			// Name from the XmlRoot text, type from the model name: a class Order marked
			// XmlRoot("order") gives <xs:element name="order" type="Order" />, after LineStart(1).
			return string.Format(@"{1}<xs:element name=""{0}"" type=""{2}"" />", GetXmlName(mc), LineStart(1), mc.Name);
		}

		/// <summary>
		/// Counts only an XmlRoot attribute written with a quoted name, as the text must start with
		/// XmlRoot("; a bare XmlRoot does not make a root.
		/// </summary>
		private bool IsXmlRoot(MemberContainer mc)
		{
			if (mc.Attributes != null)
				foreach (string att in mc.Attributes)
					if (att.StartsWith("XmlRoot(\""))
						return true;
			return false;
		}

		/// <summary>
		/// A prefix test, so any attribute string starting with XmlText matches.
		/// </summary>
		private bool IsText(Property p)
		{
			if (p.Attributes != null)
				foreach (string att in p.Attributes)
					if (att.StartsWith("XmlText"))
						return true;
			return false;
		}

		/// <summary>
		/// Decides whether the complex type is declared mixed.
		/// </summary>
		private bool HasText(MemberContainer mc)
		{
			foreach (Property p in mc.Properties)
				if (IsText(p))
					return true;
			return false;
		}

		/// <summary>
		/// A prefix test, so XmlArrayItem matches as well as XmlArray.
		/// </summary>
		private bool IsXmlArray(Property p)
		{
			// Like the other checks, this tests Attributes for null, since properties from
			// GetElements may carry no attributes at all.
			if (p.Attributes != null)
				foreach (string att in p.Attributes)
					if (att.StartsWith("XmlArray"))
						return true;
			return false;
		}

		/// <summary>
		/// Looks up the property's type by name among the container's classes, then structs, then
		/// interfaces, taking the last match in the first list that has one, and reports whether
		/// that type has any properties; a type not found there gives false.
		/// </summary>
		private bool HasProperties(MemberContainer mc, Property p)
		{
			MemberContainer child = null;
			foreach (Class cls in mc.Container.Classes)
				if (p.Type.Equals(cls.Name))
					child = cls;
			if (child == null)
				foreach (Struct str in mc.Container.Structs)
					if (p.Type.Equals(str.Name))
						child = str;
			if (child == null)
				foreach (Interface ntf in mc.Container.Interfaces)
					if (p.Type.Equals(ntf.Name))
						child = ntf;
			if (child == null)
				return false;
			return child.Properties.Count > 0;
		}

		/// <summary>
		/// Opens a schema with qualified element form, then one xs:include per collected name, each
		/// pointing at a file named after the type with the xsd extension.
		/// </summary>
		protected override string RenderHeading(Namespace ns)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" elementFormDefault=\"qualified\">\r\n");

			foreach (string include in includes)
				sb.AppendFormat("\t<xs:include schemaLocation=\"{0}.xsd\" />\r\n", include);
			// Emptied after use so the same names are not repeated by a later heading in the same
			// run.
			includes = new StringCollection();
			return sb.ToString();
		}

		/// <summary>
		/// Emits the enum as a simpleType restricting xs:string, with inner lines at nesting + 1
		/// and nesting + 2; standalone output is wrapped in its own heading and closing tag.
		/// </summary>
		protected override string RenderEnumerator(Enumerator en, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			if (standalone)
				sb.Append(RenderHeading(en.Container));
			sb.AppendFormat("{0}<xs:simpleType name=\"{1}\">\r\n", LineStart(nesting), en.Name);
			sb.AppendFormat("{0}<xs:restriction base=\"xs:string\">\r\n", LineStart(nesting + 1));

			// Only the value names are written, so an enum value Red = 5 appears as
			// <xs:enumeration value="Red" />; the numbers are not part of the schema.
			foreach (EnumeratorValue val in en.Values)
				sb.AppendFormat("{0}<xs:enumeration value=\"{1}\" />\r\n", LineStart(nesting + 2), val.Name);

			sb.AppendFormat("{0}</xs:restriction>\r\n", LineStart(nesting + 1));
			sb.AppendFormat("{0}</xs:simpleType>", LineStart(nesting));
			if (standalone)
				sb.Append("\r\n</xs:schema>");
			return sb.ToString();
		}

		/// <summary>
		/// Delegates have no schema form and yield empty text in every mode.
		/// </summary>
		protected override string RenderDelegate(Delegate del, bool standalone, int nesting)
		{
			return string.Empty;
		}

		/// <summary>
		/// Shared by classes, structs and interfaces: writes one complexType with a sequence of
		/// element properties and then its XML attributes, followed by one extra complexType per
		/// XmlArray wrapper; when standalone it adds the root element, heading and closing tag.
		/// </summary>
		private string RenderMemberContainer(MemberContainer mc, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			// Runs before the heading is built, and adds the non-primitive element types to
			// includes.
			Properties elems = GetElements(mc);
			bool txt = HasText(mc);
			// A property marked XmlText makes the type mixed, letting text appear between its
			// child elements.
			sb.AppendFormat("{0}<xs:complexType name=\"{1}\"{2}>\r\n", LineStart(1), mc.Name, txt ? " mixed=\"true\"" : string.Empty);
			// The sequence wrapper is written only when at least one element exists, both here and
			// at its closing tag below.
			if (elems.Count > 0)
				sb.AppendFormat("{0}<xs:sequence>\r\n", LineStart(2));
			Hashtable hs = new Hashtable();
			foreach (Property p in elems)
			{
				// An XmlArray property becomes an optional element whose type is named after the
				// wrapper itself, defined after the main type; XmlArray("Items") with
				// XmlArrayItem("Item") gives <xs:element name="Items" type="Items" minOccurs="0"
				// />. Other elements take their XSD type, with p.Array giving minOccurs 0 and
				// maxOccurs unbounded, or exactly one otherwise.
				if (IsXmlArray(p))
				{
					sb.AppendFormat("{0}<xs:element name=\"{1}\" type=\"{1}\" minOccurs=\"0\" />\r\n", LineStart(3), GetXmlName(p));
					// Keyed by wrapper name, so array properties in the same container may share
					// an item type.
					hs[GetXmlName(p)] = GetArrayType(p);
				}
				else
					sb.AppendFormat("{0}<xs:element name=\"{1}\" type=\"{2}\" minOccurs=\"{3}\" maxOccurs=\"{4}\" />\r\n", LineStart(3), GetXmlName(p), GetXmlType(p.Type), p.Array ? "0" : "1", p.Array ? "unbounded" : "1");
			}
			if (elems.Count > 0)
				sb.AppendFormat("{0}</xs:sequence>\r\n", LineStart(2));

			// Attribute properties are written after the sequence, as XSD requires attributes to
			// follow the content model inside a complexType.
			Properties attrs = GetAttributes(mc);
			foreach (Property p in attrs)
				sb.AppendFormat("{0}<xs:attribute name=\"{1}\" type=\"{2}\" use=\"{3}\" />\r\n", LineStart(2), GetXmlName(p), GetXmlType(p.Type), attribuse);
			sb.AppendFormat("{0}</xs:complexType>", LineStart(1));
			// Hashtable keys come back in hash order, not insertion order, so wrapper types may
			// appear in any order. Continuing the example, Items becomes a complexType holding an
			// optional, unbounded element named Item of type Item.
			foreach (string name in hs.Keys)
			{
				string type = hs[name].ToString();
				sb.AppendFormat("\r\n{0}<xs:complexType name=\"{1}\">\r\n", LineStart(1), name);
				sb.AppendFormat("{0}<xs:sequence>\r\n", LineStart(2));
				sb.AppendFormat("{0}<xs:element name=\"{1}\" type=\"{2}\" minOccurs=\"0\" maxOccurs=\"unbounded\" />\r\n", LineStart(3), type, GetXmlType(type));
				sb.AppendFormat("{0}</xs:sequence>\r\n", LineStart(2));
				sb.AppendFormat("{0}</xs:complexType>", LineStart(1));
			}
			// The root element goes only into the schema of a type that is itself XmlRoot.
			if (standalone)
			{
				string doc = DocumentElement(mc);
				if (doc.Length > 0)
					sb.Append("\r\n\r\n" + doc);
				sb.Append("\r\n</xs:schema>");
			}
			// The heading is evaluated here, after GetElements has filled includes, so a
			// standalone type schema lists the types its elements refer to.
			return (standalone ? RenderHeading(mc.Container) : string.Empty) + sb.ToString();
		}

		/// <summary>
		/// Keeps each name once, so a type used by several properties yields one xs:include.
		/// </summary>
		private void AddInclude(string name)
		{
			if (!includes.Contains(name))
				includes.Add(name);
		}

		/// <summary>
		/// Returns the quoted name of the first attribute starting with XmlRoot, meaning the text
		/// after XmlRoot(" up to the next quote, or the model name when there is none.
		/// </summary>
		private string GetXmlName(MemberContainer mc)
		{
			if (mc.Attributes != null)
				foreach (string att in mc.Attributes)
				{
					string ret = mc.Name;
					if (att.StartsWith("XmlRoot"))
					{
						ret = att.Replace("XmlRoot(\"", string.Empty);
						ret = ret.Substring(0, ret.IndexOf("\""));
						return ret;
					}
				}
			return mc.Name;
		}

		/// <summary>
		/// Item type of an array property: the quoted name from the first XmlArrayItem attribute,
		/// else the property's own type name.
		/// </summary>
		private string GetArrayType(Property p)
		{
			if (p.Attributes != null)
				foreach (string att in p.Attributes)
				{
					string ret = p.Name;
					if (att.StartsWith("XmlArrayItem"))
					{
						ret = att.Replace("XmlArrayItem(\"", string.Empty);
						ret = ret.Substring(0, ret.IndexOf("\""));
						return ret;
					}
				}
			return p.Type;
		}

		/// <summary>
		/// XML name of a property, decided by the first attribute in the list that matches one of
		/// the rules below, tested in this order for each attribute; a property with no matching
		/// attribute keeps its own name.
		/// </summary>
		private string GetXmlName(Property p)
		{
			if (p.Attributes != null)
				foreach (string att in p.Attributes)
				{
					string ret = p.Name;
					if (att.StartsWith("XmlAttribute(\""))
					{
						// The name is the text between the opening quote and the next quote. For
						// example, XmlAttribute("id") yields "id". An attribute with no quoted
						// name keeps the property name.
						ret = att.Replace("XmlAttribute(\"", string.Empty);
						ret = ret.Substring(0, ret.IndexOf("\""));
						return ret;
					}
					if (att.StartsWith("XmlElement(\""))
					{
						ret = att.Replace("XmlElement(\"", string.Empty);
						ret = ret.Substring(0, ret.IndexOf("\""));
						return ret;
					}
					// XmlArrayItem is tested before XmlArray, which shares its prefix; the name
					// then comes from an XmlArray("...") anywhere in the list, so both attributes
					// yield the same wrapper name whichever comes first.
					if (att.StartsWith("XmlArrayItem"))
					{
						foreach (string att2 in p.Attributes)
							if (att2.StartsWith("XmlArray(\""))
							{
								ret = att2.Replace("XmlArray(\"", string.Empty);
								ret = ret.Substring(0, ret.IndexOf("\""));
								return ret;
							}
						return ret;
					}
					// Reached only by XmlArray attributes, since XmlArrayItem was handled above.
					if (att.StartsWith("XmlArray"))
					{
						ret = att.Replace("XmlArray(\"", string.Empty);
						ret = ret.Substring(0, ret.IndexOf("\""));
						return ret;
					}
					if (att.StartsWith("XmlRoot"))
					{
						ret = att.Replace("XmlRoot(\"", string.Empty);
						ret = ret.Substring(0, ret.IndexOf("\""));
						return ret;
					}
				}
			return p.Name;
		}

		/// <summary>
		/// Maps primitive C# type names, in any case, to XSD built-in types; other names pass
		/// through unchanged, so a class Address stays Address and refers to its own complexType.
		/// </summary>
		private string GetXmlType(string type)
		{
			if (!IsPrimative(type))
				return type;
			switch (type.ToLower())
			{
				// Example: "Int" lowers to "int" and yields xs:integer.
				case "int":
				case "system.int32":
					return @"xs:integer";
				case "short":
				case "system.int16":
					return @"xs:short";
				case "byte":
				case "system.byte":
					return @"xs:unsignedByte";
				case "sbyte":
				case "system.sbyte":
					return @"xs:byte";
				case "long":
				case "system.int64":
					return @"xs:long";
				case "uint":
				case "system.uint32":
					return @"xs:unsignedInt";
				case "ulong":
				case "system.uint64":
					return @"xs:unsignedLong";
				case "ushort":
				case "system.uint16":
					return @"xs:unsignedShort";
				case "double":
				case "system.double":
					return @"xs:double";
				case "float":
				case "system.single":
					return @"xs:float";
				case "decimal":
				case "system.decimal":
					return @"xs:decimal";
				case "datetime":
				case "system.datetime":
					return @"xs:dateTime";
				case "string":
				case "system.string":
					return @"xs:string";
				case "bool":
				case "boolean":
				case "system.boolean":
					return @"xs:boolean";
			}
			return type;
		}
		
		/// <summary>
		/// The list is rebuilt from literals on every call.
		/// </summary>
		private bool IsPrimative(string type)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(@"int|system.int32|");
			sb.Append(@"short|system.int16|");
			sb.Append(@"byte|sbyte|system.byte|system.sbyte|");
			sb.Append(@"long|system.int64|");
			sb.Append(@"uint|ulong|ushort|");
			sb.Append(@"system.uint16|system.uint32|system.uint64|");
			sb.Append(@"double|float|decimal|");
			sb.Append(@"system.double|system.single|system.decimal|");
			sb.Append(@"datetime|system.datetime|");
			sb.Append(@"string|system.string|");
			sb.Append(@"bool|boolean|system.boolean");
			// The match is against whole names in the pipe-joined list, with or without the
			// "system." prefix, compared in lower case.
			// For example, "Int32" and "SYSTEM.STRING" both count as primitive.
			string t = type.ToLower();
			foreach (string s in sb.ToString().Split('|'))
				if (s == t || s == "system." + t)
					return true;
			return false;
		}

		/// <summary>
		/// Picks the properties that become child elements. Attributes are read in order and the
		/// first one starting with Xml decides: XmlElement, XmlArray or XmlArrayItem makes an
		/// element, and any other Xml attribute such as XmlAttribute or XmlText keeps it out. With
		/// no Xml attribute, only non-primitive types become elements.
		/// </summary>
		private Properties GetElements(MemberContainer mc)
		{
			Properties elems = new Properties();
			foreach (Property p in mc.Properties)
			{
				if (p.Attributes != null && p.Attributes.Count > 0)
				{
					bool isElem = false, hasAtt = false;
					foreach (string s in p.Attributes)
					{
						if (s.StartsWith("XmlElement") || s.StartsWith("XmlArray"))
						{
							isElem = true;
							hasAtt = true;
							break;
						}
						if (s.StartsWith("Xml"))
						{
							isElem = false;
							hasAtt = true;
							break;
						}
					}
					if (isElem)
					{
						elems.Add(p);
						// Element types that are not primitive are queued as includes for the next
						// heading.
						if (!IsPrimative(p.Type))
							AddInclude(p.Type);
					}
					// A property with any Xml attribute is settled by it and skips the type-based
					// rule below.
					if (hasAtt)
						continue;
				}
				// Example: an untagged Address property becomes an element with an include for
				// Address, while an untagged string property is left for GetAttributes.
				if (!IsPrimative(p.Type))
				{
					elems.Add(p);
					AddInclude(p.Type);
				}
			}
			return elems;
		}

		/// <summary>
		/// Mirror of GetElements: the first Xml attribute decides, with XmlAttribute making an XML
		/// attribute and any other keeping it out; with none, primitive types become attributes. An
		/// untagged property thus lands in exactly one of the two lists, while one marked XmlText
		/// or XmlIgnore lands in neither.
		/// </summary>
		private Properties GetAttributes(MemberContainer mc)
		{
			Properties atts = new Properties();
			foreach (Property p in mc.Properties)
			{
				if (p.Attributes != null && p.Attributes.Count > 0)
				{
					bool isAtt = false, hasAtt = false;
					foreach (string s in p.Attributes)
					{
						if (s.StartsWith("XmlAttribute"))
						{
							isAtt = true;
							hasAtt = true;
							break;
						}
						if (s.StartsWith("Xml"))
						{
							isAtt = false;
							hasAtt = true;
							break;
						}
					}
					if (isAtt)
						atts.Add(p);
					if (hasAtt)
						continue;
				}
				if (IsPrimative(p.Type))
					atts.Add(p);
			}
			return atts;
		}

		/// <summary>
		/// Properties are rendered by RenderMemberContainer; this override yields empty text.
		/// </summary>
		protected override string RenderProperty(Property prp, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			return sb.ToString();
		}

		/// <summary>
		/// A typed collection becomes a complexType holding an unbounded sequence of its item type;
		/// standalone output gets a heading and closing tag of its own.
		/// </summary>
		protected override string RenderCollection(TypedCollection col, bool standalone)
		{
			StringBuilder sb = new StringBuilder();
			if (standalone)
			{
				// Queued before the heading is built so a standalone collection schema includes
				// its item type's file.
				if (!IsPrimative(col.Type))
					AddInclude(col.Type);
				sb.Append(RenderHeading(col.Container));
			}
			// The collection is a complex type holding zero or more elements. Each element is
			// named after the item type and typed with its XSD type.
			sb.AppendFormat("{0}<xs:complexType name=\"{1}\">\r\n", LineStart(1), col.Name);
			sb.AppendFormat("{0}<xs:sequence>\r\n", LineStart(2));
			sb.AppendFormat("{0}<xs:element name=\"{1}\" type=\"{2}\" minOccurs=\"0\" maxOccurs=\"unbounded\"/>\r\n", LineStart(3), col.Type, GetXmlType(col.Type));
			sb.AppendFormat("{0}</xs:sequence>\r\n", LineStart(2));
			// Unlike the other types, this closing tag ends with a line break, so the schema's
			// closing tag below starts on a new line without one being added.
			sb.AppendFormat("{0}</xs:complexType>\r\n", LineStart(1));
			if (standalone)
				sb.Append("</xs:schema>");
			return sb.ToString();
		}

		#region Types

		/// <summary>
		/// Interfaces, classes and structs all share the same complexType rendering.
		/// </summary>
		protected override string RenderInterface(Interface ntf, bool standalone, int nesting)
		{
			return RenderMemberContainer(ntf, standalone, nesting);
		}

		protected override string RenderClass(Class cls, bool standalone, int nesting)
		{
			return RenderMemberContainer(cls, standalone, nesting);
		}

		protected override string RenderStruct(Struct str, bool standalone, int nesting)
		{
			return RenderMemberContainer(str, standalone, nesting);
		}

		/// <summary>
		/// Constructors, events, fields, indexers, methods, operators and parameters render as
		/// empty text; of a type's members, only properties reach the output.
		/// </summary>
		protected override string RenderConstructor(Constructor ctor, int nesting)
		{
			return string.Empty;
		}

		protected override string RenderEvent(Event vnt, int nesting)
		{
			return string.Empty;
		}

		protected override string RenderField(Field fld, int nesting)
		{
			return string.Empty;
		}

		protected override string RenderIndexer(Indexer ndr, int nesting)
		{
			return string.Empty;
		}

		protected override string RenderMethod(Method mth, int nesting)
		{
			return string.Empty;
		}

		protected override string RenderOperatorConverter(OperatorConverter oc, int nesting)
		{
			return string.Empty;
		}

		protected override string RenderOperatorOverload(OperatorOverload oo, int nesting)
		{
			return string.Empty;
		}

		protected override string RenderParameter(Parameter p)
		{
			return string.Empty;
		}
		#endregion

		#region Modifiers

		/// <summary>
		/// Modifiers carry no meaning in the schema, so each renders as empty text or an empty
		/// array.
		/// </summary>
		public override string RenderMemberScopeModifier(MemberScopeModifier smod)
		{
			return string.Empty;
		}

		public override string RenderOperationModifier(OperationModifier omod)
		{
			return string.Empty;
		}

		public override string RenderFieldModifier(FieldModifier fmod)
		{
			return string.Empty;
		}

		public override string RenderOperatorModifier(OperatorModifier omod)
		{
			return string.Empty;
		}

		public override string RenderParameterModifier(ParameterModifier pmod)
		{
			return string.Empty;
		}

		public override string[] RenderVisibilityModifiers(VisibilityModifiers vmods)
		{
			return new string[0];
		}

		public override string[] RenderInheritanceModifiers(InheritanceModifiers imods)
		{
			return new string[0];
		}
		#endregion

		#region Primatives

		/// <summary>
		/// Maps the model's primitive enum to an XSD type; Char has no separate counterpart here
		/// and becomes xs:string.
		/// </summary>
		public override string RenderPrimative(PrimativeType pt)
		{
			switch (pt)
			{
				case PrimativeType.Bool:
					return @"xs:boolean";
				case PrimativeType.Byte:
					return @"xs:unsignedByte";
				case PrimativeType.Char:
					return @"xs:string";
				case PrimativeType.Decimal:
					return @"xs:decimal";
				case PrimativeType.Int:
					return @"xs:int";
				case PrimativeType.Long:
					return "xs:long";
				case PrimativeType.SByte:
					return "xs:byte";
				case PrimativeType.Short:
					return "xs:short";
				case PrimativeType.String:
					return "xs:string";
				case PrimativeType.UInt:
					return "xs:unsignedInt";
				case PrimativeType.ULong:
					return "xs:unsignedLong";
				case PrimativeType.UShort:
					return "xs:unsignedShort";
				// Void, Null and Object yield empty text.
				case PrimativeType.Void:
					return "";
				case PrimativeType.Null:
					return "";
				case PrimativeType.Object:
					return "";
				case PrimativeType.Double:
					return "xs:double";
				case PrimativeType.Float:
					return "xs:float";
				case PrimativeType.Date:
					return "xs:dateTime";
				// Any other value falls back to xs:string.
				default:
					return "xs:string";
			}
		}
		#endregion
		#endregion
	}
}
