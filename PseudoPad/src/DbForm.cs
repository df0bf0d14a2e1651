/*
 * Edits the settings of a database connection. The constructor copies an existing MsSqlDbString
 * into the fields. Each read of DbString builds a new MsSqlDbString from the fields, so the object
 * passed in is never changed.
 */
namespace PseudoPad
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using DralaLin.Data;

	/// <summary>
	/// Asks for a database connection: server, port, database, user and password.
	/// </summary>
	public class DbForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.Label lblDatabase;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblPassword;
		internal System.Windows.Forms.TextBox txtServer;
		internal System.Windows.Forms.NumericUpDown numPort;
		internal System.Windows.Forms.TextBox txtDatabase;
		internal System.Windows.Forms.TextBox txtUser;
		internal System.Windows.Forms.TextBox txtPassword;
		internal System.Windows.Forms.Button btnOK;
		internal System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Shows the fields of the given connection when it is an MsSqlDbString; otherwise the
		/// fields start empty, with the server's default port.
		/// </summary>
		public DbForm(IDbString dbs)
		{
			InitializeComponent();

			// Null or any other kind of IDbString leaves every field as the designer set it.
			MsSqlDbString ms = dbs as MsSqlDbString;
			if (ms != null)
			{
				txtServer.Text = ms.Server;
				// A stored port of 0 keeps the designer's default of 3306 instead of showing zero.
				if (ms.Port != 0)
					numPort.Value = ms.Port;
				txtDatabase.Text = ms.Database;
				txtUser.Text = ms.User;
				txtPassword.Text = ms.Password;
			}
		}

		/// <summary>
		/// The connection as entered.
		/// </summary>
		public IDbString DbString
		{
			get
			{
				MsSqlDbString dbs = new MsSqlDbString();
				dbs.Server = txtServer.Text.Trim();
				// The spinner allows 0 to 65535, so this cast to int cannot overflow.
				dbs.Port = (int)numPort.Value;
				dbs.Database = txtDatabase.Text.Trim();
				dbs.User = txtUser.Text.Trim();
				// Unlike the other fields, the password is not trimmed, so leading and trailing
				// spaces are kept.
				dbs.Password = txtPassword.Text;
				return dbs;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblServer = new System.Windows.Forms.Label();
			this.lblPort = new System.Windows.Forms.Label();
			this.lblDatabase = new System.Windows.Forms.Label();
			this.lblUser = new System.Windows.Forms.Label();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.numPort = new System.Windows.Forms.NumericUpDown();
			this.txtDatabase = new System.Windows.Forms.TextBox();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
			this.SuspendLayout();
			// 
			// labels
			// 
			this.lblServer.Location = new System.Drawing.Point(8, 12);
			this.lblServer.Size = new System.Drawing.Size(72, 16);
			this.lblServer.Text = "&Server:";
			this.lblPort.Location = new System.Drawing.Point(8, 40);
			this.lblPort.Size = new System.Drawing.Size(72, 16);
			this.lblPort.Text = "P&ort:";
			this.lblDatabase.Location = new System.Drawing.Point(8, 68);
			this.lblDatabase.Size = new System.Drawing.Size(72, 16);
			this.lblDatabase.Text = "&Database:";
			this.lblUser.Location = new System.Drawing.Point(8, 96);
			this.lblUser.Size = new System.Drawing.Size(72, 16);
			this.lblUser.Text = "&User:";
			this.lblPassword.Location = new System.Drawing.Point(8, 124);
			this.lblPassword.Size = new System.Drawing.Size(72, 16);
			this.lblPassword.Text = "&Password:";
			// 
			// txtServer
			// 
			this.txtServer.Location = new System.Drawing.Point(88, 8);
			this.txtServer.Name = "txtServer";
			this.txtServer.Size = new System.Drawing.Size(192, 20);
			this.txtServer.TabIndex = 0;
			// 
			// numPort
			// 
			this.numPort.Location = new System.Drawing.Point(88, 36);
			this.numPort.Maximum = new decimal(65535);
			this.numPort.Name = "numPort";
			this.numPort.Size = new System.Drawing.Size(72, 20);
			this.numPort.TabIndex = 1;
			this.numPort.Value = new decimal(3306);
			// 
			// txtDatabase
			// 
			this.txtDatabase.Location = new System.Drawing.Point(88, 64);
			this.txtDatabase.Name = "txtDatabase";
			this.txtDatabase.Size = new System.Drawing.Size(192, 20);
			this.txtDatabase.TabIndex = 2;
			// 
			// txtUser
			// 
			this.txtUser.Location = new System.Drawing.Point(88, 92);
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size(192, 20);
			this.txtUser.TabIndex = 3;
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(88, 120);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(192, 20);
			this.txtPassword.TabIndex = 4;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(124, 152);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(204, 152);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// DbForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(288, 184);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblServer, this.txtServer, this.lblPort, this.numPort, this.lblDatabase, this.txtDatabase,
				this.lblUser, this.txtUser, this.lblPassword, this.txtPassword, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DbForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Database Connection";
			((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
