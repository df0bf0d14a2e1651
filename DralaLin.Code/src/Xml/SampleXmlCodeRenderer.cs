/*
 * Produces XML Schema text from a code model. Each namespace becomes an xs:schema heading followed
 * by xs:simpleType entries for enumerators and xs:complexType entries for classes, interfaces and
 * structs, and the namespaces are joined into one XML source pack. Properties are split into child
 * elements or attributes by their Xml-prefixed attribute strings, with a fallback on whether the
 * type is in the primitive list. The includes field is shared state: GetElements adds
 * non-primitive property types to it, and RenderHeading writes it out as xs:include lines and then
 * clears it. Which heading shows an include therefore depends on call order. Delegates,
 * collections and member-level parts render as empty text.
 */
using System;
using System.Collections.Specialized;
using System.Text;

using DralaLin.Code.Generation;
using DralaLin.Text;

namespace DralaLin.Code.Xml
{
	/// <summary>
	/// Renders source code to a sample XML schema.
	/// </summary>
	public class SampleXmlCodeRenderer : AbstractCodeRenderer
	{
		/// <summary>
		/// Type names to emit as xs:include lines. AddInclude keeps it free of duplicates, and
		/// RenderByPackage and each RenderHeading call empty it.
		/// </summary>
		StringCollection includes = new StringCollection();

		#region Public Properties: AbstractCodeRenderer

		/// <summary>
		/// Gets or sets a flag to determine how the output will be broken.
		/// </summary>
		/// <remarks>
		/// ByPackage will render all in one package.
		/// ByNamespace will break each namespace into a package.
		/// ByContainer will break each type into its own package.
		/// </remarks>
		[System.ComponentModel.Category("Output"), System.ComponentModel.Description("Determines how the output will be broken.  Package is all in one.  Namespace is by namespace.  Member container dumps all types in their own source pack, and groups all enums in one, and all delegates in one.  By type renders all entities to their own source pack.")]
		public override RenderMode RenderMode
		{
			// The getter reports ByPackage whatever was set, since the setter accepts no other
			// value.
			get { return RenderMode.ByPackage; }
			set 
			{ 
				// Any other mode throws ArgumentException before the base is touched, so the base
				// value can only be set to ByPackage.
				if(value != RenderMode.ByPackage)
				{
					throw new ArgumentException("SampleXmlCodeRenderer only supports ByPackage.");
				}

				base.RenderMode = value; 
			}
		}

		#endregion

		#region Protected Methods: AbstractCodeRenderer

		/// <summary>
		/// Renders a source package in packages.
		/// </summary>
		/// <remarks>All namespaces are rendered into their own packages.</remarks>
		/// <param name="pkg"></param>
		/// <returns></returns>
		protected override SourcePack RenderByPackage(Package pkg)
		{
			// Starts each package with no pending includes, so names from an earlier render do not
			// carry into this one.
			includes = new StringCollection();

			SourcePacks results = new SourcePacks();
			// Namespaces are rendered in order, and RenderByNamespace writes its heading before
			// its types. Includes gathered from one namespace's types therefore appear in the next
			// namespace's heading, and those from the last namespace are not written by this
			// method.
			foreach(Namespace tmp in pkg.Namespaces)
			{
				results.Add(this.RenderByNamespace(tmp));
			}

			// A null or empty package name falls back to "Schema" as the pack name.
			string namespaceName = "Schema";
			if(pkg.Name != null && !pkg.Name.Equals(string.Empty))
			{
				namespaceName = pkg.Name;
			}

			

			// Combine XSDs.
			SourcePack sp = new SourcePack(namespaceName);

			// The flag keeps the separator off the first pack. Each later pack has the separator
			// added to its own Code before that Code is joined in, so those packs are changed as a
			// side effect.
			bool first = true;
			foreach(SourcePack tsp in results)
			{
				if(!first) tsp.Code += "\r\n\r\n";
				sp.Code += tsp.Code;
				first = false;
			}

			sp.LanguageDescription = LanguageDescription.XML;
			return sp;
		}

