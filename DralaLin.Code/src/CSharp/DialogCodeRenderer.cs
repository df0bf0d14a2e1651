/*
 * Generates C# dialog source for every class, interface and struct in a namespace that has at
 * least one property, and adds the output of an inner CSharpCodeRenderer set up with a
 * typed-collection template. Render(Package) sets the packaged flag so that each nested
 * Render(Namespace) call shares the progress counters and the list of referenced type names.
 * Render(IType) sorts each property into collection, primitive, enum or other type, feeds it to a
 * DialogBuilder and records the builder's DialogTypesFound in that list. Referenced names that no
 * member of the namespace declares then get standalone dialogs. Progress is reported through the
 * synchronized Progress event.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using DralaLin.Code;
using DralaLin.Code.Generation;

namespace DralaLin.Code.CSharp
{
	/// <summary>
	/// Produces output only through the Render overloads; the modifier and primitive rendering
	/// members all return null.
	/// </summary>
	public class DialogCodeRenderer : ICodeRenderer
	{
		/// <summary>
		/// Synchronized accessors lock on the instance, so handlers added or removed from several
		/// threads at once are not lost.
		/// </summary>
		public event ProgressHandler Progress
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { progress += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { progress -= value; }
		}

		/// <summary>
		/// Backing delegate for Progress; every raise checks it for null first.
		/// </summary>
		private ProgressHandler progress;
		/// <summary>
		/// Type names reported by DialogBuilder during Render(IType); it is reset at the start of
		/// each package or standalone namespace render.
		/// </summary>
		private StringCollection all;
		/// <summary>
		/// Progress total, which grows as namespaces and unresolved type names are counted.
		/// </summary>
		private int max;
		/// <summary>
		/// Progress position, incremented once per type visited, whether or not a dialog is
		/// produced.
		/// </summary>
		private int val;

		/// <summary>
		/// Inner renderer that supplies the ordinary per-type C# output for each namespace.
		/// </summary>
		private CSharpCodeRenderer csc = new CSharpCodeRenderer();

		public DialogCodeRenderer()
		{
			// CodeBase is a URI, so LocalPath turns it into a file system path before the
			// directory is taken.
			string path = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            path = Path.GetDirectoryName(path);
            // The template file is expected in a Templates folder beside the assembly, joined with
            // a backslash.
            path += @"\Templates\TypedCollection.cs.xslt";

			// Registers the template under the key "collection" on the inner renderer.
			csc.Templates.Add("collection",path);
		}

		/// <summary>
		/// True only while Render(Package) runs, so nested Render(Namespace) calls neither reset
		/// the shared state nor report completion on their own.
		/// </summary>
		private bool packaged = false;

		[Category("Output")]
		[Description("Determines how the output will be broken.  Package is all in one.  Namespace is by namespace.  Member container dumps all types in their own source pack, and groups all enums in one, and all delegates in one.  By type renders all entities to their own source pack.")]
		public RenderMode RenderMode
		{
			// Always ByType; the setter accepts only that value and throws ArgumentException for
			// any other.
			get { return RenderMode.ByType; }
			set 
			{ 
				if(value != RenderMode.ByType)
				{
					throw new ArgumentException("DialogCodeRenderer only supports the RenderMode ByType.");
				}
			}
		}

		[Category("Preference")]
		[Description("The string used to indent rendered output.  This value cannot be changed for this renderer.")]
		public string IndentString
		{
			// Fixed at a tab; the setter ignores whatever is assigned.
			get { return "\t"; }
			set {}
		}

		public SourcePacks Render(Package pkg)
		{
			// Resets the shared counters and name list once for the whole package, before packaged
			// suppresses the per-namespace resets.
			max = 0;
			val = 0;
			all = new StringCollection();

			packaged=true;
			SourcePacks nscoll = new SourcePacks();
			foreach(Namespace ns in pkg.Namespaces)
			{
				nscoll.AddRange(this.Render(ns));
			}
			packaged=false;

			if(progress!=null)
			{
				// Sends the final total with a position of 0 as the completion message.
				progress(this, new ProgressArgs(max,0, "Render complete."));
			}

			return nscoll;
		}

		/// <summary>
		/// Maps C# keywords and short framework names to case labels in pairs, so the namespace
		/// loop can turn either spelling into a System type name.
		/// </summary>
		private static Hashtable SqlServerNamesTable = new Hashtable(42,.5f);

		/// <summary>
		/// Static field initializers run before this body, so all three tables exist here even
		/// though two of them are declared further down.
		/// </summary>
		static DialogCodeRenderer()
        {
            SqlServerNamesTable.Add("byte",0);
            SqlServerNamesTable.Add("Byte",1);
            SqlServerNamesTable.Add("short",2);
            SqlServerNamesTable.Add("Int16",3);
            SqlServerNamesTable.Add("int",4);
            SqlServerNamesTable.Add("Int32",5);
            SqlServerNamesTable.Add("long",6);
            SqlServerNamesTable.Add("Int64",7);
            SqlServerNamesTable.Add("DateTime",8);
            SqlServerNamesTable.Add("bool",9);
            SqlServerNamesTable.Add("Boolean",10);
            SqlServerNamesTable.Add("float",11);
            SqlServerNamesTable.Add("Single",12);
            SqlServerNamesTable.Add("double",13);
            SqlServerNamesTable.Add("Double",14);
            SqlServerNamesTable.Add("decimal",15);
            SqlServerNamesTable.Add("Decimal",16);
            SqlServerNamesTable.Add("string",17);
            SqlServerNamesTable.Add("String",18);
            SqlServerNamesTable.Add("char",19);
            SqlServerNamesTable.Add("Char",20);

            PrimativeNamesTable.Add("byte", 0);
            PrimativeNamesTable.Add("short", 1);
            PrimativeNamesTable.Add("int", 2);
            PrimativeNamesTable.Add("long", 3);
            PrimativeNamesTable.Add("DateTime", 4);
            PrimativeNamesTable.Add("bool",5);
            PrimativeNamesTable.Add("float",6);
            PrimativeNamesTable.Add("double",7);
            PrimativeNamesTable.Add("decimal",8);
            PrimativeNamesTable.Add("string",9);
            PrimativeNamesTable.Add("char",10);

            PrimativesTable.Add("byte",0);
            PrimativesTable.Add("System.Byte",1);
            PrimativesTable.Add("short",2);
            PrimativesTable.Add("System.Int16",3);
            PrimativesTable.Add("int",4);
            PrimativesTable.Add("System.Int32",5);
            PrimativesTable.Add("long",6);
            PrimativesTable.Add("System.Int64",7);
            PrimativesTable.Add("DateTime",8);
            PrimativesTable.Add("System.DateTime",9);
            PrimativesTable.Add("bool",10);
            PrimativesTable.Add("System.Boolean",11);
            PrimativesTable.Add("float",12);
            PrimativesTable.Add("System.Single",13);
            PrimativesTable.Add("double",14);
            PrimativesTable.Add("System.Double",15);
            PrimativesTable.Add("decimal",16);
            PrimativesTable.Add("System.Decimal",17);
            PrimativesTable.Add("string",18);
            PrimativesTable.Add("System.String",19);
            PrimativesTable.Add("char",20);
            PrimativesTable.Add("System.Char",21);
        }

		public SourcePacks Render(Namespace ns)
		{
			if(!packaged)
			{
				max = 0;
				val = 0;
				all  = new StringCollection();
			}

			SourcePacks nscoll = new SourcePacks();
			StringCollection notFound = new StringCollection();

			// Counts every class, interface and struct, including those skipped below for having
			// no properties.
			max+=ns.Classes.Count;
			max+=ns.Interfaces.Count;
			max+=ns.Structs.Count;

			foreach(Class cls in ns.Classes)
			{
				val++;
				// Types with no properties get no dialog but still advance val.
				if(cls.Properties.Count!=0)
				{
					nscoll.Add(Render((IType)cls));
				}
			}
			foreach(Interface itf in ns.Interfaces)
			{
				val++;
				if(itf.Properties.Count!=0)
				{
					nscoll.Add(Render((IType)itf));
				}
			}
			foreach(Struct str in ns.Structs)
			{
				val++;
				if(str.Properties.Count!=0)
				{
					nscoll.Add(Render((IType)str));
				}
			}

			// Forces the inner renderer to ByType so that it also returns one pack per type, to
			// sit beside the dialog packs.
			csc.RenderMode = RenderMode.ByType;
			
			nscoll.AddRange(csc.Render(ns));
			
			bool inList;
			// Each recorded name is looked for among the namespace's classes, interfaces, structs,
			// enums and typed collections in turn. A name that matches any of them is skipped, and
			// the rest go to notFound. For example, a name matching a declared class is skipped,
			// while "int" goes to notFound.
			foreach(string test in all)
			{
				inList = false;
				foreach(Class cls in ns.Classes)
					{if(cls.Name.Equals(test)) {inList=true;break;}}
				if(inList) continue;
				foreach(Interface itf in ns.Interfaces)
					{if(itf.Name.Equals(test)) {inList=true;break;}}
				if(inList) continue;
				foreach(Struct str in ns.Structs)
					{if(str.Name.Equals(test)) {inList=true;break;}}
				if(inList) continue;
				foreach(Enumerator ator in ns.Enumerators)
					{if(ator.Name.Equals(test)) {inList=true;break;}}
				if(inList) continue;
				foreach(TypedCollection coll in ns.Collections)
					{if(coll.Name.Equals(test)) {inList=true;break;}}
				if(inList) continue;
				notFound.Add(test);
			}
			// Extends the total so that the progress events for these extra dialogs stay within
			// max.
			max+=notFound.Count;
			foreach(string type in notFound)
			{
				val++;
				DialogBuilder td = new DialogBuilder(ns.Name, type);
				string newtype = type;

				// An unknown name makes the lookup return null, and the as int? cast leaves it
				// null, so no case matches and newtype keeps the original name. For example,
				// "Int32" gives 5 and becomes "System.Int32", and "int" gives 4 with the same
				// result.
				switch(type == null ? null : SqlServerNamesTable[type] as int?)
                {
                    case 0:
                    case 1:
                        newtype = "System.Byte";
                        break;
                    case 2:
                    case 3:
                        newtype = "System.Int16";
                        break;
                    case 4:
                    case 5:
                        newtype = "System.Int32";
                        break;
                    case 6:
                    case 7:
                        newtype = "System.Int64";
                        break;
                    case 8:
                        newtype = "System.DateTime";
                        break;
                    case 9:
                    case 10:
                        newtype = "System.Boolean";
                        break;
                    case 11:
                    case 12:
                        newtype = "System.Single";
                        break;
                    case 13:
                    case 14:
                        newtype = "System.Double";
                        break;
                    case 15:
                    case 16:
                        newtype = "System.Decimal";
                        break;
                    case 17:
                    case 18:
                        newtype = "System.String";
                        break;
                    case 19:
                    case 20:
                        newtype = "System.Char";
                        break;
                }

				// Type.GetType returns null when the name cannot be resolved, as can happen for a
				// name no case mapped.
				Type typ = System.Type.GetType(newtype);
				td.AddPrimative(typ, type);
				// The pack is named after the unconverted name, so "int" produces "intDialog".
				SourcePack spack = new SourcePack(type+"Dialog", td.BuildDialog());
				spack.LanguageDescription = LanguageDescription.CSharp;
				nscoll.Add(spack);
				if(progress!=null)
					progress(this, new ProgressArgs(max,val, type + "Dialog Generated..."));
			}

		
			// Completion is reported here only for a standalone namespace render; Render(Package)
			// reports it once at the end.
			if(!packaged)
			{
				if(progress!=null)
				{
					progress(this, new ProgressArgs(max,0, "Render complete."));
				}
			}
			return nscoll;
		}

		/// <summary>
		/// True for StringCollection, whether named short or in full, or for a type whose name
		/// matches a typed collection in the container's container. A property missing either
		/// container level is not a collection.
		/// </summary>
		private bool IsCollection(Property p)
		{
			if(p.Container == null) return false;
			if(p.Container.Container == null) return false;

			if(p.Type.Equals("StringCollection") || p.Type.Equals("System.Collections.Specialized.StringCollection")) return true;

			foreach(TypedCollection tc in p.Container.Container.Collections)
			{
				// The property's Type is compared with the collection names.
				if(p.Type.Equals(tc.Name)) return true;
			}

			return false;
		}

		/// <summary>
		/// The caller invokes this only when the property is an array or IsCollection is true. The
		/// StringCollection and array checks come before the container lookup, so an array needs no
		/// containers. It returns null when nothing matches.
		/// </summary>
		private TypedCollection GetCollection(Property p)
		{
			if(p.Type.Equals("StringCollection") || p.Type.Equals("System.Collections.Specialized.StringCollection")) 
			{
				return new TypedCollection("String", "System.Collections.Specialized.StringCollection");
			}

			if(p.Array) 
			{
				// An array is wrapped in a new TypedCollection built from the element type and the
				// property name, and is not looked up.
				return new TypedCollection(p.Type, p.Name);
			}

			foreach(TypedCollection tc in p.Container.Container.Collections)
			{
				if(p.Type.Equals(tc.Name)) return tc;
			}

			return null;
		}

		/// <summary>
		/// Compares the property type with the enum names of the container's container; a property
		/// missing either container level is false.
		/// </summary>
		private bool IsEnum(Property p)
		{
			if(p.Container == null) return false;
			if(p.Container.Container == null) return false;

			foreach(Enumerator e in p.Container.Container.Enumerators)
			{
				if(p.Type.Equals(e.Name)) return true;
			}

			return false;
		}
		private static Hashtable PrimativeNamesTable = new Hashtable(22,.5f);

		/// <summary>
		/// Turns a keyword or DateTime into its full System name, so "int" gives 2 and becomes
		/// "System.Int32". Any other string, including an already qualified name, is returned
		/// unchanged.
		/// </summary>
		private string GetPrimative(string type)
		{
            switch (type == null ? null : PrimativeNamesTable[type] as int?)
            {
                case 0: return "System.Byte";
                case 1: return "System.Int16";
                case 2: return "System.Int32";
                case 3: return "System.Int64";
                case 4: return "System.DateTime";
                case 5: return "System.Boolean";
                case 6: return "System.Single";
                case 7: return "System.Double";
                case 8: return "System.Decimal";
                case 9: return "System.String";
                case 10: return "System.Char";
                default: return type;
            }

		}
		private static Hashtable PrimativesTable = new Hashtable(44,.5f);

		/// <summary>
		/// Every label from 0 to 21 returns true, so any table hit counts as primitive. The table
		/// holds keywords, DateTime and System-qualified names only, so a short framework name such
		/// as "Int32" returns false.
		/// </summary>
		private bool IsPrimative(Property p)
		{
            switch (p.Type == null ? null : PrimativesTable[p.Type] as int?)
            {
                case 0: return true;
                case 1: return true;
                case 2: return true;
                case 3: return true;
                case 4: return true;
                case 5: return true;
                case 6: return true;
                case 7: return true;
                case 8: return true;
                case 9: return true;
                case 10: return true;
                case 11: return true;
                case 12: return true;
                case 13: return true;
                case 14: return true;
                case 15: return true;
                case 16: return true;
                case 17: return true;
                case 18: return true;
                case 19: return true;
                case 20: return true;
                case 21: return true;
                default: return false;
            }

		}


		/// <summary>
		/// Property checks run in order: array or collection first, then primitive, then enum, and
		/// anything else becomes a nested type. An int array therefore becomes a collection, not a
		/// primitive.
		/// </summary>
		public SourcePack Render(IType itp)
		{
			// The container's name is passed as the namespace of the generated dialog.
			DialogBuilder td = new DialogBuilder(itp.Container.Name, itp.Name);
			if(itp is Struct) td.IsStruct = true;
			else if(itp is Interface) td.IsInterface = true;

			MemberContainer mc = itp as MemberContainer;
			// A type that is not a MemberContainer gives null, and none of its names are recorded.
			if(mc == null) return null;

			foreach(Property p in mc.Properties)
			{
				if(p.Array || IsCollection(p))
				{
					TypedCollection tc = GetCollection(p);
					td.AddCollection(tc.Type, p.Name);
				}
				else if(IsPrimative(p))
				{
					td.AddPrimative(Type.GetType(GetPrimative(p.Type)), p.Name);
				}
				else if(IsEnum(p))
				{
					td.AddEnum(p.Type, p.Name);
				}
				else td.AddType(p.Type, p.Name);
			}

			// all must already have been created by Render(Package) or Render(Namespace) before
			// this loop runs.
			foreach(string t in td.DialogTypesFound)
			{
				all.Add(t);
			}

			if(progress!=null)
				progress(this, new ProgressArgs(max,val, itp.Name + "Dialog Generated..."));

			SourcePack spack = new SourcePack(itp.Name + "Dialog", td.BuildDialog());
			spack.LanguageDescription = LanguageDescription.CSharp;
			return spack;
		}

		/// <summary>
		/// Dialog generation needs no modifier or primitive rendering, so these ICodeRenderer
		/// members all return null.
		/// </summary>
		public string RenderMemberScopeModifier(MemberScopeModifier smod)
		{
			return null;
		}

		public string RenderOperationModifier(OperationModifier omod)
		{
			return null;
		}
	
		public string RenderFieldModifier(FieldModifier fmod)
		{
			return null;
		}

		public string RenderOperatorModifier(OperatorModifier omod)
		{
			return null;
		}

		public string RenderParameterModifier(ParameterModifier pmod)
		{
			return null;
		}

		public string[] RenderVisibilityModifiers(VisibilityModifiers vmods)
		{
			return null;
		}

		public string[] RenderInheritanceModifiers(InheritanceModifiers imods)
		{
			return null;
		}

		public string RenderPrimative(PrimativeType pt)
		{
			return null;
		}
	}
}
