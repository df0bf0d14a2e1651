/*
 * Models an enum declaration: its underlying primitive type, whether it is a plain or flags enum,
 * and its named values. Setting EnumeratorType keeps a Flags attribute in step with that choice.
 * GenerateValues fills in unset values, which HasValues and HasAllValues then inspect.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code
{
	/// <summary>
	/// This class represents source code metadata of a C# enumerator.
	/// </summary>
	public class Enumerator : AbstractType, IValueType
	{
		/// <summary>
		/// The underlying type defaults to Int and the kind to Normal.
		/// </summary>
		private PrimativeType parent = PrimativeType.Int;
		private EnumeratorType enumeratortype = EnumeratorType.Normal;
		private EnumeratorValues values = new EnumeratorValues();
		
		public Enumerator() : base()
		{
		}
		
		public Enumerator(string name) : this()
		{
			this.name = name;
		}
		
		public Enumerator(string name, VisibilityModifiers vmod) : this(name)
		{
			this.visibilitymodifiers = vmod;
		}
		
		public Enumerator(string name, VisibilityModifiers vmod, Namespace container) : this(name, vmod)
		{
			this.container = container;
		}
		
		public Enumerator(string name, VisibilityModifiers vmod, Namespace container, PrimativeType parent, EnumeratorType type) : this(name, vmod, container)
		{
			this.parent = parent;
			// Set through the property rather than the field, so a Flagged type also gets the
			// Flags attribute.
			this.EnumeratorType = type;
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
				// Any of abstract, override, sealed or virtual makes the setter throw and keeps
				// the previous value.
				if(FlagModifierEvaluator.Is(value, InheritanceModifiers.Abstract) || FlagModifierEvaluator.Is(value, InheritanceModifiers.Override) || FlagModifierEvaluator.Is(value, InheritanceModifiers.Sealed) || FlagModifierEvaluator.Is(value, InheritanceModifiers.Virtual))
					throw new ArgumentException("Delegate cannot be marked abstract, override, sealed or virtual.");
				inheritancemodifiers = value;
			}
		}
		
		[XmlAttribute("parenttype")]
		public PrimativeType Parent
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
		
		[XmlAttribute("enumtype")]
		public EnumeratorType EnumeratorType
		{
			get
			{
				return enumeratortype;
			}
			set
			{
				enumeratortype = value;
				if(value == EnumeratorType.Flagged)
				{
					if(!Attributes.Contains("Flags")) 
						Attributes.Add("Flags");
				}
				else
				{
					foreach(string s in Attributes)
					{
						if(s.Equals("Flags"))
						{
							Attributes.Remove("Flags");
							// Leaving the loop right after Remove stops the enumeration before it
							// would run over the changed collection.
							break;
						}
					}
				}
			}
		}
		
		[XmlArray("EnumeratorValues"), XmlArrayItem("EnumeratorValue", typeof(EnumeratorValue))]
		public EnumeratorValues Values
		{
			get
			{
				return values;
			}
			set
			{
				values = value;
			}
		}
		
		public override object Clone()
		{
			Enumerator e = new Enumerator();
			
			e.Name = Name;
			e.Parent = Parent;
			// EnumeratorType is copied before the attributes because its setter may already add
			// Flags; the Contains check below then keeps Flags from appearing twice.
			e.EnumeratorType = this.EnumeratorType;
			
			foreach(string s in Attributes)
			{
				if(!e.Attributes.Contains(s))
					e.Attributes.Add(s);
			}
			foreach(string s in Comments)
				e.Comments.Add(s);

			foreach(EnumeratorValue v in Values)
				e.Values.Add(v.Clone() as EnumeratorValue);
			
			e.InheritanceModifiers = this.InheritanceModifiers;
			e.VisibilityModifiers = this.VisibilityModifiers;
			
			return e;
		}
		
		/// <summary>
		/// Gives each value left at 0 the number for its position: counting 0, 1, 2 for Normal and
		/// 1, 2, 4 for Flagged, so three unset values get 0, 1, 2 or 1, 2, 4. A value already set
		/// keeps it, but the counter still moves past its position.
		/// </summary>
		public void GenerateValues()
		{
			long thisValue = (this.EnumeratorType == EnumeratorType.Flagged)? 1:0;
			
			foreach(EnumeratorValue ev in this.Values)
			{
				if(ev.Value == 0)
					ev.Value = thisValue;
				if(this.EnumeratorType == EnumeratorType.Flagged)
				{
					if(thisValue == 1)
						thisValue = 2;
					else
						thisValue = thisValue * 2;
				}
				else
					thisValue++;
			}
		}
		
		public bool HasValues()
		{
			foreach(EnumeratorValue ev in values)
			{
				if(ev.Value > 0)
					return true;
			}
			return false;
		}
		
		/// <summary>
		/// Returns false for a single value of 0 and for any 0 after the first position. The first
		/// value may be 0, so {0, 1, 2} gives true, {0, 0} gives false and an empty list gives
		/// true.
		/// </summary>
		public bool HasAllValues()
		{
			int i=0;
			if(values.Count == 1 && values[0].Value == 0)
				return false;
				
			foreach(EnumeratorValue ev in values)
			{
				if((ev.Value == 0) && i != 0)
					return false;
				i++;
			}
			
			return true;
		}
		
		public bool HasValue(EnumeratorValue ev)
		{
			foreach(EnumeratorValue evv in values)
			{
				if(evv.Equals(ev))
					return true;
			}
			return false;
		}
	}
}