		/// <summary>
		/// Renders a namespace, and all of its members.
		/// </summary>
		/// <param name="ns"></param>
		/// <returns></returns>
		protected override SourcePack RenderByNamespace(Namespace ns)
		{
			// The pack is named after the namespace; RenderByPackage reads only its Code.
			SourcePack pack = new SourcePack(ns.Name);
			pack.LanguageDescription = LanguageDescription.XML;
			StringBuilder outp = new StringBuilder();
			// The heading comes first and flushes the pending includes, so it holds only names
			// collected before this call.
			outp.Append(RenderHeading(ns));

			// Total item count used as the progress maximum. For example, 2 enumerators and 3
			// classes give 5, and the counter i runs from 1 to 5 as each item starts.
			int max = 
				ns.Enumerators.Count +
				ns.Delegates.Count +
				ns.Interfaces.Count +
				ns.Classes.Count +
				ns.Structs.Count +
				ns.Collections.Count;

			int i = 0;

			// Enumerators and delegates are followed by a blank line, the other kinds by a single
			// line break.
			foreach (Enumerator el in ns.Enumerators)
			{
				FireProgress(max, ++i, "Rendering enum " + el.Name);
				outp.Append(this.RenderEnumerator(el, false, 0));
				outp.Append("\r\n\r\n");
			}

			// Handle top level delegate declarations.
			foreach (Delegate del in ns.Delegates)
			{
				FireProgress(max, ++i, "Rendering delegate " + del.Name);
				// RenderDelegate returns an empty string, so each delegate contributes only its
				// separator.
				outp.Append(this.RenderDelegate(del, false, 0));
				outp.Append("\r\n\r\n");
			}

			// Handle interfaces.
			foreach (Interface ntf in ns.Interfaces)
			{
				FireProgress(max, ++i, "Rendering interface " + ntf.Name);
				outp.Append(this.RenderInterface(ntf, false, 0));
				outp.Append("\r\n");
			}

			// Handle classes.
			foreach (Class cls in ns.Classes)
			{
				FireProgress(max, ++i, "Rendering class " + cls.Name);
				outp.Append(this.RenderClass(cls, false, 0));
				outp.Append("\r\n");
			}

			// Handle structs.
			foreach (Struct str in ns.Structs)
			{
				FireProgress(max, ++i, "Rendering struct " + str.Name);
				outp.Append(this.RenderStruct(str, false, 0));
				outp.Append("\r\n");
			}

			foreach (TypedCollection col in ns.Collections)
			{
				FireProgress(max, ++i, "Rendering collection " + col.Name);
				// RenderCollection also returns an empty string, so collections add only line
				// breaks.
				outp.Append(this.RenderCollection(col, false));
				outp.Append("\r\n");
			}

			// A current value of 0 with the completion message ends the progress sequence.
			FireProgress(max, 0, "Render complete.");

			pack.Code = outp.ToString();
			return pack;
		}

		protected override SourcePacks RenderByContainer(Namespace ns)
		{
			// Container mode wraps the namespace in a one-namespace package and reuses
			// RenderByPackage, so it yields a single pack named "Sample Xml".
			Package pkg = new Package("Sample Xml");
			pkg.Namespaces.Add(ns);

			SourcePacks packs = new SourcePacks();
			packs.Add(this.RenderByPackage(pkg));

			return packs ;
		}

		protected override SourcePacks RenderByType(Namespace ns)
		{
			// Type mode takes the same single-pack path as RenderByContainer.
			Package pkg = new Package("Sample Xml");
			pkg.Namespaces.Add(ns);

			SourcePacks packs = new SourcePacks();
			packs.Add(this.RenderByPackage(pkg));

			return packs;
		}

