using DralaLin.Code;

namespace DralaLin.Code.Xml
{
	/// <summary>
	/// Abstract class that serves as the base class 
	/// for source code infomation objects that are part of a serialization.
	/// </summary>
	public abstract class XmlInfoObject
	{
		#region Public Fields

		public virtual string Name
		{
			get { return name ; }
			set { name = value; }
		}
		/// <summary>
		/// Backing field is protected so derived types can set the name without going through the
		/// virtual property.
		/// </summary>
		protected string name;

		public virtual XmlTypeInfo Parent
		{
			get { return parent; }
			set { parent = value; }
		}
		/// <summary>
		/// The XmlTypeInfo in which the member is included.
		/// </summary>
		protected XmlTypeInfo parent = null;

		/// <summary>
		/// Kept separate from Name so the identifier can be compared without its prefix.
		/// </summary>
		public virtual string Prefix
		{
			get { return prefix; }
			set { prefix = value; }
		}
		/// <summary>
		/// The prefix before the name identifier, string.Empty when none.
		/// </summary>
		protected string prefix = string.Empty;

		#endregion
	}
}
