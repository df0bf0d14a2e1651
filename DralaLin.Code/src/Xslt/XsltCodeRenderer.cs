using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Security.Policy;
using System.Windows.Forms.Design;
using System.Xml;
using System.Xml.Xsl;

using DralaLin.Code.Generation;
using DralaLin.Code.Serialization;

namespace DralaLin.Code.Xslt
{
	/// <summary>
	/// A code renderer that utilizes an XSL template to format its output.
	/// </summary>
	public class XsltCodeRenderer : AbstractCodeRenderer
	{
		/// <summary>
		/// Kept in step with lang: the Language and LanguageDescription setters each write both
		/// fields.
		/// </summary>
		private OutputLanguage ol;
		/// <summary>
		/// The language to which you wish to render your object model.
		/// </summary>
		protected LanguageDescription lang;

		/// <summary>
		/// The XSL template to which your data will be transformed.
		/// </summary>
		protected string xslt;

		/// <summary>
		/// Constructs the renderer.
		/// </summary>
		public XsltCodeRenderer()
		{
			// Set our intial choices.
			Language = OutputLanguage.CSharp;
		}

		/// <summary>
		/// Determines the specifics of the language that you plan to generate.
		/// </summary>
		[
		Description("Determines the specifics of the language that you plan to generate."),
		Category("Output"),
		]
		public OutputLanguage Language
		{
			get { return ol; }
			set 
			{ 
				// CSharp2 and VBNet2 share the descriptions of CSharp and VBNet. Text, and any
				// value not listed, gets a new plain-text description on each assignment.
				ol = value;
				switch(ol)
				{
					case OutputLanguage.CSharp:
					case OutputLanguage.CSharp2:					lang = LanguageDescription.CSharp;			break;
					case OutputLanguage.VBNet:	
					case OutputLanguage.VBNet2:						lang = LanguageDescription.VBNet;			break;
					case OutputLanguage.Java:						lang = LanguageDescription.Java;			break;
					case OutputLanguage.PseudoNet:					lang = LanguageDescription.PseudoCode;		break;
					case OutputLanguage.SQL:						lang = LanguageDescription.SQL;				break;
					case OutputLanguage.XML:						lang = LanguageDescription.XML;				break;
					default:										lang = new LanguageDescription("Plain Text", "txt", false); break;
				}
			} 
		}

		/// <summary>
		/// Determines the specifics of the language that you plan to generate.
		/// </summary>
		internal LanguageDescription LanguageDescription
		{
			get { return lang; }
			set 
			{ 
				lang = value;
				// Maps back by description name, so a description named C# always yields CSharp,
				// never CSharp2, and VB.Net always yields VBNet. Any unlisted name, including a
				// null one, yields Text. The value itself must not be null.
				switch(lang.Name)
				{
					case "C#":
						ol = OutputLanguage.CSharp;
						break;
					case "VB.Net":
						ol = OutputLanguage.VBNet;
						break;
					case "Pseudo.Net":
						ol = OutputLanguage.PseudoNet;
						break;
					case "Java":
						ol = OutputLanguage.Java;
						break;
					case "SQL":
						ol = OutputLanguage.SQL;
						break;
					case "XML":
						ol = OutputLanguage.XML;
						break;
					default:
						ol = OutputLanguage.Text;
						break;
				}
			} 
		}

		/// <summary>
		/// The path to the XSLT template you wish to use for model rendering.
		/// </summary>
		[
		Description("The path to the XSLT template you wish to use for model rendering."),
		Category("Preference"),
		Editor(typeof(FileNameEditor), typeof(UITypeEditor)),
		]
		public string XSLTFile
		{
			// Transform reads this path on every call, so the template is reopened and recompiled
			// for each output and a change takes effect on the next one. A null or missing path
			// throws there.
			get { return xslt; }
			set { xslt = value; }
		}

		#region Protected Members