		protected override string RenderHeading(Namespace ns)
		{
			StringBuilder outp = new StringBuilder();
			// Opens the schema with xs bound to the W3C XML Schema namespace and qualified element
			// form. No closing tag is written here; the standalone paths of RenderEnumerator and
			// RenderMemberContainer append one.
			outp.Append("<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" elementFormDefault=\"qualified\">\r\n");
			
			foreach(string name in includes)
			{
				// Each pending name becomes a reference to a file of that name with .xsd added;
				// for example, Address gives Address.xsd.
				outp.AppendFormat("\t<xs:include schemaLocation=\"{0}.xsd\" />\r\n", name);
			}
			
			// Clearing here means each collected name is written by one heading only.
			includes = new StringCollection();

			return outp.ToString();
		}

		protected override string RenderEnumerator(Enumerator en, bool standalone, int nesting)
		{
			StringBuilder outp = new StringBuilder();

			// Standalone output is a full schema, with the heading first and the closing tag last.
			// Enumerators add no includes, so building the heading before the body leaves nothing
			// out.
			if(standalone)
			{
				outp.Append(RenderHeading(en.Container));
			}

			// type declaration
			outp.AppendFormat("{0}<xs:simpleType name=\"{1}\">\r\n", LineStart(nesting), en.Name);

			// restriction
			outp.AppendFormat("{0}<xs:restriction base=\"xs:string\">\r\n", LineStart(nesting + 1));

			// values
			foreach (EnumeratorValue ev in en.Values)
			{
				// Only each value's Name is written, as an allowed string of the xs:string
				// restriction.
				outp.AppendFormat("{0}<xs:enumeration value=\"{1}\" />\r\n", LineStart(nesting + 2), ev.Name);
			}

			// restriction
			outp.AppendFormat("{0}</xs:restriction>\r\n", LineStart(nesting + 1));

			// type declaration
			outp.AppendFormat("{0}</xs:simpleType>", LineStart(nesting));

			if(standalone)
			{
				outp.Append("\r\n</xs:schema>");
			}

			return outp.ToString();
		}

		/// <summary>
		/// Shared by RenderInterface, RenderClass and RenderStruct. Element properties go inside a
		/// sequence, and attribute lines follow it. Indentation uses fixed LineStart levels 1 to 3,
		/// so the nesting argument does not change the output.
		/// </summary>
		private string RenderMemberContainer(MemberContainer mc, bool standalone, int nesting)
		{
			StringBuilder outp = new StringBuilder();

			// Write type head.
			outp.AppendFormat("{0}<xs:complexType name=\"{1}\">\r\n", LineStart(1), mc.Name);

			// write element children
			Properties elements = GetElements(mc);
			// The sequence wrapper is written only when there is at least one element. A type with
			// none gets its attributes directly under complexType, or an empty complexType if it
			// has no attributes either.
			if(elements.Count > 0)
			{
				outp.AppendFormat("{0}<xs:sequence>\r\n", LineStart(2));
			}
			foreach(Property prp in elements)
			{
				// Array properties become optional and unbounded (minOccurs 0, maxOccurs
				// unbounded); all others must appear exactly once.
				outp.AppendFormat("{0}<xs:element name=\"{1}\" type=\"{2}\" minOccurs=\"{3}\" maxOccurs=\"{4}\" />\r\n", 
					LineStart(3),
					GetXmlName(prp),
					GetXmlType(prp.Type),
					prp.Array ? "0" : "1",
					prp.Array ? "unbounded" : "1");
			}

			if(elements.Count > 0)
			{
				outp.AppendFormat("{0}</xs:sequence>\r\n", LineStart(2));
			}

			// write attribute children
			foreach(Property prp in GetAttributes(mc))
			{
				// Attributes carry no occurrence bounds, and their type text comes from GetXmlType
				// just as for elements.
				outp.AppendFormat("{0}<xs:attribute name=\"{1}\" type=\"{2}\" />\r\n", 
					LineStart(2),
					GetXmlName(prp),
					GetXmlType(prp.Type));
			}

			// write type tail.
			outp.AppendFormat("{0}</xs:complexType>", LineStart(1));

			if(standalone)
			{
				outp.Append("\r\n</xs:schema>");
			}

			// The heading is built only now, after GetElements has collected this type's includes.
			// A standalone schema therefore lists its own dependencies, and the heading then
			// clears them.
			return (standalone? RenderHeading(mc.Container) : string.Empty) + outp.ToString();
		}

