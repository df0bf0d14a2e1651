/*
 * Front end for turning one SourcePack into highlighted HTML. It keeps the shared settings:
 * language, full page or fragment, and compact output. On Render it builds the worker picked by
 * HtmlGeneratorType, copies those settings onto it and returns that worker's SourcePacks. The
 * worker's progress events are passed on through this object's own Progress event. The language
 * setter maps a file extension to a SyntaxConfig colour set, and UnwrapSpans is the compact step
 * the workers run on their finished HTML.
 */
using System;
using System.Text.RegularExpressions;
using DralaLin.Code.Generation;
using DralaLin.Text.Parse;
using DralaLin.Text.Forms;

namespace DralaLin.Code.Html {
	public class HtmlCodeGenerator : ICodeGenerator {
		public event ProgressHandler Progress;

		private bool fullbody = true;
		private bool compact = false;
		private HtmlGeneratorType type = HtmlGeneratorType.Simple;

		public HtmlCodeGenerator() {
			LanguageDescription = new LanguageDescription("Plain text", "", false);
		}
		public HtmlCodeGenerator(SourcePack code) : this() {
			this.Code = code;
		}
		public HtmlCodeGenerator(SourcePack code, HtmlGeneratorType type) : this(code) {
			this.type = type;
		}

		public HtmlGeneratorType HtmlGeneratorType {
			get {return this.type;}
			set {this.type = value;}
		}

		private LanguageDescription lang;
		public LanguageDescription LanguageDescription {
			get {return lang;}
			set {
				this.lang = value;
				// A null description becomes Plain text with an empty extension, which matches no
				// case below and so gets the C# colours.
				if (lang==null) {lang = new LanguageDescription("Plain text", "", false);}
				// The markup extensions share the XML colours and return before the switch.
				if (lang.FileExtension.Equals("xml") || lang.FileExtension.Equals("xsd") || lang.FileExtension.Equals("html") || lang.FileExtension.Equals("htm")) {
					syntax = SyntaxConfig.XML;
					return;
				}
				switch(lang.FileExtension) {
					case "cs":
						syntax = SyntaxConfig.CSharp;
						break;
					case "java":
						syntax = SyntaxConfig.Java;
						break;
					case "psc":
						syntax = SyntaxConfig.PseudoCode;
						break;
					case "sql":
						syntax = SyntaxConfig.SQL;
						break;
					case "vb":
						syntax = SyntaxConfig.VB;
						break;
					default:
						syntax = SyntaxConfig.CSharp;
						break;	
				}
				return;
			}
		}

		private SourcePack code;
		public SourcePack Code {
			get {return code;}
			set {
				this.code = value;
				// A pack that carries its own description overrides whatever was set before, so
				// the constructor's Plain text default stands only for packs without one.
				if (code.LanguageDescription != null) {LanguageDescription = code.LanguageDescription;}
			}
		}

		private SyntaxConfig syntax;

		public bool GenerateFullHTML {
			get{return fullbody;}
			set{fullbody = value;}
		}
		public bool CompactHTML {
			get{return compact;}
			set{compact = value;}
		}


		public RenderMode RenderMode {
			get{return RenderMode.ByPackage;}
			// Only ByPackage is accepted, and the getter never returns anything else, so copying
			// it onto a worker in Render cannot throw.
			set {if (value!=RenderMode.ByPackage) {throw new ArgumentException("This renderer only supports render ByPackage.");}}
		}

		private void FireEvent(int max, int val, string msg) {
			if (Progress!=null) {Progress.Invoke(this, new ProgressArgs(max, val, msg));}
		}

		/// <summary>
		/// Re-raises a worker's progress as this generator's own event, with this object as the
		/// sender.
		/// </summary>
		private void HandleProgress(object sender, ProgressArgs e) {
			FireEvent(e.Maximum, e.Value, e.Message);
		}

		public SourcePacks Render() {
			SourcePacks packs = null;
			switch (type) {
				case HtmlGeneratorType.Simple:
					SimpleHtmlCodeGenerator sh = new SimpleHtmlCodeGenerator();
					// The workers' Code setters store the pack unchanged, so the description
					// copied here is the one the worker renders with.
					sh.LanguageDescription = LanguageDescription;
					sh.Code = this.Code;
					sh.GenerateFullHTML = this.GenerateFullHTML;
					sh.CompactHTML = this.CompactHTML;
					sh.RenderMode = this.RenderMode;
					sh.Progress += new ProgressHandler(HandleProgress);
					packs = sh.Render();
					break;
				case HtmlGeneratorType.FitToPage:
					TightHtmlCodeGenerator th = new TightHtmlCodeGenerator();
					th.LanguageDescription = LanguageDescription;
					th.Code = this.Code;
					th.GenerateFullHTML = this.GenerateFullHTML;
					th.CompactHTML = this.CompactHTML;
					th.RenderMode = this.RenderMode;
					th.Progress += new ProgressHandler(HandleProgress);
					packs = th.Render();
					break;
				case HtmlGeneratorType.SplitPanel:
					SplitHtmlCodeGenerator sph = new SplitHtmlCodeGenerator();
					sph.LanguageDescription = LanguageDescription;
					sph.Code = this.Code;
					sph.GenerateFullHTML = this.GenerateFullHTML;
					sph.CompactHTML = this.CompactHTML;
					sph.RenderMode = this.RenderMode;
					sph.Progress += new ProgressHandler(HandleProgress);
					packs = sph.Render();
					break;
			}
			// An HtmlGeneratorType value with no case above leaves packs null.
			return packs;
		}

		/// <summary>
		/// Compact mode: the operator, keyword and special spans of the language with this file
		/// extension are unwrapped to their text; comment and number spans keep both their tags.
		/// </summary>
		internal static string UnwrapSpans(string code, string extension) {
			// Each pattern matches one span of the given class whose body holds no '<'. For
			// extension cs, <span class="csKeyWord">void</span> becomes void. The extension is
			// regex-escaped, and spans with nested tags are left as they are.
			foreach (string kind in new string[] {"Operator", "KeyWord", "Special"})
				code = Regex.Replace(code, "<span class=\"" + Regex.Escape(extension) + kind + "\">([^<]*)</span>", "$1");
			return code;
		}
	}
}
