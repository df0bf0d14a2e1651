/*
 * Each test runs inside AppHarness.Run, which hands over a Form1 that has passed the licence
 * check, and then drives the form's menu items with PerformClick or calls their handlers directly.
 * Afterwards it checks editor text, selection, indicators, outlining nodes and print settings.
 * Modal dialogs are answered by handlers registered with OnDialog before the click that opens
 * them, because that click only returns once the dialog has closed. Find and Click locate and
 * press controls inside a window.
 */
using System;
using System.Drawing.Printing;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using PseudoPad;
using Xunit;
using static Tests.AppHarness;

namespace Tests
{
	/// <summary>
	/// The Edit menu, the editors' context menu, bookmarks, folding, word wrap, languages and
	/// printing, driven through Form1's menu items and handlers behind the licence check.
	/// </summary>
	public class EditTests
	{
		/// <summary>
		/// Returns the first item of the input editor's context menu whose Text matches exactly, or
		/// null, so a renamed item fails at PerformClick with a NullReferenceException.
		/// </summary>
		private static MenuItem Context(Form1 form, string text)
		{
			foreach (MenuItem item in form.InputBox.ContextMenu.MenuItems)
				if (item.Text == text) return item;
			return null;
		}

		[Fact]
		public void IndentOutdentAndCaseTheSelection()
		{
			Run(form =>
			{
				form.InputBox.Text = "a x\nb\nc";
				form.InputBox.SelectedView.Selection.SelectRange(1, 4);
				// The popup handler is called by hand because no menu is opened, and it is what
				// sets the Enabled states checked next.
				form.mnuEdit_Popup(null, EventArgs.Empty);
				Assert.True(form.mnuEditIncreaseIndent.Enabled);
				form.mnuEditIncreaseIndent.PerformClick();
				Assert.Equal("\ta x\n\tb\nc", form.InputBox.Text);
				form.mnuEditDecreaseIndent.PerformClick();
				// The second outdent meets lines with no indent left, and the text stays as it
				// was.
				form.mnuEditDecreaseIndent.PerformClick();
				Assert.Equal("a x\nb\nc", form.InputBox.Text);

				// Offsets 0 to 3 are "a X" only, so casing stops at the first line, and the
				// selection survives the change.
				form.InputBox.SelectedView.Selection.SelectRange(0, 3);
				form.mnuEditToUppercase.PerformClick();
				Assert.Equal("A X\nb\nc", form.InputBox.Text);
				Assert.Equal("A X", form.InputBox.SelectedView.SelectedText);
				form.mnuEditToLowercase.PerformClick();
				Assert.Equal("a x\nb\nc", form.InputBox.Text);
			});
		}

		[Fact]
		public void CutCopyPasteAndSelectAllFromTheContextMenu()
		{
			Run(form =>
			{
				form.InputBox.Text = "one two";
				// Offsets 4 to 6 are "two", and an empty selection at 0 makes Paste insert in
				// front, giving "twoone two".
				form.InputBox.SelectedView.Selection.SelectRange(4, 3);
				Context(form, "Copy").PerformClick();
				form.InputBox.SelectedView.Selection.SelectRange(0, 0);
				Context(form, "Paste").PerformClick();
				Assert.Equal("twoone two", form.InputBox.Text);

				// In "twoone two", offsets 3 to 6 are "one ", so cutting leaves "twotwo" and puts
				// "one " on the clipboard.
				form.InputBox.SelectedView.Selection.SelectRange(3, 4);
				Context(form, "Cut").PerformClick();
				Assert.Equal("twotwo", form.InputBox.Text);
				Assert.Equal("one ", Clipboard.GetText());

				Context(form, "Select All").PerformClick();
				Assert.Equal("twotwo", form.InputBox.SelectedView.SelectedText);
			});
		}