		private void AddInclude(string name)
		{
			// Duplicate names are ignored, so each type is listed once per heading.
			if(includes.Contains(name))
			{
				// never mind...
				return;
			}

			includes.Add(name);
		}

		/// <summary>
		/// The first attribute whose text starts with a known Xml prefix decides the name; for
		/// example XmlElement("item") yields item. Text without a closing quote after the prefix
		/// makes Substring throw; an attribute with no quoted name keeps the property name.
		/// </summary>
		private string GetXmlName(Property p)
		{
			if(p.Attributes != null)
			{
				foreach(string attName in p.Attributes)
				{
					// nt is reset to the property name for each attribute, so the XmlArrayItem
					// branch falls back to it when no quoted XmlArray is found.
					string nt = p.Name;
					// Removing the prefix and cutting at the next quote leaves the quoted name;
					// for example, XmlAttribute("id") gives id.
					if(attName.StartsWith("XmlAttribute(\""))
					{
						nt = attName.Replace("XmlAttribute(\"", string.Empty);
						nt = nt.Substring(0, nt.IndexOf("\""));
						return nt;
					}
					else if(attName.StartsWith("XmlElement(\""))
					{
						nt = attName.Replace("XmlElement(\"", string.Empty);
						nt = nt.Substring(0, nt.IndexOf("\""));
						return nt;
					}
					else if(attName.StartsWith("XmlArrayItem"))
					{
						foreach(string att in p.Attributes)
						{
							if(att.StartsWith("XmlArray(\""))
							{
								nt = att.Replace("XmlArray(\"", string.Empty);
								nt = nt.Substring(0, nt.IndexOf("\""));
								return nt;
							}
						}
						// nothing to do
						return nt;
					}
					else if(attName.StartsWith("XmlArray"))
					{
						nt = attName.Replace("XmlArray(\"", string.Empty);
						nt = nt.Substring(0, nt.IndexOf("\""));
						return nt;
					}
					else if(attName.StartsWith("XmlRoot"))
					{
						nt = attName.Replace("XmlRoot(\"", string.Empty);
						nt = nt.Substring(0, nt.IndexOf("\""));
						return nt;
					}
				}
			}

			// Reached when no attribute starts with a recognised Xml prefix, or when the list is
			// null or empty.
			return p.Name;
		}

		private string GetXmlType(string type)
		{
			// Non-primitive names pass through unchanged as the type text.
			if(this.IsPrimative(type) == false)
			{
				return type;
			}

			// Matching is on the lowercased name. The results are sample values such as 1, 1.0 or
			// true, not xs: type names.
			switch(type.ToLower())
			{
				case "int":
				case "system.int32":
				case "short":
				case "system.int16":
				case "byte":
				case "system.byte":
				case "system.sbyte":
				case "sbyte":
				case "long":
				case "system.int64":
				case "uint":
				case "system.uint32":
				case "ulong":
				case "system.uint64":
				case "ushort":
				case "system.uint16":
					return "1";
				case "double":
				case "system.double":
				case "float":
				case "system.single":
				case "decimal":
				case "system.decimal":
					return "1.0";
				case "datetime":
				case "system.datetime":
					// Uses the current local time when rendering, so output differs between runs.
					return DateTime.Now.ToString("yyyy-MM-ddThh:mm:ss");
				case "string":
				case "system.string":
					return "string";
				case "bool":
				case "boolean":
				case "system.boolean":
					return "true";
				// Reached for names that IsPrimative accepts only through its system. test. For
				// example, Int32 lowercases to int32, IsPrimative matches system.int32, no case
				// lists int32, so Int32 is returned unchanged.
				default:
					return type;
			}
		}

