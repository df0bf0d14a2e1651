using System;
using System.Collections;
using System.Xml;

namespace DralaLin.Code.Xml
{
	/// <summary>
	/// A collection of XmlTypeInfo Elements
	/// </summary>
	[Serializable]
	public class XmlTypeInfos: CollectionBase
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public XmlTypeInfos()
		{
		}

		/// <summary>
		/// Creates a new instance of this collection, and adds the XmlTypeInfos passed into this new collection.
		/// </summary>
		/// <param name="value">XmlTypeInfos Elements to add to this new collection.</param>
		public XmlTypeInfos(XmlTypeInfos value)
		{
			// A null collection throws NullReferenceException.
			this.AddRange(value);
		}
		
		/// <summary>
		/// Creates a new instance of the collection, and adds the array of XmlTypeInfos Elements into the collection.
		/// </summary>
		/// <param name="value">XmlTypeInfos Elements to add to this new instance.</param>
		public XmlTypeInfos(XmlTypeInfo[] value)
		{
			this.AddRange(value);
		}
		
		/// <summary>
		/// Retrieves or sets a XmlTypeInfo item in the collection.
		/// </summary>
		public XmlTypeInfo this[int index]  
		{
			get {return (XmlTypeInfo)List[index];}
			set {List[index] = value;}
		}
		
		/// <summary>
		/// Adds a new item to the collection.
		/// </summary>
		/// <param name="value">XmlTypeInfo item to add.</param>
		/// <returns>The position at which the item was added.</returns>
		public int Add(XmlTypeInfo value)
		{
			// Duplicates are kept. CollectionBase rejects null with ArgumentNullException.
			return(List.Add(value));
		}
		
		/// <summary>
		/// Adds an array of XmlTypeInfo items into the collection.
		/// </summary>
		/// <param name="value">An array of XmlTypeInfo Elements.</param>
		public void AddRange(XmlTypeInfo[] value)
		{
			for (int i = 0; i < value.Length; i++)
			{
				Add(value[i]);
			}
		}
		
		/// <summary>
		/// Adds the items of a specified XmlTypeInfos into this new instance.
		/// </summary>
		/// <param name="value">XmlTypeInfos collection to add to this new collection.</param>
		public void AddRange(XmlTypeInfos value)
		{
			// Count is read on each pass, so value must not be this collection, or the loop would
			// never end.
			for (int i = 0; i < value.Count; i++)
			{
				Add(value[i]);
			}
		}
		
		/// <summary>
		/// Returns whether or not a given XmlTypeInfo Element exists in the collection.
		/// </summary>
		/// <param name="value">XmlTypeInfo Element to check for.</param>
		/// <returns>True if the specified XmlTypeInfo item exists in this collection, otherwise false.</returns>
		public bool Contains(XmlTypeInfo value)
		{
			// ArrayList matches with XmlTypeInfo.Equals, which compares contents and ignores the
			// item's own Name. So a different instance with the same structure counts as
			// contained.
			return(List.Contains(value));
		}
		
		/// <summary>
		/// Copys the XmlTypeInfo Elements in this collection to a specified array.
		/// </summary>
		/// <param name="array">XmlTypeInfo Array to add items too.</param>
		/// <param name="index">The 0 based position in the array to begin adding items at.</param>
		public void CopyTo(XmlTypeInfo[] array, int index)
		{
			List.CopyTo(array, index);
		}
		
		/// <summary>
		/// Returns the 0 based position of the specified XmlTypeInfo Element in the collection.
		/// </summary>
		/// <param name="value">The XmlTypeInfo Element to find.</param>
		/// <returns>An integer representing the 0 based position of the item in the collection.</returns>
		public int IndexOf(XmlTypeInfo value)
		{
			// Also matches by content: returns the index of the first content-equal item, or -1.
			return(List.IndexOf(value));
		}
		
		/// <summary>
		/// Inserts a XmlTypeInfo Element at a specified 0 based index.
		/// </summary>
		/// <param name="index">The 0 based index to insert the item at.</param>
		/// <param name="value">The XmlTypeInfo Element to insert.</param>
		public void Insert(int index, XmlTypeInfo value)
		{
			List.Insert(index, value);
		}
		
		/// <summary>
		/// Removes the specified Element from the collection.
		/// </summary>
		/// <param name="value">An XmlTypeInfo Element to remove.</param>
		public void Remove(XmlTypeInfo value)
		{
			// Removes the first content-equal item, which may be a different instance than value.
			// CollectionBase throws ArgumentException when none matches.
			List.Remove(value);
		}
	}
}
