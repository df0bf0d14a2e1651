/*
 * Describes a property of a generated type as a serializable record: its name, type, array flag,
 * which accessors exist, three modifier enums and an optional backing Field. XmlSerializer maps
 * the public properties to a Property element, with the scalar values as attributes and the
 * backing field as a PrivateField child element. Clone builds an independent copy, while Equals
 * compares only the signature-like values.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.CSharp;

using DralaLin.Code;
using DralaLin.Text.Parse;

namespace DralaLin.Code
{
    [XmlRoot("Property")]
	public class Property : TypeMember
	{
        /// <summary>
        /// Null unless assigned; Clone copies it only when present.
        /// </summary>
        private Field privatefield;
		private string name;
		private string type;
        private InheritanceModifiers inheritancemodifiers = InheritanceModifiers.None;
        private MemberScopeModifier memberscopemodifier = MemberScopeModifier.None;
        private OperationModifier operationmodifier = OperationModifier.None;
		/// <summary>
		/// g and s default to true, so a property made with the parameterless or two-argument
		/// constructor has both a getter and a setter until Get or Set is changed.
		/// </summary>
		private bool g = true;
		private bool s = true;
        private bool array = false;
	
		/// <summary>
		/// XmlSerializer needs this constructor; it creates the object with it and then fills it
		/// through the setters.
		/// </summary>
		public Property(){}
		
		public Property( string name, string type )
		{
			this.name = name;
			this.type = type;
		}

		public Property( string name, string type, bool getaccessor, bool setaccessor )
			: this( name, type )
		{
			g = getaccessor;
			s = setaccessor;
		}

        [XmlAttribute("inheritancemodifiers")]
        public InheritanceModifiers InheritanceModifiers
        {
            get { return inheritancemodifiers; }
            set { inheritancemodifiers = value; }
        }
        [XmlAttribute("memberscopemodifier")]
        public MemberScopeModifier MemberScopeModifier
        {
            get { return memberscopemodifier; }
            set { memberscopemodifier = value; }
        }
        [XmlAttribute("operationmodifier")]
        public OperationModifier OperationModifier
        {
            get { return operationmodifier; }
            set { operationmodifier = value; }
        }
        [XmlElement("PrivateField")]
        public Field PrivateField
        {
            get { return privatefield; }
            set { privatefield = value; }
         }
        [XmlAttribute("name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        [XmlAttribute("type")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        [XmlAttribute("array")]
        public bool Array
        {
            get { return array; }
            set { array = value; }
        }
        [XmlAttribute("get")]
        public bool Get
        {
            get { return g; }
            set { g = value; }
        }
        [XmlAttribute("set")]
        public bool Set
        {
            get { return s; }
            set { s = value; }
        }

        /// <summary>
        /// Copies values one by one into a fresh Property. Attributes and Comments strings are
        /// added to the new instance's own collections, and PrivateField is cloned through its own
        /// Clone rather than shared.
        /// </summary>
        public override object Clone()
        {
            Property p = new Property();
            p.Name = this.Name;
            p.Type = this.Type;
            p.Array = array;
            if (this.PrivateField != null)
                p.PrivateField = this.PrivateField.Clone() as Field;
            p.Get = this.Get;
            p.Set = this.Set;
            foreach (string att in this.Attributes) p.Attributes.Add(att);
            foreach (string comm in this.Comments) p.Comments.Add(comm);
            p.InheritanceModifiers = this.InheritanceModifiers;
            p.MemberScopeModifier = this.MemberScopeModifier;
            p.OperationModifier = this.OperationModifier;
            p.VisibilityModifiers = this.VisibilityModifiers;
            return p;
        }

        /// <summary>
        /// Two properties are equal when name, type, array flag and both accessor flags match;
        /// modifiers, the backing field, attributes and comments are ignored. Name and Type are
        /// compared by calling Equals on this instance's values, so both must be set here.
        /// </summary>
        public override bool Equals(object obj)
        {
            Property compare = obj as Property;
            if (compare == null)
                return false;
            if (!this.Name.Equals(compare.Name))
                return false;
            if (!this.Type.Equals(compare.Type))
                return false;
            if (this.Array != compare.Array)
                return false;
            if (this.Get != compare.Get ||
                this.Set != compare.Set)
                return false;
            return true;
        }
    }
}
