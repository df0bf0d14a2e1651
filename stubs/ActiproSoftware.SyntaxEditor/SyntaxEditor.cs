// Stand-in for ActiproSoftware.SyntaxEditor (commercial editor control, not available): a small working
// editor on a Windows Forms TextBox with only the members PseudoPad calls. This file: the control, its
// view, selection, caret and printing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
	/// <summary>
	/// A text editor: a TextBox showing the Document, with a left margin for line numbers and
	/// indicators. Collapsed outlining nodes are folded in the box (their lines replaced by a marker)
	/// while the Document keeps the whole text; every offset of the API is a Document offset.
	/// (A UserControl: under Mono a plain Control does not lay out its docked box when resized.)
	/// </summary>
	public class SyntaxEditor : UserControl
	{
		private const string Marker = " [...]";
		private const int IndicatorWidth = 14;

		private Document document = new Document();
		private readonly TextBox box = new TextBox();
		private readonly Panel margin = new Panel();
		private readonly Timer timer = new Timer();
		private List<int[]> hidden = new List<int[]>();
		private string shown = string.Empty;
		private bool syncing;
		private bool lineNumberMarginVisible;
		private int lineNumberMarginWidth = 30;
		private int top = -1;

		public SyntaxEditor()
		{
			box.Multiline = true;
			box.AcceptsReturn = true;
			box.AcceptsTab = true;
			box.WordWrap = false;
			box.ScrollBars = ScrollBars.Both;
			box.HideSelection = false;
			box.MaxLength = int.MaxValue;
			box.Dock = DockStyle.Fill;
			box.TextChanged += new EventHandler(box_TextChanged);
			margin.Dock = DockStyle.Left;
			margin.Paint += new PaintEventHandler(margin_Paint);
			margin.MouseDown += new MouseEventHandler(margin_MouseDown);
			Controls.Add(box);
			Controls.Add(margin);
			SelectedView = new EditorView(this);
			Caret = new Caret(this);
			PrintSettings = new PrintSettings(this);
			Attach();
			UpdateMargin();
			// The box has no scroll event: the margin follows its first visible character.
			timer.Interval = 200;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Start();
		}

		public event IndicatorMarginClickEventHandler IndicatorMarginClick;

		public event DocumentModificationEventHandler DocumentTextChanged;

		/// <summary>Raised when a language is assigned to the Document's Language.</summary>
		public event SyntaxLanguageEventHandler DocumentSyntaxLanguageLoaded;

		public Document Document
		{
			get { return document; }
			set
			{
				document.TextChanged -= new EventHandler(document_TextChanged);
				document.Changed -= new EventHandler(document_Changed);
				document.LanguageLoaded -= new EventHandler(document_LanguageLoaded);
				document = value ?? new Document();
				Attach();
				document_TextChanged(document, EventArgs.Empty);
			}
		}

		public override string Text
		{
			get { return document.Text; }
			set { document.Text = value; }
		}

		public EditorView SelectedView { get; private set; }

		public Caret Caret { get; private set; }

		public PrintSettings PrintSettings { get; private set; }

		public WordWrapType WordWrap
		{
			get { return box.WordWrap ? WordWrapType.Word : WordWrapType.None; }
			set
			{
				box.WordWrap = value == WordWrapType.Word;
				box.ScrollBars = box.WordWrap ? ScrollBars.Vertical : ScrollBars.Both;
				margin.Invalidate();
			}
		}

		/// <summary>Kept; indentation guides are not drawn.</summary>
		public bool IndentationGuidesVisible { get; set; }

		/// <summary>Kept; whitespace is not drawn.</summary>
		public Color WhitespaceSpaceForeColor { get; set; }

		/// <summary>Kept; whitespace is not drawn.</summary>
		public Color WhitespaceTabForeColor { get; set; }

		public bool LineNumberMarginVisible
		{
			get { return lineNumberMarginVisible; }
			set
			{
				lineNumberMarginVisible = value;
				UpdateMargin();
			}
		}

		public int LineNumberMarginWidth
		{
			get { return lineNumberMarginWidth; }
			set
			{
				lineNumberMarginWidth = value;
				UpdateMargin();
			}
		}

		/// <summary>Prints the text, after a print dialog when showDialog is true.</summary>
		public void Print(bool showDialog)
		{
			if (showDialog)
			{
				using (PrintDialog dialog = new PrintDialog())
				{
					dialog.Document = PrintSettings.PrintDocument;
					if (dialog.ShowDialog(this) != DialogResult.OK) return;
				}
			}
			PrintSettings.PrintDocument.Print();
		}

		public void PrintPreview()
		{
			using (PrintPreviewDialog dialog = new PrintPreviewDialog())
			{
				dialog.Document = PrintSettings.PrintDocument;
				dialog.ShowDialog(this);
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			box.Focus();
		}

		protected override void OnContextMenuChanged(EventArgs e)
		{
			base.OnContextMenuChanged(e);
			box.ContextMenu = ContextMenu;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) timer.Dispose();
			base.Dispose(disposing);
		}

		private void Attach()
		{
			document.TextChanged += new EventHandler(document_TextChanged);
			document.Changed += new EventHandler(document_Changed);
			document.LanguageLoaded += new EventHandler(document_LanguageLoaded);
		}

		private void UpdateMargin()
		{
			margin.Width = IndicatorWidth + (lineNumberMarginVisible ? lineNumberMarginWidth : 0);
			margin.Invalidate();
		}

		private void document_TextChanged(object sender, EventArgs e)
		{
			Render();
			if (DocumentTextChanged != null) DocumentTextChanged(this, new DocumentModificationEventArgs());
			OnTextChanged(EventArgs.Empty);
		}

		private void document_Changed(object sender, EventArgs e)
		{
			Render();
		}

		private void document_LanguageLoaded(object sender, EventArgs e)
		{
			if (DocumentSyntaxLanguageLoaded != null) DocumentSyntaxLanguageLoaded(this, new SyntaxLanguageEventArgs(document.Language));
		}

		/// <summary>
		/// Shows the Document in the box, each collapsed node's hidden lines replaced by the marker.
		/// </summary>
		private void Render()
		{
			int start = SelectionStart, end = SelectionEnd;
			hidden = document.HiddenRanges();
			StringBuilder sb = new StringBuilder();
			int at = 0;
			foreach (int[] range in hidden)
			{
				sb.Append(document.Text, at, range[0] - at).Append(Marker);
				at = range[1];
			}
			shown = sb.Append(document.Text, at, document.Text.Length - at).ToString();
			string old = box.Text;
			if (old != shown)
			{
				// Only the changed part is replaced, which keeps the box's scroll position.
				int same, tail;
				Compare(old, shown, out same, out tail);
				syncing = true;
				SelectBox(same, old.Length - tail - same);
				box.SelectedText = shown.Substring(same, shown.Length - tail - same);
				syncing = false;
				SelectBox(ToShown(start), ToShown(end) - ToShown(start));
			}
			margin.Invalidate();
		}

		/// <summary>
		/// A change typed in the box: the part between the common start and end of the old and new box
		/// text is mapped to the Document and replaced there.
		/// </summary>
		private void box_TextChanged(object sender, EventArgs e)
		{
			if (syncing) return;
			string now = box.Text;
			int same, tail;
			Compare(shown, now, out same, out tail);
			int start = ToDocument(same, false);
			int end = ToDocument(shown.Length - tail, true);
			string value = now.Substring(same, now.Length - tail - same).Replace("\r\n", "\n");
			document.Replace(start, end - start, value);
			Select(start + value.Length, 0);
		}

		/// <summary>The lengths of the common start and the common end (not overlapping) of two texts.</summary>
		private static void Compare(string a, string b, out int same, out int tail)
		{
			int most = Math.Min(a.Length, b.Length);
			same = 0;
			while (same < most && a[same] == b[same]) same++;
			tail = 0;
			while (tail < most - same && a[a.Length - 1 - tail] == b[b.Length - 1 - tail]) tail++;
		}

		/// <summary>The box offset of a Document offset (a hidden one maps to its marker).</summary>
		private int ToShown(int offset)
		{
			int shift = 0;
			foreach (int[] range in hidden)
			{
				if (offset <= range[0]) break;
				if (offset < range[1]) return range[0] + shift;
				shift += Marker.Length - (range[1] - range[0]);
			}
			return Math.Max(0, Math.Min(offset + shift, shown.Length));
		}

		/// <summary>The Document offset of a box offset; inside a marker, the start or end of its hidden text.</summary>
		private int ToDocument(int offset, bool end)
		{
			int shift = 0;
			foreach (int[] range in hidden)
			{
				int at = range[0] + shift;
				if (offset <= at) break;
				if (offset < at + Marker.Length) return end ? range[1] : range[0];
				shift += Marker.Length - (range[1] - range[0]);
			}
			return Math.Max(0, Math.Min(offset - shift, document.Text.Length));
		}

		internal int SelectionStart
		{
			get { return ToDocument(box.SelectionStart, false); }
		}

		internal int SelectionEnd
		{
			get
			{
				int length = box.SelectedText.Length;
				return length == 0 ? SelectionStart : ToDocument(box.SelectionStart + length, true);
			}
		}

		/// <summary>
		/// Selects a range of the box. (Mono's TextBox counts each "\r\n" in SelectionLength four times
		/// and selects wrongly from a selection: the length is read from SelectedText and the selection
		/// is emptied first.)
		/// </summary>
		private void SelectBox(int start, int length)
		{
			box.SelectionLength = 0;
			box.Select(start, length);
		}

		/// <summary>Selects a Document range, expanding collapsed nodes that hide its ends.</summary>
		internal void Select(int offset, int length)
		{
			document.Reveal(offset);
			document.Reveal(offset + length);
			int start = ToShown(offset);
			SelectBox(start, ToShown(offset + length) - start);
			box.ScrollToCaret();
		}

		/// <summary>Replaces a Document range and selects the new text, or puts the caret after it.</summary>
		internal void Edit(int offset, int length, string value, bool select)
		{
			value = value.Replace("\r\n", "\n");
			document.Replace(offset, length, value);
			Select(select ? offset : offset + value.Length, select ? value.Length : 0);
		}

		/// <summary>Scrolls the line into view without moving the selection.</summary>
		internal void ScrollTo(int line)
		{
			int start = box.SelectionStart, length = box.SelectedText.Length;
			SelectBox(ToShown(document.LineStart(line)), 0);
			box.ScrollToCaret();
			SelectBox(start, length);
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			if (!box.IsHandleCreated) return;
			int first = box.GetCharIndexFromPosition(new Point(1, 1));
			if (first != top)
			{
				top = first;
				margin.Invalidate();
			}
		}

		/// <summary>Draws the line numbers and a mark for each line with indicators.</summary>
		private void margin_Paint(object sender, PaintEventArgs e)
		{
			if (!box.IsHandleCreated || shown.Length == 0) return;
			int first = box.GetCharIndexFromPosition(new Point(1, 1));
			int at = first == 0 ? 0 : shown.LastIndexOf('\n', first - 1) + 1;
			while (at < shown.Length)
			{
				int y = margin.PointToClient(box.PointToScreen(box.GetPositionFromCharIndex(at))).Y;
				if (y > margin.Height) break;
				int line = document.LineOf(ToDocument(at, false));
				if (document.Lines[line].Indicators.Count > 0)
				{
					e.Graphics.FillEllipse(Brushes.SteelBlue, 2, y + (Font.Height - 10) / 2, 10, 10);
				}
				if (lineNumberMarginVisible)
				{
					TextRenderer.DrawText(e.Graphics, (line + 1).ToString(), Font, new Rectangle(IndicatorWidth, y, lineNumberMarginWidth - 2, Font.Height), Color.Teal, TextFormatFlags.Right);
				}
				int next = shown.IndexOf('\n', at);
				if (next < 0) break;
				at = next + 1;
			}
		}

		/// <summary>A click in the margin raises IndicatorMarginClick for the line clicked.</summary>
		private void margin_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || IndicatorMarginClick == null) return;
			Point point = box.PointToClient(margin.PointToScreen(e.Location));
			int at = box.GetCharIndexFromPosition(new Point(1, point.Y));
			IndicatorMarginClick(this, new IndicatorMarginClickEventArgs(document.LineOf(ToDocument(at, false))));
		}
	}

	/// <summary>The editing view of a SyntaxEditor: selection and editing commands.</summary>
	public class EditorView
	{
		private readonly SyntaxEditor editor;

		internal EditorView(SyntaxEditor editor)
		{
			this.editor = editor;
			Selection = new Selection(editor);
		}

		public Selection Selection { get; private set; }

		public string SelectedText
		{
			get { return editor.Document.Text.Substring(Selection.StartOffset, Selection.Length); }
		}

		/// <summary>The line of the caret.</summary>
		public DocumentLine CurrentDocumentLine
		{
			get { return editor.Document.Lines[editor.Document.LineOf(editor.Caret.Offset)]; }
		}

		/// <summary>Replaces the selection by the text and puts the caret after it.</summary>
		public void InsertText(string text)
		{
			editor.Edit(Selection.StartOffset, Selection.Length, text, false);
		}

		public void CutToClipboard()
		{
			CopyToClipboard();
			InsertText(string.Empty);
		}

		public void CopyToClipboard()
		{
			if (Selection.Length > 0) Clipboard.SetDataObject(SelectedText, true);
		}

		public void PasteFromClipboard()
		{
			IDataObject data = Clipboard.GetDataObject();
			if (data != null && data.GetDataPresent(typeof(string))) InsertText((string)data.GetData(typeof(string)));
		}

		/// <summary>Changes the selected text to upper or lower case; it stays selected.</summary>
		public void ChangeCharacterCasing(CharacterCasing casing)
		{
			string text = SelectedText;
			if (casing == CharacterCasing.Upper) text = text.ToUpper();
			else if (casing == CharacterCasing.Lower) text = text.ToLower();
			editor.Edit(Selection.StartOffset, Selection.Length, text, true);
		}

		/// <summary>
		/// Puts the caret on the line at lineIndex, at the character nearest to x pixels from the line's
		/// start; collapsed nodes hiding it are expanded.
		/// </summary>
		public void GoToLine(int lineIndex, int x)
		{
			Document document = editor.Document;
			int line = Math.Max(0, Math.Min(lineIndex, document.LineCount - 1));
			int start = document.LineStart(line);
			int column = x / Math.Max(1, TextRenderer.MeasureText("M", editor.Font).Width);
			editor.Select(start + Math.Min(column, document.LineEnd(line) - start), 0);
		}

		/// <summary>
		/// Scrolls the line at lineIndex into view; when expand is true, collapsed nodes hiding it are
		/// expanded first.
		/// </summary>
		public void EnsureVisible(int lineIndex, bool expand)
		{
			int line = Math.Max(0, Math.Min(lineIndex, editor.Document.LineCount - 1));
			if (expand) editor.Document.Reveal(editor.Document.LineStart(line));
			editor.ScrollTo(line);
		}

		/// <summary>Puts one tab before each selected line.</summary>
		public void Indent()
		{
			ChangeIndent(true);
		}

		/// <summary>Takes one tab (or up to four spaces) from the start of each selected line.</summary>
		public void Outdent()
		{
			ChangeIndent(false);
		}

		private void ChangeIndent(bool indent)
		{
			Document document = editor.Document;
			int end = Selection.StartOffset + Selection.Length;
			int first = document.LineOf(Selection.StartOffset);
			int last = document.LineOf(end);
			if (last > first && end == document.LineStart(last)) last--;
			int from = document.LineStart(first);
			int to = document.LineEnd(last);
			string[] lines = document.Text.Substring(from, to - from).Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				if (indent) lines[i] = "\t" + lines[i];
				else if (lines[i].StartsWith("\t")) lines[i] = lines[i].Substring(1);
				else
				{
					int spaces = 0;
					while (spaces < 4 && spaces < lines[i].Length && lines[i][spaces] == ' ') spaces++;
					lines[i] = lines[i].Substring(spaces);
				}
			}
			editor.Edit(from, to - from, string.Join("\n", lines), true);
		}

		/// <summary>Moves the caret to the next line holding an indicator named key, from the top after the last.</summary>
		public void GotoNextLineIndicator(string key)
		{
			GotoLineIndicator(key, true);
		}

		/// <summary>Moves the caret to the previous line holding an indicator named key, from the bottom before the first.</summary>
		public void GotoPreviousLineIndicator(string key)
		{
			GotoLineIndicator(key, false);
		}

		private void GotoLineIndicator(string key, bool next)
		{
			Document document = editor.Document;
			int line = document.LineOf(editor.Caret.Offset);
			List<int> lines = document.indicators.Where(i => i.Name == key).Select(i => i.LineIndex).OrderBy(l => l).ToList();
			if (lines.Count == 0) return;
			int target = next ? (lines.Any(l => l > line) ? lines.First(l => l > line) : lines[0])
				: (lines.Any(l => l < line) ? lines.Last(l => l < line) : lines[lines.Count - 1]);
			editor.Select(document.LineStart(target), 0);
		}
	}

	/// <summary>The selected range of a view, in Document offsets.</summary>
	public class Selection
	{
		private readonly SyntaxEditor editor;

		internal Selection(SyntaxEditor editor)
		{
			this.editor = editor;
		}

		public int StartOffset
		{
			get { return editor.SelectionStart; }
		}

		public int Length
		{
			get { return editor.SelectionEnd - editor.SelectionStart; }
		}

		/// <summary>Where the selection starts.</summary>
		public Position FirstPosition
		{
			get { return new Position(editor.Document.LineOf(StartOffset)); }
		}

		public void SelectRange(int offset, int length)
		{
			editor.Select(offset, length);
		}

		public void SelectAll()
		{
			editor.Select(0, editor.Document.Text.Length);
		}
	}

	/// <summary>A place in the document.</summary>
	public class Position
	{
		internal Position(int line)
		{
			Line = line;
		}

		/// <summary>The 0-based line index.</summary>
		public int Line { get; private set; }
	}

	/// <summary>The caret of an editor.</summary>
	public class Caret
	{
		private readonly SyntaxEditor editor;

		internal Caret(SyntaxEditor editor)
		{
			this.editor = editor;
		}

		/// <summary>The Document offset of the caret (the selection's start).</summary>
		public int Offset
		{
			get { return editor.SelectionStart; }
		}
	}

	/// <summary>How an editor prints: its PrintDocument prints the editor's text page by page.</summary>
	public class PrintSettings
	{
		private readonly SyntaxEditor editor;
		private string[] lines;
		private int next;

		internal PrintSettings(SyntaxEditor editor)
		{
			this.editor = editor;
			PrintDocument = new PrintDocument();
			PrintDocument.BeginPrint += new PrintEventHandler(PrintDocument_BeginPrint);
			PrintDocument.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);
		}

		/// <summary>The name the print job gets.</summary>
		public string DocumentTitle { get; set; }

		public PrintDocument PrintDocument { get; private set; }

		private void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			if (!string.IsNullOrEmpty(DocumentTitle)) PrintDocument.DocumentName = DocumentTitle;
			lines = editor.Text.Replace("\r\n", "\n").Replace("\t", "    ").Split('\n');
			next = 0;
		}

		/// <summary>Prints lines, wrapped to the margins, until the page is full.</summary>
		private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			Rectangle bounds = e.MarginBounds;
			float y = bounds.Top;
			while (next < lines.Length)
			{
				float height = Math.Max(e.Graphics.MeasureString(lines[next], editor.Font, bounds.Width).Height, editor.Font.GetHeight(e.Graphics));
				if (y + height > bounds.Bottom && y > bounds.Top) break;
				e.Graphics.DrawString(lines[next], editor.Font, Brushes.Black, new RectangleF(bounds.Left, y, bounds.Width, height));
				y += height;
				next++;
			}
			e.HasMorePages = next < lines.Length;
		}
	}
}
