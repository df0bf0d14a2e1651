// Stand-in for ActiproSoftware.SyntaxEditor (commercial editor control, not available): a small working
// editor on a Windows Forms TextBox with only the members PseudoPad calls. This file: the document, its
// lines, line indicators (bookmarks) and outlining nodes.
using System;
using System.Collections.Generic;

namespace ActiproSoftware.SyntaxEditor
{
	/// <summary>
	/// The text an editor shows, with its language, line indicators and outlining nodes. Lines end at '\n':
	/// like the real control, the document keeps each "\r\n" it is given as "\n" (the app's offsets count
	/// one character a line end; files are written back with "\r\n"); line indexes and offsets are 0-based.
	/// </summary>
	public class Document
	{
		private string text = string.Empty;
		private SyntaxLanguage language;
		internal readonly List<LineIndicator> indicators = new List<LineIndicator>();

		public Document()
		{
			Lines = new DocumentLineCollection(this);
			Indicators = new IndicatorCollection(this, -1);
			Outlining = new OutliningManager(this);
		}

		/// <summary>Raised after the text changed (outlining already rebuilt).</summary>
		internal event EventHandler TextChanged;
		/// <summary>Raised when indicators or the expansion of outlining nodes changed.</summary>
		internal event EventHandler Changed;
		/// <summary>Raised when a language is assigned, before its semantic parser runs.</summary>
		internal event EventHandler LanguageLoaded;

		/// <summary>
		/// The whole text. Setting it removes every indicator and expands every node.
		/// </summary>
		public string Text
		{
			get { return text; }
			set
			{
				indicators.Clear();
				Replace(0, text.Length, value ?? string.Empty);
			}
		}

		/// <summary>
		/// Assigning a language raises the editor's DocumentSyntaxLanguageLoaded (where a semantic parser
		/// may be attached to it) and then rebuilds the outlining with that parser.
		/// </summary>
		public SyntaxLanguage Language
		{
			get { return language; }
			set
			{
				language = value;
				if (LanguageLoaded != null) LanguageLoaded(this, EventArgs.Empty);
				Reparse(Collapsed(0, 0, 0));
				OnChanged();
			}
		}

		public DocumentLineCollection Lines { get; private set; }

		/// <summary>All line indicators of the document.</summary>
		public IndicatorCollection Indicators { get; private set; }

		public OutliningManager Outlining { get; private set; }

		/// <summary>
		/// Replaces length characters at offset by value. Indicators below the change move with their
		/// lines, those on removed lines go to the last line left; collapsed nodes outside the change stay
		/// collapsed after the outlining is rebuilt.
		/// </summary>
		internal void Replace(int offset, int length, string value)
		{
			value = value.Replace("\r\n", "\n");
			int line = LineOf(offset);
			int removed = Count(text.Substring(offset, length));
			int added = Count(value);
			List<int> collapsed = Collapsed(offset, length, value.Length - length);
			text = text.Substring(0, offset) + value + text.Substring(offset + length);
			foreach (LineIndicator indicator in indicators)
			{
				if (indicator.LineIndex > line + removed) indicator.LineIndex += added - removed;
				else if (indicator.LineIndex > line + added) indicator.LineIndex = line + added;
			}
			Reparse(collapsed);
			if (TextChanged != null) TextChanged(this, EventArgs.Empty);
		}

		internal void OnChanged()
		{
			if (Changed != null) Changed(this, EventArgs.Empty);
		}

		private static int Count(string s)
		{
			int n = 0;
			foreach (char c in s) if (c == '\n') n++;
			return n;
		}

		internal int LineCount
		{
			get { return Count(text) + 1; }
		}

		internal int LineOf(int offset)
		{
			return Count(text.Substring(0, Math.Max(0, Math.Min(offset, text.Length))));
		}

		internal int LineStart(int line)
		{
			int at = 0;
			for (int i = 0; i < line; i++)
			{
				int n = text.IndexOf('\n', at);
				if (n < 0) break;
				at = n + 1;
			}
			return at;
		}

		/// <summary>Offset where the line's text ends (its '\r' or '\n', or the end of the text).</summary>
		internal int LineEnd(int line)
		{
			int n = text.IndexOf('\n', LineStart(line));
			if (n < 0) return text.Length;
			return n > 0 && text[n - 1] == '\r' ? n - 1 : n;
		}

