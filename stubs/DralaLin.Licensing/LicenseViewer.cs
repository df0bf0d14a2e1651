// Stand-in for the maker's DralaLin.Licensing library (not available). It always refuses,
// so in practice there is no licence to view; this dialog shows what it is given.
namespace DralaLin.Licensing
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Shows whether a licence is valid and whether it is temporary.
	/// </summary>
	public class LicenseViewer : Form
	{
		public LicenseViewer(LicenseInfo info)
		{
			this.Text = "License";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(260, 100);

			Label infoLabel = new Label();
			infoLabel.Name = "infoLabel";
			infoLabel.Text = "Valid: " + (info.IsValid ? "yes" : "no") + Environment.NewLine
				+ "Temporary: " + (info.IsTemporary ? "yes" : "no");
			infoLabel.SetBounds(12, 12, 236, 40);

			Button closeButton = new Button();
			closeButton.Name = "closeButton";
			closeButton.Text = "Close";
			closeButton.DialogResult = DialogResult.Cancel;
			closeButton.SetBounds(172, 62, 76, 26);

			this.Controls.AddRange(new Control[] { infoLabel, closeButton });
			this.AcceptButton = closeButton;
			this.CancelButton = closeButton;
		}
	}
}
