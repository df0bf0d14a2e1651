using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Security.Policy;
using System.Windows.Forms;
using DralaLin.Text;
using DralaLin.Code;
using DralaLin.Code.Generation;
using DralaLin.Code.Database;
using DralaLin.Code.Pseudo.Net;
using DralaLin.Code.CSharp;
using DralaLin.Code.VBNet;
using DralaLin.Code.Java;
using DralaLin.Code.Xml;
using DralaLin.Code.Xsd;
using DralaLin.Text.Forms;
using DralaLin.Code.Utilities;
using DralaLin.Code.Html;

namespace PseudoPad
{
	/// <summary>
	/// Menu handler class.
	/// </summary>
	public class MenuHandlers
	{		
		/// <summary>
		/// Private member field for the "form"
		/// </summary>
		private Form1 frm;

		/// <summary>
		/// Private member for accessing the text box handlers.
		/// </summary>
		private TextBoxHandlers texthandlers;
		
		/// <summary>
		/// Private member for accessing the renderer handlers.
		/// </summary>
		private RendererHandlers renderhandlers;
		
		/// <summary>
		/// Search box.
		/// </summary>
		private SearchBox search = null;
		
		/// <summary>
		/// Replace box.
		/// </summary>
		private ReplaceBox replace = null;
		
		/// <summary>
		/// Find and replace options.
		/// </summary>
		private ActiproSoftware.SyntaxEditor.FindReplaceOptions findReplaceOptions = new ActiproSoftware.SyntaxEditor.FindReplaceOptions();

		/// <summary>
		/// Find and replace form.
		/// </summary>
		private FindReplaceForm findreplace = null;
		
		/// <summary>
		/// Empty construcor
		/// </summary>
		public MenuHandlers() {}

		/// <summary>
		/// Get / set to follow example.
		/// </summary>
		public Form1 Form
		{
			get { return frm; }
			set { frm = value; }
		}
		
		/// <summary>
		/// Constructor requiring an existing form.
		/// </summary>
		/// <param name="frm"></param>
		public MenuHandlers(Form1 frm)
		{
			this.frm= frm;
			texthandlers = new TextBoxHandlers(frm);
			renderhandlers = new RendererHandlers(frm);
		}

		/// <summary>
		/// Toggle the view of the tree control.
		/// </summary>
		internal void mnuViewTree_Click(object sender, System.EventArgs e)
		{
			frm.ToggleTree();
		}

		/// <summary>
		/// Show the tree control, selecting the tree from a tab.
		/// </summary>
		internal void mnuViewBackToTree_Click(object sender, System.EventArgs e)
		{
			// Shows the tree first so the focused view is visible; each tab index maps to its own
			// tree view.
			if (!frm.groupBox1.Visible) frm.ToggleTree();

			switch (frm.groupBox1.SelectedIndex)
			{
				case 0: frm.treeView2.Focus(); break;
				case 1: frm.treeView1.Focus(); break;
				case 2: frm.treeView3.Focus(); break;
			}
		}

		internal void mnuHelpAbout_Click(object sender, System.EventArgs e)
		{
			About dlg = new About(frm.lic);
			dlg.RegisteredTo = "Unregistered.  Please visit www.dralalin.com and register your copy of Skeleton Crew 2.0.";
			dlg.ShowDialog(frm);
		}

		/// <summary>
		/// Show the captured strings dialog.
		/// </summary>
		internal void mnuViewShowCaptures_Click(object sender, System.EventArgs e)
		{
			StringPicker picker = new StringPicker(frm.strings);
			DialogResult result = picker.ShowDialog(frm);
			if (result == DialogResult.OK)
			{
				StringCapture cap = picker.SelectedString;
				switch (cap.Type)
				{
					case CaptureType.Input: frm.InputBox.Text = picker.SelectedString.Text; frm.tabControl1.SelectedIndex = 0; break;
					case CaptureType.Output: frm.OutputBox.Text = picker.SelectedString.Text; frm.tabControl1.SelectedIndex = 1; break;
				}

				if (picker.Clear)
					frm.strings.Clear();
			}
		}

		/// <summary>
		/// Switch to input/output boxes
		/// </summary>
		internal void mnuViewSwitch_Click(object sender, System.EventArgs e)
		{
			// Swaps text, file names, tab icons and syntax languages together; swapping only some
			// of them would leave a box saving to the wrong file or highlighted with the wrong
			// language.
			string text = frm.InputBox.Text;
			frm.InputBox.Text = frm.OutputBox.Text;
			frm.OutputBox.Text = text;

			string file = frm.file1;
			frm.file1 = frm.file2;
			frm.file2 = file;
			
			int iconindex = frm.tabControl1.TabPages[0].ImageIndex;
			frm.tabControl1.TabPages[0].ImageIndex = frm.tabControl1.TabPages[1].ImageIndex;
			frm.tabControl1.TabPages[1].ImageIndex = iconindex;

			ActiproSoftware.SyntaxEditor.SyntaxLanguage lang = frm.InputBox.Document.Language;
			frm.InputBox.Document.Language = frm.OutputBox.Document.Language;
			frm.OutputBox.Document.Language = lang;

			// The selected tab flips along with the swapped content, so the user keeps looking at
			// the same text, now sitting in the other box.
			frm.tabControl1.SelectedIndex = frm.tabControl1.SelectedIndex == 0 ? 1 : 0;
		}

		/// <summary>
		/// Show the input edit box.
		/// </summary>
		internal void mnuViewBackToInput_Click(object sender, System.EventArgs e)
		{
			frm.tabControl1.SelectedIndex = 0;
			frm.InputBox.Focus();
		}

		/// <summary>
		/// Show the input output box.
		/// </summary>
		internal void mnuViewBackToOutput_Click(object sender, System.EventArgs e)
		{
			frm.tabControl1.SelectedIndex = 1;
			frm.OutputBox.Focus();
		}

		/// <summary>
		/// Toggle word wrap on and off.
		/// </summary>
		internal void mnuOptionsWordWrap_Click(object sender, System.EventArgs e)
		{
			frm.mnuOptionsWordWrap.Checked = !(frm.mnuOptionsWordWrap.Checked);
			frm.InputBox.WordWrap = frm.mnuOptionsWordWrap.Checked ? ActiproSoftware.SyntaxEditor.WordWrapType.Word : ActiproSoftware.SyntaxEditor.WordWrapType.None;
			frm.OutputBox.WordWrap = frm.mnuOptionsWordWrap.Checked ? ActiproSoftware.SyntaxEditor.WordWrapType.Word : ActiproSoftware.SyntaxEditor.WordWrapType.None;
		}

		/// <summary>
		/// Toggle input capture on and off.
		/// </summary>
		internal void mnuOptionsCaptureInput_Click(object sender, System.EventArgs e)
		{
			frm.captureinput = !frm.captureinput;
			frm.mnuOptionsCaptureInput.Checked = frm.captureinput;
		}

		/// <summary>
		/// Toggle output capture on or off.
		/// </summary>
		internal void mnuOptionsCaptureOutput_Click(object sender, System.EventArgs e)
		{
			frm.captureoutput = !frm.captureoutput;
			frm.mnuOptionsCaptureOutput.Checked = frm.captureoutput;
		}

