using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// A generator whose code comes from an XSLT template applied to an XML description.
	/// </summary>
	public abstract class TemplateCodeGenerator : ICodeGenerator
	{
		/// <summary>
		/// The path of the XSLT template.
		/// </summary>
		protected string xslt;
		/// <summary>
		/// The language the template writes.
		/// </summary>
		protected LanguageDescription lang;
		private RenderMode rendermode = RenderMode.ByPackage;

		public event ProgressHandler Progress;

		public LanguageDescription LanguageDescription
		{
			get { return lang; }
			set { lang = value; }
		}

		public virtual RenderMode RenderMode
		{
			get { return rendermode; }
			set { rendermode = value; }
		}

		public abstract SourcePacks Render();

		/// <summary>
		/// Reports progress to the subscribers of Progress.
		/// </summary>
		protected void FireProgress(int max, int value, string message)
		{
			if (Progress != null)
				Progress(this, new ProgressArgs(max, value, message));
		}

		/// <summary>
		/// Applies the template to the document; the pack holds the result in the template's
		/// language, with CRLF line ends like the renderers' own output (the renderers cut the
		/// namespace lines by counting them), and has no name yet.
		/// </summary>
		protected SourcePack Transform(XmlDocument doc)
		{
			XslCompiledTransform transform = new XslCompiledTransform();
			transform.Load(xslt);
			StringWriter writer = new StringWriter();
			transform.Transform(doc, null, writer);
			SourcePack pack = new SourcePack(null, writer.ToString().Replace("\r\n", "\n").Replace("\n", "\r\n"));
			pack.LanguageDescription = lang;
			return pack;
		}
	}
}
