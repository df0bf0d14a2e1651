/*
 * Drives Form1's dialogs through AppHarness. Each modal dialog's answer is queued before calling
 * the menu handler that opens it, because the handler blocks until the dialog closes. The test
 * then reads the form's fields and controls. One test writes the configuration file and restores
 * or deletes it afterwards.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using DralaLin.Code.Sql;
using PseudoPad;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The app's dialogs, worked through Form1's menu handlers behind the licence check:
	/// Captures, Renderer options and Find/Replace.
	/// </summary>
	public class DialogTests
	{
		[Fact]
		public void PickedCaptureGoesBackToItsBox()
		{
			AppHarness.Run(form =>
			{
				form.InputBox.Text = "first input";
				form.SetResult("first output");
				form.InputBox.Text = "second input";
				form.SetResult("second output");
				// Each SetResult call is expected to record one capture, so two calls give a count
				// of 2 before the picker opens.
				Assert.Equal(2, form.strings.Count);

				// Newest first: the second entry is the first input.
				AppHarness.OnDialog<StringPicker>(picker =>
				{
					picker.listCaptures.SelectedIndex = 1;
					picker.checkClear.Checked = true;
					picker.buttonOK.PerformClick();
				});
				// The queued answer picks index 1, ticks the clear box and presses OK. Afterwards
				// the input text comes back, the first tab is selected and the captures are
				// emptied.
				form.mnuViewShowCaptures_Click(null, EventArgs.Empty);

				Assert.Equal("first input", form.InputBox.Text);
				Assert.Equal(0, form.tabControl1.SelectedIndex);
				Assert.Equal(0, form.strings.Count);
			});
		}

		[Fact]
		public void ChosenRendererAndOptionRenderTheModelAndAreSaved()
		{
			AppHarness.Run(form =>
			{
				AppHarness.OnDialog<RendererForm>(dialog =>
				{
					dialog.comboRenderer.SelectedIndex = dialog.comboRenderer.FindStringExact("SQL (tables)");
					// The option is set by name through TypeDescriptor, so the test needs no
					// compile-time type for the renderer. A misspelt name would give a null
					// descriptor and a NullReferenceException.
					TypeDescriptor.GetProperties(dialog.Renderer)["DefaultVarcharSize"].SetValue(dialog.Renderer, 77);
					dialog.buttonOK.PerformClick();
				});
				form.mnuOptionsRenderer_Click(null, EventArgs.Empty);
				Assert.IsType<SqlCodeRenderer>(form.renderer);

				form.InputBox.Text = ModelTests.SampleXml;
				form.mnuToolsXmlModel_Click(null, EventArgs.Empty);
				Assert.Contains("create table", form.OutputBox.Text.ToLower());
				Assert.Contains("varchar(77)", form.OutputBox.Text);

				// Config.xml is written beside the running exe (here the test host).
				string config = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Config.xml");
				// The earlier text is kept so the finally block can restore it, or delete the file
				// when none existed.
				string before = File.Exists(config) ? File.ReadAllText(config) : null;
				try
				{
					// Both saved flags are set, so no answer is queued for any save prompt; the
					// closing handler is expected to write Config.xml directly.
					form.saved1 = form.saved2 = true;
					form.Form1_Closing(form, new CancelEventArgs());
					string xml = File.ReadAllText(config);
					Assert.Contains("type=\"SQL\"", xml);
					Assert.Contains("name=\"DefaultVarcharSize\" value=\"77\"", xml);
				}
				finally
				{
					if (before == null) File.Delete(config);
					else File.WriteAllText(config, before);
				}
			});
		}

		[Fact]
		public void FindFindNextReplaceAndReplaceAllInTheInputBox()
		{
			AppHarness.Run(form =>
			{
				form.tabControl1.SelectedIndex = 0;
				form.InputBox.Text = "Foo bar foo\nfood foo_x end";
				form.mnuEditFind_Click(null, EventArgs.Empty);
				// The find window is not modal: it is looked up among the form's owned forms, so
				// no answer is queued for it.
				FindReplaceForm find = (FindReplaceForm)Array.Find(form.OwnedForms, f => f is FindReplaceForm);
				ActiproSoftware.SyntaxEditor.Selection selection = form.InputBox.SelectedView.Selection;

				find.textFind.Text = "foo";
				find.checkWholeWord.Checked = true;
				find.buttonFindNext.PerformClick();
				// The first hit is Foo at offset 0, so the search ignores case.
				Assert.Equal(0, selection.StartOffset);
				Assert.Equal(3, selection.Length);

				// F3 repeats the search; the whole-word rule skips "food" and "foo_x".
				form.mnuEditFindNext_Click(null, EventArgs.Empty);
				Assert.Equal(8, selection.StartOffset);

				find.textReplace.Text = "baz";
				find.buttonReplace.PerformClick();
				Assert.Equal("Foo bar baz\nfood foo_x end", form.InputBox.Text);
				// After replacing at 8 nothing matches further on ("food" and "foo_x" are not
				// whole words), so the expected selection wraps back to Foo at 0.
				Assert.Equal(0, selection.StartOffset);

				find.checkWholeWord.Checked = false;
				find.buttonReplaceAll.PerformClick();
				// With whole-word off every foo, in any case, becomes baz, including inside food
				// and foo_x.
				Assert.Equal("baz bar baz\nbazd baz_x end", form.InputBox.Text);

				find.textFind.Text = "nothing";
				find.buttonFindNext.PerformClick();
				Assert.Contains("not found", find.labelStatus.Text);

				// On the output tab the same window searches the output box.
				form.OutputBox.Text = "one foo";
				form.tabControl1.SelectedIndex = 1;
				find.textFind.Text = "foo";
				form.mnuEditFindNext_Click(null, EventArgs.Empty);
				Assert.Equal(4, form.OutputBox.SelectedView.Selection.StartOffset);
				find.Close();
			});
		}
	}
}
