/*
 * Drives Form1's menu, tree and option handlers directly inside AppHarness.Run, which builds the
 * form on an STA thread behind the refused licence and never shows it. Before each handler call
 * that opens a modal dialog, the test queues its answer with PickFile, Press or Caption. If a
 * dialog opens with nothing queued, it stays open and Run times out. If a queued answer goes
 * unused, Run's final empty-queue check fails. Each TempDir call gives a fresh folder, and the
 * tests that touch Config.xml or Errors.log beside the executable delete them in finally.
 * Assertions read form fields, box text, tab captions, editor language keys and the progress
 * form's channel lists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DralaLin.Code.Xml;
using PseudoPad;
using Xunit;
using static Tests.AppHarness;

namespace Tests
{
	/// <summary>
	/// The main window's jobs, driven through Form1's handlers behind the licence check.
	/// </summary>
	public class AppTests
	{
		/// <summary>
		/// A new GUID-named folder under the temp path for every call, so no two tests share files;
		/// the folders are not removed afterwards.
		/// </summary>
		private static string TempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "PseudoPadTests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Looks only at the direct children of the first root of treeView1, by exact text, and
		/// returns null when none matches; it needs that root to exist.
		/// </summary>
		private static TreeNode Pack(Form1 form, string name)
		{
			foreach (TreeNode n in form.treeView1.Nodes[0].Nodes)
				if (n.Text == name) return n;
			return null;
		}

		[Fact]
		public void FileNewOpenSaveAndSaveAsKeepTheMarksAndFiles()
		{
			string dir = TempDir(), a = Path.Combine(dir, "a.psc"), b = Path.Combine(dir, "b.psc");
			Run(form =>
			{
				form.InputBox.Text = "first";
				// Typing into the input box clears saved1 and adds " *" to the tab caption.
				Assert.False(form.saved1);
				Assert.Equal("Input *", form.tabControl1.TabPages[0].Text);

				// file1 is still null, so Save asks for a path; the second Save below queues
				// nothing, which shows it writes straight to file1 without a dialog.
				PickFile(a);
				form.mnuFileSave_Click(null, EventArgs.Empty);
				Assert.Equal("first", File.ReadAllText(a));
				Assert.Equal(a, form.file1);
				Assert.True(form.saved1);
				Assert.Equal("Input", form.tabControl1.TabPages[0].Text);

				form.InputBox.Text = "second";
				form.mnuFileSave_Click(null, EventArgs.Empty);
				Assert.Equal("second", File.ReadAllText(a));

				PickFile(b);
				form.mnuFileSaveAs_Click(null, EventArgs.Empty);
				Assert.Equal("second", File.ReadAllText(b));
				Assert.Equal(b, form.file1);

				form.InputBox.Text = "third";
				// Answers the "Text Changed" prompt with No, so "third" is dropped rather than
				// saved before the box is cleared.
				Func<string> caption = Caption("No");
				form.mnuFileNew_Click(null, EventArgs.Empty);
				Assert.Equal("Text Changed", caption());
				Assert.Equal("", form.InputBox.Text);
				Assert.Null(form.file1);

				PickFile(a);
				form.mnuFileOpen_Click(null, EventArgs.Empty);
				Assert.Equal("second", form.InputBox.Text);
				Assert.Equal(a, form.file1);
				Assert.True(form.saved1);

				// With the output tab selected, Open fills OutputBox and file2 and leaves the
				// input side alone.
				form.tabControl1.SelectedIndex = 1;
				PickFile(b);
				form.mnuFileOpen_Click(null, EventArgs.Empty);
				Assert.Equal("second", form.OutputBox.Text);
				Assert.Equal(b, form.file2);
				Assert.Equal("Output", form.tabControl1.TabPages[1].Text);
			});
		}

		[Fact]
		public void ExitAsksToSaveChangedText()
		{
			string file = Path.Combine(TempDir(), "exit.psc");
			Run(form =>
			{
				form.InputBox.Text = "unsaved";
				form.file1 = file;
				// Cancel on the save prompt stops the exit: nothing is written and the text stays
				// unsaved.
				Press("Cancel");
				form.mnuFileExit_Click(null, EventArgs.Empty);
				Assert.False(File.Exists(file));
				Assert.False(form.saved1);

				// Yes saves to the already set file1, so no file dialog has to be answered.
				Press("Yes");
				form.mnuFileExit_Click(null, EventArgs.Empty);
				Assert.Equal("unsaved", File.ReadAllText(file));
			});
		}

		[Fact]
		public void FileNamedOnTheCommandLineOpensInTheInputBox()
		{
			string file = Path.Combine(TempDir(), "start.psc");
			// Written with CRLF; the box shows LF, and saving writes CRLF back, so line ends are
			// converted on load and on save.
			File.WriteAllText(file, "c Start {\r\n}");
			Run(form =>
			{
				Assert.Equal("c Start {\n}", form.InputBox.Text);
				Assert.Equal(file, form.file1);
				Assert.True(form.saved1);
				Assert.Equal("Input", form.tabControl1.TabPages[0].Text);
				form.mnuFileSave_Click(null, EventArgs.Empty);
				Assert.Equal("c Start {\r\n}", File.ReadAllText(file));
			}, file);
		}

		[Fact]
		public void XmlModelerFillsTheSourceTreeTheXmlTabAndAddsTheSerializer()
		{
			Run(form =>
			{
				form.InputBox.Text = ModelTests.SampleXml;
				form.mnuToolsXmlModel_Click(null, EventArgs.Empty);

				Assert.Equal("Output", form.treeView1.Nodes[0].Text);
				Assert.NotNull(Pack(form, "Library"));
				Assert.NotNull(Pack(form, "Book"));
				Assert.NotNull(Pack(form, "LibrarySerializer"));
				// treeView3 is loaded with the exact input XML that was modelled.
				Assert.Equal(ModelTests.SampleXml, form.treeView3.Xml);
				Assert.StartsWith("Library", form.treeView3.Nodes[0].Text);
				Assert.Equal(1, form.tabControl1.SelectedIndex);
				Assert.Contains("class Library", form.OutputBox.Text);
				Assert.Equal("C#", form.OutputBox.Document.Language.Key);
				Assert.NotEqual(0, form.OutputBox.Document.Outlining.RootNode.Count);
				Assert.Equal("Completed.", form.statusBar1.Panels[0].Text);
				// The progress form stays hidden when the run reports no problems.
				Assert.False(form.pf.Visible);

				// HTML option: every generated file becomes an HTML page.
				form.htmlize = true;
				// Same input again with htmlize set, so each pack's code becomes an HTML page and
				// the output box switches to the HTML language.
				form.mnuToolsXmlModel_Click(null, EventArgs.Empty);
				Assert.Contains("<html", ((DralaLin.Code.Generation.SourcePack)Pack(form, "Book").Tag).Code);
				Assert.Equal("HTML", form.OutputBox.Document.Language.Key);
			});
		}

		[Fact]
		public void DeserializeModelXmlValidatesThenRenders()
		{
			// Model XML made by rendering the sample model with XmlCodeRenderer; the first pack's
			// code is the XML the deserializer expects.
			string model = new XmlCodeRenderer().Render(ModelTests.BuildSample())[0].Code;
			Run(form =>
			{
				// A bare root fails schema validation: no packs are built and the problems go to
				// the "XML Validation Errors" channel.
				form.InputBox.Text = "<Library />";
				form.mnuToolsDeserializeModel_Click(null, EventArgs.Empty);
				Assert.Empty(form.treeView1.Nodes);
				Assert.Contains("XML Validation Errors", Channels(form.pf));

				form.InputBox.Text = model;
				form.mnuToolsDeserializeModel_Click(null, EventArgs.Empty);
				Assert.NotNull(Pack(form, "Library"));
				Assert.Contains("class Library", form.OutputBox.Text);
				Assert.Contains("XmlAttribute(\"isbn\")", ((DralaLin.Code.Generation.SourcePack)Pack(form, "Book").Tag).Code);

				// XML-serialize option: a model without serializer attributes gets them back.
				form.InputBox.Text = Regex.Replace(model, "<Attribute>[^<]*</Attribute>", "");
				form.mnuToolsDeserializeModel_Click(null, EventArgs.Empty);
				Assert.DoesNotContain("XmlAttribute", ((DralaLin.Code.Generation.SourcePack)Pack(form, "Book").Tag).Code);
				form.xmlserialize = true;
				form.mnuToolsDeserializeModel_Click(null, EventArgs.Empty);
				Assert.Contains("XmlAttribute(\"isbn\")", ((DralaLin.Code.Generation.SourcePack)Pack(form, "Book").Tag).Code);
			});
		}

		/// <summary>
		/// Builds "tab text=item count;" for each progress tab, for example "Validation Errors=1;";
		/// each tab's first control is cast to ListBox.
		/// </summary>
		private static string Channels(ProgressForm pf)
		{
			string names = "";
			foreach (TabPage page in pf.tabControl1.TabPages)
				names += page.Text + "=" + ((ListBox)page.Controls[0]).Items.Count + ";";
			return names;
		}

		[Fact]
		public void XmlizeFormatAndUnformatXml()
		{
			Run(form =>
			{
				form.InputBox.Text = "one line\r\ntwo";
				form.mnuToolsXMLizeText_Click(null, EventArgs.Empty);
				Assert.StartsWith("<", form.InputBox.Text.Trim());
				Assert.Contains("one line", form.InputBox.Text);
				Assert.Equal(form.InputBox.Text, form.treeView3.Xml);
				Assert.Equal("XML", form.InputBox.Document.Language.Key);
				// XMLized text is new, unsaved text, so it is not tied to any file.
				Assert.Null(form.file1);

				form.InputBox.Text = "<a><b x=\"1\">t</b><c/></a>";
				form.mnuToolsFormatXML_Click(null, EventArgs.Empty);
				Assert.Contains("\n", form.InputBox.Text);
				// Formatting breaks the nested element onto its own indented line.
				Assert.Matches("\n\\s+<b x=\"1\">t</b>", form.InputBox.Text);
				Assert.Equal("Completed.", form.statusBar1.Panels[0].Text);

				form.mnuToolsUnFormatXML_Click(null, EventArgs.Empty);
				// Unformatting removes the line breaks and indentation, and the empty element is
				// written back as "<c />".
				Assert.Equal("<a><b x=\"1\">t</b><c /></a>", form.InputBox.Text);
				Assert.Equal("a", form.treeView3.Nodes[0].Text);
				// On the output tab the output box is unformatted, not the input.
				form.OutputBox.Text = "<z>\r\n\t<y />\r\n</z>";
				form.tabControl1.SelectedIndex = 1;
				// Unformat acts on the box of the selected tab, so here only OutputBox changes.
				form.mnuToolsUnFormatXML_Click(null, EventArgs.Empty);
				Assert.Equal("<z><y /></z>", form.OutputBox.Text);
			});
		}

		[Fact]
		public void ValidateAgainstSchemaSaysValidOrListsTheErrors()
		{
			string xsd = Path.Combine(TempDir(), "a.xsd");
			// The schema allows a single element "a" holding an int, so "12" passes and "twelve"
			// fails.
			File.WriteAllText(xsd, "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"a\" type=\"xs:int\"/></xs:schema>");
			Run(form =>
			{
				form.InputBox.Text = "<a>12</a>";
				PickFile(xsd);
				// A valid document gives an "XML Validation" message box, answered OK; the picked
				// schema path is kept in xsdfile.
				Func<string> caption = Caption("OK");
				form.mnuToolsValidateSchema_Click(null, EventArgs.Empty);
				Assert.Equal("XML Validation", caption());
				Assert.Equal(xsd, form.xsdfile);

				form.InputBox.Text = "<a>twelve</a>";
				// Another file dialog is still answered here. A failed check puts its one error in
				// the progress form instead of a message box, so nothing else is queued.
				PickFile(xsd);
				form.mnuToolsValidateSchema_Click(null, EventArgs.Empty);
				Assert.Contains("Validation Errors=1;", Channels(form.pf));
			});
		}

		[Fact]
		public void ApplyXslTemplateTransformsTheInput()
		{
			string xslt = Path.Combine(TempDir(), "t.xslt");
			File.WriteAllText(xslt, "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"html\"/>" +
				"<xsl:template match=\"/Library\"><ul><xsl:for-each select=\"Book\"><li><xsl:value-of select=\"Title\"/></li></xsl:for-each></ul></xsl:template></xsl:stylesheet>");
			Run(form =>
			{
				form.InputBox.Text = ModelTests.SampleXml;
				PickFile(xslt);
				new MenuHandlers(form).mnuToolsApplyTemplate_Click(null, EventArgs.Empty);
				// Whitespace is stripped before comparing, so only the markup and text produced by
				// the stylesheet count.
				Assert.Equal("<ul><li>One</li><li>Two</li></ul>", Regex.Replace(form.OutputBox.Text, "\\s", ""));
				Assert.Equal(1, form.tabControl1.SelectedIndex);
				Assert.Equal("HTML", form.OutputBox.Document.Language.Key);
				Assert.Equal(ModelTests.SampleXml, form.treeView3.Xml);
			});
		}

		[Fact]
		public void HtmlizeEachLanguageAndXml()
		{
			Run(form =>
			{
				MenuHandlers menu = new MenuHandlers(form);
				// Three HTMLize handlers live on Form1 and two on MenuHandlers; each must escape
				// the "<" in the input as "&lt;".
				EventHandler[] items = { form.mnuToolsHTMLizeCs_Click, form.mnuToolsHTMLizePseudo_Click, form.mnuToolsHTMLizeVb_Click,
					menu.mnuToolsHTMLizeJava_Click, menu.mnuToolsHTMLizeSql_Click };
				foreach (EventHandler item in items)
				{
					// Cleared first so each handler's HTML is checked on its own and not left over
					// from the previous one.
					form.OutputBox.Text = "";
					form.InputBox.Text = "select a from b where c < 1";
					item(null, EventArgs.Empty);
					Assert.Contains("<html", form.OutputBox.Text);
					Assert.Contains("&lt;", form.OutputBox.Text);
					Assert.Equal("Completed.", form.statusBar1.Panels[0].Text);
				}
				form.InputBox.Text = "<a x=\"1\">t &amp; u</a>";
				form.mnuToolsHTMLizeXML_Click(null, EventArgs.Empty);
				Assert.Contains("<span class=Operator>&lt;</span><span class=Special>a x=\"1\"", form.OutputBox.Text);
				// The input's "&amp;" is escaped once more, so the page shows the entity text
				// itself.
				Assert.Contains("t &amp;amp; u", form.OutputBox.Text);
				Assert.Equal("HTML", form.OutputBox.Document.Language.Key);
				Assert.NotEqual(0, form.OutputBox.Document.Outlining.RootNode.Count);
			});
		}

		[Fact]
		public void StringBuilderTurnsTheInputIntoCode()
		{
			Run(form =>
			{
				form.InputBox.Text = "say \"hi\"\r\nbye";
				form.mnuToolsStringBuilder_Click(null, EventArgs.Empty);
				Assert.Contains("Append", form.OutputBox.Text);
				// The quotes in the input come out as escaped quotes inside the generated string
				// literals.
				Assert.Contains("\\\"hi\\\"", form.OutputBox.Text);
				// The result counts as an unsaved snippet: the output tab is named "Snippet" with
				// the change mark.
				Assert.Equal("Snippet *", form.tabControl1.TabPages[1].Text);
				Assert.Equal("C#", form.OutputBox.Document.Language.Key);
			});
		}

		[Fact]
		public void WriteFilesForOnePackAndForTheWholeTree()
		{
			string dir = TempDir(), one = Path.Combine(dir, "one.cs");
			Run(form =>
			{
				form.InputBox.Text = ModelTests.SampleXml;
				form.mnuToolsXmlModel_Click(null, EventArgs.Empty);
				form.treeView1.SelectedNode = Pack(form, "Book");
				PickFile(one);
				// Writes only the selected pack, to the path picked in the save dialog.
				form.ctxSourceWrite_Click(null, EventArgs.Empty);
				Assert.Contains("class Book", File.ReadAllText(one));

				form.folderBrowserDialog1.SelectedPath = dir;
				// The folder dialog starts on dir and is accepted with OK; every pack is then
				// written there as its name plus ".cs".
				Press("OK");
				form.mnuFileWriteFiles_Click(null, EventArgs.Empty);
				Assert.Contains("class Library", File.ReadAllText(Path.Combine(dir, "Library.cs")));
				Assert.Contains("\r\n", File.ReadAllText(Path.Combine(dir, "LibrarySerializer.cs")));
			});
		}

		[Fact]
		public void SourceTreeShowsKeepsRenamesAndDropsFiles()
		{
			Run(form =>
			{
				form.InputBox.Text = ModelTests.SampleXml;
				form.mnuToolsXmlModel_Click(null, EventArgs.Empty);
				TreeNode book = Pack(form, "Book"), library = Pack(form, "Library");

				form.treeView1.SelectedNode = book;
				Assert.Contains("class Book", form.OutputBox.Text);
				Assert.Equal("Book", form.tabControl1.TabPages[1].Text);
				// Code edited in the output box is stored back into the pack's Tag when the
				// selection moves to another node.
				form.OutputBox.Text = "// edited";
				form.treeView1.SelectedNode = library;
				Assert.Equal("// edited", ((DralaLin.Code.Generation.SourcePack)book.Tag).Code);

				form.treeView1_AfterLabelEdit(null, new NodeLabelEditEventArgs(book, "Volume"));
				Assert.Equal("Volume", ((DralaLin.Code.Generation.SourcePack)book.Tag).Name);

				// Delete removes the selected node, which is Library since the selection moved
				// there above.
				form.treeView1_KeyUp(null, new KeyEventArgs(Keys.Delete));
				Assert.Null(Pack(form, "Library"));

				// Selecting the root, not a pack, brings back the input tab.
				form.treeView1.SelectedNode = form.treeView1.Nodes[0];
				Assert.Equal(0, form.tabControl1.SelectedIndex);
			});
		}

		[Fact]
		public void AutoFillInsertsModifierTypeAndMemberTemplates()
		{
			Run(form =>
			{
				// treeView2's first child is the tree of templates; Fire inserts the template for
				// its selected node.
				TreeView tree = (TreeView)form.treeView2.Controls[0];

				tree.SelectedNode = FindNode(tree.Nodes, "Public (+)");
				form.treeView2.Fire();
				Assert.Equal("+", form.InputBox.Text);

				tree.SelectedNode = FindNode(tree.Nodes, "Class");
				form.treeView2.Fire();
				Assert.Equal("+c ClassName {\n}", form.InputBox.Text);
				Assert.Equal("ClassName", form.InputBox.SelectedView.SelectedText);

				// Caret at Length - 1 sits just before "}": in the 16-character "+c ClassName
				// {\n}" that is position 15, so the method lands inside the braces.
				form.InputBox.SelectedView.Selection.SelectRange(form.InputBox.Text.Length - 1, 0);
				tree.SelectedNode = FindNode(tree.Nodes, "Method");
				form.treeView2.Fire();
				Assert.Equal("+c ClassName {\n\n\tType MethodName();}", form.InputBox.Text);
				Assert.Equal("Type", form.InputBox.SelectedView.SelectedText);
			});
		}

		private static TreeNode FindNode(TreeNodeCollection nodes, string text)
		{
			foreach (TreeNode n in nodes)
			{
				if (n.Text == text) return n;
				TreeNode inner = FindNode(n.Nodes, text);
				if (inner != null) return inner;
			}
			return null;
		}

		[Fact]
		public void ViewSwitchesBoxesPanesAndMessages()
		{
			Run(form =>
			{
				form.InputBox.Text = "in";
				form.OutputBox.Text = "out";
				form.file1 = "a";
				// Switch swaps the two boxes' texts and file names, so file1 "a" becomes file2,
				// and it selects the output tab.
				form.mnuViewSwitch_Click(null, EventArgs.Empty);
				Assert.Equal("out", form.InputBox.Text);
				Assert.Equal("in", form.OutputBox.Text);
				Assert.Equal("a", form.file2);
				Assert.Equal(1, form.tabControl1.SelectedIndex);

				bool tree = form.mnuViewTree.Checked;
				form.mnuViewTree_Click(null, EventArgs.Empty);
				Assert.NotEqual(tree, form.mnuViewTree.Checked);
				form.groupBox1.SelectedIndex = 2;
				// Autofill forces the tree pane on and selects groupBox1's first page, whatever
				// was checked or selected before.
				form.mnuViewAutofill_Click(null, EventArgs.Empty);
				Assert.True(form.mnuViewTree.Checked);
				Assert.Equal(0, form.groupBox1.SelectedIndex);
				form.mnuViewBackToTree_Click(null, EventArgs.Empty);

				form.mnuViewBackToInput_Click(null, EventArgs.Empty);
				Assert.Equal(0, form.tabControl1.SelectedIndex);
				form.mnuViewBackToOutput_Click(null, EventArgs.Empty);
				Assert.Equal(1, form.tabControl1.SelectedIndex);

				form.mnuOptionsSeperator2_Click(null, EventArgs.Empty);
				Assert.True(form.pf.Visible);

				Func<string> about = Caption("OK");
				form.mnuHelpAbout_Click(null, EventArgs.Empty);
				Assert.Equal("About Skeleton Crew", about());
			});
		}

		[Fact]
		public void OptionsCaptureWordWrapAndFont()
		{
			Run(form =>
			{
				form.mnuOptionsCaptureOutput_Click(null, EventArgs.Empty);
				form.InputBox.Text = "in";
				form.SetResult("out");
				// With output capture on, SetResult stores the input text and then the result, two
				// entries in that order.
				Assert.Equal(2, form.strings.Count);
				Assert.Equal(CaptureType.Input, form.strings[0].Type);
				Assert.Equal("out", form.strings[1].Text);

				form.mnuOptionsCaptureInput_Click(null, EventArgs.Empty);
				// After these two toggles, SetResult adds nothing, so the count stays at two.
				form.mnuOptionsCaptureOutput_Click(null, EventArgs.Empty);
				form.SetResult("again");
				Assert.Equal(2, form.strings.Count);

				form.mnuOptionsWordWrap_Click(null, EventArgs.Empty);
				Assert.Equal(ActiproSoftware.SyntaxEditor.WordWrapType.Word, form.OutputBox.WordWrap);

				form.InputBox.Font = new Font(FontFamily.GenericSansSerif, 12f);
				Press("OK");
				form.mnuOptionsFont_Click(null, EventArgs.Empty);
				// Accepting the font dialog gives the output box the input box's font, size
				// included.
				Assert.Equal(12f, form.OutputBox.Font.Size);
				Assert.Equal(form.InputBox.Font.Name, form.OutputBox.Font.Name);
			});
		}

		[Fact]
		public void ConfigIsWrittenOnClosingAndReadBack()
		{
			// Config.xml sits beside the executable; it is deleted whatever the outcome.
			string config = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Config.xml");
			Run(form =>
			{
				try
				{
					form.mnuOptionsWordWrap_Click(null, EventArgs.Empty);
					form.mnuOptionsCaptureOutput_Click(null, EventArgs.Empty);
					// Closing writes the config with the menu check states and the renderer
					// settings, and disposes the progress form, leaving pf null.
					form.Form1_Closing(form, new CancelEventArgs());
					AppWindowConfig back = AppWindowConfigSerializer.ReadFile(config);
					Assert.True(back["WordWrap"].Checked);
					Assert.True(back["CaptureOutput"].Checked);
					Assert.Equal("CS", back.Renderer.Type);
					Assert.Equal("ByMemberContainer", back.Renderer["RenderMode"].Value);
					Assert.Null(form.pf);
				}
				finally
				{
					File.Delete(config);
				}
			});
		}

		[Fact]
		public void ErrorsGoToErrorsLogAndParserErrorLinesLeadToTheInput()
		{
			// Errors.log sits beside the executable; the status bar message for the failed
			// unformat must appear in it.
			string log = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Errors.log");
			Run(form =>
			{
				try
				{
					form.InputBox.Text = "<a><b></a>";
					form.mnuToolsUnFormatXML_Click(null, EventArgs.Empty);
					Assert.Contains(form.statusBar1.Panels[0].Text, File.ReadAllText(log));
				}
				finally
				{
					File.Delete(log);
				}

				// A Pseudo.Net mistake stays in the Error channel; picking it goes to its line.
				form.InputBox.Text = "ns A;\r\nc Foo {\r\n\tint Bar\r\n\tvoid Baz();\r\n}\r\n";
				form.mnuToolsPsuedoModel_Click(null, EventArgs.Empty);
				Assert.Empty(form.treeView1.Nodes);
				Assert.True(form.pf.Visible);
				ListBox errors = (ListBox)form.pf.tabControl1.SelectedTab.Controls[0];
				Assert.Equal("Error", form.pf.tabControl1.SelectedTab.Text);
				errors.SelectedIndex = 0;
				Assert.StartsWith("--(3,9)", (string)errors.SelectedItem);
				form.tabControl1.SelectedIndex = 1;
				// Double-clicking an error item selects the input tab and moves to that line; Line
				// is zero-based, so 2 is the third line.
				form.pf.List_DoubleClick(errors, EventArgs.Empty);
				Assert.Equal(0, form.tabControl1.SelectedIndex);
				Assert.Equal(2, form.InputBox.SelectedView.Selection.FirstPosition.Line);

				// Valid input: the Foo pack is built and the progress form is hidden again.
				form.InputBox.Text = "ns A;\r\nc Foo {\r\n\tint Bar;\r\n}\r\n";
				form.mnuToolsPsuedoModel_Click(null, EventArgs.Empty);
				Assert.Contains("class Foo", ((DralaLin.Code.Generation.SourcePack)Pack(form, "Foo").Tag).Code);
				Assert.False(form.pf.Visible);

				// XML-serialize option: the parsed model gets the serializer's attributes.
				form.xmlserialize = true;
				// The Name property is expected to get an XmlAttribute named "name" once
				// xmlserialize is set.
				form.InputBox.Text = "u System;\r\n\r\nns Zoo;\r\n\r\n+ e Diet { Meat, Plants }\r\n+ c Animal {\r\n\t+string Name;\r\n\t+Diet Eats;\r\n\t+void Feed(int grams);\r\n}\r\n";
				form.mnuToolsPsuedoModel_Click(null, EventArgs.Empty);
				Assert.Contains("[XmlAttribute(\"name\")]", ((DralaLin.Code.Generation.SourcePack)Pack(form, "Animal").Tag).Code);
			});
		}
	}
}
