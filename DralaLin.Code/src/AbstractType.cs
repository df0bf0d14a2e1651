/*
 * Holds the name, visibility, inheritance modifiers, comments and owning namespace that every type
 * model shares, with defaults of Internal visibility and no inheritance modifiers. The modifier
 * and name properties are virtual, so derived types such as Class and Enumerator can reject
 * modifiers that do not apply to them.
 */
using System;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace DralaLin.Code
{
	/// <summary>
	/// This is an abstract implementation of IType.
	/// </summary>
	public abstract class AbstractType : AttributeContainer, IType, ICloneable
	{
		protected string name;
		protected VisibilityModifiers visibilitymodifiers = VisibilityModifiers.Internal;
		protected InheritanceModifiers inheritancemodifiers = InheritanceModifiers.None;
		protected StringCollection comments = new StringCollection();

		protected Namespace container;
		
		protected AbstractType()
		{
		}
		
		/// <summary>
		/// Left out of XML serialization, so a deserialized type has no container until one is
		/// assigned.
		/// </summary>
		[XmlIgnore()]
		public virtual Namespace Container
		{
			get
			{
				return container;
			}
			set
			{
				container = value;
			}
		}
		
		[XmlArray("Comments"), XmlArrayItem("Comment", typeof(string))]
		public StringCollection Comments
		{
			get
			{
				return comments;
			}
			set
			{
				comments = value;
			}
		}
		
		[XmlAttribute("visibilitymodifiers")]
		public virtual VisibilityModifiers VisibilityModifiers
		{
			get
			{
				return visibilitymodifiers;
			}
			set
			{
				visibilitymodifiers = value;
			}
		}

		[XmlAttribute("inheritancemodifiers")]
		public virtual InheritanceModifiers InheritanceModifiers
		{
			get
			{
				return inheritancemodifiers;
			}
			set
			{
				
				inheritancemodifiers = value;
			}
		}
		
		[XmlAttribute("name")]
		public virtual string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
	}
}