		/// <summary>
		/// A whole-name test against the joined list, with or without the "system." prefix;
		/// comparison ignores case.
		/// </summary>
		private bool IsPrimative(string type)
		{
			// The list is rebuilt on every call.
			StringBuilder pat = new StringBuilder();
			pat.Append("int|system.int32|");
			pat.Append("short|system.int16|");
			pat.Append("byte|sbyte|system.byte|system.sbyte|");
			pat.Append("long|system.int64|");
			pat.Append("uint|ulong|ushort|");
			pat.Append("system.uint16|system.uint32|system.uint64|");
			pat.Append("double|float|decimal|");
			pat.Append("system.double|system.single|system.decimal|");
			pat.Append("datetime|system.datetime|");
			pat.Append("string|system.string|");
			pat.Append("bool|boolean|system.boolean");

			// A null type throws here. Example: Int16 becomes int16, which matches the entry
			// system.int16 through the prefixed comparison.
			string t = type.ToLower();
			foreach(string s in pat.ToString().Split('|'))
				if(s == t || s == "system." + t)
					return true;
			return false;
		}

		/// <summary>
		/// Returns the properties that become child elements. It also registers each non-primitive
		/// element type with AddInclude, so calling it changes the pending includes.
		/// </summary>
		private Properties GetElements(MemberContainer mc)
		{
			Properties results = new Properties();

			foreach(Property p in mc.Properties)
			{
				if(p.Attributes != null && p.Attributes.Count > 0)
				{
					bool ele = false;
					bool rtn = false;
					foreach(string att in p.Attributes)
					{
						// Only the first attribute starting with Xml decides. XmlElement and
						// XmlArray (including XmlArrayItem) make an element, and any other Xml
						// attribute, such as XmlAttribute, excludes the property. Attributes that
						// do not start with Xml are skipped.
						if(att.StartsWith("XmlElement") || att.StartsWith("XmlArray"))
						{
							ele = true;
							rtn = true;
							break;
						}
						else if(att.StartsWith("Xml"))
						{
							ele = false;
							rtn = true;
							break;
						}
					}
					if(ele)
					{
						results.Add(p);
					
						if(!this.IsPrimative(p.Type))
						{
							// Add to includes.
							this.AddInclude(p.Type);
						}
					}
					// A deciding Xml attribute ends handling of the property and bypasses the
					// type-based default below.
					if(rtn)
					{
						continue;
					}
				}

				// Default when no Xml attribute decides: non-primitive types become elements, and
				// primitives are left to GetAttributes.
				if(!this.IsPrimative(p.Type))
				{
					results.Add(p);
					
					AddInclude(p.Type);
				}
			}

			return results;
		}

		/// <summary>
		/// Uses the same first-Xml-attribute rule as GetElements, so each property lands in at most
		/// one of the two lists. Without Xml attributes, primitives become attributes and other
		/// types become elements. An Xml attribute other than XmlElement, XmlArray or XmlAttribute
		/// keeps the property out of both.
		/// </summary>
		private Properties GetAttributes(MemberContainer mc)
		{
			Properties results = new Properties();

			foreach(Property p in mc.Properties)
			{
				if(p.Attributes != null && p.Attributes.Count > 0)
				{
					bool atr = false;
					bool rtn = false;
					foreach(string att in p.Attributes)
					{
						if(att.StartsWith("XmlAttribute"))
						{
							atr = true;
							rtn = true;
							break;
						}
						else if(att.StartsWith("Xml"))
						{
							atr = false;
							rtn = true;
							break;
						}
					}
					if(atr)
					{
						results.Add(p);
					}
					if(rtn)
					{
						continue;
					}
				}

				if(this.IsPrimative(p.Type))
				{
					results.Add(p);
				}
			}

			return results;
		}

		/// <summary>
		/// Returns an empty string; RenderMemberContainer builds property output itself and does
		/// not call this.
		/// </summary>
		protected override string RenderProperty(Property prp, int nesting)
		{
			StringBuilder outp = new StringBuilder();

			return outp.ToString();
		}
		
