/*
 * Holds a method's modifiers, return type, name, parameters and operator flag. ToString,
 * ToConstructorString and ToDelegateString render it as a compact pseudocode line, and ToCode,
 * ToConstructorCode and ToDelegateCode render it as C# source. The C# renderers turn each modifier
 * string into a PseudoModifier through the byte code of its single character and write the enum
 * name in lowercase, so every modifier must be a one-character string. ToCode adds empty XML doc
 * tags to visible or abstracted members. It ends with a semicolon for abstract members, or
 * otherwise with a stub body that returns a default value.
 */
using System;

namespace DralaLin.Code.Pseudo
{
	/// <summary>
	/// Pseudocode definition of a method.
	/// </summary>
	public class PseudoMethod : PseudoMember
	{
		/// <summary>
		/// Builds an independent copy: each modifier, the name, the type and each parameter go
		/// through their own Clone. Name and Type must be non-null here, because Clone is called on
		/// them.
		/// </summary>
		public override object Clone()
		{
			PseudoMethod c = new PseudoMethod();
			foreach(string mod in this.Modifiers)
			{
				c.Modifiers.Add(mod.Clone() as string);
			}
			c.Name = this.Name.Clone() as string;
			c.Type = this.Type.Clone() as string;
			foreach(PseudoParameter param in this.parameters)
			{
				c.Parameters.Add((PseudoParameter) param.Clone());
			}
			c.Operator = opt;
			return c;
		}

		/// <summary>
		/// When true, ToCode writes "operator " before the name, and ToString adds " o" after the
		/// modifiers.
		/// </summary>
		private bool opt = false;
		private PseudoParameters parameters = new PseudoParameters();

		public PseudoMethod()
		{
			parameters = new PseudoParameters();
			this.Type = "System.Void";
		}

		public bool Operator
		{
			get { return opt; }
			set { opt = value; }
		}

		public PseudoParameters Parameters
		{
			get { return parameters; }
			set { parameters = value; }
		}

		/// <summary>
		/// The line is tab, modifiers, optional " o", type, name, then parameters in parentheses.
		/// Example: modifiers "+" and "$", opt true, Type "int", Name "Add" and one parameter int x
		/// give "\t+$ o int Add(int x)". The " o" only appears when there is at least one modifier.
		/// </summary>
		public override string ToString()
		{
			string result = "\t";
			if (this.Modifiers != null && this.Modifiers.Count > 0)
			{
				foreach (string modifier in this.Modifiers)
				{
					result += modifier;
				}
				if(opt)
				{
					result += " o";
				}
				result += " ";
			}
			// A null or empty Type is shown as "void".
			result += (this.Type != null && this.Type != String.Empty) ? this.Type : "void";
			result += " ";
			result += this.Name;
			result += "(";
			if (this.Parameters != null && this.Parameters.Count > 0)
			{
				result += this.Parameters.ToString();
			}
			result += ")";

			return result;
		}

		/// <summary>
		/// Leaves out type and name. Example: modifier "+" and a parameter string s give "\t+
		/// (string s)".
		/// </summary>
		public string ToConstructorString()
		{
			string result = "\t";
			if (this.Modifiers != null && this.Modifiers.Count > 0)
			{
				foreach (string modifier in this.Modifiers)
				{
					result += modifier;
				}
				result += " ";
			}
			result += "(";
			if (this.Parameters != null && this.Parameters.Count > 0)
			{
				result += this.Parameters.ToString();
			}
			result += ")";

			return result;
		}

		/// <summary>
		/// Unlike ToString, this form has no leading tab and marks the line with "d " after the
		/// modifiers.
		/// </summary>
		public string ToDelegateString()
		{
			string result = String.Empty;
			if (this.Modifiers != null && this.Modifiers.Count > 0)
			{
				foreach (string modifier in this.Modifiers)
				{
					result += modifier;
				}
				result += " ";
			}
			result += "d ";
			result += (this.Type != null && this.Type != String.Empty) ? this.Type : "void";
			result += " ";
			result += this.Name;
			result += "(";
			if (this.Parameters != null && this.Parameters.Count > 0)
			{
				result += this.Parameters.ToString();
			}
			result += ")";

			return result;
		}

		public override string ToCode()
		{
			return this.ToCode(false);
		}

