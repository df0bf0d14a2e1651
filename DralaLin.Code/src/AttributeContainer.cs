/*
 * Holds the state shared by every code-model member: attribute strings, comment strings,
 * visibility and a link to the owning container. All of it except the container link maps to XML.
 * Each concrete member implements Clone, and the member classes here copy the attribute and
 * comment strings into their clone's own collections, so the clone does not share them.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code {
	public abstract class AttributeContainer: ICloneable {
		private System.Collections.Specialized.StringCollection attribs = new System.Collections.Specialized.StringCollection();
		
		[XmlArray("Attributes")]
		[XmlArrayItem("Attribute", typeof(string))]
		public System.Collections.Specialized.StringCollection Attributes {
			get { return this.attribs; }
			// Replaces the whole collection reference, so anyone holding the old collection no
			// longer sees this member's changes.
			set { this.attribs = value; }
		}
		
		public abstract object Clone();
	}

    public abstract class TypeMember: AttributeContainer, IMember, ICloneable {
		protected MemberContainer parent = null;
		/// <summary>
		/// Members start out Private until a caller or the serializer sets something else.
		/// </summary>
		protected VisibilityModifiers visibilitymodifiers = VisibilityModifiers.Private;
		protected System.Collections.Specialized.StringCollection comments = new System.Collections.Specialized.StringCollection();

		/// <summary>
		/// The container link is not serialized, so it is null after XML deserialization. None of
		/// the Clone methods here set it either.
		/// </summary>
		[XmlIgnore]
		public MemberContainer Container {
			get { return this.parent; }
			set { this.parent = value; }
		}

		[XmlArray("Comments")]
		[XmlArrayItem("Comment", typeof(string))]
		public System.Collections.Specialized.StringCollection Comments {
			get { return this.comments; }
			set { this.comments = value; }
		}

		[XmlAttribute("visibilitymodifiers")]
		public VisibilityModifiers VisibilityModifiers {
			get { return this.visibilitymodifiers; }
			set { this.visibilitymodifiers = value; }
		}

    }
}
