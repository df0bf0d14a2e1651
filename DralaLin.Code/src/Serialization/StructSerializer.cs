using System;
using System.Xml;

namespace DralaLin.Code.Serialization{
	/// <summary>
	/// Serializes a Struct to XML, the same way as its siblings, through an ObjectSerializer of the type.
	/// </summary>
	public class StructSerializer {
		private ObjectSerializer s = null;

		public StructSerializer() {
			s = new ObjectSerializer(typeof(Struct));
		}

		public XmlDocument Serialize( Struct obj) {
			return s.Serialize(obj);
		}
	}
}
