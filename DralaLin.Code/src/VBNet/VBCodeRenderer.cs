/*
 * Turns an in-memory code model of packages, namespaces, types and members into Visual Basic
 * source text, returned as SourcePack objects that each carry a name and a code string. The three
 * entry points differ only in how they split the output: one pack per package, one per namespace
 * or container group, or one per type. Each of them calls RenderHeading once per pack for the
 * Option and Imports lines and the Namespace line, then the type renderers, which call the member
 * renderers with a nesting depth one level deeper. The member renderers in turn use the modifier
 * and type-name mappers at the end. Typed collections are the exception: they are produced by
 * running a TypedCollectionGenerator over a template held in the Templates table.
 */
using System;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Text.RegularExpressions;
using DralaLin.Code;
using DralaLin.Code.Generation;

namespace DralaLin.Code.VBNet
{
	/// <summary>
	/// Visual Basic back end of AbstractCodeRenderer; the base type's render overrides are filled
	/// in here, and the only state kept between calls is the template table and the two Option
	/// switches.
	/// </summary>
	public class VBCodeRenderer : AbstractCodeRenderer
	{
		#region Declarations
		
		/// <summary>
		/// Templates looked up by key; RenderCollection reads the entry stored under "collection"
		/// and passes its ToString() text to the generator, and with no such entry collections
		/// render as an empty string.
		/// </summary>
		private System.Collections.Hashtable	templates	= new System.Collections.Hashtable();
		/// <summary>
		/// Read by RenderHeading for every heading it writes; true gives "Option Explicit On",
		/// false gives "Option Explicit Off". The field below drives the "Option Strict" line in
		/// the same way.
		/// </summary>
		private bool							optex		= true;
		private bool							optst		= true;
	
		#endregion

		#region Properties