		/// <summary>Start offsets, after the change, of the collapsed nodes that start outside it.</summary>
		private List<int> Collapsed(int offset, int length, int delta)
		{
			List<int> starts = new List<int>();
			foreach (OutliningNode node in Outlining.RootNode.Descendants())
			{
				if (node.Expanded) continue;
				if (node.StartOffset < offset) starts.Add(node.StartOffset);
				else if (node.StartOffset >= offset + length) starts.Add(node.StartOffset + delta);
			}
			return starts;
		}

		/// <summary>
		/// Rebuilds the outlining nodes with the language's semantic parser (when the mode is Automatic),
		/// collapsing again the nodes that start at the given offsets.
		/// </summary>
		internal void Reparse(List<int> collapsed)
		{
			Outlining.RootNode.nodes.Clear();
			if (Outlining.Mode == OutliningMode.Automatic && language != null && language.SemanticParser != null)
			{
				language.SemanticParser.Parse(this);
			}
			foreach (OutliningNode node in Outlining.RootNode.Descendants())
			{
				if (collapsed.Contains(node.StartOffset)) node.expanded = false;
			}
		}

		/// <summary>
		/// The text a collapsed node hides: from the end of its first line to the end of its last line.
		/// </summary>
		internal int[] Span(OutliningNode node)
		{
			return new int[] { LineEnd(LineOf(node.StartOffset)), LineEnd(LineOf(Math.Max(node.StartOffset, node.EndOffset - 1))) };
		}

		/// <summary>The hidden ranges of the outermost collapsed nodes, in order.</summary>
		internal List<int[]> HiddenRanges()
		{
			List<int[]> ranges = new List<int[]>();
			AddHidden(Outlining.RootNode, ranges);
			return ranges;
		}

		private void AddHidden(OutliningNode parent, List<int[]> ranges)
		{
			foreach (OutliningNode node in parent.nodes)
			{
				if (node.Expanded)
				{
					AddHidden(node, ranges);
					continue;
				}
				int[] span = Span(node);
				if (span[1] > span[0] && (ranges.Count == 0 || span[0] >= ranges[ranges.Count - 1][1])) ranges.Add(span);
			}
		}

		/// <summary>Expands the collapsed nodes that hide the offset; true if any was expanded.</summary>
		internal bool Reveal(int offset)
		{
			bool changed = false;
			foreach (OutliningNode node in Outlining.RootNode.Descendants())
			{
				int[] span = Span(node);
				if (!node.Expanded && span[0] < offset && offset < span[1])
				{
					node.expanded = true;
					changed = true;
				}
			}
			if (changed) OnChanged();
			return changed;
		}
	}

	/// <summary>The document's lines by index.</summary>
	public class DocumentLineCollection
	{
		private readonly Document document;

		internal DocumentLineCollection(Document document)
		{
			this.document = document;
		}

		public DocumentLine this[int index]
		{
			get { return new DocumentLine(document, index); }
		}
	}

	/// <summary>One line of a document.</summary>
	public class DocumentLine
	{
		internal DocumentLine(Document document, int index)
		{
			Indicators = new IndicatorCollection(document, index);
		}

		/// <summary>The indicators on this line.</summary>
		public IndicatorCollection Indicators { get; private set; }
	}

	/// <summary>A mark on a line, found by its name (key).</summary>
	public class LineIndicator
	{
		protected LineIndicator(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public int LineIndex { get; internal set; }
	}

	/// <summary>A bookmark: the indicator the editor's bookmark commands look for.</summary>
	public class BookmarkIndicator : LineIndicator
	{
		public const string DefaultName = "Bookmark";

		public BookmarkIndicator() : base(DefaultName)
		{
		}
	}

	/// <summary>
	/// The indicators of a document, or of one of its lines.
	/// </summary>
	public class IndicatorCollection
	{
		private readonly Document document;
		private readonly int line;

		/// <param name="line">The line, or -1 for the whole document.</param>
		internal IndicatorCollection(Document document, int line)
		{
			this.document = document;
			this.line = line;
		}

		private bool Covers(LineIndicator indicator)
		{
			return line < 0 || indicator.LineIndex == line;
		}

