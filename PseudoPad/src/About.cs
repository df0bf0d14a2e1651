/*
 * Shows a fixed-size dialog with the product name and the licence state. The constructor builds
 * the controls, then fills both labels. OK is both the accept and the cancel button, so it closes
 * with DialogResult.OK.
 */
namespace PseudoPad
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using DralaLin.Licensing;

	/// <summary>
	/// Help > About: the product, its version, and to whom it is registered.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Label labelProduct;
		internal System.Windows.Forms.Label labelRegistered;
		internal System.Windows.Forms.Button buttonOK;

		/// <summary>
		/// lic is null when no licence was granted; the registration line then says so.
		/// </summary>
		public About(DralaLinLicense lic)
		{
			InitializeComponent();
			labelProduct.Text = "Skeleton Crew 2.0";
			// A licence that is present but not valid also reads as unregistered; a valid licence
			// is marked as a trial only when it is temporary.
			if (lic == null || !lic.LicenseInfo.IsValid) RegisteredTo = "Unregistered.";
			else RegisteredTo = lic.LicenseInfo.IsTemporary ? "Trial licence." : "Licensed.";
		}

		/// <summary>
		/// The registration line.
		/// </summary>
		public string RegisteredTo
		{
			set { labelRegistered.Text = value; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelProduct = new System.Windows.Forms.Label();
			this.labelRegistered = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelProduct
			// 
			this.labelProduct.Location = new System.Drawing.Point(12, 12);
			this.labelProduct.Name = "labelProduct";
			this.labelProduct.Size = new System.Drawing.Size(296, 32);
			// 
			// labelRegistered
			// 
			this.labelRegistered.Location = new System.Drawing.Point(12, 52);
			this.labelRegistered.Name = "labelRegistered";
			this.labelRegistered.Size = new System.Drawing.Size(296, 44);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(232, 104);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(76, 26);
			this.buttonOK.Text = "OK";
			// 
			// About
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(320, 140);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.labelProduct, this.labelRegistered, this.buttonOK });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "About";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About Skeleton Crew";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
