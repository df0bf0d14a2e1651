/*
 * Provides the shared base for formatters, the Find record that pairs a regex match with the text
 * block found for it, and Finds, a typed list of them. Finds stores each Find boxed in
 * CollectionBase's list and casts back on the way out.
 */
using System;

namespace DralaLin.Code.Utilities
{
	/// <summary>
	/// Base class for source code formatters.
	/// </summary>
	public abstract class CodeFormater : ICodeFormater
	{
		public abstract string FormatCode( string code );

		/// <summary>
		/// Subclasses repeat this string once per brace level, so changing it changes the
		/// indentation unit.
		/// </summary>
		protected string tabchar = "\t";
		
		protected CodeFormater()
		{
		}
	}

	/// <summary>
	/// A regular expression match together with the text block it belongs to.
	/// </summary>
	[Serializable]
	internal struct Find
	{
		/// <summary>
		/// Holds either the match's own value, the brace block that follows it, or an empty string
		/// when no block was found.
		/// </summary>
		public string Text;
		public System.Text.RegularExpressions.Match Match;

		public Find( System.Text.RegularExpressions.Match match, string text )
		{
			Match = match;
			Text = text;
		}
	}

	/// <summary>
	/// A collection of <see cref="Find"/> items.
	/// </summary>
	[Serializable]
	internal class Finds : System.Collections.CollectionBase
	{
		// Constructors

		public Finds() {}

		/// <summary>
		/// Copies the items one by one; as Find is a struct, each copy still shares the same Match
		/// object.
		/// </summary>
		public Finds( Finds value )
		{
			AddRange( value );
		}

		public Finds( Find[] value )
		{
			AddRange( value );
		}

		// Properties

		public Find this[int index]
		{
			// Unboxing returns a copy, so changing a field of the result does not change the
			// stored item.
			get { return (Find)List[index]; }
			set { List[index] = value; }
		}

		// Methods

		public int Add( Find value )
		{
			return List.Add( value );
		}

		public void AddRange( Find[] value )
		{
			for( int i = 0; i < value.Length; i++ )
				Add( value[i] );
		}

		public void AddRange( Finds value )
		{
			for( int i = 0; i < value.Count; i++ )
				Add( value[i] );
		}

		public bool Contains( Find value )
		{
			return List.Contains( value );
		}

		public void CopyTo( Find[] array , int index )
		{
			((System.Collections.ICollection)List).CopyTo( array, index );
		}

		/// <summary>
		/// Being private, this is reachable only inside Finds; enumeration from elsewhere goes
		/// through CollectionBase's enumerator.
		/// </summary>
		private FindEnumerator GetEnumerator()
		{
			return new FindEnumerator( this );
		}

		public int IndexOf( Find value )
		{
			return List.IndexOf( value );
		}

		public void Insert( int index, Find value )
		{
			List.Insert( index, value );
		}

		public void Remove( Find value )
		{
			List.Remove( value );
		}

		// Iterator
		private class FindEnumerator : System.Collections.IEnumerator
		{
			private System.Collections.IEnumerator baseEnumerator;
			private System.Collections.IEnumerable temp;
		
			/// <summary>
			/// Wraps the collection's non-generic enumerator; the typed Current casts each boxed
			/// item back to Find.
			/// </summary>
			public FindEnumerator( Finds mappings )
			{
				this.temp = mappings;
				this.baseEnumerator = temp.GetEnumerator();
			}

			public Find Current
			{
				get { return (Find)( baseEnumerator.Current ); }
			}
			object System.Collections.IEnumerator.Current
			{
				get { return baseEnumerator.Current; }
			}

			public bool MoveNext()
			{
				return baseEnumerator.MoveNext();
			}
			bool System.Collections.IEnumerator.MoveNext()
			{
				return baseEnumerator.MoveNext();
			}

			public void Reset()
			{
				baseEnumerator.Reset();
			}
			void System.Collections.IEnumerator.Reset()
			{
				baseEnumerator.Reset();
			}
		}
	}
}
