/*
 * Models an indexer: element type, parameter list, flags for whether get and set accessors exist,
 * an array flag, optional default return text and an optional backing Field written as a child
 * element. Clone makes a deep copy, cloning the backing field and each parameter. Equals compares
 * type, array flag, both accessor flags and the parameters in order. Default return, backing
 * field, modifiers and visibility are ignored.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code {
    [XmlRoot("Indexer")]
	public class Indexer: TypeMember {
		private Field privatefield = null;
		private string type;
		/// <summary>
		/// Stays null unless set; unlike the operator classes, nothing fills it in automatically.
		/// </summary>
		private string defaultreturn = null;
		/// <summary>
		/// Both accessors are on by default. Only the four-argument constructor or the Get/Set
		/// setters turn them off.
		/// </summary>
		private bool g = true;
		private bool s = true;
		private bool array = false;
		private InheritanceModifiers inheritancemodifiers = InheritanceModifiers.None;
		private OperationModifier operationmodifier = OperationModifier.None;
		private Parameters parameters = new Parameters();
	
		public Indexer() {
		}

		public Indexer(string type, Parameters parameters) {
			this.type = type;
			// Stores the caller's collection itself, so later changes to it show up here.
			this.parameters = parameters;
		}

		public Indexer(string type, Parameters parameters, bool getaccessor, bool setaccessor): this(type, parameters) {
			this.g = getaccessor;
			this.s = setaccessor;
		}

		[XmlAttribute("inheritancemodifiers")]
		public InheritanceModifiers InheritanceModifiers {
			get { return this.inheritancemodifiers; }
			set { this.inheritancemodifiers = value; }
		}

		[XmlAttribute("operationmodifier")]
		public OperationModifier OperationModifier {
			get { return this.operationmodifier; }
			set { this.operationmodifier = value; }
		}

		[XmlAttribute("type")]
		public string Type {
			get { return this.type; }
			set { this.type = value; }
		}

		[XmlAttribute("get")]
		public bool Get {
			get { return this.g; }
			set { this.g = value; }
		}

		[XmlAttribute("set")]
		public bool Set {
			get { return this.s; }
			set { this.s = value; }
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

		[XmlElement("Field")]
		public Field PrivateField {
			get { return this.privatefield; }
			set { this.privatefield = value; }
		}

		[XmlArray("Parameters")]
		[XmlArrayItem("Parameter", typeof(Parameter))]
		public Parameters Parameters {
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		public override object Clone() {
			Indexer c = new Indexer();
			c.Type = this.Type;
			c.DefaultReturn = this.DefaultReturn;

			// A missing backing field stays null in the copy; a present one is cloned so the two
			// indexers do not share it.
			if (this.privatefield != null) {
				c.PrivateField = this.PrivateField.Clone() as Field;
			}

			c.Array = this.Array;
			c.Get = this.Get;
			c.Set = this.Set;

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
			c.OperationModifier = this.OperationModifier;
			c.VisibilityModifiers = this.VisibilityModifiers;

			return c;
		}

		public override bool Equals(object obj) {
			Indexer c = obj as Indexer;
			if (c == null) return false;

			// Type must be non-null on this side or this throws.
			if (!this.Type.Equals(c.Type)) return false;
			if (this.Array != c.Array) return false;

			// For example, a get-only indexer and a get-and-set indexer with the same type and
			// parameters are not equal.
			if (this.Get != c.Get || this.Set != c.Set) return false;

			if (this.Parameters.Count != c.Parameters.Count) return false;

			// An exception while comparing parameters is treated as not equal.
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
