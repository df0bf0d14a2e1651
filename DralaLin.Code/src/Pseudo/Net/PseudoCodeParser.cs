using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;

using DralaLin.Code.Generation;

namespace DralaLin.Code.Pseudo.Net
{
	/// <summary>
	/// Builds a code model from Pseudo.Net text, the language that PseudoCodeRenderer writes.
	/// Each mistake is kept in ParserErrors and reported through Progress as
	/// "--(line,column) message", line and column counted from 1.
	/// </summary>
	/// <remarks>
	/// Types: "u X;", "ns X;", "c|i|s|si Name : Bases { }", "e|ev|ef Name : byte { A = 1 }",
	/// "d Type Name(params);", "col Type Name;". Members: "(params) : base(names);", "destruct;",
	/// "v Type Name;", "o Type(params);", "o Type op(params);", "Type this[params] {gs} [field];",
	/// "Type Name(params);", "Type Name {gs} [field];" (a field with | or ~); the "{gs} [field]"
	/// may also stand in a "//" comment after the ";". Modifier symbols come first.
	/// </remarks>
	public class PseudoCodeParser : ICodeBuilder
	{
		#region Tokens
		/// <summary>
		/// A word (name, keyword or number), a single symbol character, or the end of the text.
		/// </summary>
		private class Token
		{
			public string Text;
			public bool Word, End;
			public int Line, Column;

			public Token(string text, bool word, int line, int column)
			{
				Text = text;
				Word = word;
				Line = line;
				Column = column;
			}
		}

		/// <summary>
		/// A syntax mistake; it abandons the statement being read.
		/// </summary>
		private class ParseException : Exception
		{
			public int Line;
			public int Column;

			public ParseException(int line, int column, string message) : base(message)
			{
				Line = line;
				Column = column;
			}
		}
		#endregion

		private const string VisibilityMods = "+#*-";
		private const string InheritanceMods = "!@^%&";

		private string pcode;
		private ArrayList errors = new ArrayList();
		private List<Token> tokens;
		private int pos;
		private Hashtable comments;
		private int lines;
		private List<Token> modtokens = new List<Token>();
		private List<Class> classes = new List<Class>();
		private List<StringCollection> classbases = new List<StringCollection>();
		private StringCollection interfacenames = new StringCollection();

		/// <summary>
		/// An event that fires on progress messages; mistakes start with "--".
		/// </summary>
		public event ProgressHandler Progress;

		/// <summary>
		/// Creates a parser for the given Pseudo.Net text.
		/// </summary>
		/// <param name="pcode">The Pseudo.Net text.</param>
		public PseudoCodeParser(string pcode)
		{
			this.pcode = pcode == null ? string.Empty : pcode;
		}

		/// <summary>
		/// The mistakes found by the last Build, as ParserError objects.
		/// </summary>
		public ICollection ParserErrors
		{
			get { return errors; }
		}

		#region Build
		/// <summary>
		/// Reads the text and returns its model; the parts with mistakes are left out.
		/// </summary>
		/// <returns>The package.</returns>
		public Package Build()
		{
			errors.Clear();
			classes.Clear();
			classbases.Clear();
			interfacenames.Clear();
			comments = new Hashtable();
			tokens = Tokenize(pcode, 1, 1);
			pos = 0;
			lines = tokens[tokens.Count - 1].Line;

			Package pkg = new Package("Pseudo.Net Generated");
			Namespace ns = null;
			StringCollection pending = new StringCollection();
			while (!Peek().End)
			{
				int start = pos;
				try
				{
					if (Is("u"))
					{
						Next();
						pending.Add(Name("a namespace name"));
						Expect(";");
					}
					else if (Is("ns"))
					{
						Next();
						ns = AddNamespace(pkg, Name("a namespace name"), pending);
						Expect(";");
					}
					else
					{
						if (ns == null) ns = AddNamespace(pkg, null, pending);
						ParseType(ns);
					}
				}
				catch (ParseException pe)
				{
					AddError(pe.Line, pe.Column, pe.Message);
					Skip(pe.Line, false, start);
				}
			}
			// Imports after the last namespace belong to it.
			if (pending.Count > 0)
			{
				if (ns == null) ns = AddNamespace(pkg, null, pending);
				foreach (string s in pending) ns.Imports.Add(s);
			}
			ResolveBases();
			Fire(0, errors.Count == 0 ? "Parse complete." : "Parse completed with " + errors.Count + " error(s).");
			return pkg;
		}

