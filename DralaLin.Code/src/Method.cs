/*
 * Models a method with name, return type, array flag, optional default return text, inheritance,
 * scope and operation modifiers, and parameters. The constructors chain so each adds one value on
 * top of the previous one. Clone builds a deep copy, giving the copy its own attribute, comment
 * and cloned parameter lists. Equals compares name, return type and parameters position by
 * position. Array flag, default return, modifiers and visibility do not affect equality.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code {
    [XmlRoot("Method")]
	public class Method: TypeMember {
		private string name;
		private string defaultreturn = null;
		/// <summary>
		/// A method built without a type returns "void". The three-argument constructor overwrites
		/// this after the chained constructors have run.
		/// </summary>
		private string type = "void";
		private bool array = false;
		private InheritanceModifiers inheritancemodifiers = InheritanceModifiers.None;
		private MemberScopeModifier memberscopemodifier = MemberScopeModifier.None;
		private OperationModifier operationmodifier = OperationModifier.None;
		/// <summary>
		/// The constructors taking Parameters replace this list with the caller's collection, so
		/// that collection is shared rather than copied.
		/// </summary>
		private Parameters parameters = new Parameters();

		public Method() {
		}

		public Method(string name) {
			this.name = name;
		}

		public Method(string name, Parameters parameters): this(name) {
			this.parameters = parameters;
		}

		public Method(string name, string type, Parameters parameters): this(name, parameters) {
			this.type = type;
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

		[XmlAttribute("array")]
		public bool Array {
			get { return this.array; }
			set { this.array = value; }
		}

		[XmlAttribute("defaultreturn")]
		public string DefaultReturn {
			get { return this.defaultreturn; }
			set { this.defaultreturn = value; }
		}

		[XmlArray("Parameters")]
		[XmlArrayItem("Parameter", typeof(Parameter))]
		public Parameters Parameters {
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		public override object Clone() {
			Method c = new Method();
			c.Name = this.Name;
			c.Type = this.Type;
			c.Array = this.Array;
			// The default return text is copied as-is; nothing is derived from the type.
			c.DefaultReturn = this.DefaultReturn;

			foreach (string a in this.Attributes) {
				c.Attributes.Add(a);
			}

			foreach (string a in this.Comments) {
				c.Comments.Add(a);
			}

			foreach (Parameter p in this.Parameters) {
				c.Parameters.Add(p.Clone() as Parameter);
			}

			c.InheritanceModifiers = this.InheritanceModifiers;
			c.MemberScopeModifier = this.MemberScopeModifier;
			c.OperationModifier = this.OperationModifier;
			c.VisibilityModifiers = this.VisibilityModifiers;

			return c;
		}

		public override bool Equals(object obj) {
			Method c = obj as Method;
			if (c == null) return false;

			// Name and Type must be non-null on this side or the call throws.
			if (!this.Name.Equals(c.Name)) return false;
			if (!this.Type.Equals(c.Type)) return false;

			// Counts are checked first. For example, Foo(int) against Foo(int, int) returns false
			// here.
			if (this.Parameters.Count != c.Parameters.Count) return false;

			// Any exception thrown by a parameter comparison makes the methods unequal.
			try {
				for (int i = 0; i < this.Parameters.Count; i++) {
					if (!this.Parameters[i].Equals(c.Parameters[i])) {
						return false;
					}
				}
			} catch {
				return false;
			}

			return true;
		}

    }
}
