// Stand-in for the maker's DralaLin.Licensing library (not available). It always refuses:
// no key, setting, file, date or environment variable makes a licence pass.
namespace DralaLin.Licensing
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Licence provider named by Form1's LicenseProvider attribute. It never grants a licence, so
	/// LicenseManager.Validate always throws a LicenseException.
	/// </summary>
	public class BSRegLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Refuses every request: throws when exceptions are allowed, otherwise returns null.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (allowExceptions)
			{
				throw new LicenseException(type, instance, "No valid license was found for " + type.FullName + ".");
			}
			return null;
		}
	}
}