		/// <summary>
		/// Adds a namespace that takes the imports read so far instead of the default System.
		/// </summary>
		private Namespace AddNamespace(Package pkg, string name, StringCollection imports)
		{
			Namespace ns = new Namespace(name);
			ns.Imports.Clear();
			foreach (string s in imports) ns.Imports.Add(s);
			imports.Clear();
			ns.Container = pkg;
			pkg.Namespaces.Add(ns);
			return ns;
		}

		/// <summary>
		/// Splits each class's base list into its parent and its interfaces, once every interface
		/// of the text is known: the first name is the parent unless it is an interface declared
		/// here or named like one (I followed by a capital).
		/// </summary>
		private void ResolveBases()
		{
			for (int n = 0; n < classes.Count; n++)
			{
				Class c = classes[n];
				StringCollection bases = classbases[n];
				for (int i = 0; i < bases.Count; i++)
				{
					string b = bases[i];
					string last = b.Substring(b.LastIndexOf('.') + 1);
					bool isinterface = interfacenames.Contains(b) || interfacenames.Contains(last) || (last.Length > 1 && last[0] == 'I' && char.IsUpper(last[1]));
					if (i == 0 && !isinterface) c.Parent = b;
					else c.Interfaces.Add(b);
				}
			}
		}
		#endregion

		#region Types
		/// <summary>
		/// Reads one type declaration into the namespace.
		/// </summary>
		private void ParseType(Namespace ns)
		{
			Token at = Peek();
			ModifierContainer m = Modifiers();
			Token kind = Peek();
			switch (kind.Word ? kind.Text : string.Empty)
			{
				case "c":
				case "i":
				case "s":
				case "si":
					ParseContainer(ns, m, at);
					break;
				case "e":
				case "ev":
				case "ef":
					ParseEnum(ns, m, at);
					break;
				case "d":
					ParseDelegate(ns, m, at);
					break;
				case "col":
					CheckModifiers(VisibilityMods + InheritanceMods, "a collection");
					Next();
					TypedCollection col = new TypedCollection(Name("the element type"));
					if (Peek().Word) col.Name = Name("the collection name");
					col.VisibilityModifiers = m.vmods;
					col.InheritanceModifiers = m.imods;
					Expect(";");
					Fire(kind.Line, "Parsed collection " + col.Name);
					ns.Collections.Add(col);
					break;
				default:
					throw Error(kind, "A type (c, i, s, si, e, ev, ef, d or col), \"u\" or \"ns\" expected");
			}
		}

		/// <summary>
		/// Reads a class, interface or struct with its members.
		/// </summary>
		private void ParseContainer(Namespace ns, ModifierContainer m, Token at)
		{
			CheckModifiers(VisibilityMods + InheritanceMods, "a type");
			string kind = Next().Text;
			string name = Name("a type name");
			StringCollection bases = new StringCollection();
			if (Accept(":"))
			{
				do { bases.Add(Name("a base type name")); } while (Accept(","));
			}
			Expect("{");

			MemberContainer mc;
			if (kind == "c")
			{
				Class c = new Class(name);
				classes.Add(c);
				classbases.Add(bases);
				ns.Classes.Add(c);
				mc = c;
			}
			else if (kind == "i")
			{
				Interface ntf = new Interface(name);
				foreach (string b in bases) ntf.Interfaces.Add(b);
				interfacenames.Add(name);
				ns.Interfaces.Add(ntf);
				mc = ntf;
			}
			else
			{
				Struct str = new Struct(name);
				str.IsImmutable = kind == "si";
				foreach (string b in bases) str.Interfaces.Add(b);
				ns.Structs.Add(str);
				mc = str;
			}
			mc.VisibilityModifiers = m.vmods;
			SetInheritance(mc, m.imods, at);
			Fire(at.Line, "Parsed " + (kind == "c" ? "class " : kind == "i" ? "interface " : "struct ") + name);

			while (!Accept("}"))
			{
				if (Peek().End) throw Error(Peek(), "\"}\" expected to close " + name);
				int start = pos;
				try { ParseMember(mc); }
				catch (ParseException pe)
				{
					AddError(pe.Line, pe.Column, pe.Message);
					Skip(pe.Line, true, start);
				}
			}
			Accept(";");
		}