		/// <summary>
		/// Transforms an XML document based on this renderer's XSLT template.
		/// </summary>
		/// <param name="name">A package or namespace name.</param>
		/// <param name="doc">The document to transform.</param>
		/// <returns>The resulting SourcePack.</returns>
		protected virtual SourcePack Transform(string name, XmlDocument doc)
		{
			// Hold onto the document in an XPathNavigator.
			System.Xml.XPath.XPathNavigator data = doc.CreateNavigator();
			// Create an XSLT transform.
			XslTransform transform = new XslTransform();
			// Create a resolver.
			XmlResolver resolver = new XmlUrlResolver();
			// Contains the result from the in-memory transformation.
			StringWriter stringWriter = new StringWriter();
			// Create a list of instructions for the XSL file.
			XsltArgumentList args = new XsltArgumentList();
			// The stylesheet's text.
			string template = String.Empty;

			// Open the stylesheet, which is another XML document.
			using(StreamReader sr = new StreamReader(xslt))
			{
				// The stylesheet is read whole into memory and parsed from the string rather than
				// from the file.
				template = sr.ReadToEnd();
				sr.Close();
			}
			// Create a name table.
			XmlNameTable nt = new NameTable();
			// Load the stylesheet.
			XmlTextReader sreader = new XmlTextReader(new StringReader(template), nt);
			// The reader resolves nothing external while parsing the stylesheet text. The resolver
			// passed to Load serves xsl:import and xsl:include, and the one passed to Transform
			// serves document() calls.
			sreader.XmlResolver = null;
			transform.Load(sreader, resolver, new Evidence());

			// Execute the transformation.
			transform.Transform(data, args, stringWriter, resolver);

			// The argument list is empty, so the stylesheet receives no parameters. Leading and
			// trailing whitespace is trimmed before the output is packed under the given name.
			SourcePack sp = new SourcePack(name, stringWriter.ToString().Trim());
			sp.LanguageDescription = lang;
			return sp;
		}

		/// <summary>
		/// Renders a package as a whole.
		/// </summary>
		/// <param name="pkg">The package to render.</param>
		/// <returns>The resulting code in a SourcePack.</returns>
		protected override SourcePack RenderByPackage(Package pkg)
		{
			// Get an XML document.
			PackageSerializer ps = new PackageSerializer();
			// The whole package is serialized, every namespace in it, so the template sees all of
			// it.
			XmlDocument doc = ps.Serialize(pkg);
			// Get a source pack name.
			string name = pkg.Name;
			// The name falls back from the package name to the first namespace's name, then to a
			// fixed name. Only null triggers a fallback.
			if(name == null && pkg.Namespaces.Count > 0)
				name = pkg.Namespaces[0].Name;
			// If the package name is null, that's a problem.
			if(name == null)
				name = "XsltGenerated";
			// Transform.
			return Transform(name, doc);
		}

		/// <summary>
		/// Renders a namespace and its members.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>The resulting code in a SourcePack.</returns>
		protected override SourcePack RenderByNamespace(Namespace ns)
		{
			// The container's Name is overwritten in place, so the caller's package keeps the
			// namespace name afterwards. Every namespace in that package is rendered, not only ns.
			// Without a container, a new package holding only ns is rendered.
			Package p = ns.Container;
			if(p == null)
			{
				p = new Package();
				p.Namespaces.Add(ns);
			}
			p.Name = ns.Name;
			return RenderByPackage(p);
		}

		/// <summary>
		/// Performs a shallow copy of a namespace.
		/// </summary>
		/// <param name="ns">The namespace to copy.</param>
		/// <returns>Such a copy.</returns>
		private Namespace ShallowCopy(Namespace ns)
		{
			// Copies identity only. The type collections start empty so callers can fill them one
			// type at a time. Imports and Attributes are assigned, not copied. The copy points to
			// ns's package without being listed in it.
			Namespace c = new Namespace(ns.Name);
			c.Attributes = ns.Attributes;
			c.Container = ns.Container;
			c.Imports = ns.Imports;
			return c;
		}

