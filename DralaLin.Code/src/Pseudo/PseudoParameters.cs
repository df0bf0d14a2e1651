/*
 * Typed list of PseudoParameter values built on CollectionBase. Each member casts to and from the
 * untyped inner List, and ToString and ToCode join the parameters' "type name" forms with ", ".
 * PseudoParameter is a struct, so values are boxed when stored, and the indexer returns a copy.
 */
using System;
using System.Collections;

namespace DralaLin.Code.Pseudo
{
	[Serializable()]
	public class PseudoParameters : CollectionBase, ICloneable
	{
		#region Class PseudoParameterEnumerator

		/// <summary>
		/// Wraps the base enumerator to give a typed Current. Each of its members forwards to that
		/// enumerator.
		/// </summary>
		private class PseudoParameterEnumerator : IEnumerator
		{
			private IEnumerator baseEnumerator;
			private IEnumerable temp;

			public PseudoParameterEnumerator(PseudoParameters mappings)
			{
				this.temp = mappings;
				this.baseEnumerator = temp.GetEnumerator();
			}

			public PseudoParameter Current
			{
				get	{ return (PseudoParameter) baseEnumerator.Current; }
			}

			object IEnumerator.Current
			{
				get	{ return baseEnumerator.Current; }
			}

			public bool MoveNext()
			{
				return baseEnumerator.MoveNext();
			}

			bool IEnumerator.MoveNext()
			{
				return baseEnumerator.MoveNext();
			}

			public void Reset()
			{
				baseEnumerator.Reset();
			}

			void IEnumerator.Reset()
			{
				baseEnumerator.Reset();
			}
		}
		#endregion


		public PseudoParameters()
		{
		}

		public object Clone()
		{
			// Builds a new list from each element's Clone, so the copy shares no strings with the
			// original.
			PseudoParameters pse = new PseudoParameters();
			foreach(PseudoParameter p in this)
			{
				pse.Add((PseudoParameter) p.Clone());
			}
			return pse;
		}

		/// <summary>
		/// Adds the same elements in order. The structs are copied by value, but their strings are
		/// shared.
		/// </summary>
		public PseudoParameters(PseudoParameters value)
		{
			this.AddRange(value);
		}

		public PseudoParameters(PseudoParameter[] value)
		{
			this.AddRange(value);
		}

		public PseudoParameter this[int index]
		{
			get	{ return  ((PseudoParameter)(List[index])); }
			set	{ List[index] = value; }
		}

		/// <summary>
		/// Returns the index at which the value was stored.
		/// </summary>
		public int Add(PseudoParameter value)
		{
			return List.Add(value);
		}
		public void AddRange(PseudoParameter[] value)
		{
			for (int i = 0; i < value.Length; i++)
			{
				this.Add(value[i]);
			}
		}
		public void AddRange(PseudoParameters value)
		{
			for (int i = 0; i < value.Count; i++)
			{
				this.Add(value[i]);
			}
		}

		/// <summary>
		/// Boxed structs are compared with ValueType.Equals, which compares fields. Two parameters
		/// with equal name and type therefore match here and in IndexOf and Remove.
		/// </summary>
		public bool Contains(PseudoParameter value)
		{
			return List.Contains(value);
		}

		public void CopyTo(PseudoParameter[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public int IndexOf(PseudoParameter value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, PseudoParameter value)
		{
			List.Insert(index, value);
		}

		/// <summary>
		/// This is private and hidden with new, so only foreach inside this class, as in Clone,
		/// uses the typed enumerator. Outside code gets CollectionBase's public enumerator.
		/// </summary>
		new private PseudoParameterEnumerator GetEnumerator()
		{
			return new PseudoParameterEnumerator(this);
		}

		public void Remove(PseudoParameter value)
		{
			List.Remove(value);
		}

		/// <summary>
		/// Example: ("a","int") and ("b","") give "int a, string b". An empty list gives an empty
		/// string.
		/// </summary>
		public override string ToString()
		{
			string result = String.Empty;

			bool first = true;
			foreach (PseudoParameter p in this.List)
			{
				if (!first)
				{
					result += ", ";
				}
				result += p.ToCode();
				
				first = false;
			}

			return result;
		}

		public string ToCode()
		{
			return ToString();
		}
	}
}