		/// <summary>
		/// When abstracted is true, or when any modifier maps to Abstract, the output ends with ";"
		/// instead of a body.
		/// </summary>
		public string ToCode(bool abstracted)
		{
			#region Get Visibility
			bool visible = false;
			if (this.Modifiers != null && this.Modifiers.Count > 0)
			{
				char curchar;
				PseudoModifier modifier;
				foreach (string modstring in this.Modifiers)
				{
					// Convert.ToChar(string) throws unless the string has exactly one character.
					curchar = Convert.ToChar(modstring);
					modifier = (PseudoModifier) Enum.ToObject(typeof(PseudoModifier),Convert.ToByte(curchar));
					if(modifier == PseudoModifier.Public || modifier == PseudoModifier.Protected || modifier == PseudoModifier.Internal)
					{
						visible = true;
					}
				}
			}
			#endregion
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			#region Xml Description
			// Writes empty summary, param and returns tags for member-level indentation. They are
			// written when a Public, Protected or Internal modifier was found, or when the caller
			// passed abstracted.
			if(visible || abstracted)
			{
				sb.Append("\t\t/// <summary></summary>\r\n");
				foreach(PseudoParameter param in this.Parameters)
				{
					sb.Append("\t\t/// <param name=\"" + param.Name + "\"></param>\r\n");
				}
				// The returns tag is left out only when Type is exactly "void".
				if(!this.Type.Equals("void"))
				{
					sb.Append("\t\t/// <returns></returns>\r\n");
				}
			}
			#endregion
			sb.Append("\t\t");
			#region Unpack Modifiers
			if (this.Modifiers != null && this.Modifiers.Count > 0)
			{
				char curchar;
				PseudoModifier modifier;
				string result;
				foreach (string mod in this.Modifiers)
				{
					curchar = Convert.ToChar(mod);
					modifier = (PseudoModifier) Enum.ToObject(typeof(PseudoModifier), Convert.ToByte(curchar));

					// This runs after the doc block, so an Abstract modifier only changes the
					// ending to ";". It does not add doc tags on its own.
					if(!abstracted && modifier == PseudoModifier.Abstract)
					{
						abstracted = true;
					}

					result = modifier.ToString().ToLower();

					sb.Append(result);
					sb.Append(" ");
				}
			}
			#endregion
			#region Unpack Type
			// Type is skipped when empty. An operator with an empty type then reads as "operator
			// Name(...)", with the name carrying the target type.
			if (this.Type != null && !this.Type.Equals(String.Empty))
			{
				sb.Append(this.Type);
				sb.Append(" ");
			}
			#endregion
			#region Unpack Operator
			if(opt)
			{
				sb.Append("operator ");
			}
			#endregion
			#region Unpack Name/Params
			sb.Append(this.Name);
			sb.Append("(");
			sb.Append(this.Parameters.ToCode());
			sb.Append(")");
			#endregion
			#region Add Stub
			if(abstracted)
			{
				sb.Append(";");
			}
			else
			{
				sb.Append(" {\r\n");
				// The stub returns false for "bool" or "System.Boolean". An operator with an empty
				// Type returns a new instance of its name, or false if the name is a boolean type.
				// Any other non-void type returns null. Example: an operator with empty Type and
				// Name "Money" gets "return new Money();".
				if(!this.Type.Equals("void"))
				{
					if(this.Type.Equals("bool") || this.Type.Equals("System.Boolean"))
					{
						sb.Append("\t\t\treturn false;\r\n");
					}
					else
					{
						if(opt && (this.Type == null || this.Type.Equals(String.Empty)))
						{
							if(this.Name.Equals("bool") || this.Name.Equals("System.Boolean"))
							{
								sb.Append("\t\t\treturn false;\r\n");
							}
							else
							{
								sb.Append("\t\t\treturn new " + this.Name + "();\r\n");
							}
						}
						else
						{
							sb.Append("\t\t\treturn null;\r\n");
						}
					}
				}
				sb.Append("\t\t}");
			}
			#endregion

			return sb.ToString();
		}

		/// <summary>
		/// Written at type-level indentation, with one tab instead of two. It always gets a summary
		/// tag, and Type is written even when empty.
		/// </summary>
		public string ToDelegateCode()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			sb.Append("\t/// <summary></summary>\r\n");

			sb.Append("\t");
			#region Unpack Modifiers
			if (this.Modifiers != null && this.Modifiers.Count > 0)
			{
				char curchar;
				PseudoModifier modifier;
				string result;

				foreach (string mod in this.Modifiers)
				{
					curchar = Convert.ToChar(mod);
					modifier = (PseudoModifier) Enum.ToObject(typeof(PseudoModifier), Convert.ToByte(curchar));

					result = modifier.ToString().ToLower();

					sb.Append(result);
					sb.Append(" ");
				}
			}
			#endregion
			sb.Append("delegate ");
			sb.Append(this.Type);
			sb.Append(" ");
			sb.Append(this.Name);
			sb.Append("(");
			sb.Append(this.Parameters.ToCode());
			sb.Append(")");
			sb.Append(";");

			return sb.ToString();
		}

		/// <summary>
		/// Same modifier handling as ToCode, but with no type, no returns tag and an always-empty
		/// body. Doc tags appear only for visible modifiers.
		/// </summary>
		public string ToConstructorCode()
		{
			#region Get Visibility
			bool visible = false;
			if (this.Modifiers != null && this.Modifiers.Count > 0)
			{
				char curchar;
				PseudoModifier modifier;
				foreach (string modstring in this.Modifiers)
				{
					curchar = Convert.ToChar(modstring);
					modifier = (PseudoModifier) Enum.ToObject(typeof(PseudoModifier),Convert.ToByte(curchar));
					if(modifier == PseudoModifier.Public || modifier == PseudoModifier.Protected || modifier == PseudoModifier.Internal)
					{
						visible = true;
					}
				}
			}
			#endregion
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			#region Xml Description
			if(visible)
			{
				sb.Append("\t\t/// <summary></summary>\r\n");
				
				foreach(PseudoParameter param in this.Parameters)
				{
					sb.Append("\t\t/// <param name=\"" + param.Name + "\"></param>\r\n");
				}
			}
			#endregion

			sb.Append("\t\t");
			#region Unpack Modifiers
			if (this.Modifiers != null && this.Modifiers.Count > 0)
			{
				char curchar;
				PseudoModifier modifier;
				string result;

				foreach (string mod in this.Modifiers)
				{
					curchar = Convert.ToChar(mod);
					modifier = (PseudoModifier) Enum.ToObject(typeof(PseudoModifier), Convert.ToByte(curchar));

					result = modifier.ToString().ToLower();

					sb.Append(result);
					sb.Append(" ");
				}
			}
			#endregion
			#region Unpack Name/Params
			sb.Append(this.Name);
			sb.Append("(");
			sb.Append(this.Parameters.ToCode());
			sb.Append(") {\r\n\t\t}");
			#endregion

			return sb.ToString();

		}
	}
}
