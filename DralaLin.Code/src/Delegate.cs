/*
 * Holds a delegate's name, return type, array flag and parameter list as XML-serializable metadata
 * built on AbstractType. Every constructor chains through the (name, type) one, so name and type
 * are set before any extra field, and the return type stays "void" unless given. Clone builds a
 * separate instance whose parameters are cloned one by one, and Equals compares name, type, array
 * flag and parameters by position.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code
{
	/// <summary>
	/// This class represents source code metadata of a C# delegate.
	/// </summary>
	[XmlRoot("Delegate")]
	public class Delegate : AbstractType, IReferenceType
	{
		private string type = "void";
		private bool array=false;
		private Parameters parameters = new Parameters();

		public Delegate() : base()
		{
		}
		
		/// <summary>
		/// Chains to the parameterless constructor first, so the field defaults and the base setup
		/// are in place before name and type are assigned.
		/// </summary>
		public Delegate(string name, string type) : this()
		{
			this.name = name;
			this.type = type;
		}
		
		public Delegate(string name, string type, bool array) : this(name, type)
		{
			this.array = array;
		}
		
		public Delegate(string name, string type, Parameters parameters) : this(name, type)
		{
			this.parameters = parameters;
		}
		
		public Delegate(string name, string type, VisibilityModifiers vmod) : this(name, type)
		{
			this.visibilitymodifiers = vmod;
		}
		
		public Delegate(string name, string type, VisibilityModifiers vmod, Namespace container) : this(name, type, vmod)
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
				// A delegate accepts only modifiers that have no meaning for inheritance, such as
				// new or static.
				if(FlagModifierEvaluator.Is(value, InheritanceModifiers.Abstract) || FlagModifierEvaluator.Is(value, InheritanceModifiers.Override) || FlagModifierEvaluator.Is(value, InheritanceModifiers.Sealed) || FlagModifierEvaluator.Is(value, InheritanceModifiers.Virtual))
					throw new ArgumentException("Delegate cannot be marked abstract, override, sealed or virtual.");
				inheritancemodifiers = value;
			}
		}
		
		[XmlAttribute("type")]
		public string Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
		
		[XmlAttribute("array")]
		public bool Array
		{
			get
			{
				return array;
			}
			set
			{
				array = value;
			}
		}

		[XmlArray("Parameters"), XmlArrayItem("Parameter", typeof(Parameter))]
		public Parameters Parameters
		{
			get
			{
				return parameters;
			}
			set
			{
				parameters = value;
			}
		}

		public override object Clone()
		{
			// The container is not copied, so a clone starts without one.
			Delegate m = new Delegate();
			
			m.Name = Name;
			m.Type = Type;
			m.Array = this.Array;
			foreach(string s in Attributes)
				m.Attributes.Add(s);
			foreach(string s in Comments)
				m.Comments.Add(s);
			foreach(Parameter p in this.Parameters)
				m.Parameters.Add(p.Clone() as Parameter);
				
			// Assigned through the property, so the same abstract/override/sealed/virtual check
			// runs for the clone.
			m.InheritanceModifiers = this.InheritanceModifiers;
			m.VisibilityModifiers = this.VisibilityModifiers;
			
			return m;
		}
		
		/// <summary>
		/// Modifiers, attributes and comments are not compared, so two delegates that differ only
		/// in those count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Returns false for null or a non-Delegate. The name is compared as well.
			Delegate d = obj as Delegate;

			if(d == null)
				return false;

			if(!string.Equals(Name, d.Name))
				return false;

			if(!type.Equals(d.Type))
				return false;
			
			if(array != d.Array)
				return false;
				
			// A count mismatch ends early, so the loop below can index both lists with the same x.
			if(this.Parameters.Count != d.Parameters.Count)
				return false;

			try
			{
				// Order matters: the same parameters in another order compare unequal, and any
				// exception thrown while comparing counts as not equal.
				for(int x=0; x<this.Parameters.Count; x++)
				{
					if(!this.Parameters[x].Equals(d.Parameters[x]))
						return false;
				}
			}
			catch
			{
				return false;
			}

			return true;
		}
	}
}
