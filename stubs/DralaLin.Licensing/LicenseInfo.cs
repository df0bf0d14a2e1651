// Stand-in for the maker's DralaLin.Licensing library (not available). It always refuses:
// no licence information is ever issued by it.
namespace DralaLin.Licensing
{
	using System;

	/// <summary>
	/// What a licence grants: whether it is valid and whether it is a temporary (trial) one.
	/// </summary>
	public class LicenseInfo
	{
		private bool isValid;
		private bool isTemporary;

		internal LicenseInfo(bool isValid, bool isTemporary)
		{
			this.isValid = isValid;
			this.isTemporary = isTemporary;
		}

		/// <summary>
		/// True when the licence is valid.
		/// </summary>
		public bool IsValid
		{
			get { return isValid; }
		}

		/// <summary>
		/// True when the licence is a temporary (trial) one.
		/// </summary>
		public bool IsTemporary
		{
			get { return isTemporary; }
		}
	}
}