		public int Count
		{
			get { return document.indicators.FindAll(Covers).Count; }
		}

		/// <summary>Puts the indicator on the line at lineIndex.</summary>
		public void Add(LineIndicator indicator, int lineIndex)
		{
			indicator.LineIndex = lineIndex;
			document.indicators.Add(indicator);
			document.OnChanged();
		}

		public bool Contains(string key)
		{
			return document.indicators.Exists(i => Covers(i) && i.Name == key);
		}

		/// <summary>Removes the indicators named key.</summary>
		public void Clear(string key)
		{
			document.indicators.RemoveAll(i => Covers(i) && i.Name == key);
			document.OnChanged();
		}
	}

	public enum OutliningMode
	{
		None,
		/// <summary>The language's semantic parser builds the nodes.</summary>
		Automatic
	}

	/// <summary>The outlining (folding) of a document.</summary>
	public class OutliningManager
	{
		private readonly Document document;
		private OutliningMode mode;

		internal OutliningManager(Document document)
		{
			this.document = document;
			RootNode = new OutliningNode(document, 0, int.MaxValue);
		}

		public OutliningMode Mode
		{
			get { return mode; }
			set
			{
				mode = value;
				document.Reparse(new List<int>());
				document.OnChanged();
			}
		}

		/// <summary>The node that holds the top-level nodes; it is never collapsed.</summary>
		public OutliningNode RootNode { get; private set; }
	}

	/// <summary>
	/// A foldable range of the text, from StartOffset up to (not including) EndOffset. A collapsed node
	/// shows its first line only, followed by a marker.
	/// </summary>
	public class OutliningNode
	{
		private readonly Document document;
		internal readonly List<OutliningNode> nodes = new List<OutliningNode>();
		internal bool expanded = true;

		internal OutliningNode(Document document, int startOffset, int endOffset)
		{
			this.document = document;
			StartOffset = startOffset;
			EndOffset = endOffset;
		}

		public int StartOffset { get; private set; }

		public int EndOffset { get; private set; }

		/// <summary>The number of child nodes.</summary>
		public int Count
		{
			get { return nodes.Count; }
		}

		public OutliningNode this[int index]
		{
			get { return nodes[index]; }
		}

		public bool Expanded
		{
			get { return expanded; }
			set
			{
				expanded = value;
				document.OnChanged();
			}
		}

		/// <summary>
		/// Adds a node for the range below the deepest node that holds it; nodes already added inside the
		/// range become its children, so parsers may add ranges in any order. Returns the new node.
		/// </summary>
		public OutliningNode Add(int startOffset, int endOffset)
		{
			foreach (OutliningNode node in nodes)
			{
				if (node.StartOffset <= startOffset && endOffset <= node.EndOffset) return node.Add(startOffset, endOffset);
			}
			OutliningNode added = new OutliningNode(document, startOffset, endOffset);
			added.nodes.AddRange(nodes.FindAll(n => startOffset <= n.StartOffset && n.EndOffset <= endOffset));
			nodes.RemoveAll(n => added.nodes.Contains(n));
			int at = 0;
			while (at < nodes.Count && nodes[at].StartOffset <= startOffset) at++;
			nodes.Insert(at, added);
			return added;
		}

		/// <summary>The deepest node below this one that holds the offset, or null.</summary>
		public OutliningNode FindNodeRecursive(int offset)
		{
			foreach (OutliningNode node in nodes)
			{
				if (node.StartOffset <= offset && offset < node.EndOffset) return node.FindNodeRecursive(offset) ?? node;
			}
			return null;
		}

		public void ToggleExpansion()
		{
			Expanded = !Expanded;
		}

		public void CollapseDescendants()
		{
			foreach (OutliningNode node in Descendants()) node.expanded = false;
			document.OnChanged();
		}

		public void ExpandDescendants()
		{
			foreach (OutliningNode node in Descendants()) node.expanded = true;
			document.OnChanged();
		}

		internal IEnumerable<OutliningNode> Descendants()
		{
			foreach (OutliningNode node in nodes)
			{
				yield return node;
				foreach (OutliningNode inner in node.Descendants()) yield return inner;
			}
		}
	}
}
