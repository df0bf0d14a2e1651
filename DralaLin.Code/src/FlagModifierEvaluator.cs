namespace DralaLin.Code
{
	/// <summary>
	/// Provides a simple means for detecting if flag is set within an flags numeric.
	/// </summary>
	public class FlagModifierEvaluator
	{
		/// <summary>
		/// Reports if a specific flag is set within a modifier.
		/// </summary>
		/// <param name="vms">The visibility container.</param>
		/// <param name="vm">The modifier to test for.</param>
		/// <returns>True if set, false if not.</returns>
		public static bool Is(VisibilityModifiers vms, VisibilityModifiers vm)
		{
			// True when any bit of vm is set in vms, so a combined vm passes on a single match.
			// Testing for VisibilityModifiers.None, which is zero, is always false.
			if((vms & vm) > 0)
				return true;

			return false;
		}

		/// <summary>
		/// Reports if a specific flag is set within a modifier.
		/// </summary>
		/// <param name="ims">The inheritance container.</param>
		/// <param name="im">The modifier to test for.</param>
		/// <returns>True if set, false if not.</returns>
		public static bool Is(InheritanceModifiers ims, InheritanceModifiers im)
		{
			// InheritanceModifiers.None is 1, a real bit, so testing for None can be true.
			if((ims & im) > 0)
				return true;

			return false;
		}
	}
}
