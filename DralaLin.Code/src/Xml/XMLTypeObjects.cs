/*
 * Holds the pieces that XmlTypeLoader records for an element: a namespace declaration (its prefix
 * name and URI) and an attribute with a guessed data type. XmlTypeAttribute gets its parent and
 * name fields from XmlInfoObject. Its static GetType infers an XmlDataType from one sample value
 * by testing, in order, for integer, decimal number, boolean and date, and falls back to text.
 */
using System;
using System.Xml.Serialization;

namespace DralaLin.Code.Xml
{
	public class XmlTypeNamespace
	{
		private string name;
		private string space;
	
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		
		public string Space
		{
			get
			{
				return space;
			}
			set
			{
				space = value;
			}
		}
		
		public override bool Equals(object obj)
		{
			XmlTypeNamespace cobj = obj as XmlTypeNamespace;
			if (cobj == null)
				return false;
			else
			{
				// Two declarations are equal only when both the prefix name and the URI match.
				return (cobj.Name.Equals(name) && cobj.Space.Equals(space));
			}
		}
	}
	
	public class XmlTypeAttribute : XmlInfoObject
	{
		private XmlDataType type;
		public XmlTypeAttribute(XmlTypeInfo parent, string name)
		{
			this.parent = parent;
			this.name = name;
			type = XmlDataType.Text;
		}

		/// <summary>
		/// The type is inferred from the sample value, for example "true" gives Bool.
		/// </summary>
		public XmlTypeAttribute(XmlTypeInfo parent, string name, string data)
		{
			this.parent = parent;
			this.name = name;
			type = XmlTypeAttribute.GetType(data);
		}

		public XmlTypeAttribute(XmlTypeInfo parent, string name, XmlDataType type)
		{
			this.parent = parent;
			this.name = name;
			this.type = type;
		}
		
		public XmlDataType Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
		
		public override bool Equals(object obj)
		{
			XmlTypeAttribute cobj = obj as XmlTypeAttribute;
			if (cobj == null)
				return false;
			else
			{
				// Only the name and the data type take part in equality; the parent and the prefix
				// are ignored.
				if (!name.Equals(cobj.Name))
					return false;
				if (type != cobj.Type)
					return false;
				return true;
			}
		}

		/// <summary>
		/// A null or empty value returns Text at once.
		/// </summary>
		public static XmlDataType GetType(string sampledata)
		{
			// Always start with text.
			if (sampledata == null || sampledata.Equals(string.Empty))
				return XmlDataType.Text;
			
			// Numeric but keep in mind a numeric with no dots should be an int.
			sampledata = "START-" + sampledata + "-END";
			
			// The START-/-END markers anchor each pattern, so the whole value must match;
			// IgnorePatternWhitespace drops the spaces inside the pattern. Thus "42" is Integer,
			// "3.5" is Number, "TRUE" is Bool, while "-3" and ".5" match none of the patterns.
			System.Text.RegularExpressions.Regex regex_int = new System.Text.RegularExpressions.Regex(@"START- [0-9]+ -END", (System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace | System.Text.RegularExpressions.RegexOptions.IgnoreCase));
			System.Text.RegularExpressions.Regex regex_num = new System.Text.RegularExpressions.Regex(@"START- [0-9]+\.[0-9]+ -END", (System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace | System.Text.RegularExpressions.RegexOptions.IgnoreCase));
			System.Text.RegularExpressions.Regex regex_bool = new System.Text.RegularExpressions.Regex(@"START- (?:true|false){1} -END", (System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.IgnorePatternWhitespace | System.Text.RegularExpressions.RegexOptions.IgnoreCase));
			
			if (regex_int.IsMatch(sampledata))
				return XmlDataType.Integer;
			else if (regex_num.IsMatch(sampledata))
				return XmlDataType.Number;
			else if (regex_bool.IsMatch(sampledata))
				return XmlDataType.Bool;
			else
			{
				// try to parse as a date.
				try
				{
					string test = sampledata.Replace("START-", "").Replace("-END", "");
					// Parsing uses the current culture's date formats; any value that fails to
					// parse falls through to Text.
					DateTime dt = System.DateTime.Parse(test);
					return XmlDataType.Date;
				}
				catch{}
			}
			
			
			// Anything is an object.
			return XmlDataType.Text;
		}
	}
}
