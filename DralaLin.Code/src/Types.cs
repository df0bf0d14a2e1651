using System;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace DralaLin.Code
{
	/// <summary>
	/// Represents a type.
	/// </summary>
	public interface IType : ICloneable
	{
		/// <summary>
		/// A collection of comments.
		/// </summary>
		StringCollection Comments { get; set; }

		/// <summary>
		/// A collection of attributes.
		/// </summary>
		StringCollection Attributes { get; set; }

		/// <summary>
		/// The type's visibility.
		/// </summary>
		VisibilityModifiers VisibilityModifiers { get; set; }

		/// <summary>
		/// The type's inheritance requirements.
		/// </summary>
		InheritanceModifiers InheritanceModifiers { get; set; }

		/// <summary>
		/// The name of the type.
		/// </summary>
		string Name
		{
			get; set;
		}

		/// <summary>
		/// The namespace which contains this type.
		/// </summary>
		Namespace Container
		{
			// Set by Namespace when types are assigned through its collection setters or cloned.
			// The XSLT renderer follows it to reach the enclosing package.
			get; set;
		}
	}
}