		/// <summary>
		/// Renders a namespace's classes, collections, interfaces, structs, delegates, and enumerators.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>The resulting code in SourcePacks.</returns>
		protected override SourcePacks RenderByContainer(Namespace ns)
		{
			// This will hold the results.
			SourcePacks spks = new SourcePacks();
			// We can only send one package at a time.
			Package pkg = new Package();
			// Create a shallow copy.
			Namespace npace = ShallowCopy(ns);
			// Add it to the package.
			pkg.Namespaces.Add(npace);

			#region Loop and transform through our members...

				// Handle classes.
				foreach(Class cls in ns.Classes)
			{
				// One package and one namespace copy are reused for every output. Clearing first
				// leaves exactly this one class in the copy when it is serialized.
				npace.Classes.Clear();
				npace.Classes.Add(cls);
				// The output is named after the type. A null type name falls back to ns's name
				// inside RenderByPackage.
				pkg.Name = cls.Name;
				spks.Add(RenderByPackage(pkg));
			}
			// Emptied after the loop so the last class is not serialized again alongside the
			// collections. Each kind below does the same.
			npace.Classes.Clear();
			// Handle collections.
			foreach(TypedCollection col in ns.Collections)
			{
				npace.Collections.Clear();
				npace.Collections.Add(col);
				pkg.Name = col.Name;
				spks.Add(RenderByPackage(pkg));
			}
			npace.Collections.Clear();
			// Handle interfaces.
			foreach(Interface ntrf in ns.Interfaces)
			{
				npace.Interfaces.Clear();
				npace.Interfaces.Add(ntrf);
				pkg.Name = ntrf.Name;
				spks.Add(RenderByPackage(pkg));
			}
			npace.Interfaces.Clear();
			// Handle structs.
			foreach(Struct strt in ns.Structs)
			{
				npace.Structs.Clear();
				npace.Structs.Add(strt);
				pkg.Name = strt.Name;
				spks.Add(RenderByPackage(pkg));
			}
			npace.Structs.Clear();
			// Handle delegates.
			if(ns.Delegates.Count > 0)
			{
				npace.Delegates.Clear();
				// All delegates go into a single output with this fixed name, whereas RenderByType
				// gives each its own. With no delegates the block is skipped, so no empty output
				// is produced.
				pkg.Name = "Delegates";
				foreach(Delegate del in ns.Delegates)
				{
					npace.Delegates.Add(del);
				}
				spks.Add(RenderByPackage(pkg));
				npace.Delegates.Clear();
			}
			// Handle enumerators.
			if(ns.Enumerators.Count > 0)
			{
				npace.Enumerators.Clear();
				// Enumerators likewise share one output with a fixed name.
				pkg.Name = "Enumerators";
				foreach(Enumerator en in ns.Enumerators)
				{
					npace.Enumerators.Add(en);
				}
				spks.Add(RenderByPackage(pkg));
				npace.Enumerators.Clear();
			}

			#endregion

			// Outputs come in the order classes, collections, interfaces, structs, delegates,
			// enumerators. A namespace with no types yields an empty set.
			return spks;
		}

		/// <summary>
		/// Renders a namespace's classes, collections, interfaces, structs, delegates, and enumerators as separate packages.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>The resulting code in SourcePacks.</returns>
		protected override SourcePacks RenderByType(Namespace ns)
		{
			// This will hold the results.
			SourcePacks spks = new SourcePacks();
			// We can only send one package at a time.
			Package pkg = new Package();
			// Create a shallow copy.
			Namespace npace = ShallowCopy(ns);
			// Add it to the package.
			pkg.Namespaces.Add(npace);

			#region Loop and transform through our members...

				// Handle classes.
				foreach(Class cls in ns.Classes)
			{
				// Same scheme as RenderByContainer, except that delegates and enumerators are also
				// rendered one per output, each named after itself.
				npace.Classes.Clear();
				npace.Classes.Add(cls);
				pkg.Name = cls.Name;
				spks.Add(RenderByPackage(pkg));
			}
			npace.Classes.Clear();
			// Handle collections.
			foreach(TypedCollection col in ns.Collections)
			{
				npace.Collections.Clear();
				npace.Collections.Add(col);
				pkg.Name = col.Name;
				spks.Add(RenderByPackage(pkg));
			}
			npace.Collections.Clear();
			// Handle interfaces.
			foreach(Interface ntrf in ns.Interfaces)
			{
				npace.Interfaces.Clear();
				npace.Interfaces.Add(ntrf);
				pkg.Name = ntrf.Name;
				spks.Add(RenderByPackage(pkg));
			}
			npace.Interfaces.Clear();
			// Handle structs.
			foreach(Struct strt in ns.Structs)
			{
				npace.Structs.Clear();
				npace.Structs.Add(strt);
				pkg.Name = strt.Name;
				spks.Add(RenderByPackage(pkg));
			}
			npace.Structs.Clear();
			// Handle delegates.
			foreach(Delegate del in ns.Delegates)
			{
				npace.Delegates.Clear();
				npace.Delegates.Add(del);
				pkg.Name = del.Name;
				spks.Add(RenderByPackage(pkg));
			}
			npace.Delegates.Clear();
			// Handle enumerators.
			foreach(Enumerator en in ns.Enumerators)
			{
				npace.Enumerators.Clear();
				npace.Enumerators.Add(en);
				pkg.Name = en.Name;
				spks.Add(RenderByPackage(pkg));
			}
			npace.Enumerators.Clear();

			#endregion

			return spks;
		}

