// Stand-in for ActiproSoftware.SyntaxEditor (commercial editor control, not available): a small working
// editor on a Windows Forms TextBox with only the members PseudoPad calls. This file: languages, semantic
// parsers, find options and the event types.
using System;
using System.IO;
using System.Xml;

namespace ActiproSoftware.SyntaxEditor
{
	/// <summary>
	/// A language a document is written in, known by its Key.
	/// </summary>
	public class SyntaxLanguage
	{
		private SyntaxLanguage(string key)
		{
			Key = key;
		}

		/// <summary>
		/// Reads a language file: a plain XML file whose root element carries the language's Key
		/// attribute. The file is read as it is; encryptionKey is not used.
		/// </summary>
		public static SyntaxLanguage LoadFromXml(string path, int encryptionKey)
		{
			using (Stream stream = File.OpenRead(path))
			using (XmlReader reader = XmlReader.Create(stream))
			{
				reader.MoveToContent();
				return new SyntaxLanguage(reader.GetAttribute("Key"));
			}
		}

		public string Key { get; private set; }

		/// <summary>The parser that builds the outlining of documents in this language, or null.</summary>
		public SemanticParser SemanticParser { get; set; }
	}

	/// <summary>
	/// Base of a language's semantic parser. The document calls Parse when its language is assigned and
	/// after every change of its text, with Outlining.RootNode emptied; the parser reads document.Text and
	/// adds the foldable ranges with document.Outlining.RootNode.Add(startOffset, endOffset).
	/// </summary>
	public abstract class SemanticParser
	{
		public abstract void Parse(Document document);
	}

	/// <summary>The settings of a find or replace.</summary>
	public class FindReplaceOptions
	{
		public string FindText = string.Empty;
		public string ReplaceText = string.Empty;
		public bool MatchCase;
		public bool MatchWholeWord;
		public bool SearchUp;
	}

	public enum WordWrapType
	{
		None,
		Word
	}

	public delegate void IndicatorMarginClickEventHandler(object sender, IndicatorMarginClickEventArgs e);

	/// <summary>A click in the editor's left margin, on the line at LineIndex.</summary>
	public class IndicatorMarginClickEventArgs : EventArgs
	{
		public IndicatorMarginClickEventArgs(int lineIndex)
		{
			LineIndex = lineIndex;
		}

		public int LineIndex { get; private set; }
	}

	public delegate void DocumentModificationEventHandler(object sender, DocumentModificationEventArgs e);

	/// <summary>A change of the document's text.</summary>
	public class DocumentModificationEventArgs : EventArgs
	{
	}

	public delegate void SyntaxLanguageEventHandler(object sender, SyntaxLanguageEventArgs e);

	/// <summary>A language assigned to the document.</summary>
	public class SyntaxLanguageEventArgs : EventArgs
	{
		public SyntaxLanguageEventArgs(SyntaxLanguage language)
		{
			Language = language;
		}

		public SyntaxLanguage Language { get; private set; }
	}
}
