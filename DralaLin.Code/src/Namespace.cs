/*
 * Holds the types of one namespace in six typed collections, each built with this namespace as its
 * owner, plus an imports list that starts with "System" and a back link to the owning Package.
 * Each collection setter points the Container of every item it receives at this namespace, so the
 * parent links stay right when a whole collection is replaced. Clone builds a fresh namespace,
 * copies the name, attributes and imports, and clones each type. TagNesteds then points every
 * cloned type, and the types nested inside cloned classes, at the copy.
 */
using System;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace DralaLin.Code
{
	/// <summary>
	/// Represents a namespace.
	/// </summary>
	[
	XmlRoot("Namespace")
	]
	public class Namespace : AttributeContainer, ICloneable
	{
		private string name;

		private Enumerators enumerators;
		private Delegates delegates;

		private Interfaces interfaces;
		private Classes classes;
		private Structs structs;

		private TypedCollections collections;
		/// <summary>
		/// Back link to the owning Package; it is excluded from XML, and Clone does not copy it, so
		/// a clone's container stays null until a caller such as Package.Clone sets it.
		/// </summary>
		private Package container;
		private StringCollection imports;

		#region Constructors/Destructors

		/// <summary>
		/// Constructs the Namespace.
		/// </summary>
		public Namespace()
		{
			enumerators = new Enumerators(this);
			delegates = new Delegates(this);

			interfaces = new Interfaces(this);
			classes = new Classes(this);
			structs = new Structs(this);

			collections = new TypedCollections(this);

			// Imports system by default.
			imports = new StringCollection();
			// Every new namespace starts with "System", including the empty one Clone creates.
			imports.Add("System");
		}

		/// <summary>
		/// Constructs the Namespace.
		/// </summary>
		public Namespace(string name) : this()
		{
			this.name = name;
		}

		#endregion

		#region Properties

		/// <summary>
		/// A collection of imports namespaces.
		/// </summary>
		[
		XmlArray("Imports"),
		XmlArrayItem("Import", typeof(String))
		]
		public StringCollection Imports
		{
			get { return imports; }
			// The given list becomes this namespace's list as is, so later changes through either
			// reference show in both.
			set { imports = value; }
		}

		/// <summary>
		/// The package that contains this namespace.
		/// </summary>
		[
		System.Xml.Serialization.XmlIgnore
		]
		public Package Container
		{
			get { return container; }
			set { container = value; }
		}

		/// <summary>
		/// The name of this namespace.
		/// </summary>
		[
		XmlAttribute("name")
		]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// A collection of enumerators.
		/// </summary>
		[
		XmlArray("Enumerators"),
		XmlArrayItem("Enumerator", typeof(Enumerator))
		]
		public Enumerators Enumerators
		{
			get { return enumerators; }
			set 
			{ 
				enumerators = value;
				// Relinking every item means a collection taken from another namespace now reports
				// this one as its container.
				foreach(Enumerator e in enumerators)
				{
					e.Container = this;
				}
			}
		}

		/// <summary>
		/// A collection of delegates.
		/// </summary>
		[
		XmlArray("Delegates"),
		XmlArrayItem("Delegate", typeof(Delegate))
		]
		public Delegates Delegates
		{
			get { return delegates; }
			set 
			{ 
				delegates = value;
				foreach(Delegate d in delegates)
				{
					d.Container = this;
				}
			}
		}

		/// <summary>
		/// A collection of interfaces.
		/// </summary>
		[
		XmlArray("Interfaces"),
		XmlArrayItem("Interface", typeof(Interface))
		]
		public Interfaces Interfaces
		{
			get { return interfaces; }
			set 
			{
				interfaces = value; 
				foreach(Interface i in interfaces)
				{
					i.Container = this;
				}
			}
		}

		/// <summary>
		/// A collection of classes.
		/// </summary>
		[
		XmlArray("Classes"),
		XmlArrayItem("Class", typeof(Class))
		]
		public Classes Classes
		{
			get { return classes; }
			set 
			{
				classes = value;
				foreach(Class c in classes)
				{
					c.Container = this;
				}
			}
		}

		/// <summary>
		/// A collection of structs.
		/// </summary>
		[
		XmlArray("Structs"),
		XmlArrayItem("Struct", typeof(Struct))
		]
		public Structs Structs
		{
			get { return structs; }
			set 
			{
				structs = value;
				foreach(Struct s in structs)
				{
					s.Container = this;
				}
			}
		}

		/// <summary>
		/// A collection of typed collections.
		/// </summary>
		[
		XmlArray("Collections"),
		XmlArrayItem("TypedCollection", typeof(TypedCollection))
		]
		public TypedCollections Collections
		{
			get { return collections; }
			set 
			{ 
				collections = value;
				foreach(TypedCollection tc in collections)
				{
					tc.Container = this;
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Performs a deep clone.
		/// </summary>
		/// <returns>Such a clone.</returns>
		[
		System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")
		]
		public override Object Clone()
		{
			Namespace p = new Namespace();
			p.Name = name;

			// Clearing removes the default "System" entry first. Otherwise copying a namespace
			// that already imports "System" would list it twice. A source without "System" also
			// clones without it.
			p.Imports.Clear();

			// Attributes comes from the AttributeContainer base; its strings are added to the
			// clone's own list rather than sharing the list.
			foreach(string s in Attributes)
			{
				p.Attributes.Add(s);
			}

			foreach(string s in Imports)
			{
				p.Imports.Add(s);
			}

			Enumerator en;
			foreach(Enumerator e in this.Enumerators)
			{
				en = e.Clone() as Enumerator;
				// This runs before Add so the cloned type, and any types nested in a cloned class,
				// name p as their container rather than this namespace.
				this.TagNesteds(p, en);
				p.Enumerators.Add(en);
			}

			Delegate dg;
			foreach(Delegate d in this.Delegates)
			{
				dg = d.Clone() as Delegate;
				this.TagNesteds(p, dg);
				p.Delegates.Add(dg);
			}

			Interface intr;
			foreach(Interface i in this.Interfaces)
			{
				intr = i.Clone() as Interface;
				this.TagNesteds(p, intr);
				p.Interfaces.Add(intr);
			}

			Class cl;
			foreach(Class c in this.Classes)
			{
				cl = c.Clone() as Class;
				this.TagNesteds(p, cl);
				p.Classes.Add(cl);
			}

			Struct str;
			foreach(Struct s in this.Structs)
			{
				str = s.Clone() as Struct;
				this.TagNesteds(p, str);
				p.Structs.Add(str);
			}

			TypedCollection tcol;
			foreach(TypedCollection col in this.Collections)
			{
				tcol = col.Clone() as TypedCollection;
				this.TagNesteds(p, tcol);
				p.Collections.Add(tcol);
			}

			return p;
		}
		#endregion

		#region Private Helpers

		/// <summary>
		/// Tags a type's child namespace where it is nested.
		/// </summary>
		/// <param name="ns">The namespace.</param>
		/// <param name="type">The type.</param>
		private void TagNesteds(Namespace ns, IType type)
		{
			// Nested types are given the enclosing namespace, not the class that holds them, so
			// every type in a class tree reports the same namespace.
			type.Container = ns;
			// Only a Class is descended into. For any other type just its own Container is set.
			// Recursion follows nested classes to any depth, so a class three levels down still
			// gets ns.
			if(type is Class)
			{
				Class cls = type as Class;
				foreach(Class c in cls.NestedClasses)
				{
					TagNesteds(ns, c);
				}
				foreach(Delegate d in cls.NestedDelegates)
				{
					TagNesteds(ns, d);
				}
				foreach(Enumerator e in cls.NestedEnumerators)
				{
					TagNesteds(ns, e);
				}
				foreach(Interface i in cls.NestedInterfaces)
				{
					TagNesteds(ns, i);
				}
				foreach(Struct s in cls.NestedStructs)
				{
					TagNesteds(ns, s);
				}
			}
		}

		#endregion
	}
}