		/// <summary>
		/// Renders a namespace's imports declarations.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderHeading(Namespace ns)
		{
			// Headings are left to the template. This method, and each member and modifier
			// renderer below, returns null.
			return null;
		}

		/// <summary>
		/// Renders an enumerator.
		/// </summary>
		/// <param name="en">The enumerator to render.</param>
		/// <param name="standalone">Whether its a standalone type to be rendered.</param>
		/// <param name="nesting">The nesting level of an enumerator.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderEnumerator(Enumerator en, bool standalone, int nesting)
		{
			// Render our results.  We can only send namespace.
			return RenderByNamespace(en.Container).Code;
		}

		/// <summary>
		/// Renders a delegate.
		/// </summary>
		/// <param name="del">The delegate to render.</param>
		/// <param name="standalone">Whether its a standalone type to be rendered.</param>
		/// <param name="nesting">The nesting level of a delegate.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderDelegate(Delegate del, bool standalone, int nesting)
		{
			// Render our results.  We can only send namespace.
			return RenderByNamespace(del.Container).Code;
		}

		/// <summary>
		/// 	Renders an interface type.
		/// </summary>
		/// <param name="ntf">The interface type to render.</param>
		/// <param name="standalone">Whether its a standalone type to be rendered.</param>
		/// <param name="nesting">The nesting level of an interface type.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderInterface(Interface ntf, bool standalone, int nesting)
		{
			// Render our results.  We can only send namespace.
			return RenderByNamespace(ntf.Container).Code;
		}

		/// <summary>
		/// Renders a class type.
		/// </summary>
		/// <param name="cls">The class type to render.</param>
		/// <param name="standalone">Whether its a standalone type to be rendered.</param>
		/// <param name="nesting">The nesting level of a class.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderClass(Class cls, bool standalone, int nesting)
		{
			// Render our results.  We can only send namespace.
			return RenderByNamespace(cls.Container).Code;
		}

		/// <summary>
		/// Renders a struct type.
		/// </summary>
		/// <param name="str">The struct type to render.</param>
		/// <param name="standalone">Whether its a standalone type to be rendered.</param>
		/// <param name="nesting">The nesting level of a struct.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderStruct(Struct str, bool standalone, int nesting)
		{
			// Render our results.  We can only send namespace.
			return RenderByNamespace(str.Container).Code;
		}

		/// <summary>
		/// Renders a collection type.
		/// </summary>
		/// <param name="col">The collection type to render.</param>
		/// <param name="standalone">Whether its a standalone type to be rendered.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderCollection(TypedCollection col, bool standalone)
		{
			// Render our results.  We can only send namespace.
			return RenderByNamespace(col.Container).Code;
		}

		/// <summary>
		/// Renders a constructor.
		/// </summary>
		/// <param name="ctor">The constructor to render.</param>
		/// <param name="nesting">The nesting level of a constructor.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderConstructor(Constructor ctor, int nesting)
		{
			return null;
		}

		/// <summary>
		/// Renders an event.
		/// </summary>
		/// <param name="vnt">The event to render.</param>
		/// <param name="nesting">The nesting level of an event.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderEvent(Event vnt, int nesting)
		{
			return null;
		}

