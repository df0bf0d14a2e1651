/*
 * Holds one enum member as a name and a long value, both stored as XML attributes. Clone copies
 * both, and Equals needs both to match.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code {
	public class EnumeratorValue: ICloneable {
		private string name;
		/// <summary>
		/// Defaults to 0 when only a name is given.
		/// </summary>
		private long val;

		public EnumeratorValue() {
		}

		public EnumeratorValue(string name): this() {
			this.name = name;
		}

		public EnumeratorValue(string name, long val): this(name) {
			this.val = val;
		}

		[XmlAttribute("name")]
		public string Name {
			get { return this.name; }
			set { this.name = value; }
		}

		[XmlAttribute("value")]
		public long Value {
			get { return this.val; }
			set { this.val = value; }
		}

		public object Clone() {
			EnumeratorValue c = new EnumeratorValue();
			c.Name = this.Name;
			c.Value = this.Value;
			return c;
		}

		public override bool Equals(object obj) {
			EnumeratorValue c = obj as EnumeratorValue;
			if (c == null) return false;

			// Uses this side's name to call Equals, so a null name here throws. The comparison is
			// ordinal and case-sensitive.
			if (!this.Name.Equals(c.Name)) return false;
			if (this.Value != c.Value) return false;

			return true;
		}

	}
}
