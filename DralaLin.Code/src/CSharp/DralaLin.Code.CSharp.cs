/*
 * Turns a code model of packages, namespaces, types and members into C# source text and returns it
 * as SourcePack objects. The namespace-level and package-level entry points decide how output is
 * split: one pack per package or namespace, one pack per grouped kind, or one pack per type. Each
 * entry point calls a per-type renderer, which calls member renderers with a nesting depth that
 * LineStart turns into indentation. The nsp and pkg fields hold the namespace or package being
 * rendered. RenderTypeName reads them to rewrite typed collection names as List<T>, so an entry
 * point must set them before any member text is produced. The preferences for comments, braces and
 * arrays are read on every call rather than captured once.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections;
using System.Text.RegularExpressions;
using System.Reflection;
using DralaLin.Code;
using DralaLin.Code.Generation;

namespace DralaLin.Code.CSharp
{
	/// <summary>
	/// Generates the CSharp source code.
	/// </summary>
	public class CSharp2CodeRenderer : AbstractCodeRenderer
	{
		#region ICodeRenderer Members

		/// <summary>
		/// Represents the comments rendering preference.
		/// </summary>
		private bool compactcomments = true;
		/// <summary>
		/// Represents the default comments rendering preference.
		/// </summary>
		private bool defaultcomments = true;
		/// <summary>
		/// Represents that the opening brace goes on the same line.
		/// </summary>
		private bool bracesameline = true;
		/// <summary>
		/// Represents the templates used by the CSharp renderer.
		/// </summary>
		private Hashtable templates = new Hashtable();
		/// <summary>
		/// Represents the namespace context.
		/// </summary>
		private Namespace nsp = null;
		/// <summary>
		/// Represents the package context.
		/// </summary>
		private Package pkg = null;
		/// <summary>
		/// Represents whether arrays are upped to generic lists.
		/// </summary>
		private bool uparray = false;
		/// <summary>
		/// Gets or sets whether default comments are collapsed to a single line.
		/// </summary>
		[Description("If true, renders default comments collapsed to a single line per tag type.")]
		[Category("Preference")]
		public bool CompactComments
		{
			// Only affects placeholder comments that the renderer adds itself; comment lines
			// supplied by the model are written the same way whatever this is set to.
			get { return compactcomments; }
			set { compactcomments = value; }
		}
		/// <summary>
		/// Gets or sets whether empty inline comments are rendered.
		/// </summary>
		[Description("If true, renders empty comments by default.")]
		[Category("Output")]
		public bool DefaultComments
		{
			// Checked by every type and member renderer before it writes placeholder summary,
			// param and returns tags. When false, only the model's own comment lines appear in the
			// output.
			get { return defaultcomments; }
			set { defaultcomments = value; }
		}
		/// <summary>
		/// Gets or sets whether the opening brace goes to a new line or not.
		/// </summary>
		[Category("Preference")]
		[Description("If true, renders starting braces on the same line.")]
		public bool BraceSameLine
		{
			// Read by GetBrace on each call, so changing it between renders changes brace
			// placement for every declaration, including the namespace line.
			get { return bracesameline; }
			set { bracesameline = value; }
		}
		/// <summary>
		/// Gets or sets whether arrays are upped to generic lists.
		/// </summary>
		[Description("Changes arrays to generic Lists.")]
		[Category("Preference")]
		public bool ArrayToGenericList
		{
			// When true, array fields and non-abstract array properties are written as List<T>
			// instead of T[]. Abstract properties, indexers, methods and parameters keep the []
			// form.
			get { return uparray; }
			set { uparray = value; }
		}
		/// <summary>
		/// Gets or sets the templates used in rendering.
		/// </summary>
		[Editor(typeof(DralaLin.Forms.Design.StringCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("System")]
		[Description("Contains the XSLT templates used for renderering things like collections.")]
		public Hashtable Templates
		{
			// Only the entry keyed collection is read, by RenderCollection. Its value is converted
			// with ToString and handed to the collection generator as its template.
			get { return templates; }
			set { templates = value; }
		}
		/// <summary>
		/// Renders the source code by Package.
		/// </summary>
		/// <param name="pkg">The package to render.</param>
		/// <returns>Returns a SourcePack.</returns>
		protected override SourcePack RenderByPackage(Package pkg)
		{
			// Stored so RenderTypeName can fall back to scanning every namespace in the package.
			// RenderByNamespace also sets nsp during the loop below, and nsp is checked first.
			this.pkg = pkg;
			SourcePacks packs = new SourcePacks();
			// Each namespace is rendered as a complete unit with its own using lines, namespace
			// keyword and closing brace, and the results are collected before joining.
			foreach(Namespace ns in pkg.Namespaces)
				packs.Add(RenderByNamespace(ns));
			// A package without a name produces a pack named Package.
			SourcePack p = new SourcePack(pkg.Name != null? pkg.Name : "Package");
			bool first = true;
			foreach(SourcePack sp in packs)
			{
				// Two line breaks are appended to every namespace block except the first, before
				// it is concatenated. With three namespaces the result is block1, block2 with a
				// leading gap, block3 with a leading gap, and no trailing gap.
				if(!first)
					sp.Code += "\r\n\r\n";
				p.Code += sp.Code;
				first = false;
			}
			p.LanguageDescription = LanguageDescription.CSharp;
			return p;
		}
		/// <summary>
		/// Renders the source code by namespace.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>Returns a SourcePack.</returns>
		protected override SourcePack RenderByNamespace(Namespace ns)
		{
			// Set before any member is rendered, so type names used inside this namespace are
			// resolved against its own typed collections.
			this.nsp = ns;
			SourcePack p = new SourcePack(ns.Name);
			p.LanguageDescription = LanguageDescription.CSharp;
			StringBuilder sb = new StringBuilder();
			// The heading writes the using lines and opens the namespace brace. The matching
			// closing brace is appended after all the types.
			sb.Append(RenderHeading(ns));
			// Total number of types, used as the progress range. n counts up from one as each type
			// starts, so with 2 enums and 3 classes the progress reports 1 through 5 out of 5.
			int l = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count;
			int n = 0;
			foreach(Enumerator e in ns.Enumerators)
			{
				FireProgress(l, ++n, "Rendering enum " + e.Name);
				// Nesting 1 indents the type one level inside the namespace. Standalone false
				// stops the renderer from adding a second heading.
				sb.Append(RenderEnumerator(e, false, 1));
				sb.Append("\r\n");
			}
			foreach(Delegate d in ns.Delegates)
			{
				FireProgress(l, ++n, "Rendering delegate " + d.Name);
				sb.Append(RenderDelegate(d, false, 1));
				sb.Append("\r\n");
			}
			foreach(Interface i in ns.Interfaces)
			{
				FireProgress(l, ++n, "Rendering interface " + i.Name);
				sb.Append(RenderInterface(i, false, 1));
				sb.Append("\r\n");
			}
			foreach(Class c in ns.Classes)
			{
				FireProgress(l, ++n, "Rendering class " + c.Name);
				sb.Append(RenderClass(c, false, 1));
				sb.Append("\r\n");
			}
			foreach(Struct s in ns.Structs)
			{
				FireProgress(l, ++n, "Rendering struct " + s.Name);
				sb.Append(RenderStruct(s, false, 1));
				sb.Append("\r\n");
			}
			// Closes the namespace block opened by RenderHeading.
			sb.Append("}");
			p.Code = sb.ToString();
			// A position of zero, reported after every type is done, signals completion to
			// progress listeners.
			FireProgress(l, 0, "Render complete.");
			return p;
		}
		/// <summary>
		/// Renders the source code by namespace as separate code units.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>Returns a SourcePacks.</returns>
		protected override SourcePacks RenderByContainer(Namespace ns)
		{
			// Splits output by kind: all enums share one pack, all delegates share another, and
			// each interface, class and struct gets a pack of its own.
			this.nsp = ns;
			SourcePacks packs = new SourcePacks();
			int l = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count;
			int n = 0;
			// The enum and delegate packs are created only when the namespace has at least one
			// member of that kind, so no pack holding just a heading is produced.
			if(ns.Enumerators.Count > 0)
			{
				// The pack name is the namespace name plus a suffix, for example Shapes_Enums for
				// a namespace named Shapes.
				SourcePack p = new SourcePack(ns.Name + "_Enums");
				p.LanguageDescription = LanguageDescription.CSharp;
				// A grouped pack wraps all its members in one heading and one closing brace, so
				// each member is rendered with standalone false.
				p.Code = RenderHeading(ns);
				int x = 0;
				foreach(Enumerator e in ns.Enumerators)
				{
					FireProgress(l, ++n, "Rendering enum " + e.Name);
					p.Code += RenderEnumerator(e, false, 1);
					// After the pre-increment, x is the number of enums rendered so far. A line
					// break goes only between enums, so the last one is followed directly by the
					// namespace brace.
					if(++x < ns.Enumerators.Count)
						p.Code += "\r\n";
				}
				p.Code += "}";
				if(p.Code != null && p.Code.Length > 0)
					packs.Add(p);
			}
			if(ns.Delegates.Count > 0)
			{
				// Delegates are grouped exactly like enums, in a pack named with the _Delegates
				// suffix.
				SourcePack p = new SourcePack(ns.Name + "_Delegates");
				p.LanguageDescription = LanguageDescription.CSharp;
				p.Code = RenderHeading(ns);
				int x = 0;
				foreach(Delegate d in ns.Delegates)
				{
					FireProgress(l, ++n, "Rendering delegate " + d.Name);
					p.Code += RenderDelegate(d, false, 1);
					if(++x < ns.Delegates.Count)
						p.Code += "\r\n";
				}
				p.Code += "}";
				if(p.Code != null && p.Code.Length > 0)
					packs.Add(p);
			}
			foreach(Interface i in ns.Interfaces)
			{
				FireProgress(l, ++n, "Rendering interface " + i.Name);
				SourcePack p = new SourcePack(i.Name);
				p.LanguageDescription = LanguageDescription.CSharp;
				// Standalone true makes RenderInterface write the heading and the closing
				// namespace brace itself, as long as the interface has a container.
				p.Code += RenderInterface(i, true, 1);
				packs.Add(p);
			}
			foreach(Class c in ns.Classes)
			{
				FireProgress(l, ++n, "Rendering class " + c.Name);
				SourcePack p = new SourcePack(c.Name);
				p.LanguageDescription = LanguageDescription.CSharp;
				p.Code += RenderClass(c, true, 1);
				packs.Add(p);
			}
			foreach(Struct s in ns.Structs)
			{
				FireProgress(l, ++n, "Rendering struct " + s.Name);
				SourcePack p = new SourcePack(s.Name);
				p.LanguageDescription = LanguageDescription.CSharp;
				p.Code += RenderStruct(s, true, 1);
				packs.Add(p);
			}
			FireProgress(l, 0, "Render complete.");
			return packs;
		}
		/// <summary>
		/// Renders the source code by namespace as separate code units.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>Returns a SourcePacks.</returns>
		protected override SourcePacks RenderByType(Namespace ns)
		{
			// Like RenderByContainer, except that enums and delegates also get one pack each,
			// named after the type.
			this.nsp = ns;
			SourcePacks packs = new SourcePacks();
			int l = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count;
			int n = 0;
			foreach(Enumerator e in ns.Enumerators)
			{
				FireProgress(l, ++n, "Rendering enum " + e.Name);
				SourcePack p = new SourcePack(e.Name);
				p.LanguageDescription = LanguageDescription.CSharp;
				// Each pack is a full compilation unit with its own using lines and namespace
				// block.
				p.Code += RenderEnumerator(e, true, 1);
				packs.Add(p);
			}
			foreach(Delegate d in ns.Delegates)
			{
				FireProgress(l, ++n, "Rendering delegate " + d.Name);
				SourcePack p = new SourcePack(d.Name);
				p.LanguageDescription = LanguageDescription.CSharp;
				p.Code += RenderDelegate(d, true, 1);
				packs.Add(p);
			}
			foreach(Interface i in ns.Interfaces)
			{
				FireProgress(l, ++n, "Rendering interface " + i.Name);
				SourcePack p = new SourcePack(i.Name);
				p.LanguageDescription = LanguageDescription.CSharp;
				p.Code += RenderInterface(i, true, 1);
				packs.Add(p);
			}
			foreach(Class c in ns.Classes)
			{
				FireProgress(l, ++n, "Rendering class " + c.Name);
				SourcePack p = new SourcePack(c.Name);
				p.LanguageDescription = LanguageDescription.CSharp;
				p.Code += RenderClass(c, true, 1);
				packs.Add(p);
			}
			foreach(Struct s in ns.Structs)
			{
				FireProgress(l, ++n, "Rendering struct " + s.Name);
				SourcePack p = new SourcePack(s.Name);
				p.LanguageDescription = LanguageDescription.CSharp;
				p.Code = RenderStruct(s, true, 1);
				packs.Add(p);
			}
			FireProgress(l, 0, "Render complete.");
			return packs;
		}
		/// <summary>
		/// Renders the heading for a Namespace.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns>Returns the rendered Namespace as text.</returns>
		protected override string RenderHeading(Namespace ns)
		{
			StringBuilder sb = new StringBuilder();
			// Records whether the import list already names the generic collections namespace, so
			// its using line is written only once.
			bool genericsIncluded = false;
			foreach(string s in ns.Imports)
			{
				sb.AppendFormat("using {0};\r\n", s);
				if(s.Equals("System.Collections.Generic"))
					genericsIncluded = true;
			}
			// The generic collections using line is always present, so the List<T> names produced
			// by RenderTypeName or ArrayToGenericList resolve in the output.
			if(!genericsIncluded)
				sb.Append("using System.Collections.Generic;\r\n");
			// The blank line after the usings depends only on the model's own imports. With no
			// imports, the added generic using line is followed directly by the namespace line.
			if(ns.Imports.Count > 0)
				sb.Append("\r\n");
			// A null or empty name is replaced on the model object itself, so the substitute name
			// persists for any later render of the same namespace.
			if(ns.Name == null || ns.Name.Equals(string.Empty))
				ns.Name = "Code.Generated.By.SkeletonCrew";
			// Nesting 0 is used because the namespace keyword starts at column zero. With
			// BraceSameLine false, the keyword is followed by a line break and then the brace on
			// its own line.
			sb.Append("namespace " + ns.Name + GetBrace(0));
			return sb.ToString();
		}
		/// <summary>
		/// Gets the correct string to represent the opening brace depending on the brace preference.
		/// </summary>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the correct brace string.</returns>
		protected string GetBrace(int nesting)
		{
			// Both forms end with a line break, so the first member always starts on a new line.
			// For example, nesting 2 with BraceSameLine false gives a line break, two levels of
			// LineStart indentation, then the brace.
			if(BraceSameLine)
			{
				return " {\r\n";
			}
			else
			{
				return "\r\n" + LineStart(nesting) + "{\r\n";
			}
		}
		/// <summary>
		/// Renders the Enumerator.
		/// </summary>
		/// <param name="en">The enum to render.</param>
		/// <param name="standalone">Specifies whether to wrap the Enumerator inside a namespace block.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered Enumerator as text.</returns>
		protected override string RenderEnumerator(Enumerator en, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			// Standalone output is wrapped in the heading of the containing namespace, with the
			// matching closing brace added at the end.
			if(standalone)
				sb.Append(RenderHeading(en.Container));
			// comments
			foreach(string s in en.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			// A placeholder summary is added only when the model has no comment lines. Compact
			// mode writes it on one line; otherwise it spans three lines with an empty middle
			// line.
			if(en.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
			}
			// attributes
			foreach(string s in en.Attributes)
			{
				// The format arguments are swapped, so the indentation comes first and the
				// attribute text goes inside the square brackets.
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			// The modifier arrays can contain an empty string when no flag is set, which is why
			// empty entries are skipped before each word and its trailing space are appended.
			string[] vmods = RenderVisibilityModifiers(en.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(en.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			sb.Append(string.Format("enum {0}", en.Name));
			// int is the default enum base type in C#, so the base clause is written only for
			// another underlying type, for example enum Flags : byte.
			if(en.Parent != PrimativeType.Int)
				sb.Append(string.Format(" : {0}", RenderPrimative(en.Parent)));
			sb.Append(GetBrace(1));
			int x = 0;
			foreach(EnumeratorValue ev in en.Values)
			{
				// comments
				if(defaultcomments)
				{
					// Every enum value gets a placeholder summary whenever DefaultComments is on,
					// because values carry no comment lines of their own in this renderer.
					if(compactcomments)
					{
						sb.Append(LineStart(nesting + 1) + "/// <summary></summary>\r\n");
					}
					else
					{
						sb.Append(LineStart(nesting + 1) + "/// <summary>\r\n");
						sb.Append(LineStart(nesting + 1) + "/// \r\n");
						sb.Append(LineStart(nesting + 1) + "/// </summary>\r\n");
					}
				}
				// Values are indented one level deeper than the enum declaration.
				sb.Append(string.Format("{1}{0}", ev.Name, LineStart(nesting + 1)));
				// Explicit values are written for any enum kind other than Normal, or when
				// HasAllValues reports true. Otherwise only the names are written and the compiler
				// numbers them.
				if(en.EnumeratorType != EnumeratorType.Normal || en.HasAllValues())
					sb.Append(string.Format(" = {0}", ev.Value.ToString()));
				// Every value except the last is followed by a comma.
				if(++x < en.Values.Count)
					sb.Append(",");
				sb.Append("\r\n");
			}
			sb.Append(LineStart(nesting) + "}\r\n");
			if(standalone)
				sb.Append("}");
			return sb.ToString();
		}
		/// <summary>
		/// Renders the Delegate.
		/// </summary>
		/// <param name="del">The delegate to render.</param>
		/// <param name="standalone">Specifies whether to wrap the Delegate inside a namespace block.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered Delegate as text.</returns>
		protected override string RenderDelegate(Delegate del, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			if(standalone)
				sb.Append(RenderHeading(del.Container));
			// comments
			foreach(string s in del.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(del.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
			}
			// attributes
			foreach(string s in del.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(del.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(del.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			// The delegate's return type is written exactly as stored, without RenderTypeName, and
			// the array flag appends [] to it. The parameter list comes from the shared
			// RenderParameters.
			sb.Append(string.Format("delegate {0}{1} {2}(", del.Type, del.Array? "[]" : string.Empty, del.Name));
			sb.Append(RenderParameters(del.Parameters));
			sb.Append(");\r\n");
			if(standalone)
				sb.Append("}");
			return sb.ToString();
		}
		/// <summary>
		/// Renders the Interface.
		/// </summary>
		/// <param name="ntf">The interface to render.</param>
		/// <param name="standalone">Specifies whether to wrap the Interface inside a namespace block.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered Interface as text.</returns>
		protected override string RenderInterface(Interface ntf, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			// Standalone wrapping is skipped when the interface has no container, because there is
			// then no namespace to build a heading from.
			if(standalone && ntf.Container != null)
				sb.Append(RenderHeading(ntf.Container));
			// comments
			foreach(string s in ntf.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(ntf.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
			}
			// attributes
			foreach(string s in ntf.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(ntf.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(ntf.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			sb.AppendFormat("interface {0}", ntf.Name);
			// interfaces
			bool first = true;
			// The first base interface is preceded by a colon and each later one by a comma. With
			// none, the declaration line ends at the name.
			foreach(string s in ntf.Interfaces)
			{
				if(first)
				{
					sb.Append(" : ");
					first = false;
				}
				else
					sb.Append(", ");
				sb.Append(s);
			}
			// The body brace uses the interface's own nesting, so a brace on a new line lines up
			// with the declaration.
			sb.Append(GetBrace(nesting));
			// br stays true until the first member is written. Members are therefore separated by
			// blank lines, but the first member follows the brace directly.
			bool br = true;
			// events
			foreach(Event vnt in ntf.Events)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderEvent(vnt, nesting + 1));
			}
			// indexers
			foreach(Indexer ndr in ntf.Indexers)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				// Every interface member is written in signature-only form through the abstract
				// renderers, without bodies.
				sb.Append(RenderAbstractIndexer(ndr, nesting + 1));
			}
			// properties
			foreach(Property prp in ntf.Properties)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderAbstractProperty(prp, nesting + 1));
			}
			// methods
			foreach(Method mth in ntf.Methods)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderAbstractMethod(mth, nesting + 1));
			}
			sb.Append(LineStart(nesting) + "}\r\n");
			if(standalone && ntf.Container != null)
				sb.Append("}");
			return sb.ToString();
		}
		/// <summary>
		/// Renders the Class.
		/// </summary>
		/// <param name="cls">The class to render.</param>
		/// <param name="standalone">Specifies whether to wrap the Class inside a namespace block.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered Class as text.</returns>
		protected override string RenderClass(Class cls, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			if(standalone && cls.Container != null)
				sb.Append(RenderHeading(cls.Container));
			// comments
			foreach(string s in cls.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(cls.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
			}
			// attributes
			foreach(string s in cls.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(cls.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(cls.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			sb.AppendFormat("class {0}", cls.Name);
			// parent and interfaces
			if((cls.Parent != null && !cls.Parent.Equals(string.Empty)) || (cls.Interfaces != null && cls.Interfaces.Count > 0))
			{
				sb.Append(" : ");
				bool first = true;
				if(cls.Parent != null && !cls.Parent.Equals(string.Empty))
				{
					sb.Append(cls.Parent);
					first = false;
				}
				if(cls.Interfaces != null)
				{
					foreach(string s in cls.Interfaces)
					{
						if(!first)
							sb.Append(", ");
						sb.Append(s);
						first = false;
					}
				}
			}
			sb.Append(GetBrace(nesting));
			bool br = true;
			// fields
			foreach(Field fld in cls.Fields)
			{
				// Fields only clear br and add no separator, so consecutive fields sit on adjacent
				// lines, while the first member after them still gets a blank line.
				if(br)
					br = false;
				sb.Append(RenderField(fld, nesting + 1));
			}
			// events
			foreach(Event vnt in cls.Events)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderEvent(vnt, nesting + 1));
			}
			// constructors
			foreach(Constructor ctor in cls.Constructors)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderConstructor(ctor, nesting + 1));
			}
			// indexers
			foreach(Indexer ndr in cls.Indexers)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				// Members flagged Abstract get semicolon-terminated signatures from the abstract
				// renderers; all other members get bodies.
				if((ndr.InheritanceModifiers & InheritanceModifiers.Abstract) == InheritanceModifiers.Abstract)
				{
					sb.Append(RenderAbstractIndexer(ndr, nesting + 1));
				}
				else
					sb.Append(RenderIndexer(ndr, nesting + 1));
			}
			// properties
			foreach(Property prp in cls.Properties)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				if((prp.InheritanceModifiers & InheritanceModifiers.Abstract) == InheritanceModifiers.Abstract)
				{
					sb.Append(RenderAbstractProperty(prp, nesting + 1));
				}
				else
					sb.Append(RenderProperty(prp, nesting + 1));
			}
			// methods
			foreach(Method mth in cls.Methods)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				if((mth.InheritanceModifiers & InheritanceModifiers.Abstract) == InheritanceModifiers.Abstract)
				{
					sb.Append(RenderAbstractMethod(mth, nesting + 1));
				}
				else
					sb.Append(RenderMethod(mth, nesting + 1));
			}
			// operator converters
			foreach(OperatorConverter oc in cls.OperatorConverters)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderOperatorConverter(oc, nesting + 1));
			}
			// destructor
			if(cls.IncludeDestructor)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				string cr = LineStart(2);
				// Written only when IncludeDestructor is set. The destructor is named after the
				// class and has an empty body.
				sb.Append(cr + "~" + cls.Name + "() {\r\n" + cr + "}\r\n");
			}
			// nested delegates
			foreach(Delegate del in cls.NestedDelegates)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				// Nested types reuse the top-level renderers with standalone false and one more
				// nesting level, so recursion handles any depth of nesting.
				sb.Append(RenderDelegate(del, false, nesting + 1));
			}
			// nested enumerators
			foreach(Enumerator en in cls.NestedEnumerators)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderEnumerator(en, false, nesting + 1));
			}
			// nested interfaces
			foreach(Interface ntf in cls.NestedInterfaces)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderInterface(ntf, false, nesting + 1));
			}
			// nested classes
			foreach(Class c in cls.NestedClasses)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderClass(c, false, nesting + 1));
			}
			// nested structs
			foreach(Struct str in cls.NestedStructs)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderStruct(str, false, nesting + 1));
			}
			// closing brace
			sb.Append(LineStart(nesting) + "}\r\n");
			// This closing brace is added under the same condition that added the heading at the
			// top, so the braces always pair up.
			if(standalone && cls.Container != null)
				sb.Append("}");
			return sb.ToString();
		}
		/// <summary>
		/// Renders the Struct.
		/// </summary>
		/// <param name="str">The struct to render.</param>
		/// <param name="standalone">Specifies whether to wrap the Struct inside a namespace block.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered Struct as text.</returns>
		protected override string RenderStruct(Struct str, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			if(standalone && str.Container != null)
				sb.Append(RenderHeading(str.Container));
			// comments
			foreach(string s in str.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(str.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
			}
			// attributes
			foreach(string s in str.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(str.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(str.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			sb.AppendFormat("struct {0}", str.Name);
			// implementing interfaces
			if(str.Interfaces != null && str.Interfaces.Count > 0)
			{
				bool first = true;
				// Structs have no base class, so only interfaces follow the colon.
				sb.Append(" : ");
				foreach(string s in str.Interfaces)
				{
					if(!first)
						sb.Append(", ");
					sb.Append(s);
					first = false;
				}
			}
			sb.Append(GetBrace(nesting));
			bool br = true;
			// fields
			foreach(Field fld in str.Fields)
			{
				if(br)
					br = false;
				sb.Append(RenderField(fld, nesting + 1));
			}
			// events
			foreach(Event vnt in str.Events)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderEvent(vnt, nesting + 1));
			}
			// constructors
			foreach(Constructor ctor in str.Constructors)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderConstructor(ctor, nesting + 1));
			}
			// indexers
			foreach(Indexer ndr in str.Indexers)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				if((ndr.InheritanceModifiers & InheritanceModifiers.Abstract) == InheritanceModifiers.Abstract)
				{
					sb.Append(RenderAbstractIndexer(ndr, nesting + 1));
				}
				else
					sb.Append(RenderIndexer(ndr, nesting + 1));
			}
			// properties
			foreach(Property prp in str.Properties)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				if((prp.InheritanceModifiers & InheritanceModifiers.Abstract) == InheritanceModifiers.Abstract)
				{
					sb.Append(RenderAbstractProperty(prp, nesting + 1));
				}
				else
					sb.Append(RenderProperty(prp, nesting + 1));
			}
			// methods
			foreach(Method mth in str.Methods)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				if((mth.InheritanceModifiers & InheritanceModifiers.Abstract) == InheritanceModifiers.Abstract)
				{
					sb.Append(RenderAbstractMethod(mth, nesting + 1));
				}
				else
					sb.Append(RenderMethod(mth, nesting + 1));
			}
			// operator converters
			foreach(OperatorConverter oc in str.OperatorConverters)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				sb.Append(RenderOperatorConverter(oc, nesting + 1));
			}
			// operator overloads
			foreach(OperatorOverload oo in str.OperatorOverloads)
			{
				if(!br)
					sb.Append("\r\n");
				else
					br = false;
				// Operator overloads are rendered for structs only; the class renderer has no such
				// section, and structs get no destructor or nested types.
				sb.Append(RenderOperatorOverload(oo, nesting + 1));
			}
			// closing brace
			sb.Append(LineStart(nesting) + "}\r\n");
			if(standalone && str.Container != null)
				sb.Append("}");
			return sb.ToString();
		}
		/// <summary>
		/// Renders the TypedCollection.
		/// </summary>
		/// <param name="col">The collection to render.</param>
		/// <param name="standalone">Specifies whether to wrap the TypedCollection inside a namespace block.</param>
		/// <returns>Returns the rendered TypedCollection as text.</returns>
		protected override string RenderCollection(TypedCollection col, bool standalone)
		{
			// The namespace name falls back to Generated when the collection has no container.
			string ns = (col.Container == null? "Generated" : col.Container.Name);
			// These locals hide the renderer's pkg and nsp fields, so building this temporary
			// model does not change the current render context.
			Package pkg = new Package();
			Namespace nsp = new Namespace(ns);
			nsp.Container = pkg;
			pkg.Namespaces.Add(nsp);
			// The clone becomes the only collection in the temporary namespace, and that namespace
			// is what the generator is given to render.
			TypedCollection nwc = col.Clone() as TypedCollection;
			nwc.Container = nsp;
			nsp.Collections.Add(nwc);
			// If there is no template under the key collection, nothing is generated and an empty
			// string is returned.
			if(!templates.Contains("collection")) return string.Empty;
			// ByType mode asks the generator for one pack per type. Only the first pack's code is
			// used below.
			TypedCollectionGenerator g = new TypedCollectionGenerator(pkg, templates["collection"].ToString(), RenderMode.ByType, LanguageDescription.CSharp);
			SourcePacks packs = g.Render();
			string s = string.Empty;
			if(packs != null && packs.Count > 0)
				s = packs[0].Code;
			if(!standalone)
			{
				// Because . does not match a line break, the pattern only finds a namespace
				// keyword whose opening brace is on the same line.
				Regex reNamespace = new Regex("namespace(?:.)*?{", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled);
				if(reNamespace.IsMatch(s))
				{
					Match m = reNamespace.Match(s);
					// Drops everything up to and including the brace, plus the one character after
					// it.
					s = s.Substring(m.Index + m.Length + 1);
				}
				// Cuts the last three characters of the generated text.
				s = s.Substring(0, s.Length - 3);
			}
			return s;
		}
		/// <summary>
		/// Renders the Constructor.
		/// </summary>
		/// <param name="ctor">The constructor to render.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered Constructor as text.</returns>
		protected override string RenderConstructor(Constructor ctor, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			// comments
			foreach(string s in ctor.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(ctor.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
				// Param tags are written only together with placeholder summaries, one per
				// parameter, in declaration order.
				foreach(Parameter p in ctor.Parameters)
				{
					sb.Append(LineStart(nesting) + "/// <param name=\"" + p.Name + "\"></param>\r\n");
				}
			}
			// attributes
			foreach(string s in ctor.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(ctor.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string om = RenderOperationModifier(ctor.OperationModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			om = RenderMemberScopeModifier(ctor.MemberScopeModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			// The constructor is named after its container, for example Point(int x, int y) for a
			// struct named Point.
			sb.AppendFormat("{0}({1})", ctor.Container.Name, RenderParameters(ctor.Parameters));
			// base call
			if(ctor.Base != null)
			{
				sb.Append(" : ");
				// The chained call is base(...) for ConstructorBaseType.Base and this(...) for
				// anything else. The base parameters are passed by name only, for example :
				// base(x, y).
				if(ctor.Base.BaseType == ConstructorBaseType.Base)
					sb.Append("base(");
				else
					sb.Append("this(");
				bool first = true;
				foreach(Parameter p in ctor.Base.Parameters)
				{
					if(!first)
						sb.Append(", ");
					else
						first = false;
					sb.Append(p.Name);
				}
				sb.Append(")");
			}
			sb.Append(GetBrace(nesting));
			// Assignment lines are generated only when the container is a class or a struct; any
			// other container gets an empty body.
			MemberContainer mcont = ctor.Container;
			if(mcont is Class)
			{
				Class cls = mcont as Class;
				foreach(Field f in cls.Fields)
				{
					foreach(Parameter p in ctor.Parameters)
					{
						// A field matches a parameter when the names are equal or the field name
						// ends with the parameter name. For example, field m_width and parameter
						// width give this.m_width = width;, and every matching field-parameter
						// pair produces its own line.
						if(p.Name.Equals(f.Name))
						{
							sb.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting + 1), f.Name, p.Name);
						}
						else if(f.Name.EndsWith(p.Name))
						{
							sb.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting + 1), f.Name, p.Name);
						}
					}
				}
			}
			else if(mcont is Struct)
			{
				Struct str = mcont as Struct;
				foreach(Field f in str.Fields)
				{
					foreach(Parameter p in ctor.Parameters)
					{
						if(p.Name.Equals(f.Name))
						{
							sb.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting + 1), f.Name, p.Name);
						}
						else if(f.Name.EndsWith(p.Name))
						{
							sb.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting + 1), f.Name, p.Name);
						}
					}
				}
			}
			sb.Append(LineStart(nesting) + "}\r\n");
			return sb.ToString();
		}
		/// <summary>
		/// Renders the Event.
		/// </summary>
		/// <param name="vnt">The event to render.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered Event as text.</returns>
		protected override string RenderEvent(Event vnt, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			// comments
			foreach(string s in vnt.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(vnt.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
			}
			// attributes
			foreach(string s in vnt.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(vnt.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(vnt.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string om = RenderOperationModifier(vnt.OperationModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			om = RenderMemberScopeModifier(vnt.MemberScopeModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			// The event type is written exactly as stored, without RenderTypeName.
			sb.AppendFormat("event {0} {1};\r\n", vnt.Type, vnt.Name);
			return sb.ToString();
		}
		/// <summary>
		/// Renders the Field.
		/// </summary>
		/// <param name="fld">The field to render.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered Field as text.</returns>
		protected override string RenderField(Field fld, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			// comments
			foreach(string s in fld.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(fld.Comments.Count == 0)
			{
				// Fields get a placeholder summary only when they are public or protected. Private
				// and internal fields with no comment lines get none.
				if((fld.VisibilityModifiers & VisibilityModifiers.Public) == VisibilityModifiers.Public ||
					(fld.VisibilityModifiers & VisibilityModifiers.Protected) == VisibilityModifiers.Protected)
				{
					if(defaultcomments)
					{
						if(compactcomments)
						{
							sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
						}
						else
						{
							sb.Append(LineStart(nesting) + "/// <summary>\r\n");
							sb.Append(LineStart(nesting) + "/// \r\n");
							sb.Append(LineStart(nesting) + "/// </summary>\r\n");
						}
					}
				}
			}
			// attributes
			foreach(string s in fld.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(fld.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(fld.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			// Modifiers are written in the order visibility, inheritance, static, then const,
			// readonly or volatile, for example public static readonly int Count;.
			string om = RenderMemberScopeModifier(fld.MemberScopeModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			om = RenderFieldModifier(fld.FieldModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			// With ArrayToGenericList on, an array field of type Order becomes List<Order> orders;
			// otherwise it is Order[] orders. Either way the element type goes through
			// RenderTypeName first.
			if(uparray && fld.Array)
				sb.AppendFormat("List<{0}> {1};\r\n", RenderTypeName(fld.Type), fld.Name);
			else
				sb.AppendFormat("{0}{1} {2};\r\n", RenderTypeName(fld.Type), fld.Array? "[]" : string.Empty, fld.Name);
			return sb.ToString();
		}
		/// <summary>
		/// Renders the Indexer.
		/// </summary>
		/// <param name="ndr">The indexer to render.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered Indexer as text.</returns>
		protected override string RenderIndexer(Indexer ndr, int nesting)
		{
			// Abstract indexers are diverted here, so callers can pass any indexer to
			// RenderIndexer.
			if((ndr.InheritanceModifiers & InheritanceModifiers.Abstract) == InheritanceModifiers.Abstract)
				return RenderAbstractIndexer(ndr, nesting);
			StringBuilder sb = new StringBuilder();
			// comments
			foreach(string s in ndr.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(ndr.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
			}
			// attributes
			foreach(string s in ndr.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(ndr.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(ndr.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string om = RenderOperationModifier(ndr.OperationModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			// The signature has the form Type this[params], and the array flag adds [] to the
			// element type.
			sb.AppendFormat("{0}{1} this[", RenderTypeName(ndr.Type), ndr.Array? "[]" : string.Empty);
			sb.Append(RenderParameters(ndr.Parameters));
			sb.Append("]");
			sb.Append(GetBrace(nesting));
			// The accessors read and write the backing field named by PrivateField. When that
			// field is missing or its name is empty, they use the literal name xx instead.
			string def = "xx";
			if(ndr.PrivateField != null && ndr.PrivateField.Name != null && !ndr.PrivateField.Name.Equals(string.Empty))
				def = ndr.PrivateField.Name;
			// Get and Set each decide on their own whether that accessor appears, and each
			// accessor is written on a single line.
			if(ndr.Get)
				sb.Append(LineStart(nesting + 1) + "get { return " + def + "; }\r\n");
			if(ndr.Set)
				sb.Append(LineStart(nesting + 1) + "set { " + def + " = value; }\r\n");
			sb.Append(LineStart(nesting) + "}\r\n");
			return sb.ToString();
		}
		/// <summary>
		/// Renders the Method.
		/// </summary>
		/// <param name="mth">The method to render.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered Method as text.</returns>
		protected override string RenderMethod(Method mth, int nesting)
		{
			if((mth.InheritanceModifiers & InheritanceModifiers.Abstract) == InheritanceModifiers.Abstract)
				return RenderAbstractMethod(mth, nesting);
			StringBuilder sb = new StringBuilder();
			// comments
			foreach(string s in mth.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(mth.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
				foreach(Parameter p in mth.Parameters)
				{
					sb.Append(LineStart(nesting) + "/// <param name=\"" + p.Name + "\"></param>\r\n");
				}
				// A returns tag is added only when the type is non-empty and not void.
				if(mth.Type != null && !mth.Type.Equals(string.Empty) && !mth.Type.Equals("void"))
				{
					sb.Append(LineStart(nesting) + "/// <returns></returns>\r\n");
				}
			}
			// attributes
			foreach(string s in mth.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(mth.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(mth.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string om = RenderOperationModifier(mth.OperationModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			om = RenderMemberScopeModifier(mth.MemberScopeModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			sb.AppendFormat("{0}{1} {2}({3})", RenderTypeName(mth.Type), mth.Array? "[]" : string.Empty, mth.Name, RenderParameters(mth.Parameters));
			// Non-abstract methods get an empty body between the opening and closing braces.
			sb.Append(GetBrace(nesting));
			sb.Append(LineStart(nesting) + "}\r\n");
			return sb.ToString();
		}
		/// <summary>
		/// Renders the OperatorConverter.
		/// </summary>
		/// <param name="oc">The operator converter to render.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered OperatorConverter as text.</returns>
		protected override string RenderOperatorConverter(OperatorConverter oc, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			// comments
			foreach(string s in oc.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(oc.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
				foreach(Parameter p in oc.Parameters)
				{
					sb.Append(LineStart(nesting) + "/// <param name=\"" + p.Name + "\"></param>\r\n");
				}
				if(oc.Type != null && !oc.Type.Equals(string.Empty) && !oc.Type.Equals("void"))
				{
					sb.Append(LineStart(nesting) + "/// <returns></returns>\r\n");
				}
			}
			// attributes
			foreach(string s in oc.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(oc.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string om = RenderOperationModifier(oc.OperationModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			om = RenderMemberScopeModifier(oc.MemberScopeModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			// explicit or implicit comes after static, giving for example public static implicit
			// operator int(Meter m).
			om = RenderOperatorModifier(oc.OperatorModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			sb.AppendFormat("operator {0}({1})", RenderTypeName(oc.Type), RenderParameters(oc.Parameters));
			sb.Append(GetBrace(nesting));
			// default
			sb.AppendFormat("{0}return {1};\r\n", LineStart(nesting + 1), oc.DefaultReturn);
			sb.Append(LineStart(nesting) + "}\r\n");
			return sb.ToString();
		}
		/// <summary>
		/// Renders the OperatorOverload.
		/// </summary>
		/// <param name="oo">The operator overload to render.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered OperatorOverload as text.</returns>
		protected override string RenderOperatorOverload(OperatorOverload oo, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			// comments
			foreach(string s in oo.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(oo.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
				foreach(Parameter p in oo.Parameters)
				{
					sb.Append(LineStart(nesting) + "/// <param name=\"" + p.Name + "\"></param>\r\n");
				}
				if(oo.Type != null && !oo.Type.Equals(string.Empty) && !oo.Type.Equals("void"))
				{
					sb.Append(LineStart(nesting) + "/// <returns></returns>\r\n");
				}
			}
			// attributes
			foreach(string s in oo.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(oo.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string om = RenderOperationModifier(oo.OperationModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			om = RenderMemberScopeModifier(oo.MemberScopeModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			// The return type comes before the operator keyword and the operator symbol after it,
			// for example Vector operator +(Vector a, Vector b).
			sb.AppendFormat("{0} operator {1}({2})", RenderTypeName(oo.Type), oo.Operator, RenderParameters(oo.Parameters));
			sb.Append(GetBrace(nesting));
			// The return line is written only when DefaultReturn is non-empty; otherwise the body
			// is left empty.
			if(oo.DefaultReturn != null && !oo.DefaultReturn.Equals(string.Empty))
			{
				// default
				sb.AppendFormat("{0}return {1};\r\n", LineStart(nesting + 1), oo.DefaultReturn);
			}
			sb.Append(LineStart(nesting) + "}\r\n");
			return sb.ToString();
		}
		/// <summary>
		/// Renders the Property.
		/// </summary>
		/// <param name="prp">The property to render.</param>
		/// <param name="nesting">The level of nesting.</param>
		/// <returns>Returns the rendered Property as text.</returns>
		protected override string RenderProperty(Property prp, int nesting)
		{
			if((prp.InheritanceModifiers & InheritanceModifiers.Abstract) == InheritanceModifiers.Abstract)
				return RenderAbstractProperty(prp, nesting);
			StringBuilder sb = new StringBuilder();
			// comments
			foreach(string s in prp.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(prp.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
			}
			// attributes
			foreach(string s in prp.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(prp.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(prp.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string om = RenderOperationModifier(prp.OperationModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			om = RenderMemberScopeModifier(prp.MemberScopeModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			// Uses the same List<T> rule as RenderField, applied here to the property type.
			if(uparray && prp.Array)
				sb.AppendFormat("List<{0}> {1}", RenderTypeName(prp.Type), prp.Name);
			else
				sb.AppendFormat("{0}{1} {2}", RenderTypeName(prp.Type), prp.Array? "[]" : string.Empty, prp.Name);
			sb.Append(GetBrace(nesting));
			// Uses the same backing-field and xx fallback logic as RenderIndexer.
			string def = "xx";
			if(prp.PrivateField != null && prp.PrivateField.Name != null && !prp.PrivateField.Name.Equals(string.Empty))
				def = prp.PrivateField.Name;
			if(prp.Get)
				sb.Append(LineStart(nesting + 1) + "get { return " + def + "; }\r\n");
			if(prp.Set)
				sb.Append(LineStart(nesting + 1) + "set { " + def + " = value; }\r\n");
			sb.Append(LineStart(nesting) + "}\r\n");
			return sb.ToString();
		}
		/// <summary>
		/// Renders the Parameter.
		/// </summary>
		/// <param name="p">The parameter to render.</param>
		/// <returns>Returns the rendered Parameter as text.</returns>
		protected override string RenderParameter(Parameter p)
		{
			StringBuilder sb = new StringBuilder();
			// Keywords and parts are written in the order params, out or ref, type, array
			// brackets, name, for example params object[] args or ref int count.
			if(p.Params)
				sb.Append("params ");
			if(p.ParameterModifier == ParameterModifier.Out)
				sb.Append("out ");
			if(p.ParameterModifier == ParameterModifier.Ref)
				sb.Append("ref ");
			sb.Append(RenderTypeName(p.Type));
			if(p.Array)
				sb.Append("[]");
			sb.Append(" ");
			sb.Append(p.Name);
			return sb.ToString();
		}
		/// <summary>
		/// Writes an indexer signature with accessor declarations but no bodies. Used for interface
		/// indexers and for indexers flagged Abstract.
		/// </summary>
		protected string RenderAbstractIndexer(Indexer ndr, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			// comments
			foreach(string s in ndr.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(ndr.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
			}
			// attributes
			foreach(string s in ndr.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(ndr.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(ndr.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string om = RenderOperationModifier(ndr.OperationModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			sb.AppendFormat("{0}{1} this[", RenderTypeName(ndr.Type), ndr.Array? "[]" : string.Empty);
			sb.Append(RenderParameters(ndr.Parameters));
			sb.Append("]");
			// The accessors go on the same line, for example string this[int i] { get; set; }.
			// With neither flag set, the braces are empty.
			sb.Append(" { ");
			if(ndr.Get)
				sb.Append("get; ");
			if(ndr.Set)
				sb.Append("set; ");
			sb.Append("}\r\n");
			return sb.ToString();
		}
		/// <summary>
		/// Writes the signature only, ending with a semicolon. Used for interface methods and for
		/// abstract methods in classes or structs.
		/// </summary>
		protected string RenderAbstractMethod(Method mth, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			// comments
			foreach(string s in mth.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(mth.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
				foreach(Parameter p in mth.Parameters)
				{
					sb.Append(LineStart(nesting) + "/// <param name=\"" + p.Name + "\"></param>\r\n");
				}
				if(mth.Type != null && !mth.Type.Equals(string.Empty) && !mth.Type.Equals("void"))
				{
					sb.Append(LineStart(nesting) + "/// <returns></returns>\r\n");
				}
			}
			// attributes
			foreach(string s in mth.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(mth.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(mth.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string om = RenderOperationModifier(mth.OperationModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			om = RenderMemberScopeModifier(mth.MemberScopeModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			sb.AppendFormat("{0}{1} {2}({3});\r\n", RenderTypeName(mth.Type), mth.Array? "[]" : string.Empty, mth.Name, RenderParameters(mth.Parameters));
			return sb.ToString();
		}
		/// <summary>
		/// The property counterpart of RenderAbstractIndexer, producing for example int Count {
		/// get; }.
		/// </summary>
		protected string RenderAbstractProperty(Property prp, int nesting)
		{
			StringBuilder sb = new StringBuilder();
			// comments
			foreach(string s in prp.Comments)
				sb.AppendFormat("{0}/// {1}\r\n", LineStart(nesting), s);
			if(prp.Comments.Count == 0 && defaultcomments)
			{
				if(compactcomments)
					sb.Append(LineStart(nesting) + "/// <summary></summary>\r\n");
				else
				{
					sb.Append(LineStart(nesting) + "/// <summary>\r\n");
					sb.Append(LineStart(nesting) + "/// \r\n");
					sb.Append(LineStart(nesting) + "/// </summary>\r\n");
				}
			}
			// attributes
			foreach(string s in prp.Attributes)
			{
				sb.Append(string.Format("{1}[{0}]\r\n", s, LineStart(nesting)));
			}
			// modifiers
			sb.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(prp.VisibilityModifiers);
			foreach(string s in vmods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string[] imods = RenderInheritanceModifiers(prp.InheritanceModifiers);
			foreach(string s in imods)
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			string om = RenderOperationModifier(prp.OperationModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			om = RenderMemberScopeModifier(prp.MemberScopeModifier);
			if(!om.Equals(string.Empty))
				sb.AppendFormat("{0} ", om);
			// ArrayToGenericList is not checked here, so abstract array properties always keep the
			// [] form.
			sb.AppendFormat("{0}{1} {2}", RenderTypeName(prp.Type), prp.Array? "[]" : string.Empty, prp.Name);
			sb.Append(" { ");
			if(prp.Get)
				sb.Append("get; ");
			if(prp.Set)
				sb.Append("set; ");
			sb.Append("}\r\n");
			return sb.ToString();
		}
		/// <summary>
		/// Resolves a type name against typed collections: those of the current namespace when one
		/// is set, otherwise those of every namespace in the current package. A name that matches
		/// nothing is returned unchanged.
		/// </summary>
		protected virtual string RenderTypeName(string type)
		{
			if(nsp != null)
				return RenderTypeName(type, nsp);
			else if(pkg != null)
				return RenderTypeName(type, pkg);
			return type;
		}
		private string RenderTypeName(string type, Package pkg)
		{
			string s = string.Empty;
			// The first namespace whose lookup changes the name wins, and later namespaces are not
			// checked.
			foreach(Namespace nsp in pkg.Namespaces)
			{
				s = RenderTypeName(type, nsp);
				if(!s.Equals(type))
					return s;
			}
			return type;
		}
		private string RenderTypeName(string type, Namespace nsp)
		{
			// A name equal to a typed collection's name becomes List of the collection's element
			// type; for example, OrderCollection holding Order becomes List<Order>. The comparison
			// is case-sensitive.
			foreach(TypedCollection tc in nsp.Collections)
			{
				if(tc.Name.Equals(type))
					return "List<" + tc.Type + ">";
			}
			return type;
		}
		/// <summary>
		/// Renders a MemberScopeModifier.
		/// </summary>
		/// <param name="smod">The modifier.</param>
		/// <returns>Returns the rendered MemberScopeModifier.</returns>
		public override string RenderMemberScopeModifier(MemberScopeModifier smod)
		{
			// Only Static produces text. Every other value returns an empty string, which callers
			// skip.
			switch(smod)
			{
				case MemberScopeModifier.Static:
					return "static";
			}
			return string.Empty;
		}
		/// <summary>
		/// Renders a OperationModifier.
		/// </summary>
		/// <param name="omod">The modifier.</param>
		/// <returns>Returns the rendered OperationModifier.</returns>
		public override string RenderOperationModifier(OperationModifier omod)
		{
			// Only Extern produces text; every other value returns an empty string.
			switch(omod)
			{
				case OperationModifier.Extern:
					return "extern";
			}
			return string.Empty;
		}
		/// <summary>
		/// Renders a FieldModifier.
		/// </summary>
		/// <param name="fmod">The modifier.</param>
		/// <returns>Returns the rendered FieldModifier.</returns>
		public override string RenderFieldModifier(FieldModifier fmod)
		{
			// Const, ReadOnly and Volatile map to their keywords; any other value gives an empty
			// string, so no field modifier is written.
			switch(fmod)
			{
				case FieldModifier.Const:
					return "const";
				case FieldModifier.ReadOnly:
					return "readonly";
				case FieldModifier.Volatile:
					return "volatile";
			}
			return string.Empty;
		}
		/// <summary>
		/// Renders a OperatorModifier.
		/// </summary>
		/// <param name="omod">The modifier.</param>
		/// <returns>Returns the rendered OperatorModifier.</returns>
		public override string RenderOperatorModifier(OperatorModifier omod)
		{
			switch(omod)
			{
				case OperatorModifier.Explicit:
					return "explicit";
				case OperatorModifier.Implicit:
					return "implicit";
			}
			return string.Empty;
		}
		/// <summary>
		/// Renders a ParameterModifier.
		/// </summary>
		/// <param name="pmod">The modifier.</param>
		/// <returns>Returns the rendered ParameterModifier.</returns>
		public override string RenderParameterModifier(ParameterModifier pmod)
		{
			// RenderParameter does not call this method; it checks Out and Ref directly.
			switch(pmod)
			{
				case ParameterModifier.Out:
					return "out";
				case ParameterModifier.Ref:
					return "ref";
			}
			return string.Empty;
		}
		/// <summary>
		/// Renders the VisibilityModifiers as strings.
		/// </summary>
		/// <param name="vmods">The VisibilityModifiers.</param>
		/// <returns>Returns the strings.</returns>
		public override string[] RenderVisibilityModifiers(VisibilityModifiers vmods)
		{
			// Words are collected in a fixed order, internal, private, protected, public, and then
			// split on spaces. For example, Internal plus Protected gives internal and protected,
			// and no flags gives one empty string that callers filter out.
			string s = string.Empty;
			if((vmods & VisibilityModifiers.Internal) == VisibilityModifiers.Internal)
				s = "internal";
			if((vmods & VisibilityModifiers.Private) == VisibilityModifiers.Private)
			{
				if(s.Length > 0)
					s += " ";
				s += "private";
			}
			if((vmods & VisibilityModifiers.Protected) == VisibilityModifiers.Protected)
			{
				if(s.Length > 0)
					s += " ";
				s += "protected";
			}
			if((vmods & VisibilityModifiers.Public) == VisibilityModifiers.Public)
			{
				if(s.Length > 0)
					s += " ";
				s += "public";
			}
			return s.Split(new char[] {' '});
		}
		/// <summary>
		/// Renders the InheritanceModifiers.
		/// </summary>
		/// <param name="imods">The InheritanceModifiers.</param>
		/// <returns>Returns the strings.</returns>
		public override string[] RenderInheritanceModifiers(InheritanceModifiers imods)
		{
			// Uses the same scheme for abstract, new, override, sealed and virtual, in that order.
			// For example, Sealed plus Override yields override followed by sealed.
			string s = string.Empty;
			if((imods & InheritanceModifiers.Abstract) == InheritanceModifiers.Abstract)
				s = "abstract";
			if((imods & InheritanceModifiers.New) == InheritanceModifiers.New)
			{
				if(s.Length > 0)
					s += " ";
				s += "new";
			}
			if((imods & InheritanceModifiers.Override) == InheritanceModifiers.Override)
			{
				if(s.Length > 0)
					s += " ";
				s += "override";
			}
			if((imods & InheritanceModifiers.Sealed) == InheritanceModifiers.Sealed)
			{
				if(s.Length > 0)
					s += " ";
				s += "sealed";
			}
			if((imods & InheritanceModifiers.Virtual) == InheritanceModifiers.Virtual)
			{
				if(s.Length > 0)
					s += " ";
				s += "virtual";
			}
			return s.Split(new char[] {' '});
		}
		/// <summary>
		/// Renders the PrimativeType as a string.
		/// </summary>
		/// <param name="pt">The PrimativeType.</param>
		/// <returns>Returns the string.</returns>
		public override string RenderPrimative(PrimativeType pt)
		{
			// Maps each primitive kind to its C# keyword, with Date mapped to DateTime and Null to
			// the null literal.
			switch(pt)
			{
				case PrimativeType.Bool:
					return "bool";
				case PrimativeType.Byte:
					return "byte";
				case PrimativeType.Char:
					return "char";
				case PrimativeType.Decimal:
					return "decimal";
				case PrimativeType.Int:
					return "int";
				case PrimativeType.Long:
					return "long";
				case PrimativeType.SByte:
					return "sbyte";
				case PrimativeType.Short:
					return "short";
				case PrimativeType.String:
					return "string";
				case PrimativeType.UInt:
					return "uint";
				case PrimativeType.ULong:
					return "ulong";
				case PrimativeType.UShort:
					return "ushort";
				case PrimativeType.Void:
					return "void";
				case PrimativeType.Null:
					return "null";
				case PrimativeType.Object:
					return "object";
				case PrimativeType.Double:
					return "double";
				case PrimativeType.Float:
					return "float";
				case PrimativeType.Date:
					return "DateTime";
			}
			// Any value not listed in the switch is rendered as string.
			return "string";
		}
		#endregion
	}
}