		/// <summary>
		/// Exit the program.
		/// </summary>
		internal void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			// Exit happens only if both boxes' unsaved changes are handled; a cancel at either
			// prompt keeps the program open.
			if (texthandlers.SaveInputChanges()
				&& texthandlers.SaveOutputChanges())
			{
				Application.Exit();
			}
		}

		/// <summary>
		/// Open a file into the input or output boxes.
		/// </summary>
		internal void mnuFileOpen_Click(object sender, System.EventArgs e)
		{
			if (frm.FirstTab()) texthandlers.OpenInput(); else texthandlers.OpenOutput();
		}

		/// <summary>
		/// Save the currently selected text box.
		/// </summary>
		internal void mnuFileSave_Click(object sender, System.EventArgs e)
		{
			if (frm.FirstTab()) texthandlers.SaveInput(); else texthandlers.SaveOutput();
		}

		/// <summary>
		/// Save the currently selected text box as another name.
		/// </summary>
		internal void mnuFileSaveAs_Click(object sender, System.EventArgs e)
		{
			if (frm.FirstTab()) texthandlers.SaveInputAs(); else texthandlers.SaveOutputAs();
		}

		/// <summary>
		/// Start a new document in the currently selected text box.
		/// </summary>
		internal void mnuFileNew_Click(object sender, System.EventArgs e)
		{
			if (frm.FirstTab()) texthandlers.NewInput(); else texthandlers.NewOutput();
		}

		/// <summary>
		/// Handler for the line to the right of Options.
		/// </summary>
		internal void mnuOptionsSeperator2_Click(object sender, System.EventArgs e)
		{
			// DEBUG
			if (frm.pf == null) frm.pf = new ProgressForm();
			// Centres the progress form over the main window in screen coordinates.
			frm.pf.Location = new System.Drawing.Point(
				(frm.Width - frm.pf.Width)/2 + frm.Location.X,
				(frm.Height - frm.pf.Height)/2 + frm.Location.Y); 
			frm.pf.Show();
		}