		/// <summary>
		/// Reads an enum: e (normal), ev (valued) or ef (flagged), an optional base and its values.
		/// </summary>
		private void ParseEnum(Namespace ns, ModifierContainer m, Token at)
		{
			CheckModifiers(VisibilityMods + InheritanceMods, "an enum");
			string kind = Next().Text;
			Enumerator en = new Enumerator(Name("an enum name"));
			en.VisibilityModifiers = m.vmods;
			SetInheritance(en, m.imods, at);
			en.EnumeratorType = kind == "ev" ? EnumeratorType.Valued : kind == "ef" ? EnumeratorType.Flagged : EnumeratorType.Normal;
			if (Accept(":"))
			{
				Token pt = Peek();
				string prim = Name("an integral type");
				bool found = false;
				foreach (PrimativeType p in Enum.GetValues(typeof(PrimativeType)))
				{
					if (PrimitiveName(p) == prim) { en.Parent = p; found = true; }
				}
				if (!found) AddError(pt.Line, pt.Column, "Unknown enum base type \"" + prim + "\"");
			}
			Expect("{");
			bool valued = false;
			while (!Is("}"))
			{
				EnumeratorValue ev = new EnumeratorValue(Name("an enum value name"));
				if (Accept("="))
				{
					ev.Value = Number();
					valued = true;
				}
				en.Values.Add(ev);
				if (!Accept(",")) break;
			}
			Expect("}");
			Accept(";");
			// Valued and flagged enums written without values get them counted out.
			if (!valued && en.EnumeratorType != EnumeratorType.Normal) en.GenerateValues();
			Fire(at.Line, "Parsed enum " + en.Name);
			ns.Enumerators.Add(en);
		}

		/// <summary>
		/// Reads a delegate.
		/// </summary>
		private void ParseDelegate(Namespace ns, ModifierContainer m, Token at)
		{
			CheckModifiers(VisibilityMods + InheritanceMods, "a delegate");
			Next();
			bool array;
			string type = TypeName(out array);
			Delegate del = new Delegate(Name("a delegate name"), type, array);
			Expect("(");
			del.Parameters = ParameterList(")");
			Expect(";");
			del.VisibilityModifiers = m.vmods;
			SetInheritance(del, m.imods, at);
			Fire(at.Line, "Parsed delegate " + del.Name);
			ns.Delegates.Add(del);
		}

		/// <summary>
		/// Sets a type's inheritance modifiers; a combination the type refuses is a mistake.
		/// </summary>
		private void SetInheritance(AbstractType t, InheritanceModifiers imods, Token at)
		{
			try { t.InheritanceModifiers = imods; }
			catch (ArgumentException ex) { AddError(at.Line, at.Column, ex.Message); }
		}

		/// <summary>
		/// The Pseudo.Net name of a primitive type, as PseudoCodeRenderer writes it.
		/// </summary>
		private static string PrimitiveName(PrimativeType p)
		{
			if (p == PrimativeType.Date) return "DateTime";
			return p.ToString().ToLower(CultureInfo.InvariantCulture);
		}
		#endregion

