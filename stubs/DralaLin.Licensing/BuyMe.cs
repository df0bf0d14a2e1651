// Stand-in for the maker's DralaLin.Licensing library (not available). It always refuses:
// this dialog only tells the user that no licence was found.
namespace DralaLin.Licensing
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Shown when validation fails: the product, the message, and a choice between registering
	/// now (OK) and giving up (Cancel).
	/// </summary>
	public class BuyMe : Form
	{
		public BuyMe(string product, string message, Type licensedType)
		{
			this.Text = product;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(360, 130);

			Label productLabel = new Label();
			productLabel.Name = "productLabel";
			productLabel.Text = product;
			productLabel.Font = new Font(this.Font, FontStyle.Bold);
			productLabel.SetBounds(12, 12, 336, 20);

			Label messageLabel = new Label();
			messageLabel.Name = "messageLabel";
			messageLabel.Text = message;
			messageLabel.SetBounds(12, 38, 336, 44);

			Button okButton = new Button();
			okButton.Name = "okButton";
			okButton.Text = "I am registering now";
			okButton.DialogResult = DialogResult.OK;
			okButton.SetBounds(112, 92, 150, 26);

			Button cancelButton = new Button();
			cancelButton.Name = "cancelButton";
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.SetBounds(272, 92, 76, 26);

			this.Controls.AddRange(new Control[] { productLabel, messageLabel, okButton, cancelButton });
			this.AcceptButton = okButton;
			this.CancelButton = cancelButton;
		}
	}
}
