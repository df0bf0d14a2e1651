/*
 * Gives type members a shared base holding modifier codes, a name and a type name. Its abstract
 * Clone and ToCode leave the renderings to subclasses. PseudoEvent fills them in, giving an event
 * a shorthand line and a C# event declaration.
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
	public abstract class PseudoMember : ICloneable
	{
		protected StringCollection mods = new StringCollection();
		protected string name = default(string);
		protected string type = default(string);

		public abstract object Clone();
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
		public string Type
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
		public abstract string ToCode();
	}
	public class PseudoEvent : PseudoMember
	{
		/// <summary>
		/// Name and Type are cloned without null checks, so both must be non-null. Each modifier is
		/// copied into a new collection.
		/// </summary>
		public override object Clone()
		{
			PseudoEvent p = new PseudoEvent();
			foreach(string e in mods)
			{
				p.Modifiers.Add(e.Clone() as string);
			}
			p.Name = name.Clone() as string;
			p.Type = type.Clone() as string;
			return p;
		}

		/// <summary>
		/// The event type defaults to System.EventHandler until it is set.
		/// </summary>
		public PseudoEvent()
		{
			type = "System.EventHandler";
		}
		public override string ToString()
		{
			string result = "\t";
			if(mods != null && mods.Count > 0)
			{
				foreach(string e in mods)
				{
					result += e;
				}
				result += " ";
			}
			// "v" marks an event in the shorthand. With no modifiers this gives "\tv
			// System.EventHandler Changed".
			result += "v ";
			result += type;
			result += " ";
			result += name;
			return result;
		}
		public override string ToCode()
		{
			// Unlike PseudoType.ToCode, an event with no modifiers gets neither a summary nor a
			// default public keyword. The summary appears only when some modifier maps to Public,
			// Protected or Internal.
			bool isPublic = false;
			if(mods != null && mods.Count > 0)
			{
				foreach(string s in mods)
				{
					char c = Convert.ToChar(s);
					PseudoModifier m = (PseudoModifier)Enum
						.ToObject(typeof(PseudoModifier),
							Convert.ToByte(c));
					if(m==PseudoModifier.Public
					   || m == PseudoModifier.Protected
					   || m == PseudoModifier.Internal)
					{
						isPublic = true;
					}
				}
			}
			StringBuilder sb = new StringBuilder();
			if(isPublic)
			{
				sb.Append("\t\t/// <summary></summary>\r\n");
			}
			sb.Append("\t\t");
			if(mods != null && mods.Count > 0)
			{
				foreach(string s in mods)
				{
					char c = Convert.ToChar(s);
					PseudoModifier m = (PseudoModifier)Enum
						.ToObject(typeof(PseudoModifier),
							Convert.ToByte(c));
					string ms = m.ToString().ToLower();
					sb.Append(ms);
					sb.Append(" ");
				}
			}
			sb.Append("event ");
			sb.Append(type);
			sb.Append(" ");
			sb.Append(name);
			sb.Append(";");
			return sb.ToString();
		}
	}
}
