using System;

namespace DralaLin.Code.Xml
{
	/// <summary>
	/// Represents the xml generated class of an xml schema class.
	/// </summary>
	public class XmlTypeInfo: XmlInfoObject
	{
		private bool array;
		private bool text;
		private XmlTypeAttributes attributes=null;
		private XmlTypeInfos children=null;
		private string classname;
		private XmlTypeNamespaces nss = null;

		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		public XmlTypeInfo()
		{
			this.attributes = new XmlTypeAttributes();
			this.children = new XmlTypeInfos();
			this.nss = new XmlTypeNamespaces();
		}

		/// <summary>
		/// Initialize the Class.
		/// </summary>
		/// <param name="name">Defines the XML definition name of the class.</param>
		public XmlTypeInfo(string name): this()
		{
			this.name = name;
			this.classname = this.NameClass(name);
		}

		/// <summary>
		/// Defines a Parent XmlTypeInfo Class.
		/// </summary>
		/// <param name="parent">The overlaying class that will reference this new Instance.</param>
		public XmlTypeInfo(XmlTypeInfo parent): this()
		{
			// Name and ClassName stay null until Name is set.
			this.parent = parent;
		}

		/// <summary>
		/// Initializes and defines the Parent variable.
		/// </summary>
		/// <param name="parent">Defines the Parent overlaying object.</param>
		/// <param name="name">Defines the XML definition name of the class.</param>
		public XmlTypeInfo(XmlTypeInfo parent, string name) : this()
		{
			this.parent = parent;
			this.name = name;
			this.classname = this.NameClass(name);
		}

		public bool Array
		{
			get
			{
				return this.array;
			}
			set
			{
				this.array = value;
			}
		}

		public bool Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		/// <summary>
		/// Retrieves or sets the definition name of the class.
		/// </summary>
		public override string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
				// ClassName is recomputed from the new name, so a value set through ClassName is
				// lost on a later Name change.
				this.classname = this.NameClass(this.name);
			}
		}

		/// <summary>
		/// Defines the name to be used by this class.
		/// </summary>
		public string ClassName
		{
			get
			{
				return this.classname;
			}
			set
			{
				this.classname = value;
			}
		}

		public bool IsArrayContainer
		{
			get
			{
				// True only with no attributes and exactly one child whose Array flag is set. The
				// child's own contents are not checked.
				if(this.attributes.Count > 0) return false;
				if(this.children.Count != 1) return false;
				if (!this.children[0].Array) return false;
				return true;
			}
		}

		public bool IsTextContainer
		{
			get
			{
				if(this.attributes.Count > 0) return false;
				if(this.children.Count > 0) return false;
				return Text;
			}
		}

		/// <summary>
		/// Defines the type of array to be created.
		/// </summary>
		public string ArrayType
		{
			get
			{
				if (this.IsArrayContainer)
				{
					return this.children[0].ClassName;
				}
				// Returns an empty string, not null, when this is not an array container.
				return string.Empty;
			}
		}

		public string RawArrayType
		{
			get
			{
				if (this.IsArrayContainer)
				{
					return this.children[0].Name;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Defines the Namespaces of the Class.
		/// </summary>
		public XmlTypeNamespaces Namespaces
		{
			get
			{
				return this.nss;
			}
			set
			{
				this.nss=value;
			}
		}

		/// <summary>
		/// The Attributes that be is defined by the class.
		/// <example>
		/// The Definition &lt;class name="SampleClass" url="http://www.sample.example/domain/node/somepage.html"/&gt;
		/// would be represented by the following attributes collection.
		/// <code lang="c#">
		/// //Create a new Attribute with a name and a value.
		/// XmlTypeAttribute attName = new XmlTypeAttribute("name", "SampleClass");
		/// //Create a new Attribute with a name and a value.
		/// XmlTypeAttribute attUrl = new XmlTypeAttribute("url", "http://www.sample.example/domain/node/somepage.html");
		/// //Create a new instance of the Attribute collection.
		/// XmlTypeAttributes attributes = new XmlTypeAttributes();
		/// //Add the two attributes into the collection.
		/// attributes.Add(attName);
		/// attributes.Add(attUrl);
		/// //Initialize the SampleClass Variable
		/// XmlTypeInfo Class = new XmlTypeInfo("SampleClass");
		/// //Add the Attributes Collection into the class.
		/// Class.Attributes=attributes;
		/// </code>
		/// </example>
		/// </summary>
		public XmlTypeAttributes Attributes
		{
			get
			{
				return this.attributes;
			}
			set
			{
				this.attributes=value;
				// Null is replaced with an empty collection, so Count can be read without a null
				// check. The passed collection itself is stored, not copied.
				if (value==null) this.attributes = new XmlTypeAttributes();
			}
		}

		/// <summary>
		/// Defines all child classes that this class contains.
		/// </summary>
		public XmlTypeInfos Children
		{
			get
			{
				return this.children;
			}
			set
			{
				this.children=value;
				if (value==null) this.children=new XmlTypeInfos();
			}
		}

		/// <summary>
		/// Returns a legal name for the class based off of the passed name or the Name variable.
		/// </summary>
		/// <returns>A legal name for this class.</returns>
		private string NameClass(string name)
		{
			return XmlTypeLoader.CleanName(name);
		}

		/// <summary>
		/// Determines whether two tree objects are equal based on it's contents.
		/// </summary>
		/// <param name="obj">The object to compare to this object.</param>
		/// <returns>True if the objects are equal, other wise false.</returns>
		public override bool Equals(object obj)
		{
			XmlTypeInfo cmp = obj as XmlTypeInfo;
			if (cmp == null)
			{
				return false;
			}
			// Counts and flags are checked first, so a mismatch is rejected before the nested
			// loops run. The Name and ClassName of this and cmp are never compared, so two types
			// that differ only in name are equal.
			if (this.attributes.Count!=cmp.Attributes.Count)
			{
				return false;
			}
			if (this.children.Count!=cmp.children.Count)
			{
				return false;
			}
			if (this.Array!=cmp.Array)
			{
				return false;
			}
			if (this.Text!=cmp.Text)
			{
				return false;
			}
			//We found them to have the same number of items, compare the attributes.
			bool check = true;
			// Each item only needs some equal item in cmp, and one item of cmp may match several
			// of these. So attributes {a, a} and {a, b} compare equal. Only this-to-cmp is
			// searched, so {a, b} against {a, a} is false.
			foreach(XmlTypeAttribute att in this.attributes)
			{
				bool found = false;
				foreach(XmlTypeAttribute catt in cmp.Attributes)
				{
					if (att.Equals(catt))
					{
						found = true;
						break;
					}
				}
				if (!found)
				{
					check = false;
					break;
				}
			}

			foreach(XmlTypeInfo child in this.children)
			{
				bool found = false;
				foreach(XmlTypeInfo childc in cmp.Children)
				{
					// Children match by Name first, then by content through a recursive Equals
					// down the whole subtree. A child with a null Name throws
					// NullReferenceException.
					if (child.Name.Equals(childc.Name) && child.Equals(childc))
					{
						found = true;
						break;
					}
				}
				if(!found)
				{
					check = false;
					break;
				}
			}
			return check;
		}

	}
}
