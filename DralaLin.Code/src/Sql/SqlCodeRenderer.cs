/*
 * Turns a parsed code model into T-SQL DDL: each enum becomes a lookup table filled by insert
 * statements, and each class or struct with properties becomes a table with an identity key,
 * foreign keys for properties of other types, and link tables for collection and array properties.
 * The four render entry points differ mainly in how the output is split into source packs. Each
 * one resets the shared collection map and fills it through FillCollections before rendering,
 * because IsCollection reads that map while properties are turned into columns. Classes and
 * structs are emitted in the order SortTypes returns; the member and modifier overrides return
 * empty text.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;
using System.Text;

using DralaLin.Code;
using DralaLin.Code.Generation;
using DralaLin.Data;

namespace DralaLin.Code.Sql
{
	/// <summary>
	/// Converts code to sql statements.
	/// </summary>
	public class SqlCodeRenderer : AbstractCodeRenderer
	{
		/// <summary>
		/// Names of enums rendered so far, added by RenderEnumerator and reset at each render entry
		/// point.
		/// </summary>
		private StringCollection tablenames;
		private StringCollection createlist;
		/// <summary>
		/// True only while RenderByPackage is calling RenderByNamespace, so that call keeps the
		/// maps built for the whole package instead of resetting them.
		/// </summary>
		private bool packagerender;

		#region Default properties.

		/// <summary>
		/// Source of the keyword and special-word lists that SafeName checks.
		/// </summary>
		private LanguageDescription lang = LanguageDescription.SQL;

		/// <summary>
		/// Determines whether or not fields will default to nullable or not.
		/// False means the field will be created as not null.
		/// </summary>
		[Category("Preference"), Description("Determines whether or not fields will default to nullable or not.")]
		public bool FieldsNullable
		{
			get { return defaultnullable; }
			set { defaultnullable = value; }
		}

		/// <summary>
		/// When true, ordinary and foreign key columns are emitted as "null", otherwise as "not
		/// null"; identity keys, enum columns and link-table columns are not null regardless.
		/// </summary>
		private bool defaultnullable = true;

		/// <summary>
		/// Determines the default size for varchar fields.
		/// </summary>
		[Category("Preference"), Description("Determines the default size for varchar fields.")]
		public int DefaultVarcharSize
		{
			get { return defaultvarcharsize; }
			set { defaultvarcharsize = value; }
		}

		/// <summary>
		/// Used only for string columns in GetSqlType, whatever DefaultStringType is set to.
		/// </summary>
		private int defaultvarcharsize = 30;

		/// <summary>
		/// Determines the default SQL data time to use for strings.
		/// Varchar is default.
		/// </summary>
		[Category("Preference"), Description("Determines the default SQL data time to use for strings.  Varchar is default.")]
		public SQLStringType DefaultStringType
		{
			get { return defaultstringtype; }
			set { defaultstringtype = value; }
		}

		/// <summary>
		/// Its lowercased enum name becomes the SQL type keyword that GetSqlType emits for strings.
		/// </summary>
		private SQLStringType defaultstringtype = SQLStringType.Varchar;

		#endregion

		#region Renderers

		// Renders a single source pack from a package.
		protected override SourcePack RenderByPackage(Package pkg)
		{
			// Reset once for the whole package, then filled from every namespace before any is
			// rendered, so a property can use a collection declared in another namespace.
			tablenames = new StringCollection();
			createlist = new StringCollection();
			collections = new Hashtable();

			SourcePacks packs = new SourcePacks();
			foreach (Namespace ns in pkg.Namespaces)
				FillCollections(ns);
			// The finally clears the flag even if a namespace render throws, so later direct
			// namespace renders start from empty maps again.
			packagerender = true;
			try
			{
				foreach (Namespace ns in pkg.Namespaces)
					packs.Add(RenderByNamespace(ns));
			}
			finally
			{
				packagerender = false;
			}

			SourcePack pack= new SourcePack(pkg.Name == null ? "Package" : pkg.Name);
			
			bool first=true;
			// Joins the namespace outputs with a blank line between them; the separator is
			// appended to each later child pack's own Code before copying, so those packs change
			// too.
			foreach (SourcePack p in packs)
			{
				if (!first)
					p.Code += "\r\n\r\n";
				pack.Code += p.Code;
				first=false;
			}
			pack.LanguageDescription = LanguageDescription.SQL;

			return pack;
		}

		// Renders a single source pack from a namespace.
		protected override SourcePack RenderByNamespace(Namespace ns)
		{
			// Called directly, this starts from empty maps; called from RenderByPackage, it keeps
			// the package-wide maps.
			if (!packagerender)
			{
				tablenames = new StringCollection();
				createlist = new StringCollection();
				collections = new Hashtable();
			}

			FillCollections(ns);
			SourcePack nspk = new SourcePack(ns.Name);
			nspk.LanguageDescription = LanguageDescription.SQL;

			StringBuilder buffer = new StringBuilder();

			buffer.Append(RenderHeading(ns));

			// The progress total counts enums, classes and structs, the only kinds this method
			// renders.
			int totalcount = ns.Enumerators.Count + ns.Classes.Count + ns.Structs.Count;
			int currentcount = 0;

			foreach (Enumerator en in ns.Enumerators)
			{
				FireProgress(totalcount, ++currentcount, "Rendering enum " + en.Name);
				buffer.Append(RenderEnumerator(en, false, 1)); buffer.Append("\r\n");
			}
			// Tables appear in the order SortTypes returns, which sets where each table's foreign
			// key statements fall relative to the tables they reference.
			MemberContainers mcs = SortTypes(ns.Classes, ns.Structs);
			foreach (MemberContainer mc in mcs)
			{
				if (mc is Struct)
				{
					Struct st = mc as Struct;
					FireProgress(totalcount, ++currentcount, "Rendering struct " + st.Name);
					buffer.Append(RenderStruct(st, false, 1)); buffer.Append("\r\n");
				}
				else
				{
					Class cs = mc as Class;
					FireProgress(totalcount, ++currentcount, "Rendering class " + cs.Name);
					buffer.Append(RenderClass(cs, false, 1)); buffer.Append("\r\n");
				}
			}

			nspk.Code = buffer.ToString();

			// A current count of 0 after the loop marks the end of the render.
			FireProgress(totalcount, 0, "Render complete.");

			return nspk;
		}

		// Renders multiple source packs from a namespace.
		protected override SourcePacks RenderByContainer(Namespace ns)
		{
			tablenames = new StringCollection();
			createlist = new StringCollection();
			collections = new Hashtable();

			FillCollections(ns);
            SourcePacks packs = new SourcePacks();

			int totalcount = ns.Enumerators.Count + ns.Classes.Count + ns.Structs.Count;
			int currentcount = 0;

			// All enums share one pack named after the namespace plus "_Enums", e.g. "Shop_Enums";
			// a newline separates entries but none follows the last, and the pack is only added
			// when it holds text.
			if (ns.Enumerators.Count > 0)
			{
				SourcePack enumpk = new SourcePack(ns.Name + "_Enums");
				enumpk.LanguageDescription = LanguageDescription.SQL;
				enumpk.Code = RenderHeading(ns);
				int count=0;
				foreach (Enumerator en in ns.Enumerators)
				{
					FireProgress(totalcount, ++currentcount, "Rendering enum " + en.Name);
					enumpk.Code += RenderEnumerator(en, false, 1);
					if (++count < ns.Enumerators.Count) enumpk.Code += "\r\n";
				}
				if (enumpk.Code != null && enumpk.Code.Length > 0) packs.Add(enumpk);
			}

			MemberContainers mcs = SortTypes(ns.Classes, ns.Structs);
			// Each class or struct gets its own pack named after the type, even when the rendered
			// text is empty because the type has no properties.
			foreach (MemberContainer mc in mcs)
			{
				if (mc is Struct)
				{
					Struct st = mc as Struct;
					FireProgress(totalcount, ++currentcount, "Rendering struct " + st.Name);
					SourcePack pack1 = new SourcePack(st.Name);
					pack1.LanguageDescription = LanguageDescription.SQL;
					pack1.Code += RenderStruct(st, true, 1);
					packs.Add(pack1);
				}
				else
				{
					Class cs = mc as Class;
					FireProgress(totalcount, ++currentcount, "Rendering class " + cs.Name);
					SourcePack pack1 = new SourcePack(cs.Name);
					pack1.LanguageDescription = LanguageDescription.SQL;
					pack1.Code += RenderClass(cs, true, 1);
					packs.Add(pack1);
				}
			}

			FireProgress(totalcount, 0, "Render complete.");

            return packs;
		}

		// Renders multiple source packs from a namespace.
		protected override SourcePacks RenderByType(Namespace ns)
		{
			tablenames = new StringCollection();
			createlist = new StringCollection();
			collections = new Hashtable();

			FillCollections(ns);
			SourcePacks packs = new SourcePacks();

			int totalcount = ns.Enumerators.Count + ns.Classes.Count + ns.Structs.Count;
			int currentcount = 0;

			// Unlike RenderByContainer, every enum gets a pack of its own.
			foreach (Enumerator en in ns.Enumerators)
			{
				FireProgress(totalcount, ++currentcount, "Rendering enum " + en.Name);

				SourcePack pack = new SourcePack(en.Name);
				pack.LanguageDescription = LanguageDescription.SQL;
				pack.Code += RenderEnumerator(en, true, 1);
				packs.Add(pack);
			}

			MemberContainers mcs = SortTypes(ns.Classes, ns.Structs);
			foreach (MemberContainer mc in mcs)
			{
				if (mc is Struct)
				{
					Struct st = mc as Struct;
					FireProgress(totalcount, ++currentcount, "Rendering struct " + st.Name);
					SourcePack pack1 = new SourcePack(st.Name);
					pack1.LanguageDescription = LanguageDescription.SQL;
					pack1.Code = RenderStruct(st, true, 1);
					packs.Add(pack1);
				}
				else
				{
					Class cs = mc as Class;
					FireProgress(totalcount, ++currentcount, "Rendering class " + cs.Name);
					SourcePack pack1 = new SourcePack(cs.Name);
					pack1.LanguageDescription = LanguageDescription.SQL;
					pack1.Code += RenderClass(cs, true, 1);
					packs.Add(pack1);
				}
			}

			FireProgress(totalcount, 0, "Render complete.");

			return packs;
		}

		/// <summary>
		/// A new sorter is built on each call, so no ordering state carries from one render to the
		/// next.
		/// </summary>
		private MemberContainers SortTypes(Classes clss, Structs strs)
		{
			DependancySorter ds = new DependancySorter();
			return ds.SortTypes(clss, strs);
		}
		#endregion

		/// <summary>
		/// Maps each collection's name to its element type passed through SafeTypeName; the first
		/// entry for a name wins, so refilling from the same namespace adds nothing.
		/// </summary>
		private void FillCollections(Namespace ns)
		{
			foreach (TypedCollection col in ns.Collections)
			{
				if (!collections.Contains(col.Name))
					collections.Add(col.Name, SafeTypeName(col.Type));
			}
		}

		#region Renders

		protected override string RenderEnumerator(Enumerator en, bool standalone, int nesting)
		{
			// The Value column width is the longest member name rounded up past the next multiple
			// of 5: a longest name of 7 gives (7/5+1)*5 = 10, one of 10 gives 15, and an enum with
			// no values gives 5.
			int max = 0;
			foreach (EnumeratorValue ev in en.Values)
				if (ev.Name.Length > max) max = ev.Name.Length;
			max = (max / 5+1) * 5;

			StringBuilder buffer = new StringBuilder();
			buffer.AppendFormat("create table {0} (\r\n", SafeName(en.Name));
			// A normal enum without explicit values for all members gets an identity key, so its
			// inserts list only the name and the database numbers the rows; otherwise the key is
			// plain and each insert supplies the member's own value.
			if (en.EnumeratorType == EnumeratorType.Normal && !en.HasAllValues())
			    buffer.AppendFormat("{1}{0} int Identity not null,\r\n", SafeName(en.Name.ToLower()+"_id"), LineStart(1));
			else
				buffer.AppendFormat("{1}{0} int not null,\r\n", SafeName(en.Name.ToLower()+"_id"), LineStart(1));
			buffer.AppendFormat("{2}{0}Value varchar({1}) not null\r\n", en.Name, max.ToString(), LineStart(1));
			buffer.Append(")\r\n");
			buffer.AppendFormat("alter table {0} add\r\n", SafeName(en.Name));
			buffer.AppendFormat("{2}constraint pk_{0}_{1}_id primary key nonclustered ({1}_id)\r\n", en.Name, en.Name.ToLower(), LineStart(1));
			buffer.Append("GO\r\n");

			// This test must match the one above: an identity key needs inserts without the key
			// column, a plain key needs it.
			if (en.EnumeratorType == EnumeratorType.Normal && !en.HasAllValues())
			{
				foreach (EnumeratorValue ev in en.Values)
					buffer.AppendFormat("insert into {0} ({0}Value) values ('{1}')\r\n", SafeName(en.Name), ev.Name);
			}
			else
			{
				foreach (EnumeratorValue ev in en.Values)
					buffer.AppendFormat("insert into {0} ({1}, {0}Value) values ({2}, '{3}')\r\n",
						SafeName(en.Name), SafeName(en.Name.ToLower()+"_id"), ev.Value.ToString(), ev.Name);
			}

			tablenames.Add(en.Name);

			return buffer.ToString();
		}

		private Hashtable collections;

		private string SafeTypeName(string type)
		{
			// Removes every "System." or "system." occurrence, then turns remaining dots into
			// underscores: "System.DateTime" becomes "DateTime" and "Shop.Customer" becomes
			// "Shop_Customer".
			if (type.ToLower().StartsWith("system."))
			{
				type = type.Replace("System.", string.Empty).Replace("system.", string.Empty);
			}
			if (type.IndexOf(".") > -1)
			{
				type = type.Replace(".", "_");
			}
			return type;
		}

		private string SafeName(string name)
		{
			// Brackets a name that the SQL language description lists as a keyword or special
			// word, compared in lowercase, so it can stand as an identifier; other names pass
			// through unchanged.
			if (lang.Keywords.Contains(name.ToLower())
				|| lang.SpecialWords.Contains(name.ToLower()))
				return "[" + name + "]";
			return name;
		}

		private string RenderMemberContainer(MemberContainer mc, bool standalone)
		{
			// A type with no properties yields no table at all, not even the key column.
			if (mc.Properties == null || mc.Properties.Count < 1)
				return string.Empty;

			Hashtable classproperties = new Hashtable();
			Hashtable collectionproperties = new Hashtable();
			Hashtable arrayproperties = new Hashtable();

			StringBuilder buffer = new StringBuilder();
			buffer.AppendFormat("create table {0} (\r\n", SafeName(mc.Name));
			// Each table gets an identity surrogate key named type_id. Each column below starts
			// with the comma and newline that follow the one before it.
			buffer.AppendFormat("{1}{0} int Identity not null", SafeName(mc.Name.ToLower()+"_id"), LineStart(1));

			// Each property takes one of three paths: collection-typed properties and arrays are
			// set aside for link tables after the main table, and everything else becomes a
			// column; the hashtables are keyed by property name, so a repeated name keeps only its
			// first entry.
			foreach (Property p in mc.Properties)
			{
				if (IsCollection(p))
				{
					if (!collectionproperties.Contains(p.Name))
						collectionproperties.Add(p.Name, p.Type);
				}
				else if (p.Array)
				{
					if (!arrayproperties.Contains(p.Name))
						arrayproperties.Add(p.Name, SafeTypeName(p.Type));
				}
				else
				{
					buffer.Append(",\r\n");
					string propname=p.Name;
					string proptype=p.Type;
					// Primitive types map to SQL types; any other type becomes an int column named
					// after the property plus "_id", with a foreign key added below.
					if (IsPrimative(p.Type))
						proptype = GetSqlType(p.Type);
					else
					{
						propname=p.Name.ToLower()+"_id";
						proptype="int";
						if (!classproperties.Contains(p.Name))
							classproperties.Add(p.Name, SafeTypeName(p.Type));
					}
					buffer.AppendFormat(
						"{3}{0} {1} {2}",
						SafeName(propname),
						proptype,
						(defaultnullable?string.Empty:"not ")+"null",
						LineStart(1));
				}
			}

			buffer.Append("\r\n)\r\n");
			buffer.AppendFormat("alter table {0} add\r\n", SafeName(mc.Name));
			buffer.AppendFormat("{2}constraint pk_{0}_{1}_id primary key nonclustered ({3})\r\n", mc.Name, mc.Name.ToLower(), LineStart(1), SafeName(mc.Name.ToLower()+"_id"));
			buffer.Append("GO\r\n");

			// Example: in class Invoice, a property Buyer of type Shop.Customer yields column
			// buyer_id and the constraint fk_Invoice_buyer_id foreign key (buyer_id) references
			// Shop_Customer (shop_customer_id); Hashtable enumeration order is unspecified, so
			// constraint order need not follow property order.
			if (classproperties.Count > 0)
			{
				buffer.AppendFormat("alter table {0} add\r\n", SafeName(mc.Name));
				bool first1 = true;
				foreach (string s in classproperties.Keys)
				{
					if (!first1)
						buffer.Append(",\r\n");
					else
						first1=false;
					buffer.AppendFormat(
						"{4}constraint fk_{0}_{3}_id foreign key ({5}) references {1} ({2})",
						mc.Name,
						SafeName(classproperties[s].ToString()),
						SafeName(classproperties[s].ToString().ToLower()+"_id"),
						s.ToLower(),
						LineStart(1),
						SafeName(s.ToLower()+"_id"));
					first1=false;
				}
				buffer.Append("\r\nGO\r\n");
			}

			// Each collection property gets a link table named owner plus property, e.g.
			// TeamMembers, holding the element's key and the owner's key, with a foreign key to
			// each table.
			if (collectionproperties.Count > 0)
			{
				foreach (string pname in collectionproperties.Keys)
				{
					// Two lookups: property name to collection type name, then collection type
					// name to the element type stored by FillCollections.
					string ctype = collections[collectionproperties[pname]].ToString();
					string ccname = pname;

					buffer.Append("\r\n");
					buffer.AppendFormat("create table {0}{1} (\r\n", mc.Name, ccname);
					buffer.AppendFormat("{1}{0} int not null,\r\n", SafeName(ctype.ToLower() + "_id"), LineStart(1));
					buffer.AppendFormat("{1}{0} int not null\r\n", SafeName(mc.Name.ToLower()+"_id"), LineStart(1));
					buffer.Append(")\r\n");

					buffer.AppendFormat("alter table {0}{1} add\r\n", mc.Name, ccname);
					buffer.AppendFormat("{4}constraint fk_{0}{1}_{2}_id foreign key ({5}) references {3} ({5}),\r\n",
						mc.Name, ccname,
						ctype.ToLower(), SafeName(ctype), LineStart(1), SafeName(ctype.ToLower()+"_id"));

					buffer.AppendFormat("{3}constraint fk_{0}{1}_{2}_id foreign key ({4}) references {5} ({4})\r\n",
						mc.Name, ccname,
						mc.Name.ToLower(), LineStart(1), SafeName(mc.Name.ToLower()+"_id"), SafeName(mc.Name));

					buffer.AppendFormat("GO\r\n");
				}
			}
			// Array properties build the same kind of link table, with the array's own element
			// type in place of a collection's element type.
			if (arrayproperties.Count > 0)
			{
				foreach (string pname in arrayproperties.Keys)
				{
					string ctype = arrayproperties[pname].ToString();
					string ccname = pname;

					buffer.Append("\r\n");
					buffer.AppendFormat("create table {0}{1} (\r\n", mc.Name, ccname);
					buffer.AppendFormat("{1}{0} int not null,\r\n", SafeName(ctype.ToLower() + "_id"), LineStart(1));
					buffer.AppendFormat("{1}{0} int not null\r\n", SafeName(mc.Name.ToLower()+"_id"), LineStart(1));
					buffer.Append(")\r\n");

					buffer.AppendFormat("alter table {0}{1} add\r\n", mc.Name, ccname);
					buffer.AppendFormat("{4}constraint fk_{0}{1}_{2}_id foreign key ({5}) references {3} ({5}),\r\n",
						mc.Name, ccname,
						ctype.ToLower(), SafeName(ctype), LineStart(1), SafeName(ctype.ToLower()+"_id"));

					buffer.AppendFormat("{3}constraint fk_{0}{1}_{2}_id foreign key ({4}) references {0} ({4})\r\n",
						mc.Name, ccname, mc.Name.ToLower(), LineStart(1), SafeName(mc.Name.ToLower()+"_id"));

					buffer.AppendFormat("GO\r\n");
				}
			}
			return buffer.ToString();
		}

		private bool IsCollection(Property p)
		{
			return collections.Contains(p.Type);
		}

		private bool IsPrimative(string type)
		{
			// Looks for the lowercased name anywhere in a pipe-joined list of C# aliases and
			// System type names.
			StringBuilder buffer = new StringBuilder();
			buffer.Append("int|system.int32|");
			buffer.Append("short|system.int16|");
			buffer.Append("byte|sbyte|system.byte|system.sbyte|");
			buffer.Append("long|system.int64|");
			buffer.Append("uint|ulong|ushort|");
			buffer.Append("system.uint16|system.uint32|system.uint64|");
			buffer.Append("double|float|decimal|");
			buffer.Append("system.double|system.single|system.decimal|");
			buffer.Append("datetime|system.datetime|");
			buffer.Append("string|system.string|char|system.char|");
			buffer.Append("bool|boolean|system.boolean");
			return (buffer.ToString().IndexOf(type.ToLower()) > -1);
		}

		private string GetSqlType(string type)
		{
			// Non-primitive names come back unchanged; unsigned types map to the signed SQL type
			// of the same width, and strings use the configured type and size, e.g. Varchar and 30
			// give "varchar(30)".
			if (!IsPrimative(type))
				return type;
			switch (type.ToLower())
			{
				case "int":
				case "system.int32": return "int";
				case "short":
				case "system.int16": return "smallint";
				case "byte":
				case "sbyte":
				case "system.byte":
				case "system.sbyte": return "tinyint";
				case "long":
				case "system.int64": return "bigint";
				case "uint":
				case "system.uint32": return "int";
				case "ulong":
				case "system.uint64": return "bigint";
				case "ushort":
				case "system.uint16": return "smallint";
				case "double":
				case "system.double": return "float";
				case "float":
				case "system.single": return "real";
				case "decimal":
				case "system.decimal": return "decimal(38, 10)";
				case "datetime":
				case "system.datetime": return "datetime";
				case "string":
				case "system.string": return DefaultStringType.ToString().ToLower() + "(" + DefaultVarcharSize.ToString() + ")";
				case "bool":
				case "boolean":
				case "system.boolean": return "bit";
				case "char":
				case "system.char": return "char";
				default: return type;
			}
		}

		/// <summary>
		/// Classes, structs and interfaces all go through the same table builder; standalone and
		/// nesting do not affect the output.
		/// </summary>
		protected override string RenderClass(Class cls, bool standalone, int nesting)
		{
			return RenderMemberContainer(cls, standalone);
		}

		protected override string RenderStruct(Struct str, bool standalone, int nesting)
		{
			return RenderMemberContainer(str, standalone);
		}

		protected override string RenderInterface(Interface ntf, bool standalone, int nesting)
		{
			return RenderMemberContainer(ntf, standalone);
		}

		/// <summary>
		/// SQL output has no namespace heading, so packs built from it start with empty text.
		/// </summary>
		protected override string RenderHeading(Namespace ns)
		{
			return string.Empty;
		}

		protected override string RenderDelegate(Delegate del, bool standalone, int nesting)
		{
			// Delegates, collections and single members add no text of their own; properties are
			// read directly by RenderMemberContainer.
			return string.Empty;
		}

		protected override string RenderCollection(TypedCollection col, bool standalone)
		{
			return string.Empty;
		}

		protected override string RenderProperty(Property prp, int nesting)
		{
			return string.Empty;
		}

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

		// Specifier rendering.
		public override string RenderMemberScopeModifier(MemberScopeModifier smod)
		{
			// Modifiers have no SQL form, so each modifier renderer returns empty text or an empty
			// array.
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

		public override string RenderPrimative(PrimativeType pt)
		{
			return string.Empty;
		}

		#endregion

	}
}
