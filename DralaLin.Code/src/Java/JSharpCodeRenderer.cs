/*
 * Turns the code model of packages, namespaces, types and members into Java source text by
 * overriding the abstract renderer's hooks. The four entry methods decide how output is split into
 * SourcePacks: one pack per package, one per namespace, one per type, or enums grouped together
 * with every other type kept apart. Each entry method reports progress through FireProgress. Type
 * renderers fill a StringBuilder from the top down: comment block, modifiers, header, then members
 * rendered at nesting + 1 through the member renderers, which in turn call the modifier and
 * primitive mapping methods. BraceSameLine, DefaultComments and Templates are read on every render
 * call.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using System.Drawing.Design;
using System.ComponentModel;

using DralaLin.Code;
using DralaLin.Code.Generation;
using DralaLin.Forms.Design;

namespace DralaLin.Code.Java
{
	/// <summary>
	/// JSharpCodeRenderer renders Java source code from a code model.
	/// </summary>
	public class JSharpCodeRenderer : AbstractCodeRenderer
	{
		/// <summary>
		/// Read through the BraceSameLine property by GetBrace. True puts each opening brace after
		/// its declaration; false moves it onto its own line.
		/// </summary>
		bool bracesameline = true;
		/// <summary>
		/// When true, an element with no comments gets a placeholder Javadoc block. The type and
		/// member renderers read this field directly rather than the DefaultComments property,
		/// which gives the same value.
		/// </summary>
		bool defaultcomments = true;
		/// <summary>
		/// Keyed template table. RenderCollection reads only the "collection" key and passes that
		/// entry's ToString() to the collection generator. The table starts empty, so every
		/// collection renders as an empty string until such an entry is added.
		/// </summary>
		Hashtable templates = new Hashtable();

		/// <summary>
		/// The Category and Description attributes place this setting in a property grid. A change
		/// affects only renders made after it.
		/// </summary>
		[Category("Preference")]
		[Description("If true, renders starting braces on the same line.")]
		public bool BraceSameLine
		{
			get{ return bracesameline; }
			set{ bracesameline = value; }
		}

		/// <summary>
		/// Controls only the placeholder blocks; comments that exist in the model are always
		/// written.
		/// </summary>
		[Category("Output")]
		[Description("If true, renders empty comments by default.")]
		public bool DefaultComments
		{
			get{ return defaultcomments; }
			set{ defaultcomments = value; }
		}

		/// <summary>
		/// Assigning a new table through the setter replaces what RenderCollection looks up. The
		/// Editor attribute names the design-time editor used for this value.
		/// </summary>
		[Category("System")]
		[Description("Contains the XSLT templates used for renderering things like collections.")]
		[Editor(typeof(DralaLin.Forms.Design.StringCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Hashtable Templates
		{
			get{ return templates; }
			set{ templates = value; }
		}

		#region Render Requests

		/// <summary>
		/// Renders source code based on the specified package.
		/// </summary>
		/// <param name="pkg">The package that contains the namespaces and types to render.</param>
		/// <returns></returns>
		protected override SourcePack RenderByPackage(Package pkg)
		{
			// Each namespace is rendered whole, heading included. The joined text therefore holds
			// one package statement per namespace.
			SourcePacks packs = new SourcePacks();
			foreach(Namespace ns in pkg.Namespaces)
			{
				packs.Add(RenderByNamespace(ns));
			}
			// A package without a name yields a pack called "Package".
			SourcePack pack = new SourcePack(pkg.Name == null? "Package": pkg.Name);
			bool first = true;
			foreach(SourcePack spack in packs)
			{
				// A blank line goes between namespaces, never before the first or after the last.
				// For namespaces A, B and C the code reads A, blank line, B, blank line, C.
				if(!first)
					pack.Code += "\r\n\r\n";
				pack.Code += spack.Code;
				first = false;
			}

			// The combined pack is tagged as Java, just as each namespace pack already was.
			pack.LanguageDescription = LanguageDescription.Java;

			return pack;
		}

		/// <summary>
		/// Renders source code based on the specified namespace.
		/// </summary>
		/// <param name="ns">The namespace that contains the types to render.</param>
		/// <returns></returns>
		protected override SourcePack RenderByNamespace(Namespace ns)
		{
			// All types share this one pack, named after the namespace. The heading is written
			// once here, and every type is rendered with standalone false so none repeats it.
			SourcePack pack = new SourcePack(ns.Name);
			pack.LanguageDescription = LanguageDescription.Java;
			StringBuilder sb = new StringBuilder();
			sb.Append(RenderHeading(ns));
			// total sums the namespace's type lists. cnt is pre-incremented before each report, so
			// the first type reports 1 of total.
			int total = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
			int cnt = 0;
			// Output order is fixed: enums, interfaces, classes, structs, then collections. Enum
			// text already ends in a line break, so the appended break leaves a blank line after
			// each enum. Interface, class and struct text ends at the closing brace, so for them
			// the appended break only finishes the line.
			foreach(Enumerator en in ns.Enumerators)
			{
				FireProgress(total, ++cnt, "Rendering enum " + en.Name);
				sb.Append(RenderEnumerator(en, false, 0));
				sb.Append("\r\n");
			}
			foreach(Interface ntf in ns.Interfaces)
			{
				FireProgress(total, ++cnt, "Rendering interface " + ntf.Name);
				sb.Append(RenderInterface(ntf, false, 0));
				sb.Append("\r\n");
			}
			foreach(Class cls in ns.Classes)
			{
				FireProgress(total, ++cnt, "Rendering class " + cls.Name);
				sb.Append(RenderClass(cls, false, 0));
				sb.Append("\r\n");
			}
			foreach(Struct str in ns.Structs)
			{
				FireProgress(total, ++cnt, "Rendering struct " + str.Name);
				sb.Append(RenderStruct(str, false, 0));
				sb.Append("\r\n");
			}
			foreach(TypedCollection col in ns.Collections)
			{
				FireProgress(total, ++cnt, "Rendering collection " + col.Name);
				sb.Append(RenderCollection(col, false));
				sb.Append("\r\n");
			}
			pack.Code = sb.ToString();
			// A last report with count 0 and "Render complete." marks the end of the run.
			FireProgress(total, 0, "Render complete.");
			return pack;
		}

		/// <summary>
		/// Renders source code based on the namespace, with each type rendered to its own file.
		/// </summary>
		/// <param name="ns">The namespace that contains the types to render.</param>
		/// <returns></returns>
		protected override SourcePacks RenderByContainer(Namespace ns)
		{
			// Enums are gathered into one pack. Each interface, class, struct and collection gets
			// a pack of its own, rendered standalone, so each of those carries its own heading.
			SourcePacks packs = new SourcePacks();
			int total = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
			int cnt = 0;
			SourcePack pack;
			// The enum pack is created only when the namespace has enums, so a namespace without
			// any yields no "_Enums" pack.
			if(ns.Enumerators.Count > 0)
			{
				// The grouped enums share one heading written at the top. A line break is added
				// after every enum but the last; since each enum already ends with a break, enums
				// E1 and E2 give the heading, E1, a blank line, then E2.
				pack = new SourcePack(ns.Name + "_Enums");
				pack.LanguageDescription = LanguageDescription.Java;
				pack.Code = RenderHeading(ns);
				int ecnt = 0;
				foreach(Enumerator en in ns.Enumerators)
				{
					FireProgress(total, ++cnt, "Rendering enum " + en.Name);
					pack.Code += RenderEnumerator(en, false, 0);
					if(++ecnt < ns.Enumerators.Count)
						pack.Code += "\r\n";
				}
				if(pack.Code != null && pack.Code.Length > 0)
					packs.Add(pack);
			}
			foreach(Interface ntf in ns.Interfaces)
			{
				FireProgress(total, ++cnt, "Rendering interface " + ntf.Name);
				SourcePack npack = new SourcePack(ntf.Name);
				npack.LanguageDescription = LanguageDescription.Java;
				// standalone true makes RenderInterface prepend the namespace heading whenever the
				// interface has a Container.
				npack.Code += RenderInterface(ntf, true, 0);
				packs.Add(npack);
			}
			foreach(Class cls in ns.Classes)
			{
				FireProgress(total, ++cnt, "Rendering class " + cls.Name);
				SourcePack npack = new SourcePack(cls.Name);
				npack.LanguageDescription = LanguageDescription.Java;
				npack.Code += RenderClass(cls, true, 0);
				packs.Add(npack);
			}
			foreach(Struct str in ns.Structs)
			{
				FireProgress(total, ++cnt, "Rendering struct " + str.Name);
				SourcePack npack = new SourcePack(str.Name);
				npack.LanguageDescription = LanguageDescription.Java;
				npack.Code += RenderStruct(str, true, 0);
				packs.Add(npack);
			}
			foreach(TypedCollection col in ns.Collections)
			{
				FireProgress(total, ++cnt, "Rendering collection " + col.Name);
				SourcePack npack = new SourcePack(col.Name);
				npack.LanguageDescription = LanguageDescription.Java;
				// Standalone collection text is the generator's output exactly as produced,
				// without the namespace trimming applied to embedded collections.
				npack.Code += RenderCollection(col, true);
				packs.Add(npack);
			}
			FireProgress(total, 0, "Render complete.");
			return packs;
		}

		/// <summary>
		/// Renders source code based on the namespace, with each type rendered to its own file.
		/// </summary>
		/// <param name="ns">The namespace that contains the types to render.</param>
		/// <returns></returns>
		protected override SourcePacks RenderByType(Namespace ns)
		{
			// Every type, enums included, becomes its own pack named after the type, rendered
			// standalone so each file starts with its own package and import lines.
			SourcePacks packs = new SourcePacks();
			int total = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
			int cnt = 0;
			foreach(Enumerator en in ns.Enumerators)
			{
				FireProgress(total, ++cnt, "Rendering enum " + en.Name);
				SourcePack pack = new SourcePack(en.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				// RenderEnumerator writes the heading from en.Container without testing it for
				// null, so an enum rendered this way needs its Container set.
				pack.Code += RenderEnumerator(en, true, 0);
				packs.Add(pack);
			}
			foreach(Interface ntf in ns.Interfaces)
			{
				FireProgress(total, ++cnt, "Rendering interface " + ntf.Name);
				SourcePack pack = new SourcePack(ntf.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				pack.Code += RenderInterface(ntf, true, 0);
				packs.Add(pack);
			}
			foreach(Class cls in ns.Classes)
			{
				FireProgress(total, ++cnt, "Rendering class " + cls.Name);
				SourcePack pack = new SourcePack(cls.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				pack.Code += RenderClass(cls, true, 0);
				packs.Add(pack);
			}
			foreach(Struct str in ns.Structs)
			{
				FireProgress(total, ++cnt, "Rendering struct " + str.Name);
				SourcePack pack = new SourcePack(str.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				pack.Code = RenderStruct(str, true, 0);
				packs.Add(pack);
			}
			foreach(TypedCollection col in ns.Collections)
			{
				FireProgress(total, ++cnt, "Rendering collection " + col.Name);
				SourcePack pack = new SourcePack(col.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				pack.Code += RenderCollection(col, true);
				packs.Add(pack);
			}
			FireProgress(total, 0, "Render complete.");
			return packs;
		}

		#endregion

		#region Hitting the Basics

		/// <summary>
		/// Renders the namespace heading.
		/// </summary>
		/// <param name="ns">The namespace to render.</param>
		/// <returns></returns>
		protected override string RenderHeading(Namespace ns)
		{
			// Import names are rewritten to Java wildcard form. "System" becomes java.lang.*, a
			// name already ending in .* is kept as it is, and any other name gets .* appended, so
			// "java.util" becomes java.util.*.
			StringCollection sc = new StringCollection();
			foreach(string s in ns.Imports)
			{
				if(s.Equals("System"))
					sc.Add("java.lang.*");
				else if(s.EndsWith(".*"))
					sc.Add(s);
				else
					sc.Add(s + ".*");
			}
			// The rewritten list replaces ns.Imports on the namespace itself. Because every entry
			// now ends in .*, a later call leaves the list as it is; standalone rendering calls
			// this once per type of the same namespace.
			ns.Imports = sc;
			StringBuilder sb = new StringBuilder();
			// An unnamed namespace is given a fixed default name, and that name is stored back on
			// the namespace, so every later render sees it too.
			if(ns.Name == null || ns.Name.Equals(string.Empty))
				ns.Name = "Code.Generated.By.SkeletonCrew";
			// The result is the package statement, a blank line, one import line per entry, and
			// one more blank line only when there is at least one import.
			sb.Append("package " + ns.Name + ";\r\n\r\n");
			foreach(string usingN in ns.Imports)
				sb.AppendFormat("import {0};\r\n", usingN);
			if(ns.Imports.Count > 0)
				sb.Append("\r\n");
			return sb.ToString();
		}

		/// <summary>
		/// Gets the rendering of the opening brace based on the settings of the renderer.
		/// </summary>
		/// <param name="nesting"></param>
		/// <returns></returns>
		protected string GetBrace(int nesting)
		{
			// Same-line form is " {" and a line break, with no indentation. Own-line form is a
			// line break, the LineStart(nesting) prefix, then "{". Closing braces are written
			// after the same LineStart(nesting) prefix, so in the own-line form both braces of a
			// block line up.
			if(BraceSameLine)
				return " {\r\n";
			else
				return "\r\n" + LineStart(nesting) + "{\r\n";
		}

		#endregion

		#region Higher-Order Object Rendering

		/// <summary>
		/// Renders a enumerator.
		/// </summary>
		/// <param name="en">The enumerator to render.</param>
		/// <param name="standalone">Renders a namespace heading if true.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderEnumerator(Enumerator en, bool standalone, int nesting)
		{
			StringBuilder sb  = new StringBuilder();

			// The heading comes from en.Container without a null test, unlike the interface, class
			// and struct renderers.
			if(standalone)
				sb.Append(RenderHeading(en.Container));

			if(en.Comments.Count == 1)
			{
				sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), en.Comments[0]);
			}
			else if(en.Comments.Count > 0)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach(string s in en.Comments)
					sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if(en.Comments.Count == 0 && defaultcomments)
			{
				// The placeholder block for a type is an empty line followed by @author and
				// @version tags, each filled with "...".
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				sb.AppendFormat("{0} * \r\n", LineStart(nesting));
				sb.AppendFormat("{0} * @author ...\r\n", LineStart(nesting));
				sb.AppendFormat("{0} * @version ...\r\n", LineStart(nesting));
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			sb.Append(LineStart(nesting));
			// The modifier renderers return arrays that can hold an empty string when no flag is
			// set. Empty entries are skipped so no stray spaces are written before the keyword.
			string[] mods = RenderVisibilityModifiers(en.VisibilityModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			mods = RenderInheritanceModifiers(en.InheritanceModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			// Java enum header; no extends or implements clause is written for enums.
			sb.Append(string.Format("enum {0}", en.Name));
			sb.Append(GetBrace(nesting));

			// cnt counts the values written so far, which lets the last value be told apart from
			// the others.
			int cnt = 0;
			// An enum with no values writes nothing between its braces, and the value-field block
			// below is then decided by the type and HasAllValues alone.
			foreach(EnumeratorValue ev in en.Values)
			{
				sb.Append(string.Format("{1}{0}", ev.Name, LineStart(nesting + 1)));
				// An explicit value in parentheses is emitted when the enum is not sequential or
				// every value is set. The test below the loop is the same, so each value with an
				// argument has the field and constructor it needs; the two tests must stay
				// identical.
				if(en.EnumeratorType != EnumeratorType.Normal || en.HasAllValues())
					sb.Append(string.Format("({0})", ev.Value.ToString()));
				// A comma separates values; the last one ends with a semicolon when members follow.
				if(++cnt < en.Values.Count)
					sb.Append(",");
				else if(en.EnumeratorType != EnumeratorType.Normal || en.HasAllValues())
					sb.Append(";");
				// Each value sits on its own line, one nesting level deeper than the header.
				sb.Append("\r\n");
			}
			// The constant's primitive type comes from en.Parent through RenderPrimative. Example:
			// Parent Int with values Low=1 and High=2 gives "Low(1)," and "High(2);", then
			// "private final int value;", an accessor "public int Value()" returning it, and a
			// private constructor taking "int value" that stores it.
			if(en.EnumeratorType != EnumeratorType.Normal || en.HasAllValues())
			{
				sb.AppendFormat("\r\n{0}private final {1} value;\r\n\r\n", LineStart(nesting+1), RenderPrimative(en.Parent));
				sb.AppendFormat("{0}public {1} Value()", LineStart(nesting+1), RenderPrimative(en.Parent));
				sb.Append(GetBrace(nesting + 1));
				sb.AppendFormat("{0}return value;\r\n", LineStart(nesting + 2));
				sb.AppendFormat("{0}}}\r\n\r\n", LineStart(nesting+1));
				sb.AppendFormat("{0}private {1}({2} value)", LineStart(nesting+1), en.Name, RenderPrimative(en.Parent));
				sb.Append(GetBrace(nesting + 1));
				sb.AppendFormat("{0}this.value = value;\r\n", LineStart(nesting + 2));
				sb.AppendFormat("{0}}}\r\n", LineStart(nesting+1));
			}
			// A plain enum without explicit values ends with its last name and no semicolon, since
			// no members follow the constants.
			sb.Append(LineStart(nesting) + "}\r\n");

			return sb.ToString();
		}

		/// <summary>
		/// Renders a delegate.
		/// </summary>
		/// <param name="del">The delegate to render.</param>
		/// <param name="standalone">Renders a namespace heading if true.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderDelegate(Delegate del, bool standalone, int nesting)
		{
			// Delegates produce no Java text. None of the renderers in this class call this
			// method, and any caller that does gets an empty string.
			return string.Empty;
		}

		/// <summary>
		/// Renders a interface.
		/// </summary>
		/// <param name="ntf">The interface to render.</param>
		/// <param name="standalone">Renders a namespace heading if true.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderInterface(Interface ntf, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			// The heading is written only when standalone is set and the interface has a
			// Container. When nested or grouped, the caller supplies the surrounding package.
			if(standalone && ntf.Container != null)
				sb.Append(RenderHeading(ntf.Container));

			if(ntf.Comments.Count == 1)
			{
				sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ntf.Comments[0]);
			}
			else if(ntf.Comments.Count > 0)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach(string s in ntf.Comments)
					sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if(ntf.Comments.Count == 0 && defaultcomments)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				sb.AppendFormat("{0} * \r\n", LineStart(nesting));
				sb.AppendFormat("{0} * @author ...\r\n", LineStart(nesting));
				sb.AppendFormat("{0} * @version ...\r\n", LineStart(nesting));
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			sb.Append(LineStart(nesting));
			string[] mods = RenderVisibilityModifiers(ntf.VisibilityModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			mods = RenderInheritanceModifiers(ntf.InheritanceModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			sb.AppendFormat("interface {0}", ntf.Name);
			bool spc = true;
			foreach(string inter in ntf.Interfaces)
			{
				if(spc)
				{
					sb.Append(" extends ");
					spc = false;
				}
				else
					sb.Append(", ");
				sb.Append(inter);
			}
			sb.Append(GetBrace(nesting));
			// sp holds back the separator before the first member. Every later indexer, property
			// or method is preceded by a line break, which leaves a blank line because each member
			// already ends with one.
			bool sp = true;
			foreach(Indexer idxr in ntf.Indexers)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				// Interface members are always rendered in abstract form, as signatures ending in
				// ";" with no body, whatever their own inheritance flags. Their visibility and
				// inheritance modifiers are still written.
				sb.Append(RenderAbstractIndexer(idxr, nesting+1));
			}
			foreach(Property prop in ntf.Properties)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				sb.Append(RenderAbstractProperty(prop, nesting+1));
			}
			foreach(Method mt in ntf.Methods)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				sb.Append(RenderAbstractMethod(mt, nesting+1));
			}
			// The closing brace gets no trailing line break; RenderByNamespace and the grouping
			// callers add one where they need it.
			sb.Append(LineStart(nesting) + "}");

			return sb.ToString();
		}

		/// <summary>
		/// Renders a class.
		/// </summary>
		/// <param name="cls">The class to render.</param>
		/// <param name="standalone">Renders a namespace heading if true.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderClass(Class cls, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			// As for interfaces, the heading is written only for a standalone class that has a
			// Container.
			if(standalone && cls.Container != null)
				sb.Append(RenderHeading(cls.Container));

			if(cls.Comments.Count == 1)
			{
				sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), cls.Comments[0]);
			}
			else if(cls.Comments.Count > 0)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach(string s in cls.Comments)
					sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if(cls.Comments.Count == 0 && defaultcomments)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				sb.AppendFormat("{0} * \r\n", LineStart(nesting));
				sb.AppendFormat("{0} * @author ...\r\n", LineStart(nesting));
				sb.AppendFormat("{0} * @version ...\r\n", LineStart(nesting));
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			sb.Append(LineStart(nesting));
			string[] mods = RenderVisibilityModifiers(cls.VisibilityModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			mods = RenderInheritanceModifiers(cls.InheritanceModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			sb.AppendFormat("class {0}", cls.Name);
			// extends is written only for a non-empty Parent. Implemented interfaces follow as a
			// single " implements " clause joined by ", ", for example "class C extends B
			// implements I1, I2".
			if(cls.Parent != null && !cls.Parent.Equals(string.Empty))
				sb.AppendFormat(" extends {0}", cls.Parent);
			if(cls.Interfaces != null && cls.Interfaces.Count > 0)
			{
				bool spc = true;
				sb.Append(" implements ");
				foreach(string s in cls.Interfaces)
				{
					if(!spc)
						sb.Append(", ");
					sb.Append(s);
					spc = false;
				}
			}
			sb.Append(GetBrace(nesting));
			// Fields are not separated from one another: sp only records that something was
			// written. Consecutive fields stay on adjacent lines, while the first constructor or
			// other member after them gets a blank line.
			bool sp = true;
			foreach(Field field in cls.Fields)
			{
				if(sp)
					sp = false;
				sb.Append(RenderField(field, nesting+1));
			}
			foreach(Constructor ctor in cls.Constructors)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				sb.Append(RenderConstructor(ctor, nesting+1));
			}
			foreach(Indexer idxr in cls.Indexers)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				// Members flagged Abstract are written as bare signatures through the abstract
				// renderers. All other members get bodies from the concrete renderers.
				if(FlagModifierEvaluator.Is(idxr.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractIndexer(idxr, nesting+1));
				else
					sb.Append(RenderIndexer(idxr, nesting+1));
			}
			foreach(Property prop in cls.Properties)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				if(FlagModifierEvaluator.Is(prop.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractProperty(prop, nesting+1));
				else
					sb.Append(RenderProperty(prop, nesting+1));
			}
			foreach(Method mt in cls.Methods)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				if(FlagModifierEvaluator.Is(mt.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractMethod(mt, nesting+1));
				else
					sb.Append(RenderMethod(mt, nesting+1));
			}
			// Nested types come after all members, one nesting level deeper and never standalone,
			// so no extra package heading appears inside the class. Nested classes recurse into
			// RenderClass, so nesting depth is limited only by the model.
			foreach(Enumerator en in cls.NestedEnumerators)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				sb.Append(RenderEnumerator(en, false, nesting+1));
			}
			foreach(Interface ntf in cls.NestedInterfaces)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				sb.Append(RenderInterface(ntf, false, nesting+1));
			}
			foreach(Class c in cls.NestedClasses)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				sb.Append(RenderClass(c, false, nesting+1));
			}
			foreach(Struct s in cls.NestedStructs)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				sb.Append(RenderStruct(s, false, nesting+1));
			}
			// As with interfaces, no line break follows the closing brace.
			sb.Append(LineStart(nesting) + "}");

			return sb.ToString();
		}

		/// <summary>
		/// Renders a struct.
		/// </summary>
		/// <param name="str">The struct to render.</param>
		/// <param name="standalone">Renders a namespace heading if true.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderStruct(Struct str, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			if(standalone && str.Container != null)
				sb.Append(RenderHeading(str.Container));

			if(str.Comments.Count == 1)
			{
				sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), str.Comments[0]);
			}
			else if(str.Comments.Count > 0)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach(string s in str.Comments)
					sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if(str.Comments.Count == 0 && defaultcomments)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				sb.AppendFormat("{0} * \r\n", LineStart(nesting));
				sb.AppendFormat("{0} * @author ...\r\n", LineStart(nesting));
				sb.AppendFormat("{0} * @version ...\r\n", LineStart(nesting));
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			sb.Append(LineStart(nesting));
			string[] mods = RenderVisibilityModifiers(str.VisibilityModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			mods = RenderInheritanceModifiers(str.InheritanceModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			// Structs are written as Java classes. No extends clause is written for them, only the
			// implemented interfaces.
			sb.AppendFormat("class {0}", str.Name);
			if(str.Interfaces != null && str.Interfaces.Count > 0)
			{
				bool spc = true;
				sb.Append(" implements ");
				foreach(string s in str.Interfaces)
				{
					if(!spc)
						sb.Append(", ");
					sb.Append(s);
					spc = false;
				}
			}
			sb.Append(GetBrace(nesting));
			bool sp = true;
			// Fields are separated the same way as in RenderClass: no break between fields, a
			// blank line before the first member that follows them.
			foreach(Field field in str.Fields)
			{
				if(sp)
					sp = false;
				sb.Append(RenderField(field, nesting+1));
			}
			foreach(Constructor ctor in str.Constructors)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				sb.Append(RenderConstructor(ctor, nesting+1));
			}
			foreach(Indexer idxr in str.Indexers)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				if(FlagModifierEvaluator.Is(idxr.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractIndexer(idxr, nesting+1));
				else
					sb.Append(RenderIndexer(idxr, nesting+1));
			}
			foreach(Property prop in str.Properties)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				if(FlagModifierEvaluator.Is(prop.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractProperty(prop, nesting+1));
				else
					sb.Append(RenderProperty(prop, nesting+1));
			}
			foreach(Method mt in str.Methods)
			{
				if(!sp)
					sb.Append("\r\n");
				else
					sp = false;
				if(FlagModifierEvaluator.Is(mt.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractMethod(mt, nesting+1));
				else
					sb.Append(RenderMethod(mt, nesting+1));
			}
			// Unlike RenderClass, no nested types are written for a struct; only fields,
			// constructors, indexers, properties and methods appear.
			sb.Append(LineStart(nesting) + "}");

			return sb.ToString();
		}

		/// <summary>
		/// Renders a collection.
		/// </summary>
		/// <param name="col">The collection to render.</param>
		/// <param name="standalone">Renders a namespace heading if true.</param>
		/// <returns></returns>
		protected override string RenderCollection(TypedCollection col, bool standalone)
		{
			// The work is done on a clone placed in a throwaway Package and Namespace, named after
			// the original container or "Generated". The caller's collection and its Container
			// stay as they were, and the generator still gets a complete package to render.
			string s = col.Container == null? "Generated": col.Container.Name;
			Package p = new Package();
			Namespace ns = new Namespace(s);
			ns.Container = p;
			p.Namespaces.Add(ns);
			TypedCollection tcol = col.Clone() as TypedCollection;
			tcol.Container = ns;
			ns.Collections.Add(tcol);
			// Without a "collection" template nothing is generated, and an empty string is
			// returned for both standalone and embedded use.
			if(templates.Contains("collection"))
			{
				// The generator runs in per-type mode. Only the first resulting pack's code is
				// used; a null or empty result leaves str empty.
				TypedCollectionGenerator gen = new TypedCollectionGenerator(p, templates["collection"].ToString(), RenderMode.ByType, LanguageDescription.CSharp);
				SourcePacks sptemp = gen.Render();
				string str = string.Empty;
				if(sptemp != null && sptemp.Count > 0)
					str = sptemp[0].Code;
				// Standalone output is returned as generated, with its namespace wrapper kept.
				if(standalone)
					return str;

				// For embedding, everything up to and including the first "namespace ... {" match
				// is removed (case-insensitive, spanning lines), together with one more character
				// after the brace. The final three characters are then cut whether or not a match
				// was found. Both cuts go by position only, so the generated text must have that
				// shape for the result to be a clean type body.
				System.Text.RegularExpressions.Regex regx = new System.Text.RegularExpressions.Regex("namespace(?:.)*?{", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if(regx.IsMatch(str))
				{
					System.Text.RegularExpressions.Match m = regx.Match(str);
					str = str.Substring(m.Index + m.Length + 1);
				}
				str = str.Substring(0, str.Length - 3);
				return str;
			}
			return string.Empty;
		}

		#endregion

		#region Lower-Order Object Rendering

		/// <summary>
		/// Renders a constructor.
		/// </summary>
		/// <param name="ctor">The constructor to render.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderConstructor(Constructor ctor, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			// Comments follow the same one, several or none rule as the type renderers.
			if(ctor.Comments.Count == 1)
			{
				sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ctor.Comments[0]);
			}
			else if(ctor.Comments.Count > 0)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach(string s in ctor.Comments)
					sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if(ctor.Comments.Count == 0 && defaultcomments)
			{
				// The constructor placeholder lists one "@param name ..." line per parameter and
				// has no @author, @version or @return tags.
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				sb.AppendFormat("{0} * \r\n", LineStart(nesting));
				foreach(Parameter param in ctor.Parameters)
					sb.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), param.Name);
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			sb.Append(LineStart(nesting));
			string[] mods = RenderVisibilityModifiers(ctor.VisibilityModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			// Operation modifiers always render empty in this class, so this branch writes
			// nothing. The static scope modifier below can still appear.
			string rm = RenderOperationModifier(ctor.OperationModifier);
			if(!rm.Equals(string.Empty))
				sb.AppendFormat("{0} ", rm);
			rm = RenderMemberScopeModifier(ctor.MemberScopeModifier);
			if(!rm.Equals(string.Empty))
				sb.AppendFormat("{0} ", rm);
			// The constructor is named after ctor.Container, so Container must be set for the name
			// to be written.
			sb.AppendFormat("{0}({1})", ctor.Container.Name, RenderParameters(ctor.Parameters));
			sb.Append(GetBrace(nesting));
			// A Base call becomes the first statement: super(...) for ConstructorBaseType.Base,
			// this(...) otherwise. Base parameters are passed by name only, so base parameters x
			// and y give "super(x, y);".
			if(ctor.Base != null)
			{
				if(ctor.Base.BaseType == ConstructorBaseType.Base)
					sb.AppendFormat("{0}super(", LineStart(nesting+1));
				else
					sb.AppendFormat("{0}this(", LineStart(nesting+1));
				bool spc = true;
				foreach(Parameter param in ctor.Base.Parameters)
				{
					if(!spc)
						sb.Append(", ");
					else
						spc = false;
					sb.Append(param.Name);
				}
				sb.Append(");\r\n");
			}
				// The body assigns fields of the containing class or struct. For each field and
				// each constructor parameter, a match on equal names or on the parameter name
				// being a suffix of the field name writes an assignment. Field _size with
				// parameter size gives "this._size = size;". Both branches write the same line,
				// and one field can be assigned from several matching parameters.
				MemberContainer mc = ctor.Container;
				if(mc is Class)
				{
					Class cls = mc as Class;
					foreach(Field field in cls.Fields)
					{
						foreach(Parameter param in ctor.Parameters)
						{
							if(param.Name.Equals(field.Name))
							{
								sb.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting+1), field.Name, param.Name);
							}
							else if(field.Name.EndsWith(param.Name))
							{
								sb.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting+1), field.Name, param.Name);
							}
						}
					}
				}
				else if(mc is Struct)
				{
					Struct s = mc as Struct;
					foreach(Field field in s.Fields)
					{
						foreach(Parameter param in ctor.Parameters)
						{
							if(param.Name.Equals(field.Name))
							{
								sb.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting+1), field.Name, param.Name);
							}
							else if(field.Name.EndsWith(param.Name))
							{
								sb.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting+1), field.Name, param.Name);
							}
						}
					}
				}
			// Containers that are neither a class nor a struct get only the base call, if any,
			// before the closing brace.
			sb.Append(LineStart(nesting) + "}\r\n");

			return sb.ToString();
		}

		/// <summary>
		/// Renders a event.
		/// </summary>
		/// <param name="vnt">The event to render.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderEvent(Event vnt, int nesting)
		{
			// Events produce no Java text; callers get an empty string.
			return string.Empty;
		}

		/// <summary>
		/// Renders a field.
		/// </summary>
		/// <param name="fld">The field to render.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderField(Field fld, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			// Field comments are always written as // lines, one per comment, and no placeholder
			// is written even when DefaultComments is on.
			foreach(string s in fld.Comments)
				sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), s);
			sb.Append(LineStart(nesting));
			string[] mods = RenderVisibilityModifiers(fld.VisibilityModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			mods = RenderInheritanceModifiers(fld.InheritanceModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			// Parts are written in this order: visibility, inheritance, scope, field modifier,
			// then the type, "[]" for arrays, and the name. Private visibility with Const on type
			// int named MAX gives "private static final int MAX;".
			string rm = RenderMemberScopeModifier(fld.MemberScopeModifier);
			if(!rm.Equals(string.Empty))
				sb.AppendFormat("{0} ", rm);
			rm = RenderFieldModifier(fld.FieldModifier);
			if(!rm.Equals(string.Empty))
				sb.AppendFormat("{0} ", rm);
			sb.AppendFormat("{0}{1} {2};\r\n", fld.Type, fld.Array? "[]": string.Empty, fld.Name);

			return sb.ToString();
		}

		/// <summary>
		/// Renders a indexer.
		/// </summary>
		/// <param name="ndr">The indexer to render.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderIndexer(Indexer ndr, int nesting)
		{
			// Java has no indexers, so an indexer becomes a getValue/setValue method pair.
			// Abstract indexers are handed to RenderAbstractIndexer, which writes signatures only.
			if(FlagModifierEvaluator.Is(ndr.InheritanceModifiers, InheritanceModifiers.Abstract))
				return RenderAbstractIndexer(ndr, nesting);
			StringBuilder sb = new StringBuilder();

			// With neither accessor enabled there is nothing to write, and an empty string is
			// returned.
			if(!ndr.Get && !ndr.Set)
				return string.Empty;

			string[] mods = RenderVisibilityModifiers(ndr.VisibilityModifiers);
			string[] imods = RenderInheritanceModifiers(ndr.InheritanceModifiers);
			// Modifiers are computed once and reused for both methods. Unlike properties, indexers
			// get no member scope modifier.
			string rom = RenderOperationModifier(ndr.OperationModifier);

			// Each accessor repeats the indexer's comments above its own method, so with both
			// enabled the comments appear twice.
			if(ndr.Get)
			{
				if(ndr.Comments.Count == 1)
				{
					sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ndr.Comments[0]);
				}
				else if(ndr.Comments.Count > 0)
				{
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					foreach(string s in ndr.Comments)
						sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				else if(ndr.Comments.Count == 0 && defaultcomments)
				{
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					sb.AppendFormat("{0} * \r\n", LineStart(nesting));
					foreach(Parameter param in ndr.Parameters)
						sb.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), param.Name);
					if(ndr.Type != null && !ndr.Type.Equals(string.Empty) && !ndr.Type.Equals("void"))
						sb.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), ndr.Type);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				sb.Append(LineStart(nesting));
				foreach(string s in mods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				foreach(string s in imods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				if(!rom.Equals(string.Empty))
					sb.AppendFormat("{0} ", rom);
				// The getter takes the indexer parameters and returns the private field, or XX
				// when PrivateField is null. Type String, parameter "int index" and field items
				// give "String getValue(int index)" with "return items;".
				sb.AppendFormat("{0}{1} getValue(", ndr.Type, ndr.Array? "[]": string.Empty);
				sb.Append(RenderParameters(ndr.Parameters));
				sb.Append(")");
				sb.Append(GetBrace(nesting));
				sb.AppendFormat("{0}return {1};\r\n", LineStart(nesting+1), (ndr.PrivateField != null? ndr.PrivateField.Name: "XX"));
				sb.AppendFormat("{0}}}\r\n", LineStart(nesting));
			}
			if(ndr.Set)
			{
				if(ndr.Comments.Count == 1)
				{
					sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ndr.Comments[0]);
				}
				else if(ndr.Comments.Count > 0)
				{
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					foreach(string s in ndr.Comments)
						sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				else if(ndr.Comments.Count == 0 && defaultcomments)
				{
					// The setter placeholder lists the indexer parameters but has no @return line,
					// since the method is written as void.
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					sb.AppendFormat("{0} * \r\n", LineStart(nesting));
					foreach(Parameter param in ndr.Parameters)
						sb.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), param.Name);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				sb.Append(LineStart(nesting));
				foreach(string s in mods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				foreach(string s in imods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				if(!rom.Equals(string.Empty))
					sb.AppendFormat("{0} ", rom);
				// The setter's first parameter is the new value, named after the private field (or
				// XX), followed by the indexer parameters; the comma is written only when there
				// are any. Example: "void setValue(String items, int index)" with the body
				// "this.items = items;".
				sb.AppendFormat("void setValue({0}{1} {2}", ndr.Type, ndr.Array? "[]": string.Empty, (ndr.PrivateField != null? ndr.PrivateField.Name: "XX"));
				if(ndr.Parameters.Count > 0)
					sb.Append(", ");
				sb.Append(RenderParameters(ndr.Parameters));
				sb.Append(")");
				sb.Append(GetBrace(nesting));
				sb.AppendFormat("{0}this.{1} = {1};\r\n", LineStart(nesting+1), (ndr.PrivateField != null? ndr.PrivateField.Name: "XX"));
				sb.AppendFormat("{0}}}\r\n", LineStart(nesting));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Renders a method.
		/// </summary>
		/// <param name="mth">The method to render.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderMethod(Method mth, int nesting)
		{
			// Abstract methods get signatures only, so only concrete methods reach the
			// body-writing code below.
			if(FlagModifierEvaluator.Is(mth.InheritanceModifiers, InheritanceModifiers.Abstract))
				return RenderAbstractMethod(mth, nesting);
			StringBuilder sb = new StringBuilder();

			if(mth.Comments.Count == 1)
			{
				sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), mth.Comments[0]);
			}
			else if(mth.Comments.Count > 0)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach(string s in mth.Comments)
					sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if(mth.Comments.Count == 0 && defaultcomments)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				sb.AppendFormat("{0} * \r\n", LineStart(nesting));
				foreach(Parameter param in mth.Parameters)
					sb.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), param.Name);
				// @return appears only for a non-empty, non-void return type.
				if(mth.Type != null && !mth.Type.Equals(string.Empty) && !mth.Type.Equals("void"))
					sb.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), mth.Type);
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			sb.Append(LineStart(nesting));
			string[] mods = RenderVisibilityModifiers(mth.VisibilityModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			mods = RenderInheritanceModifiers(mth.InheritanceModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			string rom = RenderOperationModifier(mth.OperationModifier);
			if(!rom.Equals(string.Empty))
				sb.AppendFormat("{0} ", rom);
			rom = RenderMemberScopeModifier(mth.MemberScopeModifier);
			if(!rom.Equals(string.Empty))
				sb.AppendFormat("{0} ", rom);
			// The signature is type, "[]" for arrays, name and rendered parameters. The body is
			// left empty: only the brace pair is written, so a non-void method is emitted without
			// a return statement.
			sb.AppendFormat("{0}{1} {2}({3})", mth.Type, mth.Array? "[]": string.Empty, mth.Name, RenderParameters(mth.Parameters));
			sb.Append(GetBrace(nesting));
			sb.AppendFormat("{0}}}\r\n", LineStart(nesting));

			return sb.ToString();
		}

		/// <summary>
		/// Renders a operator converter.
		/// </summary>
		/// <param name="oc">The operator converter to render.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderOperatorConverter(OperatorConverter oc, int nesting)
		{
			// Operator converters produce no Java text.
			return string.Empty;
		}

		/// <summary>
		/// Renders a operator overload.
		/// </summary>
		/// <param name="oo">The operator overload to render.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderOperatorOverload(OperatorOverload oo, int nesting)
		{
			// Operator overloads produce no Java text.
			return string.Empty;
		}

		/// <summary>
		/// Renders a property.
		/// </summary>
		/// <param name="prp">The property to render.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected override string RenderProperty(Property prp, int nesting)
		{
			// Abstract properties are written as signature pairs by RenderAbstractProperty.
			if(FlagModifierEvaluator.Is(prp.InheritanceModifiers, InheritanceModifiers.Abstract))
				return RenderAbstractProperty(prp, nesting);

			StringBuilder sb = new StringBuilder();

			// A property with neither accessor produces no text.
			if(!prp.Get && !prp.Set)
				return string.Empty;

			string[] mods = RenderVisibilityModifiers(prp.VisibilityModifiers);
			string[] imods = RenderInheritanceModifiers(prp.InheritanceModifiers);
			string rom = RenderOperationModifier(prp.OperationModifier);
			string rmm = RenderMemberScopeModifier(prp.MemberScopeModifier);
			// pf is the field the accessors read and write: the private field's name when set and
			// non-empty, otherwise "xx".
			string pf = "xx";
			if(prp.PrivateField != null && prp.PrivateField.Name != null && !prp.PrivateField.Name.Equals(string.Empty))
				pf = prp.PrivateField.Name;

			// The getter becomes get{Name}() returning pf. Property Name of type String with field
			// _name gives "String getName()" and "return _name;".
			if(prp.Get)
			{
				if(prp.Comments.Count == 1)
				{
					sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), prp.Comments[0]);
				}
				else if(prp.Comments.Count > 0)
				{
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					foreach(string s in prp.Comments)
						sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				else if(prp.Comments.Count == 0 && defaultcomments)
				{
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					sb.AppendFormat("{0} * \r\n", LineStart(nesting));
					// The getter placeholder holds only an @return tag naming the property type.
					sb.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), prp.Type);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				sb.Append(LineStart(nesting));
				foreach(string s in mods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				foreach(string s in imods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				if(!rom.Equals(string.Empty))
					sb.AppendFormat("{0} ", rom);
				if(!rmm.Equals(string.Empty))
					sb.AppendFormat("{0} ", rmm);
				sb.AppendFormat("{0}{1} get{2}()", prp.Type, prp.Array? "[]": string.Empty, prp.Name);
				sb.Append(GetBrace(nesting));
				sb.AppendFormat("{0}return {1};\r\n", LineStart(nesting+1), pf);
				sb.AppendFormat("{0}}}\r\n", LineStart(nesting));
			}
			if(prp.Set)
			{
				// Setter comments are always // lines, even when there are several. The
				// placeholder appears only when there are none and DefaultComments is on, and it
				// documents the value parameter.
				foreach(string s in prp.Comments)
					sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), s);
				if(prp.Comments.Count == 0 && defaultcomments)
				{
					sb.Append(LineStart(nesting) + "/**\r\n");
					sb.Append(LineStart(nesting) + " * \r\n");
					sb.AppendFormat(LineStart(nesting) + " * @param {0} ... \r\n", prp.PrivateField != null? prp.PrivateField.Name: "privatefield");
					sb.Append(LineStart(nesting) + " */\r\n");
				}
				sb.Append(LineStart(nesting));
				foreach(string s in mods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				foreach(string s in imods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				if(!rom.Equals(string.Empty))
					sb.AppendFormat("{0} ", rom);
				if(!rmm.Equals(string.Empty))
					sb.AppendFormat("{0} ", rmm);
				// The setter becomes void set{Name}(Type param), with param named after the
				// private field, or "privatefield" when PrivateField is null; the body assigns pf.
				// Example: "void setName(String _name)" with "this._name = _name;".
				sb.AppendFormat("void set{2}({0}{1} {3})", prp.Type, prp.Array? "[]": string.Empty, prp.Name, (prp.PrivateField != null? prp.PrivateField.Name: "privatefield"));
				sb.Append(GetBrace(nesting));
				sb.AppendFormat("{0}this.{1} = {1};\r\n", LineStart(nesting+1), pf);
				sb.AppendFormat("{0}}}\r\n", LineStart(nesting));
			}

			return sb.ToString();
		}

		/// <summary>
		/// Renders a parameter.
		/// </summary>
		/// <param name="p">The parameter to render.</param>
		/// <returns></returns>
		protected override string RenderParameter(Parameter p)
		{
			// Written as the type, "[]" when Array is set, a space, then the name, so an int array
			// called values gives "int[] values". Parameter modifiers are not written.
			StringBuilder sb = new StringBuilder();
			sb.Append(p.Type);
			if(p.Array)
				sb.Append("[]");
			sb.Append(" ");
			sb.Append(p.Name);
			return sb.ToString();
		}

		/// <summary>
		/// Renders a indexer.
		/// </summary>
		/// <param name="ndr">The indexer to render.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected string RenderAbstractIndexer(Indexer ndr, int nesting)
		{
			// Produces the same getValue/setValue shape as RenderIndexer, but each signature ends
			// with ";" and has no body. Used for interface indexers and for indexers flagged
			// Abstract.
			StringBuilder sb = new StringBuilder();

			if(!ndr.Get && !ndr.Set)
				return string.Empty;

			string[] mods = RenderVisibilityModifiers(ndr.VisibilityModifiers);
			string[] imods = RenderInheritanceModifiers(ndr.InheritanceModifiers);
			string rom = RenderOperationModifier(ndr.OperationModifier);

			if(ndr.Get)
			{
				if(ndr.Comments.Count == 1)
				{
					sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ndr.Comments[0]);
				}
				else if(ndr.Comments.Count > 0)
				{
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					foreach(string s in ndr.Comments)
						sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				else if(ndr.Comments.Count == 0 && defaultcomments)
				{
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					sb.AppendFormat("{0} * \r\n", LineStart(nesting));
					foreach(Parameter param in ndr.Parameters)
						sb.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), param.Name);
					if(ndr.Type != null && !ndr.Type.Equals(string.Empty) && !ndr.Type.Equals("void"))
						sb.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), ndr.Type);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				sb.Append(LineStart(nesting));
				foreach(string s in mods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				foreach(string s in imods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				if(!rom.Equals(string.Empty))
					sb.AppendFormat("{0} ", rom);
				sb.AppendFormat("{0}{1} getValue(", ndr.Type, ndr.Array? "[]": string.Empty);
				sb.Append(RenderParameters(ndr.Parameters));
				// The getter signature ends here; no field name is needed because there is no
				// body.
				sb.Append(");\r\n");
			}
			if(ndr.Set)
			{
				if(ndr.Comments.Count == 1)
				{
					sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ndr.Comments[0]);
				}
				else if(ndr.Comments.Count > 0)
				{
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					foreach(string s in ndr.Comments)
						sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				else if(ndr.Comments.Count == 0 && defaultcomments)
				{
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					sb.AppendFormat("{0} * \r\n", LineStart(nesting));
					foreach(Parameter param in ndr.Parameters)
						sb.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), param.Name);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				sb.Append(LineStart(nesting));
				foreach(string s in mods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				foreach(string s in imods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				if(!rom.Equals(string.Empty))
					sb.AppendFormat("{0} ", rom);
				// The setter's value parameter is named after the private field, or "privatefield"
				// when none is set, then the indexer parameters follow.
				sb.AppendFormat("void setValue({0}{1} {2}", ndr.Type, ndr.Array? "[]": string.Empty, (ndr.PrivateField != null? ndr.PrivateField.Name: "privatefield"));
				if(ndr.Parameters.Count > 0)
					sb.Append(", ");
				sb.Append(RenderParameters(ndr.Parameters));
				sb.Append(");\r\n");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Renders an abstract method.
		/// </summary>
		/// <param name="mth">The method to render.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected string RenderAbstractMethod(Method mth, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			if(mth.Comments.Count == 1)
			{
				sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), mth.Comments[0]);
			}
			else if(mth.Comments.Count > 0)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach(string s in mth.Comments)
					sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if(mth.Comments.Count == 0 && defaultcomments)
			{
				sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
				sb.AppendFormat("{0} * \r\n", LineStart(nesting));
				foreach(Parameter param in mth.Parameters)
					sb.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), param.Name);
				if(mth.Type != null && !mth.Type.Equals(string.Empty) && !mth.Type.Equals("void"))
					sb.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), mth.Type);
				sb.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			sb.Append(LineStart(nesting));
			string[] mods = RenderVisibilityModifiers(mth.VisibilityModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			mods = RenderInheritanceModifiers(mth.InheritanceModifiers);
			foreach(string s in mods)
			{
				if(!s.Equals(string.Empty))
					sb.Append(s + " ");
			}
			string rom = RenderOperationModifier(mth.OperationModifier);
			if(!rom.Equals(string.Empty))
				sb.AppendFormat("{0} ", rom);
			rom = RenderMemberScopeModifier(mth.MemberScopeModifier);
			if(!rom.Equals(string.Empty))
				sb.AppendFormat("{0} ", rom);
			// Signature only, ended by ";". Used for interface methods and for class or struct
			// methods flagged Abstract, where the inheritance modifiers add "abstract".
			sb.AppendFormat("{0}{1} {2}({3});\r\n", mth.Type, mth.Array? "[]": string.Empty, mth.Name, RenderParameters(mth.Parameters));

			return sb.ToString();
		}

		/// <summary>
		/// Renders an abstract property.
		/// </summary>
		/// <param name="prp">The property to render.</param>
		/// <param name="nesting">The current nesting level.</param>
		/// <returns></returns>
		protected string RenderAbstractProperty(Property prp, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			if(!prp.Get && !prp.Set)
				return string.Empty;

			string[] mods = RenderVisibilityModifiers(prp.VisibilityModifiers);
			string[] imods = RenderInheritanceModifiers(prp.InheritanceModifiers);
			string rom = RenderOperationModifier(prp.OperationModifier);
			string rmm = RenderMemberScopeModifier(prp.MemberScopeModifier);

			if(prp.Get)
			{
				if(prp.Comments.Count == 1)
				{
					sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), prp.Comments[0]);
				}
				else if(prp.Comments.Count > 0)
				{
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					foreach(string s in prp.Comments)
						sb.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				else if(prp.Comments.Count == 0 && defaultcomments)
				{
					sb.AppendFormat("{0}/**\r\n", LineStart(nesting));
					sb.AppendFormat("{0} * \r\n", LineStart(nesting));
					sb.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), prp.Type);
					sb.AppendFormat("{0} */\r\n", LineStart(nesting));
				}
				sb.Append(LineStart(nesting));
				foreach(string s in mods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				foreach(string s in imods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				if(!rom.Equals(string.Empty))
					sb.AppendFormat("{0} ", rom);
				if(!rmm.Equals(string.Empty))
					sb.AppendFormat("{0} ", rmm);
				// The getter signature mirrors RenderProperty's get{Name}() without the body.
				sb.AppendFormat("{0}{1} get{2}();\r\n", prp.Type, prp.Array? "[]": string.Empty, prp.Name);
			}
			if(prp.Set)
			{
				// As in RenderProperty, setter comments are always // lines, and the placeholder
				// documents the value parameter.
				foreach(string s in prp.Comments)
					sb.AppendFormat("{0}// {1}\r\n", LineStart(nesting), s);
				if(prp.Comments.Count == 0 && defaultcomments)
				{
					sb.Append(LineStart(nesting) + "/**\r\n");
					sb.Append(LineStart(nesting) + " * \r\n");
					sb.AppendFormat(LineStart(nesting) + " * @param {0} ... \r\n", prp.PrivateField != null? prp.PrivateField.Name: "privatefield");
					sb.Append(LineStart(nesting) + " */\r\n");
				}
				sb.Append(LineStart(nesting));
				foreach(string s in mods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				foreach(string s in imods)
				{
					if(!s.Equals(string.Empty))
						sb.Append(s + " ");
				}
				if(!rom.Equals(string.Empty))
					sb.AppendFormat("{0} ", rom);
				if(!rmm.Equals(string.Empty))
					sb.AppendFormat("{0} ", rmm);
				// The setter signature names its parameter after the private field, or
				// "privatefield" when none is set.
				sb.AppendFormat("void set{2}({0}{1} {3});\r\n", prp.Type, prp.Array? "[]": string.Empty, prp.Name, prp.PrivateField != null? prp.PrivateField.Name: "privatefield");
			}

			return sb.ToString();
		}

		#endregion

		#region Rendering Modifiers

		/// <summary>
		/// Renders member scope modifiers.
		/// </summary>
		/// <param name="smod">The modifier to render.</param>
		/// <returns></returns>
		public override string RenderMemberScopeModifier(MemberScopeModifier smod)
		{
			// Only Static has a Java keyword here; every other scope renders empty.
			switch(smod)
			{
				case MemberScopeModifier.Static:
					return "static";
			}
			return string.Empty;
		}

		/// <summary>
		/// Renders operation modifiers.
		/// </summary>
		/// <param name="omod">The modifier to render.</param>
		/// <returns></returns>
		public override string RenderOperationModifier(OperationModifier omod)
		{
			// Every operation modifier renders empty, so callers never write one in Java output.
			return string.Empty;
		}

		/// <summary>
		/// Renders field modifiers.
		/// </summary>
		/// <param name="fmod">The modifier to render.</param>
		/// <returns></returns>
		public override string RenderFieldModifier(FieldModifier fmod)
		{
			// Const maps to "static final", ReadOnly to "final" and Volatile to "volatile". Any
			// other field modifier renders empty.
			switch(fmod)
			{
				case FieldModifier.Const:
					return "static final";
				case FieldModifier.ReadOnly:
					return "final";
				case FieldModifier.Volatile:
					return "volatile";
			}
			return string.Empty;
		}

		/// <summary>
		/// Renders operator modifiers.
		/// </summary>
		/// <param name="omod">The modifier to render.</param>
		/// <returns></returns>
		public override string RenderOperatorModifier(OperatorModifier omod)
		{
			// Operator modifiers always render empty.
			return string.Empty;
		}

		/// <summary>
		/// Renders parameter modifiers.
		/// </summary>
		/// <param name="pmod">The modifier to render.</param>
		/// <returns></returns>
		public override string RenderParameterModifier(ParameterModifier pmod)
		{
			// Parameter modifiers always render empty, and RenderParameter does not ask for them.
			return string.Empty;
		}

		/// <summary>
		/// Renders visibility modifiers.
		/// </summary>
		/// <param name="vmods">The modifiers to render.</param>
		/// <returns></returns>
		public override string[] RenderVisibilityModifiers(VisibilityModifiers vmods)
		{
			// Render the visibility

			string str = string.Empty;
			// Each set flag adds its keyword, space-separated, in the fixed order private,
			// protected, public.
			if(FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Private))
			{
				if(str.Length > 0)
					str += " ";
				str += "private";
			}
			if(FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Protected))
			{
				if(str.Length > 0)
					str += " ";
				str += "protected";
			}
			if(FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Public))
			{
				if(str.Length > 0)
					str += " ";
				str += "public";
			}

			// Split turns the string into the array that callers iterate. With no flag set the
			// result is one empty string rather than an empty array, which is why every caller
			// skips empty entries. Public alone gives ["public"].
			return str.Split(' ');
		}

		/// <summary>
		/// Renders inheritance modifiers.
		/// </summary>
		/// <param name="imods">The modifiers to render.</param>
		/// <returns></returns>
		public override string[] RenderInheritanceModifiers(InheritanceModifiers imods)
		{
			// Render the inheritance

			string str = string.Empty;
			// Abstract maps to "abstract" and Sealed to "final"; both together give ["abstract",
			// "final"], and neither gives [""].
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.Abstract))
			{
				str = "abstract";
			}
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.Sealed))
			{
				if(str.Length > 0)
					str += " ";
				str += "final";
			}

			return str.Split(' ');
		}

		/// <summary>
		/// Renders primative types.
		/// </summary>
		/// <param name="pt">The primative type to render.</param>
		/// <returns></returns>
		public override string RenderPrimative(PrimativeType pt)
		{
			// Unsigned model types map to the signed Java type of the same width (UInt to int,
			// UShort to short, ULong to long), SByte maps to byte, Decimal to double and Bool to
			// boolean.
			switch(pt)
			{
				case PrimativeType.Byte:
					return "byte";
				case PrimativeType.Short:
					return "short";
				case PrimativeType.Int:
					return "int";
				case PrimativeType.Long:
					return "long";
				case PrimativeType.Float:
					return "float";
				case PrimativeType.Double:
					return "double";
				case PrimativeType.Char:
					return "char";
				case PrimativeType.Bool:
					return "boolean";
				case PrimativeType.Decimal:
					return "double";
				case PrimativeType.SByte:
					return "byte";
				case PrimativeType.UInt:
					return "int";
				case PrimativeType.ULong:
					return "long";
				case PrimativeType.UShort:
					return "short";
				case PrimativeType.String:
					return "String";
				case PrimativeType.Void:
					return "void";
				case PrimativeType.Null:
					return "null";
				case PrimativeType.Object:
					return "Object";
				case PrimativeType.Date:
					return "DateTime???";
			}
			// Any primitive type not listed falls back to "String".
			return "String";
		}

		#endregion
	}
}
