/*
 * Turns a code model of packages, namespaces, types and members into Visual Basic .NET source
 * text. RenderByPackage produces one text for a whole package. RenderByNamespace produces one text
 * per namespace, RenderByContainer pools enums and delegates while giving other types their own
 * packs, and RenderByType gives every type its own pack. Each entry point stores the namespace or
 * package in the nsp and pkg fields, and RenderTypeName reads them to turn collection names into
 * List(Of T), so type output depends on which of those calls ran last. Type renderers add a
 * heading and End Namespace when standalone, then call member renderers one nesting level deeper.
 * The modifier helpers return word arrays whose empty entries the callers skip.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Text.RegularExpressions;
using DralaLin.Code.Generation;
using DralaLin.Forms.Design;

namespace DralaLin.Code.VBNet
{
	/// <summary>
	/// The property-grid settings Templates, OptionExplicit, OptionStrict and ArrayToGenericList
	/// shape every later render, and the nsp and pkg fields carry state from the entry points into
	/// RenderTypeName between calls.
	/// </summary>
	public class VB2CodeRenderer : AbstractCodeRenderer
	{
		
		/// <summary>
		/// Keyed by template name. RenderCollection looks up only the "collection" entry and hands
		/// its ToString() text to the collection generator.
		/// </summary>
		private Hashtable	templates	= new Hashtable	();
		/// <summary>
		/// Both options default to true, so a fresh renderer writes "Option Explicit On" and
		/// "Option Strict On" at the top of every heading.
		/// </summary>
		private bool		optex		= true			;
		private bool		optst		= true			;

		[Description("Contains the XSLT templates used for renderering things like collections.")]
		[Editor(typeof(StringCollectionEditor), typeof(UITypeEditor))]
		[Category("System")]
		public Hashtable Templates {
			get { return templates; }
			set { templates = value; }
		}

		[Category("Preference")]
		[Description("Determines if Option explicit is turned on.")]
		public bool OptionExplicit {
			get { return optex; }
			set { optex = value; }
		}

		[Category("Preference")]
		[Description("Determines if Option strict is turned on.")]
		public bool OptionStrict {
			get { return optst; }
			set { optst = value; }
		}

		/// <summary>
		/// Namespace last set by an entry point; RenderTypeName searches its Collections before
		/// falling back to pkg. Nothing here resets it, so after RenderByPackage it still points at
		/// the last namespace rendered.
		/// </summary>
		private Namespace nsp = null;
		/// <summary>
		/// Set only by RenderByPackage, and consulted by RenderTypeName only while nsp is still
		/// null.
		/// </summary>
		private Package pkg = null;

		/// <summary>
		/// Renders each namespace through RenderByNamespace, which also updates nsp, then joins the
		/// results in order into one pack named after the package, or "Package" when the name is
		/// null. For namespaces A and B the code is A's text, "\r\n\r\n", then B's text.
		/// </summary>
		protected override SourcePack RenderByPackage(Package pkg)
		{
			this.pkg = pkg;
			SourcePacks sps = new SourcePacks();
			foreach(Namespace nsp in pkg.Namespaces)
				sps.Add(RenderByNamespace(nsp));
			SourcePack sp = new SourcePack((pkg.Name==null)?"Package":pkg.Name);
			sp.LanguageDescription = Generation.LanguageDescription.VBNet;
			bool first = true;
			foreach (SourcePack ssp in sps) {
				if(!first) sp.Code += "\r\n\r\n";
				sp.Code += ssp.Code;
				first = false;
			}
			return sp;
		}

		/// <summary>
		/// Builds a single pack for a namespace: the heading, then enums, delegates, interfaces,
		/// classes and structs in that fixed order, each rendered non-standalone at nesting 1, then
		/// a closing End Namespace. A blank line separates consecutive types, but none comes before
		/// the first.
		/// </summary>
		protected override SourcePack RenderByNamespace(Namespace ns) 
		{
			nsp = ns; // needed for type renderering, VB is neurotic about references
			SourcePack sp = new SourcePack(ns.Name);
			sp.LanguageDescription = Generation.LanguageDescription.VBNet;
			StringBuilder	source	= new StringBuilder();
			source.Append(RenderHeading(ns));
			// Progress is counted against the sum of all five type lists; with 2 enums and 3
			// classes, total is 5 and the calls report 1 through 5.
			int total = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count;
			int current = 0;
			bool first = true;
			foreach(Enumerator enumerator in ns.Enumerators) {
				base.FireProgress(total, ++current, "Rendering enum " + enumerator.Name);
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderEnumerator(enumerator, false, 1));
			}
			foreach(Delegate delegat in ns.Delegates) {
				base.FireProgress(total, ++current, "Rendering delegate " + delegat.Name);
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderDelegate(delegat, false, 1));
			}
			foreach(Interface interfce in ns.Interfaces) {
				base.FireProgress(total, ++current, "Rendering interface " + interfce.Name);
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderInterface(interfce, false, 1));
			}
			foreach(Class clss in ns.Classes) {
				base.FireProgress(total, ++current, "Rendering class " + clss.Name);
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderClass(clss, false, 1));
			}
			foreach(Struct strct in ns.Structs) {
				base.FireProgress(total, ++current, "Rendering struct " + strct.Name);
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderStruct(strct, false, 1));
			}
			// Every type renderer ends its text with a line break, so End Namespace lands on its
			// own line without an extra separator.
			source.Append("End Namespace");
			sp.Code = source.ToString();
			// The final progress call passes 0 as the current step and carries the completion
			// message instead of a step count.
			base.FireProgress(total, 0, "Render complete.");
			return sp;
		}

		/// <summary>
		/// Splits a namespace into packs. All enums share one pack named with an "_Enums" suffix
		/// and all delegates share one with "_Delegates", each wrapped in its own heading and End
		/// Namespace. Each interface, class and struct gets a standalone pack named after the type.
		/// </summary>
		protected override SourcePacks RenderByContainer(Namespace ns)
		{
			nsp = ns; // needed for type renderering, VB is neurotic about references
			SourcePacks sps = new SourcePacks();
			int total = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count;
			int current = 0;

			// A group pack is created only when its list is non-empty, so a namespace with no
			// enums yields no "_Enums" pack.
			if(ns.Enumerators.Count>0)
			{
				SourcePack sp = new SourcePack(ns.Name + "_Enums");
				sp.LanguageDescription = Generation.LanguageDescription.VBNet;
				sp.Code = RenderHeading(ns);
				int j = 0;
				foreach(Enumerator enumerator in ns.Enumerators) {
					base.FireProgress(total, ++current, "Rendering enum " + enumerator.Name);
					sp.Code += RenderEnumerator(enumerator, false, 1);
					// j counts the enums already written, so a line break goes only between them
					// and not after the last; three enums get two breaks.
					if(++j<ns.Enumerators.Count) sp.Code += "\r\n";
				}
				sp.Code += "End Namespace";
				if(sp.Code!=null && sp.Code.Length>0) sps.Add(sp);
			}

			if(ns.Delegates.Count>0)
			{
				SourcePack sp = new SourcePack(ns.Name + "_Delegates");
				sp.LanguageDescription = Generation.LanguageDescription.VBNet;
				sp.Code = RenderHeading(ns);
				int j = 0;
				foreach(Delegate delegat in ns.Delegates) {
					base.FireProgress(total, ++current, "Rendering delegate " + delegat.Name);
					sp.Code += RenderDelegate(delegat, false, 1);
					if(++j<ns.Delegates.Count) sp.Code += "\r\n";
				}
				sp.Code += "End Namespace";
				if(sp.Code!=null && sp.Code.Length>0) sps.Add(sp);
			}

			// With standalone set, each type adds its own heading and End Namespace when it has a
			// Container, so these packs stand as complete files.
			foreach(Interface interfce in ns.Interfaces) {
				base.FireProgress(total, ++current, "Rendering interface " + interfce.Name);
				SourcePack sp = new SourcePack(interfce.Name);
				sp.LanguageDescription = Generation.LanguageDescription.VBNet;
				sp.Code += RenderInterface(interfce, true, 1);
				sps.Add(sp);
			}
			foreach(Class clss in ns.Classes) {
				base.FireProgress(total, ++current, "Rendering class " + clss.Name);
				SourcePack sp = new SourcePack(clss.Name);
				sp.LanguageDescription = Generation.LanguageDescription.VBNet;
				sp.Code += RenderClass(clss, true, 1);
				sps.Add(sp);
			}
			foreach(Struct strct in ns.Structs) {
				base.FireProgress(total, ++current, "Rendering struct " + strct.Name);
				SourcePack sp = new SourcePack(strct.Name);
				sp.LanguageDescription = Generation.LanguageDescription.VBNet;
				sp.Code += RenderStruct(strct, true, 1);
				sps.Add(sp);
			}
			base.FireProgress(total, 0, "Render complete.");
			return sps;
		}

		/// <summary>
		/// Produces one pack per type of every kind, each named after the type and rendered
		/// standalone so that it carries its own heading. Unlike RenderByContainer, enums and
		/// delegates are not pooled.
		/// </summary>
		protected override SourcePacks RenderByType(Namespace ns)
		{
			nsp = ns; // needed for type renderering, VB is neurotic about references
			SourcePacks sps = new SourcePacks();
			int total = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count;
			int current = 0;
			foreach(Enumerator enumerator in ns.Enumerators) {
				base.FireProgress(total, ++current, "Rendering enum " + enumerator.Name);
				SourcePack sp = new SourcePack(enumerator.Name);
				sp.LanguageDescription = Generation.LanguageDescription.VBNet;
				sp.Code += RenderEnumerator(enumerator, true, 1);
				sps.Add(sp);
			}
			foreach(Delegate delegat in ns.Delegates) {
				base.FireProgress(total, ++current, "Rendering delegate " + delegat.Name);
				SourcePack sp = new SourcePack(delegat.Name);
				sp.LanguageDescription = Generation.LanguageDescription.VBNet;
				sp.Code += RenderDelegate(delegat, true, 1);
				sps.Add(sp);
			}
			foreach(Interface interfce in ns.Interfaces) {
				base.FireProgress(total, ++current, "Rendering interface " + interfce.Name);
				SourcePack sp = new SourcePack(interfce.Name);
				sp.LanguageDescription = Generation.LanguageDescription.VBNet;
				sp.Code += RenderInterface(interfce, true, 1);
				sps.Add(sp);
			}
			foreach(Class clss in ns.Classes) {
				base.FireProgress(total, ++current, "Rendering class " + clss.Name);
				SourcePack sp = new SourcePack(clss.Name);
				sp.LanguageDescription = Generation.LanguageDescription.VBNet;
				sp.Code += RenderClass(clss, true, 1);
				sps.Add(sp);
			}
			foreach(Struct strct in ns.Structs) {
				base.FireProgress(total, ++current, "Rendering struct " + strct.Name);
				SourcePack sp = new SourcePack(strct.Name);
				sp.LanguageDescription = Generation.LanguageDescription.VBNet;
				sp.Code = RenderStruct(strct, true, 1);
				sps.Add(sp);
			}
			base.FireProgress(total, 0, "Render complete.");
			return sps;
		}

		/// <summary>
		/// Writes the file prelude: two Option lines from the OptionExplicit and OptionStrict
		/// settings, one Imports line per namespace import, a System.Collections.Generic import
		/// when the list lacks it, and the Namespace line.
		/// </summary>
		protected override string RenderHeading(Namespace ns)
		{
			StringBuilder	source	= new StringBuilder();
			source.AppendFormat("Option Explicit {0}\r\n", optex?"On":"Off");
			source.AppendFormat("Option Strict {0}\r\n\r\n", optst?"On":"Off");
			bool hasGenerics = false;
			foreach(String impt in ns.Imports) {
				source.AppendFormat("Imports {0}\r\n", impt);
				// The match is exact and case-sensitive; any other spelling still leads to the
				// extra import below, which the List(Of T) output from collections and
				// ArrayToGenericList needs in VB.
				if(impt.Equals("System.Collections.Generic")) hasGenerics = true;
			}
			if(!hasGenerics) source.Append("Imports System.Collections.Generic\r\n");
			// The blank line after the imports depends only on the namespace's own import count;
			// with none, the added generic import runs straight into the Namespace line.
			if(ns.Imports.Count>0) source.Append("\r\n");
			// An empty name is replaced on the model object itself, so the new name stays on ns
			// after this call and later headings see it.
			if(ns.Name.Equals(string.Empty)) ns.Name = "Code.Generated.By.SkeletonCrew";
			source.Append("Namespace " + ns.Name + "\r\n");
			return source.ToString();
		}

		/// <summary>
		/// Emits an Enum block in this order: comment lines, attribute lines, modifiers, the name
		/// with an optional base type, and one line per value. When standalone it is wrapped in a
		/// heading and End Namespace.
		/// </summary>
		protected override string RenderEnumerator(Enumerator en, bool standalone, int nesting) 
		{
			StringBuilder	source	= new StringBuilder();
			if(standalone) source.Append(RenderHeading(en.Container));
			foreach(string comment in en.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in en.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			// The visibility helper can return an array holding a single empty string, so blank
			// entries are skipped to avoid stray spaces.
			string[] vmods = RenderVisibilityModifiers(en.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderInheritanceModifiers(en.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			source.Append(String.Format("Enum {0}", en.Name));
			// Integer is VB's default enum base, so an As clause is written only for other
			// parents; a Long parent gives "Enum Name As Long".
			if(en.Parent!=PrimativeType.Int)
				source.Append(String.Format(" As {0}", RenderPrimative(en.Parent)));
			source.Append("\r\n");
			foreach(EnumeratorValue ev in en.Values) {
				source.Append(String.Format("{1}{0}", ev.Name, LineStart(nesting+1)));
				// Explicit " = value" parts are written when the enum's type is not the default
				// EnumeratorType or HasAllValues() is true; otherwise only the names are listed.
				if(en.EnumeratorType!=default(EnumeratorType) || en.HasAllValues()) 
					source.Append(String.Format(" = {0}", ev.Value.ToString()));
				source.Append("\r\n");
			}
			source.Append(LineStart(nesting)+"End Enum\r\n");
			if(standalone) source.Append("End Namespace");
			return source.ToString();
		}

		/// <summary>
		/// Writes a one-line delegate declaration. A Type of exactly "void" gives a Sub with no As
		/// clause. Any other Type gives a Function whose return type goes through RenderTypeName,
		/// with "()" added for arrays. For Type "int" and Name "Handler" this reads "Delegate
		/// Function Handler(...) As Integer".
		/// </summary>
		protected override string RenderDelegate(Delegate del, bool standalone, int nesting) 
		{
			StringBuilder	source	= new StringBuilder();
			if(standalone) source.Append(RenderHeading(del.Container));
			foreach(string comment in del.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in del.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(del.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderInheritanceModifiers(del.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			source.Append(String.Format("Delegate {0} {1}(", del.Type.Equals("void")?"Sub":"Function", del.Name));
			source.Append(RenderParameters(del.Parameters));
			source.AppendFormat("){0}\r\n", (del.Type.Equals("void"))?string.Empty:" As " + RenderTypeName(del.Type) + (del.Array?"()":string.Empty));
			if(standalone) source.Append("End Namespace");
			return source.ToString();
		}

		/// <summary>
		/// Renders an Interface whose Inherits lines come from ntf.Interfaces. All its members are
		/// written as signatures through the abstract renderers, in the order events, indexers,
		/// properties, methods, separated by blank lines. The heading and End Namespace are added
		/// only when standalone and the interface has a Container.
		/// </summary>
		protected override string RenderInterface(Interface ntf, bool standalone, int nesting) 
		{
			StringBuilder	source	= new StringBuilder();
			if(standalone && ntf.Container!=null) source.Append(RenderHeading(ntf.Container));
			foreach(string comment in ntf.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in ntf.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(ntf.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderInheritanceModifiers(ntf.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			source.AppendFormat("Interface {0}\r\n", ntf.Name);
			foreach(string parName in ntf.Interfaces)
				source.AppendFormat("{0}Inherits {1}\r\n", LineStart(nesting+1), parName);
			bool first = true;
			foreach(Event vnt in ntf.Events) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderEvent(vnt, nesting + 1));
			}
			foreach(Indexer ndr in ntf.Indexers) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderAbstractIndexer(ndr, nesting + 1));
			}
			foreach(Property prp in ntf.Properties) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderAbstractProperty(prp, nesting + 1));
			}
			foreach(Method mth in ntf.Methods) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderAbstractMethod(mth, nesting + 1));
			}
			source.Append(LineStart(nesting)+"End Interface\r\n");
			if(standalone && ntf.Container!=null) source.Append("End Namespace");
			return source.ToString();
		}

		/// <summary>
		/// Renders a Class at the given nesting, with Inherits and Implements lines right after the
		/// Class line. Members follow in a fixed order: fields, events, constructors, indexers,
		/// properties and methods. Nested delegates, enums, interfaces, classes and structs come
		/// last, each one level deeper and never standalone.
		/// </summary>
		protected override string RenderClass(Class cls, bool standalone, int nesting) 
		{
			StringBuilder	source	= new StringBuilder();
			if(standalone && cls.Container!=null) source.Append(RenderHeading(cls.Container));
			foreach(string comment in cls.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in cls.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(cls.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderInheritanceModifiers(cls.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			source.AppendFormat("Class {0}\r\n", cls.Name);
			// The outer test is true whenever either inner line will be written. A null or empty
			// Parent suppresses Inherits, while Implements still appears for each listed
			// interface.
			if(cls.Parent!=null && !cls.Parent.Equals(string.Empty) || cls.Interfaces!=null && cls.Interfaces.Count>0) {
				if(cls.Parent!=null && !cls.Parent.Equals(string.Empty)) source.AppendFormat("{0}Inherits {1}\r\n", LineStart(nesting+1), cls.Parent);
				if(cls.Interfaces!=null) foreach(string intf in cls.Interfaces) source.AppendFormat("{0}Implements {1}\r\n", LineStart(nesting+1), intf);
			}
			bool first = true;
			// Fields are written back to back with no blank lines, but the flag is cleared so the
			// first member after them gets a blank line. Two fields and one event give: field,
			// field, blank line, event.
			foreach(Field fld in cls.Fields) {
				if(first) first = false;
				source.Append(RenderField(fld, nesting + 1));
			}
			foreach(Event vnt in cls.Events) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderEvent(vnt, nesting + 1));
			}
			foreach(Constructor ctr in cls.Constructors) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderConstructor(ctr, nesting + 1));
			}
			foreach(Indexer ndr in cls.Indexers) {
				if(!first) source.Append("\r\n"); else first = false;
				// Members flagged Abstract are written as bare signatures with no body or End
				// line; the others get full bodies.
				if(FlagModifierEvaluator.Is(ndr.InheritanceModifiers, InheritanceModifiers.Abstract))
					source.Append(RenderAbstractIndexer(ndr, nesting + 1));
				else source.Append(RenderIndexer(ndr, nesting + 1));
			}
			foreach(Property prp in cls.Properties) {
				if(!first) source.Append("\r\n"); else first = false;
				if(FlagModifierEvaluator.Is(prp.InheritanceModifiers, InheritanceModifiers.Abstract))
					source.Append(RenderAbstractProperty(prp, nesting + 1));
				else source.Append(RenderProperty(prp, nesting + 1));
			}
			foreach(Method mth in cls.Methods) {
				if(!first) source.Append("\r\n"); else first = false;
				if(FlagModifierEvaluator.Is(mth.InheritanceModifiers, InheritanceModifiers.Abstract))
					source.Append(RenderAbstractMethod(mth, nesting + 1));
				else	source.Append(RenderMethod(mth, nesting + 1));
			}
			foreach(Delegate del in cls.NestedDelegates) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderDelegate(del, false, nesting + 1));
			}
			foreach(Enumerator enm in cls.NestedEnumerators) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderEnumerator(enm, false, nesting + 1));
			}
			foreach(Interface intr in cls.NestedInterfaces) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderInterface(intr, false, nesting + 1));
			}
			// The recursion through RenderClass handles any depth of nesting, and each level adds
			// one to nesting for indentation.
			foreach(Class kls in cls.NestedClasses) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderClass(kls, false, nesting + 1));
			}
			foreach(Struct strt in cls.NestedStructs) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderStruct(strt, false, nesting + 1));
			}
			source.Append(LineStart(nesting)+"End Class\r\n");
			if(standalone && cls.Container!=null) source.Append("End Namespace");
			return source.ToString();
		}

		/// <summary>
		/// Renders a Structure in the same way as RenderClass, except that there is no Inherits
		/// line, only Implements, and no nested types.
		/// </summary>
		protected override string RenderStruct(Struct str, bool standalone, int nesting) 
		{
			StringBuilder	source	= new StringBuilder();
			if(standalone && str.Container!=null) source.Append(RenderHeading(str.Container));
			foreach(string comment in str.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in str.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(str.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderInheritanceModifiers(str.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			source.AppendFormat("Structure {0}\r\n", str.Name);
			if(str.Interfaces!=null && str.Interfaces.Count>0)
				foreach(string intf in str.Interfaces) source.AppendFormat("{0}Implements {1}\r\n", LineStart(nesting+1), intf);
			bool first = true;
			// As in RenderClass, fields get no separators between them, and the first member after
			// them is preceded by a blank line.
			foreach(Field fld in str.Fields) {
				if(first) first = false;
				source.Append(RenderField(fld, nesting + 1));
			}
			foreach(Event vnt in str.Events) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderEvent(vnt, nesting + 1));
			}
			foreach(Constructor ctr in str.Constructors) {
				if(!first) source.Append("\r\n"); else first = false;
				source.Append(RenderConstructor(ctr, nesting + 1));
			}
			foreach(Indexer ndr in str.Indexers) {
				if(!first) source.Append("\r\n"); else first = false;
				if(FlagModifierEvaluator.Is(ndr.InheritanceModifiers, InheritanceModifiers.Abstract))
					source.Append(RenderAbstractIndexer(ndr, nesting + 1));
				else source.Append(RenderIndexer(ndr, nesting + 1));
			}
			foreach(Property prp in str.Properties) {
				if(!first) source.Append("\r\n"); else first = false;
				if(FlagModifierEvaluator.Is(prp.InheritanceModifiers, InheritanceModifiers.Abstract))
					source.Append(RenderAbstractProperty(prp, nesting + 1));
				else source.Append(RenderProperty(prp, nesting + 1));
			}
			foreach(Method mth in str.Methods) {
				if(!first) source.Append("\r\n"); else first = false;
				if(FlagModifierEvaluator.Is(mth.InheritanceModifiers, InheritanceModifiers.Abstract))
					source.Append(RenderAbstractMethod(mth, nesting + 1));
				else	source.Append(RenderMethod(mth, nesting + 1));
			}
			source.Append(LineStart(nesting)+"End Structure\r\n");
			if(standalone && str.Container!=null) source.Append("End Namespace");
			return source.ToString();
		}

		
		/// <summary>
		/// Renders a typed collection through a new package holding one namespace, named after the
		/// collection's container or "Generated" when it has none. A clone of the collection goes
		/// into that namespace, so the Container assignment lands on the clone rather than on col.
		/// The "collection" template then runs through TypedCollectionGenerator in ByType mode, and
		/// only the first resulting pack's code is returned.
		/// </summary>
		protected override string RenderCollection(TypedCollection col, bool standalone)
		{
			string nspStr = (col.Container==null)?"Generated":col.Container.Name;
			// These locals shadow the pkg and nsp fields, so this method leaves the renderer's own
			// type-lookup state as it was.
			Package pkg = new Package();
			Namespace nsp = new Namespace(nspStr);
			nsp.Container = pkg;
			pkg.Namespaces.Add(nsp);
			TypedCollection tc = col.Clone() as TypedCollection;
			tc.Container = nsp;
			nsp.Collections.Add(tc);
			// Without a "collection" template the method returns an empty string, and the package
			// built above is dropped.
			if(!templates.Contains("collection")) return string.Empty;
			TypedCollectionGenerator gen = new TypedCollectionGenerator(pkg, templates["collection"].ToString(), RenderMode.ByType, LanguageDescription.VBNet);
			SourcePacks sps = gen.Render();
			string result = string.Empty;
			// A null or empty pack list from the generator leaves result as the empty string.
			if(sps!=null && sps.Count>0)
				result = sps[0].Code;
			if(!standalone) {
				// Non-standalone output must be a bare fragment: everything up to and including
				// the first line that contains "namespace" and ends with "{" plus a newline is cut
				// off, then the closing line end is dropped. The pattern expects C#-style braces
				// and "\n" line ends, so the template output shapes what survives.
				Regex rx = new Regex(@"(?:.|\n)*namespace.*{\n",RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.Compiled|RegexOptions.IgnorePatternWhitespace);
				if(rx.IsMatch(result)) {
					Match match = rx.Match(result);
					result = result.Substring(match.Length);
				}
				// Runs even when the regex does not match; an empty result is left as it is.
				if(result.EndsWith("\r\n")) result = result.Substring(0,result.Length-2);
			}
			return result;
		}

		/// <summary>
		/// Writes a Sub New with its parameters. Next comes an optional MyBase.New or Me.New call
		/// that passes the chained parameters by name, then one assignment for each parameter that
		/// matches a field of the containing Class or Struct. Constructors in any other container
		/// get no assignments.
		/// </summary>
		protected override string RenderConstructor(Constructor ctor, int nesting) 
		{
			StringBuilder	source	= new StringBuilder();
			foreach(string comment in ctor.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in ctor.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(ctor.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			// RenderOperationModifier returns an empty string in every case, so only the scope
			// modifier can add a word here: Shared for a static constructor.
			string omod = RenderOperationModifier(ctor.OperationModifier);
			if(!omod.Equals(string.Empty)) source.AppendFormat("{0} ", omod);
			string smod = RenderMemberScopeModifier(ctor.MemberScopeModifier);
			if(!smod.Equals(string.Empty)) source.AppendFormat("{0} ", smod);
			source.AppendFormat("Sub New({0})\r\n", RenderParameters(ctor.Parameters));
			if(ctor.Base!=null) {
				source.Append(LineStart(nesting+1));
				if(ctor.Base.BaseType==ConstructorBaseType.Base) 
					source.Append("MyBase.New(");
				else source.Append("Me.New(");
				bool first = true;
				// Only parameter names are written, so chaining parameters a and b produces
				// "MyBase.New(a, b)".
				foreach(Parameter p in ctor.Base.Parameters) {
					if(!first) source.Append(", ");
					source.Append(p.Name);
					first = false;
				}
				source.Append(")\r\n");
			}
			MemberContainer mc = ctor.Container;
			if(mc is Class) {
				Class c = (mc as Class);
				foreach(Field f in c.Fields) {
					// Each constructor parameter is matched to a field either by the same name or
					// by the field name with a leading underscore. Both forms assign through
					// "p_" plus the field name, the same way fields are declared.
					foreach(Parameter p in ctor.Parameters) {
						// Field "_count" and parameter "count" match through the second test and
						// give "Me.p__count = count". Field "count" with the same parameter
						// matches the first test and gives "Me.p_count = count". Each matching
						// parameter adds its own line.
						if(p.Name.Equals(f.Name))
							source.AppendFormat("{0}Me.p_{1} = {2}\r\n", LineStart(nesting+1), f.Name, p.Name);
						else if(f.Name.Equals("_"+p.Name))
							source.AppendFormat("{0}Me.p_{1} = {2}\r\n", LineStart(nesting+1), f.Name, p.Name);
					}
				}

			}
			else if(mc is Struct) {
				Struct s = (mc as Struct);
				foreach(Field f in s.Fields) {
					foreach(Parameter p in ctor.Parameters) {
						if(p.Name.Equals(f.Name))
							source.AppendFormat("{0}Me.p_{1} = {2}\r\n", LineStart(nesting+1), f.Name, p.Name);
						else if(f.Name.Equals("_"+p.Name))
							source.AppendFormat("{0}Me.p_{1} = {2}\r\n", LineStart(nesting+1), f.Name, p.Name);
					}
				}

			}
			source.Append(LineStart(nesting)+"End Sub\r\n");

			return source.ToString();
		}

		/// <summary>
		/// Writes a single Event line using the member form of the inheritance modifiers. The event
		/// type is written exactly as stored and does not pass through RenderTypeName.
		/// </summary>
		protected override string RenderEvent(Event vnt, int nesting) 
		{
			StringBuilder	source	= new StringBuilder();
			
			foreach(string comment in vnt.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in vnt.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));

			string[] vmods = RenderVisibilityModifiers(vnt.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderMemberInheritanceModifiers(vnt.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			string omod = RenderOperationModifier(vnt.OperationModifier);
			if(!omod.Equals(string.Empty)) source.AppendFormat("{0} ", omod);
			string smod = RenderMemberScopeModifier(vnt.MemberScopeModifier);
			if(!smod.Equals(string.Empty)) source.AppendFormat("{0} ", smod);
			source.AppendFormat("Event {0} As {1}\r\n", vnt.Name, vnt.Type);
			return source.ToString();
		}

		/// <summary>
		/// Declares the field with a "p_" prefix, the same name that constructors and accessors
		/// write to. For an array field x of type "int", ArrayToGenericList on gives "p_x As
		/// List(Of Integer)" and off gives "p_x As Integer()".
		/// </summary>
		protected override string RenderField(Field fld, int nesting) 
		{
			StringBuilder	source	= new StringBuilder();
			foreach(string comment in fld.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in fld.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(fld.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderInheritanceModifiers(fld.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			string smod = RenderMemberScopeModifier(fld.MemberScopeModifier);
			if(!smod.Equals(string.Empty)) source.AppendFormat("{0} ", smod);
			// Only Const and ReadOnly produce a word; any other field modifier adds nothing.
			string fmod = RenderFieldModifier(fld.FieldModifier);
			if(!fmod.Equals(string.Empty)) source.AppendFormat("{0} ", fmod);
			if(uparray && fld.Array)
				source.AppendFormat("p_{0} As List(Of {1})\r\n", fld.Name, RenderTypeName(fld.Type));
			else source.AppendFormat("p_{0} As {1}{2}\r\n", fld.Name, RenderTypeName(fld.Type), (fld.Array)?"()":string.Empty);
			return source.ToString();
		}

		/// <summary>
		/// Renders a default property named Indexer with Get and Set blocks that read and write the
		/// backing field. An abstract indexer is passed to RenderAbstractIndexer instead, so
		/// callers need not check first.
		/// </summary>
		protected override string RenderIndexer(Indexer ndr, int nesting) 
		{
			if(FlagModifierEvaluator.Is(ndr.InheritanceModifiers, InheritanceModifiers.Abstract))
				return RenderAbstractIndexer(ndr, nesting);
			StringBuilder	source	= new StringBuilder();
			foreach(string comment in ndr.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in ndr.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(ndr.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderMemberInheritanceModifiers(ndr.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			string omod = RenderOperationModifier(ndr.OperationModifier);
			if(!omod.Equals(string.Empty)) source.AppendFormat("{0} ", omod);
			source.AppendFormat("Default Property Indexer({0}) As {1}{2}\r\n", RenderParameters(ndr.Parameters), RenderTypeName(ndr.Type), (ndr.Array)?"()":string.Empty);
			// The backing field is "p_" plus the PrivateField name; when no usable name exists,
			// the literal "xx" is written into the accessors.
			string field = "xx";
			if(ndr.PrivateField!=null && ndr.PrivateField.Name!=null && !ndr.PrivateField.Name.Equals(string.Empty)) field = "p_"+ndr.PrivateField.Name;
			if(ndr.Get) {
				source.Append(LineStart(nesting + 1) + "Get\r\n");
				source.Append(LineStart(nesting + 2) + "Return " + field + "\r\n");
				source.Append(LineStart(nesting + 1) + "End Get\r\n");
			}
			if(ndr.Set) {
				source.Append(LineStart(nesting + 1) + "Set(ByVal Value As " + RenderTypeName(ndr.Type) + ")\r\n");
				source.Append(LineStart(nesting + 2) + field + " = Value\r\n");
				source.Append(LineStart(nesting + 1) + "End Set\r\n");
			}
			source.Append(LineStart(nesting) + "End Property\r\n");
			return source.ToString();
		}

		/// <summary>
		/// Writes a method with an empty body: the header line is followed at once by End Sub or
		/// End Function. A null or "void" Type gives a Sub; any other Type gives a Function with an
		/// As clause.
		/// </summary>
		protected override string RenderMethod(Method mth, int nesting) 
		{
			if(FlagModifierEvaluator.Is(mth.InheritanceModifiers, InheritanceModifiers.Abstract))
				return RenderAbstractMethod(mth, nesting);
			StringBuilder	source	= new StringBuilder();
			foreach(string comment in mth.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in mth.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(mth.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderMemberInheritanceModifiers(mth.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			string omod = RenderOperationModifier(mth.OperationModifier);
			if(!omod.Equals(string.Empty)) source.AppendFormat("{0} ", omod);
			string smod = RenderMemberScopeModifier(mth.MemberScopeModifier);
			if(!smod.Equals(string.Empty)) source.AppendFormat("{0} ", smod);
			string retType = (mth.Type==null || mth.Type.Equals("void"))?string.Empty:" As " + RenderTypeName(mth.Type) + (mth.Array?"()":string.Empty);
			string mthType = (mth.Type==null || mth.Type.Equals("void"))?"Sub":"Function";
			source.AppendFormat("{0} {1}({2}){3}\r\n", mthType, mth.Name, RenderParameters(mth.Parameters), retType);
			source.Append(LineStart(nesting) + "End " + mthType + "\r\n");

			return source.ToString();
		}

		/// <summary>
		/// Operator conversions produce no VB text; an empty string is returned for any input.
		/// </summary>
		protected override string RenderOperatorConverter(OperatorConverter oc, int nesting) 
		{
			return string.Empty;
		}

		/// <summary>
		/// Operator overloads also produce no text here, whatever their content.
		/// </summary>
		protected override string RenderOperatorOverload(OperatorOverload oo, int nesting) 
		{
			return string.Empty;
		}

		/// <summary>
		/// renders a property
		/// </summary>
		protected override string RenderProperty(Property prp, int nesting) 
		{
			// Abstract properties are handed to RenderAbstractProperty. Otherwise the header
			// carries ReadOnly when only Get is set and WriteOnly when only Set is set. With both
			// or neither set no keyword is added, and the matching accessor blocks follow.
			if(FlagModifierEvaluator.Is(prp.InheritanceModifiers, InheritanceModifiers.Abstract))
				return RenderAbstractProperty(prp, nesting);
			StringBuilder	source	= new StringBuilder();
			foreach(string comment in prp.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in prp.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(prp.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderMemberInheritanceModifiers(prp.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			string omod = RenderOperationModifier(prp.OperationModifier);
			if(!omod.Equals(string.Empty)) source.AppendFormat("{0} ", omod);
			string smod = RenderMemberScopeModifier(prp.MemberScopeModifier);
			if(!smod.Equals(string.Empty)) source.AppendFormat("{0} ", smod);
			if(prp.Get && !prp.Set) source.Append("ReadOnly ");
			else if(prp.Set && !prp.Get) source.Append("WriteOnly ");
			// With ArrayToGenericList on, an array property is typed List(Of T); the Set
			// parameter below uses the same type as the property.
			string ptype = (uparray && prp.Array) ? "List(Of " + RenderTypeName(prp.Type) + ")" : RenderTypeName(prp.Type) + ((prp.Array)?"()":string.Empty);
			source.AppendFormat("Property {0}() As {1}\r\n", prp.Name, ptype);
			// As with indexers, the accessors use "p_" plus the PrivateField name, or the literal
			// "xx" when that name is null or empty.
			string field = "xx";
			if(prp.PrivateField!=null && prp.PrivateField.Name!=null && !prp.PrivateField.Name.Equals(string.Empty)) field = "p_"+prp.PrivateField.Name;
			if(prp.Get) {
				source.Append(LineStart(nesting + 1) + "Get\r\n");
				source.Append(LineStart(nesting + 2) + "Return " + field + "\r\n");
				source.Append(LineStart(nesting + 1) + "End Get\r\n");
			}
			if(prp.Set) {
				source.Append(LineStart(nesting + 1) + "Set(ByVal Value As " + ptype + ")\r\n");
				source.Append(LineStart(nesting + 2) + field + " = Value\r\n");
				source.Append(LineStart(nesting + 1) + "End Set\r\n");
			}
			source.Append(LineStart(nesting) + "End Property\r\n");
			return source.ToString();
		}

		/// <summary>
		/// Builds one parameter from its modifier, name, As and the mapped type. A Params array
		/// parameter "args" of type "object" with neither Ref, Out nor Value becomes "ParamArray
		/// args As Object()".
		/// </summary>
		protected override string RenderParameter(Parameter p)
		{
			StringBuilder	source	= new StringBuilder();
			// An Out parameter is written as ByRef, since VB has no out modifier.
			if(p.ParameterModifier == ParameterModifier.Ref || p.ParameterModifier == ParameterModifier.Out) source.Append("ByRef ");
			if(p.ParameterModifier == ParameterModifier.Value) source.Append("ByVal ");
			if(p.Params) source.Append("ParamArray ");
			source.Append(p.Name);
			source.Append(" As ");
			source.Append(RenderTypeName(p.Type));
			if(p.Array) source.Append("()");
			return source.ToString();
		}

		/// <summary>
		/// Writes only the indexer signature line: no Default keyword, no scope modifier and no
		/// accessor blocks.
		/// </summary>
		protected string RenderAbstractIndexer(Indexer ndr, int nesting) 
		{
			StringBuilder	source	= new StringBuilder();
			foreach(string comment in ndr.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in ndr.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(ndr.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderMemberInheritanceModifiers(ndr.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			string omod = RenderOperationModifier(ndr.OperationModifier);
			if(!omod.Equals(string.Empty)) source.AppendFormat("{0} ", omod);
			source.AppendFormat("Property Indexer({0}) As {1}{2}\r\n", RenderParameters(ndr.Parameters), RenderTypeName(ndr.Type), (ndr.Array)?"()":string.Empty);
			return source.ToString();
		}

		/// <summary>
		/// Uses the same header as RenderMethod but writes no End line, which is the form VB uses
		/// for interface members and MustOverride methods.
		/// </summary>
		protected string RenderAbstractMethod(Method mth, int nesting) 
		{
			StringBuilder	source	= new StringBuilder();
			foreach(string comment in mth.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in mth.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(mth.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderMemberInheritanceModifiers(mth.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			string omod = RenderOperationModifier(mth.OperationModifier);
			if(!omod.Equals(string.Empty)) source.AppendFormat("{0} ", omod);
			string smod = RenderMemberScopeModifier(mth.MemberScopeModifier);
			if(!smod.Equals(string.Empty)) source.AppendFormat("{0} ", smod);
			string retType = (mth.Type==null || mth.Type.Equals("void"))?string.Empty:" As " + RenderTypeName(mth.Type) + (mth.Array?"()":string.Empty);
			string mthType = (mth.Type==null || mth.Type.Equals("void"))?"Sub":"Function";
			source.AppendFormat("{0} {1}({2}){3}\r\n", mthType, mth.Name, RenderParameters(mth.Parameters), retType);
			return source.ToString();
		}

		/// <summary>
		/// Writes the property signature only. ReadOnly and WriteOnly are never added, and the type
		/// is always T or T() whatever ArrayToGenericList says.
		/// </summary>
		protected string RenderAbstractProperty(Property prp, int nesting) 
		{
			StringBuilder	source	= new StringBuilder();
			foreach(string comment in prp.Comments)
				source.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach(string attribute in prp.Attributes)
				source.Append(String.Format("{1}<{0}> _\r\n", attribute, LineStart(nesting)));
			source.Append(LineStart(nesting));
			string[] vmods = RenderVisibilityModifiers(prp.VisibilityModifiers);
			foreach(string vmod in vmods)
				if(!vmod.Equals(string.Empty))
					source.Append(vmod + " ");
			string[] imods = RenderMemberInheritanceModifiers(prp.InheritanceModifiers);
			foreach(string imod in imods)
				if(!imod.Equals(string.Empty))
					source.Append(imod + " ");
			string omod = RenderOperationModifier(prp.OperationModifier);
			if(!omod.Equals(string.Empty)) source.AppendFormat("{0} ", omod);
			string smod = RenderMemberScopeModifier(prp.MemberScopeModifier);
			if(!smod.Equals(string.Empty)) source.AppendFormat("{0} ", smod);
			source.AppendFormat("Property {0}() As {1}{2}", prp.Name, RenderTypeName(prp.Type), (prp.Array)?"()":string.Empty);
			source.Append("\r\n");
			return source.ToString();
		}

		/// <summary>
		/// Converts data type names into VB.NET type names
		/// </summary>
		/// <param name="type">string</param>
		/// <returns>string</returns>
		private string RenderTypeName(string type) 
		{
			// C# keyword names map to VB names, so "DateTime" becomes "Date" and "bool" becomes
			// "Boolean"; any other name goes on to the collection lookup.
			switch(type) {
				case "byte"			: return "Byte";
				case "short"		: return "Short";
				case "int"			: return "Integer";
				case "long"			: return "Long";
				case "float"		: return "Single";
				case "double"		: return "Double";
				case "decimal"		: return "Decimal";
				case "char"			: return "Char";
				case "string"		: return "String";
				case "void"			: return "Void";
				case "DateTime"		: return "Date";
				case "bool"			: return "Boolean";
				case "object"		: return "Object";
			}
		
			// nsp is checked first, so pkg is searched only before any namespace has been
			// rendered; an unknown name comes back unchanged.
			if(nsp!=null) return RenderTypeName(type,nsp);
			if(pkg!=null) return RenderTypeName(type,pkg);
			return type;
		}

		/// <summary>
		/// Returns the mapping from the first namespace whose collections change the name; if none
		/// change it, the name is returned as given.
		/// </summary>
		private string RenderTypeName(string type, Package pkg) {
			string res = string.Empty;
			foreach(Namespace nsp in pkg.Namespaces) {
				res = RenderTypeName(type,nsp);
				if(!res.Equals(type)) return res;
			}
			return type;
		}

		/// <summary>
		/// Collection names are matched exactly, and the first collection with that name in the
		/// list decides the result.
		/// </summary>
		private string RenderTypeName(string type, Namespace nsp) {
			foreach(TypedCollection tc in nsp.Collections) {
				if(tc.Name.Equals(type)) {
					// Collections always become generic lists of their element type. For example,
					// a collection "OrderCollection" of type "Order" becomes "List(Of Order)". The
					// element type is run through the keyword mapping, so "int" becomes "Integer".
					return "List(Of "+RenderTypeName(tc.Type)+")";
				}
			}
			return type;
		}

		/// <summary>
		/// Only Static produces a word, "Shared"; every other scope gives an empty string, which
		/// callers skip.
		/// </summary>
		public override string RenderMemberScopeModifier(MemberScopeModifier smod) 
		{
			switch(smod) {
				case MemberScopeModifier.Static		: return "Shared";
				default								: return string.Empty;
			}
		}
		
		public override string RenderOperationModifier(OperationModifier omod) 
		{
			// The following OperationModifiers are not applicable:
			// OperationModifier.Checked
			// OperationModifier.Unchecked
			// OperationModifier.Unsafe
			// OperationModifier.ReadOnly (may be unsupported in VB.NET)
			// OperationModifier.WriteOnly (may be unsupported in VB.NET)
			return string.Empty;
		}

		/// <summary>
		/// Volatile and any unlisted modifier give an empty string, so nothing is written for them.
		/// </summary>
		public override string RenderFieldModifier(FieldModifier fmod) 
		{
			switch(fmod) {
				case FieldModifier.Const			: return "Const";
				case FieldModifier.ReadOnly			: return "ReadOnly";
				case FieldModifier.Volatile			: return "";
				default								: return string.Empty;
			}
		}

		/// <summary>
		/// Both listed operator modifiers and the default case return an empty string.
		/// </summary>
		public override string RenderOperatorModifier(OperatorModifier omod) 
		{
			switch(omod) {
				case OperatorModifier.Explicit 		: return "";
				case OperatorModifier.Implicit		: return "";
				default								: return string.Empty;
			}
		}

		/// <summary>
		/// RenderParameter above builds its own prefixes and does not call this method; here Out
		/// maps to an empty string.
		/// </summary>
		public override string RenderParameterModifier(ParameterModifier pmod) 
		{
			switch(pmod) {
				case ParameterModifier.Out 			: return "";
				case ParameterModifier.Ref 			: return "ByRef";
				case ParameterModifier.Value 		: return "ByVal";
				default								: return string.Empty;
			}
		}

		/// <summary>
		/// Joins the flagged visibilities in a fixed order and splits on spaces. Protected plus
		/// Internal gives "Protected Friend", returned as two words. With no flag set the result is
		/// one empty string, which is why callers skip empty entries.
		/// </summary>
		public override string[] RenderVisibilityModifiers(VisibilityModifiers vmods) 
		{
			string result = string.Empty;
			if(FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Private)) {
				if(result.Length>0) result += " ";
				result += "Private";
			}
			if(FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Protected)) {
				if(result.Length>0) result += " ";
				result += "Protected";
			}
			if(FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Internal)) {
				if(result.Length>0) result += " ";
				result += "Friend";
			}
			if(FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Public)) {
				if(result.Length>0) result += " ";
				result += "Public";
			}
			return result.Split(' ');
		}

		/// <summary>
		/// Type-level form: Abstract becomes MustInherit and Sealed becomes NotInheritable, while
		/// New, Override and Virtual map to Shadows, Overrides and Overridable, joined in that
		/// order.
		/// </summary>
		public override string[] RenderInheritanceModifiers(InheritanceModifiers imods) 
		{
			string result = string.Empty;
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.Abstract)) 
				result = "MustInherit";
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.New)) {
				if(result.Length>0) result += " ";
				result += "Shadows";
			}
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.Override)) {
				if(result.Length>0) result += " ";
				result += "Overrides";
			}
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.Sealed)) {
				if(result.Length>0) result += " ";
				result += "NotInheritable";
			}
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.Virtual)) {
				if(result.Length>0) result += " ";
				result += "Overridable";
			}
			return result.Split(' ');
		}		
		
		/// <summary>
		/// Member-level form used for events, methods, properties and indexers: Abstract becomes
		/// MustOverride and Sealed becomes NotOverridable, with the rest as in the type-level
		/// helper. A sealed override yields "Overrides" then "NotOverridable".
		/// </summary>
		public string[] RenderMemberInheritanceModifiers(InheritanceModifiers imods) 
		{
			string result = string.Empty;
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.Abstract)) 
				result = "MustOverride";
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.New)) {
				if(result.Length>0) result += " ";
				result += "Shadows";
			}
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.Override)) {
				if(result.Length>0) result += " ";
				result += "Overrides";
			}
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.Sealed)) {
				if(result.Length>0) result += " ";
				result += "NotOverridable";
			}
			if(FlagModifierEvaluator.Is(imods, InheritanceModifiers.Virtual)) {
				if(result.Length>0) result += " ";
				result += "Overridable";
			}
			return result.Split(' ');
		}

		/// <summary>
		/// Maps enum base types to VB names. Signed and unsigned kinds share one name, so UInt
		/// gives "Integer" and SByte gives "Byte", and any value not listed falls back to "String".
		/// </summary>
		public override string RenderPrimative(PrimativeType pt) 
		{
			switch(pt) {
				case PrimativeType.Bool   	: return "Boolean"	;
				case PrimativeType.Byte 	: return "Byte"			;
				case PrimativeType.Char 	: return "Char"			;
				case PrimativeType.Decimal	: return "Decimal"		;
				case PrimativeType.Int		: return "Integer"		;
				case PrimativeType.Long		: return "Long"			;
				case PrimativeType.SByte	: return "Byte"			;
				case PrimativeType.Short	: return "Short"		;
				case PrimativeType.String	: return "String"		;
				case PrimativeType.UInt		: return "Integer"		;
				case PrimativeType.ULong	: return "Long"			;
				case PrimativeType.UShort	: return "Short"		;
				case PrimativeType.Void		: return "Void"			;
				case PrimativeType.Null		: return "Nothing"		;
				case PrimativeType.Object	: return "Object"		;
				case PrimativeType.Double	: return "Double"		;
				case PrimativeType.Float	: return "Single"			;
				case PrimativeType.Date		: return "Date"			;
				default						: return "String"		;
			}	
		}

		/// <summary>
		/// Read only by RenderField and RenderProperty; it is off by default, so array fields and
		/// properties render as T().
		/// </summary>
		private bool uparray = false;

		[Description("Changes arrays to generic Lists.")]
		[Category("Preference")]
		public bool ArrayToGenericList {
			get { return uparray; }
			set { uparray = value; }
		}
	}
}
