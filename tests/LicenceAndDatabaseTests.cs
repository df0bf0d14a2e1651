/*
 * Licence and database tests drive Form1's handlers inside AppHarness.Run and answer each expected
 * modal dialog with a handler queued by OnDialog. Dialogs raised during the licence check are
 * handled by the licence callback given to Run, before the form body runs. Connect fills the
 * DbForm fields from DatabaseTests.Conn, so database tests need that server.
 */
using System;
using System.Windows.Forms;
using DralaLin.Data;
using DralaLin.Licensing;
using PseudoPad;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The licence check and its dialogs, Help > About, and Script Stored Procedures through
	/// Form1's handlers. The Database Modeler is not run here: its OLE DB read throws from a
	/// finalizer under Mono, which would end the test host.
	/// </summary>
	public class LicenceAndDatabaseTests
	{
		/// <summary>
		/// Finds a label by its control Name, not its text.
		/// </summary>
		static string LabelText(Form f, string name)
		{
			return AppHarness.Find<Label>(f, l => l.Name == name).Text;
		}

		[Fact]
		public void BuyMeComesBackAfterRegisteringNowAndCancelEndsTheCheck()
		{
			int shown = 0;
			// The form body only checks the count, so it runs after both BuyMe dialogs, which the
			// handlers below answer in the order they appear.
			AppHarness.Run(form => Assert.Equal(2, shown), licence: () =>
			{
				AppHarness.OnDialog<BuyMe>(buy =>
				{
					shown++;
					Assert.Equal("Skeleton Crew 2.0", LabelText(buy, "productLabel"));
					Assert.Equal("Your license has expired or is invalid.", LabelText(buy, "messageLabel"));
					AppHarness.Find<Button>(buy, b => b.Text == "I am registering now").PerformClick();
				});
				// Validation is refused again, so BuyMe comes back.
				AppHarness.OnDialog<BuyMe>(buy =>
				{
					shown++;
					AppHarness.Find<Button>(buy, b => b.Text == "Cancel").PerformClick();
				});
			});
		}

		[Fact]
		public void RegisterRefusesAKeyAndAboutShowsTheHandlersText()
		{
			AppHarness.Run(form =>
			{
				AppHarness.OnDialog<Register>(reg =>
				{
					AppHarness.Find<TextBox>(reg, t => t.Name == "keyTextBox").Text = "1234-5678";
					AppHarness.Find<Button>(reg, b => b.Text == "OK").PerformClick();
					// An invalid key leaves the dialog open with no result and shows the message,
					// so Cancel is still needed to close it.
					Assert.True(reg.Visible);
					Assert.Equal(DialogResult.None, reg.DialogResult);
					Assert.Equal("The registration key is not valid.", LabelText(reg, "messageLabel"));
					AppHarness.Find<Button>(reg, b => b.Text == "Cancel").PerformClick();
				});
				form.mnuHelpRegister_Click(null, EventArgs.Empty);
				Assert.Null(form.lic);
				// The Help menu is taken to be the last top-level menu, and its fourth item still
				// offers registration because no licence was stored.
				Menu help = form.Menu.MenuItems[form.Menu.MenuItems.Count - 1];
				Assert.Equal("Register...", help.MenuItems[3].Text);

				AppHarness.OnDialog<About>(about =>
				{
					Assert.Equal("Skeleton Crew 2.0", about.labelProduct.Text);
					Assert.Equal("Unregistered.  Please visit www.dralalin.com and register your copy of Skeleton Crew 2.0.", about.labelRegistered.Text);
					about.buttonOK.PerformClick();
				});
				form.mnuHelpAbout_Click(null, EventArgs.Empty);
			});
		}

		static void Connect(string database)
		{
			AppHarness.OnDialog<DbForm>(dialog =>
			{
				MsSqlDbString c = DatabaseTests.Conn(database);
				dialog.txtServer.Text = c.Server;
				dialog.numPort.Value = c.Port;
				dialog.txtDatabase.Text = c.Database;
				dialog.txtUser.Text = c.User;
				dialog.txtPassword.Text = c.Password;
				dialog.btnOK.PerformClick();
			});
		}

		[Fact]
		public void ScriptStoredProcsThroughTheMenuKeepsTheConnection()
		{
			AppHarness.Run(form =>
			{
				Connect(null);
				form.mnuToolsScriptStoredProc_Click(null, EventArgs.Empty);
				string sql = form.OutputBox.Text;
				// The script has Add procedures for all three tables but Upd only for Customer and
				// Invoice.
				foreach (string p in new string[] { "spAuditLogAdd", "spCustomerAdd", "spInvoiceAdd", "spCustomerUpd", "spInvoiceUpd" })
					Assert.Contains("create procedure " + p + "\n", sql);
				Assert.DoesNotContain("spAuditLogUpd", sql);
				Assert.Equal(1, form.tabControl1.SelectedIndex);

				// The next use starts from the kept connection.
				MsSqlDbString kept = Assert.IsType<MsSqlDbString>(form.dbstring);
				Assert.Equal(DatabaseTests.Conn(null).Database, kept.Database);
				AppHarness.OnDialog<DbForm>(dialog =>
				{
					Assert.Equal(kept.Database, dialog.txtDatabase.Text);
					Assert.Equal(kept.Port, (int)dialog.numPort.Value);
					dialog.btnCancel.PerformClick();
				});
				form.mnuToolsScriptStoredProc_Click(null, EventArgs.Empty);
				// Cancelling the dialog leaves the output equal to the first run.
				Assert.Equal(sql, form.OutputBox.Text);
			});
		}

		[Fact]
		public void MissingDatabaseShowsItsErrorAndTheAppWorksOn()
		{
			AppHarness.Run(form =>
			{
				form.OutputBox.Text = "";
				Connect("pseudopad_missing");
				// The caption watcher is set before the call that shows the error box, and its
				// function is read afterwards.
				Func<string> caption = AppHarness.Caption("OK");
				form.mnuToolsScriptStoredProc_Click(null, EventArgs.Empty);
				Assert.Equal("SQL Scriptor", caption());
				Assert.Contains("pseudopad_missing", form.statusBar1.Panels[0].Text);
				// A failed connection leaves the output empty and names the database in the status
				// bar.
				Assert.Equal("", form.OutputBox.Text);

				Connect(null);
				form.mnuToolsScriptStoredProc_Click(null, EventArgs.Empty);
				Assert.Contains("create procedure spCustomerAdd", form.OutputBox.Text);
			});
		}
	}
}
