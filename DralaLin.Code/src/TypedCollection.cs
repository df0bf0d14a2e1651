using System;
using System.Xml.Serialization;

namespace DralaLin.Code
{
	/// <summary>
	/// Describes a typed collection type (instead of <see cref="CollectionBase"/>).
	/// </summary>
	[XmlRoot( "TypedCollection" )]
	public class TypedCollection : AbstractType
	{
		private string type;

#region Constructors

		/// <summary>
		/// Creates a new instance of <see cref="TypedCollection"/>.
		/// </summary>
		public TypedCollection() : base()
		{
		}

		/// <summary>
		/// Creates a new instance of <see cref="TypedCollection"/>
		/// with the specified type.
		/// </summary>
		public TypedCollection( string type ) : this()
		{
			this.type = type;
			// Derives a default plural name from the element type; the next constructor overwrites
			// it when a name is given.
			this.name = CollectionName( type, false );
		}

		/// <summary>
		/// Creates a new instance of <see cref="TypedCollection"/>
		/// with the specified type and name.
		/// </summary>
		public TypedCollection( string type, string name ) : this( type )
		{
			this.name = name;
		}

		/// <summary>
		/// Creates a new instance of <see cref="TypedCollection"/>
		/// with the specified type, name and visibility modifier.
		/// </summary>
		public TypedCollection( string type, string name, VisibilityModifiers vmod ) : this( type, name )
		{
			visibilitymodifiers = vmod;
		}
#endregion

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		[XmlAttribute( "type" )]
		public string Type
		{
			get { return type; }
			set
			{
				type = value;
				// Only fills the name when none is set, so an explicit name survives a later
				// change of type.
				if( name == null ) name = CollectionName( type, false );
			}
		}

		/// <summary>
		/// Returns the plural of a <see cref="Class"/> name.
		/// </summary>
		/// <param name="classname">The name of the type.</param>
		/// <param name="propername">Determines whether the name returned should end in "Collection" instead of being a plural.</param>
		/// <returns>Returns the plural of a class name.</returns>
		public static string CollectionName( string classname, bool propername )
		{
			// With propername, "Item" becomes "ItemCollection" and no plural rule is applied.
			if( propername ) return classname + "Collection";

			// Examples: "Entry" gives "Entries", "Class" gives "Classes", "Batch" gives "Batches",
			// "Mouse" gives "Mice", "item" gives "Items". Rules are checked in order and only
			// lowercase endings match.
			string name;

			// Special cases
			if( classname.EndsWith( "y" ) )
				name = classname.Substring( 0, classname.Length - 1 ) + "ies";
			else if( classname.EndsWith( "s" ) || classname.EndsWith( "ch" ) )
				name = classname + "es";
			else if( classname.EndsWith( "ouse" ) )
				name = classname.Substring( 0, classname.Length - 4 ) + "ice";

			// Normal rule
			else name = classname + "s";
			// Capitalizes the first letter; an empty class name makes Substring throw here.
			name = name.Substring( 0, 1 ).ToUpper() + name.Substring( 1 );

			return name;
		}

		#region ICloneable Implementations

		/// <summary>
		/// Creates a new <see cref="Object"/> that is a deep copy of the current <see cref="TypedCollection"/>.
		/// </summary>
		/// <returns>A new <see cref="Object"/> that is a deep copy of this <see cref="TypedCollection"/>.</returns>
		public override object Clone()
		{
			TypedCollection c = new TypedCollection();
			c.Name = this.Name;
			// Name is set before Type, so the Type setter keeps the copied name instead of
			// deriving one.
			c.Type = this.Type;

			foreach( string a in this.Attributes )
			{
				c.Attributes.Add( a );
			}

			foreach( string m in this.Comments )
			{
				c.Comments.Add( m );
			}

			c.InheritanceModifiers = this.InheritanceModifiers;
			c.VisibilityModifiers = this.VisibilityModifiers;

			return c;
		}

		#endregion
	}
}