		/// <summary>
		/// Renders a field.
		/// </summary>
		/// <param name="fld">The field to render.</param>
		/// <param name="nesting">The nesting level of a field.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderField(Field fld, int nesting)
		{
			return null;
		}

		/// <summary>
		/// Renders an indexer.
		/// </summary>
		/// <param name="ndr">The indexer to render.</param>
		/// <param name="nesting">The nesting level of an indexer.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderIndexer(Indexer ndr, int nesting)
		{
			return null;
		}

		/// <summary>
		/// Renders a method.
		/// </summary>
		/// <param name="mth">The method to render.</param>
		/// <param name="nesting">The nesting level of a method.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderMethod(Method mth, int nesting)
		{
			return null;
		}

		/// <summary>
		/// Renders an operator converter.
		/// </summary>
		/// <param name="oc">The operator converter to render.</param>
		/// <param name="nesting">The nesting level of an operator converter.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderOperatorConverter(OperatorConverter oc, int nesting)
		{
			return null;
		}

		/// <summary>
		/// Renders an operator overload.
		/// </summary>
		/// <param name="oo">The operator overload to render.</param>
		/// <param name="nesting">The nesting level of an operator overload.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderOperatorOverload(OperatorOverload oo, int nesting)
		{
			return null;
		}

		/// <summary>
		/// Renders a property.
		/// </summary>
		/// <param name="prp">The property to render.</param>
		/// <param name="nesting">The nesting level of a property.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderProperty(Property prp, int nesting)
		{
			return null;
		}

		/// <summary>
		/// Renders a parameter.
		/// </summary>
		/// <param name="p">The parameter to render.</param>
		/// <returns>The resulting code in a string.</returns>
		protected override string RenderParameter(Parameter p)
		{
			return null;
		}

		/// <summary>
		/// Renders a member scope modifier.
		/// </summary>
		/// <param name="smod">The member scope modifier to render.</param>
		/// <returns>The resulting code in a string.</returns>
		public override string RenderMemberScopeModifier(MemberScopeModifier smod)
		{
			return null;
		}

		/// <summary>
		/// Renders an operation modifier.
		/// </summary>
		/// <param name="omod">The operation modifier to render.</param>
		/// <returns>The resulting code in a string.</returns>
		public override string RenderOperationModifier(OperationModifier omod)
		{
			return null;
		}

		/// <summary>
		/// Renders a field modifier.
		/// </summary>
		/// <param name="fmod">The field modifier to render.</param>
		/// <returns>The resulting code in a string.</returns>
		public override string RenderFieldModifier(FieldModifier fmod)
		{
			return null;
		}

		/// <summary>
		/// Renders an operator modifier.
		/// </summary>
		/// <param name="omod">The operator modifier to render.</param>
		/// <returns>The resulting code in a string.</returns>
		public override string RenderOperatorModifier(OperatorModifier omod)
		{
			return null;
		}

		/// <summary>
		/// Renders a parameter modifier.
		/// </summary>
		/// <param name="pmod">the parameter modifier to render.</param>
		/// <returns>The resulting code in a string.</returns>
		public override string RenderParameterModifier(ParameterModifier pmod)
		{
			return null;
		}

		/// <summary>
		/// Renders visibility modifiers.
		/// </summary>
		/// <param name="vmods">The visibility modifiers to render.</param>
		/// <returns>The resulting code in an array of strings.</returns>
		public override string[] RenderVisibilityModifiers(VisibilityModifiers vmods)
		{
			return null;
		}

		/// <summary>
		/// Renders inheritance modifiers.
		/// </summary>
		/// <param name="imods">The inheritance modifiers to render.</param>
		/// <returns>The resulting code in an array of strings.</returns>
		public override string[] RenderInheritanceModifiers(InheritanceModifiers imods)
		{
			return null;
		}

		/// <summary>
		/// Renders a primative.
		/// </summary>
		/// <param name="pt">The primative to render.</param>
		/// <returns>The resulting code in a string.</returns>
		public override string RenderPrimative(PrimativeType pt)
		{
			return null;
		}

		#endregion

	}
}
