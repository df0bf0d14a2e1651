// Stand-in for the maker's DralaLin.Licensing library (not available). It always refuses:
// the type exists for Form1's cast and fields, but no instance is ever issued.
namespace DralaLin.Licensing
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// The licence Form1 expects from LicenseManager.Validate. It has no public constructor and
	/// the stand-in provider never creates one.
	/// </summary>
	public class DralaLinLicense : License
	{
		private LicenseInfo info;

		private DralaLinLicense(LicenseInfo info)
		{
			this.info = info;
		}

		/// <summary>
		/// What the licence grants.
		/// </summary>
		public LicenseInfo LicenseInfo
		{
			get { return info; }
		}

		public override string LicenseKey
		{
			get { return null; }
		}

		public override void Dispose()
		{
		}
	}
}