		/// <summary>
		/// Build an "Xml" model of the source.
		/// </summary>
		internal void mnuToolsXmlModel_Click(object sender, System.EventArgs e)
		{			
			try 
			{				
				// Show progress.
				frm.tabControl1.TabPages[0].ImageIndex = 4;
				frm.StartProgress();
								
				// Setup the Xml language settings.
				frm.inputsavefilter = "Xml files|*.xml|All files|*.*";

				// Build the Xml model.
				if (!frm.InputBox.Document.Language.Key.Equals("XML"))
					frm.InputBox.Document.Language = ActiproSoftware.SyntaxEditor.SyntaxLanguage.LoadFromXml(frm.ApplicationPath + "Languages\\ActiproSoftware.Xml.xml",0);

				// Get the Xml model.
				ICodeBuilder builder = new XmlNsCodeBuilder("XmlEntities", frm.InputBox.Text);
				builder.Progress += new ProgressHandler(renderhandlers.OnProgress);
				Package package = builder.Build();

				// Render the Xml model.
				SourcePacks code = frm.renderer.Render(package);

				// Transform to HTML source code.
				if (frm.htmlize && !(frm.renderer is XmlCodeRenderer) && !(frm.renderer is XsdCodeRenderer)) 
				{
					// Transform each file's source to html
					HtmlCodeGenerator generator = new HtmlCodeGenerator();
					// Seeds the generator with the first pack's language before the loop; the loop
					// then resets it for every pack, and an empty result skips both.
					if (code.Count > 0) generator.LanguageDescription = code[0].LanguageDescription;
					generator.Progress += new ProgressHandler(renderhandlers.OnProgress);
					foreach (SourcePack pack in code) 
					{
						// Modify the generator
						generator.LanguageDescription = pack.LanguageDescription;
						generator.Code = pack;

						// Modify the output file
						pack.LanguageDescription = LanguageDescription.XML;
						pack.LanguageDescription.FileExtension = "html";
						SourcePacks html = generator.Render();

						// Copy
						if (html != null && html.Count > 0) 
						{
							// Only the first rendered HTML pack is kept; each source pack maps to
							// one HTML page.
							pack.Code = html[0].Code;
						}
					}
				}
	
				// Replace the language description.
				LanguageDescription description = LanguageDescription.CSharp;
				if (frm.renderer is DralaLin.Code.VBNet.VBCodeRenderer 
					|| frm.renderer is DralaLin.Code.VBNet.VB2CodeRenderer) 
				{
					description = LanguageDescription.VBNet;
				} 
				else if (frm.renderer is DralaLin.Code.Java.JavaCodeRenderer) 
				{
					description = LanguageDescription.Java;
				} 
				else if (frm.renderer is DralaLin.Code.Pseudo.Net.PseudoCodeRenderer) 
				{
					description = null;
				} 
				else if (frm.renderer is DralaLin.Code.Xml.XmlCodeRenderer) 
				{
					description = null;
				} 
				else if (frm.renderer is DralaLin.Code.Xsd.XsdCodeRenderer) 
				{
					description = null;
				} 
				else if (frm.renderer is DralaLin.Code.Sql.SqlCodeRenderer) 
				{
					description = null;
				} 
				
				// Transform the code model into xml serializer source code.
				if (description != null) 
				{
					// Finds the first class, across all namespaces, whose attribute list has an
					// entry starting with "XmlRoot"; the three breaks stop the search at the first
					// hit.
					Class cs = null;
					bool found = false;
					foreach (Namespace ns in package.Namespaces) 
					{
						foreach (Class c in ns.Classes) 
						{
							foreach (string s in c.Attributes) 
							{
								if (s.StartsWith("XmlRoot")) 
								{
									cs = c;
									found = true;
									break;
								}
							}
							if (found) 
							{
								break;
							}
						}
						if (found) 
						{
							break;
						}
					}

					// Render the xml serializer code.
					try
					{
						string template = frm.ApplicationPath + "Templates\\XmlSerializer." + description.FileExtension + ".xslt";
						// When no class carries an XmlRoot attribute, cs is still null here; the
						// exception is logged by the outer catch and the rendered code still
						// loads, without serializer sources.
						XmlSerializerGenerator generator = new XmlSerializerGenerator(cs.Name, cs.Container.Name, template, description);

						// Get the namespaces from the Xml document.
						try 
						{
							XmlDocument doc = new XmlDocument();
							// A null resolver stops the document from fetching external DTDs or
							// entities while it loads.
							doc.XmlResolver = null;
							doc.LoadXml(frm.InputBox.Text);
							generator.DefaultXmlNamespace = frm.GetDefaultNamespace(doc.DocumentElement);
							frm.GetNamespaces(doc.DocumentElement, generator.XmlNamespaces);
						} 
						catch (Exception ex) 
						{
							frm.Log(ex);
						}

						// Render the serializer.
						code.AddRange(generator.Render());
					} 
					catch (Exception ex)
					{
						frm.Log(ex);
					}
				}

				// Load the source code.
				int index = frm.GetCodeIconIndex();
				frm.SetLanguage(index);
				frm.inputsavefilter = "Xml files|*.xml|All files|*.*";
				frm.LoadFiles(code);
				frm.treeView3.Xml = frm.InputBox.Text;
				frm.SetStatus("Completed.", index);
							
				frm.StopProgress();
			} 
			catch (Exception ex)
			{
				frm.StopProgress();
				frm.SetStatus(ex.Message, 0);
				MessageBox.Show(frm, ex.Message, "Xml Model", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				frm.Log(ex);
			}
		}

		/// <summary>
		/// Produce a pseudo model from the model source code..
		/// </summary>
		internal void mnuToolsPsuedoModel_Click(object sender, System.EventArgs e)
		{
			try 
			{
	
				// Show progress.
				frm.tabControl1.TabPages[0].ImageIndex = 3;
				frm.StartProgress();
				
				// Setup the Pseudo language settings.
				frm.inputsavefilter = "Pseudo.Net files|*.psc|All files|*.*";
				if (!frm.InputBox.Document.Language.Key.Equals("P#"))
					frm.InputBox.Document.Language = ActiproSoftware.SyntaxEditor.SyntaxLanguage.LoadFromXml(frm.ApplicationPath + "Languages\\Pseudo.Net.xml",0);

				// Build the model.
				ICodeBuilder builder = new PseudoCodeParser(frm.InputBox.Text);
				ProgressHandler rendererHandler = new ProgressHandler(renderhandlers.OnProgress);
				builder.Progress += rendererHandler;
				Package package = builder.Build();
				// Parser errors stop the run before rendering; FinishProgress, not StopProgress,
				// is used here, so the progress window can keep reporting the errors.
				if (((PseudoCodeParser)builder).ParserErrors.Count > 0) 
				{
					// Stop progress bar.
					builder.Progress -= rendererHandler;
					frm.FinishProgress();
					return;
				}
				
				// Post-serialize the model.
				if (frm.xmlserialize)
				{
					XmlSerializeTransformer transformer = new XmlSerializeTransformer();
					transformer.Progress += rendererHandler;
					package = transformer.Transform(package);
					transformer.Progress -= rendererHandler;
				}

				// Render the model as code source.
				SourcePacks code = frm.renderer.Render(package);

				// Transform to HTML source code.
				if (frm.htmlize && !(frm.renderer is DralaLin.Code.Xml.XmlCodeRenderer) && !(frm.renderer is DralaLin.Code.Xsd.XsdCodeRenderer)) 
				{
					// Transform each file's source to html
					HtmlCodeGenerator generator = new HtmlCodeGenerator();
					if (code.Count > 0) generator.LanguageDescription = code[0].LanguageDescription;
					generator.Progress += rendererHandler;
					foreach (SourcePack pack in code) 
					{
						// Modify the generator
						generator.LanguageDescription = pack.LanguageDescription;
						generator.Code = pack;

						// Modify the output file
						pack.LanguageDescription = LanguageDescription.XML;
						pack.LanguageDescription.FileExtension = "html";
						SourcePacks html = generator.Render();

						// Copy
						if (html != null && html.Count > 0) 
						{
							pack.Code = html[0].Code;
						}
					}
					generator.Progress -= rendererHandler;
				}

				// Load the source code.
				int index = frm.GetCodeIconIndex();
				frm.SetLanguage(index);
				frm.inputsavefilter = "Pseudo.Net files|*.psc|All files|*.*";
				frm.LoadFiles(code);

				// Stop progress.
				frm.SetStatus("Completed.", index);
				frm.StopProgress();
			}
			catch (Exception ex) 
			{
				frm.StopProgress();
				frm.SetStatus(ex.Message, 0);
				MessageBox.Show(frm, ex.Message, "Pseudo.Net", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				frm.Log(ex);
			}
		}

		/// <summary>
		/// Opens the renderer dialog.
		/// </summary>
		internal void mnuOptionsRenderer_Click(object sender, System.EventArgs e)
		{
			RendererForm form = new RendererForm(frm.renderer);
			form.HTMLize = frm.htmlize;
			form.XMLSerialize = frm.xmlserialize;
			DialogResult result = form.ShowDialog(frm);
			if (result == DialogResult.OK) 
			{
				// The progress handler is attached only when the dialog returns a different
				// renderer object; attaching it again to the same renderer would report each
				// progress event twice.
				bool changed = !object.ReferenceEquals(frm.renderer, form.Renderer);
				frm.renderer = form.Renderer;
				if (changed)
				{
					frm.renderer.Progress += new ProgressHandler(renderhandlers.OnProgress);
				}
				frm.htmlize = form.HTMLize;
				frm.xmlserialize = form.XMLSerialize;
				int index = frm.GetCodeIconIndex();
				frm.SetLanguage(index);
			}
		}

		internal void ctxSourceWrite_Click(object sender, System.EventArgs e)
		{
			// Get the current selected node.
			TreeNode node = frm.treeView1.SelectedNode;
			if (node == null) return;
		
			// Determine the file extension.
			string filter = "All files|*.*";
			string ext = "txt";
			if (frm.renderer is DralaLin.Code.Xml.XmlCodeRenderer) 
			{
				filter = "Xml files|*.xml|All files|*.*";
				ext = "xml";
			} 
			else if (frm.renderer is DralaLin.Code.Xsd.XsdCodeRenderer) 
			{
				filter = "Xsd files|*.xsd|All files|*.*";
				ext = "xsd";
			} 
			else if (frm.renderer is DralaLin.Code.CSharp.DialogCodeRenderer) 
			{
				filter = "C# files|*.cs|All files|*.*";
				ext = "cs";
			}
			else if (frm.htmlize)
			{
				filter = "Html files|*.html;*.htm|All files|*.*";
				ext = "html";
			} 
			else if (frm.renderer is DralaLin.Code.CSharp.CSharpCodeRenderer 
				|| frm.renderer is DralaLin.Code.CSharp.CSharp2CodeRenderer
				|| frm.renderer is DralaLin.Code.CSharp.DialogCodeRenderer) 
			{
				filter = "C# files|*.cs|All files|*.*";
				ext = "cs";
			} 
			else if (frm.renderer is DralaLin.Code.VBNet.VBCodeRenderer 
				|| frm.renderer is DralaLin.Code.VBNet.VB2CodeRenderer) 
			{
				filter = "VB.Net files|*.vb|All files|*.*";
				ext = "vb";
			} 
			else if (frm.renderer is DralaLin.Code.Pseudo.Net.PseudoCodeRenderer) 
			{
				filter = "Pseudo.Net files|*.psc|All files|*.*";
				ext = "psc";
			}
			else if (frm.renderer is DralaLin.Code.Sql.SqlCodeRenderer) 
			{
				filter = "SQL files|*.sql|All files|*.*";
				ext = "sql";
			}

			// Get the source pack object.
			if (node.Tag != null && node.Tag is SourcePack) 
			{
				SourcePack pack = node.Tag as SourcePack;
				frm.saveFileDialog1.Filter = filter;
				frm.saveFileDialog1.FileName = pack.Name + "." + ext;
				if (frm.saveFileDialog1.ShowDialog(frm) == DialogResult.OK) 
				{
					try 
					{
						frm.WriteFile(node.Tag as SourcePack, frm.saveFileDialog1.FileName);
					} 
					catch (Exception ex) 
					{
						MessageBox.Show(frm, ex.Message, "File error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						frm.Log(ex);
					}
				}
			} 
			else 
			{
				// Write out the whole tree.
				if (frm.folderBrowserDialog1.ShowDialog(frm) == DialogResult.OK) 
				{
					// Write all files.
					bool overwriteall = false;
					foreach (TreeNode n in node.Nodes) 
					{
						// Get the source object.
						SourcePack pack = n.Tag as SourcePack;

						// Check file.
						if (pack != null && File.Exists(frm.folderBrowserDialog1.SelectedPath + "\\" + pack.Name + "." + ext) && !overwriteall) 
						{
							switch (MessageBox.Show(frm, pack.Name + "." + ext + " already exists.  Overwrite?", "File", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question)) 
							{
								// No skips only this file; Cancel stops the whole write, leaving
								// any files already written in place.
								case DialogResult.No: continue;
								case DialogResult.Cancel: return;
							}
						}

						// Write file.
						if (pack != null) 
						{
							try 
							{
								frm.WriteFile(pack, frm.folderBrowserDialog1.SelectedPath + "\\" + pack.Name + "." + ext);
							} 
							catch (Exception ex) 
							{
								MessageBox.Show(frm, ex.Message, "File error", MessageBoxButtons.OK, MessageBoxIcon.Error);
								frm.Log(ex);
							}
						}
					}
				}
			}
		}

		internal void ctxSourceWrite_Popup(object sender, System.EventArgs e)
		{
			frm.ctxSourceWrite.Enabled = frm.treeView1.SelectedNode != null;
		}

		internal void mnuFileWriteFiles_Click(object sender, System.EventArgs e)
		{
			if (frm.treeView1.Nodes != null && frm.treeView1.Nodes.Count > 0) 
			{
				// Select the first node.
				frm.treeView1.SelectedNode = frm.treeView1.Nodes[0];
				ctxSourceWrite_Click(sender, e);
			}
		}

		internal void mnuFile_Popup(object sender, System.EventArgs e)
		{
			// Set the enabled state of the write files menu.
			if (frm.treeView1.Nodes != null && frm.treeView1.Nodes.Count > 0) 
			{
				frm.mnuFileWriteFiles.Enabled = true;
			} 
			else 
			{
				frm.mnuFileWriteFiles.Enabled = false;
			}

			// Set the state of the print menus.
			if ((frm.tabControl1.SelectedIndex == 0 && !frm.InputBox.Text.Equals(string.Empty))
				|| (frm.tabControl1.SelectedIndex == 1 && !frm.OutputBox.Text.Equals(string.Empty))) 
			{
				frm.mnuFilePrint.Enabled = true;
				frm.mnuFilePageSettings.Enabled = true;
				frm.mnuFilePrintPreview.Enabled = true;
			} 
			else 
			{
				frm.mnuFilePrint.Enabled = false;
				frm.mnuFilePageSettings.Enabled = false;
				frm.mnuFilePrintPreview.Enabled = false;
			}
		}

		/// <summary>
		/// Show the page settings dialog.
		/// </summary>
		internal void mnuFilePageSettings_Click(object sender, System.EventArgs e)
		{
			frm.pageSetupDialog1.ShowDialog(frm);
		}

		/// <summary>
		/// Show the print preview dialog.
		/// </summary>
		internal void mnuFilePrintPreview_Click(object sender, System.EventArgs e)
		{
			frm.printPreviewDialog1.ShowDialog(frm);
		}

		/// <summary>
		/// Print the currently visible textbox.
		/// </summary>
		internal void mnuFilePrint_Click(object sender, System.EventArgs e)
		{
			if (frm.printDialog1.ShowDialog(frm) == DialogResult.OK) 
			{
				frm.printDocument1.Print();
			}
		}

		internal void mnuViewAutofill_Click(object sender, System.EventArgs e)
		{
			if (!frm.mnuViewTree.Checked)
				mnuViewTree_Click(sender, e);

			frm.groupBox1.SelectedIndex = 0;
		}

		internal void mnuTools_Popup(object sender, System.EventArgs e)
		{
			// Tools that read the current editor are disabled while it is empty.
			bool nofiles = frm.CurrentEditor.Text.Equals(string.Empty);
			frm.mnuToolsXmlModel.Enabled = !nofiles;
			frm.mnuToolsPsuedoModel.Enabled = !nofiles;
			frm.mnuToolsXMLizeText.Enabled = !nofiles;
			frm.mnuToolsFormatXML.Enabled = !nofiles;
			frm.mnuToolsUnFormatXML.Enabled = !nofiles;
			frm.mnuToolsHTMLize.Enabled = !nofiles;
			frm.mnuToolsValidateSchema.Enabled = !nofiles;
			frm.mnuToolsApplyTemplate.Enabled = !nofiles;
			frm.mnuToolsDeserializeModel.Enabled = !nofiles;

		}

		internal void mnuToolsStringBuilder_Click(object sender, System.EventArgs e)
		{
			try 
			{
				StringBuilderGenerator generator = new StringBuilderGenerator("", "", "", frm.InputBox.Text);

				frm.tabControl1.TabPages[0].ImageIndex = 8;
				frm.tabControl1.TabPages[1].Text = "Snippet *";
				frm.file2 = null;
                frm.SetLanguage(1);
				frm.inputsavefilter = "All files|*.*";
				frm.SetResult(generator.GetSource());
				frm.SetStatus("Completed.", 1);
			} 
			catch (Exception ex) 
			{
				frm.SetStatus(ex.Message, 0);
				frm.Log(ex);
			}
		}

		/// <summary>
		/// Convert the text into xml.
		/// </summary>
		internal void mnuToolsXMLizeText_Click(object sender, System.EventArgs e)
		{
			try {
				// Transform the text into xml.
				TextXmlizer xmlizer = new TextXmlizer(frm.InputBox.Text);
				string xml = xmlizer.Xml;
				
				// Replace the text.
				bool first = frm.tabControl1.SelectedIndex == 0;
				frm.tabControl1.SelectedTab.ImageIndex = 4;
				
				if (first) 
				{
					frm.file1 = null;
					frm.inputsavefilter = "Xml files|*.xml|All files|*.*";
                    frm.SetInputLanguage(4);
                } 
				else 
				{
					frm.file2 = null;
					frm.outputsavefilter = "Xml files|*.xml|All files|*.*";
                    frm.SetLanguage(4);
				}
				
				frm.CurrentEditor.Text = xml;
				frm.treeView3.Xml = frm.CurrentEditor.Text;

				frm.SetStatus("Completed.", 4);
			} 
			catch (Exception ex) 
			{
				frm.SetStatus(ex.Message, 0);
				frm.Log(ex);
			}
		}

		/// <summary>
		/// Format xml.
		/// </summary>
		internal void mnuToolsFormatXML_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// Format the code.
				string formatted = new XmlTokenFormater().FormatCode(frm.CurrentEditor.Text);
				bool first = frm.tabControl1.SelectedIndex == 0;
				frm.tabControl1.SelectedTab.ImageIndex = 4;
				if (first) 
				{
					frm.SetInputLanguage(4);
					frm.inputsavefilter = "Xml files|*.xml|All files|*.*";
					frm.InputBox.Text = formatted;
				} 
				else 
				{
					frm.SetLanguage(4);
					frm.outputsavefilter = "Xml files|*.xml|All files|*.*";
					frm.OutputBox.Text = formatted;
				}

				// Validate the xml.
				frm.treeView3.Xml = frm.CurrentEditor.Text;
				
				frm.SetStatus("Completed.", 4);
			} 
			catch (Exception ex) 
			{
				frm.SetStatus(ex.Message, 0);
				frm.Log(ex);
			}
		}

		/// <summary>
		/// Unformat xml.
		/// </summary>
		internal void mnuToolsUnFormatXML_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Unform the code.
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(frm.CurrentEditor.Text);
				// PreserveWhitespace is set after LoadXml, so whitespace text nodes read during
				// the load are kept in OuterXml.
				doc.PreserveWhitespace = false;
				string unformatted = doc.OuterXml;

				// Set the text.
				bool first = frm.tabControl1.SelectedIndex == 0;
				frm.tabControl1.SelectedTab.ImageIndex = 4;
				if (first) 
				{
					frm.SetInputLanguage(4);
					frm.inputsavefilter = "Xml files|*.xml|All files|*.*";
					frm.InputBox.Text = unformatted;
				} 
				else 
				{
					frm.SetLanguage(4);
					frm.outputsavefilter = "Xml files|*.xml|All files|*.*";
					frm.OutputBox.Text = unformatted;
				}

				// Validate the code.
				frm.treeView3.Xml = frm.CurrentEditor.Text;

				frm.SetStatus("Completed.", 4);
			} 
			catch (Exception ex) 
			{
				frm.SetStatus(ex.Message, 0);
				frm.Log(ex);
			}
		}

		internal void mnuToolsScriptStoredProc_Click(object sender, System.EventArgs e)
		{
			try 
			{
				DbForm form = new DbForm(frm.dbstring);
				DialogResult result = form.ShowDialog(frm);
				if (result != DialogResult.OK) return;
				frm.dbstring = form.DbString;
				frm.tabControl1.TabPages[1].ImageIndex = 9;

				frm.StartProgress();
				DralaLin.Code.Sql.SqlStoredProcGenerator sql = new DralaLin.Code.Sql.SqlStoredProcGenerator(frm.dbstring);
				ProgressHandler rendererHandler = new ProgressHandler(renderhandlers.OnProgress);
				// The generator's handler wraps rendererHandler.Invoke, so it points at the same
				// OnProgress method.
				sql.Progress += new ProgressHandler(rendererHandler.Invoke);
				SourcePacks code = sql.Render();
				// One script goes straight into the output box; several scripts are loaded as
				// separate files; zero leaves the output untouched.
				if (code.Count == 1) 
				{
					frm.tabControl1.SelectedIndex = 1;
					frm.OutputBox.Text = code[0].Code;
				} 
				else if (code.Count > 1) 
				{
					frm.LoadFiles(code);
				}
				frm.SetLanguage(9);
				frm.StopProgress();
				frm.SetStatus("Competed.", 9);
			} 
			catch (Exception ex) 
			{
				frm.StopProgress();
				MessageBox.Show(frm, ex.Message, "SQL Scriptor", MessageBoxButtons.OK, MessageBoxIcon.Error);
				frm.SetStatus(ex.Message, 0);
				frm.Log(ex);
			}
		}

		/// <summary>
		/// Wrap the input with sample HTML.  That's it.
		/// </summary>
		internal void mnuToolsHTMLizeXML_Click(object sender, System.EventArgs e)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<html>\r\n");
			sb.Append("\t<head>\r\n");
			sb.Append("\t\t<title></title>\r\n");
			sb.Append("\t\t<style>\r\n");
			sb.Append("\t\t\t.code {\r\n");
			sb.Append("\t\t\t\tfont-family: Courier New;\r\n");
			sb.Append("\t\t\t\tfont-size: 8pt;\r\n");
			sb.Append("\t\t\t\tbackground-color: #EEEEEE;\r\n");
			sb.Append("\t\t\t\tborder: solid 1px #CCCCCC;\r\n");
			sb.Append("\t\t\t}\r\n");
			sb.Append("\t\t\tpre {\r\n");
			sb.Append("\t\t\t\tfont-family: Courier New;\r\n");
			sb.Append("\t\t\t}\r\n");
			sb.Append("\t\t\tspan.Special {\r\n");
			sb.Append("\t\t\t\tcolor: maroon;\r\n");
			sb.Append("\t\t\t}\r\n");
			sb.Append("\t\t\tspan.Operator {\r\n");
			sb.Append("\t\t\t\tcolor: navy;\r\n");
			sb.Append("\t\t\t\tfont-weight: bold;\r\n");
			sb.Append("\t\t\t}\r\n");
			sb.Append("\t\t</style>\r\n");
			sb.Append("\t</head>\r\n");
			sb.Append("\t<body>\r\n");
			sb.Append("\t\t<table class=\"code\"><!-- width=\"100%\" -->\r\n");
			sb.Append("\t\t\t<tr><td>\r\n");
			sb.Append("<pre><code>");
			string s = frm.InputBox.Text;
			s = s.Replace("&", "&amp;");
			// Order matters: "</" is rewritten before "<" so a closing tag keeps its slash inside
			// one operator span; done the other way round, the "<" rule would already have
			// consumed it.
			s = s.Replace("</", "LESSTHANTAGspan class=OperatorGREATERTHANTAG&lt;/LESSTHANTAG/spanGREATERTHANTAGLESSTHANTAGspan class=SpecialGREATERTHANTAG");
			s = s.Replace("<", "LESSTHANTAGspan class=OperatorGREATERTHANTAG&lt;LESSTHANTAG/spanGREATERTHANTAGLESSTHANTAGspan class=SpecialGREATERTHANTAG");
			// "/>" is handled before ">" for the same reason as "</", so a self-closing end
			// becomes one "/&gt;" operator instead of a stray slash followed by "&gt;".
			s = s.Replace("/>", "LESSTHANTAG/spanGREATERTHANTAGLESSTHANTAGspan class=OperatorGREATERTHANTAG/&gt;LESSTHANTAG/spanGREATERTHANTAG");
			s = s.Replace(">", "LESSTHANTAG/spanGREATERTHANTAGLESSTHANTAGspan class=OperatorGREATERTHANTAG&gt;LESSTHANTAG/spanGREATERTHANTAG");
			// The placeholders turn back into real brackets only after every escape pass has run;
			// any input that already contains the placeholder words is turned into brackets too.
			s = s.Replace("LESSTHANTAG", "<");
			s = s.Replace("GREATERTHANTAG", ">");
			sb.Append(s);
			sb.Append("</code></pre>\r\n");
			sb.Append("\t\t\t</td></tr>\r\n");
			sb.Append("\t\t</table>\r\n");
			sb.Append("\t</body>\r\n");
			sb.Append("</html>");

			string html = sb.ToString();
			frm.outputsavefilter = "Html files|*.html;*.htm|All files|*.*";
			if (!frm.OutputBox.Document.Language.Key.Equals("XML"))
				frm.OutputBox.Document.Language = ActiproSoftware.SyntaxEditor.SyntaxLanguage.LoadFromXml(frm.ApplicationPath + "Languages\\ActiproSoftware.Html.xml",0);
			frm.tabControl1.TabPages[1].ImageIndex = 5;
			frm.SetResult(html);
			try 
			{
				// The tree view is refreshed from the input box even though the HTML went to the
				// output; invalid XML there is ignored so the HTML result still stands.
				frm.treeView3.Xml = frm.InputBox.Text; // Assumes input box.
			} 
			catch {} // Fail silently.
			frm.SetStatus("Completed.", 5);
		}

		/// <summary>
		/// Wrap the c# input with sample html.  That's it.
		/// </summary>
		internal void mnuToolsHTMLizeCs_Click(object sender, System.EventArgs e)
		{
			frm.HTMLize(LanguageDescription.CSharp);
		}

		/// <summary>
		/// Wrap the psc input with sample html.  That's it.
		/// </summary>
		internal void mnuToolsHTMLizePseudo_Click(object sender, System.EventArgs e)
		{
			frm.HTMLize(LanguageDescription.PseudoCode);
		}

		/// <summary>
		/// Wrap the vb input with sample html.  That's it.
		/// </summary>
		internal void mnuToolsHTMLizeVb_Click(object sender, System.EventArgs e)
		{
			frm.HTMLize(LanguageDescription.VBNet);
		}

		/// <summary>
		/// Wrap the java input with sample html.  That's it.
		/// </summary>
		internal void mnuToolsHTMLizeJava_Click(object sender, System.EventArgs e)
		{
			frm.HTMLize(LanguageDescription.Java);
		}

		/// <summary>
		/// Wrap the sql input with sample html.  That's it.
		/// </summary>
		internal void mnuToolsHTMLizeSql_Click(object sender, System.EventArgs e)
		{
			frm.HTMLize(LanguageDescription.SQL);
		}

		/// <summary>
		/// Display the font dialog.
		/// </summary>
		internal void mnuOptionsFont_Click(object sender, System.EventArgs e)
		{
			// A new dialog is created each time so it opens on the current input font and not on
			// the last choice.
			frm.fontDialog1 = new System.Windows.Forms.FontDialog();
			frm.fontDialog1.Font = frm.InputBox.Font;
			if (frm.fontDialog1.ShowDialog(frm) == System.Windows.Forms.DialogResult.OK) 
			{
				frm.InputBox.Font = frm.fontDialog1.Font;
				frm.OutputBox.Font = frm.fontDialog1.Font;
			}
		}

		/// <summary>
		/// Show the Pseudo.Net help file.
		/// </summary>
		internal void mnuHelpPseudo_Click(object sender, System.EventArgs e)
		{
			string f = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\Pseudo.Net.chm";
			try 
			{
				System.Diagnostics.Process.Start(f);
			} 
			catch 
			{
				MessageBox.Show(frm, "Help file not found.", "Pseudo.Net Help");
			}
		}

		/// <summary>
		/// Show the Skeleton Crew help file.
		/// </summary>
		internal void mnuHelpSkeletonCrew_Click(object sender, System.EventArgs e)
		{
			string f = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\SkeletonCrew.chm";
			try 
			{
				System.Diagnostics.Process.Start(f);
			} 
			catch 
			{
				MessageBox.Show(frm, "Help file not found.", "Skeleton Crew Help");
			}
		}

		/// <summary>
		/// Indent the selected lines.
		/// </summary>
		internal void mnuEditIncreaseIndent_Click(object sender, System.EventArgs e)
		{
			frm.CurrentEditor.SelectedView.Indent();
		}

		/// <summary>
		/// Dedent the selected lines.
		/// </summary>
		internal void mnuEditDecreaseIndent_Click(object sender, System.EventArgs e)
		{
			frm.CurrentEditor.SelectedView.Outdent();
		}

		/// <summary>
		/// Handle the pop up of the edit menu and adjust the enabled status of options.
		/// </summary>
		internal void mnuEdit_Popup(object sender, System.EventArgs e)
		{
			// Basic selection enabled items.
			bool noselect = frm.CurrentEditor.SelectedView.Selection.Length <= 0;
			frm.mnuEditIncreaseIndent.Enabled = !noselect;
			frm.mnuEditDecreaseIndent.Enabled = !noselect;
			frm.mnuEditToUppercase.Enabled = !noselect;
			frm.mnuEditToLowercase.Enabled = !noselect;

			// Find related menu items.
			bool allempty = frm.CurrentEditor.Text.Equals(string.Empty);
			frm.mnuEditFindNext.Enabled = !allempty;
			frm.mnuEditFind.Enabled = !allempty;
			frm.mnuEditReplace.Enabled = !allempty;
			
			// Bookmarks.
			bool hasbookmarks = frm.CurrentEditor.Document.Indicators.Count > 0;
			// Previous and next are enabled whenever any indicator exists; the document's
			// indicator count covers every kind, not only bookmarks.
			bool hasprev = hasbookmarks;
			bool hasnext = hasbookmarks;
			frm.mnuEditToggleBookmark.Enabled = !allempty;
			frm.mnuEditNextBookmark.Enabled = hasnext;
			frm.mnuEditPrevBookmark.Enabled = hasprev;
			frm.mnuEditClearBookmarks.Enabled = hasbookmarks;
			
			// Outlining.
			bool sfolding = frm.CurrentEditor.Document.Outlining.RootNode.Count > 0;
			frm.mnuEditToggleFolding.Enabled = sfolding;
			frm.mnuEditToggleAllFolding.Enabled = sfolding;
		}

		/// <summary>
		/// Toggle a bookmark on/off.
		/// </summary>
		internal void mnuEditToggleBookmark_Click(object sender, System.EventArgs e)
		{
			if (frm.CurrentEditor.SelectedView.CurrentDocumentLine.Indicators.Contains(ActiproSoftware.SyntaxEditor.BookmarkIndicator.DefaultName)) 
			{
				frm.CurrentEditor.SelectedView.CurrentDocumentLine.Indicators.Clear(ActiproSoftware.SyntaxEditor.BookmarkIndicator.DefaultName);
			} 
			else 
			{
				frm.CurrentEditor.Document.Indicators.Add(new ActiproSoftware.SyntaxEditor.BookmarkIndicator(), frm.CurrentEditor.SelectedView.Selection.FirstPosition.Line);
			}
		}

		/// <summary>
		/// Goto the prevoius bookmark.
		/// </summary>
		internal void mnuEditPrevBookmark_Click(object sender, System.EventArgs e)
		{
			frm.CurrentEditor.SelectedView.GotoPreviousLineIndicator(ActiproSoftware.SyntaxEditor.BookmarkIndicator.DefaultName);
		}

		/// <summary>
		/// Goto the next bookmark.
		/// </summary>
		internal void mnuEditNextBookmark_Click(object sender, System.EventArgs e)
		{
			frm.CurrentEditor.SelectedView.GotoNextLineIndicator(ActiproSoftware.SyntaxEditor.BookmarkIndicator.DefaultName);
		}

		/// <summary>
		/// Clear the bookmarks.
		/// </summary>
		internal void mnuEditClearBookmarks_Click(object sender, System.EventArgs e)
		{
			frm.CurrentEditor.Document.Indicators.Clear(ActiproSoftware.SyntaxEditor.BookmarkIndicator.DefaultName);
		}

		/// <summary>
		/// Show the find box.
		/// </summary>
		internal void mnuEditFind_Click(object sender, System.EventArgs e)
		{
			// One find window is created and reused; it searches the editor on the visible tab.
			if (findreplace == null) 
			{
				findreplace = new FindReplaceForm(frm, frm.CurrentEditor, findReplaceOptions);
			}
			findreplace.Show();
		}

		/// <summary>
		/// Find the next thing.
		/// </summary>
		internal void mnuEditFindNext_Click(object sender, System.EventArgs e)
		{
			// The first Find Next opens the window instead of searching, since no search text
			// exists yet.
			if (findreplace == null) 
			{
				// Show the find box.
				mnuEditFind_Click(sender, e);
			} 
			else 
			{
				// Find the last search string.
				findreplace.FindNext();
			}
		}

		/// <summary>
		/// Show the find and replace box.
		/// </summary>
		internal void mnuEditReplace_Click(object sender, System.EventArgs e)
		{
			// Perform the find and replace.
			mnuEditFind_Click(sender, e);
		}

		/// <summary>
		/// Apply a template to the input xml model.
		/// </summary>
		internal void mnuToolsApplyTemplate_Click(object sender, System.EventArgs e)
		{
			string template = string.Empty;

			// Get the xslt template.
			OpenFileDialog opf = new OpenFileDialog();
			opf.Filter = "XSL Template files|*.xslt|XSL files|*.xsl|All files|*.*";
			if (opf.ShowDialog(frm) != DialogResult.OK) return;
			template = opf.FileName;
			// template holds the file path until the read and then the XSLT text itself.
			try {
				// Read in the template.
				using (StreamReader sr = new StreamReader(template)) 
				{
					template = sr.ReadToEnd();
					// Close is redundant inside using but harmless; the using disposes the reader
					// either way.
					sr.Close();
				}
				
				// Transform the source code.
				XmlDocument xpathdoc = new XmlDocument();
				xpathdoc.XmlResolver = null;
				xpathdoc.LoadXml(frm.InputBox.Text);
				XPathNavigator navigator = xpathdoc.CreateNavigator();
				XslTransform transform = new XslTransform();
				XmlResolver resolver = new XmlUrlResolver();
				StringWriter writer = new StringWriter();
				XsltArgumentList args = new XsltArgumentList();
				XmlNameTable nt = new NameTable();
				XmlReader xsltdoc = new XmlTextReader(new StringReader(template),nt);

				// The stylesheet is loaded with a URL resolver and empty Evidence, so includes and
				// imports inside it are resolved through that resolver.
				transform.Load(xsltdoc, resolver, new Evidence());
				transform.Transform(navigator, args, writer, resolver);

				// Reflect the result.
				frm.tabControl1.TabPages[0].ImageIndex = 4;
				frm.outputsavefilter = "HTML files|*.html|All files|*.*";
				frm.OutputBox.Document.Language = ActiproSoftware.SyntaxEditor.SyntaxLanguage.LoadFromXml(frm.ApplicationPath + "Languages\\ActiproSoftware.Html.xml",0);
				frm.tabControl1.TabPages[1].ImageIndex = 5;
				frm.inputsavefilter = "Xml files|*.xml|All files|*.*";
				frm.SetResult(writer.ToString());
				try 
				{
					frm.treeView3.Xml = frm.InputBox.Text; // Assumes input box.
				} 
				catch {} // Fail silently.
				frm.SetStatus("Completed.", 5);
			} 
			catch (Exception ex) 
			{
				frm.Log(ex);
				MessageBox.Show(frm, "Error processing XSLT: " + ex.Message, "XSLT Processer", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Validate the input document against a given schema.
		/// </summary>
		internal void mnuToolsValidateSchema_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog opf = new OpenFileDialog();
			opf.Filter = "XML Schema files|*.xsd";
			// The last schema chosen is offered again as the default file name.
			if (frm.xsdfile != null) opf.FileName = frm.xsdfile;

			// Show the file dialog.
			if (opf.ShowDialog(frm) == DialogResult.OK) 
			{
				// Get the schema.
				frm.xsdfile = opf.FileName;
				// Validates whichever box is on screen, not only the input.
				string xml = frm.tabControl1.SelectedIndex == 0 ? frm.InputBox.Text : frm.OutputBox.Text;
				string xsdtext = string.Empty;
				using (StreamReader sr = new StreamReader(opf.FileName)) 
				{
					xsdtext = sr.ReadToEnd();
					sr.Close();
				}
				
				// Validate the xml against the schema.
				DralaLin.Xml.IXmlDocumentValidator validator = new DralaLin.Xml.XmlValidationUtility();
				bool valid = false;
				try
				{
					valid = validator.Validate(xml, xsdtext);
				}
				catch (Exception ex)
				{
					// A thrown exception counts as a validation error, so it appears in the same
					// list.
					validator.Errors.Add(ex.Message);
				}

				// Warnings and errors are shown as progress entries, one per message, numbered
				// from 0 against the list count.
				if (!valid)
				{
					// Report the warnings and errors.
					frm.StartProgress();
					if (validator.Warnings != null)
					{
						int warningindex = 0;
						foreach (string warning in validator.Warnings)
						{
							frm.pf.Progress("Validation Warnings", new ProgressArgs(validator.Warnings.Count, warningindex++, warning));
						}
					}
					if (validator.Errors != null)
					{
						int errorindex = 0;
						foreach (string error in validator.Errors)
						{
							frm.pf.Progress("Validation Errors", new ProgressArgs(validator.Errors.Count, errorindex++, error));
						}
					}
				}
				else
				{
					MessageBox.Show(frm, "XML is valid against frm Schema.", "XML Validation", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Build data access code from a database connection.
		/// </summary>
		internal void mnuToolsDatabaseModel_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// Get default database string.
				DbForm form = new DbForm(frm.dbstring);
				DialogResult result = form.ShowDialog(frm);
				if (result != DialogResult.OK) return;
				frm.dbstring = form.DbString;

				// Show progress.
				frm.tabControl1.TabPages[0].ImageIndex = 3;
				frm.StartProgress();

				// Build database code.
				ICodeBuilder builder = new DatabaseCodeBuilder(frm.dbstring);
				ProgressHandler rendererHandler = new ProgressHandler(renderhandlers.OnProgress);
				builder.Progress += rendererHandler;
				Package package = builder.Build();

				// Stop progress.
				if (package == null) 
				{
					builder.Progress -= rendererHandler;
					frm.FinishProgress();
					return;
				}
				
				// Post-serialize the model.
				if (frm.xmlserialize)
				{
					XmlSerializeTransformer transformer = new XmlSerializeTransformer();
					transformer.Progress += rendererHandler;
					package = transformer.Transform(package);
					transformer.Progress -= rendererHandler;
				}

				// Render the data code.
				SourcePacks code = frm.renderer.Render(package);

				// Transform to HTML source code.
				if (frm.htmlize && !(frm.renderer is DralaLin.Code.Xml.XmlCodeRenderer) && !(frm.renderer is DralaLin.Code.Xsd.XsdCodeRenderer)) 
				{
					// Transform each file's source to html
					HtmlCodeGenerator generator = new HtmlCodeGenerator();
					if (code.Count > 0) generator.LanguageDescription = code[0].LanguageDescription;
					generator.Progress += rendererHandler;
					foreach (SourcePack pack in code) 
					{
						// Modify the generator
						generator.LanguageDescription = pack.LanguageDescription;
						generator.Code = pack;

						// Modify the output file
						pack.LanguageDescription = LanguageDescription.XML;
						pack.LanguageDescription.FileExtension = "html";
						SourcePacks html = generator.Render();

						// Copy
						if (html != null && html.Count > 0) 
						{
							pack.Code = html[0].Code;
						}
					}
					generator.Progress -= rendererHandler;
				}

				// Load the source code.
				int index = frm.GetCodeIconIndex();
				frm.SetLanguage(index);
				frm.LoadFiles(code);
				frm.SetStatus("Completed.", index);
				frm.StopProgress();
			}
			catch (Exception ex) 
			{
				frm.StopProgress();
				frm.SetStatus(ex.Message, 0);
				MessageBox.Show(frm, ex.Message, "Database Modeler", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				frm.Log(ex);
			}
		}
		
		/// <summary>
		/// Handler for the register menu.
		/// </summary>
		internal void mnuHelpRegister_Click(object sender, System.EventArgs e)
		{
			// Show the register form.
			frm.ShowRegister();
		}

		/// <summary>
		/// Show the license for viewing.
		/// </summary>
		internal void mnuHelpViewLicense_Click(object sender, System.EventArgs e)
		{
			frm.ShowLicense();
		}

		/// <summary>
		/// Deserialize code from an Xml model to source code.
		/// </summary>
		internal void mnuToolsDeserializeModel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Show progress.
				frm.tabControl1.TabPages[0].ImageIndex = 4;
				frm.StartProgress();
								
				// Setup the Xml language settings.
				frm.inputsavefilter = "Xml files|*.xml|All files|*.*";
				frm.CurrentEditor.Document.Language = ActiproSoftware.SyntaxEditor.SyntaxLanguage.LoadFromXml(frm.ApplicationPath + "Languages\\ActiproSoftware.Xml.xml",0);

				// Validate the xml model against the schema.
				ProgressHandler rendererHandler = new ProgressHandler(renderhandlers.OnProgress);
				// frm.pf must already exist here; it is used directly with no null check.
				frm.pf.Progress("XML Validation", new ProgressArgs(1, 0, "XML validation started..."));
				string appdir = frm.ApplicationPath;
				if (!appdir.EndsWith("\\")) appdir += "\\";
				// The input is checked against CodeModel.xsd beside the executable before
				// deserializing; a missing file throws and lands in the outer catch.
				string xsdfile = appdir + "CodeModel.xsd";
				string xml = frm.InputBox.Text;
				string xsdtext = string.Empty;
				using (StreamReader sr = new StreamReader(xsdfile)) 
				{
					xsdtext = sr.ReadToEnd();
					sr.Close();
				}
				DralaLin.Xml.IXmlDocumentValidator validator = new DralaLin.Xml.XmlValidationUtility();
				bool valid = false;
				try
				{
					valid = validator.Validate(xml, xsdtext);
				}
				catch (Exception ex)
				{
					validator.Errors.Add(ex.Message);
				}
				if (!valid) 
				{
					// Error(s)
					if (validator.Warnings != null)
					{
						int warningindex = 0;
						foreach (string warning in validator.Warnings)
						{
							frm.pf.Progress("XML Validation", new ProgressArgs(validator.Warnings.Count, warningindex++, warning));
						}
					}
					if (validator.Errors != null)
					{
						int errorindex = 0;
						foreach (string error in validator.Errors)
						{
							frm.pf.Progress("XML Validation Errors", new ProgressArgs(validator.Errors.Count, errorindex++, error));
						}
					}
					// A final empty progress event is sent to the renderer handler after the
					// messages and before the progress is finished.
					rendererHandler(validator, new ProgressArgs(0, 0, ""));
					frm.FinishProgress();
					return;
				} 
				frm.pf.Progress("XML Validation", new ProgressArgs(1, 0, "XML successfully validated."));
				
				// Build the code model object.
				ICodeBuilder builder = new XmlDeserializeCodeBuilder(frm.InputBox.Text);
				builder.Progress += rendererHandler;
				Package package = builder.Build();
				// A null package returns without calling StopProgress or FinishProgress, unlike
				// the validation failure above.
				if (package == null) 
				{
					builder.Progress -= rendererHandler;
					return;
				}

				// Post-serialize the model.
				if (frm.xmlserialize)
				{
					XmlSerializeTransformer transformer = new XmlSerializeTransformer();
					transformer.Progress += rendererHandler;
					package = transformer.Transform(package);
					transformer.Progress -= rendererHandler;
				}

				// Render the model as code source.
				SourcePacks code = frm.renderer.Render(package);

				// Transform to HTML source code.
				if (frm.htmlize && !(frm.renderer is DralaLin.Code.Xml.XmlCodeRenderer) && !(frm.renderer is DralaLin.Code.Xsd.XsdCodeRenderer)) 
				{
					// Transform each file's source to html
					HtmlCodeGenerator generator = new HtmlCodeGenerator();
					if (code.Count > 0) generator.LanguageDescription = code[0].LanguageDescription;
					generator.Progress += rendererHandler;
					foreach (SourcePack pack in code) 
					{
						// Modify the generator
						generator.LanguageDescription = pack.LanguageDescription;
						generator.Code = pack;

						// Modify the output file
						pack.LanguageDescription = LanguageDescription.XML;
						pack.LanguageDescription.FileExtension = "html";
						SourcePacks html = generator.Render();

						// Copy
						if (html != null && html.Count > 0) 
						{
							pack.Code = html[0].Code;
						}
					}
					generator.Progress -= rendererHandler;
				}

				// Load the source code.
				int index = frm.GetCodeIconIndex();
				frm.SetLanguage(index);
				frm.inputsavefilter = "XML files|*.xml|All files|*.*";
				frm.LoadFiles(code);


				// Stop progress bar.
				frm.SetStatus("Completed.", index);
				frm.StopProgress();
			} 
			catch (Exception ex) 
			{
				frm.StopProgress();
				frm.SetStatus(ex.Message, 0);
				MessageBox.Show(frm, ex.Message, "Code Deserialization", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				frm.Log(ex);
			}
		}
	}
}