		/// <summary>
		/// The attributes expose the table in a property grid and open it in a string collection
		/// editor; assigning replaces the whole table, so a table set here must still hold a
		/// "collection" key for collections to render.
		/// </summary>
		[Category("System")]
		[Description("Contains the XSLT templates used for renderering things like collections.")]
		[Editor(typeof(DralaLin.Forms.Design.StringCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Hashtable Templates
		{
			get { return templates; }
			set { templates = value; }
		}

		/// <summary>
		/// Changing this only affects headings rendered afterwards; code already placed in a
		/// SourcePack keeps the old setting.
		/// </summary>
		[Category("Preference")]
		[Description("Determines if Option explicit is turned on.")]
		public bool OptionExplicit
		{
			get { return optex; }
			set { optex = value; }
		}

		[Category("Preference")]
		[Description("Determines if Option strict is turned on.")]
		public bool OptionStrict
		{
			get { return optst; }
			set { optst = value; }
		}

		#endregion

		#region Render methods

		/// <summary>
		/// Renders every namespace with RenderByNamespace and joins their code into one pack,
		/// putting a blank line ("\r\n\r\n") between namespaces but none before the first. The pack
		/// is named after the package, or "Package" when the package has no name. Each namespace
		/// fires its own progress run, so the count restarts for every namespace.
		/// </summary>
		protected override SourcePack RenderByPackage(Package pkg)
		{
			SourcePacks sps = new SourcePacks();
			foreach (Namespace ns in pkg.Namespaces) {
				sps.Add(RenderByNamespace(ns));
			} {
				// The braces around this block only limit the scope of these locals; the block
				// always runs after the loop above.
				SourcePack sp = new SourcePack(pkg.Name==null?"Package":pkg.Name);
				sp.LanguageDescription = LanguageDescription.VBNet;
				bool first = true;
				// The first flag keeps the separator out of the front; with two namespaces A and B
				// the result is A + "\r\n\r\n" + B.
				foreach (SourcePack sp2 in sps) {
					if (!first)
						sp.Code += "\r\n\r\n";
					sp.Code += sp2.Code;
					first = false;
				}
				return sp;
			}
		}

		/// <summary>
		/// Builds one source text for the whole namespace: a heading, then enums, delegates,
		/// interfaces, classes and structs in that fixed order, each rendered at nesting 1 and not
		/// standalone so none of them adds its own heading. The pack is named after the namespace.
		/// </summary>
		protected override SourcePack RenderByNamespace(Namespace ns)
		{
			SourcePack sp = new SourcePack(ns.Name);
			sp.LanguageDescription = LanguageDescription.VBNet;

			StringBuilder sb = new StringBuilder();
			sb.Append(RenderHeading(ns));
			
			// Total used for progress reports; with 2 enums and 1 class the calls report 1 of 3, 2
			// of 3, 3 of 3, then a final 0 with "Render complete.".
			int total = ns.Enumerators.Count + 
						ns.Delegates.Count + 
						ns.Interfaces.Count + 
						ns.Classes.Count + 
						ns.Structs.Count + 
						ns.Collections.Count;
			int count = 0;

			// Shared across all five loops, so a line break goes between any two consecutive
			// types, whatever kind they are, and never before the first.
			bool first = true;

			foreach (Enumerator e in ns.Enumerators) {
				FireProgress(total, ++count, "Rendering enum " + e.Name);
				if (!first)
					sb.Append("\r\n");
				else
					first = false;
				sb.Append(RenderEnumerator(e, false, 1));
			}

			foreach (Delegate d in ns.Delegates) {
				FireProgress(total, ++count, "Rendering delegate " + d.Name);
				if (!first)
					sb.Append("\r\n");
				else
					first = false;
				sb.Append(RenderDelegate(d, false, 1));
			}

			foreach (Interface ntf in ns.Interfaces) {
				FireProgress(total, ++count, "Rendering interface " + ntf.Name);
				if (!first)
					sb.Append("\r\n");
				else
					first = false;
				sb.Append(RenderInterface(ntf, false, 1));
			}

			foreach (Class cls in ns.Classes) {
				FireProgress(total, ++count, "Rendering class " + cls.Name);
				if (!first)
					sb.Append("\r\n");
				else
					first = false;
				sb.Append(RenderClass(cls, false, 1));
			}

			foreach (Struct str in ns.Structs) {
				FireProgress(total, ++count, "Rendering struct " + str.Name);
				if (!first)
					sb.Append("\r\n");
				else
					first = false;
				sb.Append(RenderStruct(str, false, 1));
			}

			// The namespace is closed here, before the collections, so collection code is appended
			// after "End Namespace".
			sb.Append("End Namespace");
			// Forced to false so that every collection, including the first, is preceded by a line
			// break that separates it from the closing line.
			first = false;

			// Rendered with standalone false, so RenderCollection strips the generated header and
			// the trailing line end before the text is appended.
			foreach (TypedCollection col in ns.Collections) {
				FireProgress(total, ++count, "Rendering collection " + col.Name);
				if (!first)
					sb.Append("\r\n");
				else
					first = false;
				sb.Append(RenderCollection(col, false));
			}

			sp.Code = sb.ToString();
			// Reports count 0 with the total to signal the end, after the pack's code has been
			// set.
			FireProgress(total, 0, "Render complete.");

			return sp;
		}

		/// <summary>
		/// Groups all enums into one pack named "&lt;namespace&gt;_Enums" and all delegates into
		/// one named "&lt;namespace&gt;_Delegates", each with a single shared heading. Every
		/// interface, class, struct and collection gets a pack of its own named after the type and
		/// rendered standalone, which gives each of them its own heading. A namespace with no enums
		/// or no delegates produces no pack for that group.
		/// </summary>
		protected override SourcePacks RenderByContainer(Namespace ns)
		{
			SourcePacks sps = new SourcePacks();

			int total = ns.Enumerators.Count + 
						ns.Delegates.Count + 
						ns.Interfaces.Count + 
						ns.Classes.Count + 
						ns.Structs.Count + 
						ns.Collections.Count;
			int count = 0;
			
			// Inside a group the entries are joined by one line break; the counter keeps the break
			// off the last entry, so with three enums the breaks fall after the first and second
			// only.
			if (ns.Enumerators.Count > 0) {
				SourcePack enums = new SourcePack(ns.Name + "_Enums");
				enums.LanguageDescription = LanguageDescription.VBNet;
				enums.Code = RenderHeading(ns);
				int icount = 0;
				foreach (Enumerator e in ns.Enumerators) {
					FireProgress(total, ++count, "Rendering enum " + e.Name);
					enums.Code += RenderEnumerator(e, false, 1);
					if (++icount < ns.Enumerators.Count)
						enums.Code += "\r\n";
				}
				enums.Code += "End Namespace";
				if (enums.Code != null && enums.Code.Length > 0)
					sps.Add(enums);
			}

			if (ns.Delegates.Count > 0) {
				SourcePack delegates = new SourcePack(ns.Name + "_Delegates");
				delegates.LanguageDescription = LanguageDescription.VBNet;
				delegates.Code = RenderHeading(ns);
				int icount = 0;
				foreach (Delegate d in ns.Delegates) {
					FireProgress(total, ++count, "Rendering delegate " + d.Name);
					delegates.Code += RenderDelegate(d, false, 1);
					if (++icount < ns.Delegates.Count)
						delegates.Code += "\r\n";
				}
				delegates.Code += "End Namespace";
				if (delegates.Code != null && delegates.Code.Length > 0)
					sps.Add(delegates);
			}

			// Standalone rendering adds the heading and the closing line only when the interface
			// has a Container; one without a container yields a bare interface block.
			foreach (Interface ntf in ns.Interfaces) {
				FireProgress(total, ++count, "Rendering interface " + ntf.Name);
				SourcePack sp = new SourcePack(ntf.Name);
				sp.LanguageDescription = LanguageDescription.VBNet;
				sp.Code += RenderInterface(ntf, true, 1);
				sps.Add(sp);
			}

			foreach (Class cls in ns.Classes) {
				FireProgress(total, ++count, "Rendering class " + cls.Name);
				SourcePack sp = new SourcePack(cls.Name);
				sp.LanguageDescription = LanguageDescription.VBNet;
				sp.Code += RenderClass(cls, true, 1);
				sps.Add(sp);
			}

			foreach (Struct str in ns.Structs) {
				FireProgress(total, ++count, "Rendering struct " + str.Name);
				SourcePack sp = new SourcePack(str.Name);
				sp.LanguageDescription = LanguageDescription.VBNet;
				sp.Code += RenderStruct(str, true, 1);
				sps.Add(sp);
			}

			foreach (TypedCollection col in ns.Collections) {
				FireProgress(total, ++count, "Rendering collection " + col.Name);
				SourcePack sp = new SourcePack(col.Name);
				sp.LanguageDescription = LanguageDescription.VBNet;
				sp.Code += RenderCollection(col, true);
				sps.Add(sp);
			}

			// Progress ends with count 0 as in RenderByNamespace; the total counts every type,
			// including the grouped enums and delegates.
			FireProgress(total, 0, "Render complete.");

			return sps;
		}

		/// <summary>
		/// Gives every type in the namespace its own pack named after the type, each rendered
		/// standalone and therefore wrapped in its own heading and closing line. Packs are added in
		/// the order enums, delegates, interfaces, classes, structs, collections.
		/// </summary>
		protected override SourcePacks RenderByType(Namespace ns)
		{
			SourcePacks sps = new SourcePacks();

			int total = ns.Enumerators.Count + 
						ns.Delegates.Count + 
						ns.Interfaces.Count + 
						ns.Classes.Count + 
						ns.Structs.Count + 
						ns.Collections.Count;
			int count = 0;
			
			// Enums and delegates, unlike the other kinds, add the heading without checking
			// Container, so they expect a container to be set.
			foreach (Enumerator e in ns.Enumerators) {
				FireProgress(total, ++count, "Rendering enum " + e.Name);
				SourcePack sp = new SourcePack(e.Name);
				sp.LanguageDescription = LanguageDescription.VBNet;
				sp.Code += RenderEnumerator(e, true, 1);
				sps.Add(sp);
			}

			foreach (Delegate d in ns.Delegates) {
				FireProgress(total, ++count, "Rendering delegate " + d.Name);
				SourcePack sp = new SourcePack(d.Name);
				sp.LanguageDescription = LanguageDescription.VBNet;
				sp.Code += RenderDelegate(d, true, 1);
				sps.Add(sp);
			}

			foreach (Interface ntf in ns.Interfaces) {
				FireProgress(total, ++count, "Rendering interface " + ntf.Name);
				SourcePack sp = new SourcePack(ntf.Name);
				sp.LanguageDescription = LanguageDescription.VBNet;
				sp.Code += RenderInterface(ntf, true, 1);
				sps.Add(sp);
			}

			foreach (Class cls in ns.Classes) {
				FireProgress(total, ++count, "Rendering class " + cls.Name);
				SourcePack sp = new SourcePack(cls.Name);
				sp.LanguageDescription = LanguageDescription.VBNet;
				sp.Code += RenderClass(cls, true, 1);
				sps.Add(sp);
			}
			
			foreach (Struct str in ns.Structs) {
				FireProgress(total, ++count, "Rendering struct " + str.Name);
				SourcePack sp = new SourcePack(str.Name);
				sp.LanguageDescription = LanguageDescription.VBNet;
				sp.Code = RenderStruct(str, true, 1);
				sps.Add(sp);
			}

			foreach (TypedCollection col in ns.Collections) {
				FireProgress(total, ++count, "Rendering collection " + col.Name);
				SourcePack sp = new SourcePack(col.Name);
				sp.LanguageDescription = LanguageDescription.VBNet;
				sp.Code += RenderCollection(col, true);
				sps.Add(sp);
			}

			FireProgress(total, 0, "Render complete.");

			return sps;
		}

		/// <summary>
		/// Writes the Option Explicit and Option Strict lines from the two switches, a blank line,
		/// one Imports line per import, another blank line only when there is at least one import,
		/// and then the opening Namespace line. For a namespace "Acme.Data" with one import
		/// "System" the text is the two Option lines, a blank line, "Imports System", a blank line
		/// and "Namespace Acme.Data".
		/// </summary>
		protected override string RenderHeading(Namespace ns)
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat("Option Explicit {0}\r\n", optex?"On":"Off");
			sb.AppendFormat("Option Strict {0}\r\n\r\n", optst?"On":"Off");

			foreach (string import in ns.Imports)
				sb.AppendFormat("Imports {0}\r\n", import);

			// Keeps exactly one blank line between the import block and the Namespace line; with
			// no imports the blank line after the Option lines already separates them.
			if (ns.Imports.Count > 0)
				sb.Append("\r\n");

			// An empty name is replaced on the model object itself, so later renders and anything
			// else reading ns.Name see the replacement name, not an empty string.
			if (ns.Name.Equals(""))
				ns.Name = "Code.Generated.By.SkeletonCrew";

			sb.Append("Namespace " + ns.Name+"\r\n");

			return sb.ToString();
		}

		/// <summary>
		/// Writes an Enum block: comment lines as "' text", attributes as "&lt;attr&gt; _" so each
		/// continues onto the next line, the modifiers, then "Enum Name", one line per value at one
		/// level deeper, and "End Enum". With standalone true it is wrapped in the namespace
		/// heading and a closing "End Namespace".
		/// </summary>
		protected override string RenderEnumerator(Enumerator en, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			if (standalone)
				sb.Append(RenderHeading(en.Container));

			foreach (string comment in en.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in en.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		
			// The modifier mappers return a split string that holds a single empty entry when no
			// flag is set, so empty entries are skipped to avoid writing stray spaces.
			string[] rivsArray = RenderVisibilityModifiers(en.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			rivsArray = RenderInheritanceModifiers(en.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			sb.Append(String.Format("Enum {0}", en.Name));

			// The underlying type is written only when it is not Int, because VB enums default to
			// Integer; a Byte parent gives "Enum Flags As Byte".
			if (en.Parent != PrimativeType.Int)
				sb.Append(String.Format(" As {0}", RenderPrimative(en.Parent)));
		    
			sb.Append("\r\n");

			foreach (EnumeratorValue ev in en.Values) {
				sb.Append(String.Format("{1}{0}", ev.Name, LineStart(nesting+1)));
				// Explicit values are written for any enum type other than Normal, or when
				// HasAllValues reports true; otherwise names alone are listed and VB numbers them
				// itself. A Normal enum with values Red and Green, no values set, gives just "Red"
				// and "Green".
				if (en.EnumeratorType != EnumeratorType.Normal || en.HasAllValues())
					sb.Append(String.Format(" = {0}", ev.Value));
				sb.Append("\r\n");
			}

			sb.Append(LineStart(nesting) + "End Enum\r\n");

			if (standalone)
				sb.Append("End Namespace");

			return sb.ToString();
		}

		/// <summary>
		/// Writes a single Delegate line: a "void" type becomes "Delegate Sub Name(params)", and
		/// any other type becomes "Delegate Function Name(params) As T", with "()" added when Array
		/// is set. For type "int" and Array true the line ends in "As Integer()". The comparison is
		/// against the exact lower-case text "void".
		/// </summary>
		protected override string RenderDelegate(Delegate del, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			if (standalone)
				sb.Append(RenderHeading(del.Container));

			foreach (string comment in del.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in del.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		
			string[] rivsArray = RenderVisibilityModifiers(del.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			rivsArray = RenderInheritanceModifiers(del.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			sb.Append(String.Format("Delegate {0} {1}(", del.Type.Equals("void")?"Sub":"Function", del.Name));
			
			sb.Append(RenderParameters(del.Parameters));

			sb.AppendFormat("){0}\r\n", del.Type.Equals("void")?String.Empty:" As " + RenderTypeName(del.Type) + (del.Array?"()":String.Empty));

			if (standalone)
				sb.Append("End Namespace");

			return sb.ToString();
		}
		
		/// <summary>
		/// Writes an Interface block whose members are all rendered through the abstract renderers,
		/// so events, indexers, properties and methods appear as signatures with no bodies. Each
		/// base interface gets its own "Inherits" line one level deeper, ahead of the members.
		/// </summary>
		protected override string RenderInterface(Interface ntf, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();
	
			// The heading and its closing line are paired on the same condition, so a standalone
			// interface with no Container gets neither and the output stays balanced.
			if (standalone && ntf.Container != null)
				sb.Append(RenderHeading(ntf.Container));

			foreach (string comment in ntf.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in ntf.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		
			string[] rivsArray = RenderVisibilityModifiers(ntf.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			rivsArray = RenderInheritanceModifiers(ntf.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			sb.AppendFormat("Interface {0}\r\n", ntf.Name);

			foreach (string inter in ntf.Interfaces)
				sb.AppendFormat("{0}Inherits {1}\r\n", LineStart(nesting+1), inter);

			// One flag spans all member kinds, putting a line break between any two members in the
			// order events, indexers, properties, methods.
			bool first = true;
			// Render events
			foreach (Event evt in ntf.Events) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderEvent(evt, nesting+1));
			}
		
			// Render indexers
			foreach (Indexer ndr in ntf.Indexers) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderAbstractIndexer(ndr, nesting+1));
			}

			// Render properties
			foreach (Property prp in ntf.Properties) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderAbstractProperty(prp, nesting+1));
			}

			// Render methods
			foreach (Method mth in ntf.Methods) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderAbstractMethod(mth, nesting+1));
			}

			// Close interface declaration
			sb.Append(LineStart(nesting) + "End Interface\r\n");
					
			if (standalone && ntf.Container != null)
				sb.Append("End Namespace");

			return sb.ToString();
		}

		/// <summary>
		/// Writes a Class block: comments, attributes and modifiers, the "Class Name" line, then an
		/// "Inherits" line and an "Implements" line per interface at one level deeper, then members
		/// and nested types in a fixed order. Nested types are rendered recursively with standalone
		/// false and nesting plus one, so they share the outer namespace and indent further.
		/// Standalone rendering with a Container adds the heading and the closing line.
		/// </summary>
		protected override string RenderClass(Class cls, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			if (standalone && cls.Container != null)
				sb.Append(RenderHeading(cls.Container));

			foreach (string comment in cls.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in cls.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		
			string[] rivsArray = RenderVisibilityModifiers(cls.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			rivsArray = RenderInheritanceModifiers(cls.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			sb.AppendFormat("Class {0}\r\n", cls.Name);
		
			// The outer test only guards the block; Inherits is written only for a non-empty
			// Parent, and Implements lines are written for any interfaces even when there is no
			// parent.
			if ((cls.Parent != null && !cls.Parent.Equals(String.Empty)) || (cls.Interfaces != null && cls.Interfaces.Count > 0)) {
				if (cls.Parent != null && !cls.Parent.Equals(String.Empty))
					sb.AppendFormat("{0}Inherits {1}\r\n", LineStart(nesting+1), cls.Parent);
				if (cls.Interfaces != null) {
					foreach (string inter in cls.Interfaces)
						sb.AppendFormat("{0}Implements {1}\r\n", LineStart(nesting+1), inter);
				}
			}
			
			// Fields are written back to back with no blank lines between them; they only clear
			// the flag, so the first member after any field gets a separating line break.
			bool first = true;
			
			// Render fields
			foreach (Field fld in cls.Fields) {
				if (first)
					first = false;
				sb.Append(RenderField(fld, nesting+1));
			}

			// Render events
			foreach (Event evt in cls.Events) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderEvent(evt, nesting+1));
			}
		
			// Render constructors
			foreach (Constructor ctor in cls.Constructors) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderConstructor(ctor, nesting+1));
			}

			// Render indexers
			foreach (Indexer ndr in cls.Indexers) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				// A member flagged Abstract is written as a signature only, through the abstract
				// renderer; any other member gets a full body.
				if (FlagModifierEvaluator.Is(ndr.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractIndexer(ndr, nesting+1));
				else
					sb.Append(RenderIndexer(ndr, nesting+1));
			}

			// Render properties
			foreach (Property prp in cls.Properties) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				if (FlagModifierEvaluator.Is(prp.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractProperty(prp, nesting+1));
				else
					sb.Append(RenderProperty(prp, nesting+1));
			}

			// Render methods
			foreach (Method mth in cls.Methods) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				if (FlagModifierEvaluator.Is(mth.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractMethod(mth, nesting+1));
				else
					sb.Append(RenderMethod(mth, nesting+1));
			}

			// Render nested delegates
			foreach (Delegate de in cls.NestedDelegates) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				// Nested delegates, enums, interfaces, classes and structs follow the members in
				// this order and use the same separator rule.
				sb.Append(RenderDelegate(de, false, nesting+1));
			}

			// Render nested enumerators
			foreach (Enumerator en in cls.NestedEnumerators) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderEnumerator(en, false, nesting+1));
			}