		[Fact]
		public void BookmarksToggleStepAndClearAndTheMarginClickTogglesOne()
		{
			Run(form =>
			{
				SyntaxEditor box = form.InputBox;
				box.Text = "a\nb\nc\nd";
				box.SelectedView.Selection.SelectRange(2, 0);
				form.mnuEditToggleBookmark.PerformClick();
				box.SelectedView.Selection.SelectRange(6, 0);
				form.mnuEditToggleBookmark.PerformClick();
				Assert.True(box.Document.Lines[1].Indicators.Contains(BookmarkIndicator.DefaultName));
				Assert.Equal(2, box.Document.Indicators.Count);

				form.mnuEditNextBookmark.PerformClick();
				Assert.Equal(1, box.SelectedView.Selection.FirstPosition.Line);
				form.mnuEditNextBookmark.PerformClick();
				Assert.Equal(3, box.SelectedView.Selection.FirstPosition.Line);
				form.mnuEditPrevBookmark.PerformClick();
				Assert.Equal(1, box.SelectedView.Selection.FirstPosition.Line);
				form.mnuEditToggleBookmark.PerformClick();
				Assert.False(box.Document.Lines[1].Indicators.Contains(BookmarkIndicator.DefaultName));

				// A click in the margin beside line 3 (index 2) toggles its bookmark.
				Delegate click = (Delegate)typeof(SyntaxEditor).GetField("IndicatorMarginClick", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
				// The event's private delegate field is read by reflection, and DynamicInvoke runs
				// the form's subscribed handler as a real margin click on line index 2 would.
				click.DynamicInvoke(box, new IndicatorMarginClickEventArgs(2));
				Assert.True(box.Document.Lines[2].Indicators.Contains(BookmarkIndicator.DefaultName));
				click.DynamicInvoke(box, new IndicatorMarginClickEventArgs(2));
				Assert.False(box.Document.Lines[2].Indicators.Contains(BookmarkIndicator.DefaultName));
				Assert.Equal(1, box.Document.Indicators.Count);

				form.mnuEditClearBookmarks.PerformClick();
				Assert.Equal(0, box.Document.Indicators.Count);
			});
		}

		[Theory]
		[InlineData(1, "class A {\n\tvoid M() {\n\t\tint x;\n\t}\n}\n")]
		[InlineData(0, "c A {\n\t+ c B {\n\t\tint X;\n\t}\n}\n")]
		public void ToggleFoldingAndToggleAllFolding(int tab, string text)
		{
			Run(form =>
			{
				// Tab 0 holds the Pseudo editor and tab 1 the C# editor, so each row gives text
				// that the selected language folds into an outer node around an inner one.
				form.tabControl1.SelectedIndex = tab;
				SyntaxEditor box = form.CurrentEditor;
				Assert.Equal(tab == 0 ? "P#" : "C#", box.Document.Language.Key);
				box.Text = text;
				// The node objects are taken once, before any toggle, and the later Expanded
				// asserts read these same objects.
				OutliningNode outer = box.Document.Outlining.RootNode[0];
				OutliningNode inner = outer[0];
				Assert.Equal(1, box.Document.Outlining.RootNode.Count);

				// The caret is inside the inner node only, so Toggle Folding collapses that node
				// and leaves the outer one open.
				box.SelectedView.Selection.SelectRange(text.IndexOf("int"), 0);
				form.mnuEditToggleFolding.PerformClick();
				Assert.False(inner.Expanded);
				Assert.True(outer.Expanded);
				// Folding only hides text: the document text is unchanged.
				Assert.Equal(text, box.Text);
				Assert.DoesNotContain("int", Find<TextBox>(box, t => true).Text);

				// Outside every node the first node decides: all collapse; on a collapsed one all expand.
				box.SelectedView.Selection.SelectRange(1, 0);
				form.mnuEditToggleAllFolding.PerformClick();
				Assert.False(outer.Expanded);
				Assert.False(inner.Expanded);
				box.SelectedView.Selection.SelectRange(text.IndexOf("{"), 0);
				form.mnuEditToggleAllFolding.PerformClick();
				Assert.True(outer.Expanded);
				Assert.True(inner.Expanded);
			});
		}

		[Fact]
		public void WordWrapTurnsOnAndOffInBothEditors()
		{
			Run(form =>
			{
				// The handler is called twice, and each call flips word wrap for the input and
				// output editors together.
				form.mnuOptionsWordWrap_Click(null, EventArgs.Empty);
				Assert.True(form.mnuOptionsWordWrap.Checked);
				Assert.Equal(WordWrapType.Word, form.InputBox.WordWrap);
				Assert.Equal(WordWrapType.Word, form.OutputBox.WordWrap);
				form.mnuOptionsWordWrap_Click(null, EventArgs.Empty);
				Assert.Equal(WordWrapType.None, form.InputBox.WordWrap);
				Assert.Equal(WordWrapType.None, form.OutputBox.WordWrap);
			});
		}

		[Theory]
		[InlineData(2, "VB.NET", typeof(SemanticVBDotNetParser), "Public Class A\n\tSub M()\n\tEnd Sub\nEnd Class\n")]
		[InlineData(9, "SQL", typeof(SemanticSqlParser), "if 1 = 1\nbegin\n\tselect 1\nend\n")]
		[InlineData(11, "Java", typeof(SemanticJavaParser), "class A {\n\tvoid m() {\n\t}\n}\n")]
		public void LanguageSwitchAttachesTheParserAndBuildsTheNodes(int index, string key, Type parser, string text)
		{
			Run(form =>
			{
				// The text is set before the language switch, so the outline is built when the new
				// parser attaches.
				form.OutputBox.Text = text;
				form.SetLanguage(index);
				Assert.Equal(key, form.OutputBox.Document.Language.Key);
				Assert.IsType(parser, form.OutputBox.Document.Language.SemanticParser);
				Assert.Equal(1, form.OutputBox.Document.Outlining.RootNode.Count);
				// The single root node ends on the last character: for the Java row, length 27
				// means EndOffset 26, the final newline.
				Assert.Equal(form.OutputBox.Text.Length, form.OutputBox.Document.Outlining.RootNode[0].EndOffset + 1);
			});
		}

		[Fact]
		public void PrintPreviewOfATwoPageText()
		{
			// With no printer this fails rather than skips.
			Assert.True(PrinterSettings.InstalledPrinters.Count > 0, "Printing needs a printer: .ci/printer.sh adds one.");
			Run(form =>
			{
				StringBuilder sb = new StringBuilder();
				// One hundred short lines, which the preview is expected to lay out on exactly two
				// pages.
				for (int i = 1; i <= 100; i++) sb.Append("line ").Append(i).Append('\n');
				form.InputBox.Text = sb.ToString();
				int pages = 0, shown = 0;
				form.InputBox.PrintSettings.PrintDocument.PrintPage += delegate { pages++; };
				// The preview prints the pages when it is first painted.
				OnDialog<PrintPreviewDialog>(d =>
				{
					// Messages are pumped for up to about 2 seconds (100 × 20 ms) until a page is
					// counted; the check of 2 then relies on both pages being printed in that same
					// batch.
					for (int i = 0; i < 100 && pages == 0; i++) { Application.DoEvents(); Thread.Sleep(20); }
					shown = pages;
					d.Close();
				});
				form.mnuFilePrintPreview.PerformClick();
				Assert.Equal(2, shown);

				// Page Setup: a choice made in the dialog is what the editor's print document uses.
				OnDialog<Form>(f =>
				{
					// The "&" is stripped because mnemonic markers in the radio button's text
					// would break the comparison.
					Find<RadioButton>(f, r => r.Text.Replace("&", "") == "Landscape").Checked = true;
					Click(f, "OK");
				});
				form.mnuFilePageSettings.PerformClick();
				Assert.True(form.InputBox.PrintSettings.PrintDocument.DefaultPageSettings.Landscape);
			});
		}
	}
}
