namespace PseudoPad
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using ActiproSoftware.SyntaxEditor;

	/// <summary>
	/// The modeless Find and Replace window; it searches the editor on the visible tab. The search
	/// settings live in the FindReplaceOptions passed in, so Find Next (F3) repeats the last search.
	/// A search runs from the selection onward (or backward when searching up) and wraps round the
	/// ends once; a search that finds nothing says so in the window and in the status bar. Closing
	/// the window only hides it, so it can be shown again.
	/// </summary>
	public class FindReplaceForm : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Label labelFind;
		internal System.Windows.Forms.TextBox textFind;
		internal System.Windows.Forms.Label labelReplace;
		internal System.Windows.Forms.TextBox textReplace;
		internal System.Windows.Forms.CheckBox checkMatchCase;
		internal System.Windows.Forms.CheckBox checkWholeWord;
		internal System.Windows.Forms.CheckBox checkSearchUp;
		internal System.Windows.Forms.Button buttonFindNext;
		internal System.Windows.Forms.Button buttonReplace;
		internal System.Windows.Forms.Button buttonReplaceAll;
		internal System.Windows.Forms.Button buttonClose;
		internal System.Windows.Forms.Label labelStatus;

		private Form1 owner;
		private FindReplaceOptions options;

		public FindReplaceForm(Form1 owner, SyntaxEditor editor, FindReplaceOptions options)
		{
			InitializeComponent();

			this.owner = owner;
			this.options = options;
			this.Owner = owner;

			textFind.Text = options.FindText;
			textReplace.Text = options.ReplaceText;
			checkMatchCase.Checked = options.MatchCase;
			checkWholeWord.Checked = options.MatchWholeWord;
			checkSearchUp.Checked = options.SearchUp;
		}

		/// <summary>
		/// Selects the next match of the search text in the editor.
		/// </summary>
		public void FindNext()
		{
			ReadOptions();
			Search();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelFind = new System.Windows.Forms.Label();
			this.textFind = new System.Windows.Forms.TextBox();
			this.labelReplace = new System.Windows.Forms.Label();
			this.textReplace = new System.Windows.Forms.TextBox();
			this.checkMatchCase = new System.Windows.Forms.CheckBox();
			this.checkWholeWord = new System.Windows.Forms.CheckBox();
			this.checkSearchUp = new System.Windows.Forms.CheckBox();
			this.buttonFindNext = new System.Windows.Forms.Button();
			this.buttonReplace = new System.Windows.Forms.Button();
			this.buttonReplaceAll = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.labelStatus = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelFind
			// 
			this.labelFind.Location = new System.Drawing.Point(8, 11);
			this.labelFind.Name = "labelFind";
			this.labelFind.Size = new System.Drawing.Size(80, 16);
			this.labelFind.Text = "Find what:";
			// 
			// textFind
			// 
			this.textFind.Location = new System.Drawing.Point(88, 8);
			this.textFind.Name = "textFind";
			this.textFind.Size = new System.Drawing.Size(216, 20);
			this.textFind.TabIndex = 0;
			// 
			// labelReplace
			// 
			this.labelReplace.Location = new System.Drawing.Point(8, 39);
			this.labelReplace.Name = "labelReplace";
			this.labelReplace.Size = new System.Drawing.Size(80, 16);
			this.labelReplace.Text = "Replace with:";
			// 
			// textReplace
			// 
			this.textReplace.Location = new System.Drawing.Point(88, 36);
			this.textReplace.Name = "textReplace";
			this.textReplace.Size = new System.Drawing.Size(216, 20);
			this.textReplace.TabIndex = 1;
			// 
			// checkMatchCase
			// 
			this.checkMatchCase.Location = new System.Drawing.Point(8, 66);
			this.checkMatchCase.Name = "checkMatchCase";
			this.checkMatchCase.Size = new System.Drawing.Size(140, 20);
			this.checkMatchCase.TabIndex = 2;
			this.checkMatchCase.Text = "Match case";
			// 
			// checkWholeWord
			// 
			this.checkWholeWord.Location = new System.Drawing.Point(8, 88);
			this.checkWholeWord.Name = "checkWholeWord";
			this.checkWholeWord.Size = new System.Drawing.Size(140, 20);
			this.checkWholeWord.TabIndex = 3;
			this.checkWholeWord.Text = "Match whole word";
			// 
			// checkSearchUp
			// 
			this.checkSearchUp.Location = new System.Drawing.Point(8, 110);
			this.checkSearchUp.Name = "checkSearchUp";
			this.checkSearchUp.Size = new System.Drawing.Size(140, 20);
			this.checkSearchUp.TabIndex = 4;
			this.checkSearchUp.Text = "Search up";
			// 
			// buttonFindNext
			// 
			this.buttonFindNext.Location = new System.Drawing.Point(312, 7);
			this.buttonFindNext.Name = "buttonFindNext";
			this.buttonFindNext.Size = new System.Drawing.Size(88, 23);
			this.buttonFindNext.TabIndex = 5;
			this.buttonFindNext.Text = "Find Next";
			this.buttonFindNext.Click += new System.EventHandler(this.buttonFindNext_Click);
			// 
			// buttonReplace
			// 
			this.buttonReplace.Location = new System.Drawing.Point(312, 35);
			this.buttonReplace.Name = "buttonReplace";
			this.buttonReplace.Size = new System.Drawing.Size(88, 23);
			this.buttonReplace.TabIndex = 6;
			this.buttonReplace.Text = "Replace";
			this.buttonReplace.Click += new System.EventHandler(this.buttonReplace_Click);
			// 
			// buttonReplaceAll
			// 
			this.buttonReplaceAll.Location = new System.Drawing.Point(312, 63);
			this.buttonReplaceAll.Name = "buttonReplaceAll";
			this.buttonReplaceAll.Size = new System.Drawing.Size(88, 23);
			this.buttonReplaceAll.TabIndex = 7;
			this.buttonReplaceAll.Text = "Replace All";
			this.buttonReplaceAll.Click += new System.EventHandler(this.buttonReplaceAll_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(312, 91);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(88, 23);
			this.buttonClose.TabIndex = 8;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// labelStatus
			// 
			this.labelStatus.Location = new System.Drawing.Point(8, 136);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(392, 16);
			// 
			// FindReplaceForm
			// 
			this.AcceptButton = this.buttonFindNext;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(408, 160);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelFind, this.textFind, this.labelReplace, this.textReplace,
				this.checkMatchCase, this.checkWholeWord, this.checkSearchUp,
				this.buttonFindNext, this.buttonReplace, this.buttonReplaceAll, this.buttonClose,
				this.labelStatus});
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FindReplaceForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Find and Replace";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Closing by the user hides the window; MenuHandlers keeps it and shows it again.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}

		private void buttonFindNext_Click(object sender, System.EventArgs e)
		{
			FindNext();
		}

		/// <summary>
		/// Replaces the selection when it is a match, then selects the next match.
		/// </summary>
		private void buttonReplace_Click(object sender, System.EventArgs e)
		{
			ReadOptions();
			Selection selection = owner.CurrentEditor.SelectedView.Selection;
			int start = selection.StartOffset;
			if (selection.Length > 0 && selection.Length == options.FindText.Length && IsMatch(owner.CurrentEditor.Text, start))
			{
				owner.CurrentEditor.SelectedView.InsertText(options.ReplaceText);
				// Searching up goes on from before the replacement, not from within it.
				if (options.SearchUp) selection.SelectRange(start, 0);
			}
			Search();
		}

		/// <summary>
		/// Replaces every match in the editor, from the last to the first so the offsets found
		/// stay right.
		/// </summary>
		private void buttonReplaceAll_Click(object sender, System.EventArgs e)
		{
			ReadOptions();
			if (options.FindText.Length == 0)
			{
				Say("Type the text to find.");
				return;
			}
			string text = owner.CurrentEditor.Text;
			ArrayList found = new ArrayList();
			for (int at = Find(text, 0, false); at >= 0; at = Find(text, at + options.FindText.Length, false))
				found.Add(at);
			if (found.Count == 0)
			{
				Say("\"" + options.FindText + "\" was not found.");
				return;
			}
			for (int i = found.Count - 1; i >= 0; i--)
			{
				owner.CurrentEditor.SelectedView.Selection.SelectRange((int)found[i], options.FindText.Length);
				owner.CurrentEditor.SelectedView.InsertText(options.ReplaceText);
			}
			Say(found.Count + " replaced.");
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			Hide();
		}

		/// <summary>
		/// Copies the window's settings into the shared options.
		/// </summary>
		private void ReadOptions()
		{
			options.FindText = textFind.Text;
			options.ReplaceText = textReplace.Text;
			options.MatchCase = checkMatchCase.Checked;
			options.MatchWholeWord = checkWholeWord.Checked;
			options.SearchUp = checkSearchUp.Checked;
		}

		/// <summary>
		/// Selects the next match from the selection, wrapping round the end (or the start when
		/// searching up) once.
		/// </summary>
		private bool Search()
		{
			if (options.FindText.Length == 0)
			{
				Say("Type the text to find.");
				return false;
			}
			string text = owner.CurrentEditor.Text;
			Selection selection = owner.CurrentEditor.SelectedView.Selection;
			int at = options.SearchUp
				? Find(text, selection.StartOffset - 1, true)
				: Find(text, selection.StartOffset + selection.Length, false);
			bool wrapped = at < 0;
			if (wrapped)
				at = Find(text, options.SearchUp ? text.Length : 0, options.SearchUp);
			if (at < 0)
			{
				Say("\"" + options.FindText + "\" was not found.");
				return false;
			}
			selection.SelectRange(at, options.FindText.Length);
			Say(wrapped ? "Passed the " + (options.SearchUp ? "start" : "end") + " of the text." : "");
			return true;
		}

		/// <summary>
		/// The offset of the first match at or after from (at or before it when up), or -1.
		/// </summary>
		private int Find(string text, int from, bool up)
		{
			int last = text.Length - options.FindText.Length;
			if (up)
			{
				for (int i = Math.Min(from, last); i >= 0; i--)
					if (IsMatch(text, i)) return i;
			}
			else
			{
				for (int i = Math.Max(from, 0); i <= last; i++)
					if (IsMatch(text, i)) return i;
			}
			return -1;
		}

		/// <summary>
		/// Whether the search text stands at offset i, in the case and word bounds asked for.
		/// </summary>
		private bool IsMatch(string text, int i)
		{
			int length = options.FindText.Length;
			if (i < 0 || i + length > text.Length) return false;
			if (string.Compare(text, i, options.FindText, 0, length,
				options.MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) != 0)
				return false;
			if (options.MatchWholeWord
				&& ((i > 0 && IsWordChar(text[i - 1])) || (i + length < text.Length && IsWordChar(text[i + length]))))
				return false;
			return true;
		}

		private static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_';
		}

		/// <summary>
		/// Shows the outcome in the window and in the main window's status bar (F3 works while the
		/// window is hidden).
		/// </summary>
		private void Say(string message)
		{
			labelStatus.Text = message;
			owner.SetStatus(message, 0);
		}
	}
}