		#region Members
		/// <summary>
		/// Reads one member into the type.
		/// </summary>
		private void ParseMember(MemberContainer mc)
		{
			Token at = Peek();
			ModifierContainer m = Modifiers();
			Token t = Peek();
			if (t.Text == "(")
			{
				ParseConstructor(mc, m, at);
				return;
			}
			if (!t.Word) throw Error(t, "A member expected");
			if (" c i s si e ev ef ".IndexOf(" " + t.Text + " ") >= 0 && Peek(1).Word && (Peek(2).Text == "{" || Peek(2).Text == ":")) throw Error(t, "A type cannot be declared inside another");
			if (t.Text == "destruct")
			{
				CheckModifiers(string.Empty, "a destructor");
				Next();
				Expect(";");
				if (mc is Class) ((Class)mc).IncludeDestructor = true;
				else AddError(t.Line, t.Column, "Only a class can have a destructor");
				return;
			}
			if (t.Text == "v" && Peek(1).Word && Peek(2).Word)
			{
				CheckModifiers(VisibilityMods + InheritanceMods + "$", "an event");
				Next();
				Event vnt = new Event(null, Name("a type name"));
				vnt.Name = Name("an event name");
				Expect(";");
				vnt.VisibilityModifiers = m.vmods;
				vnt.InheritanceModifiers = m.imods;
				vnt.MemberScopeModifier = m.mmod;
				mc.Events.Add(vnt);
				return;
			}
			if (t.Text == "o" && Peek(1).Word && Peek(2).Text != ";" && Peek(2).Text != "{" && Peek(2).Text != "[")
			{
				ParseOperator(mc, m);
				return;
			}

			bool array;
			string type = TypeName(out array);
			if (Is("this"))
			{
				CheckModifiers(VisibilityMods + InheritanceMods, "an indexer");
				Next();
				Expect("[");
				Indexer ndr = new Indexer(type, ParameterList("]"));
				ndr.Array = array;
				ndr.VisibilityModifiers = m.vmods;
				ndr.InheritanceModifiers = m.imods;
				bool g = true, s = true;
				string field = null;
				Accessors(ref g, ref s, ref field, true);
				ndr.Get = g;
				ndr.Set = s;
				if (field != null) ndr.PrivateField = AddField(mc, field, type, array, MemberScopeModifier.None);
				mc.Indexers.Add(ndr);
				return;
			}
			string name = Name("a member name");
			if (Accept("("))
			{
				CheckModifiers(VisibilityMods + InheritanceMods + "$", "a method");
				Method mth = new Method(name, type, ParameterList(")"));
				Expect(";");
				mth.Array = array;
				mth.VisibilityModifiers = m.vmods;
				mth.InheritanceModifiers = m.imods;
				mth.MemberScopeModifier = m.mmod;
				mc.Methods.Add(mth);
			}
			else if (m.fmod != FieldModifier.None)
			{
				CheckModifiers(VisibilityMods + "!$|~", "a field");
				Expect(";");
				Field fld = new Field(name, type, array);
				fld.VisibilityModifiers = m.vmods;
				// The field refuses other inheritance modifiers; they are reported above.
				fld.InheritanceModifiers = FlagModifierEvaluator.Is(m.imods, InheritanceModifiers.New) ? InheritanceModifiers.New : InheritanceModifiers.None;
				fld.MemberScopeModifier = m.mmod;
				fld.FieldModifier = m.fmod;
				if (!AddField(mc, fld)) AddError(t.Line, t.Column, "An interface cannot have fields");
			}
			else
			{
				CheckModifiers(VisibilityMods + InheritanceMods + "$", "a property");
				Property prp = new Property(name, type);
				prp.Array = array;
				prp.VisibilityModifiers = m.vmods;
				prp.InheritanceModifiers = m.imods;
				prp.MemberScopeModifier = m.mmod;
				bool g = true, s = true;
				string field = null;
				Accessors(ref g, ref s, ref field, true);
				prp.Get = g;
				prp.Set = s;
				if (field != null) prp.PrivateField = AddField(mc, field, type, array, m.mmod);
				mc.Properties.Add(prp);
			}
		}

		/// <summary>
		/// Reads a constructor with its optional chained base or this call.
		/// </summary>
		private void ParseConstructor(MemberContainer mc, ModifierContainer m, Token at)
		{
			CheckModifiers(VisibilityMods + "$", "a constructor");
			Next();
			Constructor ctor = new Constructor(m.mmod, ParameterList(")"));
			ctor.VisibilityModifiers = m.vmods;
			if (Accept(":"))
			{
				Token bt = Peek();
				if (Is("base")) ctor.Base = new ConstructorBase(ConstructorBaseType.Base);
				else if (Is("this")) ctor.Base = new ConstructorBase(ConstructorBaseType.This);
				else throw Error(bt, "\"base\" or \"this\" expected");
				Next();
				Expect("(");
				if (!Accept(")"))
				{
					do
					{
						// The chained call names the constructor's parameters; each keeps its type.
						string pname = Name("a parameter name");
						string ptype = "object";
						foreach (Parameter p in ctor.Parameters) { if (p.Name == pname) ptype = p.Type; }
						ctor.Base.Parameters.Add(new Parameter(pname, ptype));
					} while (Accept(","));
					Expect(")");
				}
			}
			Expect(";");
			if (mc is Class) ((Class)mc).Constructors.Add(ctor);
			else if (mc is Struct) ((Struct)mc).Constructors.Add(ctor);
			else AddError(at.Line, at.Column, "An interface cannot have constructors");
		}

