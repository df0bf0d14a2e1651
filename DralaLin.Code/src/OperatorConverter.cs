/*
 * Models a conversion operator: target type, parameters, scope and operation modifiers, and an
 * operator modifier that defaults to Explicit. Assigning the type, through a constructor or the
 * property, fills DefaultReturn with a guessed literal only while DefaultReturn is still null. A
 * later type change therefore keeps an earlier guess. Clone makes a deep copy but keeps the
 * source's default return text. Equals compares type and parameters only.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code {
    [XmlRoot("OperatorConverter")]
	public class OperatorConverter: TypeMember {
		private string type;
		private string defaultreturn = null;
		private MemberScopeModifier memberscopemodifier = MemberScopeModifier.None;
		private OperationModifier operationmodifier = OperationModifier.None;
		/// <summary>
		/// New converters are explicit unless this is changed.
		/// </summary>
		private OperatorModifier operatormodifier = OperatorModifier.Explicit;
		private Parameters parameters = new Parameters();

		public OperatorConverter() {
		}

		public OperatorConverter(string type) {
			this.type = type;
			// The type must be assigned before the guess, because GuessDefaultReturn calls Equals
			// on it.
			this.GuessDefaultReturn();
		}

		public OperatorConverter(string type, Parameters parameters): this(type) {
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

		[XmlAttribute("operatormodifier")]
		public OperatorModifier OperatorModifier {
			get { return this.operatormodifier; }
			set { this.operatormodifier = value; }
		}

		[XmlAttribute("type")]
		public string Type {
			get { return this.type; }
			// The type is stored first, then the guess runs. If the type is null and no default
			// return exists yet, the guess throws.
			set {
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
		/// Maps the type name to default text: "void" gives null, each listed numeric name gives
		/// "0", "bool" gives "false", "string" gives "string.Empty", and any other name gives a
		/// constructor call. For example, "Money" gives "new Money()". Because "void" leaves the
		/// value null, the next type assignment guesses again.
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
					this.defaultreturn = "new " + this.Type + "()";
				}
			}
		}

		public override object Clone() {
			OperatorConverter c = new OperatorConverter();
			// Setting Type on the fresh copy runs a guess. The next line then overwrites it with
			// the source's value, even a null one. If the source type is null, this assignment
			// throws.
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
			c.OperatorModifier = this.OperatorModifier;
			c.VisibilityModifiers = this.VisibilityModifiers;

			return c;
		}

		public override bool Equals(object obj) {
			OperatorConverter c = obj as OperatorConverter;
			if (c == null) return false;

			// Type must be non-null on this side; the comparison is ordinal.
			if (!this.Type.Equals(c.Type)) return false;

			// Counts must match before the loop indexes both lists.
			if (this.Parameters.Count != c.Parameters.Count) return false;

			// An exception from a parameter comparison makes the converters unequal.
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
