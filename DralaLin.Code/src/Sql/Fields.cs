using System;
using System.Collections;

namespace DralaLin.Code.Sql
{
	/// <summary>
	/// Represents a collection of TableField objects.
	/// </summary>
	[Serializable()]
	class Fields : System.Collections.CollectionBase
	{
		/// <summary>
		/// Initializes a new instance of Fields.
		/// </summary>
		public Fields() : base(){}
		
		/// <summary>
		/// Initializes a new instance of Fields based on another Fields.
		/// </summary>
		/// <param name="value">A Fields from which the contents are copied</param>
		public Fields(Fields value) : base()
		{
			// Only references are copied, so both collections share the same TableField objects. A
			// null value throws NullReferenceException.
			this.AddRange(value);
		}
		
		/// <summary>
		/// Initializes a new instance of Fields containing any array of TableField objects.
		/// </summary>
		/// <param name="value">A array of TableField objects with which to intialize the collection</param>
		public Fields(TableField[] value) : base()
		{
			this.AddRange(value);
		}

		/// <summary>
		/// Gets a TableField from the Fields collection.
		/// </summary>
		public TableField this[int index]
		{
			// The cast throws InvalidCastException if an element of another type was added through
			// the untyped IList interface.
			get { return (TableField)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Adds a TableField object to the end of the Fields collection.
		/// </summary>
		/// <param name="value">The TableField object to be added to the end of the Fields collection.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		public int Add(TableField value)
		{
			// This goes through CollectionBase's validation, so a null value is rejected with
			// ArgumentNullException. The returned index equals Count before the add.
			return List.Add(value);
		}

		/// <summary>
		/// Adds the elements of an array to the end of this Fields.
		/// </summary>
		/// <param name="value">The array whose elements are to be added to the end of this Fields.</param>
		public void AddRange(TableField[] value)
		{
			// Elements are added one at a time, so if one is rejected, the ones before it stay in
			// the collection.
			for(int i = 0; i < value.Length; i++)
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Adds the elements of an Fields to the end of this Fields.
		/// </summary>
		/// <param name="value">The Fields whose elements are to be added to the end of this Fields.</param>
		public void AddRange(Fields value)
		{
			for(int i = 0; i < value.Count; i++)
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Gets a value indicating whether a Fields contains a specific TableField object.
		/// </summary>
		/// <param name="value">The TableField object to locate.</param>
		/// <returns>true if the Fields contains the specified object; otherwise, false.</returns>
		/// <remarks>If the value parameter is null, the return value is false.</remarks>
		public bool Contains(TableField value)
		{
			// Matching uses Equals on TableField, not reference identity unless Equals is left as
			// the default.
			return List.Contains(value);
		}

		/// <summary>
		/// Copies the Fields TableField array to the given array, starting at the given index.
		/// </summary>
		/// <param name="array">The array used to copy items to.</param>
		/// <param name="index">The index of the array to start copying to.</param>
		public void CopyTo(TableField[] array, int index)
		{
			((System.Collections.ICollection)List).CopyTo(array, index);
		}

		/// <summary>
		/// Returns the index of a TableField object in the Fields collection.
		/// </summary>
		/// <param name="value">The TableField object to locate.</param>
		/// <returns>The index of the element located in the Fields, if found; otherwise, -1.</returns>
		public int IndexOf(TableField value)
		{
			// This returns the first match by Equals, or -1 when there is none.
			return List.IndexOf(value);
		}

		/// <summary>
		/// Inserts a TableField object into the Fields collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index where value should be inserted.</param>
		/// <param name="value">The TableField object to insert into the Fields collection.</param>
		public void Insert(int index, TableField value)
		{
			// The index may range from 0 to Count, and Count appends. Later elements shift up by
			// one.
			List.Insert(index, value);
		}

		/// <summary>
		/// Returns an enumerator that can iterate through the Fields collection.
		/// </summary>
		/// <returns>An enumerator that can iterate through the Fields collection.</returns>
		private TableFieldEnumerator GetEnumerator()
		{
			return new TableFieldEnumerator(this);
		}

		/// <summary>
		/// Removes a specific TableField object from the FieldsCollection.
		/// </summary>
		/// <param name="value">The TableField object to be removed from the FieldsCollection.</param>
		public void Remove(TableField value)
		{
			// Matching uses Equals, and only the first match is removed. CollectionBase throws
			// ArgumentException when the value is not in the collection.
			List.Remove(value);
		}

		/// <summary>
		/// Implements an enumerator of FieldsCollection.
		/// </summary>
		private class TableFieldEnumerator : IEnumerator
		{
			private IEnumerator baseEnumerator;
			private IEnumerable temp;

			public TableFieldEnumerator(Fields mappings)
			{
				// Casting to IEnumerable calls the public enumerator inherited from
				// CollectionBase, not the private GetEnumerator of Fields, so this does not
				// recurse back into TableFieldEnumerator.
				this.temp = mappings;
				this.baseEnumerator = temp.GetEnumerator();
			}

			public TableField Current
			{
				get	{ return (TableField)(baseEnumerator.Current);}
			}

			object IEnumerator.Current
			{
				get	{ return baseEnumerator.Current; }
			}		

			#region IEnumerator Members

			public bool MoveNext()
			{
				return	baseEnumerator.MoveNext();
			}

			bool IEnumerator.MoveNext()
			{
				return baseEnumerator.MoveNext();
			}

			public void Reset()
			{
				this.baseEnumerator.Reset();	
			}	

			void IEnumerator.Reset()
			{
				this.baseEnumerator.Reset();	
			}	

			#endregion
		}
	}
}
