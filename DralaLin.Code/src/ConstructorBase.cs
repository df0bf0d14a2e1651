/*
 * Describes the call a constructor chains to, as a base type attribute plus a list of argument
 * parameters. Clone copies the type and clones each parameter. Equals requires the same type, the
 * same count and parameters that match pairwise in order.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code {
	public class ConstructorBase: ICloneable {
		/// <summary>
		/// With the parameterless constructor this keeps the enum's default value until it is set.
		/// </summary>
		private ConstructorBaseType basetype;
		private Parameters parameters = new Parameters();

		public ConstructorBase() {
		}

		public ConstructorBase(ConstructorBaseType basetype) {
			this.basetype = basetype;
		}

		[XmlAttribute("type")]
		public ConstructorBaseType BaseType {
			get { return this.basetype; }
			set { this.basetype = value; }
		}

		[XmlArray("Parameters")]
		[XmlArrayItem("Parameter", typeof(Parameter))]
		public Parameters Parameters {
			get { return this.parameters; }	
			set { this.parameters = value; }
		}

		public object Clone() {
			ConstructorBase c = new ConstructorBase();
			c.BaseType = this.BaseType;

			foreach (Parameter p in this.Parameters) {
				c.Parameters.Add(p.Clone() as Parameter);
			}

			return c;
		}

		public override bool Equals(object obj) {
			ConstructorBase c = obj as ConstructorBase;
			if (c == null) return false;

			if (this.BaseType != c.BaseType) return false;

			// The counts must match before indexing, so the loop stays in range for both lists.
			if (this.Parameters.Count != c.Parameters.Count) return false;

			// An exception from a parameter comparison yields false rather than propagating.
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
