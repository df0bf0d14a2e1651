/*
 * Turns a code model of packages, namespaces, types and members into a compact pseudo-code text in
 * which each construct is written as a short letter or symbol, for example "c" for a class and "+"
 * for public. A package is rendered by calling RenderByNamespace once per namespace and
 * concatenating the results. RenderByContainer and RenderByType instead return many source packs,
 * each starting with the namespace heading. Each type renderer writes its modifiers, a keyword,
 * its name and base list, then calls the member renderers at nesting level 1, and these call the
 * modifier, primitive and parameter renderers. Progress goes through the base FireProgress with a
 * running counter across all six type lists, and the one field this class declares, the enum line
 * limit, is read only by RenderEnumerator.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace DralaLin.Code.Pseudo.Net
{
    /// <summary>
    /// Generates pseudo code from the code definition.
    /// </summary>
    public class PseudoCodeRenderer : DralaLin.Code.Generation.AbstractCodeRenderer
    {
        #region Properties

        /// <summary>
        /// Threshold compared with the enum's value count in RenderEnumerator: with the default 8,
        /// an enum of 8 values stays on one line and one of 9 moves its values to an indented line
        /// of their own.
        /// </summary>
        private int maxenumval = 8;
        /// <summary>
        /// Determines the maximum number of enum values that will be placed on a single line.
        /// </summary>
        [Category("Preference"),
        Description("Determines the maximum number of enum values that will be placed on a single line.")]
        public int MaxSingleLineEnumValues
        {
            // Returns the stored limit unchanged; nothing else in this class alters it.
            get { return maxenumval; }
            // Any int is accepted without checking; a negative value makes even an empty enum,
            // with a count of 0, take the multi-line layout, because 0 > -1.
            set { maxenumval = value; }
        }
        #endregion
        #region Methods
        #region Package Rendering
        /// <summary>
        /// Renders a single pack with all the namespaces in a single container.
        /// </summary>
        /// <param name="pkg">The package to render.</param>
        /// <returns>SourcePack.</returns>
        protected override DralaLin.Code.Generation.SourcePack RenderByPackage(Package pkg)
        {
            // Each namespace is rendered first into its own pack, so progress events come from
            // RenderByNamespace with that namespace's own totals rather than a package-wide count.
            DralaLin.Code.Generation.SourcePacks spacks = new DralaLin.Code.Generation.SourcePacks();
            foreach (Namespace ns in pkg.Namespaces) { spacks.Add(this.RenderByNamespace(ns)); }
            // A package without a name still produces a pack, named "Package".
            DralaLin.Code.Generation.SourcePack retn = new DralaLin.Code.Generation.SourcePack(pkg.Name == null ? "Package" : pkg.Name);
            // The combined pack is tagged as pseudo code just like the per-namespace packs it is
            // built from.
            retn.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
            bool first = true;
            foreach (DralaLin.Code.Generation.SourcePack sp in spacks) { if(!first) { sp.Code += "\r\n\r\n"; } retn.Code += sp.Code; first = false; }
            return retn;
        }
        /// <summary>
        /// Renders a single namespace.
        /// </summary>
        /// <param name="ns">The namespace to render.</param>
        /// <returns>SourcePack.</returns>
        protected override DralaLin.Code.Generation.SourcePack RenderByNamespace(Namespace ns)
        {
            // The single pack is named after the namespace and holds every type of that namespace
            // one after another.
            DralaLin.Code.Generation.SourcePack rt = new DralaLin.Code.Generation.SourcePack(ns.Name);
            rt.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
            StringBuilder sb = new StringBuilder();
            sb.Append(this.RenderHeading(ns));
            // The total is the sum of all six type lists, so with 2 enums and 3 classes progress
            // runs 1 through 5; the loops below must advance curr once per type for the final step
            // to equal this total.
            int count = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
            int curr = 0;
            // Enum text ends with "}" and no line break, so two line breaks are added here to
            // leave a blank line after each enum.
            foreach (Enumerator tp in ns.Enumerators) { base.FireProgress(count, ++curr, "Rendering enum " + tp.Name); sb.Append(this.RenderEnumerator(tp, false, 0)); sb.Append("\r\n\r\n"); }
            // Delegate text ends with ");" and no line break, so it gets the same two line breaks
            // as enums.
            foreach (Delegate tp in ns.Delegates) { base.FireProgress(count, ++curr, "Rendering delegate " + tp.Name); sb.Append(this.RenderDelegate(tp, false, 0)); sb.Append("\r\n\r\n"); }
            // Interface, class and struct text already ends with "}\r\n", so one more line break
            // is enough to leave a blank line after each of them.
            foreach (Interface tp in ns.Interfaces) { base.FireProgress(count, ++curr, "Rendering interface " + tp.Name); sb.Append(this.RenderInterface(tp, false, 0)); sb.Append("\r\n"); }
            foreach (Class tp in ns.Classes) { base.FireProgress(count, ++curr, "Rendering class " + tp.Name); sb.Append(this.RenderClass(tp, false, 0)); sb.Append("\r\n"); }
            foreach (Struct tp in ns.Structs) { base.FireProgress(count, ++curr, "Rendering struct " + tp.Name); sb.Append(this.RenderStruct(tp, false, 0)); sb.Append("\r\n"); }
            // Collection text ends with ";" and no line break, so this single break puts
            // collections one per line with no blank line between them.
            foreach (TypedCollection tp in ns.Collections) { base.FireProgress(count, ++curr, "Rendering collection " + tp.Name); sb.Append(this.RenderCollection(tp, false)); sb.Append("\r\n"); }
            // A current value of 0 after the last type is how this renderer reports that the
            // namespace is finished.
            base.FireProgress(count, 0, "Render complete.");
            rt.Code = sb.ToString();
            return rt;
        }
        /// <summary>
        /// Renders a multiple source packs where the types are organized by container.
        /// </summary>
        /// <param name="ns">The namespace to render.</param>
        /// <returns>SourcePacks</returns>
        protected override DralaLin.Code.Generation.SourcePacks RenderByContainer(Namespace ns)
        {
            DralaLin.Code.Generation.SourcePacks packs = new DralaLin.Code.Generation.SourcePacks();

            // Same total as in RenderByNamespace; every type in the six lists advances curr
            // exactly once below, whether it lands in a shared pack or in its own.
            int count = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
            int curr = 0;

            // All enums of the namespace share one pack named after the namespace plus "_Enums",
            // which is created only when there is at least one enum.
            if (ns.Enumerators.Count > 0)
            {
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(ns.Name + "_Enums");
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                // Every pack starts with the full namespace heading, so each one can stand on its
                // own.
                pk.Code = this.RenderHeading(ns);
                int tcount = 0;
                foreach (Enumerator t in ns.Enumerators)
                {
                    base.FireProgress(count, ++curr, "Rendering enum " + t.Name);
                    pk.Code += this.RenderEnumerator(t, false, 0);
                    // tcount is read before its increment and runs from 0 to Count - 1, so this
                    // test holds on every pass and each enum, the last one included, is followed
                    // by a line break.
                    if (tcount++ < ns.Enumerators.Count) { pk.Code += "\r\n"; }
                }
                // The heading always contains at least the "ns" line, so Code is non-empty here
                // and the pack is added.
                if (pk.Code != null && pk.Code.Length > 0) { packs.Add(pk); }
            }
            // Delegates are grouped the same way, into one pack named after the namespace plus
            // "_Delegates".
            if (ns.Delegates.Count > 0)
            {
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(ns.Name + "_Delegates");
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                pk.Code = this.RenderHeading(ns);
                int tcount = 0;
                foreach (Delegate t in ns.Delegates)
                {
                    base.FireProgress(count, ++curr, "Rendering delegate " + t.Name);
                    pk.Code += this.RenderDelegate(t, false, 0);
                    if (tcount++ < ns.Delegates.Count) { pk.Code += "\r\n"; }
                }
                if (pk.Code != null && pk.Code.Length > 0) { packs.Add(pk); }
            }
            // Interfaces, classes, structs and collections each get a pack of their own named
            // after the type alone, so the namespace name is not part of these pack names.
            foreach (Interface t in ns.Interfaces)
            {
                base.FireProgress(count, ++curr, "Rendering interface " + t.Name);
                // The pack name is the bare type name; nothing here makes names unique when two
                // types in different lists share a name.
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(t.Name);
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                pk.Code = this.RenderHeading(ns);
                pk.Code += this.RenderInterface(t, false, 0);
                packs.Add(pk);
            }
            foreach (Class t in ns.Classes)
            {
                base.FireProgress(count, ++curr, "Rendering class " + t.Name);
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(t.Name);
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                pk.Code = this.RenderHeading(ns);
                pk.Code += this.RenderClass(t, false, 0);
                packs.Add(pk);
            }
            foreach (Struct t in ns.Structs)
            {
                base.FireProgress(count, ++curr, "Rendering struct " + t.Name);
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(t.Name);
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                pk.Code = this.RenderHeading(ns);
                pk.Code += this.RenderStruct(t, false, 0);
                packs.Add(pk);
            }
            foreach (TypedCollection t in ns.Collections)
            {
                base.FireProgress(count, ++curr, "Rendering collection " + t.Name);
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(t.Name);
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                pk.Code = this.RenderHeading(ns);
                pk.Code += this.RenderCollection(t, false);
                packs.Add(pk);
            }
            return packs;
        }
        /// <summary>
        /// Renders multiple source packs where the types are organized by type.
        /// </summary>
        /// <param name="ns">The namespace to render.</param>
        /// <returns>SourcePacks</returns>
        protected override DralaLin.Code.Generation.SourcePacks RenderByType(Namespace ns)
        {
            // Unlike RenderByContainer, every type here, enums and delegates included, gets its
            // own pack named after the type, each beginning with the namespace heading.
            DralaLin.Code.Generation.SourcePacks packs = new DralaLin.Code.Generation.SourcePacks();

            // Progress counting matches the other modes: one step per type in the fixed order
            // enums, delegates, interfaces, classes, structs, collections.
            int count = ns.Enumerators.Count + ns.Delegates.Count + ns.Interfaces.Count + ns.Classes.Count + ns.Structs.Count + ns.Collections.Count;
            int curr = 0;

            foreach (Enumerator t in ns.Enumerators)
            {
                base.FireProgress(count, ++curr, "Rendering enum " + t.Name);
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(t.Name);
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                pk.Code = this.RenderHeading(ns);
                pk.Code += this.RenderEnumerator(t, false, 0);
                packs.Add(pk);
            }
            foreach (Delegate t in ns.Delegates)
            {
                base.FireProgress(count, ++curr, "Rendering delegate " + t.Name);
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(t.Name);
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                pk.Code = this.RenderHeading(ns);
                pk.Code += this.RenderDelegate(t, false, 0);
                packs.Add(pk);
            }
            foreach (Interface t in ns.Interfaces)
            {
                base.FireProgress(count, ++curr, "Rendering interface " + t.Name);
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(t.Name);
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                pk.Code = this.RenderHeading(ns);
                pk.Code += this.RenderInterface(t, false, 0);
                packs.Add(pk);
            }
            foreach (Class t in ns.Classes)
            {
                base.FireProgress(count, ++curr, "Rendering class " + t.Name);
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(t.Name);
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                pk.Code = this.RenderHeading(ns);
                pk.Code += this.RenderClass(t, false, 0);
                packs.Add(pk);
            }
            foreach (Struct t in ns.Structs)
            {
                base.FireProgress(count, ++curr, "Rendering struct " + t.Name);
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(t.Name);
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                pk.Code = this.RenderHeading(ns);
                pk.Code += this.RenderStruct(t, false, 0);
                packs.Add(pk);
            }
            foreach (TypedCollection t in ns.Collections)
            {
                base.FireProgress(count, ++curr, "Rendering collection " + t.Name);
                DralaLin.Code.Generation.SourcePack pk = new DralaLin.Code.Generation.SourcePack(t.Name);
                pk.LanguageDescription = DralaLin.Code.Generation.LanguageDescription.PseudoCode;
                pk.Code = this.RenderHeading(ns);
                pk.Code += this.RenderCollection(t, false);
                packs.Add(pk);
            }
            return packs;
        }
        /// <summary>
        /// Gets the namespace heading for any source type.
        /// </summary>
        /// <param name="ns">The namespace.</param>
        /// <returns>String.</returns>
        protected override string RenderHeading(Namespace ns)
        {
            // A namespace without a name is written as "Generated.Pseudo", so the heading always
            // has a name to show.
            string tns = ns.Name == null ? "Generated.Pseudo" : ns.Name;
            StringBuilder sb = new StringBuilder();
            // Each import becomes a "u" line; the imports System and System.Text give "u
            // System;\r\nu System.Text;\r\n".
            foreach (string imp in ns.Imports) { sb.Append(string.Format("u {0};\r\n", imp)); }
            // The blank line after the imports is written even when there are none, so every
            // heading begins with a line break.
            sb.Append("\r\n");
            // The namespace line is followed by a blank line, so type text starts two lines below
            // it.
            sb.Append("ns " + tns + ";\r\n\r\n");
            return sb.ToString();
        }
        #endregion
        #region Structure Rendering
        /// <summary>
        /// Renders a single enumerator.
        /// </summary>
        /// <param name="en">The enumerator to render.</param>
        /// <param name="standalone">Indicates whether to render the namespace heading.</param>
        /// <param name="nesting">The nesting level of the enumerator.</param>
        /// <returns>String</returns>
        protected override string RenderEnumerator(Enumerator en, bool standalone, int nesting)
        {
            StringBuilder sb = new StringBuilder();
            // The heading is included only for a standalone render of an enum that has a
            // container; all the namespace-level callers above pass false and write the heading
            // themselves.
            if (standalone && en.Container != null) { sb.Append(this.RenderHeading(en.Container)); }
            sb.Append(this.LineStart(nesting));
            bool defmods = false;
            // Visibility symbols come first and inheritance symbols after, with nothing between
            // them; the empty strings that the modifier renderers return are skipped and don't set
            // defmods.
            string[] mods = this.RenderVisibilityModifiers(en.VisibilityModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            mods = this.RenderInheritanceModifiers(en.InheritanceModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            // A single space separates the symbols from the keyword, and only when at least one
            // symbol was written: public and sealed give "+^ e".
            if (defmods) { sb.Append(" "); }
            sb.Append("e");
            // The keyword is "e" for a normal enum, "ev" for a valued enum and "ef" for a flagged
            // one.
            if (en.EnumeratorType == DralaLin.Code.EnumeratorType.Valued) { sb.Append("v"); } else if (en.EnumeratorType == DralaLin.Code.EnumeratorType.Flagged) { sb.Append("f"); }
            sb.Append(string.Format(" {0} ", en.Name));
            // The underlying type is shown only when it differs from int, so a byte-based enum
            // reads "e Size : byte {" while an int-based one reads "e Size {".
            if (en.Parent != PrimativeType.Int) { sb.Append(string.Format(": {0} ", this.RenderPrimative(en.Parent))); }
            sb.Append("{");

            int count = 0;
            foreach (EnumeratorValue enval in en.Values)
            {
                // The layout is chosen on the first value only: up to the limit the values follow
                // "{ " on the same line; past it they move to a new line indented one level deeper
                // than the enum.
                if (count == 0) { if (en.Values.Count > this.maxenumval) { sb.Append("\r\n" + this.LineStart(nesting + 1)); } else { sb.Append(" "); } }
                sb.Append(enval.Name);
                // Values are written explicitly for valued and flagged enums, and for a normal
                // enum when HasAllValues reports true; otherwise only the names appear.
                if (en.EnumeratorType != DralaLin.Code.EnumeratorType.Normal || en.HasAllValues()) { sb.Append(string.Format(" = {0}", enval.Value.ToString())); }
                // The comma goes after every value except the last; with Red, Green, Blue this
                // gives "Red, Green, Blue".
                if (++count < en.Values.Count) { sb.Append(", "); }
            }
            // Mirrors the opening choice. Three values give "e Color { Red, Green, Blue }", while
            // ten values end with a line break and a "}" that has no indentation of its own; an
            // empty enum gives "e Color { }".
            if (en.Values.Count > this.maxenumval) { sb.Append("\r\n"); } else { sb.Append(" "); }
            sb.Append("}");
            return sb.ToString();
        }
        /// <summary>
        /// Renders a single delegate.
        /// </summary>
        /// <param name="del">The delegate to render.</param>
        /// <param name="standalone">Indicates whether to render the namespace heading.</param>
        /// <param name="nesting">The nesting level of the delegate.</param>
        /// <returns>String</returns>
        protected override string RenderDelegate(Delegate del, bool standalone, int nesting)
        {
            StringBuilder sb = new StringBuilder();
            // As with enums, the heading is written only for a standalone delegate that has a
            // container.
            if (standalone && del.Container != null) { sb.Append(this.RenderHeading(del.Container)); }
            sb.Append(this.LineStart(nesting));
            bool defmods = false;
            string[] mods = this.RenderVisibilityModifiers(del.VisibilityModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            mods = this.RenderInheritanceModifiers(del.InheritanceModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            if (defmods) { sb.Append(" "); }
            // The delegate line is "d", then the return type, "[]" when it returns an array, the
            // name and the parameter list, for example "+d void Changed(object sender);".
            sb.Append("d ");
            sb.Append(del.Type);
            if (del.Array) { sb.Append("[]"); }
            sb.Append(" ");
            sb.Append(del.Name);
            sb.Append("(");
            // The parameter text comes from the base RenderParameters, which sits between the
            // parentheses written by this method.
            sb.Append(this.RenderParameters(del.Parameters));
            sb.Append(");");
            return sb.ToString();
        }
        /// <summary>
        /// Renders a single interface.
        /// </summary>
        /// <param name="ntf">The interface to render.</param>
        /// <param name="standalone">Indicates whether to render the namespace heading.</param>
        /// <param name="nesting">The nesting level of the interface.</param>
        /// <returns>String</returns>
        protected override string RenderInterface(Interface ntf, bool standalone, int nesting)
        {
            StringBuilder sb = new StringBuilder();
            if (standalone && ntf.Container != null) { sb.Append(this.RenderHeading(ntf.Container)); }
            sb.Append(this.LineStart(nesting));
            bool defmods = false;
            string[] mods = this.RenderVisibilityModifiers(ntf.VisibilityModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            mods = this.RenderInheritanceModifiers(ntf.InheritanceModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            if (defmods) { sb.Append(" "); }
            // Interfaces use the keyword "i" followed by the interface name.
            sb.AppendFormat("i {0}", ntf.Name);
            // The first base interface is preceded by " : " and each later one by ", ", giving "i
            // IShape : IDrawable, ICloneable".
            bool definf = true;
            foreach (string infname in ntf.Interfaces)
            {
                if (definf) { sb.Append(" : "); definf = false; } else { sb.Append(", "); }
                sb.Append(infname);
            }
            sb.Append(" {\r\n");

            // Members are written in the order events, indexers, properties and methods, always at
            // nesting 1 whatever the interface's own nesting is.
            foreach (Event evt in ntf.Events) { sb.Append(this.RenderEvent(evt, 1)); }
            foreach (Indexer ndr in ntf.Indexers) { sb.Append(this.RenderIndexer(ndr, 1)); }
            foreach (Property prp in ntf.Properties) { sb.Append(this.RenderProperty(prp, 1)); }
            foreach (Method mth in ntf.Methods) { sb.Append(this.RenderMethod(mth, 1)); }
            // The closing brace has no indentation and ends with a line break, which the namespace
            // renderer relies on when it adds only one more.
            sb.Append("}\r\n");
            return sb.ToString();
        }
        /// <summary>
        /// Renders a single class.
        /// </summary>
        /// <param name="cls">The class to render.</param>
        /// <param name="standalone">Indicates whether to render the namespace heading.</param>
        /// <param name="nesting">The nesting level of the class.</param>
        /// <returns>String</returns>
        protected override string RenderClass(Class cls, bool standalone, int nesting)
        {
            StringBuilder sb = new StringBuilder();
            if (standalone && cls.Container != null) { sb.Append(this.RenderHeading(cls.Container)); }
            sb.Append(this.LineStart(nesting));
            bool defmods = false;
            string[] mods = this.RenderVisibilityModifiers(cls.VisibilityModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            mods = this.RenderInheritanceModifiers(cls.InheritanceModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            if (defmods) { sb.Append(" "); }
            // Classes use the keyword "c" followed by the class name.
            sb.AppendFormat("c {0}", cls.Name);
            // A base list is written only when there is a non-empty parent or at least one
            // interface.
            if ((cls.Parent != null && !cls.Parent.Equals(string.Empty)) || (cls.Interfaces != null && cls.Interfaces.Count > 0))
            {
                sb.Append(" : ");
                bool first = true;
                // The parent always comes before the interfaces, and first is cleared so that the
                // first interface is preceded by a comma: "c Circle : Shape, IDrawable".
                if (cls.Parent != null && !cls.Parent.Equals(string.Empty)) { first = false; sb.Append(cls.Parent); }
                foreach (string infname in cls.Interfaces) { if (!first) { sb.Append(", "); } sb.Append(infname); first = false; }
            }
            sb.Append(" {\r\n");

            // Members are written in the order constructors, events, indexers, properties, methods
            // and operator converters. Fields aren't written, and operator overloads appear only
            // in the struct renderer.
            foreach (Constructor ctor in cls.Constructors) { sb.Append(this.RenderConstructor(ctor, 1)); }
            foreach (Event evt in cls.Events) { sb.Append(this.RenderEvent(evt, 1)); }
            foreach (Indexer ndr in cls.Indexers) { sb.Append(this.RenderIndexer(ndr, 1)); }
            foreach (Property prp in cls.Properties) { sb.Append(this.RenderProperty(prp, 1)); }
            foreach (Method mth in cls.Methods) { sb.Append(this.RenderMethod(mth, 1)); }
            foreach (OperatorConverter oc in cls.OperatorConverters) { sb.Append(this.RenderOperatorConverter(oc, 1)); }

            sb.Append("}\r\n");
            return sb.ToString();
        }
        /// <summary>
        /// Renders a single struct.
        /// </summary>
        /// <param name="str">The struct to render.</param>
        /// <param name="standalone">Indicates whether to render the namespace heading.</param>
        /// <param name="nesting">The nesting level of the struct.</param>
        /// <returns>String</returns>
        protected override string RenderStruct(Struct str, bool standalone, int nesting)
        {
            StringBuilder sb = new StringBuilder();
            if (standalone && str.Container != null) { sb.Append(this.RenderHeading(str.Container)); }
            sb.Append(this.LineStart(nesting));
            bool defmods = false;
            string[] mods = this.RenderVisibilityModifiers(str.VisibilityModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            mods = this.RenderInheritanceModifiers(str.InheritanceModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            if (defmods) { sb.Append(" "); }
            // Immutable structs use "si" and all other structs use "s".
            if (str.IsImmutable) { sb.AppendFormat("si {0}", str.Name); }
            else { sb.AppendFormat("s {0}", str.Name); }
            // Structs have no parent, so their base list holds interfaces only, separated by
            // commas.
            if (str.Interfaces != null && str.Interfaces.Count > 0)
            {
                sb.Append(" : ");
                bool first = true;
                foreach (string infname in str.Interfaces) { if (!first) { sb.Append(", "); } sb.Append(infname); first = false; }
            }
            sb.Append(" {\r\n");

            // The member order matches the class renderer, with operator overloads added at the
            // end.
            foreach (Constructor ctor in str.Constructors) { sb.Append(this.RenderConstructor(ctor, 1)); }
            foreach (Event evt in str.Events) { sb.Append(this.RenderEvent(evt, 1)); }
            foreach (Indexer ndr in str.Indexers) { sb.Append(this.RenderIndexer(ndr, 1)); }
            foreach (Property prp in str.Properties) { sb.Append(this.RenderProperty(prp, 1)); }
            foreach (Method mth in str.Methods) { sb.Append(this.RenderMethod(mth, 1)); }
            foreach (OperatorConverter oc in str.OperatorConverters) { sb.Append(this.RenderOperatorConverter(oc, 1)); }
            foreach (OperatorOverload oo in str.OperatorOverloads) { sb.Append(this.RenderOperatorOverload(oo, 1)); }

            sb.Append("}\r\n");
            return sb.ToString();
        }
        /// <summary>
        /// Renders a single typed collection.
        /// </summary>
        /// <param name="col">The typed collection to render.</param>
        /// <param name="standalone">Indicates whether to render the namespace heading.</param>
        /// <returns>String</returns>
        protected override string RenderCollection(TypedCollection col, bool standalone)
        {
            StringBuilder sb = new StringBuilder();
            // As with the other types, the heading is written only for a standalone collection
            // that has a container.
            if (standalone && col.Container != null) { sb.Append(this.RenderHeading(col.Container)); }
            // Collections are written without LineStart, so they are never indented.
            bool defmods = false;
            string[] mods = this.RenderVisibilityModifiers(col.VisibilityModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            mods = this.RenderInheritanceModifiers(col.InheritanceModifiers);
            foreach (string s in mods) { if (!s.Equals(string.Empty)) { sb.Append(s); defmods = true; } }
            if (defmods) { sb.Append(" "); }
            // The whole collection is one line, "col Type Name;", with no trailing line break;
            // RenderByNamespace adds one after it.
            sb.AppendFormat("col {0} {1};", col.Type, col.Name);
            return sb.ToString();
        }
        #endregion
        #region Member Rendering
        /// <summary>
        /// Renders a constructor.
        /// </summary>
        /// <param name="ctor">The constructor to render.</param>
        /// <param name="nesting">The nesting level of the constructor.</param>
        /// <returns>String</returns>
        protected override string RenderConstructor(Constructor ctor, int nesting)
        {
            // The indentation for this nesting level is placed in the builder before anything else
            // is appended.
            StringBuilder sb = new StringBuilder(this.LineStart(nesting));
            string[] mods = this.RenderVisibilityModifiers(ctor.VisibilityModifiers);
            // Visibility strings are appended as they are; empty entries add nothing, so a public
            // constructor starts with "+".
            foreach (string s in mods) { sb.Append(s); }
            sb.Append(this.RenderMemberScopeModifier(ctor.MemberScopeModifier));
            sb.Append(this.RenderOperationModifier(ctor.OperationModifier));
            // Constructors have no name or keyword, so the modifiers run straight into the
            // parameter list: a public static constructor taking an int x reads "+$(int x)".
            sb.AppendFormat("({0})", this.RenderParameters(ctor.Parameters));
            // A base or this call is written only when ctor.Base is set.
            if (ctor.Base != null)
            {
                sb.Append(" : ");
                // Any base type other than Base is written as a this call.
                if (ctor.Base.BaseType == ConstructorBaseType.Base) { sb.Append("base("); } else { sb.Append("this("); }
                bool first = true;
                // The chained call lists only the parameter names, for example " : base(x, y)",
                // never their types.
                foreach (Parameter param in ctor.Base.Parameters) { if (!first) { sb.Append(", "); } sb.Append(param.Name); first = false; }
                sb.Append(")");
            }
            sb.Append(";\r\n");
            return sb.ToString();
        }
        /// <summary>
        /// Renders an event.
        /// </summary>
        /// <param name="vnt">The event to render.</param>
        /// <param name="nesting">The nesting level of the event.</param>
        /// <returns>String</returns>
        protected override string RenderEvent(Event vnt, int nesting)
        {
            // Visibility and inheritance symbols are appended directly, with no space before the
            // scope symbol that follows them.
            StringBuilder sb = new StringBuilder(this.LineStart(nesting));
            string[] mods = this.RenderVisibilityModifiers(vnt.VisibilityModifiers);
            foreach (string s in mods) { sb.Append(s); }
            mods = this.RenderInheritanceModifiers(vnt.InheritanceModifiers);
            foreach (string s in mods) { sb.Append(s); }
            sb.Append(this.RenderMemberScopeModifier(vnt.MemberScopeModifier));
            sb.Append(this.RenderOperationModifier(vnt.OperationModifier));
            // Events are written as "v", the event type and the name; a public static event reads
            // "+$v EventHandler Changed;".
            sb.AppendFormat("v {0} {1};\r\n", vnt.Type, vnt.Name);
            return sb.ToString();
        }
        /// <summary>
        /// Renders a field.
        /// </summary>
        /// <param name="fld">The field to render.</param>
        /// <param name="nesting">The nesting level of the field.</param>
        /// <returns>String</returns>
        protected override string RenderField(Field fld, int nesting) { return string.Empty; }
        /// <summary>
        /// Renders an indexer.
        /// </summary>
        /// <param name="ndr">The indexer to render.</param>
        /// <param name="nesting">The nesting level of the indexer.</param>
        /// <returns>String</returns>
        protected override string RenderIndexer(Indexer ndr, int nesting)
        {
            StringBuilder sb = new StringBuilder(this.LineStart(nesting));
            string[] mods = this.RenderVisibilityModifiers(ndr.VisibilityModifiers);
            foreach (string s in mods) { sb.Append(s); }
            mods = this.RenderInheritanceModifiers(ndr.InheritanceModifiers);
            foreach (string s in mods) { sb.Append(s); }
            // Indexers take visibility, inheritance and operation modifiers, but no scope
            // modifier.
            sb.Append(this.RenderOperationModifier(ndr.OperationModifier));
            // The indexer type, with "[]" when it is an array, is followed by "this[" and the
            // parameter list, for example "string this[int index]".
            sb.AppendFormat("{0}{1} this[", ndr.Type, ndr.Array ? "[]" : string.Empty);
            sb.Append(this.RenderParameters(ndr.Parameters));
            sb.Append("]");
            // The accessor block is written only when one accessor is missing: get only gives "
            // {g}", set only gives " {s}", neither gives " {}", and both give nothing.
            if (!ndr.Get || !ndr.Set)
            {
                sb.Append(" {");
                if (ndr.Get) { sb.Append("g"); }
                if (ndr.Set) { sb.Append("s"); }
                sb.Append("}");
            }
            // When a backing field is set, its name follows in square brackets, as in " [items]".
            if (ndr.PrivateField != null) { sb.AppendFormat(" [{0}]", ndr.PrivateField.Name); }
            sb.Append(";\r\n");
            return sb.ToString();
        }
        /// <summary>
        /// Renders a method.
        /// </summary>
        /// <param name="mth">The method to render.</param>
        /// <param name="nesting">The nesting level of the method.</param>
        /// <returns>String</returns>
        protected override string RenderMethod(Method mth, int nesting)
        {
            StringBuilder sb = new StringBuilder(this.LineStart(nesting));
            string[] mods = this.RenderVisibilityModifiers(mth.VisibilityModifiers);
            foreach (string s in mods) { sb.Append(s); }
            mods = this.RenderInheritanceModifiers(mth.InheritanceModifiers);
            foreach (string s in mods) { sb.Append(s); }
            // Methods take visibility, inheritance and scope symbols, but RenderOperationModifier
            // is not called for them.
            sb.Append(this.RenderMemberScopeModifier(mth.MemberScopeModifier));
            // The return type, "[]" when it is an array, and the name come before the parameters:
            // a public virtual method reads "+%int[] Find(".
            sb.AppendFormat("{0}{1} {2}(", mth.Type, mth.Array ? "[]" : string.Empty, mth.Name);
            sb.Append(this.RenderParameters(mth.Parameters));
            sb.Append(");\r\n");
            return sb.ToString();
        }
        /// <summary>
        /// Renders an operator converter.
        /// </summary>
        /// <param name="oc">The operator converter to render.</param>
        /// <param name="nesting">The nesting level of the operator converter.</param>
        /// <returns>String</returns>
        protected override string RenderOperatorConverter(OperatorConverter oc, int nesting)
        {
            StringBuilder sb = new StringBuilder(this.LineStart(nesting));
            string[] mods = this.RenderVisibilityModifiers(oc.VisibilityModifiers);
            foreach (string s in mods) { sb.Append(s); }
            // Converters take scope, operation and operator modifiers; the operator symbol comes
            // last, so that public static explicit reads "+$>".
            sb.Append(this.RenderMemberScopeModifier(oc.MemberScopeModifier));
            sb.Append(this.RenderOperationModifier(oc.OperationModifier));
            sb.Append(this.RenderOperatorModifier(oc.OperatorModifier));
            // After the modifiers, "o" and the target type are followed by the parameters, as in
            // "+$>o int(Money m);".
            sb.AppendFormat("o {0}(", oc.Type);
            sb.Append(this.RenderParameters(oc.Parameters));
            sb.Append(");\r\n");
            return sb.ToString();
        }
        /// <summary>
        /// Renders an operator overload.
        /// </summary>
        /// <param name="oo">The operator overload to render.</param>
        /// <param name="nesting">The nesting level of the operator overload.</param>
        /// <returns>String</returns>
        protected override string RenderOperatorOverload(OperatorOverload oo, int nesting)
        {
            StringBuilder sb = new StringBuilder(this.LineStart(nesting));
            string[] mods = this.RenderVisibilityModifiers(oo.VisibilityModifiers);
            foreach (string s in mods) { sb.Append(s); }
            sb.Append(this.RenderMemberScopeModifier(oo.MemberScopeModifier));
            sb.Append(this.RenderOperationModifier(oo.OperationModifier));
            // Overloads write "o", the result type and then the operator, as in "+$o Vector
            // +(Vector a, Vector b);", and they have no operator modifier.
            sb.AppendFormat("o {0} {1}(", oo.Type, oo.Operator);
            sb.Append(this.RenderParameters(oo.Parameters));
            sb.Append(");\r\n");
            return sb.ToString();
        }
        /// <summary>
        /// Renders a property.
        /// </summary>
        /// <param name="prp">The propert to render.</param>
        /// <param name="nesting">The nesting level of the property.</param>
        /// <returns>String</returns>
        protected override string RenderProperty(Property prp, int nesting)
        {
            StringBuilder sb = new StringBuilder(this.LineStart(nesting));
            string[] mods = this.RenderVisibilityModifiers(prp.VisibilityModifiers);
            foreach (string s in mods) { sb.Append(s); }
            mods = this.RenderInheritanceModifiers(prp.InheritanceModifiers);
            foreach (string s in mods) { sb.Append(s); }
            sb.Append(this.RenderMemberScopeModifier(prp.MemberScopeModifier));
            sb.Append(this.RenderOperationModifier(prp.OperationModifier));
            // The property type, "[]" when it is an array, and the name, for example "+string[]
            // Names".
            sb.AppendFormat("{0}{1} {2}", prp.Type, prp.Array ? "[]" : string.Empty, prp.Name);
            // Same accessor rule as the indexer: the block appears only when get or set is
            // missing, as in " {g}" for a read-only property.
            if (!prp.Get || !prp.Set)
            {
                sb.Append(" {");
                if (prp.Get) { sb.Append("g"); }
                if (prp.Set) { sb.Append("s"); }
                sb.Append("}");
            }
            // A backing field, when set, is named in brackets after the accessors, as in "+int
            // Count {g} [count];".
            if (prp.PrivateField != null) { sb.AppendFormat(" [{0}]", prp.PrivateField.Name); }
            sb.Append(";\r\n");
            return sb.ToString();
        }
        #endregion
        #region Modifier Data Rendering
        /// <summary>
        /// Renders a single parameter.
        /// </summary>
        /// <param name="p">The parameter to render.</param>
        /// <returns>String</returns>
        protected override string RenderParameter(Parameter p)
        {
            StringBuilder sb = new StringBuilder();
            // "params" is written only when Params is set; the "[]" comes separately from Array,
            // so a params array needs both flags to read "params int[] values".
            if (p.Params) { sb.Append("params "); }
            // Out and ref are spelled out in full here, without going through
            // RenderParameterModifier, and they exclude each other because both checks test the
            // same single enum value.
            if (p.ParameterModifier == ParameterModifier.Out) { sb.Append("out "); }
            if (p.ParameterModifier == ParameterModifier.Ref) { sb.Append("ref "); }
            sb.Append(p.Type);
            if (p.Array) { sb.Append("[]"); }
            sb.Append(" ");
            sb.Append(p.Name);
            return sb.ToString();
        }
        /// <summary>
        /// Renders a set of member scope modifiers.
        /// </summary>
        /// <param name="smod">The scope modifiers to render.</param>
        /// <returns>String</returns>
        public override string RenderMemberScopeModifier(MemberScopeModifier smod)
        {
            // Only Static has a symbol; every other scope renders as an empty string, so
            // non-static members carry no scope mark.
            switch (smod)
            {
                case MemberScopeModifier.Static: return "$";
                default: return string.Empty;
            }
        }
        /// <summary>
        /// Renders a set of operation modifiers.
        /// </summary>
        /// <param name="omod">The operation modifiers to render.</param>
        /// <returns>String</returns>
        public override string RenderOperationModifier(OperationModifier omod)
        {
            // Both branches return an empty string, so operation modifiers add no text wherever
            // they are rendered.
            switch (omod)
            {
                case OperationModifier.Extern: return "";
                default: return string.Empty;
            }
        }
        /// <summary>
        /// Renders a set of field modifiers.
        /// </summary>
        /// <param name="fmod">The field modifiers to render.</param>
        /// <returns>String</returns>
        public override string RenderFieldModifier(FieldModifier fmod)
        {
            // Const renders as "|" and ReadOnly as "~"; Volatile and every other value render as
            // empty strings.
            switch (fmod)
            {
                case FieldModifier.Const: return "|";
                case FieldModifier.ReadOnly: return "~";
                case FieldModifier.Volatile: return "";
                default: return string.Empty;
            }
        }
        /// <summary>
        /// Renders a set of operator modifiers.
        /// </summary>
        /// <param name="omod">The operator modifiers to render.</param>
        /// <returns>String</returns>
        public override string RenderOperatorModifier(OperatorModifier omod)
        {
            // Explicit and implicit converters are told apart only by ">" and "<"; any other value
            // adds nothing.
            switch (omod)
            {
                case OperatorModifier.Explicit: return ">";
                case OperatorModifier.Implicit: return "<";
                default: return string.Empty;
            }
        }
        /// <summary>
        /// Renders a set of parameter modifiers.
        /// </summary>
        /// <param name="pmod">The parameter modifiers to render.</param>
        /// <returns>String</returns>
        public override string RenderParameterModifier(ParameterModifier pmod)
        {
            // Every parameter modifier renders as an empty string here; the "out " and "ref " text
            // comes from RenderParameter.
            switch (pmod)
            {
                case ParameterModifier.Out: return "";
                case ParameterModifier.Ref: return "";
                default: return string.Empty;
            }
        }
        /// <summary>
        /// Renders a set of visibility modifiers.
        /// </summary>
        /// <param name="vmods">The visibility modifiers to render.</param>
        /// <returns>String</returns>
        public override string[] RenderVisibilityModifiers(VisibilityModifiers vmods)
        {
            // Symbols are collected in one space-separated string and split at the end, so several
            // flags give several entries: Protected and Internal give ["#", "*"].
            string cstr = string.Empty;
            // When the evaluator reports None, an empty array is returned, and callers then write
            // no visibility symbol.
            if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.None)) { return new string[] { }; }
            // The order is private, protected, internal, public, and each symbol is preceded by a
            // space only if cstr already holds something.
            if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Private)) { if (cstr.Length > 0) { cstr += " "; } cstr += "-"; }
            if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Protected)) { if (cstr.Length > 0) { cstr += " "; } cstr += "#"; }
            if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Internal)) { if (cstr.Length > 0) { cstr += " "; } cstr += "*"; }
            if (FlagModifierEvaluator.Is(vmods, VisibilityModifiers.Public)) { if (cstr.Length > 0) { cstr += " "; } cstr += "+"; }
            // When no flag matched, splitting the empty string gives one empty entry; the type
            // renderers skip it, and the member renderers append it with no effect.
            return cstr.Split(' ');
        }
        /// <summary>
        /// Renders a set of inheritance modifiers.
        /// </summary>
        /// <param name="imods">The inheritance modifiers to render.</param>
        /// <returns>String</returns>
        public override string[] RenderInheritanceModifiers(InheritanceModifiers imods)
        {
            string cstr = string.Empty;
            // Abstract is tested first, so it assigns rather than appends and needs no separator
            // check.
            if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Abstract)) { cstr = "@"; }
            if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.New)) { if (cstr.Length > 0) { cstr += " "; } cstr += "!"; }
            if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Override)) { if (cstr.Length > 0) { cstr += " "; } cstr += "&"; }
            if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Sealed)) { if (cstr.Length > 0) { cstr += " "; } cstr += "^"; }
            // The symbols appear in the order abstract "@", new "!", override "&", sealed "^" and
            // virtual "%"; override together with sealed gives ["&", "^"], written as "&^".
            if (FlagModifierEvaluator.Is(imods, InheritanceModifiers.Virtual)) { if (cstr.Length > 0) { cstr += " "; } cstr += "%"; }
            // As with visibility, no matching flag leaves one empty entry, which callers either
            // skip or append as nothing.
            return cstr.Split(' ');
        }

        /// <summary>
        /// Maps a primitive type to its C#-style keyword; RenderEnumerator uses it for an enum's
        /// base type, and any value not listed falls back to "string", while Date becomes
        /// "DateTime".
        /// </summary>
        public override string RenderPrimative(PrimativeType pt)
        {
            switch (pt)
            {
                case PrimativeType.Bool: return "bool";
                case PrimativeType.Byte: return "byte";
                case PrimativeType.Char: return "char";
                case PrimativeType.Decimal: return "decimal";
                case PrimativeType.Int: return "int";
                case PrimativeType.Long: return "long";
                case PrimativeType.SByte: return "sbyte";
                case PrimativeType.Short: return "short";
                case PrimativeType.String: return "string";
                case PrimativeType.UInt: return "uint";
                case PrimativeType.ULong: return "ulong";
                case PrimativeType.UShort: return "ushort";
                case PrimativeType.Void: return "void";
                case PrimativeType.Null: return "null";
                case PrimativeType.Object: return "object";
                case PrimativeType.Double: return "double";
                case PrimativeType.Date: return "DateTime";
                default: return "string";
            }
        }
        #endregion
        #endregion
    }
}
