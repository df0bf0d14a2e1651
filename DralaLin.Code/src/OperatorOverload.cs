/*
 * Models an overloaded operator: operator token, return type, parameters, and scope and operation
 * modifiers. As with converters, assigning the type guesses a default return only while none is
 * set. Here, though, a type outside the known names gets the literal text "null". Clone makes a
 * deep copy but keeps the source's default return text. Equals requires the same operator, type
 * and parameters in order.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code {
    [XmlRoot("OperatorOverload")]
	public class OperatorOverload: TypeMember {
		/// <summary>
		/// Kept as free text. No check ties it to a valid operator token or to the parameter count.
		/// </summary>
		private string op;
		private string type;
		private string defaultreturn = null;
		private MemberScopeModifier memberscopemodifier = MemberScopeModifier.None;
		private OperationModifier operationmodifier = OperationModifier.None;
		private Parameters parameters = new Parameters();

		public OperatorOverload() {
		}

		public OperatorOverload(string op, string type) {
			this.op = op;
			this.type = type;
			// The guess runs after the type is stored, since it calls Equals on the type.
			this.GuessDefaultReturn();
		}

		public OperatorOverload(string op, string type, Parameters parameters): this(op, type) {
			this.parameters = parameters;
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

		[XmlAttribute("operator")]
		public string Operator {
			get { return this.op; }
			set { this.op = value; }
		}

		[XmlAttribute("type")]
		public string Type {
			get { return this.type; }
			set {
				// The type is assigned before the guess. A null type throws inside the guess while
				// no default return exists yet.
				this.type = value;
				this.GuessDefaultReturn();
			}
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

		/// <summary>
		/// Maps the type name to default text: "void" gives a null reference, each listed numeric
		/// name gives "0", "bool" gives "false", "string" gives "string.Empty", and anything else
		/// gives the text "null". For example, "Vector" yields "null", which is a string and not
		/// the null reference that "void" keeps.
		/// </summary>
		private void GuessDefaultReturn() {
			if (this.defaultreturn == null) {
				if (this.type.Equals("void")) {
					this.defaultreturn = null;
				} else if (this.type.Equals("int") || this.type.Equals("decimal") || this.type.Equals("sbyte") || this.type.Equals("byte") || this.type.Equals("short") || this.type.Equals("ushort") || this.type.Equals("uint") || this.type.Equals("long") || this.type.Equals("ulong") || this.type.Equals("double")) {
					this.defaultreturn = "0";
				} else if (this.type.Equals("bool")) {
					this.defaultreturn = "false";
				} else if (this.type.Equals("string")) {
					this.defaultreturn = "string.Empty";
				} else {
					this.defaultreturn = "null";
				}
			}
		}

		public override object Clone() {
			OperatorOverload c = new OperatorOverload();
			c.Operator = this.Operator;
			// Setting Type on the copy triggers a guess. The next line then replaces it with the
			// source's own default return, so a source null stays null.
			c.Type = this.Type;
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

			c.MemberScopeModifier = this.MemberScopeModifier;
			c.OperationModifier = this.OperationModifier;
			c.VisibilityModifiers = this.VisibilityModifiers;

			return c;
		}

		public override bool Equals(object obj) {
			OperatorOverload c = obj as OperatorOverload;
			if (c == null) return false;

			// Operator and Type must be non-null on this side; both comparisons are ordinal.
			if (!this.Operator.Equals(c.Operator)) return false;
			if (!this.Type.Equals(c.Type)) return false;

			if (this.Parameters.Count != c.Parameters.Count) return false;

			// An exception from comparing parameters counts as not equal.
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
