/*
 * Turns a code model of packages, namespaces and their enums, interfaces, classes, structs and
 * typed collections into Java source text held in SourcePack objects. The RenderBy* overrides
 * decide how output is split: one pack for a whole package, one per namespace, one per container
 * (enums grouped), or one per type. Each walks the namespace's type lists in a fixed order,
 * reports progress through FireProgress and calls the per-type renderers. Those build text in a
 * StringBuilder from a comment block, modifiers, declaration, GetBrace and member renderers at
 * nesting + 1. RenderHeading rewrites the namespace's Imports and, when it is empty, its Name, so
 * rendering changes the model it reads.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Collections.Specialized;

using DralaLin.Code;
using DralaLin.Code.Generation;
using DralaLin.Forms.Design;

namespace DralaLin.Code.Java
{
	/// <summary>
	/// Overrides the AbstractCodeRenderer hooks with Java output; the three public properties are
	/// read on every render call, so changing them between calls changes only later output.
	/// </summary>
	public class JavaCodeRenderer : AbstractCodeRenderer
	{
		/// <summary>
		/// Backs BraceSameLine and is read only through that property in GetBrace; the default true
		/// puts "{" at the end of the declaration line.
		/// </summary>
		private bool bracesameline = true;
		[
		CategoryAttribute("Preference"),
		DescriptionAttribute("If true, renders starting braces on the same line.")
		]
		public bool BraceSameLine
		{
			get { return bracesameline; }
			set { bracesameline = value; }
		}
		/// <summary>
		/// Read directly by the type and member renderers: when true and an element has no
		/// comments, a placeholder Javadoc block is written; when false such elements get no
		/// comment at all.
		/// </summary>
		private bool defaultcomments = true;
		[
		CategoryAttribute("Output"),
		DescriptionAttribute("If true, renders empty comments by default.")
		]
		public bool DefaultComments
		{
			get { return defaultcomments; }
			set { defaultcomments = value; }
		}
		/// <summary>
		/// Only the "collection" key is read here, and its value is converted with ToString into
		/// the template handed to TypedCollectionGenerator; RenderCollection calls Contains on this
		/// table, so it must be non-null when a collection is rendered.
		/// </summary>
		private Hashtable templates = new Hashtable();
		[
		CategoryAttribute("System"),
		DescriptionAttribute("Contains the XSLT templates used for renderering things like collections."),
		Editor(typeof(StringCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public Hashtable Templates
		{
			get { return templates; }
			set { templates = value; }
		}

		/// <summary>
		/// Has no body; all state comes from the field initialisers above.
		/// </summary>
		public JavaCodeRenderer()
		{
		
		}

		/// <summary>
		/// Renders every namespace into its own pack through RenderByNamespace and concatenates
		/// their code into one pack, so each namespace keeps its own package and import heading
		/// inside the merged text. For namespaces A and B the result is A's code, "\r\n\r\n", then
		/// B's code; a package with no namespaces yields a pack with no appended code.
		/// </summary>
		protected override SourcePack RenderByPackage(Package pkg)
		{
			// Holds the per-namespace packs only until they are merged below; none of them is
			// returned.
			SourcePacks list = new SourcePacks();
			foreach (Namespace ns in pkg.Namespaces)
			{
				list.Add( RenderByNamespace(ns) );
			}
			// A package with no name still yields one pack, named "Package", holding the merged
			// namespace code.
			SourcePack pack = new SourcePack((pkg.Name == null ? "Package" : pkg.Name));
			bool first = true;
			foreach (SourcePack p in list)
			{
				if (!first)
				{
					// The separator goes onto the namespace pack being merged, before its code is
					// appended, so every namespace after the first is preceded by a blank line and
					// the first gets none.
					p.Code += "\r\n\r\n";
				}
				pack.Code += p.Code;
				first = false;
			}
			// The language is set on the merged pack only; the per-namespace packs set their own
			// inside RenderByNamespace.
			pack.LanguageDescription = LanguageDescription.Java;
			return pack;
		}

		/// <summary>
		/// Produces one pack whose code is the namespace heading followed by every enum, interface,
		/// class, struct and collection in that order, each followed by a line break. Because the
		/// heading is written once at the top, every type is rendered with standalone false so none
		/// repeats it.
		/// </summary>
		protected override SourcePack RenderByNamespace(Namespace ns)
		{
			SourcePack pack = new SourcePack(ns.Name);
			pack.LanguageDescription = LanguageDescription.Java;
			StringBuilder buf = new StringBuilder();
			buf.Append(RenderHeading(ns));
			// Delegates count toward the progress total but are never rendered here, so progress
			// ends below the total whenever delegates exist; the final call with 0 signals
			// completion.
			int count = 0 + ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
			// Pre-incremented before each report, so the first item reports step 1. With two
			// enums, one delegate and one class, count is 4 and the steps reported are 1, 2, 3 and
			// then 0.
			int num = 0;
			foreach (Enumerator en in ns.Enumerators)
			{
				base.FireProgress(count, ++num, "Rendering enum " + en.Name);
				// Enum text ends with its own line break, so the extra "\r\n" here leaves a blank
				// line before the next type.
				buf.Append(RenderEnumerator(en, false, 0));
				buf.Append("\r\n");
			}
			foreach (Interface ntf in ns.Interfaces)
			{
				base.FireProgress(count, ++num, "Rendering interface " + ntf.Name);
				// Interface, class and struct text ends at the closing brace without a line break,
				// so the "\r\n" after them only ends that line.
				buf.Append(RenderInterface(ntf, false, 0));
				buf.Append("\r\n");
			}
			foreach (Class cls in ns.Classes)
			{
				base.FireProgress(count, ++num, "Rendering class " + cls.Name);
				buf.Append(RenderClass(cls, false, 0));
				buf.Append("\r\n");
			}
			foreach (Struct str in ns.Structs)
			{
				base.FireProgress(count, ++num, "Rendering struct " + str.Name);
				buf.Append(RenderStruct(str, false, 0));
				buf.Append("\r\n");
			}
			foreach (TypedCollection tc in ns.Collections)
			{
				base.FireProgress(count, ++num, "Rendering collection " + tc.Name);
				// With standalone false the collection's generated namespace wrapper is cut away,
				// leaving only the type text to sit under this pack's single package heading.
				buf.Append(RenderCollection(tc, false));
				buf.Append("\r\n");
			}
			pack.Code = buf.ToString();
			// A step value of 0 after the loops marks the end of rendering, distinct from any item
			// step, which starts at 1.
			base.FireProgress(count, 0, "Render complete.");
			return pack;
		}

		/// <summary>
		/// Splits a namespace into packs by container: all enums share one pack, and every
		/// interface, class, struct and collection gets a pack named after it. Apart from the enum
		/// grouping this matches RenderByType, including the progress numbering.
		/// </summary>
		protected override SourcePacks RenderByContainer(Namespace ns)
		{
			SourcePacks packs = new SourcePacks();
			int count = 0 + ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
			int num = 0;
			// All enums of a namespace share one pack named "<namespace>_Enums" with a single
			// heading; every other kind of type gets its own pack with its own heading.
			if (ns.Enumerators.Count > 0)
			{
				SourcePack pack = new SourcePack(ns.Name + "_Enums");
				pack.LanguageDescription = LanguageDescription.Java;
				// The enum pack gets the heading once; the enums inside it are rendered with
				// standalone false so no further package lines are added.
				pack.Code = RenderHeading(ns);
				int n = 0;
				foreach (Enumerator en in ns.Enumerators)
				{
					base.FireProgress(count, ++num, "Rendering enum " + en.Name);
					pack.Code += RenderEnumerator(en, false, 0);
					// Line breaks go between enums only, not after the last one.
					if (++n < ns.Enumerators.Count)
					{
						pack.Code += "\r\n";
					}
				}
				// The heading alone is never empty, so this check only drops the pack if the
				// heading renders to nothing.
				if (pack.Code != null && pack.Code.Length > 0)
				{
					packs.Add(pack);
				}
			}
			foreach (Interface ntf in ns.Interfaces)
			{
				base.FireProgress(count, ++num, "Rendering interface " + ntf.Name);
				SourcePack pack = new SourcePack(ntf.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				// Standalone true makes each of these packs carry its own package and import
				// lines, provided the type has a container to take them from.
				pack.Code +=  RenderInterface(ntf, true, 0);
				packs.Add(pack);
			}
			foreach (Class cls in ns.Classes)
			{
				base.FireProgress(count, ++num, "Rendering class " + cls.Name);
				SourcePack pack = new SourcePack(cls.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				pack.Code +=  RenderClass(cls, true, 0);
				packs.Add(pack);
			}
			foreach (Struct str in ns.Structs)
			{
				base.FireProgress(count, ++num, "Rendering struct " + str.Name);
				SourcePack pack = new SourcePack(str.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				pack.Code +=  RenderStruct(str, true, 0);
				packs.Add(pack);
			}
			foreach (TypedCollection tc in ns.Collections)
			{
				base.FireProgress(count, ++num, "Rendering collection " + tc.Name);
				SourcePack pack = new SourcePack(tc.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				// Standalone true keeps the generated namespace wrapper in place instead of
				// stripping it.
				pack.Code += RenderCollection(tc, true);
				packs.Add(pack);
			}
			base.FireProgress(count, 0, "Render complete.");
			return packs;
		}

		/// <summary>
		/// Gives every type, each enum included, its own pack named after the type, so two types
		/// with the same name in one namespace produce two packs with the same name.
		/// </summary>
		protected override SourcePacks RenderByType(Namespace ns)
		{
			SourcePacks packs = new SourcePacks();
			int count = 0 + ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
			int num = 0;
			foreach (Enumerator en in ns.Enumerators)
			{
				base.FireProgress(count, ++num, "Rendering enum " + en.Name);
				SourcePack pack = new SourcePack(en.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				// A standalone enum renders its heading from en.Container as Namespace with no
				// null check beforehand, so an enum rendered this way needs a Namespace container.
				pack.Code +=  RenderEnumerator(en, true, 0);
				packs.Add(pack);
			}
			foreach (Interface ntf in ns.Interfaces)
			{
				base.FireProgress(count, ++num, "Rendering interface " + ntf.Name);
				SourcePack pack = new SourcePack(ntf.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				pack.Code +=  RenderInterface(ntf, true, 0);
				packs.Add(pack);
			}
			foreach (Class cls in ns.Classes)
			{
				base.FireProgress(count, ++num, "Rendering class " + cls.Name);
				SourcePack pack = new SourcePack(cls.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				pack.Code +=  RenderClass(cls, true, 0);
				packs.Add(pack);
			}
			foreach (Struct str in ns.Structs)
			{
				base.FireProgress(count, ++num, "Rendering struct " + str.Name);
				SourcePack pack = new SourcePack(str.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				pack.Code = RenderStruct(str, true, 0);
				packs.Add(pack);
			}
			foreach (TypedCollection tc in ns.Collections)
			{
				base.FireProgress(count, ++num, "Rendering collection " + tc.Name);
				SourcePack pack = new SourcePack(tc.Name);
				pack.LanguageDescription = LanguageDescription.Java;
				pack.Code += RenderCollection(tc, true);
				packs.Add(pack);
			}
			base.FireProgress(count, 0, "Render complete.");
			return packs;
		}

		/// <summary>
		/// Builds the Java file heading from the namespace. For Name "App.Model" and Imports
		/// {"System", "Foo.Bar"} the result is "package App.Model;", a blank line, "import
		/// java.lang.*;", "import Foo.Bar.*;" and a final blank line. The method is called once for
		/// every standalone type, so its changes to the model are applied repeatedly.
		/// </summary>
		protected override string RenderHeading(Namespace ns)
		{
			// The mapped names go into a new collection rather than into ns.Imports itself, which
			// is still being enumerated by the loop below.
			StringCollection coll = new StringCollection();
			foreach (string s in ns.Imports)
			{
				// Only the exact import "System" maps to the Java language package; other imports
				// become wildcard imports, e.g. "Foo.Bar" becomes "import Foo.Bar.*;".
				if (s.Equals("System"))
				{
					coll.Add("java.lang.*");
				}
				else if (s.EndsWith(".*"))
				{
					coll.Add( s );
				}
				else
				{
					coll.Add( s + ".*" );
				}
			}
			// Rewrites the namespace's import list in place, so later calls see only names ending
			// in ".*" and leave them unchanged; rendering the same namespace again keeps the
			// imports stable.
			ns.Imports = coll;
			StringBuilder buf = new StringBuilder();
			// A null or empty namespace name is replaced on the model itself, so every later
			// heading and every pack named after the namespace uses the replacement.
			if (ns.Name == null || ns.Name.Equals(string.Empty))
			{
				ns.Name = "Code.Generated.By.SkeletonCrew";
			}
			// The package line is followed by a blank line whether or not any imports follow.
			buf.Append("package " + ns.Name + ";\r\n\r\n");
			foreach (string s in ns.Imports)
			{
				buf.AppendFormat("import {0};\r\n", s);
			}
			// With no imports, no extra blank line is added, so the type text follows directly
			// after the blank line that ends the package statement.
			if (ns.Imports.Count > 0)
			{
				buf.Append("\r\n");
			}
			return buf.ToString();
		}

		/// <summary>
		/// With BraceSameLine the brace follows the declaration on the same line; otherwise it goes
		/// on its own line at the declaration's indent.
		/// </summary>
		protected string GetBrace(int nesting)
		{
			// Callers append the brace right after declaration text that has no line break of its
			// own, so both branches finish the declaration line. With BraceSameLine false and
			// nesting 1 the result is a line break, the indent for level 1, "{" and a line break.
			if (BraceSameLine)
				return " {\r\n";
			return "\r\n" + LineStart(nesting) + "{\r\n";
		}

		/// <summary>
		/// Writes a Java enum: optional heading, comment block, modifiers, "enum Name", the
		/// constants and, for non-string or fully valued enums, a value field, accessor and private
		/// constructor. For an int-based Color with Red = 1 and Green = 2 the body holds "Red(1),"
		/// and "Green(2);", then "private final int value;", "public int Value()" and "private
		/// Color(int value)". A string-based enum missing some values yields just the bare names,
		/// with no closing semicolon.
		/// </summary>
		protected override string RenderEnumerator(Enumerator en, bool standalone, int nesting)
		{
			StringBuilder buf = new StringBuilder();
			if (standalone)
			{
				// Unlike the interface, class and struct renderers, there is no container null
				// check here.
				buf.Append(RenderHeading(en.Container as Namespace));
			}
			// Comment style depends on the count: one line becomes a line comment, several become
			// a block comment, and none gives a placeholder block only when DefaultComments is on.
			if (en.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), en.Comments[0]);
			}
			else if (en.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in en.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (en.Comments.Count == 0 && defaultcomments)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				buf.AppendFormat("{0} * @author ...\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * @version ...\r\n", LineStart(nesting));
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			// The modifier arrays can contain empty strings, which the loops skip so no stray
			// spaces are written; each kept word is followed by one space before the next keyword.
			string[] ss = RenderVisibilityModifiers(en.VisibilityModifiers);
			foreach (string s in ss)
			{
				if (!s.Equals(string.Empty))
				{
					buf.Append(s + " ");
				}
			}
			ss = RenderInheritanceModifiers(en.InheritanceModifiers);
			foreach (string s in ss)
			{
				if (!s.Equals(string.Empty))
				{
					buf.Append(s + " ");
				}
			}
			buf.Append(string.Format("enum {0}", en.Name));
			buf.Append(GetBrace(nesting));
			// Counts the constants written so far so the last one can be told apart from the rest.
			int n = 0;
			foreach (EnumeratorValue ev in en.Values)
			{
				buf.Append(string.Format("{1}{0}", ev.Name, LineStart(nesting + 1)));
				// Enum constants carry a constructor argument unless the enum is string-typed with
				// some values missing, and the value field, accessor and constructor below are
				// emitted under the same condition; changing one check without the other breaks
				// the generated enum.
				if (en.Parent != PrimativeType.String || en.HasAllValues())
				{
					buf.Append(string.Format("({0})", ev.Value.ToString()));
				}
				// Constants are separated by commas; the last one ends with a semicolon when members follow.
				if (++n < en.Values.Count)
				{
					buf.Append(",");
				}
				else if (en.Parent != PrimativeType.String || en.HasAllValues())
				{
					buf.Append(";");
				}
				buf.Append("\r\n");
			}
			// Same condition as the per-constant checks above; the constants pass a value to the
			// constructor emitted here, so the two must stay in step.
			if (en.Parent != PrimativeType.String || en.HasAllValues())
			{
				// The backing value field and constructor use the primitive type taken from
				// en.Parent, not from EnumeratorType.
				buf.AppendFormat("\r\n{0}private final {1} value;\r\n\r\n", LineStart(nesting + 1), RenderPrimative(en.Parent));
				// The accessor is named "Value" and returns the field set by the private
				// constructor below.
				buf.AppendFormat("{0}public {1} Value()", LineStart(nesting + 1), RenderPrimative(en.Parent));
				buf.Append(GetBrace(nesting + 1));
				buf.AppendFormat("{0}return value;\r\n", LineStart(nesting + 2));
				buf.AppendFormat("{0}}}\r\n\r\n", LineStart(nesting + 1));
				buf.AppendFormat("{0}private {1}({2} value)", LineStart(nesting + 1), en.Name, RenderPrimative(en.Parent));
				buf.Append(GetBrace(nesting + 1));
				buf.AppendFormat("{0}this.value = value;\r\n", LineStart(nesting + 2));
				buf.AppendFormat("{0}}}\r\n", LineStart(nesting + 1));
			}
			// Unlike the interface, class and struct renderers, the enum ends with a line break
			// after its closing brace.
			buf.Append(LineStart(nesting) + "}\r\n");
			return buf.ToString();
		}

		/// <summary>
		/// Delegates produce no Java text; none of the RenderBy methods here calls this.
		/// </summary>
		protected override string RenderDelegate(Delegate del, bool standalone, int nesting)
		{
			return string.Empty;
		}

		/// <summary>
		/// Writes a Java interface: optional heading, comment block, modifiers, "interface Name"
		/// and an "extends" list of every base interface. For Name IShape with bases A and B the
		/// header is "interface IShape extends A, B". Indexers, properties and methods all go
		/// through the abstract renderers, so every member is a bodiless declaration, regardless of
		/// its own flags. The text ends at the closing brace without a line break.
		/// </summary>
		protected override string RenderInterface(Interface ntf, bool standalone, int nesting)
		{
			StringBuilder buf = new StringBuilder();
			// A standalone interface, class or struct gets a package and import heading only if it
			// has a container; that container is treated as a Namespace.
			if (standalone && ntf.Container != null)
			{
				buf.Append(RenderHeading(ntf.Container as Namespace));
			}
			if (ntf.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ntf.Comments[0]);
			}
			else if (ntf.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in ntf.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (ntf.Comments.Count == 0 && defaultcomments)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				buf.AppendFormat("{0} * @author ...\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * @version ...\r\n", LineStart(nesting));
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			string[] ss = RenderVisibilityModifiers(ntf.VisibilityModifiers);
			foreach (string s in ss)
			{
				if (!s.Equals(string.Empty))
				{
					buf.Append(s + " ");
				}
			}
			ss = RenderInheritanceModifiers(ntf.InheritanceModifiers);
			foreach (string s in ss)
			{
				if (!s.Equals(string.Empty))
				{
					buf.Append(s + " ");
				}
			}
			buf.AppendFormat("interface {0}", ntf.Name);
			bool first = true;
			// Base interface names are written exactly as stored in the model; no mapping is
			// applied.
			foreach (string i in ntf.Interfaces)
			{
				if (first)
				{
					buf.Append(" extends ");
					first = false;
				}
				else
				{
					buf.Append(", ");
				}
				buf.Append(i);
			}
			buf.Append(GetBrace(nesting));
			// A flag that puts a blank line between members, but not before the first one.
			bool line = true;
			foreach (Indexer indexer in ntf.Indexers)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				// Member text ends with its own line break, so the "\r\n" added before the next
				// member leaves one blank line between them.
				buf.Append(RenderAbstractIndexer(indexer, nesting + 1));
			}
			foreach (Property property in ntf.Properties)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				buf.Append( RenderAbstractProperty(property, nesting + 1) );
			}
			foreach (Method m in ntf.Methods)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				buf.Append(RenderAbstractMethod(m, nesting + 1));
			}
			buf.Append(LineStart(nesting) + "}");
			return buf.ToString();
		}

		/// <summary>
		/// Writes a Java class: fields, constructors, indexers, properties and methods, then nested
		/// enums, interfaces, classes and structs, the nested ones recursing at nesting + 1 with
		/// standalone false. For Name Foo, Parent Bar and interfaces I1 and I2 the header reads
		/// "class Foo extends Bar implements I1, I2", preceded by any modifiers. The text ends at
		/// the closing brace without a line break.
		/// </summary>
		protected override string RenderClass(Class cls, bool standalone, int nesting)
		{
			StringBuilder buf = new StringBuilder();
			if (standalone && cls.Container != null)
			{
				buf.Append(RenderHeading(cls.Container as Namespace));
			}
			if (cls.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), cls.Comments[0]);
			}
			else if (cls.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in cls.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (cls.Comments.Count == 0 && defaultcomments)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				buf.AppendFormat("{0} * @author ...\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * @version ...\r\n", LineStart(nesting));
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			string[] ss = RenderVisibilityModifiers(cls.VisibilityModifiers);
			foreach (string s in ss)
			{
				if (!s.Equals(string.Empty))
				{
					buf.Append(s + " ");
				}
			}
			ss = RenderInheritanceModifiers(cls.InheritanceModifiers);
			foreach (string s in ss)
			{
				if (!s.Equals(string.Empty))
				{
					buf.Append(s + " ");
				}
			}
			buf.AppendFormat("class {0}", cls.Name);
			// A null or empty parent name writes no "extends" clause.
			if (cls.Parent != null && !cls.Parent.Equals(string.Empty))
			{
				buf.AppendFormat(" extends {0}", cls.Parent);
			}
			// A null interface list is accepted here and writes no "implements" clause.
			if (cls.Interfaces != null && cls.Interfaces.Count > 0)
			{
				bool first = true;
				buf.Append(" implements ");
				foreach (string s in cls.Interfaces)
				{
					if (!first)
					{
						buf.Append(", ");
					}
					buf.Append(s);
					first = false;
				}
			}		
			buf.Append(GetBrace(nesting));
			bool line = true;
			// Fields are written back to back with no blank lines, but they clear the flag, so the
			// first member after them gets a separating blank line.
			foreach (Field fld in cls.Fields)
			{
				if (line)
					line = false;
				buf.Append(RenderField(fld, nesting + 1));
			}
			foreach (Constructor ctor in cls.Constructors)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				buf.Append(RenderConstructor(ctor, nesting + 1));
			}
			foreach (Indexer indexer in cls.Indexers)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				// Abstract indexers, properties and methods render as declarations ending in ';',
				// the rest with bodies.
				if (FlagModifierEvaluator.Is(indexer.InheritanceModifiers, InheritanceModifiers.Abstract))
				{
					buf.Append(RenderAbstractIndexer(indexer, nesting + 1));
				}
				else
				{
					buf.Append(RenderIndexer(indexer, nesting + 1));
				}
			}
			foreach (Property property in cls.Properties)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				if (FlagModifierEvaluator.Is(property.InheritanceModifiers, InheritanceModifiers.Abstract))
				{
					buf.Append( RenderAbstractProperty(property, nesting + 1) );
				}
				else
				{
					buf.Append( RenderProperty(property, nesting + 1) );
				}
			}
			foreach (Method m in cls.Methods)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				if (FlagModifierEvaluator.Is(m.InheritanceModifiers, InheritanceModifiers.Abstract))
				{
					buf.Append(RenderAbstractMethod(m, nesting + 1));
				}
				else
				{
					buf.Append(RenderMethod(m, nesting + 1));
				}
			}
			foreach (Enumerator en in cls.NestedEnumerators)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				// Nested types are written with standalone false, so they never carry a package
				// heading of their own.
				buf.Append(RenderEnumerator(en, false, nesting + 1));
			}
			foreach (Interface ntf in cls.NestedInterfaces)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				// A nested interface, class or struct ends without a line break, so the separator
				// added before the next member only ends that line rather than leaving a blank
				// one.
				buf.Append(RenderInterface(ntf, false, nesting + 1));
			}
			foreach (Class n in cls.NestedClasses)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				buf.Append(RenderClass(n, false, nesting + 1));
			}
			foreach (Struct str in cls.NestedStructs)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				buf.Append(RenderStruct(str, false, nesting + 1));
			}
			buf.Append(LineStart(nesting) + "}");
			return buf.ToString();
		}

		/// <summary>
		/// Writes a struct as a Java class, following the same member order as RenderClass but
		/// without the nested-type loops. The header carries modifiers, "class Name" and an
		/// "implements" list; the text ends at the closing brace without a line break.
		/// </summary>
		protected override string RenderStruct(Struct str, bool standalone, int nesting)
		{
			StringBuilder buf = new StringBuilder();
			if (standalone && str.Container != null)
			{
				buf.Append(RenderHeading(str.Container as Namespace));
			}
			if (str.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), str.Comments[0]);
			}
			else if (str.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in str.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (str.Comments.Count == 0 && defaultcomments)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				buf.AppendFormat("{0} * @author ...\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * @version ...\r\n", LineStart(nesting));
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			string[] ss = RenderVisibilityModifiers(str.VisibilityModifiers);
			foreach (string s in ss)
			{
				if (!s.Equals(string.Empty))
				{
					buf.Append(s + " ");
				}
			}
			ss = RenderInheritanceModifiers(str.InheritanceModifiers);
			foreach (string s in ss)
			{
				if (!s.Equals(string.Empty))
				{
					buf.Append(s + " ");
				}
			}
			// Structs are emitted as Java classes; a struct has no parent type, so no "extends"
			// clause is written.
			buf.AppendFormat("class {0}", str.Name);
			if (str.Interfaces != null && str.Interfaces.Count > 0)
			{
				bool first = true;
				buf.Append(" implements ");
				foreach (string s in str.Interfaces)
				{
					if (!first)
					{
						buf.Append(", ");
					}
					buf.Append(s);
					first = false;
				}
			}		
			buf.Append(GetBrace(nesting));
			bool line = true;
			// As in RenderClass, fields sit back to back and only clear the separator flag.
			foreach (Field fld in str.Fields)
			{
				if (line)
					line = false;
				buf.Append(RenderField(fld, nesting + 1));
			}
			foreach (Constructor ctor in str.Constructors)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				buf.Append(RenderConstructor(ctor, nesting + 1));
			}
			foreach (Indexer indexer in str.Indexers)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				if (FlagModifierEvaluator.Is(indexer.InheritanceModifiers, InheritanceModifiers.Abstract))
				{
					buf.Append(RenderAbstractIndexer(indexer, nesting + 1));
				}
				else
				{
					buf.Append(RenderIndexer(indexer, nesting + 1));
				}
			}
			foreach (Property property in str.Properties)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				if (FlagModifierEvaluator.Is(property.InheritanceModifiers, InheritanceModifiers.Abstract))
				{
					buf.Append( RenderAbstractProperty(property, nesting + 1) );
				}
				else
				{
					buf.Append( RenderProperty(property, nesting + 1) );
				}
			}
			foreach (Method m in str.Methods)
			{
				if (!line)
				{
					buf.Append("\r\n");
				}
				else
					line = false;
				if (FlagModifierEvaluator.Is(m.InheritanceModifiers, InheritanceModifiers.Abstract))
				{
					buf.Append(RenderAbstractMethod(m, nesting + 1));
				}
				else
				{
					buf.Append(RenderMethod(m, nesting + 1));
				}
			}
			buf.Append(LineStart(nesting) + "}");
			return buf.ToString();
		}

		/// <summary>
		/// Builds the collection's text through TypedCollectionGenerator. The generator is given a
		/// one-namespace package named after the collection's container, or "Generated" when it has
		/// none, in RenderMode.ByType, and only the code of the first pack it returns is used. An
		/// empty or null result leaves the text empty.
		/// </summary>
		protected override string RenderCollection(TypedCollection col, bool standalone)
		{
			// A collection is rendered by building a package holding one namespace and a clone of
			// the collection, so the clone's container can change without touching the caller's
			// model.
			string ns = (col.Container == null ? "Generated" : col.Container.Name);
			Package q = new Package();
			Namespace n = new Namespace(ns);
			n.Container = q;
			q.Namespaces.Add(n);
			TypedCollection c = col.Clone() as TypedCollection;
			c.Container = n;
			n.Collections.Add(c);
			// Without a "collection" template nothing is generated and the collection contributes
			// an empty string.
			if (!templates.Contains("collection")) {
				return string.Empty;
			}
			// The template passed to the generator is the ToString form of the table entry under
			// "collection".
			TypedCollectionGenerator g = new TypedCollectionGenerator(q, templates["collection"].ToString(), RenderMode.ByType, LanguageDescription.CSharp);
			SourcePacks spmod = g.Render();
			string mod = string.Empty;
			if (spmod != null && spmod.Count > 0)
				mod = spmod[0].Code;
			// When embedded, the text up to and including the first "namespace ... {" is cut,
			// along with the one character after the brace, and the last three characters are
			// dropped to remove the closing brace.
			if (!standalone)
			{
				Regex regex = new Regex(@"namespace(?:.)*?{", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
				if (regex.IsMatch(mod))
				{
					Match m = regex.Match(mod);
					// Given "namespace Foo {\r\nBODY\r\n}\r\n", the match ends at "{", skipping
					// one more character drops "\r", and trimming three characters below removes
					// "}\r\n", leaving "\nBODY\r\n". The regex's "." does not match "\n", so the
					// brace must sit on the namespace line to be found.
					mod = mod.Substring(m.Index + m.Length + 1);
				}
				// This trim runs even when no namespace header matched, so output shorter than
				// three characters would throw.
				mod = mod.Substring(0, mod.Length - 3);
			}
			return mod;
		}

		/// <summary>
		/// Writes a constructor with a body. The header is modifiers, then the container's name and
		/// parameters. The body is an optional super(...) or this(...) call, then field assignments
		/// matched by name. For fields "name" and "_age" and parameters (String name, int age) the
		/// body gets "this.name = name;" and "this._age = age;". Assignments follow field order,
		/// not parameter order.
		/// </summary>
		protected override string RenderConstructor(Constructor ctor, int nesting)
		{
			StringBuilder buf = new StringBuilder();
			if (ctor.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ctor.Comments[0]);
			}
			else if (ctor.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in ctor.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (ctor.Comments.Count == 0 && defaultcomments)
			{
				// The placeholder block lists one @param line per parameter and has no @return,
				// since constructors return nothing.
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				foreach (Parameter p in ctor.Parameters)
				{
					buf.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), p.Name);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			string[] modarray = RenderVisibilityModifiers(ctor.VisibilityModifiers);
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			// RenderOperationModifier returns an empty string in this renderer, so this branch
			// writes nothing here.
			string mod = RenderOperationModifier(ctor.OperationModifier);
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}	
			mod = RenderMemberScopeModifier(ctor.MemberScopeModifier);
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}	
			// The constructor takes its name from its container.
			buf.AppendFormat("{0}({1})", ctor.Container.Name, RenderParameters(ctor.Parameters));
			buf.Append(GetBrace(nesting));
			// A base call becomes super(...) for the base type and this(...) otherwise, with the
			// base call's parameter names passed in order.
			if (ctor.Base != null)
			{
				if (ctor.Base.BaseType == ConstructorBaseType.Base)
				{
					buf.AppendFormat("{0}super(", LineStart(nesting + 1));
				}
				else
				{
					buf.AppendFormat("{0}this(", LineStart(nesting + 1));
				}
				bool first = true;
				foreach (Parameter p in ctor.Base.Parameters)
				{
					if (!first)
					{
						buf.Append(", ");
					}
					else
						first = false;
					// Only the base call's parameter names are written, so the base call's
					// arguments are those names taken in order.
					buf.Append(p.Name);
				}
				buf.Append(");\r\n");
			}
			// Only a Class or Struct container leads to field assignments; any other container
			// type gets just the optional base call.
			MemberContainer conmod = ctor.Container;
			if (conmod is Class)
			{
				Class cls = conmod as Class;
				foreach (Field fld in cls.Fields)
				{
					foreach(Parameter p in ctor.Parameters)
					{
						// A field is assigned from a parameter whose name equals the field name or
						// ends the field name, e.g. parameter "name" assigns fields "name" and
						// "_name"; one field can be assigned more than once if several parameters
						// match.
						if (p.Name.Equals(fld.Name))
						{
							buf.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting + 1), fld.Name, p.Name);
						}
						else if (fld.Name.EndsWith(p.Name))
						{
							buf.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting + 1), fld.Name, p.Name);
						}
					}
				}
			}
			else if (conmod is Struct)
			{
				Struct str = conmod as Struct;
				foreach (Field fld in str.Fields)
				{
					foreach(Parameter p in ctor.Parameters)
					{
						if (p.Name.Equals(fld.Name))
						{
							buf.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting + 1), fld.Name, p.Name);
						}
						else if (fld.Name.EndsWith(p.Name))
						{
							buf.AppendFormat("{0}this.{1} = {2};\r\n", LineStart(nesting + 1), fld.Name, p.Name);
						}
					}
				}
			}
			buf.Append(LineStart(nesting) + "}\r\n");
			return buf.ToString();
		}

		protected override string RenderEvent(Event vnt, int nesting)
		{
			return string.Empty;
		}

		/// <summary>
		/// Writes one field declaration. Every comment becomes its own line comment whatever the
		/// count, and no placeholder is written even when DefaultComments is on. Modifiers come in
		/// the order visibility, inheritance, scope, field modifier, so a private read-only String
		/// array named names renders as "private final String[] names;".
		/// </summary>
		protected override string RenderField(Field fld, int nesting)
		{
			StringBuilder buf = new StringBuilder();
			foreach (string s in fld.Comments)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), s);
			}
			buf.Append(LineStart(nesting));
			string[] modarray = RenderVisibilityModifiers(fld.VisibilityModifiers);
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			modarray = RenderInheritanceModifiers(fld.InheritanceModifiers);
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			string mod = RenderMemberScopeModifier(fld.MemberScopeModifier);
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}
			mod = RenderFieldModifier(fld.FieldModifier);
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}
			// The field type is written as given; a trailing "[]" is added when the field is an
			// array.
			buf.AppendFormat("{0}{1} {2};\r\n", fld.Type, (fld.Array ? "[]" : string.Empty), fld.Name);
			return buf.ToString();
		}

		/// <summary>
		/// Turns an indexer into a getValue and a setValue method, each with its own comment and a
		/// body tied to the private field. For type Object, parameter (int index) and private field
		/// items the output is "Object getValue(int index)" returning items, and "void
		/// setValue(Object items, int index)" assigning this.items. The member-scope modifier is
		/// not written for indexers. An indexer flagged abstract is handed to
		/// RenderAbstractIndexer, so direct callers get the same output RenderClass chooses.
		/// </summary>
		protected override string RenderIndexer(Indexer ndr, int nesting)
		{
			if (FlagModifierEvaluator.Is(ndr.InheritanceModifiers, InheritanceModifiers.Abstract))
			{
				return RenderAbstractIndexer(ndr, nesting);
			}
			StringBuilder buf = new StringBuilder();
			// An indexer with neither getter nor setter renders to nothing.
			if (!ndr.Get && !ndr.Set)
				return string.Empty;
			string[] modarray = RenderVisibilityModifiers(ndr.VisibilityModifiers);
			string[] othermodarray = RenderInheritanceModifiers(ndr.InheritanceModifiers);
			// The modifier strings are computed once and reused for both the getter and the
			// setter.
			string mod = RenderOperationModifier(ndr.OperationModifier);
			// Indexers become getValue/setValue method pairs; each half gets its own copy of the
			// comments.
			if (ndr.Get)
			{
			if (ndr.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ndr.Comments[0]);
			}
			else if (ndr.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in ndr.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (ndr.Comments.Count == 0 && defaultcomments)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				foreach (Parameter p in ndr.Parameters)
				{
					buf.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), p.Name);
				}
				// The @return line is left out when the type is null, empty or "void".
				if (ndr.Type != null && !ndr.Type.Equals(string.Empty) && !ndr.Type.Equals("void"))
					buf.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), ndr.Type);
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			foreach (string s in othermodarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}
			buf.AppendFormat("{0}{1} getValue(", ndr.Type, (ndr.Array ? "[]" : string.Empty));
			buf.Append(RenderParameters(ndr.Parameters));
			buf.Append(")");
			buf.Append(GetBrace(nesting));
			// Without a private field the getter and setter use a placeholder name.
			buf.AppendFormat("{0}return {1};\r\n", LineStart(nesting + 1), ((ndr.PrivateField != null) ? ndr.PrivateField.Name : "XX"));
			buf.AppendFormat("{0}}}\r\n", LineStart(nesting));
			}
			if (ndr.Set)
			{
			if (ndr.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ndr.Comments[0]);
			}
			else if (ndr.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in ndr.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (ndr.Comments.Count == 0 && defaultcomments)
			{
				// The setter's placeholder block lists only the index parameters; the value
				// argument and a return value are not documented.
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				foreach (Parameter p in ndr.Parameters)
				{
					buf.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), p.Name);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			foreach (string s in othermodarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}
			buf.AppendFormat("void setValue({0}{1} {2}", ndr.Type, (ndr.Array ? "[]" : string.Empty), ((ndr.PrivateField != null) ? ndr.PrivateField.Name : "XX"));
			// The setter's value argument comes first, then the index parameters, separated by a
			// comma only when index parameters exist.
			if (ndr.Parameters.Count > 0)
			{
				buf.Append(", ");
			}	
			buf.Append(RenderParameters(ndr.Parameters));
			buf.Append(")");
			buf.Append(GetBrace(nesting));
			// The parameter carries the field's name, so "this." is needed to assign the parameter
			// to the field rather than to itself.
			buf.AppendFormat("{0}this.{1} = {1};\r\n", LineStart(nesting + 1), ((ndr.PrivateField != null) ? ndr.PrivateField.Name : "XX"));
			buf.AppendFormat("{0}}}\r\n", LineStart(nesting));
			}
			return buf.ToString();
		}

		/// <summary>
		/// Writes a method with an empty body. Modifiers come in the order visibility, inheritance,
		/// operation, scope, then the return type, an optional "[]", the name and the parameters. A
		/// public static method Count returning an int array and taking (String s) gives "public
		/// static int[] Count(String s)" and an empty brace pair. Abstract methods are passed to
		/// RenderAbstractMethod.
		/// </summary>
		protected override string RenderMethod(Method mth, int nesting)
		{
			if (FlagModifierEvaluator.Is(mth.InheritanceModifiers, InheritanceModifiers.Abstract))
			{
				return RenderAbstractMethod(mth, nesting);
			}
			StringBuilder buf = new StringBuilder();
			if (mth.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), mth.Comments[0]);
			}
			else if (mth.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in mth.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (mth.Comments.Count == 0 && defaultcomments)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				foreach (Parameter p in mth.Parameters)
				{
					buf.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), p.Name);
				}
				// The @return placeholder is written only for a non-empty return type other than
				// "void".
				if (mth.Type != null && !mth.Type.Equals(string.Empty) && !mth.Type.Equals("void"))
					buf.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), mth.Type);
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			string[] modarray = RenderVisibilityModifiers(mth.VisibilityModifiers);
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			modarray = RenderInheritanceModifiers(mth.InheritanceModifiers);
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			string mod = RenderOperationModifier(mth.OperationModifier);
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}	
			mod = RenderMemberScopeModifier(mth.MemberScopeModifier);
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}	
			// Non-abstract methods get an empty body whatever their return type.
			buf.AppendFormat("{0}{1} {2}({3})", mth.Type, (mth.Array ? "[]" : string.Empty), mth.Name, RenderParameters(mth.Parameters));
			buf.Append(GetBrace(nesting));
			buf.AppendFormat("{0}}}\r\n", LineStart(nesting));
			return buf.ToString();
		}

		/// <summary>
		/// Operator converters produce no Java text.
		/// </summary>
		protected override string RenderOperatorConverter(OperatorConverter oc, int nesting)
		{
			return string.Empty;
		}

		/// <summary>
		/// Operator overloads produce no Java text.
		/// </summary>
		protected override string RenderOperatorOverload(OperatorOverload oo, int nesting)
		{
			return string.Empty;
		}

		/// <summary>
		/// Turns a property into getName and setName methods with bodies using the private field.
		/// For property Name of type String with private field name the output is "String
		/// getName()" returning name, and "void setName(String name)" doing "this.name = name;",
		/// each preceded by any modifiers. Unlike indexers, the member-scope modifier is written. A
		/// property with neither accessor renders to nothing, and an abstract one goes to
		/// RenderAbstractProperty.
		/// </summary>
		protected override string RenderProperty(Property prp, int nesting)
		{
			if (FlagModifierEvaluator.Is(prp.InheritanceModifiers, InheritanceModifiers.Abstract))
			{
				return RenderAbstractProperty(prp, nesting);
			}
			StringBuilder buf = new StringBuilder();
			if (!prp.Get && !prp.Set)
				return string.Empty;
			string[] modarray = RenderVisibilityModifiers(prp.VisibilityModifiers);
			string[] othermodarray = RenderInheritanceModifiers(prp.InheritanceModifiers);
			string mod = RenderOperationModifier(prp.OperationModifier);
			// Holds the member-scope keyword, "static" or empty, despite its name.
			string conmod = RenderMemberScopeModifier(prp.MemberScopeModifier);
			// The getter and setter body use this name, which falls back to a placeholder when the
			// private field is missing or its name is null or empty.
			string fieldname = "xx";
			if (prp.PrivateField != null && prp.PrivateField.Name != null && !prp.PrivateField.Name.Equals(string.Empty))
				fieldname = prp.PrivateField.Name;
			if (prp.Get)
			{
			if (prp.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), prp.Comments[0]);
			}
			else if (prp.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in prp.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (prp.Comments.Count == 0 && defaultcomments)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				// The @return placeholder uses prp.Type without the "[]" suffix, even for array
				// properties.
				buf.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), prp.Type);
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			foreach (string s in othermodarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}	
			if (!conmod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", conmod);
			}
			buf.AppendFormat("{0}{1} get{2}()", prp.Type, (prp.Array ? "[]" : string.Empty), prp.Name);
			buf.Append(GetBrace(nesting));
			buf.AppendFormat("{0}return {1};\r\n", LineStart(nesting + 1), fieldname);
			buf.AppendFormat("{0}}}\r\n", LineStart(nesting));
			}
			if (prp.Set)
			{
			// Unlike the getter, the setter always writes each comment as its own line comment,
			// whatever the count.
			foreach (string s in prp.Comments)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), s);
			}
			if (prp.Comments.Count == 0 && defaultcomments)
			{
				buf.Append(LineStart(nesting) + "/**\r\n");
				buf.Append(LineStart(nesting) + " * \r\n");
				// The @param placeholder names the private field, or "privatefield" when there is
				// none, to match the setter parameter below.
				buf.AppendFormat(LineStart(nesting) + " * @param {0} ... \r\n", (prp.PrivateField != null ? prp.PrivateField.Name : "privatefield"));
				buf.Append(LineStart(nesting) + " */\r\n");
			}
			buf.Append(LineStart(nesting));
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			foreach (string s in othermodarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}	
			if (!conmod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", conmod);
			}	
			// The setter parameter is named after the private field, checking only that the field
			// exists, while the body uses fieldname; these differ when the field's name is null or
			// empty.
			buf.AppendFormat("void set{2}({0}{1} {3})", prp.Type, (prp.Array ? "[]" : string.Empty), prp.Name, (prp.PrivateField != null ? prp.PrivateField.Name : "privatefield"));
			buf.Append(GetBrace(nesting));
			buf.AppendFormat("{0}this.{1} = {1};\r\n", LineStart(nesting + 1), fieldname);
			buf.AppendFormat("{0}}}\r\n", LineStart(nesting));
			}
			return buf.ToString();
		}

		/// <summary>
		/// Writes a single parameter as type, "[]" when it is an array, a space and the name, e.g.
		/// "String[] args"; parameter modifiers are not consulted.
		/// </summary>
		protected override string RenderParameter(Parameter p)
		{
			StringBuilder buf = new StringBuilder();
			buf.Append(p.Type);
			if (p.Array)
			{
				buf.Append("[]");
			}
			buf.Append(" ");
			buf.Append(p.Name);
			return buf.ToString();
		}

		/// <summary>
		/// Renders an indexer as getValue/setValue declarations ending in ';', with no body.
		/// </summary>
		protected string RenderAbstractIndexer(Indexer ndr, int nesting)
		{
			// Declares the indexer's getValue and setValue methods with the same headers as
			// RenderIndexer, but ending in ";\r\n" with no body. The setter's value argument falls
			// back to "privatefield" here, while RenderIndexer uses "XX".
			StringBuilder buf = new StringBuilder();
			// An indexer with neither accessor yields no text.
			if (!ndr.Get && !ndr.Set)
				return string.Empty;
			string[] modarray = RenderVisibilityModifiers(ndr.VisibilityModifiers);
			string[] othermodarray = RenderInheritanceModifiers(ndr.InheritanceModifiers);
			string mod = RenderOperationModifier(ndr.OperationModifier);
			if (ndr.Get)
			{
			if (ndr.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ndr.Comments[0]);
			}
			else if (ndr.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in ndr.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (ndr.Comments.Count == 0 && defaultcomments)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				foreach (Parameter p in ndr.Parameters)
				{
					buf.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), p.Name);
				}
				if (ndr.Type != null && !ndr.Type.Equals(string.Empty) && !ndr.Type.Equals("void"))
					buf.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), ndr.Type);
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			foreach (string s in othermodarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}
			buf.AppendFormat("{0}{1} getValue(", ndr.Type, (ndr.Array ? "[]" : string.Empty));
			buf.Append(RenderParameters(ndr.Parameters));
			buf.Append(");\r\n");
			}
			if (ndr.Set)
			{
			if (ndr.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), ndr.Comments[0]);
			}
			else if (ndr.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in ndr.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (ndr.Comments.Count == 0 && defaultcomments)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				foreach (Parameter p in ndr.Parameters)
				{
					buf.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), p.Name);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			foreach (string s in othermodarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}
			buf.AppendFormat("void setValue({0}{1} {2}", ndr.Type, (ndr.Array ? "[]" : string.Empty), ((ndr.PrivateField != null) ? ndr.PrivateField.Name : "privatefield"));
			if (ndr.Parameters.Count > 0)
			{
				buf.Append(", ");
			}
			buf.Append(RenderParameters(ndr.Parameters));
			buf.Append(");\r\n");
			}
			return buf.ToString();
		}

		/// <summary>
		/// Writes the same header as RenderMethod but ends it with ";" and a line break instead of
		/// a body. When the method's inheritance flags include Abstract the word "abstract" is
		/// written, e.g. "public abstract void Run();". Interfaces use this for every method, so
		/// the method's flags alone decide which modifiers appear there.
		/// </summary>
		protected string RenderAbstractMethod(Method mth, int nesting)
		{
			StringBuilder buf = new StringBuilder();
			if (mth.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), mth.Comments[0]);
			}
			else if (mth.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in mth.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (mth.Comments.Count == 0 && defaultcomments)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				foreach (Parameter p in mth.Parameters)
				{
					buf.AppendFormat("{0} * @param {1} ...\r\n", LineStart(nesting), p.Name);
				}
				if (mth.Type != null && !mth.Type.Equals(string.Empty) && !mth.Type.Equals("void"))
					buf.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), mth.Type);
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			string[] modarray = RenderVisibilityModifiers(mth.VisibilityModifiers);
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			modarray = RenderInheritanceModifiers(mth.InheritanceModifiers);
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			string mod = RenderOperationModifier(mth.OperationModifier);
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}	
			mod = RenderMemberScopeModifier(mth.MemberScopeModifier);
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}	
			buf.AppendFormat("{0}{1} {2}({3});\r\n", mth.Type, (mth.Array ? "[]" : string.Empty), mth.Name, RenderParameters(mth.Parameters));
			return buf.ToString();
		}

		/// <summary>
		/// Renders a property as get/set declarations ending in ';', with no body.
		/// </summary>
		protected string RenderAbstractProperty(Property prp, int nesting)
		{
			// Declares the getName and setName methods with the same headers and comment rules as
			// RenderProperty, each ending in ";" with no body; a property with neither accessor
			// yields no text.
			StringBuilder buf = new StringBuilder();
			if (!prp.Get && !prp.Set)
				return string.Empty;
			string[] modarray = RenderVisibilityModifiers(prp.VisibilityModifiers);
			string[] othermodarray = RenderInheritanceModifiers(prp.InheritanceModifiers);
			string mod = RenderOperationModifier(prp.OperationModifier);
			string conmod = RenderMemberScopeModifier(prp.MemberScopeModifier);
			if (prp.Get)
			{
			if (prp.Comments.Count == 1)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), prp.Comments[0]);
			}
			else if (prp.Comments.Count > 0)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				foreach (string s in prp.Comments)
				{
					buf.AppendFormat("{0} * {1}\r\n", LineStart(nesting), s);
				}
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			else if (prp.Comments.Count == 0 && defaultcomments)
			{
				buf.AppendFormat("{0}/**\r\n", LineStart(nesting));
				buf.AppendFormat("{0} * \r\n", LineStart(nesting));
				buf.AppendFormat("{0} * @return {1} ...\r\n", LineStart(nesting), prp.Type);
				buf.AppendFormat("{0} */\r\n", LineStart(nesting));
			}
			buf.Append(LineStart(nesting));
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			foreach (string s in othermodarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}	
			if (!conmod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", conmod);
			}
			buf.AppendFormat("{0}{1} get{2}();\r\n", prp.Type, (prp.Array ? "[]" : string.Empty), prp.Name);
			}
			if (prp.Set)
			{
			// As in RenderProperty, the setter writes every comment as a line comment, whatever
			// the count.
			foreach (string s in prp.Comments)
			{
				buf.AppendFormat("{0}// {1}\r\n", LineStart(nesting), s);
			}
			if (prp.Comments.Count == 0 && defaultcomments)
			{
				buf.Append(LineStart(nesting) + "/**\r\n");
				buf.Append(LineStart(nesting) + " * \r\n");
				buf.AppendFormat(LineStart(nesting) + " * @param {0} ... \r\n", (prp.PrivateField != null ? prp.PrivateField.Name : "privatefield"));
				buf.Append(LineStart(nesting) + " */\r\n");
			}
			buf.Append(LineStart(nesting));
			foreach (string s in modarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			foreach (string s in othermodarray)
			{
				if (!s.Equals(String.Empty))
				{
					buf.Append(s + " ");
				}
			}
			if (!mod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", mod);
			}	
			if (!conmod.Equals(String.Empty))
			{
				buf.AppendFormat("{0} ", conmod);
			}	
			// The parameter name falls back to "privatefield" only when there is no private field.
			buf.AppendFormat("void set{2}({0}{1} {3});\r\n", prp.Type, (prp.Array ? "[]" : string.Empty), prp.Name, (prp.PrivateField != null ? prp.PrivateField.Name : "privatefield"));
			}
			return buf.ToString();
		}

		/// <summary>
		/// Only Static maps to a keyword; every other scope value renders as an empty string, which
		/// callers skip.
		/// </summary>
		public override string RenderMemberScopeModifier(MemberScopeModifier smod)
		{
			switch (smod)
			{
				case MemberScopeModifier.Static:
					return "static";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Returns an empty string for every value, so the operation-modifier checks in the member
		/// renderers never write anything.
		/// </summary>
		public override string RenderOperationModifier(OperationModifier omod)
		{
			return string.Empty;
		}

		public override string RenderFieldModifier(FieldModifier fmod)
		{
			// Const, ReadOnly and Volatile are the only field modifiers that produce text; any
			// other value gives an empty string.
			switch (fmod)
			{
				case FieldModifier.Const:
					// A constant field maps to "static final" and a read-only field to "final".
					return "static final";
				case FieldModifier.ReadOnly:
					return "final";
				case FieldModifier.Volatile:
					return "volatile";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Operator modifiers produce no text.
		/// </summary>
		public override string RenderOperatorModifier(OperatorModifier omod)
		{
			return string.Empty;
		}

		/// <summary>
		/// Parameter modifiers produce no text; RenderParameter does not call this.
		/// </summary>
		public override string RenderParameterModifier(ParameterModifier pmod)
		{
			return string.Empty;
		}

		/// <summary>
		/// Checks the flags in the fixed order private, protected, public and joins the matches
		/// with spaces before splitting. Protected|Public gives "protected public" and so
		/// ["protected", "public"]; no flags give [""].
		/// </summary>
		public override string[] RenderVisibilityModifiers(VisibilityModifiers vmods)
		{
			string s = string.Empty;
			if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Private))
			{
				if (s.Length > 0)
				{
					s += " ";
				}
				s += "private";
			}
			if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Protected))
			{
				if (s.Length > 0)
				{
					s += " ";
				}
				s += "protected";
			}
			if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Public))
			{
				if (s.Length > 0)
				{
					s += " ";
				}
				s += "public";
			}
			// Splitting an empty string yields a one-element array holding "", which is why every
			// caller skips empty entries; "private protected" splits into two words, each printed
			// once.
			return s.Split(' ');
		}

		/// <summary>
		/// Abstract maps to "abstract" and Sealed to "final", in that order; both give ["abstract",
		/// "final"], neither gives [""].
		/// </summary>
		public override string[] RenderInheritanceModifiers(InheritanceModifiers imods)
		{
			string s = string.Empty;
			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Abstract))
			{
				s = "abstract";
			}
			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Sealed))
			{
				if (s.Length > 0)
				{
					s += " ";
				}
				s += "final";
			}
			return s.Split(' ');
		}

		/// <summary>
		/// Maps model primitive types to Java type names; the enum renderer uses it for the value
		/// field, accessor and constructor types.
		/// </summary>
		public override string RenderPrimative(PrimativeType pt)
		{
			switch (pt)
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
				// Decimal and the unsigned types map to the nearest Java primitive of the same
				// width, e.g. UInt to int; an unrecognised type falls back to String.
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
				default:
					return "String";
			}
		}
	}
}
