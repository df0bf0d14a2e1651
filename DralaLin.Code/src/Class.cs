/*
 * Models a class declaration. On top of the properties, methods, events and indexers kept by
 * MemberContainer, it holds fields, constructors, operator converters, nested types, a parent
 * class name and the names of implemented interfaces. Each member collection is built in the
 * parameterless constructor, which every other constructor chains to before it sets name,
 * visibility and container. Implement copies members from an interface, or the abstract members of
 * a class, into this class. Clone builds a deep copy whose members point back to the copy, and the
 * Has methods answer membership by linear Equals scans.
 */
using System;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace DralaLin.Code
{
	/// <summary>
	/// Corresponds with a .NET class, which contains members.
	/// </summary>
	public class Class : MemberContainer, IReferenceType
	{
		/// <summary>
		/// The parent is kept only as a type name, not as a reference to a Class model.
		/// </summary>
		private string parent;
		private StringCollection interfaces;
		private Fields fields;
		private Constructors constructors;
		private OperatorConverters operatorconverters;
		private Classes nestedclasses;
		private Interfaces nestedinterfaces;
		private Structs nestedstructs;
		private Enumerators nestedenumerators;
		private Delegates nesteddelegates;
		
		/// <summary>
		/// Serialized as the destructor attribute; false by default.
		/// </summary>
		private bool destructor = false;
		
		
		public Class() : base()
		{
			interfaces = new StringCollection();
			fields = new Fields(this);
			constructors = new Constructors(this);
			// The indexers list is created here because MemberContainer's constructor does not
			// create it.
			indexers = new Indexers(this);
			operatorconverters = new OperatorConverters(this);

			nestedclasses = new Classes(Container);
			nestedinterfaces = new Interfaces(Container);
			nestedstructs = new Structs(Container);
			nestedenumerators = new Enumerators(Container);
			nesteddelegates = new Delegates(Container);
		}
		
		public Class(string name) : this()
		{
			this.name = name;
		}
		
		public Class(string name, VisibilityModifiers vmod) : this(name)
		{
			this.visibilitymodifiers = vmod;
		}
		
		public Class(string name, VisibilityModifiers vmod, Namespace container) : this(name, vmod)
		{
			this.container = container;
		}
		
		[XmlAttribute("inheritancemodifiers")]
		public override InheritanceModifiers InheritanceModifiers
		{
			get
			{
				return inheritancemodifiers;
			}
			set
			{
				// A value for which FlagModifierEvaluator.Is reports Override or Virtual throws,
				// and the stored modifiers stay unchanged.
				if(FlagModifierEvaluator.Is(value, InheritanceModifiers.Override) || FlagModifierEvaluator.Is(value, InheritanceModifiers.Virtual))
					throw new ArgumentException("Classes cannot be marked override or virtual.");
				inheritancemodifiers = value;
			}
		}
		
		[XmlAttribute("parent")]
		public string Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}
		
		[XmlAttribute("destructor")]
		public bool IncludeDestructor
		{
			get
			{
				return destructor;
			}
			set
			{
				destructor = value;
			}
		}
		
		/// <summary>
		/// Holds interface names as plain strings, serialized under ParentInterfaces, apart from
		/// NestedInterfaces, which holds full Interface models.
		/// </summary>
		[XmlArray("ParentInterfaces"), XmlArrayItem("Interface", typeof(string))]
		public StringCollection Interfaces
		{
			get
			{
				return interfaces;
			}
			set
			{
				interfaces = value;
			}
		}
		
		[XmlArray("Fields"), XmlArrayItem("Field", typeof(Field))]
		public Fields Fields
		{
			get
			{
				return fields;
			}
			set
			{
				fields = value;
			}
		}
		
		[XmlArray("Constructors"), XmlArrayItem("Constructor", typeof(Constructor))]
		public Constructors Constructors
		{
			get
			{
				return constructors;
			}
			set
			{
				constructors = value;
			}
		}
		
		[XmlArray("OperatorConverters"), XmlArrayItem("OperatorConverter", typeof(OperatorConverter))]
		public OperatorConverters OperatorConverters
		{
			get
			{
				return operatorconverters;
			}
			set
			{
				operatorconverters = value;
			}
		}
		
		[XmlArray("NestedClasses"), XmlArrayItem("Class", typeof(Class))]
		public Classes NestedClasses
		{
			get
			{
				return nestedclasses;
			}
			set
			{
				nestedclasses = value;
			}
		}
		
		[XmlArray("NestedInterfaces"), XmlArrayItem("Interface", typeof(Interface))]
		public Interfaces NestedInterfaces
		{
			get
			{
				return nestedinterfaces;
			}
			set
			{
				nestedinterfaces = value;
			}
		}
		
		[XmlArray("NestedStructs"), XmlArrayItem("Struct", typeof(Struct))]
		public Structs NestedStructs
		{
			get
			{
				return nestedstructs;
			}
			set
			{
				nestedstructs = value;
			}
		}
		
		[XmlArray("NestedEnumerators"), XmlArrayItem("Enumerator", typeof(Enumerator))]
		public Enumerators NestedEnumerators
		{
			get
			{
				return nestedenumerators;
			}
			set
			{
				nestedenumerators = value;
			}
		}
		
		[XmlArray("NestedDelegates"), XmlArrayItem("Delegate", typeof(Delegate))]
		public Delegates NestedDelegates
		{
			get
			{
				return nesteddelegates;
			}
			set
			{
				nesteddelegates = value;
			}
		}

		/// <summary>
		/// Adds a clone of every event, indexer, method and property of the interface to this
		/// class, with no check here for members already present.
		/// </summary>
		public void Implement(Interface ntr)
		{
			foreach(Event e in ntr.Events)
				Events.Add(e.Clone() as Event);
			
			foreach(Indexer i in ntr.Indexers)
				Indexers.Add(i.Clone() as Indexer);
				
			foreach(Method m in ntr.Methods)
				Methods.Add(m.Clone() as Method);
				
			foreach(Property p in ntr.Properties)
				Properties.Add(p.Clone() as Property);
		}
		
		/// <summary>
		/// Copies only the abstract properties and methods of the given class; each copy has
		/// Abstract cleared and Override set, so a method marked Abstract comes out marked
		/// Override. Events and indexers are not copied.
		/// </summary>
		public void Implement(Class abstractclass)
		{
			foreach(Property p in abstractclass.Properties)
			{
				if(FlagModifierEvaluator.Is(p.InheritanceModifiers, InheritanceModifiers.Abstract))
				{
					Property sp = p.Clone() as Property;
					sp.InheritanceModifiers = sp.InheritanceModifiers & ~InheritanceModifiers.Abstract;
					sp.InheritanceModifiers |= InheritanceModifiers.Override;
					Properties.Add(sp);
				}
			}
			
			foreach(Method m in abstractclass.Methods)
			{
				if(FlagModifierEvaluator.Is(m.InheritanceModifiers, InheritanceModifiers.Abstract))
				{
					Method sm = m.Clone() as Method;
					sm.InheritanceModifiers = sm.InheritanceModifiers & ~InheritanceModifiers.Abstract;
					sm.InheritanceModifiers |= InheritanceModifiers.Override;
					Methods.Add(sm);
				}
			}
		}
		
		/// <summary>
		/// Builds a new Class through the parameterless constructor and copies the scalar settings,
		/// then copies the string lists entry by entry so the copy does not share them with this
		/// class.
		/// </summary>
		public override object Clone()
		{
			Class c = new Class();
			
			// The container namespace is not copied, so the copy has none until one is assigned.
			c.Parent = parent;
			c.Name = name;
			c.IncludeDestructor = this.IncludeDestructor;
			c.InheritanceModifiers = this.InheritanceModifiers;
			c.VisibilityModifiers = this.VisibilityModifiers;
			
			foreach(string s in this.Interfaces)
				c.Interfaces.Add(s);
			foreach(string s in this.Attributes)
				c.Attributes.Add(s);
			foreach(string s in Comments)
				c.Comments.Add(s);

			Constructor ncon;
			foreach(Constructor con in this.Constructors)
			{
				ncon = con.Clone() as Constructor;
				// Members are re-parented to the copy, while the nested types below are cloned
				// without a container being set.
				ncon.Container = c;
				c.Constructors.Add(ncon);
			}
			
			Field nf;
			foreach(Field f in this.Fields)
			{
				nf = f.Clone() as Field;
				nf.Container = c;
				c.Fields.Add(nf);
			}
			
			Indexer ni;
			foreach(Indexer i in this.Indexers)
			{
				ni = i.Clone() as Indexer;
				ni.Container = c;
				c.Indexers.Add(ni);
			}

			OperatorConverter noc;
			foreach(OperatorConverter oc in this.OperatorConverters)
			{
				noc = oc.Clone() as OperatorConverter;
				noc.Container = c;
				c.OperatorConverters.Add(noc);
			}

			Interface ninr;
			foreach(Interface inr in NestedInterfaces)
			{
				ninr = inr.Clone() as Interface;
				c.NestedInterfaces.Add(ninr);
			}
			
			Struct nstr;
			foreach(Struct str in NestedStructs)
			{
				nstr = str.Clone() as Struct;
				c.NestedStructs.Add(nstr);
			}
			
			Class ncls;
			foreach(Class cls in NestedClasses)
			{
				ncls = cls.Clone() as Class;
				c.NestedClasses.Add(ncls);
			}
			
			Delegate ndel;
			foreach(Delegate del in NestedDelegates)
			{
				ndel = del.Clone() as Delegate;
				c.NestedDelegates.Add(ndel);
			}

			Enumerator ne;
			foreach(Enumerator e in NestedEnumerators)
			{
				ne = e.Clone() as Enumerator;
				c.NestedEnumerators.Add(ne);
			}

			Property np;
			foreach(Property p in this.Properties)
			{
				np = p.Clone() as Property;
				np.Container = c;
				c.Properties.Add(np);
			}
			
			Method nm;
			foreach(Method m in this.Methods)
			{
				nm = m.Clone() as Method;
				nm.Container = c;
				c.Methods.Add(nm);
			}

			Event ne2;
			foreach(Event e in this.Events)
			{
				ne2 = e.Clone() as Event;
				ne2.Container = c;
				c.Events.Add(ne2);
			}
				
			return c;
		}
		
		/// <summary>
		/// This and the other Has methods below scan their list in order and stop at the first item
		/// that Equals the argument, so the result depends on how each member type defines Equals.
		/// </summary>
		public bool HasField(Field f)
		{
			foreach(Field x in fields)
			{
				if(x.Equals(f))
					return true;
			}
			return false;
		}
		
		public bool HasConstructor(Constructor c)
		{
			foreach(Constructor x in constructors)
			{
				if(x.Equals(c))
					return true;
			}
			return false;
		}
		
		public bool HasOperatorConverter(OperatorConverter o)
		{
			foreach(OperatorConverter x in operatorconverters)
			{
				if(x.Equals(o))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Looks only among the nested delegates.
		/// </summary>
		public bool HasDelegate(Delegate d)
		{
			foreach(Delegate x in nesteddelegates)
			{
				if(x.Equals(d))
					return true;
			}
			return false;
		}
	}
}
