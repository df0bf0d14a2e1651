using System;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace DralaLin.Code
{
	/// <summary>
	/// Describes a struct in a class library.
	/// </summary>
	[XmlRoot( "Struct" )]
	public class Struct : MemberContainer, IValueType, System.ICloneable
	{
		StringCollection		interfaces;
		Fields					fields;
		Constructors			constructors;
		OperatorConverters		operatorconverters;
		OperatorOverloads		operatoroverloads;

		/// <summary>
		/// Defaults to false so a struct read from XML without the immutable attribute is treated
		/// as mutable.
		/// </summary>
		bool immutable = false;

		/// <summary>
		/// Creates a new instance of <see cref="Struct"/>.
		/// </summary>
		public Struct()
		{
			// Every member collection is created here so Clone, the Has* lookups and
			// BuildDefaultConstructor can iterate without null checks.
			this.interfaces = new StringCollection();
			this.fields = new Fields( this );
			this.constructors = new Constructors( this );
			this.indexers = new Indexers( this );
			this.operatorconverters = new OperatorConverters( this );
			this.operatoroverloads = new OperatorOverloads( this );
		}

		/// <summary>
		/// Creates a new instance of <see cref="Struct"/>.
		/// with the specified name.
		/// </summary>
		public Struct( string name ) : this()
		{
			this.name = name;
		}

		/// <summary>
		/// Creates a new instance of <see cref="Struct"/>.
		/// with the specified name and visibility modifier.
		/// </summary>
		public Struct( string name, VisibilityModifiers vmod ) : this( name )
		{
			visibilitymodifiers = vmod;
		}

		/// <summary>
		/// Creates a new instance of <see cref="Struct"/>.
		/// with the specified name, visibility modifier and parent container.
		/// </summary>
		public Struct( string name, VisibilityModifiers vmod, Namespace container ) : this( name, vmod )
		{
			this.container = container;
		}

		/// <summary>
		/// Gets or sets whether the <see cref="Struct"/> is immutable.
		/// </summary>
		[XmlAttribute( "immutable" )]
		public bool IsImmutable
		{
			get { return immutable; }
			set { immutable = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="DralaLin.Code.InheritanceModifiers"/> for this <see cref="Struct"/>.
		/// </summary>
		[XmlAttribute( "inheritancemodifiers" )]
		public override DralaLin.Code.InheritanceModifiers InheritanceModifiers
		{
			get { return inheritancemodifiers; }
			set
			{
				// Same rule as Interface: any abstract, override, sealed or virtual bit makes the
				// setter throw.
				if
				(
					FlagModifierEvaluator.Is( value, DralaLin.Code.InheritanceModifiers.Abstract )
					|| FlagModifierEvaluator.Is( value, DralaLin.Code.InheritanceModifiers.Override )
					|| FlagModifierEvaluator.Is( value, DralaLin.Code.InheritanceModifiers.Sealed )
					|| FlagModifierEvaluator.Is( value, DralaLin.Code.InheritanceModifiers.Virtual )
				)
				{
					throw new ArgumentException( "Delegate cannot be marked abstract, override, sealed or virtual." );
				}

				inheritancemodifiers = value;
			}
		}

		/// <summary>
		/// Gets or sets the interfaces that this <see cref="Struct"/> inherits from.
		/// </summary>
		[XmlArray("ParentInterfaces"), XmlArrayItem( "ParentInterface" , typeof ( System.String ) )]
		public System.Collections.Specialized.StringCollection Interfaces
		{
			get { return interfaces; }
			set { interfaces = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="Fields"/> that are part of this <see cref="Struct"/>.
		/// </summary>
		[XmlArray("Fields"), XmlArrayItem( "Field", typeof( Field ) ) ]
		public Fields Fields
		{
			get { return fields; }
			set { fields = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="Constructors"/> that are part of this <see cref="Struct"/>.
		/// </summary>
		[XmlArray( "Constructors" ), XmlArrayItem( "Constructor", typeof( Constructor ) ) ]
		public Constructors Constructors
		{
			get { return constructors; }
			set { constructors = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="OperatorConverters"/> that are part of this <see cref="Struct"/>.
		/// </summary>
		[XmlArray("OperatorConverters"), XmlArrayItem( "OperatorConverter", typeof( OperatorConverter ) ) ]
		public OperatorConverters OperatorConverters
		{
			get { return operatorconverters; }
			set { operatorconverters = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="OperatorOverloads"/> that are part of this <see cref="Struct"/>.
		/// </summary>
		[XmlArray( "OperatorOverloads" ), XmlArrayItem( "OperatorOverload", typeof( OperatorOverload ) ) ]
		public OperatorOverloads OperatorOverloads
		{
			get { return operatoroverloads; }
			set { operatoroverloads = value; }
		}

		#region ICloneable Implementations

		/// <summary>
		/// Creates a new <see cref="Object"/> that is a deep copy of the current <see cref="Struct"/>.
		/// </summary>
		/// <returns>A new <see cref="Object"/> that is a deep copy of this <see cref="Struct"/>.</returns>
		public override object Clone()
		{
			Struct s = new Struct();
			s.Name = this.Name;
			s.IsImmutable = this.IsImmutable;

			foreach( string p in this.Interfaces )
			{
				s.Interfaces.Add( p );
			}

			foreach( string a in this.Attributes )
			{
				s.Attributes.Add( a );
			}

			foreach( string m in this.Comments )
			{
				s.Comments.Add( m );
			}

			// Each cloned member gets the copy as its Container before being added, so the copy
			// owns its own members.
			foreach( Constructor c in this.constructors )
			{
				Constructor c2 = c.Clone() as Constructor;
				c2.Container = s;
				s.Constructors.Add( c2 );
			}

			foreach( Field f in this.fields )
			{
				Field f2 = f.Clone() as Field;
				f2.Container = s;
				s.Fields.Add( f2 );
			}

			foreach( Indexer i in this.indexers )
			{
				Indexer i2 = i.Clone() as Indexer;
				i2.Container = s;
				s.Indexers.Add( i2 );
			}

			foreach( OperatorConverter o in this.operatorconverters )
			{
				OperatorConverter o2 = o.Clone() as OperatorConverter;
				o2.Container = s;
				s.OperatorConverters.Add( o2 );
			}

			foreach( OperatorOverload o in this.operatoroverloads )
			{
				OperatorOverload o2 = o.Clone() as OperatorOverload;
				o2.Container = s;
				s.OperatorOverloads.Add( o2 );
			}

			foreach( Property p in this.Properties )
			{
				Property p2 = p.Clone() as Property;
				p2.Container = s;
				s.Properties.Add( p2 );
			}

			foreach( Method m in this.Methods )
			{
				Method m2 = m.Clone() as Method;
				m2.Container = s;
				s.Methods.Add( m2 );
			}

			foreach( Event e in this.Events )
			{
				Event e2 = e.Clone() as Event;
				e2.Container = s;
				s.Events.Add( e2 );
			}

			// Modifiers are set last, after all members are copied; the setter validates them
			// again.
			s.InheritanceModifiers = this.InheritanceModifiers;
			s.VisibilityModifiers = this.VisibilityModifiers;

			return s;
		}

		#endregion

		/// <summary>
		/// Indicates whether or not a <see cref="Field"/> already exists in the
		/// <see cref="Struct"/>'s <see cref="Fields"/>.
		/// </summary>
		/// <param name="f">The <see cref="Field"/> to look for.</param>
		/// <returns>True if the <see cref="Field"/> already exists in the <see cref="Struct"/>'s
		/// <see cref="Fields"/>.</returns>
		public bool HasField( Field f )
		{
			// Uses Equals, so the result depends on how Field defines equality; with reference
			// equality only the same instance matches.
			foreach( Field ff in fields )
			{
				if( ff.Equals( f ) ) return true;
			}
			return false;
		}

		/// <summary>
		/// Indicates whether or not a <see cref="Constructor"/> already exists in the
		/// <see cref="Struct"/>'s <see cref="Constructors"/>.
		/// </summary>
		/// <param name="c">The <see cref="Constructor"/> to look for.</param>
		/// <returns>True if the <see cref="Constructor"/> already exists in the <see cref="Struct"/>'s
		/// <see cref="Constructors"/>.</returns>
		public bool HasConstructor( Constructor c )
		{
			foreach( Constructor ctor in constructors )
			{
				if( ctor.Equals( c ) ) return true;
			}
			return false;
		}

		/// <summary>
		/// Indicates whether or not a <see cref="OperatorConverter"/> already exists in the
		/// <see cref="Struct"/>'s <see cref="OperatorConverters"/>.
		/// </summary>
		/// <param name="o">The <see cref="OperatorConverter"/> to look for.</param>
		/// <returns>True if the <see cref="OperatorConverter"/> already exists in the <see cref="Struct"/>'s
		/// <see cref="OperatorConverters"/>.</returns>
		public bool HasOperatorConverter( OperatorConverter o )
		{
			foreach( OperatorConverter oo in operatorconverters )
			{
				if( oo.Equals( o ) ) return true;
			}
			return false;
		}

		/// <summary>
		/// Indicates whether or not a <see cref="OperatorOverload"/> already exists in the
		/// <see cref="Struct"/>'s <see cref="OperatorOverloads"/>.
		/// </summary>
		/// <param name="o">The <see cref="OperatorOverload"/> to look for.</param>
		/// <returns>True if the <see cref="OperatorOverload"/> already exists in the <see cref="Struct"/>'s
		/// <see cref="OperatorOverloads"/>.</returns>
		public bool HasOperatorOverload( OperatorOverload o )
		{
			foreach( OperatorOverload oo in operatoroverloads )
			{
				if( oo.Equals( o ) ) return true;
			}
			return false;
		}

		/// <summary>
		/// Builds a default <see cref="Constructor"/> from all the <see cref="Struct"/>'s
		/// <see cref="Fields"/>.
		/// </summary>
		public void BuildDefaultConstructor()
		{
			// Does nothing when any constructor already exists, so calling it twice adds only one
			// constructor.
			if( this.constructors == null || this.constructors.Count == 0 )
			{
				// The new collection is made with no owner argument, unlike the one made in the
				// parameterless constructor.
				this.constructors = new Constructors();
				Constructor c = new Constructor();

				foreach( Field f in this.fields )
				{
					// Parameters follow field order; for fields x and y of type int the
					// constructor takes (int x, int y), keeping each field's Array setting.
					Parameter p = new Parameter( f.Name, f.Type );
					p.Array = f.Array;
					c.Parameters.Add( p );
				}

				// Set after the parameters are added so the constructor belongs to this struct.
				c.Container = this;
				this.constructors.Add( c );
			}
		}

		/// <summary>
		/// Copies all the <see cref="Event"/>, <see cref="Indexer"/>, <see cref="Method"/> and
		/// <see cref="Property"/> members to this <see cref="Struct"/>.
		/// </summary>
		/// <param name="ntr">The <see cref="Interface"/> containing the members to copy.</param>
		public void Implement( Interface ntr )
		{
			// Members are cloned, and adding them to this struct's collections makes it their
			// Container. Nothing is checked for duplicates, so calling this twice adds every
			// member twice.
			foreach( Event e in ntr.Events )
			{
				this.Events.Add( e.Clone() as Event );
			}
			foreach( Indexer i in ntr.Indexers )
			{
				this.Indexers.Add( i.Clone() as Indexer );
			}
			foreach( Method m in ntr.Methods )
			{
				this.Methods.Add( m.Clone() as Method );
			}
			foreach( Property p in ntr.Properties )
			{
				this.Properties.Add( p.Clone() as Property );
			}
		}
	}
}
