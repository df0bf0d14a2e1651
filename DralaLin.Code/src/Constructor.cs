/*
 * Models a constructor: its scope and operation modifiers, an optional chained base call and a
 * parameter list. Clone builds a deep copy by copying the attribute and comment strings, cloning
 * each parameter and cloning the base call when there is one. Equals looks only at the parameters,
 * position by position. Two constructors that differ only in modifiers, visibility or base call
 * therefore compare equal.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code {
    [XmlRoot("Constructor")]
    public class Constructor: TypeMember {
		private ConstructorBase cbase = null;
		private MemberScopeModifier memberscopemodifier = MemberScopeModifier.None;
		private OperationModifier operationmodifier = OperationModifier.None;
		/// <summary>
		/// The constructor taking a Parameters argument replaces this list with the caller's own
		/// collection, so that collection stays shared with the caller.
		/// </summary>
		private Parameters parameters = new Parameters();

		public Constructor() {
		}

		public Constructor(Parameters parameters) {
			this.parameters = parameters;
		}

		/// <summary>
		/// Chains to the parameter constructor first, so the parameter list is assigned before the
		/// scope modifier.
		/// </summary>
		public Constructor(MemberScopeModifier msm, Parameters parameters): this(parameters) {
			this.memberscopemodifier = msm;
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

		[XmlElement("Base")]
		public ConstructorBase Base {
			get { return this.cbase; }
			set { this.cbase = value; }
		}

		[XmlArray("Parameters")]
		[XmlArrayItem("Parameter", typeof(Parameter))]
		public Parameters Parameters {
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		public override object Clone() {
			Constructor c = new Constructor();

			foreach (string a in this.Attributes) {
				c.Attributes.Add(a);
			}

			foreach (string a in this.Comments) {
				c.Comments.Add(a);
			}

			c.MemberScopeModifier = this.MemberScopeModifier;
			c.OperationModifier = this.OperationModifier;
			c.VisibilityModifiers = this.VisibilityModifiers;

			foreach (Parameter p in this.Parameters) {
				c.Parameters.Add(p.Clone() as Parameter);
			}

			// The base call is null by default. It is cloned only when present, so a null base
			// stays null in the copy.
			if (this.Base != null) {
				c.Base = this.Base.Clone() as ConstructorBase;
			}

			return c;
		}

		public override bool Equals(object obj) {
			Constructor c = obj as Constructor;
			if (c == null) return false;

			// The count check comes first so the loop never indexes past the other list. For
			// example, 2 against 3 parameters returns false without comparing any elements.
			if (this.Parameters.Count != c.Parameters.Count) return false;

			// An exception thrown while comparing parameters counts as not equal.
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
