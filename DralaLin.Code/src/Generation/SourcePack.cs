using System;
using System.Collections;
using System.Xml.Serialization;

namespace DralaLin.Code.Generation
{
    /// <summary>
    /// Pack of source code. Includes a unique name for the pack and a set of source.
    /// </summary>
    public partial class SourcePack : ICloneable
	{
		private string name;
		private string code;

        private LanguageDescription languagedescription;

		/// <summary>
		/// Create a blank instance of SourcePack.
		/// </summary>
		public SourcePack() { }
		/// <summary>
		/// Create an instance of SourcePack with a name.
		/// </summary>
		/// <param name="name">Unique name for source pack.</param>
		public SourcePack(string name)
		{
			this.name = name;
		}
        /// <summary>
		/// Create an instance fo SourcePack with a name and code.
		/// </summary>
		/// <param name="name">Unique name for source pack.</param>
		/// <param name="code">The source for this pack.</param>
		public SourcePack(string name, string code) : this(name)
		{
			this.code = code;
		}

		/// <summary>
		/// Unique name for source pack.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
        /// <summary>
		/// Actual source for this pack.
		/// </summary>
		public string Code
		{
			get { return code; }
			set { code = value; }
		}

        public LanguageDescription LanguageDescription
        {
            get { return languagedescription; }
            set { languagedescription = value; }
        }

        public object Clone()
        {
            // Builds a deep copy field by field. Name and Code must be non-null here because Clone
            // is called on each, so a pack made with the blank constructor cannot be cloned until
            // both are set.
            SourcePack sp = new SourcePack();
            sp.Name = (string)name.Clone();
            sp.Code = (string)code.Clone();
            if (languagedescription != null)
            {
                // The description is rebuilt as a new instance rather than shared, so editing the
                // clone's keywords or special words leaves the original untouched. Its Name and
                // FileExtension must also be non-null.
                sp.LanguageDescription = new LanguageDescription();
                sp.LanguageDescription.CaseSensative = languagedescription.CaseSensative;
                sp.LanguageDescription.Name = (string)languagedescription.Name.Clone();
                sp.LanguageDescription.FileExtension = (string)languagedescription.FileExtension.Clone();
                // Words are added one at a time to the new description's own lists, keeping the
                // original order.
                foreach (string w in languagedescription.Keywords )
                    sp.LanguageDescription.Keywords.Add((string)w.Clone());
                foreach (string w in languagedescription.SpecialWords)
                    sp.LanguageDescription.SpecialWords.Add((string)w.Clone());
            }
            return sp;
        }
    }

	/// <summary>
	/// Collection of source packs.
	/// </summary>
	[Serializable]
	public class SourcePacks : CollectionBase
	{
		/// <summary>
		/// Create an instance of a SourcePacks collection.
		/// </summary>
		public SourcePacks() { }
		/// <summary>
		/// Create an instance of a SourcePacks collection by using the source of another SourcePacks instance.
		/// </summary>
		/// <param name="value">Collection instance to create new collection off of.</param>
		public SourcePacks(SourcePacks value)
		{
			// Copies references only. Both collections then hold the same SourcePack objects, so a
			// change to a pack through one shows through the other. Call Clone on each pack to get
			// independent copies.
			this.AddRange(value);
		}
		/// <summary>
		/// Create an instance of a SourcePacks collection with the contents of a SourcePack array.
		/// </summary>
		/// <param name="value">Array of packs to create collection from.</param>
		public SourcePacks(SourcePack[] value)
		{
			// Adds the array's packs themselves, not clones. A null array throws when its Length
			// is read.
			this.AddRange(value);
		}
		/// <summary>
		/// SourcePack being maintained by the collection.
		/// </summary>
		public SourcePack this[int index]
		{
			get { return ((SourcePack)(List[index])); }
			set { List[index] = value; }
		}

		/// <summary>
		/// Add a value to the collection.
		/// </summary>
		/// <param name="value">Value to add.</param>
		/// <returns>The index of the added value.</returns>
		public int Add(SourcePack value)
		{
			return (List.Add(value));
		}
		/// <summary>
		/// Add array of values to current collection.
		/// </summary>
		/// <param name="value">SourcePack array to add to collection.</param>
		public void AddRange(SourcePack[] value)
		{
			for (int i = 0; (i < value.Length); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}
		/// <summary>
		/// Add values from an existing collection to current collection.
		/// </summary>
		/// <param name="value">SourcePacks collection to source from.</param>
		public void AddRange(SourcePacks value)
		{
			for (int i = 0; (i < value.Count); i = (i + 1))
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Determines if the collection contains a value.
		/// </summary>
		/// <param name="value">Value to search for.</param>
		/// <returns>True if a value exists.</returns>
		public bool Contains(SourcePack value)
		{
			// SourcePack does not override Equals, so this matches the same instance, not a pack
			// with an equal name and code.
			return (List.Contains(value));
		}
		/// <summary>
		/// Copies the collection from a specific SourcePacks collection array starting at a particular index.
		/// </summary>
		/// <param name="array">SourcePacks array to copy from.</param>
		/// <param name="index">Starting index to copy from.</param>
		public void CopyTo(SourcePack[] array, int index)
		{
			((ICollection)(this)).CopyTo(((System.Array)(array)), index);
		}
		/// <summary>
		/// Look up a value's index.
		/// </summary>
		/// <param name="value">Value to find index for.</param>
		/// <returns>Index of value.</returns>
		public int IndexOf(SourcePack value)
		{
			// Returns -1 when the pack is absent. As with Contains, matching is by instance.
			return (List.IndexOf(value));
		}
		/// <summary>
		/// Insert a new value into the collection at a particular index.
		/// </summary>
		/// <param name="index">Index to insert value into.</param>
		/// <param name="value">Value to insert.</param>
		public void Insert(int index, SourcePack value)
		{
			List.Insert(index, value);
		}
		/// <summary>
		/// Remove value from collection.
		/// </summary>
		/// <param name="value">Value to remove.</param>
		public void Remove(SourcePack value)
		{
			List.Remove(value);
		}
	}
}