		/// <summary>
		/// Reads an operator converter "o Type(params);" or overload "o Type op(params);".
		/// </summary>
		private void ParseOperator(MemberContainer mc, ModifierContainer m)
		{
			Token at = Next();
			string type = Name("a type name");
			string op = string.Empty;
			Token last = null;
			// The operator is a word (true, false) or symbols written together, such as "==".
			if (Peek().Word) op = Next().Text;
			else while (!Peek().End && !Peek().Word && "(;{}".IndexOf(Peek().Text) < 0 && (last == null || Peek().Column == last.Column + 1 && Peek().Line == last.Line))
			{
				last = Next();
				op += last.Text;
			}
			Expect("(");
			Parameters ps = ParameterList(")");
			Expect(";");
			if (op.Length == 0)
			{
				CheckModifiers(VisibilityMods + "$<>", "an operator converter");
				OperatorConverter oc = new OperatorConverter(type, ps);
				oc.VisibilityModifiers = m.vmods;
				oc.MemberScopeModifier = m.mmod;
				oc.OperatorModifier = m.opmod;
				if (mc is Class) ((Class)mc).OperatorConverters.Add(oc);
				else if (mc is Struct) ((Struct)mc).OperatorConverters.Add(oc);
				else AddError(at.Line, at.Column, "An interface cannot have operators");
			}
			else
			{
				CheckModifiers(VisibilityMods + "$", "an operator overload");
				OperatorOverload oo = new OperatorOverload(op, type, ps);
				oo.VisibilityModifiers = m.vmods;
				oo.MemberScopeModifier = m.mmod;
				if (mc is Struct) ((Struct)mc).OperatorOverloads.Add(oo);
				else AddError(at.Line, at.Column, "Only a struct can have operator overloads");
			}
		}

		/// <summary>
		/// Reads the end of a property or indexer: "{gs}" accessors, "[field]" and ";", or the
		/// same accessors and field in a "//" comment after the ";".
		/// </summary>
		private void Accessors(ref bool g, ref bool s, ref string field, bool readcomment)
		{
			if (Accept("{"))
			{
				g = false;
				s = false;
				while (Peek().Word)
				{
					Token a = Next();
					foreach (char c in a.Text)
					{
						if (c == 'g') g = true;
						else if (c == 's') s = true;
						else throw Error(a, "Accessors are written g and s, as in {gs}");
					}
				}
				Expect("}");
			}
			if (Accept("["))
			{
				field = Name("a private field name");
				Expect("]");
			}
			Token semi = Peek();
			Expect(";");
			Token cmt = (Token)comments[semi.Line];
			if (!readcomment || cmt == null || !(cmt.Text.TrimStart().StartsWith("{") || cmt.Text.TrimStart().StartsWith("["))) return;
			// The comment is read as the rest of the statement: "//{gs} [privatename]".
			List<Token> saved = tokens;
			int savedpos = pos;
			tokens = Tokenize(cmt.Text, cmt.Line, cmt.Column);
			tokens.Insert(tokens.Count - 1, new Token(";", false, cmt.Line, cmt.Column + cmt.Text.Length));
			pos = 0;
			try { Accessors(ref g, ref s, ref field, false); }
			finally { tokens = saved; pos = savedpos; }
		}

		/// <summary>
		/// Makes the private field that backs a property or indexer and adds it to the type.
		/// </summary>
		private Field AddField(MemberContainer mc, string name, string type, bool array, MemberScopeModifier mmod)
		{
			Field f = new Field(name, type, array);
			f.VisibilityModifiers = VisibilityModifiers.Private;
			f.MemberScopeModifier = mmod;
			AddField(mc, f);
			return f;
		}

		/// <summary>
		/// Adds a field to a class or struct unless one of that name is there; false for an interface.
		/// </summary>
		private bool AddField(MemberContainer mc, Field f)
		{
			Fields fields = mc is Class ? ((Class)mc).Fields : mc is Struct ? ((Struct)mc).Fields : null;
			if (fields == null) return false;
			f.Container = mc;
			foreach (Field x in fields) { if (x.Name == f.Name) return true; }
			fields.Add(f);
			return true;
		}

