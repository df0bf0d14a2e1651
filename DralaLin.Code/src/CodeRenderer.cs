using System;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace DralaLin.Code
{
	/// <summary>
	/// Represents a package of namespaces.
	/// </summary>
	[
	XmlRoot("Package")
	]
	public class Package : ICloneable
	{
		private string name;
		private Namespaces namespaces;

		/// <summary>
		/// Constructs the package.
		/// </summary>
		public Package()
		{
			// The package passes itself as the owner of its namespaces collection.
			namespaces = new Namespaces(this);
		}

		/// <summary>
		/// Constructs the package.
		/// </summary>
		/// <param name="name">The package name.</param>
		public Package(string name) : this()
		{
			this.name = name;
		}


		#region Properties

		/// <summary>
		/// The name of this package.
		/// </summary>
		[
		XmlAttribute("name")
		]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// A collection of imports namespaces.
		/// </summary>
		[
		XmlIgnore()
		]
		public StringCollection Imports
		{
			get
			{
				// Built fresh on each read as the union of the namespaces' imports, in first-seen
				// order and without repeats by exact string match. Adding to the returned
				// collection does not change the package.
				StringCollection c = new StringCollection();
				bool exists;
				foreach(Namespace n in namespaces)
				{
					foreach(String s in n.Imports)
					{
						exists = false;
						foreach(String i in c)
						{
							if(s.Equals(i))
								exists = true;
						}
						if(!exists)
						{
							c.Add(s);
						}
					}
				}
				return c;
			}
		}

		/// <summary>
		/// A collection of namespaces.
		/// </summary>
		[
		XmlArray("Namespaces"),
		XmlArrayItem("Namespace", typeof(Namespace))
		]
		public Namespaces Namespaces
		{
			get { return namespaces; }
			set
			{
				// Assigning a collection makes this package the container of every namespace in
				// it.
				namespaces = value;
				foreach(Namespace ns in namespaces)
				{
					ns.Container = this;
				}
			}
		}

		#endregion

		/// <summary>
		/// Performs a deep clone.
		/// </summary>
		/// <returns>Such a clone.</returns>
		public Object Clone()
		{
			Package p = new Package();
			// Name may be null here.
			p.Name = name == null ? null : (string)name.Clone();
			foreach(string s in Imports)
			{
				p.Imports.Add((string)s.Clone());
			}
			Namespace nspace;
			foreach(Namespace n in this.Namespaces)
			{
				nspace = n.Clone() as Namespace;
				// Cloned namespaces come back without a container, so each is pointed at the new
				// package.
				nspace.Container = p;
				p.Namespaces.Add(nspace);
			}
			return p;
		}
	}
}
