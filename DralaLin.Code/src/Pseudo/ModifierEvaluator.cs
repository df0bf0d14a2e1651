/*
 * Converts between one-character modifier strings and PseudoModifier values by treating the
 * character's byte code as the enum value and writing the enum name in lowercase. It also picks
 * the recognised modifier characters out of a string.
 */
using System;
using System.Collections.Specialized;

namespace DralaLin.Code.Pseudo
{
	/// <summary>
	/// Evaluates the modifier character for a given string or charactor.
	/// </summary>
	public class ModifierEvaluator
	{
		public static string Eval(string s)
		{
			if(s.Length != 1)
			{
				return null;
			}
			else
			{
				return Eval(Convert.ToChar(s));
			}
		}

		public static string Eval(char c)
		{
			// Convert.ToByte throws OverflowException for a character above 255.
			PseudoModifier modifier = (PseudoModifier) Enum.ToObject(typeof(PseudoModifier), Convert.ToByte(c));
			return modifier.ToString().ToLower();
		}

		public static char Eval(PseudoModifier mod)
		{
			return Convert.ToChar((byte) mod);
		}
	
		public static PseudoModifier ToObject(string mod)
		{
			// The string goes to a lowercase enum name through Eval, then back to the enum. A
			// string that is not exactly one character long makes Eval return null, and Enum.Parse
			// then throws.
			return (PseudoModifier) Enum.Parse(typeof(PseudoModifier), Eval(mod), true);
		}

		public static bool IsModifier(string arg)
		{
			if(arg.Length > 1)
			{
				return false;
			}
			string list = "!@#$%^&*+-|~<>";
			int index = list.IndexOf(arg);
			return (index > -1);
		}

		public static StringCollection Parse(string arg)
		{
			StringCollection mods = new StringCollection();
			foreach(char c in arg.ToCharArray())
			{
				if(IsModifier(c.ToString()))
				{
					mods.Add(c.ToString());
				}
			}
			return mods;
		}

	}
}
