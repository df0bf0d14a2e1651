using System;

namespace DralaLin.Code
{
	/// <summary>
	/// Provides result-oriented dependancy sorting.
	/// </summary>
	public class DependancySorter
	{
		/// <summary>
		/// Working state for one sort. Each SortTypes call overwrites these fields, so one instance
		/// must not sort two collections at once. Sort reads only mcs.
		/// </summary>
		private MemberContainers mcs;
		private Classes clss;
		private Structs strs;

		/// <summary>
		/// Sorts a collection of member containers by their dependancies.
		/// </summary>
		/// <param name="clss">The container to sort.</param>
		/// <returns>A new collection in dependant order.</returns>
		public MemberContainers SortTypes(Classes clss)
		{
			// A null collection gives an empty result.
			mcs = new MemberContainers();
			if(clss != null)
				foreach(MemberContainer mc in clss)
				{
					mcs.Add(mc);
				}
			this.clss = clss;
			Sort();
			return mcs;
		}

		/// <summary>
		/// Sorts a collection of member containers by their dependancies.
		/// </summary>
		/// <param name="strs">The container to sort.</param>
		/// <returns>A new collection in dependant order.</returns>
		public MemberContainers SortTypes(Structs strs)
		{
			mcs = new MemberContainers();
			if(strs != null)
				foreach(MemberContainer mc in strs)
				{
					mcs.Add(mc);
				}
			this.strs = strs;
			Sort();
			return mcs;
		}

		/// <summary>
		/// Sorts a collection of member containers by their dependancies.
		/// </summary>
		/// <param name="clss">A collection of classes.</param>
		/// <param name="strs">A collection of structs.</param>
		/// <returns>A new collection in dependant order.</returns>
		public MemberContainers SortTypes(Classes clss, Structs strs)
		{
			mcs = new MemberContainers();
			if(clss != null)
				foreach(MemberContainer mc in clss)
				{
					mcs.Add(mc);
				}
			if(strs != null)
				foreach(MemberContainer mc in strs)
				{
					mcs.Add(mc);
				}
			this.clss = clss;
			this.strs = strs;
			Sort();
			return mcs;
		}

		/// <summary>
		/// Sorts our collection.
		/// </summary>
		private void Sort()
		{
			// Create a new collection in which we'll house
			// our results.
			MemberContainers newmcs = new MemberContainers();

			// Takes the first remaining container whose property types name no other remaining
			// container, moves it to the result, and restarts from the front. Example: A has a
			// property of type B and B has none. A is skipped and B taken, then A, giving B, A.
			// Matching compares Property.Type with Name exactly. Other members are not considered.
			int ptr = 0;
			
			// Loop through our tests.
			while(mcs.Count > 0)
			{
				// No remaining container is free, as with a cycle, so the rest are appended in
				// their current order.
				if(ptr == mcs.Count)
				{
					newmcs.AddRange(mcs);
					break;
				}
				MemberContainer mc = mcs[ptr];
				bool depends = false;

				#region Evaluate Properties
				// Loop through our properties.
				foreach(Property prp in mc.Properties)
				{
					// Loop through all containers.
					foreach(MemberContainer c in mcs)
					{
						// Skip if this is the owner container.
						if(c == mc)					
							continue;
						// If we have a match, dependancy exists.
						if(prp.Type.Equals(c.Name))
						{
							depends = true;
							break;
						}
						// We have all we need.
						if(depends) 
							break;
					}
				}
				#endregion

				if(!depends)
				{
					// Add it to the subsets.
					mcs.Remove(mc);
					newmcs.Add(mc);
					ptr = 0;
				}
				else
					ptr++;
			}
			mcs = newmcs;
		}
	}
}