		protected override string RenderCollection(TypedCollection col, bool standalone)
		{
			StringBuilder outp = new StringBuilder();
			return outp.ToString();
		}

		protected override string RenderDelegate(Delegate del, bool standalone, int nesting)
		{
			StringBuilder outp = new StringBuilder();
			return outp.ToString();
		}

		protected override string RenderInterface(Interface ntf, bool standalone, int nesting)
		{
			return this.RenderMemberContainer(ntf, standalone, nesting);
		}

		protected override string RenderClass(Class cls, bool standalone, int nesting)
		{
			return this.RenderMemberContainer(cls, standalone, nesting);
		}

		protected override string RenderStruct(Struct str, bool standalone, int nesting)
		{
			return this.RenderMemberContainer(str, standalone, nesting);
		}

		/// <summary>
		/// Constructors, events, fields, indexers, methods, operators and parameters all render as
		/// empty strings.
		/// </summary>
		protected override string RenderConstructor(Constructor ctor, int nesting)
		{
			StringBuilder outp = new StringBuilder();

			return outp.ToString();
		}
		
		protected override string RenderEvent(Event vnt, int nesting)
		{
			StringBuilder outp = new StringBuilder();

			return outp.ToString();
		}

		protected override string RenderField(Field fld, int nesting)
		{
			StringBuilder outp = new StringBuilder();

			return outp.ToString();
		}

		protected override string RenderIndexer(Indexer ndr, int nesting)
		{
			StringBuilder outp = new StringBuilder();
			
			return outp.ToString();
		}

		protected override string RenderMethod(Method mth, int nesting)
		{
			StringBuilder outp = new StringBuilder();

			return outp.ToString();
		}

		protected override string RenderOperatorConverter(OperatorConverter oc, int nesting)
		{
			StringBuilder outp = new StringBuilder();

			return outp.ToString();
		}

		protected override string RenderOperatorOverload(OperatorOverload oo, int nesting)
		{
			StringBuilder outp = new StringBuilder();

			return outp.ToString();
		}

		protected override string RenderParameter(Parameter p)
		{
			StringBuilder outp = new StringBuilder();

			return outp.ToString();
		}

		/// <summary>
		/// The modifier renderers return empty text or empty arrays, so no modifier appears in the
		/// output.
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
			return new string[]{};
		}

		public override string[] RenderInheritanceModifiers(InheritanceModifiers imods)
		{
			return new string[]{};
		}

		/// <summary>
		/// Sample values in line with GetXmlType: Byte gives 0 and the other integer kinds give 1,
		/// floating and decimal kinds give 1.0, and Date gives the current time. Void, Null and
		/// Object give empty text, and any value without a case falls through to "string".
		/// </summary>
		public override string RenderPrimative(PrimativeType pt)
		{
			switch(pt)
			{
				case PrimativeType.Bool:
					return "true";
				case PrimativeType.Byte:
					return "0";
				case PrimativeType.Char:
					return "c";
				case PrimativeType.Decimal:
					return "1.0";
				case PrimativeType.Int:
					return "1";
				case PrimativeType.Long:
					return "1";
				case PrimativeType.SByte:
					return "1";
				case PrimativeType.Short:
					return "1";
				case PrimativeType.String:
					return "string";
				case PrimativeType.UInt:
					return "1";
				case PrimativeType.ULong:
					return "1";
				case PrimativeType.UShort:
					return "1";
				case PrimativeType.Void:
					return "";
				case PrimativeType.Null:
					return "";
				case PrimativeType.Object:
					return "";
				case PrimativeType.Double:
					return "1.0";
				case PrimativeType.Float:
					return "1.0";
				case PrimativeType.Date:
					return DateTime.Now.ToString("yyyy-MM-ddThh:mm:ss");
			}

			return "string";
		}

		#endregion
	}
}
