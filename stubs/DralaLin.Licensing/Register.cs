// Stand-in for the maker's DralaLin.Licensing library (not available). It always refuses:
// every registration key entered here is rejected, and OK is never returned.
namespace DralaLin.Licensing
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Asks for a registration key. The stand-in refuses every key: OK shows the refusal and the
	/// dialog stays open; only Cancel closes it.
	/// </summary>
	public class Register : Form
	{
		private Label messageLabel;

		public Register(Type licensedType)
		{
			this.Text = "Register";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(360, 130);

			Label keyLabel = new Label();
			keyLabel.Text = "Registration key:";
			keyLabel.SetBounds(12, 12, 336, 18);

			TextBox keyTextBox = new TextBox();
			keyTextBox.Name = "keyTextBox";
			keyTextBox.SetBounds(12, 32, 336, 20);

			messageLabel = new Label();
			messageLabel.Name = "messageLabel";
			messageLabel.ForeColor = Color.Red;
			messageLabel.SetBounds(12, 60, 336, 24);

			Button okButton = new Button();
			okButton.Name = "okButton";
			okButton.Text = "OK";
			okButton.SetBounds(190, 92, 76, 26);
			okButton.Click += new EventHandler(okButton_Click);

			Button cancelButton = new Button();
			cancelButton.Name = "cancelButton";
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.SetBounds(272, 92, 76, 26);

			this.Controls.AddRange(new Control[] { keyLabel, keyTextBox, messageLabel, okButton, cancelButton });
			this.AcceptButton = okButton;
			this.CancelButton = cancelButton;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			messageLabel.Text = "The registration key is not valid.";
		}
	}
}
