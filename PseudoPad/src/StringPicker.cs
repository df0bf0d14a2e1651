/*
 * Copies a StringCaptures list in reverse into an array, so list rows and array slots share one
 * index, and lists each capture as its type and first trimmed line. Selecting a row shows its full
 * text in the preview; a double-click or OK closes with OK, and the caller then reads
 * SelectedString and Clear.
 */
namespace PseudoPad
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Lists the captured input and output texts, newest first, and hands back the one picked.
	/// The newest is selected on opening, so OK always has a capture to return; OK is off only
	/// while the list is empty.
	/// </summary>
	public class StringPicker : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.ListBox listCaptures;
		internal System.Windows.Forms.TextBox textPreview;
		internal System.Windows.Forms.CheckBox checkClear;
		internal System.Windows.Forms.Button buttonOK;
		internal System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// The captures in list order (newest first).
		/// </summary>
		private StringCapture[] captures;

		public StringPicker(StringCaptures captures)
		{
			InitializeComponent();

			this.captures = new StringCapture[captures.Count];
			for (int i = 0; i < captures.Count; i++)
			{
				// Reverse index: with 3 captures, row 0 takes captures[2] and row 2 takes
				// captures[0].
				StringCapture cap = captures[captures.Count - 1 - i];
				this.captures[i] = cap;
				string text = cap.Text == null ? "" : cap.Text.Trim();
				int end = text.IndexOfAny(new char[] {'\r', '\n'});
				// Only the first line is listed, so "a\r\nb" becomes "a ..."; a null Text lists as
				// empty.
				if (end >= 0) text = text.Substring(0, end) + " ...";
				listCaptures.Items.Add(cap.Type + ": " + text);
			}
			if (listCaptures.Items.Count > 0)
				listCaptures.SelectedIndex = 0;
			buttonOK.Enabled = listCaptures.Items.Count > 0;
		}

		/// <summary>
		/// The capture selected in the list.
		/// </summary>
		public StringCapture SelectedString
		{
			// Throws when nothing is selected, since SelectedIndex is then -1.
			get { return captures[listCaptures.SelectedIndex]; }
		}

		/// <summary>
		/// True when the user asked for the list to be cleared.
		/// </summary>
		public bool Clear
		{
			get { return checkClear.Checked; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.listCaptures = new System.Windows.Forms.ListBox();
			this.textPreview = new System.Windows.Forms.TextBox();
			this.checkClear = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listCaptures
			// 
			this.listCaptures.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.listCaptures.IntegralHeight = false;
			this.listCaptures.Location = new System.Drawing.Point(8, 8);
			this.listCaptures.Name = "listCaptures";
			this.listCaptures.Size = new System.Drawing.Size(424, 120);
			this.listCaptures.TabIndex = 0;
			this.listCaptures.SelectedIndexChanged += new System.EventHandler(this.listCaptures_SelectedIndexChanged);
			this.listCaptures.DoubleClick += new System.EventHandler(this.listCaptures_DoubleClick);
			// 
			// textPreview
			// 
			this.textPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textPreview.Font = new System.Drawing.Font("Courier New", 9F);
			this.textPreview.Location = new System.Drawing.Point(8, 136);
			this.textPreview.Multiline = true;
			this.textPreview.Name = "textPreview";
			this.textPreview.ReadOnly = true;
			this.textPreview.ScrollBars = ScrollBars.Both;
			this.textPreview.Size = new System.Drawing.Size(424, 160);
			this.textPreview.TabIndex = 1;
			this.textPreview.WordWrap = false;
			// 
			// checkClear
			// 
			this.checkClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.checkClear.Location = new System.Drawing.Point(8, 306);
			this.checkClear.Name = "checkClear";
			this.checkClear.Size = new System.Drawing.Size(240, 24);
			this.checkClear.TabIndex = 2;
			this.checkClear.Text = "Clear the list after this pick";
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(276, 306);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 24);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(357, 306);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// StringPicker
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(440, 338);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.listCaptures, this.textPreview, this.checkClear, this.buttonOK, this.buttonCancel});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 240);
			this.Name = "StringPicker";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Captures";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Shows the whole text of the selected capture.
		/// </summary>
		private void listCaptures_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Line ends become "\r\n" so the multiline box breaks lines; a null Text shows as
			// empty through the + "".
			if (listCaptures.SelectedIndex >= 0)
				textPreview.Text = (captures[listCaptures.SelectedIndex].Text + "").Replace("\r\n", "\n").Replace("\n", "\r\n");
		}

		/// <summary>
		/// A double-click picks the capture, as OK does.
		/// </summary>
		private void listCaptures_DoubleClick(object sender, System.EventArgs e)
		{
			if (listCaptures.SelectedIndex < 0) return;
			this.DialogResult = DialogResult.OK;
		}
	}
}
