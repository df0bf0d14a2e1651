/*
 * Models a field with name, type, array flag and inheritance, scope and field modifiers. The
 * InheritanceModifiers setter rejects Abstract, Override, Sealed and Virtual. That check runs for
 * every assignment, including XML deserialization and Clone, since both use the property setter.
 * Equals compares name, type and array flag only, ignoring modifiers and visibility.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code {
    [XmlRoot("Field")]
	public class Field: TypeMember {
		/// <summary>
		/// Marks the declared type as an array, so "int" with this flag set describes an int array.
		/// </summary>
		private bool array = false;
		private string name;
		private string type;
		private InheritanceModifiers inheritancemodifiers = InheritanceModifiers.None;
		private MemberScopeModifier memberscopemodifier = MemberScopeModifier.None;
		private FieldModifier fieldmodifier = FieldModifier.None;

		public Field() {
		}

		public Field(string name, string type) {
			this.name = name;
			this.type = type;
		}

		/// <summary>
		/// Chains to the name/type constructor, then sets the array flag.
		/// </summary>
		public Field(string name, string type, bool array): this(name, type) {
			this.array = array;
		}

		[XmlAttribute("inheritancemodifiers")]
		public InheritanceModifiers InheritanceModifiers {
			get { return this.inheritancemodifiers; }
			set {
				// There is one FlagModifierEvaluator.Is check per forbidden modifier. The throw
				// happens before assignment, so a rejected value leaves the stored modifiers
				// unchanged.
				if (FlagModifierEvaluator.Is(value, InheritanceModifiers.Abstract) || FlagModifierEvaluator.Is(value, InheritanceModifiers.Override) || FlagModifierEvaluator.Is(value, InheritanceModifiers.Sealed) || FlagModifierEvaluator.Is(value, InheritanceModifiers.Virtual)) throw new ArgumentException("Fields cannot be abstract, override, sealed or virtual.");
				inheritancemodifiers = value;
			}
		}

		[XmlAttribute("memberscopemodifier")]
		public MemberScopeModifier MemberScopeModifier {
			get { return this.memberscopemodifier; }
			set { this.memberscopemodifier = value; }
		}

		[XmlAttribute("fieldmodifier")]
		public FieldModifier FieldModifier {
			get { return this.fieldmodifier; }
			set { this.fieldmodifier = value; }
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

		[XmlAttribute("array")]
		public bool Array {
			get { return this.array; }
			set { this.array = value; }
		}

		public override object Clone() {
			Field c = new Field();
			c.Name = this.Name;
			c.Type = this.Type;
			c.Array = this.Array;

			foreach (string a in this.Attributes) {
				c.Attributes.Add(a);
			}

			foreach (string a in this.Comments) {
				c.Comments.Add(a);
			}

			c.FieldModifier = this.FieldModifier;
			// This goes through the checked setter. The source value was either stored by that
			// same setter or is the None default.
			c.InheritanceModifiers = this.InheritanceModifiers;
			c.MemberScopeModifier = this.MemberScopeModifier;
			c.VisibilityModifiers = this.VisibilityModifiers;

			return c;
		}

		public override bool Equals(object obj) {
			Field c = obj as Field;
			if (c == null) return false;

			if (!this.Name.Equals(c.Name)) return false;
			if (!this.Type.Equals(c.Type)) return false;
			// A plain field and an array field with the same name and type are not equal.
			if (this.Array != c.Array) return false;

			return true;
		}

    }
}
