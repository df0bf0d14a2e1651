using System;
using System.Xml;

namespace DralaLin.Code.Serialization{
	/// <summary>
	/// Serializes a Class to XML, the same way as its siblings, through an ObjectSerializer of the type.
	/// </summary>
	public class ClassSerializer {
		private ObjectSerializer s = null;

		public ClassSerializer() {
			s = new ObjectSerializer(typeof(Class));
		}

		public XmlDocument Serialize( Class obj) {
			return s.Serialize(obj);
		}
	}
}
