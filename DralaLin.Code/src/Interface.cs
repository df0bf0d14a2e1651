using System;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace DralaLin.Code
{
	/// <summary>
	/// Describes an interface in a class library.
	/// </summary>
	[XmlRoot( "Interface" )]
	public class Interface : MemberContainer, IReferenceType, System.ICloneable
	{
		/// <summary>
		/// Allows the listing of all parent interfaces.
		/// </summary>
		StringCollection parents;

		/// <summary>
		/// Creates a new instance of <see cref="Interface"/>.
		/// </summary>
		public Interface()
		{
			// Starts empty rather than null so Clone and XML deserialization can add parent names
			// without a null check.
			this.parents = new StringCollection();
			this.indexers = new Indexers( this );
		}

		/// <summary>
		/// Creates a new instance of <see cref="Interface"/>.
		/// with the specified name.
		/// </summary>
		public Interface( string name ) : this()
		{
			this.name = name;
		}

		/// <summary>
		/// Creates a new instance of <see cref="Interface"/>.
		/// with the specified name and visibility modifier.
		/// </summary>
		public Interface( string name, VisibilityModifiers vmod ) : this( name )
		{
			visibilitymodifiers = vmod;
		}

		/// <summary>
		/// Creates a new instance of <see cref="Interface"/>.
		/// with the specified name, visibility modifier and parent container.
		/// </summary>
		public Interface( string name, VisibilityModifiers vmod, Namespace container ) : this( name, vmod )
		{
			this.container = container;
		}

		/// <summary>
		/// Creates a new instance of <see cref="Interface"/>.
		/// with the specified name, visibility modifier, parent container and an inherited interface.
		/// </summary>
		public Interface( string name, VisibilityModifiers vmod, Namespace container, string parent ) : this( name, vmod, container )
		{
			// Replaces the collection made by the parameterless constructor, so the new interface
			// has exactly this one parent.
			this.parents = new StringCollection();
			this.parents.Add( parent );
		}

		/// <summary>
		/// Gets or sets the <see cref="DralaLin.Code.InheritanceModifiers"/> for this <see cref="Interface"/>.
		/// </summary>
		[XmlAttribute( "inheritancemodifiers" )]
		public override DralaLin.Code.InheritanceModifiers InheritanceModifiers
		{
			get { return inheritancemodifiers; }
			set
			{
				// Any one of these flags anywhere in the value rejects it, so combined values such
				// as Abstract with others also throw.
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
		///Gets or sets the interfaces that this <see cref="Interface"/> inherits from.
		/// </summary>
		[XmlArray( "ParentInterfaces" ), XmlArrayItem( "Interface" , typeof( System.String ) )]
		public System.Collections.Specialized.StringCollection Interfaces
		{
			get { return parents; }
			set { parents = value; }
		}

		#region ICloneable Implementations

		/// <summary>
		/// Creates a new <see cref="Object"/> that is a deep copy of the current <see cref="Interface"/>.
		/// </summary>
		/// <returns>A new <see cref="Object"/> that is a deep copy of this <see cref="Interface"/>.</returns>
		public override object Clone()
		{
			// Container is not copied, so the clone has no parent namespace until one is assigned.
			Interface v = new Interface();
			v.Name = this.Name;

			foreach( string p in this.Interfaces )
			{
				v.Interfaces.Add( p );
			}

			foreach( string a in this.Attributes )
			{
				v.Attributes.Add( a );
			}

			foreach( string m in this.Comments )
			{
				v.Comments.Add( m );
			}

			// Set through the property so the modifier check runs again; a value that passed on
			// the source passes here too.
			v.InheritanceModifiers = this.InheritanceModifiers;
			v.VisibilityModifiers = this.VisibilityModifiers;

			foreach( Property p in this.Properties )
			{
				Property q = p.Clone() as Property;
				// Each cloned member is pointed at the copy, not the source, so edits to the copy
				// never reach back to the original.
				q.Container = v;
				v.Properties.Add( q );
			}

			foreach( Method m in this.Methods )
			{
				Method xm = m.Clone() as Method;
				xm.Container = v;
				v.Methods.Add( xm );
			}

			foreach( Event e in this.Events )
			{
				Event e2 = e.Clone() as Event;
				e2.Container = v;
				v.Events.Add( e2 );
			}

			foreach( Indexer i in this.Indexers )
			{
				Indexer i2 = i.Clone() as Indexer;
				i2.Container = v;
				v.Indexers.Add( i2 );
			}

			return v;
		}

		#endregion
	}
}