		/// <summary>
		/// Reads parameters "[params] [ref|out] Type[] name, ..." up to and including the closing
		/// symbol.
		/// </summary>
		private Parameters ParameterList(string close)
		{
			Parameters ps = new Parameters();
			if (Accept(close)) return ps;
			do
			{
				Token at = Peek();
				bool prms = false;
				ParameterModifier pmod = ParameterModifier.Value;
				while (true)
				{
					if (Is("params")) prms = true;
					else if (Is("ref")) pmod = ParameterModifier.Ref;
					else if (Is("out")) pmod = ParameterModifier.Out;
					else break;
					Next();
				}
				bool array;
				string type = TypeName(out array);
				Parameter p = new Parameter(Name("a parameter name"), type, array, prms);
				p.ParameterModifier = pmod;
				if (prms && !array) AddError(at.Line, at.Column, "A params parameter must be an array");
				ps.Add(p);
			} while (Accept(","));
			Expect(close);
			return ps;
		}
		#endregion

		#region Pieces
		/// <summary>
		/// Reads the modifier symbols in front of a declaration.
		/// </summary>
		private ModifierContainer Modifiers()
		{
			ModifierContainer m = new ModifierContainer();
			modtokens.Clear();
			while (!Peek().Word && !Peek().End && "+#*-!@^%&$|~<>".IndexOf(Peek().Text) >= 0)
			{
				Token t = Next();
				modtokens.Add(t);
				switch (t.Text[0])
				{
					case '+': m.vmods |= VisibilityModifiers.Public; break;
					case '#': m.vmods |= VisibilityModifiers.Protected; break;
					case '*': m.vmods |= VisibilityModifiers.Internal; break;
					case '-': m.vmods |= VisibilityModifiers.Private; break;
					case '!': m.imods = Inherit(m.imods, InheritanceModifiers.New); break;
					case '@': m.imods = Inherit(m.imods, InheritanceModifiers.Abstract); break;
					case '^': m.imods = Inherit(m.imods, InheritanceModifiers.Sealed); break;
					case '%': m.imods = Inherit(m.imods, InheritanceModifiers.Virtual); break;
					case '&': m.imods = Inherit(m.imods, InheritanceModifiers.Override); break;
					case '$': m.mmod = MemberScopeModifier.Static; break;
					case '|': m.fmod = FieldModifier.Const; break;
					case '~': m.fmod = FieldModifier.ReadOnly; break;
					case '>': m.opmod = OperatorModifier.Explicit; break;
					case '<': m.opmod = OperatorModifier.Implicit; break;
				}
			}
			return m;
		}

		private static InheritanceModifiers Inherit(InheritanceModifiers imods, InheritanceModifiers flag)
		{
			return imods == InheritanceModifiers.None ? flag : imods | flag;
		}

		/// <summary>
		/// Reports each modifier just read that the declaration cannot take.
		/// </summary>
		private void CheckModifiers(string allowed, string what)
		{
			foreach (Token t in modtokens)
			{
				if (allowed.IndexOf(t.Text) < 0) AddError(t.Line, t.Column, "The modifier \"" + t.Text + "\" cannot be used on " + what);
			}
		}

		/// <summary>
		/// Reads a type name and its "[]" array marker.
		/// </summary>
		private string TypeName(out bool array)
		{
			string type = Name("a type name");
			array = Is("[") && Peek(1).Text == "]";
			if (array) pos += 2;
			return type;
		}

		/// <summary>
		/// Reads a name (letters, digits, "_" and ".", not starting with a digit).
		/// </summary>
		private string Name(string what)
		{
			Token t = Peek();
			if (!t.Word || char.IsDigit(t.Text[0])) throw Expected(what);
			return Next().Text;
		}

		/// <summary>
		/// Reads a whole number, decimal or 0x hexadecimal, with an optional minus sign.
		/// </summary>
		private long Number()
		{
			bool negative = Accept("-");
			Token t = Peek();
			long value = 0;
			bool ok = t.Word && (t.Text.StartsWith("0x")
				? long.TryParse(t.Text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value)
				: long.TryParse(t.Text, NumberStyles.None, CultureInfo.InvariantCulture, out value));
			if (!ok) throw Expected("a number");
			Next();
			return negative ? -value : value;
		}

		private Token Peek()
		{
			return tokens[pos];
		}

		private Token Peek(int ahead)
		{
			return tokens[Math.Min(pos + ahead, tokens.Count - 1)];
		}

