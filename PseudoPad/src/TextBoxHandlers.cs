using System;
using System.IO;
using System.Windows.Forms;
using DralaLin.Code.Generation;

namespace PseudoPad
{
	/// <summary>
	/// Contains the handlers for the input and output boxes: new, open, save, save as, the
	/// save-changes prompts and the "*" that marks changed text on the tabs.
	/// </summary>
	internal class TextBoxHandlers
	{
		//CLASS VARIABLES
		private Form1 frm;

		//CTORS
		public TextBoxHandlers()
		{}

		//PROPERTIES
		public Form1 Form
		{
			get {return frm;}
			set {frm = value;}
		}

		public TextBoxHandlers(Form1 frm)
		{
			this.frm = frm;
		}

		//FILE HANDLERS
		/* OpenFile
		 * Returns the whole text of the file at path. */
		internal string OpenFile(string path)
		{
			using(StreamReader sr = new StreamReader(path))
			{
				return sr.ReadToEnd();
			}
		}

		internal void OpenInput() { Open(true); }

		internal void OpenOutput() { Open(false); }

		internal void SaveInput() { Save(true, false); }

		internal void SaveOutput() { Save(false, false); }

		internal void SaveInputAs() { Save(true, true); }

		internal void SaveOutputAs() { Save(false, true); }

		/* NewInput / NewOutput
		 * Empties the box once its changes are dealt with; the box then has no file. */
		internal void NewInput()
		{
			if(!SaveInputChanges()) return;
			frm.InputBox.Text = String.Empty;
			Reset(true, null, "Input");
		}

		internal void NewOutput()
		{
			if(!SaveOutputChanges()) return;
			frm.OutputBox.Text = String.Empty;
			Reset(false, null, "Output");
		}

		/* SaveInputChanges / SaveOutputChanges
		 * Asks whether to save changed text. True means go on: the text is unchanged, saved, or
		 * the user chose No; false means the user cancelled (or the save did not happen). */
		internal bool SaveInputChanges() { return SaveChanges(true); }

		internal bool SaveOutputChanges() { return SaveChanges(false); }

		//TEXT HANDLERS
		/* InputBox_TextChanged / OutputBox_TextChanged
		 * Marks the box changed and puts a "*" on its tab. */
		internal void InputBox_TextChanged(object sender, EventArgs e) { Changed(true); }

		internal void OutputBox_TextChanged(object sender, EventArgs e) { Changed(false); }

		//HELPERS
		private void Changed(bool input)
		{
			if(input) frm.saved1 = false; else frm.saved2 = false;
			TabPage page = frm.tabControl1.TabPages[input ? 0 : 1];
			if(!page.Text.EndsWith("*")) page.Text += " *";
		}

		/* Reset
		 * The box now matches file (null: none); its mark is cleared and its tab named. */
		private void Reset(bool input, string file, string tab)
		{
			if(input) { frm.file1 = file; frm.saved1 = true; }
			else { frm.file2 = file; frm.saved2 = true; }
			frm.tabControl1.TabPages[input ? 0 : 1].Text = tab;
		}

		private bool SaveChanges(bool input)
		{
			if(input ? frm.saved1 : frm.saved2) return true;
			DialogResult r = MessageBox.Show(frm, (input ? "Input" : "Output") + " text has changed, would you like to save?", "Text Changed", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
			if(r == DialogResult.Yes) return Save(input, false);
			return r == DialogResult.No;
		}

		private void Open(bool input)
		{
			if(!SaveChanges(input)) return;
			frm.openFileDialog1.Filter = input ? frm.inputopenfilter : frm.outputopenfilter;
			frm.openFileDialog1.FileName = String.Empty;
			if(frm.openFileDialog1.ShowDialog(frm) != DialogResult.OK) return;
			string path = frm.openFileDialog1.FileName;
			try
			{
				(input ? frm.InputBox : frm.OutputBox).Text = OpenFile(path);
				Reset(input, path, input ? "Input" : "Output");
			}
			catch(Exception ex)
			{
				MessageBox.Show(frm, ex.Message, "File open error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				frm.Log(ex);
			}
		}

		/* Save
		 * Writes the box to its file, asking for a name first when it has none or askname is
		 * set (Save As); Form1.WriteFile gives the file "\r\n" line ends.
		 * The tab keeps its name less the "*". */
		private bool Save(bool input, bool askname)
		{
			string path = input ? frm.file1 : frm.file2;
			if(askname || path == null)
			{
				frm.saveFileDialog1.Filter = input ? frm.inputsavefilter : frm.outputsavefilter;
				frm.saveFileDialog1.FileName = path == null ? String.Empty : path;
				if(frm.saveFileDialog1.ShowDialog(frm) != DialogResult.OK) return false;
				path = frm.saveFileDialog1.FileName;
			}
			try
			{
				frm.WriteFile(new SourcePack(null, (input ? frm.InputBox : frm.OutputBox).Text), path);
				Reset(input, path, frm.tabControl1.TabPages[input ? 0 : 1].Text.TrimEnd('*', ' '));
				return true;
			}
			catch(Exception ex)
			{
				MessageBox.Show(frm, ex.Message, "File save error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				frm.Log(ex);
				return false;
			}
		}
	}
}
