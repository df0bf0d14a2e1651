// Stand-in for the maker's DralaLin.Xml library (not available): the validator contract
// MenuHandlers.cs uses for Validate XML and Deserialize XML.
using System;
using System.Collections.Specialized;

namespace DralaLin.Xml {
	/// <summary>
	/// Checks an XML document against an XML schema.
	/// </summary>
	public interface IXmlDocumentValidator {
		/// <summary>
		/// Validates the xml text against the xsd text; true when nothing was reported.
		/// </summary>
		bool Validate(string xml, string xsd);

		/// <summary>
		/// The errors of the last validation.
		/// </summary>
		StringCollection Errors {get;}

		/// <summary>
		/// The warnings of the last validation.
		/// </summary>
		StringCollection Warnings {get;}
	}
}
