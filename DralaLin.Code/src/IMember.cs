using System;
using System.Collections.Specialized;

namespace DralaLin.Code
{
	/// <summary>
	/// Represents a member of a type.
	/// </summary>
	public interface IMember : ICloneable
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
		/// The container which holds this member.
		/// </summary>
		MemberContainer Container { get; set; }

		/// <summary>
		/// The member's visibility.
		/// </summary>
		VisibilityModifiers VisibilityModifiers { get; set; }
	}
}
