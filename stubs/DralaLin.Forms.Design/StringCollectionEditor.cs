// Stand-in for the maker's DralaLin.Forms.Design library (not available): the property-grid
// editor of the renderers' Templates table (name -> template path).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DralaLin.Forms.Design {
	/// <summary>
	/// Edits a Hashtable of strings in a modal dialog, one "name=value" line per entry. OK gives
	/// a new Hashtable of the lines that hold a name; Cancel keeps the old value.
	/// </summary>
	public class StringCollectionEditor : UITypeEditor {
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			IDictionary table = value as IDictionary;
			StringBuilder sb = new StringBuilder();
			if (table != null) {
				foreach (DictionaryEntry entry in table) {
					sb.AppendFormat("{0}={1}\r\n", entry.Key, entry.Value);
				}
			}

			using (Form dialog = new Form()) {
				TextBox box = new TextBox();
				box.Multiline = true;
				box.AcceptsReturn = true;
				box.ScrollBars = ScrollBars.Both;
				box.WordWrap = false;
				box.Dock = DockStyle.Fill;
				box.Text = sb.ToString();
				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.Dock = DockStyle.Right;
				Button cancel = new Button();
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.Dock = DockStyle.Right;
				Panel buttons = new Panel();
				buttons.Height = ok.Height;
				buttons.Dock = DockStyle.Bottom;
				buttons.Controls.Add(ok);
				buttons.Controls.Add(cancel);
				dialog.Text = "Templates (name=path, one a line)";
				dialog.ClientSize = new Size(420, 200);
				dialog.StartPosition = FormStartPosition.CenterParent;
				dialog.Controls.Add(box);
				dialog.Controls.Add(buttons);
				dialog.AcceptButton = ok;
				dialog.CancelButton = cancel;

				IWindowsFormsEditorService service = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				DialogResult result = service != null ? service.ShowDialog(dialog) : dialog.ShowDialog();
				if (result != DialogResult.OK) {return value;}

				Hashtable edited = new Hashtable();
				foreach (string line in box.Text.Replace("\r", string.Empty).Split('\n')) {
					int eq = line.IndexOf('=');
					string name = (eq < 0 ? line : line.Substring(0, eq)).Trim();
					if (name.Length > 0) {
						edited[name] = eq < 0 ? string.Empty : line.Substring(eq + 1).Trim();
					}
				}
				return edited;
			}
		}
	}
}
