/*
 * Immutable parameter value holding a name and a type. Its text form is "type name", with "string"
 * used when the type is null or empty, so new PseudoParameter("x") renders as "string x".
 */
using System;

namespace DralaLin.Code.Pseudo
{
	/// <summary>
	/// Pseudocode definition of a method parameter.
	/// </summary>
	public struct PseudoParameter : ICloneable
	{
		private string name;
		private string type;

		public object Clone()
		{
			// Both name and type must be non-null, because each is cloned.
			return new PseudoParameter(name.Clone() as string, type.Clone() as string);
		}

		public PseudoParameter(string name)
		{
			this.name = name;
			this.type = String.Empty;
		}

		public PseudoParameter(string name, string type) : this(name)
		{
			this.type = type;
		}

		public string Name
		{
			get	{ return name; }
		}

		public string Type
		{
			get	{ return type; }
		}

		public override string ToString()
		{
			return this.ToCode();
		}

		public string ToCode()
		{
			string t = "string";
			if (this.Type != null && !this.Type.Equals(String.Empty))
			{
				t = type;
			}
			return t + " " + this.Name;
		}
	}
}
