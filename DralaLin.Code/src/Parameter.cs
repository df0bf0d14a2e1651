using System;
using System.Xml.Serialization;

using DralaLin.Code.Generation;

namespace DralaLin.Code
{
	/// <summary>
	/// A parameter.
	/// </summary>
	[
	XmlRoot("Parameter")
	]
	public class Parameter : ICloneable
	{
		private string name;
		private string type;
		/// <summary>
		/// Defaults to passing by value. Params and Array start false.
		/// </summary>
		private ParameterModifier parametermodifier = ParameterModifier.Value;
		private bool prms = false;
		private bool array = false;

		/// <summary>
		/// Constructs the object.
		/// </summary>
		public Parameter()
		{
		}

		/// <summary>
		/// Constructs the object.
		/// </summary>
		/// <param name="name">The parameter name.</param>
		/// <param name="type">The parameter type.</param>
		public Parameter(string name, string type)
		{
			this.name = name;
			this.type = type;
		}

		/// <summary>
		/// Constructs the object.
		/// </summary>
		/// <param name="name">The parameter name.</param>
		/// <param name="type">The parameter type.</param>
		/// <param name="pmod">The parameter modifier.</param>
		public Parameter(string name, string type, ParameterModifier pmod) : this(name, type)
		{
			parametermodifier = pmod;
		}

		/// <summary>
		/// Constructs the object.
		/// </summary>
		/// <param name="name">The parameter name.</param>
		/// <param name="type">The parameter type.</param>
		/// <param name="array">Whether its an array.</param>
		/// <param name="param">Whether its a params value.</param>
		public Parameter(string name, string type, bool array, bool param) : this(name, type)
		{
			// Both flags are stored as given. Nothing here keeps Params and Array from being true
			// together.
			this.array = array;
			prms = param;
		}

		#region Properties

		/// <summary>
		/// Determines the way parameter is expected to be passed.
		/// </summary>
		[
		XmlAttribute("parametermodifier")
		]
		public ParameterModifier ParameterModifier
		{
			get { return parametermodifier; }
			set { parametermodifier = value; }
		}

		/// <summary>
		/// Determines if this uses the params keyword.
		/// </summary>
		/// <remarks>The Params and Array properties are mutually exclusive, only one can be true.</remarks>
		[
		XmlAttribute("params")
		]
		public bool Params
		{
			get { return prms; }
			set { prms = value; }
		}

		/// <summary>
		/// The type of the parameter.
		/// </summary>
		[
		XmlAttribute("type")
		]
		public string Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>
		/// Determines if this is an array.
		/// </summary>
		/// <remarks>The Params and Array properties are mutually exclusive, only one can be true.</remarks>
		[
		XmlAttribute("array")
		]
		public bool Array
		{
			get { return array; }
			set { array = value; }
		}

		/// <summary>
		/// The name of the parameter.
		/// </summary>
		[
		XmlAttribute("name")
		]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Performs a deep clone.
		/// </summary>
		/// <returns>Such a clone.</returns>
		public Object Clone()
		{
			Parameter p = new Parameter();
			p.Array = array;
			// Name and Type must not be null to clone.
			p.Name = (string)name.Clone();
			p.ParameterModifier = parametermodifier;
			p.Params = prms;
			p.Type = (string)type.Clone();
			return p;
		}
		#endregion

		/// <summary>
		/// Determines if two Parameter instance are equal.
		/// </summary>
		/// <param name="obj">The other parameter.</param>
		/// <returns>True if they match, false if not.</returns>
		public override bool Equals(object obj)
		{
			Parameter p = obj as Parameter;
			if(p == null)
				return false;
			// Equality uses Name, Type and Array only, by exact string match. ParameterModifier
			// and Params are ignored, so a ref int x equals a plain int x. Name and Type must not
			// be null on this instance.
			if(!this.Name.Equals(p.Name))
				return false;
			if(!this.Type.Equals(p.Type))
				return false;
			if(this.Array != p.Array)
				return false;
			return true;
		}
	}
}
