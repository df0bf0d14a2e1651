/*
 * Describes a property by modifiers, type (default "System.String"), name, backing field name and
 * flags for the get and set accessors. ToString gives a compact pseudocode line with accessor
 * letters and a bracketed backing name. ToCode writes C#: either a full property whose accessors
 * read and write PrivateName, or, when abstracted, a declaration such as "{ get; set; }".
 * Modifiers are mapped to PseudoModifier through the byte of their single character and written as
 * lowercase names.
 */
using System;

namespace DralaLin.Code.Pseudo
{
	public class PseudoProperty : PseudoMember
	{
		private string privatename;

		/// <summary>
		/// Name and Type are cloned unconditionally, so they must be non-null. PrivateName may be
		/// null and is copied only when set.
		/// </summary>
		public override object Clone()
		{
			PseudoProperty c = new PseudoProperty();
			foreach(string mod in this.Modifiers)
			{
				c.Modifiers.Add(mod.Clone() as string);
			}
			c.Name = this.Name.Clone() as string;
			c.Type = this.Type.Clone() as string;
			if(this.privatename != null)
				{c.PrivateName = this.privatename.Clone() as string;}
			c.GetAccessor = this.getaccessor;
			c.SetAccessor = this.setaccessor;
			return c;
		}

		/// <summary>
		/// Both accessors are on by default, so a new property renders with "{gs}" and with both
		/// get and set.
		/// </summary>
		private bool getaccessor = true;
		private bool setaccessor = true;

		public PseudoProperty()
		{
			this.Type = "System.String";
		}

		public string PrivateName
		{
			get	{ return privatename; }
			set	{ privatename = value; }
		}

		public bool GetAccessor
		{
			get	{ return getaccessor; }
			set { getaccessor = value; }
		}

		public bool SetAccessor
		{
			get	{ return setaccessor; }
			set { setaccessor = value; }
		}

		/// <summary>
		/// Example: modifier "+", Type "int", Name "Count", both accessors and PrivateName "cnt"
		/// give "\t+ int Count {gs} [cnt]". The braces are left out when neither accessor is
		/// enabled.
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
				result += " ";
			}

			result += this.Type;
			result += " ";
			result += this.Name;
			if(getaccessor || setaccessor)
			{
				result += " {";
				if(getaccessor)
				{
					result += "g";
				}
				if(setaccessor)
				{
					result += "s";
				}
				result += "}";
			}
			// The backing name is shown only when it differs from the lowercased Name and the Name
			// does not contain "this". For Name "Count", a PrivateName of "count" is therefore
			// omitted.
			if(this.privatename != null && !this.privatename.Equals(this.Name.ToLower()) && this.Name.IndexOf("this") == -1)
			{
				result += " [" + this.privatename + "]";
			}
			return result;
		}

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
			// Doc tags depend only on visibility and the abstracted argument, because an Abstract
			// modifier is detected later in the loop below.
			if(visible || abstracted)
			{
				sb.Append("\t\t/// <summary></summary>\r\n");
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
					// Finding an Abstract modifier switches every later step to the
					// declaration-only form.
					if(!abstracted)
					{
						if(modifier == PseudoModifier.Abstract)
						{
							abstracted = true;
						}
					}

					result = modifier.ToString().ToLower();

					sb.Append(result);
					sb.Append(" ");
				}
			}
			#endregion
			#region Unpack Type
			sb.Append(this.Type);
			sb.Append(" ");
			#endregion
			#region Unpack Name
			sb.Append(this.Name);
			if(!abstracted)
			{
				sb.Append(" {\r\n");
			}
			else
			{
				sb.Append(" { ");
			}
			// The full form returns and assigns PrivateName. Example: "get { return cnt; }" and
			// "set { cnt = value; }", each on its own line.
			if(!abstracted)
			{
				if(this.GetAccessor)
				{
					sb.Append("\t\t\tget { return ");
					sb.Append(this.PrivateName);
					sb.Append("; }\r\n");
				}
				if(this.SetAccessor)
				{
					sb.Append("\t\t\tset { ");
					sb.Append(this.PrivateName);
					sb.Append(" = value; }\r\n");
				}
			}
			else
			{
				// The declaration form puts a space between the accessors only when both exist.
				// Example: "int Count { get; set; }".
				if(this.GetAccessor)
				{
					sb.Append("get;");
				}
				if(this.SetAccessor)
				{
					if(this.GetAccessor)
					{
						sb.Append(" ");
					}
					sb.Append("set;");
				}
			}
			if(!abstracted)
			{
				sb.Append("\t\t}");
			}
			else
			{
				sb.Append(" }");
			}
			#endregion

			return sb.ToString();
		}

		public override string ToCode()
		{
			return ToCode(false);
		}
	}
}
