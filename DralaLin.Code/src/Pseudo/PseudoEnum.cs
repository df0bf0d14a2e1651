/*
 * Describes an enum in shorthand form: modifiers, name, an optional underlying type, member names,
 * and a choice of numbering. ToString writes the compact shorthand line. ToCode writes a C# enum
 * declaration with empty summary tags and, when asked, explicit values. Modifiers are kept as
 * one-character strings, and both renderings read them.
 */
using System;
using System.Collections.Specialized;
using System.Text;

using DralaLin.Text;
using DralaLin.Data;
using DralaLin.Code;
using DralaLin.Code.Utilities;

namespace DralaLin.Code.Pseudo
{
	/// <summary>
	/// Represents a pseudo enum type structured as of a tabbed streamlined shortcut
	/// version of a C# enum declaration.
	/// </summary>
	public class PseudoEnum : ICloneable
	{
		/// <summary>
		/// Each entry should be a single character whose code matches a PseudoModifier value.
		/// ToString concatenates the raw characters; ToCode turns each one into a keyword.
		/// </summary>
		StringCollection mods = new StringCollection();
		StringCollection members = new StringCollection();
		private string name = default(string);
		private bool valued = false;
		private bool flagged = false;
		private string parent = default(string);

		/// <summary>
		/// Copies the modifiers and members into new collections, so editing the clone's lists
		/// leaves this instance alone. Name must be non-null because it is cloned without a check,
		/// while a null Parent is simply left null.
		/// </summary>
		public object Clone()
		{
			PseudoEnum pt = new PseudoEnum();
			foreach(string e in mods)
			{
				pt.Modifiers.Add(e.Clone() as string);
			}
			pt.Name = name.Clone() as string;
			pt.Flagged = flagged;
			pt.Valued = valued;
			if(parent != null)
			{
				pt.Parent = parent.Clone() as string;
			}
			foreach(string e in members)
			{
				pt.Values.Add(e.Clone() as string);
			}
			return pt;
		}
		public StringCollection Modifiers
		{
			get
			{
				return mods;
			}
			set
			{
				mods = value;
			}
		}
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
		public string Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}
		public StringCollection Values
		{
			get
			{
				return members;
			}
			set
			{
				members = value;
			}
		}
		public bool Valued
		{
			get
			{
				return valued;
			}
			set
			{
				valued = value;
			}
		}
		public bool Flagged
		{
			get
			{
				return flagged;
			}
			set
			{
				flagged = value;
			}
		}
		public string ToCode()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("\t/// <summary></summary>\r\n");
			if(flagged)
			{
				sb.Append("\t[Flags]\r\n");
			}
			sb.Append("\t");
			foreach(string s in mods)
			{
				// Convert.ToChar throws unless s has exactly one character. That character's code,
				// as a byte, selects the PseudoModifier whose lower-cased name is written.
				char c = Convert.ToChar(s);
				string m = Enum
					.ToObject(typeof(PseudoModifier),
						Convert.ToByte(c)).ToString().ToLower();
				sb.Append(m + " ");
			}
			sb.Append("enum ");
			sb.Append(name);
			if(parent != null && parent != string.Empty)
			{
				sb.Append(" : ");
				sb.Append(parent);
			}
			sb.Append(" {\r\n");
			bool first = true;
			// Flagged numbering starts at 1 and doubles (A = 1, B = 2, C = 4). Otherwise numbering
			// starts at 0 and counts up (A = 0, B = 1, C = 2). If both flags are set, the flagged
			// scheme wins.
			int value = flagged ? 1 : 0;
			foreach(string s in members)
			{
				if(!first)
				{
					sb.Append(",\r\n\t\t/// <summary></summary>\r\n\t\t");
				}
				else
				{
					sb.Append("\t\t/// <summary></summary>\r\n\t\t");
				}
				if(!valued && !flagged)
				{
					sb.Append(s);
				}
				else
				{
					sb.Append(s+" = "+value);
				}
				if(flagged)
				{
					value *= 2;
				}
				else
				{
					value ++;
				}
				first = false;
			}
			sb.Append("\r\n\t}");
			return sb.ToString();
		}
		public override string ToString()
		{
			string result = string.Empty;
			foreach(string e in mods)
			{
				result += e;
			}
			if(mods.Count > 0)
			{
				result += " ";
			}
			// Only one numbering letter is written, and Valued is checked first. An enum marked
			// both ways therefore reads like "ev Color : byte { Red, Green }".
			result += "e";
			if(Valued)
			{
				result += "v";
			}
			else if(Flagged)
			{
				result += "f";
			}
			result += " " + name;
			if(parent != null && parent != string.Empty)
			{ result += " : " + parent; }
			result += " { ";
			bool first = true;
			foreach(string e in members)
			{
				if(!first)
				{
					result += ", ";
				}
				else
				{
					first = false;
				}
				result += e;
			}
			result += " }";
			return result;
		}
	}
}
