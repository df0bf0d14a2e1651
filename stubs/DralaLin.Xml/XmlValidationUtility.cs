// Stand-in for the maker's DralaLin.Xml library (not available): a small working XML Schema
// validator on System.Xml.Schema.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace DralaLin.Xml {
	/// <summary>
	/// Validates with an XmlReader against the given schema. Schema and document problems are
	/// collected as "Line n, position m: message" strings; a document that is not well formed
	/// gives one error.
	/// </summary>
	public class XmlValidationUtility : IXmlDocumentValidator {
		private StringCollection errors = new StringCollection();
		private StringCollection warnings = new StringCollection();

		public StringCollection Errors {
			get {return errors;}
		}

		public StringCollection Warnings {
			get {return warnings;}
		}

		/// <summary>
		/// Clears both lists and validates. A warning also makes the result false, since the
		/// usual warning is that the schema does not cover an element, which is then unchecked.
		/// </summary>
		public bool Validate(string xml, string xsd) {
			errors.Clear();
			warnings.Clear();
			ValidationEventHandler handler = new ValidationEventHandler(OnValidation);
			try {
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.ValidationType = ValidationType.Schema;
				settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
				settings.ValidationEventHandler += handler;
				settings.Schemas.ValidationEventHandler += handler;
				XmlSchema schema;
				using (XmlReader sr = XmlReader.Create(new StringReader(xsd))) {
					schema = XmlSchema.Read(sr, handler);
				}
				if (schema == null || errors.Count > 0) {return false;}
				settings.Schemas.Add(schema);
				settings.Schemas.Compile();
				if (errors.Count > 0) {return false;}
				using (XmlReader r = XmlReader.Create(new StringReader(xml), settings)) {
					while (r.Read()) {}
				}
			} catch (XmlException ex) {
				errors.Add(ex.Message);
			} catch (XmlSchemaException ex) {
				errors.Add(Where(ex.LineNumber, ex.LinePosition) + ex.Message);
			}
			return errors.Count == 0 && warnings.Count == 0;
		}

		private void OnValidation(object sender, ValidationEventArgs e) {
			string message = e.Exception == null ? e.Message : Where(e.Exception.LineNumber, e.Exception.LinePosition) + e.Message;
			if (e.Severity == XmlSeverityType.Warning) {
				warnings.Add(message);
			} else {
				errors.Add(message);
			}
		}

		private string Where(int line, int position) {
			return line > 0 ? string.Format("Line {0}, position {1}: ", line, position) : string.Empty;
		}
	}
}