			// Render nested interfaces
			foreach (Interface ntf in cls.NestedInterfaces) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderInterface(ntf, false, nesting+1));
			}

			// Render nested classes
			foreach (Class c in cls.NestedClasses) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderClass(c, false, nesting+1));
			}
		
			// Render nested structs
			foreach (Struct str in cls.NestedStructs) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderStruct(str, false, nesting+1));
			}

			// Close class declaration
			sb.Append(LineStart(nesting) + "End Class\r\n");
					
			if (standalone && cls.Container != null)
				sb.Append("End Namespace");

			return sb.ToString();
		}

		/// <summary>
		/// Mirrors RenderClass with "Structure"/"End Structure", except that there is no Inherits
		/// line and no nested types; fields again run together and members are separated by line
		/// breaks.
		/// </summary>
		protected override string RenderStruct(Struct str, bool standalone, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			if (standalone && str.Container != null)
				sb.Append(RenderHeading(str.Container));

			foreach (string comment in str.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in str.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		
			string[] rivsArray = RenderVisibilityModifiers(str.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			rivsArray = RenderInheritanceModifiers(str.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			sb.AppendFormat("Structure {0}\r\n", str.Name);
		
			// Each implemented interface gets its own "Implements" line one level deeper, written
			// before any member.
			if ((str.Interfaces != null && str.Interfaces.Count > 0)) {
				foreach (string inter in str.Interfaces)
					sb.AppendFormat("{0}Implements {1}\r\n", LineStart(nesting+1), inter);
			}
			
			bool first = true;
			
			// Render fields
			foreach (Field fld in str.Fields) {
				if (first)
					first = false;
				sb.Append(RenderField(fld, nesting+1));
			}

			// Render events
			foreach (Event evt in str.Events) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderEvent(evt, nesting+1));
			}
		
			// Render constructors
			foreach (Constructor ctor in str.Constructors) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				sb.Append(RenderConstructor(ctor, nesting+1));
			}

			// Render indexers
			foreach (Indexer ndr in str.Indexers) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				if (FlagModifierEvaluator.Is(ndr.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractIndexer(ndr, nesting+1));
				else
					sb.Append(RenderIndexer(ndr, nesting+1));
			}

			// Render properties
			foreach (Property prp in str.Properties) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				if (FlagModifierEvaluator.Is(prp.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractProperty(prp, nesting+1));
				else
					sb.Append(RenderProperty(prp, nesting+1));
			}

			// Render methods
			foreach (Method mth in str.Methods) {
				if (!first)
					sb.Append("\r\n");
				else
					first = false;

				if (FlagModifierEvaluator.Is(mth.InheritanceModifiers, InheritanceModifiers.Abstract))
					sb.Append(RenderAbstractMethod(mth, nesting+1));
				else
					sb.Append(RenderMethod(mth, nesting+1));
			}


			// Close struct declaration
			sb.Append(LineStart(nesting) + "End Structure\r\n");
					
			if (standalone && str.Container != null)
				sb.Append("End Namespace");

			return sb.ToString();
		}
		
		/// <summary>
		/// Renders one typed collection through the template-driven TypedCollectionGenerator
		/// instead of writing the code here. Returns an empty string when no "collection" template
		/// is set or the generator gives no packs; otherwise it returns the code of the first pack,
		/// trimmed for splicing when not standalone.
		/// </summary>
		protected override string RenderCollection(TypedCollection col, bool standalone)
		{
			// A collection with no container is placed in a namespace named "Generated" for the
			// generator.
			string nsn = (col.Container==null)?"Generated":col.Container.Name;
			
			// A throwaway package and namespace are built to hold only this collection, so the
			// generator renders it alone and not the rest of the source namespace.
			Package pkg = new Package();
			Namespace ns = new Namespace(nsn);
			ns.Container = pkg;
			pkg.Namespaces.Add(ns);

			// The clone is re-parented to the throwaway namespace; assigning Container on the
			// clone leaves the original collection's Container unchanged.
			TypedCollection nc = col.Clone() as TypedCollection;
			nc.Container = ns;
			ns.Collections.Add(nc);

			// The throwaway package is built before this check, so a missing template costs only
			// that work and returns an empty string.
			if (!templates.Contains("collection"))
				return string.Empty;
			TypedCollectionGenerator tcg = new TypedCollectionGenerator(pkg, 
				templates["collection"].ToString(),
				RenderMode.ByType, LanguageDescription.VBNet);
			// ByType mode makes the generator emit one pack per collection; since the package
			// holds only one collection, the first pack is the wanted one.
			SourcePacks sps = tcg.Render();
			
			string code = string.Empty;
			
			// A null or empty result from the generator leaves code as an empty string.
			if (sps != null && sps.Count > 0)
				code = sps[0].Code;

			// For splicing, everything up to and including the opening namespace line is removed
			// so that only the collection body remains. The greedy pattern runs to the last line
			// that contains "namespace" (any case) and ends in "{" directly followed by "\n"; when
			// no such line exists the text is kept whole.
			if (!standalone) {
				// Splice it a bit
				Regex	re = new Regex(@"(?:.|\n)*namespace.*{\n", RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.Compiled|RegexOptions.IgnorePatternWhitespace);
				if (re.IsMatch(code)) {
					Match	m = re.Match(code);
					code = code.Substring(m.Length);
				}
				// Drops the line end that closes the collection code; code without one, such as
				// an empty result, is left as it is.
				if (code.EndsWith("\r\n"))
					code = code.Substring(0,code.Length-2);
			}
			return code;
		}

		/// <summary>
		/// Writes "Sub New(params)" with an optional chained constructor call and field
		/// assignments, then "End Sub". Inheritance modifiers are not written for constructors,
		/// only visibility, operation and scope modifiers, so a static constructor comes out as
		/// "Shared Sub New()".
		/// </summary>
		protected override string RenderConstructor(Constructor ctor, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			foreach (string comment in ctor.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in ctor.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		
			string[] rivsArray = RenderVisibilityModifiers(ctor.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			// Render the operation and member scope modifiers
			string opModifier = RenderOperationModifier(ctor.OperationModifier);
			// RenderOperationModifier in this class returns an empty string for every value, so
			// this check always skips the write.
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			opModifier = RenderMemberScopeModifier(ctor.MemberScopeModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			// Render the constructor declaration
			sb.AppendFormat("Sub New({0})\r\n", RenderParameters(ctor.Parameters));

			// Render the base constructor supercall, if any
			if (ctor.Base != null) {
				// The chained call is indented one level deeper than the Sub line, as the first
				// statement of the body.
				sb.Append(LineStart(nesting+1));
				// Base calls the parent's constructor through MyBase.New; any other BaseType calls
				// another constructor of the same type through Me.New.
				if (ctor.Base.BaseType == ConstructorBaseType.Base)
					sb.Append("MyBase.New(");
				else
					sb.Append("Me.New(");
				bool first = true;
				// Only the parameter names are passed, comma-separated; two parameters a and b
				// give "MyBase.New(a, b)".
				foreach (Parameter p in ctor.Base.Parameters) {
					if (!first)
						sb.Append(", ");
					sb.Append(p.Name);
					first = false;
				}
				sb.Append(")\r\n");
			}
			
			// Field assignments need the fields of the declaring type, so the container is checked
			// for Class or Struct; any other container gets no assignments.
			MemberContainer mc = ctor.Container;

			// Render the field sets
			if (mc is Class) {
				Class c = mc as Class;
				// Emits an assignment for each field whose name equals a parameter name, or equals
				// the parameter name with a leading underscore. The target always gets the "p_"
				// prefix to match the names written by RenderField. For example, field "_size" and
				// parameter "size" give "Me.p__size = size".
				foreach (Field f in c.Fields)
					foreach (Parameter p in ctor.Parameters)
						if (p.Name.Equals(f.Name))
							sb.AppendFormat("{0}Me.p_{1} = {2}\r\n", LineStart(nesting+1), f.Name, p.Name);
						else if (f.Name.Equals("_" + p.Name))
							sb.AppendFormat("{0}Me.p_{1} = {2}\r\n", LineStart(nesting+1), f.Name, p.Name);
			} else if (mc is Struct) {
				// A Struct container uses the same matching rule as the class branch above.
				Struct str = mc as Struct;
				foreach (Field f in str.Fields)
					foreach (Parameter p in ctor.Parameters)
						if (p.Name.Equals(f.Name))
							sb.AppendFormat("{0}Me.p_{1} = {2}\r\n", LineStart(nesting+1), f.Name, p.Name);
						else if (f.Name.Equals("_" + p.Name))
							sb.AppendFormat("{0}Me.p_{1} = {2}\r\n", LineStart(nesting+1), f.Name, p.Name);
			}

			// Close constructor declaration
			sb.Append(LineStart(nesting) + "End Sub\r\n");

			return sb.ToString();
		}

		/// <summary>
		/// Writes a single "Event Name As Type" line after comments, attributes and modifiers. The
		/// type text is written exactly as stored, without going through RenderTypeName, and
		/// member-level inheritance words are used, so Abstract gives MustOverride here.
		/// </summary>
		protected override string RenderEvent(Event vnt, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			foreach (string comment in vnt.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in vnt.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		

			// Render the visibility modifiers
			string[] rivsArray = RenderVisibilityModifiers(vnt.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the inheritance modifiers
			rivsArray = RenderMemberInheritanceModifiers(vnt.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the operation and member scope modifiers
			string opModifier = RenderOperationModifier(vnt.OperationModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			opModifier = RenderMemberScopeModifier(vnt.MemberScopeModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);
			
			// Render the event declaration
			sb.AppendFormat("Event {0} As {1}\r\n", vnt.Name, vnt.Type);

			return sb.ToString();
		}

		/// <summary>
		/// Writes a field declaration whose name always gets the "p_" prefix, the same prefix
		/// RenderConstructor and the property and indexer accessors use to refer to it. A field
		/// "count" of type "int" with Private visibility gives "Private p_count As Integer".
		/// </summary>
		protected override string RenderField(Field fld, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			foreach (string comment in fld.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in fld.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		

			// Render the visibility modifiers
			string[] rivsArray = RenderVisibilityModifiers(fld.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the inheritance modifiers
			rivsArray = RenderInheritanceModifiers(fld.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the member scope and field modifiers
			string opModifier = RenderMemberScopeModifier(fld.MemberScopeModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			// Const and ReadOnly are written; a Volatile field and any other modifier add nothing,
			// because RenderFieldModifier returns an empty string for them.
			opModifier = RenderFieldModifier(fld.FieldModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);
			
			// Render the field declaration
			sb.AppendFormat("p_{0} As {1}{2}\r\n", fld.Name, RenderTypeName(fld.Type), fld.Array?"()":String.Empty);
		
			return sb.ToString();
		}

		/// <summary>
		/// Writes a full default indexer: "Default Property Indexer(params) As T", then Get and Set
		/// blocks that read and write the backing field. An indexer flagged Abstract is handed to
		/// RenderAbstractIndexer, so callers may call this method directly for either case.
		/// </summary>
		protected override string RenderIndexer(Indexer ndr, int nesting)
		{
			if (FlagModifierEvaluator.Is(ndr.InheritanceModifiers, InheritanceModifiers.Abstract))
				return RenderAbstractIndexer(ndr, nesting);

			StringBuilder sb = new StringBuilder();

			foreach (string comment in ndr.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in ndr.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		

			// Render the visibility modifiers
			string[] rivsArray = RenderVisibilityModifiers(ndr.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the inheritance modifiers
			rivsArray = RenderMemberInheritanceModifiers(ndr.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the operation modifier
			string opModifier = RenderOperationModifier(ndr.OperationModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			// Render the indexer declaration
			sb.AppendFormat("Default Property Indexer({0}) As {1}{2}\r\n", RenderParameters(ndr.Parameters), RenderTypeName(ndr.Type), ndr.Array?"()":String.Empty);

			// The backing name is "p_" plus the private field's name, matching RenderField; when
			// there is no private field or its name is null or empty, the accessors use the
			// literal "xx" exactly as written.
			string fldNm = "xx";
			if (ndr.PrivateField != null && ndr.PrivateField.Name != null &&
				!ndr.PrivateField.Name.Equals(String.Empty))
				fldNm = "p_" + ndr.PrivateField.Name;

			// Render the get accessor if appropriate
			if (ndr.Get) {
				// Get and Set are written independently, so an indexer with neither flag has a
				// declaration and End Property but no accessor.
				sb.Append(LineStart(nesting+1) + "Get\r\n");
				sb.Append(LineStart(nesting+2) + "Return " + fldNm + "\r\n");
				sb.Append(LineStart(nesting+1) + "End Get\r\n");
			}

			// Render the set accessor if appropriate
			if (ndr.Set) {
				// Unlike the declaration line, the Set parameter type gets no "()" when Array is
				// set.
				sb.Append(LineStart(nesting+1) + "Set(ByVal Value As " + RenderTypeName(ndr.Type) + ")\r\n");
				sb.Append(LineStart(nesting+2) + fldNm + " = Value\r\n");
				sb.Append(LineStart(nesting+1) + "End Set\r\n");				
			}
			
			// Close property declaration
			sb.Append(LineStart(nesting) + "End Property\r\n");

			return sb.ToString();
		}
		
		/// <summary>
		/// Writes a method with an empty body, the declaration line directly followed by "End Sub"
		/// or "End Function". An Abstract method is handed to RenderAbstractMethod so it gets no
		/// End line.
		/// </summary>
		protected override string RenderMethod(Method mth, int nesting)
		{
			if (FlagModifierEvaluator.Is(mth.InheritanceModifiers, InheritanceModifiers.Abstract))
				return RenderAbstractMethod(mth, nesting);

			StringBuilder sb = new StringBuilder();

			foreach (string comment in mth.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in mth.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		

			// Render the visibility modifiers
			string[] rivsArray = RenderVisibilityModifiers(mth.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the inheritance modifiers
			rivsArray = RenderMemberInheritanceModifiers(mth.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			// Render the operation and member scope modifiers
			string opModifier = RenderOperationModifier(mth.OperationModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			opModifier = RenderMemberScopeModifier(mth.MemberScopeModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			// Render the method declaration
			string typeSuffix = (mth.Type == null || mth.Type.Equals("void"))?String.Empty:" As " + RenderTypeName(mth.Type) + (mth.Array?"()":String.Empty);
			// A null type and the exact text "void" both give a Sub with no "As" clause; any other
			// type gives a Function, for example "Function Count() As Integer".
			string retType = (mth.Type == null || mth.Type.Equals("void"))?"Sub":"Function";
			
			sb.AppendFormat("{0} {1}({2}){3}\r\n", retType, mth.Name, RenderParameters(mth.Parameters), 
				typeSuffix);
			
			// The closing keyword reuses retType so it always matches the opening one.
			sb.Append(LineStart(nesting) + "End " + retType + "\r\n");

			return sb.ToString();
		}

		/// <summary>
		/// Operator converters produce no output, so any in the model are left out of the generated
		/// VB.
		/// </summary>
		protected override string RenderOperatorConverter(OperatorConverter oc, int nesting)
		{
			return String.Empty;
		}

		/// <summary>
		/// Operator overloads likewise produce an empty string.
		/// </summary>
		protected override string RenderOperatorOverload(OperatorOverload oo, int nesting)
		{
			return String.Empty;
		}

		/// <summary>
		/// Writes a property backed by a "p_" field, with Get returning it and Set assigning Value
		/// to it. An Abstract property is handed to RenderAbstractProperty.
		/// </summary>
		protected override string RenderProperty(Property prp, int nesting)
		{
			if (FlagModifierEvaluator.Is(prp.InheritanceModifiers, InheritanceModifiers.Abstract))
				return RenderAbstractProperty(prp, nesting);

			StringBuilder sb = new StringBuilder();

			foreach (string comment in prp.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in prp.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		

			// Render the visibility modifiers
			string[] rivsArray = RenderVisibilityModifiers(prp.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the inheritance modifiers
			rivsArray = RenderMemberInheritanceModifiers(prp.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			// Render the operation and member scope modifiers
			string opModifier = RenderOperationModifier(prp.OperationModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			opModifier = RenderMemberScopeModifier(prp.MemberScopeModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			// Render the property declaration
			if (prp.Get && !prp.Set)
				sb.Append("ReadOnly ");
			// Get only gives "ReadOnly ", Set only gives "WriteOnly "; both or neither add no
			// keyword, and with neither no accessor blocks follow.
			if (prp.Set && !prp.Get)
				sb.Append("WriteOnly ");
			// Properties are always declared with empty parentheses; "()" after the type marks an
			// array, for example "Property Items() As String()".
			sb.AppendFormat("Property {0}() As {1}{2}\r\n", prp.Name, RenderTypeName(prp.Type), prp.Array?"()":String.Empty);

			// Same backing-name rule as the indexer: "p_" plus the private field name, or the
			// literal "xx" when no usable name is set.
			string fldNm = "xx";
			if (prp.PrivateField != null && prp.PrivateField.Name != null &&
				!prp.PrivateField.Name.Equals(String.Empty))
				fldNm = "p_" + prp.PrivateField.Name;

			// Render the get accessor if appropriate
			if (prp.Get) {
				sb.Append(LineStart(nesting+1) + "Get\r\n");
				sb.Append(LineStart(nesting+2) + "Return " + fldNm + "\r\n");
				sb.Append(LineStart(nesting+1) + "End Get\r\n");
			}

			// Render the set accessor if appropriate
			if (prp.Set) {
				sb.Append(LineStart(nesting+1) + "Set(ByVal Value As " + RenderTypeName(prp.Type) + (prp.Array?"()":String.Empty) + ")\r\n");
				sb.Append(LineStart(nesting+2) + fldNm + " = Value\r\n");
				sb.Append(LineStart(nesting+1) + "End Set\r\n");				
			}
			
			// Close property declaration
			sb.Append(LineStart(nesting) + "End Property\r\n");

			return sb.ToString();
		}

		/// <summary>
		/// Builds one parameter as "[ByRef|ByVal] [ParamArray] name As Type[()]", for example a
		/// Value-mode int array named "ids" gives "ByVal ids As Integer()". A modifier that is
		/// neither Ref, Out nor Value adds no passing keyword.
		/// </summary>
		protected override string RenderParameter(Parameter p)
		{
			StringBuilder sb = new StringBuilder();
			// An Out parameter is written as ByRef, since VB has no out modifier.
			if (p.ParameterModifier == ParameterModifier.Ref || p.ParameterModifier == ParameterModifier.Out)
				sb.Append("ByRef ");
			if (p.ParameterModifier == ParameterModifier.Value)
				sb.Append("ByVal ");
			// ParamArray is written after ByRef or ByVal, so a params parameter in Value mode
			// reads "ByVal ParamArray args As Object()".
			if (p.Params)
				sb.Append("ParamArray ");
			
			sb.Append(p.Name);
			sb.Append(" As ");
			sb.Append(RenderTypeName(p.Type));

			if (p.Array)
				sb.Append("()");

			return sb.ToString();
		}

		/// <summary>
		/// Writes only the indexer's declaration line, with no accessors and no End Property, as
		/// needed inside an Interface or for a MustOverride member. Unlike RenderIndexer it omits
		/// "Default" and does not check the Abstract flag itself.
		/// </summary>
		protected string RenderAbstractIndexer(Indexer ndr, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			foreach (string comment in ndr.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in ndr.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		

			// Render the visibility modifiers
			string[] rivsArray = RenderVisibilityModifiers(ndr.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the inheritance modifiers
			rivsArray = RenderMemberInheritanceModifiers(ndr.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the operation modifier
			string opModifier = RenderOperationModifier(ndr.OperationModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			// Render the indexer declaration
			sb.AppendFormat("Property Indexer({0}) As {1}{2}\r\n", RenderParameters(ndr.Parameters), RenderTypeName(ndr.Type), ndr.Array?"()":String.Empty);
			
			return sb.ToString();
		}
		
		/// <summary>
		/// Writes only the Sub or Function declaration line with no body and no End line; the same
		/// Sub/Function and "As" rules apply as in RenderMethod. Interfaces always use this, and
		/// classes and structs use it for Abstract methods.
		/// </summary>
		protected string RenderAbstractMethod(Method mth, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			foreach (string comment in mth.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in mth.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));
		

			// Render the visibility modifiers
			string[] rivsArray = RenderVisibilityModifiers(mth.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the inheritance modifiers
			rivsArray = RenderMemberInheritanceModifiers(mth.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			// Render the operation and member scope modifiers
			string opModifier = RenderOperationModifier(mth.OperationModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			opModifier = RenderMemberScopeModifier(mth.MemberScopeModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			// Render the method declaration
			string typeSuffix = (mth.Type == null || mth.Type.Equals("void"))?String.Empty:" As " + RenderTypeName(mth.Type) + (mth.Array?"()":String.Empty);
			string retType = (mth.Type == null || mth.Type.Equals("void"))?"Sub":"Function";
			
			sb.AppendFormat("{0} {1}({2}){3}\r\n", retType, mth.Name, RenderParameters(mth.Parameters), 
				typeSuffix);
			
			return sb.ToString();
		}

		/// <summary>
		/// Writes only the "Property Name() As T" line, with no ReadOnly or WriteOnly keyword and
		/// no accessors, whatever the Get and Set flags say.
		/// </summary>
		protected string RenderAbstractProperty(Property prp, int nesting)
		{
			StringBuilder sb = new StringBuilder();

			foreach (string comment in prp.Comments)
				sb.AppendFormat("{0}' {1}\r\n", LineStart(nesting), comment);
			foreach (string attr in prp.Attributes)
				sb.Append(String.Format("{1}<{0}> _\r\n", attr, LineStart(nesting)));

			sb.Append(LineStart(nesting));

			// Render the visibility modifiers
			string[] rivsArray = RenderVisibilityModifiers(prp.VisibilityModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");
			
			// Render the inheritance modifiers
			rivsArray = RenderMemberInheritanceModifiers(prp.InheritanceModifiers);
			foreach (String rivs in rivsArray)
				if (!rivs.Equals(String.Empty))
					sb.Append(rivs + " ");

			// Render the operation and member scope modifiers
			string opModifier = RenderOperationModifier(prp.OperationModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			opModifier = RenderMemberScopeModifier(prp.MemberScopeModifier);
			if (!opModifier.Equals(String.Empty))
				sb.AppendFormat("{0} ", opModifier);

			// Render the property declaration
			sb.AppendFormat("Property {0}() As {1}{2}\r\n", prp.Name, RenderTypeName(prp.Type), prp.Array?"()":String.Empty);
		
			return sb.ToString();
		}

		
		#endregion

		#region Type management

		/// <summary>
		/// Maps C#-style type keywords to VB names, for example "int" to "Integer" and "DateTime"
		/// to "Date". Matching is exact and case-sensitive; any other text, such as "Int32" or
		/// "List", is returned unchanged.
		/// </summary>
		private string RenderTypeName(string type)
		{
			switch (type)
			{
				case "byte":		return "Byte";
				case "short":		return "Short";
				case "int":			return "Integer";
				case "long":		return "Long";
				case "float":		return "Single";
				case "double":		return "Double";
				case "decimal":		return "Decimal";
				case "char":		return "Char";
				case "string":		return "String";
				case "void":		return "Void";
				case "DateTime":	return "Date";
				case "bool":		return "Boolean";
				case "object":		return "Object";
			}
			// A null type falls through to here and is returned as null.
			return type;
		}

		/// <summary>
		/// Only Static maps to the VB keyword "Shared"; None and every other value give an empty
		/// string, so nothing is written and the member is an instance member.
		/// </summary>
		public override string RenderMemberScopeModifier(MemberScopeModifier smod)
		{
			switch (smod)
			{
				case MemberScopeModifier.Static:
					return "Shared";
				case MemberScopeModifier.None:
					// just default to instance if no modifier
				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Returns an empty string for every value, which makes each operation-modifier write in
		/// the member renderers a no-op.
		/// </summary>
		public override string RenderOperationModifier(OperationModifier omod)
		{
			switch (omod)
			{
				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Const and ReadOnly map to the same VB keywords; Volatile and anything else map to an
		/// empty string, which RenderField then skips.
		/// </summary>
		public override string RenderFieldModifier(FieldModifier fmod)
		{
			switch (fmod)
			{
				case FieldModifier.Const:
					return "Const";
				case FieldModifier.ReadOnly:
					return "ReadOnly";
				case FieldModifier.Volatile:
					return "";
				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Every operator modifier maps to an empty string.
		/// </summary>
		public override string RenderOperatorModifier(OperatorModifier omod)
		{
			switch (omod)
			{
				case OperatorModifier.Explicit:
					return "";
				case OperatorModifier.Implicit:
					return "";
				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Ref maps to "ByRef" and Value to "ByVal"; Out and any other value give an empty string.
		/// </summary>
		public override string RenderParameterModifier(ParameterModifier pmod)
		{
			switch (pmod)
			{
				case ParameterModifier.Out:
					return "";
				case ParameterModifier.Ref:
					return "ByRef";
				case ParameterModifier.Value:
					return "ByVal";
				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Collects the VB word for each visibility flag set, in the fixed order Private,
		/// Protected, Friend, Public, as one space-joined string and splits it into words.
		/// Protected plus Internal gives {"Protected", "Friend"}.
		/// </summary>
		public override string[] RenderVisibilityModifiers(VisibilityModifiers vmods)
		{
			string res = String.Empty;
			
			if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Private)) {
				if (res.Length > 0)
					res += " ";
				res += "Private";
			}

			if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Protected)) {
				if (res.Length > 0)
					res += " ";
				res += "Protected";
			}

			if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Internal)) {
				if (res.Length > 0)
					res += " ";
				res += "Friend";
			}

			if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Public)) {
				if (res.Length > 0)
					res += " ";
				res += "Public";
			}

			// Splitting an empty string gives a one-element array holding "", which is why every
			// caller skips empty entries.
			return res.Split(' ');
		}

		/// <summary>
		/// Type-level mapping: Abstract becomes MustInherit and Sealed becomes NotInheritable, and
		/// the other flags follow in the order Shadows, Overrides, Overridable. With no flags it
		/// returns a single empty entry.
		/// </summary>
		public override string[] RenderInheritanceModifiers(InheritanceModifiers imods)
		{
			string res = String.Empty;
			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Abstract))
				res = "MustInherit";

			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.New)) {
				if (res.Length > 0)
					res += " ";
				res += "Shadows";
			}

			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Override)) {
				if (res.Length > 0)
					res += " ";
				res += "Overrides";
			}

			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Sealed)) {
				if (res.Length > 0)
					res += " ";
				res += "NotInheritable";
			}

			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Virtual)) {
				if (res.Length > 0)
					res += " ";
				res += "Overridable";
			}

			return res.Split(' ');
		}

		/// <summary>
		/// Member-level counterpart of RenderInheritanceModifiers: Abstract becomes MustOverride
		/// and Sealed becomes NotOverridable, with the other words unchanged. Sealed plus Override
		/// gives {"Overrides", "NotOverridable"}.
		/// </summary>
		public string[] RenderMemberInheritanceModifiers(InheritanceModifiers imods) 
		{
			string res = String.Empty;
			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Abstract))
				res = "MustOverride";

			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.New)) {
				if (res.Length > 0)
					res += " ";
				res += "Shadows";
			}

			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Override)) {
				if (res.Length > 0)
					res += " ";
				res += "Overrides";
			}

			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Sealed)) {
				if (res.Length > 0)
					res += " ";
				res += "NotOverridable";
			}

			if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Virtual)) {
				if (res.Length > 0)
					res += " ";
				res += "Overridable";
			}

			return res.Split(' ');
		}
		/// <summary>
		/// Maps a primitive kind to a VB type name for enum underlying types. Each unsigned kind
		/// gets the name of its signed counterpart (UInt to "Integer", SByte to "Byte"), Null
		/// becomes "Nothing", and any kind not listed becomes "String".
		/// </summary>
		public override string RenderPrimative(PrimativeType pt)
		{
			switch (pt) {
				case PrimativeType.Bool:
					return "Boolean";
				case PrimativeType.Byte:
					return "Byte";
				case PrimativeType.Char:
					return "Char";
				case PrimativeType.Decimal:
					return "Decimal";
				case PrimativeType.Int:
					return "Integer";
				case PrimativeType.Long:
					return "Long";
				case PrimativeType.SByte:
					return "Byte";
				case PrimativeType.Short:
					return "Short";
				case PrimativeType.String:
					return "String";
				case PrimativeType.UInt:
					return "Integer";
				case PrimativeType.ULong:
					return "Long";
				case PrimativeType.UShort:
					return "Short";
				case PrimativeType.Void:
					return "Void";
				case PrimativeType.Null:
					return "Nothing";
				case PrimativeType.Object:
					return "Object";
				case PrimativeType.Double:
					return "Double";
				case PrimativeType.Float:
					return "Single";
				case PrimativeType.Date:
					return "Date";
				default:
					return "String";
			}
		}
		
		#endregion
	}
}
