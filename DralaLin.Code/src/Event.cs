/*
 * Models an event member by name and type string, with inheritance, scope and operation modifiers
 * on top of the shared attributes, comments and visibility. Clone copies every value and gives the
 * copy fresh attribute and comment collections. It leaves the container link unset. Equals
 * compares only name and type, so modifiers and visibility play no part.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code {
    [XmlRoot("Event")]
	public class Event: TypeMember {
		private string name;
		private string type;
		private InheritanceModifiers inheritancemodifiers = InheritanceModifiers.None;
		private MemberScopeModifier memberscopemodifier = MemberScopeModifier.None;
		private OperationModifier operationmodifier = OperationModifier.None;

		public Event() {
		}

		/// <summary>
		/// All three modifiers stay None unless the three-argument constructor or the setters
		/// change them.
		/// </summary>
		public Event(string name, string type) {
			this.name = name;
			this.type = type;
		}

		public Event(string name, string type, InheritanceModifiers imods): this(name, type) {
			this.inheritancemodifiers = imods;
		}

		[XmlAttribute("inheritancemodifiers")]
		public InheritanceModifiers InheritanceModifiers {
			get { return this.inheritancemodifiers; }
			set { this.inheritancemodifiers = value; }
		}

		[XmlAttribute("memberscopemodifier")]
		public MemberScopeModifier MemberScopeModifier {
			get { return this.memberscopemodifier; }
			set { this.memberscopemodifier = value; }
		}

		[XmlAttribute("operationmodifier")]
		public OperationModifier OperationModifier {
			get { return this.operationmodifier; }
			set { this.operationmodifier = value; }
		}

		[XmlAttribute("name")]
		public string Name {
			get { return this.name; }
			set { this.name = value; }
		}

		[XmlAttribute("type")]
		public string Type {
			get { return this.type; }
			set { this.type = value; }
		}

		public override object Clone() {
			Event c = new Event();
			c.Name = this.Name;
			c.Type = this.Type;

			foreach (string a in this.Attributes) {
				c.Attributes.Add(a);
			}

			// Comments belong to the base class, but they are copied here into the clone's own
			// collection.
			foreach (string a in this.Comments) {
				c.Comments.Add(a);
			}

			c.InheritanceModifiers = this.InheritanceModifiers;
			c.MemberScopeModifier = this.MemberScopeModifier;
			c.OperationModifier = this.OperationModifier;
			c.VisibilityModifiers = this.VisibilityModifiers;

			return c;
		}

		public override bool Equals(object obj) {
			Event c = obj as Event;
			if (c == null) return false;

			// Name and Type must be non-null on this side or the call throws. Both comparisons are
			// ordinal.
			if (!this.Name.Equals(c.Name)) return false;
			if (!this.Type.Equals(c.Type)) return false;

			return true;
		}

	}
}
