namespace PseudoPad
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using DralaLin.Code.Generation;

	/// <summary>
	/// Handler of a jump to a line (1-based) and column of the input.
	/// </summary>
	public delegate void LineHandler(int line, int col);

	/// <summary>
	/// The progress window: a bar for the running job and a tab per channel (Build, Generation,
	/// Render, Transform, Error, the validation channels...) listing that channel's messages. A
	/// double-click on an error message of the form "--(line,col) text" raises OnGotoLine.
	/// </summary>
	public class ProgressForm : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.ProgressBar progressBar1;
		internal System.Windows.Forms.TabControl tabControl1;

		/// <summary>
		/// The channels, in the order their first message came.
		/// </summary>
		private LogCategories categories = new LogCategories();

		/// <summary>
		/// Set once an error channel has a message; its tab then stays in front until Clear.
		/// </summary>
		private bool errors = false;

		/// <summary>
		/// Raised when the user picks an error message that names a line.
		/// </summary>
		public event LineHandler OnGotoLine;

		public ProgressForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Adds the message to the channel (made on first use) and moves the bar.
		/// </summary>
		public void Progress(string channel, ProgressArgs args)
		{
			LogCategory category = null;
			foreach (LogCategory c in categories)
			{
				if (c.Name.Equals(channel)) category = c;
			}
			if (category == null)
			{
				category = new LogCategory(channel);
				category.List.DoubleClick += new EventHandler(List_DoubleClick);
				categories.Add(category);
				TabPage page = new TabPage(channel);
				page.Controls.Add(category.List);
				tabControl1.TabPages.Add(page);
			}
			if (args.Message != null && args.Message.Length > 0)
			{
				category.List.Items.Add(args.Message);
				category.List.TopIndex = category.List.Items.Count - 1;
			}
			bool error = channel.IndexOf("Error") >= 0;
			errors |= error;
			if (error || !errors) tabControl1.SelectedIndex = categories.IndexOf(category);
			progressBar1.Maximum = Math.Max(args.Maximum, 0);
			progressBar1.Value = Math.Max(0, Math.Min(args.Value, progressBar1.Maximum));
			progressBar1.Refresh();
		}

		/// <summary>
		/// Drops every channel and resets the bar, ready for the next job.
		/// </summary>
		public void Clear()
		{
			categories.Clear();
			tabControl1.TabPages.Clear();
			progressBar1.Value = 0;
			errors = false;
		}

		/// <summary>
		/// Fills the bar: the job is over; its messages stay.
		/// </summary>
		public void EndProgress()
		{
			progressBar1.Value = progressBar1.Maximum;
		}

		/// <summary>
		/// Reads "(line,col)" after a leading "--" and raises OnGotoLine; other messages are ignored.
		/// </summary>
		internal void List_DoubleClick(object sender, EventArgs e)
		{
			string msg = ((ListBox) sender).SelectedItem as string;
			if (msg == null || !msg.StartsWith("--(") || OnGotoLine == null) return;
			int close = msg.IndexOf(')');
			string[] pos = close < 0 ? new string[0] : msg.Substring(3, close - 3).Split(',');
			int line, col;
			if (pos.Length == 2 && int.TryParse(pos[0].Trim(), out line) && int.TryParse(pos[1].Trim(), out col))
			{
				OnGotoLine(line, col);
			}
		}

		/// <summary>
		/// Closing by the user only hides the window, so the main form can show it again.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing && Visible)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(392, 16);
			this.progressBar1.TabIndex = 0;
			// 
			// tabControl1
			// 
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.TabIndex = 1;
			// 
			// ProgressForm
			// 
			this.ClientSize = new System.Drawing.Size(392, 216);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "ProgressForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Messages";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
