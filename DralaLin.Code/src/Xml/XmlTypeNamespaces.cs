using System;
using System.Collections;
using System.Xml;

namespace DralaLin.Code.Xml
{
	/// <summary>
	/// Defines a collection of xml namespaces to apply to an XmlType.
	/// </summary>
	[Serializable]
	public class XmlTypeNamespaces: CollectionBase {
		///<summary>Creates a new instance of this collection.</summary>
		public XmlTypeNamespaces() {
		}
		/// <summary>
		/// Creates a new instance of the collection and adds the namespaces in the current namespaces collection.
		/// </summary>
		/// <param name="value">Defines the namespaces to construct this collection from.</param>
		public XmlTypeNamespaces(XmlTypeNamespaces value) {
			// Items pass through Add, so duplicates in value are dropped.
			this.AddRange(value);
		}
		/// <summary>
		/// Creates a new instance of the collection and adds the namespaces in the current namespaces collecdtion.
		/// </summary>
		/// <param name="value">Defines the namespaces to construct this collection from.</param>
		public XmlTypeNamespaces(XmlTypeNamespace[] value) {
			this.AddRange(value);
		}
		/// <summary>
		/// Retrieves or defines the namespace key at a specific 0 based index.
		/// </summary>
		public XmlTypeNamespace this[int index]  {
			get { return (XmlTypeNamespace)List[index]; }
			// The indexer setter and Insert skip the duplicate check, so duplicates can still
			// enter the collection.
			set { List[index] = value; }
		}
		/// <summary>
		/// Adds an Namespace object to this collection.
		/// </summary>
		/// <param name="value">The namesapce to add.</param>
		public int Add(XmlTypeNamespace value) {
			// Linear scan: Add costs one Equals per stored item, so an AddRange of n new items
			// makes up to n(n-1)/2 comparisons, e.g. 45 for 10.
			foreach(XmlTypeNamespace fns in this.List)
			{
				if(fns.Equals(value))
				{
					// A duplicate, by XmlTypeNamespace.Equals, is not added and 0 is returned
					// instead of the existing item's index. So the result cannot tell a skipped
					// duplicate from an item at index 0.
					return 0;
				}
			}
			return List.Add(value);
		}
		/// <summary>
		/// Adds an array of Namespace objects to this collection.
		/// </summary>
		public void AddRange(XmlTypeNamespace[] value) {
			for (int i = 0; i < value.Length; i++)
			{
				Add(value[i]);
			}
		}
		/// <summary>
		/// Adds the namespaces contained within another namecollection into this one.
		/// </summary>
		/// <param name="value">The collection of all namespaces you want to add.</param>
		public void AddRange(XmlTypeNamespaces value) {
			// Passing this collection to itself still ends: every item is a duplicate, so Count
			// does not grow.
			for (int i = 0; i < value.Count; i++)
			{
				Add(value[i]);
			}
		}

		/// <summary>
		/// Returns whether or not the given namespace is already contained in this collection.
		/// </summary>
		/// <param name="value">The namespace to check for in this collection.</param>
		public bool Contains(XmlTypeNamespace value) {
			return List.Contains(value);
		}

		/// <summary>
		/// Searches the collection for a Namespace object based on its space value.
		/// </summary>
		/// <param name="space">String value of the namespace to search the collection for.</param>
		/// <returns>The first Namespace object that matches the specified criteria, otherwise null if no match exists.</returns>
		public XmlTypeNamespace GetBySpace(string space)
		{
			foreach(XmlTypeNamespace ns in this.List)
			{
				// string.Equals is ordinal and case-sensitive, and the first match wins. A stored
				// namespace with a null Space throws NullReferenceException.
				if (ns.Space.Equals(space))
				{
					return ns;
				}
			}
			return null;
		}
		/// <summary>
		/// Returns the name of a namespace based on the given associated space.
		/// </summary>
		/// <param name="space">The space of the namespace, usually the url.</param>
		/// <returns>The nickname/name of the namespace that is linked to the specified space.</returns>
		public string GetName(string space)
		{
			XmlTypeNamespace ns = this.GetBySpace(space);
			// Null here means no namespace has this space. A stored null Name also yields null.
			if (ns == null) return null;
			return ns.Name;
		}
		/// <summary>
		/// Searches the collection for a Namespace object based on its name value.
		/// </summary>
		/// <param name="name">String value of the namespace to search the collection for.</param>
		/// <returns>The first Namespace object that matches the specified criteria, otherwise null if no match exists.</returns>
		public XmlTypeNamespace GetByName(string name)
		{
			foreach(XmlTypeNamespace ns in this.List)
			{
				// Same rules as GetBySpace, but matching on Name.
				if (ns.Name.Equals(name))
				{
					return ns;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the space of a namespace based on the given associated Name.
		/// </summary>
		/// <param name="name">The name of the namespace</param>
		/// <returns>The space of the namespace that is linked to the specified name.</returns>
		public string GetSpace(string name)
		{
			XmlTypeNamespace ns = this.GetByName(name);
			if (ns == null) return null;
			return ns.Space;
		}

		///<summary>Copies the contents of one Namesapce Collection into a passed XmlTypeNamespace.</summary>
		///<param name="array">The XmlTypeNamespace Collection to Copy the contents of this Collection into.</param>
		///<param name="index">An integer value denoté a particular Item location (0 based).</param>
		public void CopyTo(XmlTypeNamespace[] array, int index) {
			List.CopyTo(array, index);
		}
		/// <summary>
		/// Called to determine the position of a specific XmlTypeNamespace Element in the set based on the pass object.
		/// </summary>
		/// <param name="value">An XmlTypeNamespace Element</param>
		/// <returns>Returns an integer value of 0 based location of the passed XmlNamespace Element.</returns>
		public int IndexOf(XmlTypeNamespace value) {
			return List.IndexOf(value);
		}
		/// <summary>
		/// Inserts an XmlTypeNamespace Element into the collection at a specified 0 based position.
		/// </summary>
		/// <param name="index">The 0 based index to insert the item at.</param>
		/// <param name="value">The XmlTypeNamespace Element to insert.</param>
		public void Insert(int index, XmlTypeNamespace value) {
			// Unlike Add, there is no duplicate check here.
			List.Insert(index, value);
		}

		///<summary>Removes a specified XmlTypeNamespace Element from the collection.</summary>
		///<param name="value">An XmlTypeNamespace Element</param>
		public void Remove(XmlTypeNamespace value) {
			List.Remove(value);
		}

	}
	
}
