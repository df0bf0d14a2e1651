using System;
using System.Collections;
using System.Xml;

namespace DralaLin.Code.Xml
{
	/// <summary>
	/// A collection of Attibutes types that adhere to the type of CollectionBase.
	/// </summary>
	[Serializable]
	public class XmlTypeAttributes: CollectionBase {
	
		/// <summary>
		/// Creates a new instance of the Attributes object.
		/// <para>Use the Add method to add New Attribute objects directly to this object.</para>
		/// </summary>
		public XmlTypeAttributes() {
		}

		/// <summary>
		/// Creates a new instance of the Attributes object and adds the attributes it contains into this new instance.
		/// </summary>
		/// <param name="value">A collection of Attribute objects to add.</param>
		public XmlTypeAttributes(XmlTypeAttributes value) {
			// A null collection throws NullReferenceException. Items go in one by one through Add.
			this.AddRange(value);
		}

		/// <summary>
		/// Creates a new instance of the Attributes object and adds the array of Attribute objects into the collection.
		/// </summary>
		/// <param name="value">An array of Attribute objects to add.</param>
		public XmlTypeAttributes(XmlTypeAttribute[] value) {
			this.AddRange(value);
		}

		/// <summary>
		/// Gets or sets an Attribute object at the specified 0 based index.
		/// </summary>
		public XmlTypeAttribute this[int index]  {
			get { return (XmlTypeAttribute)List[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Adds a new Attribute object to the collection.
		/// </summary>
		public int Add(XmlTypeAttribute value){
			// Duplicates are kept, unlike XmlTypeNamespaces.Add. CollectionBase rejects a null
			// value with ArgumentNullException. The return value is the new 0 based index.
			return List.Add(value);
		}

		/// <summary>
		/// Adds an array of Attribute objects to this object.
		/// </summary>
		public void AddRange(XmlTypeAttribute[] value){
			for (int i = 0; i < value.Length; i++)
			{
				Add(value[i]);
			}
		}

		/// <summary>
		/// Adds a collection of Attributes to this collection.
		/// </summary>
		public void AddRange(XmlTypeAttributes value){
			// Count is read on every pass, so value must not be this collection: each Add raises
			// Count and the loop would never end.
			for (int i = 0; i < value.Count; i++)
			{
				Add(value[i]);
			}
		}

		/// <summary>
		/// Checks to see whether or not a given Attribute object exists in the collection.
		/// </summary>
		/// <param name="value">An Attribute object to check for in the collection.</param>
		public bool Contains(XmlTypeAttribute value){
			// Matching uses the Equals of XmlTypeAttribute.
			return List.Contains(value);
		}

		/// <summary>
		/// copies the Attributes in this collection into an array.
		/// </summary>
		/// <param name="array">An array to copy Attribute objects into.</param>
		/// <param name="index">An integer representing the 0 based index to begin copying into the array.</param>
		public void CopyTo(XmlTypeAttribute[] array, int index){
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Returns the position in the collection of a specified attribute object.
		/// </summary>
		/// <param name="value">An Attribute object.</param>
		/// <returns>An integer representing the 0 based index of the Attibute object.</returns>
		public int IndexOf(XmlTypeAttribute value){
			return List.IndexOf(value);
		}

		/// <summary>
		/// Inserts an Attribute object at a specified 0 based index in the collection.
		/// </summary>
		public void Insert(int index, XmlTypeAttribute value){
			List.Insert(index, value);
		}

		/// <summary>
		/// Removes an Attribute object from the collection.
		/// </summary>
		public void Remove(XmlTypeAttribute value){
			// Matching uses Equals, not reference identity. CollectionBase throws
			// ArgumentException when no item matches.
			List.Remove(value);
		}
	}
}
