/*
 * Handlers for the tree's three events, each inserting the snippet at the start of the form's
 * current editor selection, selecting its placeholder and then returning focus to the form and
 * editor. Member templates are put on a new indented line, while modifiers and type templates go
 * in where the caret is.
 */
namespace PseudoPad
{
	using System.Windows.Forms;

	internal class AutoFillHandlers
	{
		/// <summary>
		/// Must be set before any handler runs, since each one reads the form's input box.
		/// </summary>
		private Form1 frm;

		public AutoFillHandlers()
		{
		}

		public Form1 Form 
		{
			get { return frm; }
			set { frm = value; }
		}

		public AutoFillHandlers(Form1 frm)
		{
			this.frm = frm;
		}

		internal void OnModifier(MessageArgs ma)
		{
			// Read before inserting, because the insert moves the selection.
			int start = frm.InputBox.SelectedView.Selection.StartOffset;
			frm.InputBox.SelectedView.InsertText(ma.Message);
			frm.InputBox.SelectedView.Selection.SelectRange(start + ma.SelectionStart, ma.SelectionLength);
			frm.Activate();
			frm.Focus();
			frm.InputBox.Focus();
		}

		internal void OnTypeTemplate(MessageArgs ma)
		{
			int start = frm.InputBox.SelectedView.Selection.StartOffset;

			frm.InputBox.SelectedView.InsertText(ma.Message);
			frm.InputBox.SelectedView.Selection.SelectRange(start + ma.SelectionStart, ma.SelectionLength);
			frm.Activate();
			frm.Focus();
			frm.InputBox.Focus();
		}

		internal void OnMemberTemplate(MessageArgs ma)
		{
			int start = frm.InputBox.SelectedView.Selection.StartOffset;
			frm.InputBox.SelectedView.InsertText("\r\n\t" + ma.Message);
			// The selection start is moved 2 further to follow the "\r\n\t" prefix before the
			// snippet's own offset.
			frm.InputBox.SelectedView.Selection.SelectRange(start + ma.SelectionStart + 2, ma.SelectionLength);
			frm.Activate();
			frm.Focus();
			frm.InputBox.Focus();
		}
	}
}
