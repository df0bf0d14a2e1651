using System;
using System.Collections;

namespace DralaLin.Code.Pseudo
{
	/// <summary>
	/// A typed wrapper over CollectionBase that holds PseudoType values.
	/// </summary>
	[Serializable()]
	public class PseudoTypes : CollectionBase
	{
		public PseudoTypes() {}

		public PseudoType this[int index]
		{
			get { return (PseudoType) List[index]; }
			set { List[index] = value; }
		}

		public int Add(PseudoType value)
		{
			return List.Add(value);
		}
	}

	/// <summary>
	/// A typed wrapper over CollectionBase that holds PseudoEnum values.
	/// </summary>
	[Serializable()]
	public class PseudoEnums : CollectionBase
	{
		public PseudoEnums() {}

		public PseudoEnum this[int index]
		{
			get { return (PseudoEnum) List[index]; }
			set { List[index] = value; }
		}

		public int Add(PseudoEnum value)
		{
			return List.Add(value);
		}
	}

	/// <summary>
	/// A typed wrapper over CollectionBase that holds PseudoMethod values.
	/// </summary>
	[Serializable()]
	public class PseudoMethods : CollectionBase
	{
		public PseudoMethods() {}

		public PseudoMethod this[int index]
		{
			get { return (PseudoMethod) List[index]; }
			set { List[index] = value; }
		}

		public int Add(PseudoMethod value)
		{
			return List.Add(value);
		}
	}

	/// <summary>
	/// A typed wrapper over CollectionBase that holds PseudoProperty values.
	/// </summary>
	[Serializable()]
	public class PseudoProperties : CollectionBase
	{
		public PseudoProperties() {}

		public PseudoProperty this[int index]
		{
			get { return (PseudoProperty) List[index]; }
			set { List[index] = value; }
		}

		public int Add(PseudoProperty value)
		{
			return List.Add(value);
		}
	}

	/// <summary>
	/// A typed wrapper over CollectionBase that holds PseudoEvent values.
	/// </summary>
	[Serializable()]
	public class PseudoEvents : CollectionBase
	{
		public PseudoEvents() {}

		public PseudoEvent this[int index]
		{
			get { return (PseudoEvent) List[index]; }
			set { List[index] = value; }
		}

		public int Add(PseudoEvent value)
		{
			return List.Add(value);
		}
	}
}