		private Token Next()
		{
			Token t = tokens[pos];
			if (!t.End) pos++;
			return t;
		}

		private bool Is(string text)
		{
			return !Peek().End && Peek().Text == text;
		}

		private bool Accept(string text)
		{
			if (!Is(text)) return false;
			pos++;
			return true;
		}

		private void Expect(string text)
		{
			if (!Accept(text)) throw Expected("\"" + text + "\"");
		}

		/// <summary>
		/// A "... expected" mistake, placed right after the previous token when the next one
		/// is on a later line (a missing ";" belongs to the line that lacks it).
		/// </summary>
		private ParseException Expected(string what)
		{
			Token t = Peek();
			string found = t.End ? "the end of the text" : "\"" + t.Text + "\"";
			if (pos > 0 && tokens[pos - 1].Line < t.Line)
			{
				Token p = tokens[pos - 1];
				return new ParseException(p.Line, p.Column + p.Text.Length, char.ToUpper(what[0]) + what.Substring(1) + " expected");
			}
			return new ParseException(t.Line, t.Column, char.ToUpper(what[0]) + what.Substring(1) + " expected, found " + found);
		}

		private ParseException Error(Token t, string message)
		{
			return new ParseException(t.Line, t.Column, message);
		}

		/// <summary>
		/// Skips the rest of a statement after a mistake: up to its ";" or its closing brace,
		/// or to the next line when the mistake ends a line. A member stops before the "}" that
		/// closes its type.
		/// </summary>
		private void Skip(int line, bool member, int start)
		{
			int depth = 0;
			while (!Peek().End)
			{
				Token t = Peek();
				if (depth == 0 && t.Line > line && pos > start) return;
				if (member && depth == 0 && t.Text == "}") return;
				Next();
				if (t.Text == "{") depth++;
				else if (t.Text == "}" && --depth <= 0) return;
				else if (t.Text == ";" && depth == 0) return;
			}
		}
		#endregion

		#region Text and reports
		/// <summary>
		/// Splits text into tokens, keeping each "//" comment by its line.
		/// </summary>
		private List<Token> Tokenize(string text, int line, int column)
		{
			List<Token> list = new List<Token>();
			int i = 0;
			while (i < text.Length)
			{
				char ch = text[i];
				if (ch == '\n')
				{
					line++;
					column = 1;
					i++;
					continue;
				}
				if (char.IsWhiteSpace(ch))
				{
					i++;
					column++;
					continue;
				}
				if (ch == '/' && i + 1 < text.Length && text[i + 1] == '/')
				{
					int end = text.IndexOf('\n', i);
					if (end < 0) end = text.Length;
					comments[line] = new Token(text.Substring(i + 2, end - i - 2).TrimEnd('\r'), false, line, column + 2);
					column += end - i;
					i = end;
					continue;
				}
				int start = i;
				bool word = IsWordChar(ch);
				if (word)
				{
					while (i < text.Length && IsWordChar(text[i])) i++;
					// Generic arguments written against the name belong to it: List<int>.
					if (i < text.Length && text[i] == '<') i = GenericEnd(text, i);
				}
				else i++;
				list.Add(new Token(text.Substring(start, i - start), word, line, column));
				column += i - start;
			}
			Token last = new Token(string.Empty, false, line, column);
			last.End = true;
			list.Add(last);
			return list;
		}

		private static bool IsWordChar(char ch)
		{
			return char.IsLetterOrDigit(ch) || ch == '_' || ch == '.';
		}

		/// <summary>
		/// The index after the "&gt;" matching the "&lt;" at i, or i when there is none on the line.
		/// </summary>
		private static int GenericEnd(string text, int i)
		{
			int depth = 0;
			for (int j = i; j < text.Length && "\n(;{}".IndexOf(text[j]) < 0; j++)
			{
				if (text[j] == '<') depth++;
				else if (text[j] == '>' && --depth == 0) return j + 1;
			}
			return i;
		}

		/// <summary>
		/// Keeps a mistake and reports it as "--(line,column) message".
		/// </summary>
		private void AddError(int line, int column, string message)
		{
			ParserError pe = new ParserError(line, column, message);
			errors.Add(pe);
			Fire(line, "--" + pe.ToString());
		}

		private void Fire(int line, string message)
		{
			if (Progress != null) Progress(this, new ProgressArgs(lines, line, message));
		}
		#endregion
	}
}
