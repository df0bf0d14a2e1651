/*
 * Hosts the main window of a code-generation editor: an input and an output syntax editor on two
 * tabs, a left-hand tab control with an AutoFill tree, a tree of generated source files and an XML
 * tree, plus menus, a status bar and a progress window. The constructor creates six handler
 * objects, each given this form, then builds the controls, configures the default C# renderer,
 * attaches menu icons, validates the licence and loads the editor languages, in that order. Almost
 * every menu, tree and editor event lands on a thin method here that forwards to one of those
 * handler objects, which work through the form's internal fields and helpers. Shared state
 * includes the current renderer, the file path and saved flag of each editor, their dialog
 * filters, the capture list, and the lazily created progress form and logger. Results come back
 * through SetResult, SetStatus, SetLanguage and LoadFiles, which select the output tab, record
 * captures, change editor languages and fill the Source tree.
 */
namespace PseudoPad
{
	using System;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Collections;
	using System.Windows.Forms;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.Xsl;
	using System.Xml.XPath;
	using System.IO;
	using System.Data.SqlClient;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.Reflection;
    using ActiproSoftware.SyntaxEditor;
    using DralaLin;
using DralaLin.Code.Generation;
using DralaLin.Code.Xml;
using DralaLin.Code.VBNet;
using DralaLin.Code.Sql;
using DralaLin.Code.CSharp;
using DralaLin.Code.Java;
using DralaLin.Code.Xslt;
using DralaLin.Code.Xsd;
using DralaLin.Code.Html;
using DralaLin.Code;
using DralaLin.Data;
using DralaLin.Logging;
using DralaLin.Licensing;
using DralaLin.Text.Forms;
using DralaLin.Text;
using DralaLin.Windows.Controls.Menus;

	[GuidAttribute("8EAE1BB2-614A-4216-95C9-78D88751EE26")]
	[LicenseProvider(typeof(BSRegLicenseProvider))]
	public class Form1 : System.Windows.Forms.Form
	{
		private MainMenu mainMenu1;
		/// <summary>
		/// Page 0 holds InputBox and page 1 holds OutputBox. CurrentEditor, SetResult, SetLanguage,
		/// SetInputLanguage and HTMLize all index these pages directly, so the page order must not
		/// change.
		/// </summary>
		internal System.Windows.Forms.TabControl tabControl1;
		/// <summary>
		/// SetStatus writes only panel 0 (sp1), which sizes to its contents; sp2 springs to fill
		/// the rest of the bar.
		/// </summary>
		internal System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel sp1;
		private StatusBarPanel sp2;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		/// <summary>
		/// Supplies the tab, tree-node and status-bar icons. The integers returned by
		/// GetCodeIconIndex and used in LoadFiles, SetLanguage, SetInputLanguage and SetStatus are
		/// all indexes into this list.
		/// </summary>
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Panel panel1;
		/// <summary>
		/// The Source tree that LoadFiles fills: one "Output" root with a child per generated
		/// SourcePack. Label editing is on, and its mouse, key, select and label-edit events are
		/// forwarded to sourcehandlers.
		/// </summary>
		internal System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.MenuItem mnuView;
		internal System.Windows.Forms.MenuItem mnuViewTree;
		/// <summary>
		/// The two editors share the contextBox menu and the margin-click handler, so those
		/// commands resolve their target through CurrentEditor rather than through the sender.
		/// </summary>
		internal SyntaxEditor InputBox;
		internal SyntaxEditor OutputBox;
		private MenuItem mnuFile;
		private MenuItem mnuFileOpen;
		private MenuItem mnuFileSave;
		private MenuItem mnuFileSaveAs;
		private MenuItem mnuFileNew;
		private MenuItem mnuFileSeperator3;
		private MenuItem mnuFileExit;
		private MenuItem mnuHelp;
		private MenuItem mnuHelpAbout;
		private MenuItem mnuOptions;
		/// <summary>
		/// SetResult reads the Checked state of these two items, not the captureinput and
		/// captureoutput fields, when it decides whether to record a capture.
		/// </summary>
		internal MenuItem mnuOptionsCaptureInput;
		internal MenuItem mnuOptionsCaptureOutput;
		internal MenuItem mnuOptionsWordWrap;
		private MenuItem mnuViewSwitch;
		private MenuItem mnuViewBackToInput;
		private MenuItem mnuViewShowCaptures;
		private MenuItem mnuViewSeperator1;
		private MenuItem mnuViewBackToTree;
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.OpenFileDialog openFileDialog1;
		internal SaveFileDialog saveFileDialog1;
		private MenuItem mnuTools;
		internal MenuItem mnuToolsXmlModel;
		internal MenuItem mnuToolsPsuedoModel;
		private System.Windows.Forms.MenuItem mnuViewMessages;
		private System.Windows.Forms.MenuItem mnuOptionsSeperator2;
		private System.Windows.Forms.MenuItem mnuOptionsRenderer;
		private System.Windows.Forms.ContextMenu contextMenu1;
		internal MenuItem ctxSourceWrite;
		internal FolderBrowserDialog folderBrowserDialog1;
		internal System.Windows.Forms.PrintDialog printDialog1;
		internal System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		internal System.Windows.Forms.MenuItem mnuFilePrint;
		private System.Windows.Forms.MenuItem mnuFileSeperator2;
		internal System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.MenuItem mnuFileSeperator1;
		internal System.Windows.Forms.MenuItem mnuFileWriteFiles;
		/// <summary>
		/// Despite its name this is a TabControl docked on the left with its tabs at the bottom:
		/// index 0 is AutoFill (treeView2), 1 is Source (treeView1) and 2 is XML (treeView3).
		/// LoadFiles selects index 1.
		/// </summary>
		internal System.Windows.Forms.TabControl groupBox1;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		/// <summary>
		/// ToggleTree hides and shows this splitter together with groupBox1, so the two stay
		/// visible or hidden as a pair.
		/// </summary>
		internal System.Windows.Forms.Splitter splitter1;
		/// <summary>
		/// Its modifier, type-template and member-template events are subscribed in the constructor
		/// and forwarded to autohandlers. Its Fire method is called from the Insert context item.
		/// </summary>
		internal AutoFillControl treeView2;
		private MenuItem mnuViewAutofill;
		private MenuItem mnuHelpSkeletonCrew;
		private MenuItem mnuHelpPseudo;
		private MenuItem mnuHelpSeperator1;
		private MenuItem mnuToolsSeperator1;
		private MenuItem mnuToolsStringBuilder;
		internal MenuItem mnuToolsXMLizeText;
		internal MenuItem mnuToolsFormatXML;
		internal MenuItem mnuToolsUnFormatXML;

		internal FontDialog fontDialog1;
		private System.Windows.Forms.MenuItem mnuOptionsFont;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.MenuItem mnuToolsScriptStoredProc;
		private System.Windows.Forms.MenuItem mnuToolsSeperator4;
		private System.Windows.Forms.MenuItem mnuEdit;
		internal System.Windows.Forms.MenuItem mnuEditIncreaseIndent;
		internal System.Windows.Forms.MenuItem mnuEditDecreaseIndent;
		private System.Windows.Forms.MenuItem mnuEditSeperator1;
		internal System.Windows.Forms.MenuItem mnuEditFind;
		internal System.Windows.Forms.MenuItem mnuEditFindNext;
		internal System.Windows.Forms.MenuItem mnuEditReplace;
		private System.Windows.Forms.MenuItem mnuOptionsSeperator1;
		private System.Windows.Forms.MenuItem mnuToolsHTMLizeXML;
		internal System.Windows.Forms.MenuItem mnuToolsHTMLize;
		private System.Windows.Forms.MenuItem mnuToolsHTMLizeCs;
		private System.Windows.Forms.MenuItem mnuToolsHTMLizeVb;
		private System.Windows.Forms.MenuItem mnuToolsHTMLizePseudo;
		private System.Windows.Forms.MenuItem mnuToolsSeperator3;
		private System.Windows.Forms.MenuItem mnuToolsSeperator2;
		internal XmlTree treeView3;
		/// <summary>
		/// Icons for the main and context menus, drawn by menudrawer. The index passed with each
		/// item in the constructor selects that item's icon from this list.
		/// </summary>
		private System.Windows.Forms.ImageList menuimgs;
		internal System.Windows.Forms.MenuItem mnuFilePageSettings;
		internal System.Windows.Forms.PageSetupDialog pageSetupDialog1;
		internal MenuItem mnuFilePrintPreview;
		internal MenuItem mnuToolsValidateSchema;
		private MenuItem mnuToolsDatabaseModel;
		private MenuItem mnuHelpRegister;
		private MenuItem mnuHelpViewLicense;
		private MenuItem mnuHelpSeperator2;
		internal MenuItem mnuToolsDeserializeModel;
		private System.Windows.Forms.ContextMenu contextAutoFill;
		private System.Windows.Forms.MenuItem contextAutofillInsert;
		private System.Windows.Forms.ContextMenu contextBox;
		private System.Windows.Forms.MenuItem contextBoxUndo;
		private System.Windows.Forms.MenuItem contextBoxRedo;
		private System.Windows.Forms.MenuItem contextBoxSeperator1;
		private System.Windows.Forms.MenuItem contextBoxCut;
		private System.Windows.Forms.MenuItem contextBoxPaste;
		private System.Windows.Forms.MenuItem contextBoxDelete;
		private System.Windows.Forms.MenuItem contextBoxSeperator2;
		private System.Windows.Forms.MenuItem contextBoxFind;
		private System.Windows.Forms.MenuItem contextBoxFindNext;
		private System.Windows.Forms.MenuItem contextBoxReplace;
		private System.Windows.Forms.MenuItem contextBoxSeperator3;
		private System.Windows.Forms.MenuItem contextBoxSelectAll;
		private System.Windows.Forms.MenuItem contextBoxCopy;
		private System.Windows.Forms.MenuItem mnuToolsHTMLizeJava;
		private System.Windows.Forms.MenuItem mnuToolsHTMLizeSql;
		private System.Windows.Forms.MenuItem mnuEditSeperator2;
		internal MenuItem mnuEditToggleBookmark;
		internal MenuItem mnuEditNextBookmark;
		internal MenuItem mnuEditPrevBookmark;
		internal MenuItem mnuEditClearBookmarks;
		internal MenuItem mnuEditToUppercase;
		internal MenuItem mnuEditToLowercase;
		internal MenuItem mnuToolsApplyTemplate;
		internal MenuItem mnuEditToggleFolding;
		internal System.Windows.Forms.MenuItem mnuEditToggleAllFolding;
		/// <summary>
		/// Created after InitializeComponent, because it needs mainMenu1 and menuimgs to exist
		/// already.
		/// </summary>
		private DralaLin.Windows.Controls.Menus.MenuPainter menudrawer;
		internal DralaLin.Data.IDbString dbstring = null;
		/// <summary>
		/// Set by DoLic. ShowLicense reads its LicenseInfo, and ShowRegister replaces it after a
		/// successful registration.
		/// </summary>
		internal DralaLinLicense lic;
        /// <summary>
        /// These handler objects hold the bodies of most event methods. Each receives this form in
        /// its constructor, and all six are created before InitializeComponent.
        /// </summary>
        private AutoFillHandlers autohandlers;
        private RendererHandlers renderhandlers;
        private TextBoxHandlers texthandlers;
        private SourceTreeHandlers sourcehandlers;
        private MiscHandlers mischandlers;
        private System.Windows.Forms.MenuItem mnuEditSeperator3;
		private System.Windows.Forms.MenuItem mnuViewBackToOutput;
        private MenuHandlers menuhandler;

		internal string xsdfile = null;
		/// <summary>
		/// Path of the file shown in InputBox. The path-taking constructor sets it only after the
		/// file's text has loaded.
		/// </summary>
		internal string file1 = null;
		internal string file2 = null;
		/// <summary>
		/// The saved flags and file paths pair up: 1 is the input editor and 2 the output editor. A
		/// null path means the text has not yet been saved to a file.
		/// </summary>
		internal bool saved1 = true;
		internal bool saved2 = true;
		/// <summary>
		/// Filters use the FileDialog "description|pattern" pair format. SetInputLanguage,
		/// SetLanguage and HTMLize overwrite the save filters whenever an editor's language
		/// changes, while the open filters start as all files.
		/// </summary>
		internal string inputsavefilter = "Pseudo.Net files|*.psc|All files|*.*";
		internal string outputsavefilter = "All files|*.*";
		internal string inputopenfilter = "All files|*.*";
		internal string outputopenfilter = "All files|*.*";
		/// <summary>
		/// C# is the starting renderer; the template registration in the constructor relies on
		/// this.
		/// </summary>
		internal DralaLin.Code.Generation.ICodeRenderer renderer = new CSharpCodeRenderer();
		/// <summary>
		/// Captured editor texts. SetResult appends to this list each time a result is shown and
		/// the matching capture option is checked.
		/// </summary>
		internal StringCaptures strings = new StringCaptures();
		/// <summary>
		/// These defaults match the Checked state of the capture menu items set in
		/// InitializeComponent.
		/// </summary>
		internal bool captureinput = true;
		internal bool captureoutput = false;
		/// <summary>
		/// Created on the first StartProgress and reused after that. FinishProgress and
		/// StopProgress do nothing while it is still null.
		/// </summary>
		internal ProgressForm pf = null;
		/// <summary>
		/// DoLic sets this when licence validation fails and the purchase dialog is not closed with
		/// OK.
		/// </summary>
		internal bool die = false;
		/// <summary>
		/// While true, GetCodeIconIndex returns the HTML index for every renderer except XML and
		/// XSD. SetLanguage and SetInputLanguage then switch to HTML for any index other than 4.
		/// </summary>
		internal bool htmlize = false;
		internal bool xmlserialize = false;

		/// <summary>
		/// InitLogger creates this on first use, so no log file is opened unless something is
		/// logged.
		/// </summary>
		private DralaLin.Logging.ILogger logger = null;
        /// <summary>
        /// Backing cache for ApplicationPath. It stays null until the property is first read.
        /// </summary>
        private string applicationpath = null;

		public Form1()
		{
            // The handler objects are created before InitializeComponent because the forwarding
            // methods it wires up dereference them, and control events can fire before the
            // constructor returns.
            renderhandlers = new RendererHandlers(this);
            autohandlers = new AutoFillHandlers(this);
            texthandlers = new TextBoxHandlers(this);
            sourcehandlers = new SourceTreeHandlers(this);
            mischandlers = new MiscHandlers(this);
            menuhandler = new MenuHandlers(this);

            //
            // Required for Windows Form Designer support
            //
			InitializeComponent();

			// The template is looked for in a Templates folder beside the executable and
			// registered under the key "collection"; nothing here checks that the file exists. The
			// cast works because renderer still holds the CSharpCodeRenderer from its field
			// initializer.
			string template = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\Templates\\TypedCollection.cs.xslt";
			((CSharpCodeRenderer)renderer).Templates.Add("collection", template);
			// ByMemberContainer is the starting render mode for the renderer field. HTMLize uses
			// its own generator set to ByPackage and leaves this setting alone.
			renderer.RenderMode = RenderMode.ByMemberContainer;
			// Progress events from the renderer arrive at OnProgress, which passes them on to
			// renderhandlers.
			renderer.Progress += new DralaLin.Code.Generation.ProgressHandler(OnProgress);

			// Autofill events and menu items
			treeView2.OnModifier += new MessageHandler(OnModifier);
			// Each index in the calls below refers to an image in menuimgs; reordering that image
			// list changes every menu icon.
			treeView2.OnTypeTemplate += new MessageHandler(OnTypeTemplate);
			// All three AutoFill events carry MessageArgs and reach autohandlers through the
			// matching On... forwarding methods below.
			treeView2.OnMemberTemplate += new MessageHandler(OnMemberTemplate);

            menudrawer = new MenuPainter(mainMenu1, menuimgs);
			menudrawer.SetMenuImage(mnuFileOpen, 0);
			menudrawer.SetMenuImage(mnuFileSave, 1);
			menudrawer.SetMenuImage(mnuFileNew, 2);
			menudrawer.SetMenuImage(mnuFileWriteFiles, 3);
			// The Source tree's Write context item shares image 3 with File > Write Files.
			// Likewise, the HTMLize Pseudo.Net and XML entries below reuse the modeler icons 7 and
			// 6.
			menudrawer.SetMenuImage(ctxSourceWrite, 3);
			menudrawer.SetMenuImage(mnuFilePrint, 4);
			menudrawer.SetMenuImage(mnuEditFind, 5);
			menudrawer.SetMenuImage(mnuToolsXmlModel, 6);
			menudrawer.SetMenuImage(mnuToolsPsuedoModel, 7);
			menudrawer.SetMenuImage(mnuToolsHTMLize, 8);
			menudrawer.SetMenuImage(mnuToolsScriptStoredProc, 20);
			menudrawer.SetMenuImage(mnuOptionsFont, 10);
			menudrawer.SetMenuImage(mnuOptionsRenderer, 11);
			menudrawer.SetMenuImage(mnuHelpPseudo, 12);
			menudrawer.SetMenuImage(mnuHelpSkeletonCrew, 13);
			menudrawer.SetMenuImage(mnuHelpAbout, 14);
			menudrawer.SetMenuImage(mnuToolsHTMLizeCs, 15);
			menudrawer.SetMenuImage(mnuToolsHTMLizeVb, 16);
			menudrawer.SetMenuImage(mnuToolsHTMLizePseudo, 7);
			menudrawer.SetMenuImage(mnuToolsHTMLizeXML, 6);
			menudrawer.SetMenuImage(mnuViewBackToTree, 18);
			menudrawer.SetMenuImage(mnuViewShowCaptures, 19);
			menudrawer.SetMenuImage(mnuEditDecreaseIndent, 22);
			menudrawer.SetMenuImage(mnuEditIncreaseIndent, 23);
			menudrawer.SetMenuImage(mnuFilePrintPreview, 24);
			menudrawer.SetMenuImage(mnuToolsValidateSchema, 25);
			menudrawer.SetMenuImage(mnuToolsDatabaseModel, 26);
			menudrawer.SetMenuImage(mnuToolsDeserializeModel, 27);
			menudrawer.SetMenuImage(contextAutofillInsert, 28);
			menudrawer.SetMenuImage(contextBoxCut, 29);
			menudrawer.SetMenuImage(contextBoxCopy, 30);
			menudrawer.SetMenuImage(contextBoxPaste, 31);
			menudrawer.SetMenuImage(mnuToolsHTMLizeJava, 17);
			menudrawer.SetMenuImage(mnuToolsHTMLizeSql, 9);
			menudrawer.SetMenuImage(mnuEditToggleBookmark, 32);
			menudrawer.SetMenuImage(mnuEditNextBookmark, 33);
			menudrawer.SetMenuImage(mnuEditPrevBookmark, 34);
			menudrawer.SetMenuImage(mnuEditClearBookmarks, 35);
			menudrawer.SetMenuImage(mnuToolsApplyTemplate, 36);

			// The licence check runs before the languages load, so a refused licence never reaches
			// syntax setup.
			DoLic();

			LoadLanguage();
        }

        /// <summary>
        /// Sets the starting languages: Pseudo.Net for the input editor and C# for the output
        /// editor, which matches the default C# renderer. Both definition files are read from a
        /// Languages folder beside the assembly.
        /// </summary>
        private void LoadLanguage()
		{
			// Built the same way as ApplicationPath, from the assembly location with a backslash
			// appended, so both give the same folder.
			string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
            // Assigning Language raises DocumentSyntaxLanguageLoaded, whose handler attaches a
            // semantic parser chosen by the language key.
            InputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\Pseudo.Net.xml", 0);
            OutputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.CSharp.xml", 0);
        }

		/// <summary>
		/// Chaining to this() means the licence check and language setup finish before the file is
		/// loaded. If the open fails, the form still starts empty and the error is shown and
		/// logged.
		/// </summary>
		public Form1(string path) : this() // Initialize with a file
		{
			try
			{
				// If OpenFile throws, file1 and saved1 keep their defaults, and the catch below
				// reports the error.
				this.InputBox.Text = texthandlers.OpenFile(path);
				file1 = path;
				// Setting Text raises the editor's text-change events, which are wired to
				// texthandlers. saved1 and the tab caption are set afterwards, so they describe
				// the freshly loaded file whatever those handlers did.
				saved1 = true;
				tabControl1.TabPages[0].Text = "Input";
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, "File open error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Log(ex);
			}
		}

        /// <summary>
        /// The path is computed once and cached. It always ends with a backslash, so callers append
        /// relative paths directly.
        /// </summary>
        internal string ApplicationPath
        {
            get
            {
                if (applicationpath == null)
                {
                    applicationpath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\";
                }
                return applicationpath;
            }
        }

		/// <summary>
		/// Printing, case changes, bookmarks, folding and the shared editor context menu all go
		/// through this property. They therefore act on the visible tab, not on whichever editor
		/// raised the event.
		/// </summary>
		internal SyntaxEditor CurrentEditor
		{
			get
			{
				// Tab 0 is the input editor; any other tab counts as output.
				if (tabControl1.SelectedIndex == 0)
				{
                    return this.InputBox;
				}
                return this.OutputBox;
			}
		}

		#region Licensing stuff

		private void DoLic()
		{
			// The loop repeats until a licence validates or the user dismisses the purchase
			// dialog. When it exits, lic is null only if die is true.
			while (lic == null && !die)
			{
				try
				{
					// Validate reads the LicenseProvider attribute on Form1 and throws when no
					// valid licence is granted, which is what sends control to the catch block.
					lic = (DralaLinLicense) LicenseManager.Validate(typeof(Form1), this);
				}
				catch
				{
					// die is set before the dialog appears. Only an OK result clears it and
					// triggers another validation pass; any other result ends the loop with no
					// licence.
					die = true;
					DialogResult r = ShowLicenseError("Your license has expired or is invalid.");
					if (r == DialogResult.OK) // they are probably registering at the moment
					{
						die = false;
					}
				}
			}
			// The Register item becomes "Upgrade..." only for a licence that is valid and not
			// temporary.
			if (lic != null && lic.LicenseInfo.IsValid && !lic.LicenseInfo.IsTemporary)
			{
				this.mnuHelpRegister.Text = "Upgrade...";
			}
		}

		internal DialogResult ShowLicenseError(string msg)
		{
			// DoLic inspects the returned DialogResult: OK retries validation, and anything else
			// ends the loop.
			BuyMe buy = new BuyMe("Skeleton Crew 2.0", msg, this.GetType());
			return buy.ShowDialog(this);
		}

		internal void ShowLicense()
		{
			// Requires lic to be non-null; DoLic leaves it null only when die was set.
			LicenseViewer viewer = new LicenseViewer(this.lic.LicenseInfo);
			viewer.ShowDialog(this);
		}

		internal void ShowRegister()
		{
			Register reg = new Register(this.GetType());
			if (reg.ShowDialog(this) == DialogResult.OK)
			{
				// Registration is confirmed by validating again. The menu text changes only after
				// that call returns without throwing.
				lic = (DralaLinLicense) LicenseManager.Validate(typeof(Form1), this);
				this.mnuHelpRegister.Text = "Upgrade...";
			}
		}

		#endregion


		/// <summary>
		/// The logger is created on first use. Errors.log sits beside the executable.
		/// </summary>
		private void InitLogger()
		{
			if (logger == null)
			{
				string path = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
				// GetDirectoryName already ends with a backslash for a drive root, so one is added
				// only when missing.
				if (!path.EndsWith(@"\"))
				{
					path += @"\";
				}
				path += "Errors.log";
				logger = new FileLogger(path);
			}
		}

		internal void Log(Exception ex)
		{
			// InitLogger runs first, so logger is never null by the time Log is called.
			InitLogger();
			logger.Log(new Log(ex));
		}

		internal void Log(string message)
		{
			InitLogger();
			// Plain messages are written as information entries. The exception overload above
			// builds its entry from the exception itself.
			logger.Log(new Log(LogType.Information, message));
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
					// components owns imageList1 and menuimgs, the two image lists created with it
					// in InitializeComponent, so they are released here along with the form.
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuFileNew = new System.Windows.Forms.MenuItem();
			this.mnuFileOpen = new System.Windows.Forms.MenuItem();
			this.mnuFileSave = new System.Windows.Forms.MenuItem();
			this.mnuFileSaveAs = new System.Windows.Forms.MenuItem();
			this.mnuFileSeperator1 = new System.Windows.Forms.MenuItem();
			this.mnuFileWriteFiles = new System.Windows.Forms.MenuItem();
			this.mnuFileSeperator2 = new System.Windows.Forms.MenuItem();
			this.mnuFilePageSettings = new System.Windows.Forms.MenuItem();
			this.mnuFilePrintPreview = new System.Windows.Forms.MenuItem();
			this.mnuFilePrint = new System.Windows.Forms.MenuItem();
			this.mnuFileSeperator3 = new System.Windows.Forms.MenuItem();
			this.mnuFileExit = new System.Windows.Forms.MenuItem();
			this.mnuView = new System.Windows.Forms.MenuItem();
			this.mnuViewShowCaptures = new System.Windows.Forms.MenuItem();
			this.mnuViewSwitch = new System.Windows.Forms.MenuItem();
			this.mnuViewBackToTree = new System.Windows.Forms.MenuItem();
			this.mnuViewSeperator1 = new System.Windows.Forms.MenuItem();
			this.mnuViewTree = new System.Windows.Forms.MenuItem();
			this.mnuViewAutofill = new System.Windows.Forms.MenuItem();
			this.mnuViewMessages = new System.Windows.Forms.MenuItem();
			this.mnuViewBackToInput = new System.Windows.Forms.MenuItem();
			this.mnuViewBackToOutput = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuEditIncreaseIndent = new System.Windows.Forms.MenuItem();
			this.mnuEditDecreaseIndent = new System.Windows.Forms.MenuItem();
			this.mnuEditToUppercase = new System.Windows.Forms.MenuItem();
			this.mnuEditToLowercase = new System.Windows.Forms.MenuItem();
			this.mnuEditSeperator1 = new System.Windows.Forms.MenuItem();
			this.mnuEditFind = new System.Windows.Forms.MenuItem();
			this.mnuEditFindNext = new System.Windows.Forms.MenuItem();
			this.mnuEditReplace = new System.Windows.Forms.MenuItem();
			this.mnuEditSeperator2 = new System.Windows.Forms.MenuItem();
			this.mnuEditToggleBookmark = new System.Windows.Forms.MenuItem();
			this.mnuEditNextBookmark = new System.Windows.Forms.MenuItem();
			this.mnuEditPrevBookmark = new System.Windows.Forms.MenuItem();
			this.mnuEditClearBookmarks = new System.Windows.Forms.MenuItem();
			this.mnuEditSeperator3 = new System.Windows.Forms.MenuItem();
			this.mnuEditToggleFolding = new System.Windows.Forms.MenuItem();
			this.mnuEditToggleAllFolding = new System.Windows.Forms.MenuItem();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuToolsXmlModel = new System.Windows.Forms.MenuItem();
			this.mnuToolsPsuedoModel = new System.Windows.Forms.MenuItem();
			this.mnuToolsDatabaseModel = new System.Windows.Forms.MenuItem();
			this.mnuToolsDeserializeModel = new System.Windows.Forms.MenuItem();
			this.mnuToolsSeperator1 = new System.Windows.Forms.MenuItem();
			this.mnuToolsStringBuilder = new System.Windows.Forms.MenuItem();
			this.mnuToolsXMLizeText = new System.Windows.Forms.MenuItem();
			this.mnuToolsSeperator2 = new System.Windows.Forms.MenuItem();
			this.mnuToolsFormatXML = new System.Windows.Forms.MenuItem();
			this.mnuToolsUnFormatXML = new System.Windows.Forms.MenuItem();
			this.mnuToolsValidateSchema = new System.Windows.Forms.MenuItem();
			this.mnuToolsApplyTemplate = new System.Windows.Forms.MenuItem();
			this.mnuToolsSeperator3 = new System.Windows.Forms.MenuItem();
			this.mnuToolsHTMLize = new System.Windows.Forms.MenuItem();
			this.mnuToolsHTMLizeCs = new System.Windows.Forms.MenuItem();
			this.mnuToolsHTMLizePseudo = new System.Windows.Forms.MenuItem();
			this.mnuToolsHTMLizeVb = new System.Windows.Forms.MenuItem();
			this.mnuToolsHTMLizeJava = new System.Windows.Forms.MenuItem();
			this.mnuToolsHTMLizeSql = new System.Windows.Forms.MenuItem();
			this.mnuToolsHTMLizeXML = new System.Windows.Forms.MenuItem();
			this.mnuToolsSeperator4 = new System.Windows.Forms.MenuItem();
			this.mnuToolsScriptStoredProc = new System.Windows.Forms.MenuItem();
			this.mnuOptions = new System.Windows.Forms.MenuItem();
			this.mnuOptionsCaptureInput = new System.Windows.Forms.MenuItem();
			this.mnuOptionsCaptureOutput = new System.Windows.Forms.MenuItem();
			this.mnuOptionsSeperator1 = new System.Windows.Forms.MenuItem();
			this.mnuOptionsWordWrap = new System.Windows.Forms.MenuItem();
			this.mnuOptionsFont = new System.Windows.Forms.MenuItem();
			this.mnuOptionsSeperator2 = new System.Windows.Forms.MenuItem();
			this.mnuOptionsRenderer = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpSkeletonCrew = new System.Windows.Forms.MenuItem();
			this.mnuHelpPseudo = new System.Windows.Forms.MenuItem();
			this.mnuHelpSeperator1 = new System.Windows.Forms.MenuItem();
			this.mnuHelpRegister = new System.Windows.Forms.MenuItem();
			this.mnuHelpViewLicense = new System.Windows.Forms.MenuItem();
			this.mnuHelpSeperator2 = new System.Windows.Forms.MenuItem();
			this.mnuHelpAbout = new System.Windows.Forms.MenuItem();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.InputBox = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.contextBox = new System.Windows.Forms.ContextMenu();
			this.contextBoxUndo = new System.Windows.Forms.MenuItem();
			this.contextBoxRedo = new System.Windows.Forms.MenuItem();
			this.contextBoxSeperator1 = new System.Windows.Forms.MenuItem();
			this.contextBoxCut = new System.Windows.Forms.MenuItem();
			this.contextBoxCopy = new System.Windows.Forms.MenuItem();
			this.contextBoxPaste = new System.Windows.Forms.MenuItem();
			this.contextBoxDelete = new System.Windows.Forms.MenuItem();
			this.contextBoxSeperator2 = new System.Windows.Forms.MenuItem();
			this.contextBoxFind = new System.Windows.Forms.MenuItem();
			this.contextBoxFindNext = new System.Windows.Forms.MenuItem();
			this.contextBoxReplace = new System.Windows.Forms.MenuItem();
			this.contextBoxSeperator3 = new System.Windows.Forms.MenuItem();
			this.contextBoxSelectAll = new System.Windows.Forms.MenuItem();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.OutputBox = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.sp1 = new System.Windows.Forms.StatusBarPanel();
			this.sp2 = new System.Windows.Forms.StatusBarPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.ctxSourceWrite = new System.Windows.Forms.MenuItem();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.groupBox1 = new System.Windows.Forms.TabControl();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.treeView2 = new PseudoPad.AutoFillControl();
			this.contextAutoFill = new System.Windows.Forms.ContextMenu();
			this.contextAutofillInsert = new System.Windows.Forms.MenuItem();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.treeView3 = new PseudoPad.XmlTree();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.fontDialog1 = new System.Windows.Forms.FontDialog();
			this.menuimgs = new System.Windows.Forms.ImageList(this.components);
			this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sp1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sp2)).BeginInit();
			this.panel1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuFile,
																					  this.mnuView,
																					  this.mnuEdit,
																					  this.mnuTools,
																					  this.mnuOptions,
																					  this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuFileNew,
																					this.mnuFileOpen,
																					this.mnuFileSave,
																					this.mnuFileSaveAs,
																					this.mnuFileSeperator1,
																					this.mnuFileWriteFiles,
																					this.mnuFileSeperator2,
																					this.mnuFilePageSettings,
																					this.mnuFilePrintPreview,
																					this.mnuFilePrint,
																					this.mnuFileSeperator3,
																					this.mnuFileExit});
			this.mnuFile.Text = "File";
			this.mnuFile.Popup += new System.EventHandler(this.mnuFile_Popup);
			// 
			// mnuFileNew
			// 
			this.mnuFileNew.Index = 0;
			this.mnuFileNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.mnuFileNew.Text = "&New";
			this.mnuFileNew.Click += new System.EventHandler(this.mnuFileNew_Click);
			// 
			// mnuFileOpen
			// 
			this.mnuFileOpen.Index = 1;
			this.mnuFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuFileOpen.Text = "&Open...";
			this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpen_Click);
			// 
			// mnuFileSave
			// 
			this.mnuFileSave.Index = 2;
			this.mnuFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mnuFileSave.Text = "&Save";
			this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSave_Click);
			// 
			// mnuFileSaveAs
			// 
			this.mnuFileSaveAs.Index = 3;
			this.mnuFileSaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.mnuFileSaveAs.Text = "Save &As";
			this.mnuFileSaveAs.Click += new System.EventHandler(this.mnuFileSaveAs_Click);
			// 
			// mnuFileSeperator1
			// 
			this.mnuFileSeperator1.Index = 4;
			this.mnuFileSeperator1.Text = "-";
			// 
			// mnuFileWriteFiles
			// 
			this.mnuFileWriteFiles.Index = 5;
			this.mnuFileWriteFiles.Text = "&Write Files";
			this.mnuFileWriteFiles.Click += new System.EventHandler(this.mnuFileWriteFiles_Click);
			// 
			// mnuFileSeperator2
			// 
			this.mnuFileSeperator2.Index = 6;
			this.mnuFileSeperator2.Text = "-";
			// 
			// mnuFilePageSettings
			// 
			this.mnuFilePageSettings.Index = 7;
			this.mnuFilePageSettings.Text = "Page Setup...";
			this.mnuFilePageSettings.Click += new System.EventHandler(this.mnuFilePageSettings_Click);
			// 
			// mnuFilePrintPreview
			// 
			this.mnuFilePrintPreview.Index = 8;
			this.mnuFilePrintPreview.Text = "Print Preview";
			this.mnuFilePrintPreview.Click += new System.EventHandler(this.mnuFilePrintPreview_Click);
			// 
			// mnuFilePrint
			// 
			this.mnuFilePrint.Index = 9;
			this.mnuFilePrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.mnuFilePrint.Text = "&Print...";
			this.mnuFilePrint.Click += new System.EventHandler(this.mnuFilePrint_Click);
			// 
			// mnuFileSeperator3
			// 
			this.mnuFileSeperator3.Index = 10;
			this.mnuFileSeperator3.Text = "-";
			// 
			// mnuFileExit
			// 
			this.mnuFileExit.Index = 11;
			this.mnuFileExit.Text = "E&xit";
			this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
			// 
			// mnuView
			// 
			this.mnuView.Index = 1;
			this.mnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuViewShowCaptures,
																					this.mnuViewSwitch,
																					this.mnuViewBackToTree,
																					this.mnuViewSeperator1,
																					this.mnuViewTree,
																					this.mnuViewAutofill,
																					this.mnuViewMessages,
																					this.mnuViewBackToInput,
																					this.mnuViewBackToOutput});
			this.mnuView.Text = "View";
			// 
			// mnuViewShowCaptures
			// 
			this.mnuViewShowCaptures.Index = 0;
			this.mnuViewShowCaptures.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.mnuViewShowCaptures.Text = "Captures...";
			this.mnuViewShowCaptures.Click += new System.EventHandler(this.mnuViewShowCaptures_Click);
			// 
			// mnuViewSwitch
			// 
			this.mnuViewSwitch.Index = 1;
			this.mnuViewSwitch.Shortcut = System.Windows.Forms.Shortcut.F4;
			this.mnuViewSwitch.Text = "Switch";
			this.mnuViewSwitch.Click += new System.EventHandler(this.mnuViewSwitch_Click);
			// 
			// mnuViewBackToTree
			// 
			this.mnuViewBackToTree.Index = 2;
			this.mnuViewBackToTree.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.mnuViewBackToTree.Text = "Back to Tree";
			this.mnuViewBackToTree.Click += new System.EventHandler(this.mnuViewBackToTree_Click);
			// 
			// mnuViewSeperator1
			// 
			this.mnuViewSeperator1.Index = 3;
			this.mnuViewSeperator1.Text = "-";
			// 
			// mnuViewTree
			// 
			this.mnuViewTree.Checked = true;
			this.mnuViewTree.Index = 4;
			this.mnuViewTree.Shortcut = System.Windows.Forms.Shortcut.F6;
			this.mnuViewTree.Text = "View Tree";
			this.mnuViewTree.Click += new System.EventHandler(this.mnuViewTree_Click);
			// 
			// mnuViewAutofill
			// 
			this.mnuViewAutofill.Index = 5;
			this.mnuViewAutofill.Shortcut = System.Windows.Forms.Shortcut.F7;
			this.mnuViewAutofill.Text = "View AutoFill";
			this.mnuViewAutofill.Click += new System.EventHandler(this.mnuViewAutofill_Click);
			// 
			// mnuViewMessages
			// 
			this.mnuViewMessages.Index = 6;
			this.mnuViewMessages.Shortcut = System.Windows.Forms.Shortcut.F8;
			this.mnuViewMessages.Text = "View Messages";
			this.mnuViewMessages.Click += new System.EventHandler(this.mnuOptionsSeperator2_Click);
			// 
			// mnuViewBackToInput
			// 
			this.mnuViewBackToInput.Index = 7;
			this.mnuViewBackToInput.Shortcut = System.Windows.Forms.Shortcut.F9;
			this.mnuViewBackToInput.Text = "Back to Input";
			this.mnuViewBackToInput.Click += new System.EventHandler(this.mnuViewBackToInput_Click);
			// 
			// mnuViewBackToOutput
			// 
			this.mnuViewBackToOutput.Index = 8;
			this.mnuViewBackToOutput.Shortcut = System.Windows.Forms.Shortcut.F10;
			this.mnuViewBackToOutput.Text = "Back to Output";
			this.mnuViewBackToOutput.Click += new System.EventHandler(this.mnuViewBackToOutput_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 2;
			this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuEditIncreaseIndent,
																					this.mnuEditDecreaseIndent,
																					this.mnuEditToUppercase,
																					this.mnuEditToLowercase,
																					this.mnuEditSeperator1,
																					this.mnuEditFind,
																					this.mnuEditFindNext,
																					this.mnuEditReplace,
																					this.mnuEditSeperator2,
																					this.mnuEditToggleBookmark,
																					this.mnuEditNextBookmark,
																					this.mnuEditPrevBookmark,
																					this.mnuEditClearBookmarks,
																					this.mnuEditSeperator3,
																					this.mnuEditToggleFolding,
																					this.mnuEditToggleAllFolding});
			this.mnuEdit.Text = "Edit";
			this.mnuEdit.Popup += new System.EventHandler(this.mnuEdit_Popup);
			// 
			// mnuEditIncreaseIndent
			// 
			this.mnuEditIncreaseIndent.Index = 0;
			this.mnuEditIncreaseIndent.Shortcut = System.Windows.Forms.Shortcut.CtrlI;
			this.mnuEditIncreaseIndent.Text = "Increase Indent";
			this.mnuEditIncreaseIndent.Click += new System.EventHandler(this.mnuEditIncreaseIndent_Click);
			// 
			// mnuEditDecreaseIndent
			// 
			this.mnuEditDecreaseIndent.Index = 1;
			this.mnuEditDecreaseIndent.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftI;
			this.mnuEditDecreaseIndent.Text = "Decrease Indent";
			this.mnuEditDecreaseIndent.Click += new System.EventHandler(this.mnuEditDecreaseIndent_Click);
			// 
			// mnuEditToUppercase
			// 
			this.mnuEditToUppercase.Index = 2;
			this.mnuEditToUppercase.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftU;
			this.mnuEditToUppercase.Text = "To Uppercase";
			this.mnuEditToUppercase.Click += new System.EventHandler(this.mnuEditToUppercase_Click);
			// 
			// mnuEditToLowercase
			// 
			this.mnuEditToLowercase.Index = 3;
			this.mnuEditToLowercase.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
			this.mnuEditToLowercase.Text = "To Lowercase";
			this.mnuEditToLowercase.Click += new System.EventHandler(this.mnuEditToLowercase_Click);
			// 
			// mnuEditSeperator1
			// 
			this.mnuEditSeperator1.Index = 4;
			this.mnuEditSeperator1.Text = "-";
			// 
			// mnuEditFind
			// 
			this.mnuEditFind.Index = 5;
			this.mnuEditFind.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.mnuEditFind.Text = "Find";
			this.mnuEditFind.Click += new System.EventHandler(this.mnuEditFind_Click);
			// 
			// mnuEditFindNext
			// 
			this.mnuEditFindNext.Index = 6;
			this.mnuEditFindNext.Shortcut = System.Windows.Forms.Shortcut.F3;
			this.mnuEditFindNext.Text = "Find Next";
			this.mnuEditFindNext.Click += new System.EventHandler(this.mnuEditFindNext_Click);
			// 
			// mnuEditReplace
			// 
			this.mnuEditReplace.Index = 7;
			this.mnuEditReplace.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
			this.mnuEditReplace.Text = "Replace";
			this.mnuEditReplace.Click += new System.EventHandler(this.mnuEditReplace_Click);
			// 
			// mnuEditSeperator2
			// 
			this.mnuEditSeperator2.Index = 8;
			this.mnuEditSeperator2.Text = "-";
			// 
			// mnuEditToggleBookmark
			// 
			this.mnuEditToggleBookmark.Index = 9;
			this.mnuEditToggleBookmark.Shortcut = System.Windows.Forms.Shortcut.CtrlB;
			this.mnuEditToggleBookmark.Text = "Toggle Bookmark";
			this.mnuEditToggleBookmark.Click += new System.EventHandler(this.mnuEditToggleBookmark_Click);
			// 
			// mnuEditNextBookmark
			// 
			this.mnuEditNextBookmark.Index = 10;
			this.mnuEditNextBookmark.Shortcut = System.Windows.Forms.Shortcut.Ctrl0;
			this.mnuEditNextBookmark.Text = "Next Bookmark";
			this.mnuEditNextBookmark.Click += new System.EventHandler(this.mnuEditNextBookmark_Click);
			// 
			// mnuEditPrevBookmark
			// 
			this.mnuEditPrevBookmark.Index = 11;
			this.mnuEditPrevBookmark.Shortcut = System.Windows.Forms.Shortcut.Ctrl9;
			this.mnuEditPrevBookmark.Text = "Previous Bookmark";
			this.mnuEditPrevBookmark.Click += new System.EventHandler(this.mnuEditPrevBookmark_Click);
			// 
			// mnuEditClearBookmarks
			// 
			this.mnuEditClearBookmarks.Index = 12;
			this.mnuEditClearBookmarks.Shortcut = System.Windows.Forms.Shortcut.CtrlDel;
			this.mnuEditClearBookmarks.Text = "Clear Bookmarks";
			this.mnuEditClearBookmarks.Click += new System.EventHandler(this.mnuEditClearBookmarks_Click);
			// 
			// mnuEditSeperator3
			// 
			this.mnuEditSeperator3.Index = 13;
			this.mnuEditSeperator3.Text = "-";
			// 
			// mnuEditToggleFolding
			// 
			this.mnuEditToggleFolding.Index = 14;
			this.mnuEditToggleFolding.Shortcut = System.Windows.Forms.Shortcut.CtrlK;
			this.mnuEditToggleFolding.Text = "Toggle Folding";
			this.mnuEditToggleFolding.Click += new System.EventHandler(this.mnuEditToggleFolding_Click);
			// 
			// mnuEditToggleAllFolding
			// 
			this.mnuEditToggleAllFolding.Index = 15;
			this.mnuEditToggleAllFolding.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
			this.mnuEditToggleAllFolding.Text = "Toggle All Folding";
			this.mnuEditToggleAllFolding.Click += new System.EventHandler(this.mnuEditToggleAllFolding_Click);
			// 
			// mnuTools
			// 
			this.mnuTools.Index = 3;
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuToolsXmlModel,
																					 this.mnuToolsPsuedoModel,
																					 this.mnuToolsDatabaseModel,
																					 this.mnuToolsDeserializeModel,
																					 this.mnuToolsSeperator1,
																					 this.mnuToolsStringBuilder,
																					 this.mnuToolsXMLizeText,
																					 this.mnuToolsSeperator2,
																					 this.mnuToolsFormatXML,
																					 this.mnuToolsUnFormatXML,
																					 this.mnuToolsValidateSchema,
																					 this.mnuToolsApplyTemplate,
																					 this.mnuToolsSeperator3,
																					 this.mnuToolsHTMLize,
																					 this.mnuToolsSeperator4,
																					 this.mnuToolsScriptStoredProc});
			this.mnuTools.Text = "Tools";
			this.mnuTools.Popup += new System.EventHandler(this.mnuTools_Popup);
			// 
			// mnuToolsXmlModel
			// 
			this.mnuToolsXmlModel.Index = 0;
			this.mnuToolsXmlModel.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftX;
			this.mnuToolsXmlModel.Text = "&Xml.Net Modeler";
			this.mnuToolsXmlModel.Click += new System.EventHandler(this.mnuToolsXmlModel_Click);
			// 
			// mnuToolsPsuedoModel
			// 
			this.mnuToolsPsuedoModel.Index = 1;
			this.mnuToolsPsuedoModel.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftB;
			this.mnuToolsPsuedoModel.Text = "&Pseudo.Net Modeler";
			this.mnuToolsPsuedoModel.Click += new System.EventHandler(this.mnuToolsPsuedoModel_Click);
			// 
			// mnuToolsDatabaseModel
			// 
			this.mnuToolsDatabaseModel.Index = 2;
			this.mnuToolsDatabaseModel.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftD;
			this.mnuToolsDatabaseModel.Text = "&Database Modeler";
			this.mnuToolsDatabaseModel.Click += new System.EventHandler(this.mnuToolsDatabaseModel_Click);
			// 
			// mnuToolsDeserializeModel
			// 
			this.mnuToolsDeserializeModel.Index = 3;
			this.mnuToolsDeserializeModel.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftE;
			this.mnuToolsDeserializeModel.Text = "Deserialize Model XML";
			this.mnuToolsDeserializeModel.Click += new System.EventHandler(this.mnuToolsDeserializeModel_Click);
			// 
			// mnuToolsSeperator1
			// 
			this.mnuToolsSeperator1.Index = 4;
			this.mnuToolsSeperator1.Text = "-";
			// 
			// mnuToolsStringBuilder
			// 
			this.mnuToolsStringBuilder.Index = 5;
			this.mnuToolsStringBuilder.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftT;
			this.mnuToolsStringBuilder.Text = "S&tring Builder";
			this.mnuToolsStringBuilder.Click += new System.EventHandler(this.mnuToolsStringBuilder_Click);
			// 
			// mnuToolsXMLizeText
			// 
			this.mnuToolsXMLizeText.Index = 6;
			this.mnuToolsXMLizeText.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftM;
			this.mnuToolsXMLizeText.Text = "X&MLize Text";
			this.mnuToolsXMLizeText.Click += new System.EventHandler(this.mnuToolsXMLizeText_Click);
			// 
			// mnuToolsSeperator2
			// 
			this.mnuToolsSeperator2.Index = 7;
			this.mnuToolsSeperator2.Text = "-";
			// 
			// mnuToolsFormatXML
			// 
			this.mnuToolsFormatXML.Index = 8;
			this.mnuToolsFormatXML.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftF;
			this.mnuToolsFormatXML.Text = "&Format XML";
			this.mnuToolsFormatXML.Click += new System.EventHandler(this.mnuToolsFormatXML_Click);
			// 
			// mnuToolsUnFormatXML
			// 
			this.mnuToolsUnFormatXML.Index = 9;
			this.mnuToolsUnFormatXML.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftG;
			this.mnuToolsUnFormatXML.Text = "&Un-Format XML";
			this.mnuToolsUnFormatXML.Click += new System.EventHandler(this.mnuToolsUnFormatXML_Click);
			// 
			// mnuToolsValidateSchema
			// 
			this.mnuToolsValidateSchema.Index = 10;
			this.mnuToolsValidateSchema.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftV;
			this.mnuToolsValidateSchema.Text = "&Validate Against Schema";
			this.mnuToolsValidateSchema.Click += new System.EventHandler(this.mnuToolsValidateSchema_Click);
			// 
			// mnuToolsApplyTemplate
			// 
			this.mnuToolsApplyTemplate.Index = 11;
			this.mnuToolsApplyTemplate.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftA;
			this.mnuToolsApplyTemplate.Text = "&Apply XSL Template";
			this.mnuToolsApplyTemplate.Click += new System.EventHandler(this.mnuToolsApplyTemplate_Click);
			// 
			// mnuToolsSeperator3
			// 
			this.mnuToolsSeperator3.Index = 12;
			this.mnuToolsSeperator3.Text = "-";
			// 
			// mnuToolsHTMLize
			// 
			this.mnuToolsHTMLize.Index = 13;
			this.mnuToolsHTMLize.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.mnuToolsHTMLizeCs,
																							 this.mnuToolsHTMLizePseudo,
																							 this.mnuToolsHTMLizeVb,
																							 this.mnuToolsHTMLizeJava,
																							 this.mnuToolsHTMLizeSql,
																							 this.mnuToolsHTMLizeXML});
			this.mnuToolsHTMLize.Text = "HTMLize";
			// 
			// mnuToolsHTMLizeCs
			// 
			this.mnuToolsHTMLizeCs.Index = 0;
			this.mnuToolsHTMLizeCs.Text = "C#";
			this.mnuToolsHTMLizeCs.Click += new System.EventHandler(this.mnuToolsHTMLizeCs_Click);
			// 
			// mnuToolsHTMLizePseudo
			// 
			this.mnuToolsHTMLizePseudo.Index = 1;
			this.mnuToolsHTMLizePseudo.Text = "Pseudo.Net";
			this.mnuToolsHTMLizePseudo.Click += new System.EventHandler(this.mnuToolsHTMLizePseudo_Click);
			// 
			// mnuToolsHTMLizeVb
			// 
			this.mnuToolsHTMLizeVb.Index = 2;
			this.mnuToolsHTMLizeVb.Text = "VB.Net";
			this.mnuToolsHTMLizeVb.Click += new System.EventHandler(this.mnuToolsHTMLizeVb_Click);
			// 
			// mnuToolsHTMLizeJava
			// 
			this.mnuToolsHTMLizeJava.Index = 3;
			this.mnuToolsHTMLizeJava.Text = "Java";
			this.mnuToolsHTMLizeJava.Click += new System.EventHandler(this.mnuToolsHTMLizeJava_Click);
			// 
			// mnuToolsHTMLizeSql
			// 
			this.mnuToolsHTMLizeSql.Index = 4;
			this.mnuToolsHTMLizeSql.Text = "SQL";
			this.mnuToolsHTMLizeSql.Click += new System.EventHandler(this.mnuToolsHTMLizeSql_Click);
			// 
			// mnuToolsHTMLizeXML
			// 
			this.mnuToolsHTMLizeXML.Index = 5;
			this.mnuToolsHTMLizeXML.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftH;
			this.mnuToolsHTMLizeXML.Text = "XML XSD HTML";
			this.mnuToolsHTMLizeXML.Click += new System.EventHandler(this.mnuToolsHTMLizeXML_Click);
			// 
			// mnuToolsSeperator4
			// 
			this.mnuToolsSeperator4.Index = 14;
			this.mnuToolsSeperator4.Text = "-";
			// 
			// mnuToolsScriptStoredProc
			// 
			this.mnuToolsScriptStoredProc.Index = 15;
			this.mnuToolsScriptStoredProc.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftP;
			this.mnuToolsScriptStoredProc.Text = "&Script Stored Procedures";
			this.mnuToolsScriptStoredProc.Click += new System.EventHandler(this.mnuToolsScriptStoredProc_Click);
			// 
			// mnuOptions
			// 
			this.mnuOptions.Index = 4;
			this.mnuOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mnuOptionsCaptureInput,
																					   this.mnuOptionsCaptureOutput,
																					   this.mnuOptionsSeperator1,
																					   this.mnuOptionsWordWrap,
																					   this.mnuOptionsFont,
																					   this.mnuOptionsSeperator2,
																					   this.mnuOptionsRenderer});
			this.mnuOptions.Text = "Options";
			// 
			// mnuOptionsCaptureInput
			// 
			this.mnuOptionsCaptureInput.Checked = true;
			this.mnuOptionsCaptureInput.Index = 0;
			this.mnuOptionsCaptureInput.Text = "Capture Input";
			this.mnuOptionsCaptureInput.Click += new System.EventHandler(this.mnuOptionsCaptureInput_Click);
			// 
			// mnuOptionsCaptureOutput
			// 
			this.mnuOptionsCaptureOutput.Index = 1;
			this.mnuOptionsCaptureOutput.Text = "Capture Output";
			this.mnuOptionsCaptureOutput.Click += new System.EventHandler(this.mnuOptionsCaptureOutput_Click);
			// 
			// mnuOptionsSeperator1
			// 
			this.mnuOptionsSeperator1.Index = 2;
			this.mnuOptionsSeperator1.Text = "-";
			// 
			// mnuOptionsWordWrap
			// 
			this.mnuOptionsWordWrap.Index = 3;
			this.mnuOptionsWordWrap.Text = "Word Wrap";
			this.mnuOptionsWordWrap.Click += new System.EventHandler(this.mnuOptionsWordWrap_Click);
			// 
			// mnuOptionsFont
			// 
			this.mnuOptionsFont.Index = 4;
			this.mnuOptionsFont.Text = "Font...";
			this.mnuOptionsFont.Click += new System.EventHandler(this.mnuOptionsFont_Click);
			// 
			// mnuOptionsSeperator2
			// 
			this.mnuOptionsSeperator2.Index = 5;
			this.mnuOptionsSeperator2.Text = "-";
			// 
			// mnuOptionsRenderer
			// 
			this.mnuOptionsRenderer.Index = 6;
			this.mnuOptionsRenderer.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftR;
			this.mnuOptionsRenderer.Text = "Renderer...";
			this.mnuOptionsRenderer.Click += new System.EventHandler(this.mnuOptionsRenderer_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 5;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuHelpSkeletonCrew,
																					this.mnuHelpPseudo,
																					this.mnuHelpSeperator1,
																					this.mnuHelpRegister,
																					this.mnuHelpViewLicense,
																					this.mnuHelpSeperator2,
																					this.mnuHelpAbout});
			this.mnuHelp.Text = "Help";
			// 
			// mnuHelpSkeletonCrew
			// 
			this.mnuHelpSkeletonCrew.Index = 0;
			this.mnuHelpSkeletonCrew.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.mnuHelpSkeletonCrew.Text = "Skeleton Crew";
			this.mnuHelpSkeletonCrew.Click += new System.EventHandler(this.mnuHelpSkeletonCrew_Click);
			// 
			// mnuHelpPseudo
			// 
			this.mnuHelpPseudo.Index = 1;
			this.mnuHelpPseudo.Text = "Pseudo.Net";
			this.mnuHelpPseudo.Click += new System.EventHandler(this.mnuHelpPseudo_Click);
			// 
			// mnuHelpSeperator1
			// 
			this.mnuHelpSeperator1.Index = 2;
			this.mnuHelpSeperator1.Text = "-";
			// 
			// mnuHelpRegister
			// 
			this.mnuHelpRegister.Index = 3;
			this.mnuHelpRegister.Text = "Register...";
			this.mnuHelpRegister.Click += new System.EventHandler(this.mnuHelpRegister_Click);
			// 
			// mnuHelpViewLicense
			// 
			this.mnuHelpViewLicense.Index = 4;
			this.mnuHelpViewLicense.Text = "View License...";
			this.mnuHelpViewLicense.Click += new System.EventHandler(this.mnuHelpViewLicense_Click);
			// 
			// mnuHelpSeperator2
			// 
			this.mnuHelpSeperator2.Index = 5;
			this.mnuHelpSeperator2.Text = "-";
			// 
			// mnuHelpAbout
			// 
			this.mnuHelpAbout.Index = 6;
			this.mnuHelpAbout.Text = "About...";
			this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.ImageList = this.imageList1;
			this.tabControl1.Location = new System.Drawing.Point(4, 0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(332, 305);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.InputBox);
			this.tabPage1.ImageIndex = 3;
			this.tabPage1.Location = new System.Drawing.Point(4, 23);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(324, 278);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Input";
			// 
			// InputBox
			// 
			this.InputBox.ContextMenu = this.contextBox;
			this.InputBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.InputBox.Document = new ActiproSoftware.SyntaxEditor.Document();
			this.InputBox.Document.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
			this.InputBox.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.InputBox.IndentationGuidesVisible = false;
			this.InputBox.LineNumberMarginVisible = true;
			this.InputBox.LineNumberMarginWidth = 30;
			this.InputBox.Location = new System.Drawing.Point(0, 0);
			this.InputBox.Name = "InputBox";
			this.InputBox.PrintSettings.DocumentTitle = "";
			this.InputBox.Size = new System.Drawing.Size(324, 278);
			this.InputBox.TabIndex = 0;
			this.InputBox.WhitespaceSpaceForeColor = System.Drawing.Color.Gainsboro;
			this.InputBox.WhitespaceTabForeColor = System.Drawing.Color.Gainsboro;
			this.InputBox.IndicatorMarginClick += new ActiproSoftware.SyntaxEditor.IndicatorMarginClickEventHandler(this.InputBox_IndicatorMarginClick);
			this.InputBox.DocumentTextChanged += new ActiproSoftware.SyntaxEditor.DocumentModificationEventHandler(this.InputBox_DocumentTextChanged);
			this.InputBox.TextChanged += new System.EventHandler(this.InputBox_TextChanged);
			this.InputBox.DocumentSyntaxLanguageLoaded += new ActiproSoftware.SyntaxEditor.SyntaxLanguageEventHandler(this.InputBox_DocumentSyntaxLanguageLoading);
			// 
			// contextBox
			// 
			this.contextBox.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.contextBoxUndo,
																					   this.contextBoxRedo,
																					   this.contextBoxSeperator1,
																					   this.contextBoxCut,
																					   this.contextBoxCopy,
																					   this.contextBoxPaste,
																					   this.contextBoxDelete,
																					   this.contextBoxSeperator2,
																					   this.contextBoxFind,
																					   this.contextBoxFindNext,
																					   this.contextBoxReplace,
																					   this.contextBoxSeperator3,
																					   this.contextBoxSelectAll});
			this.contextBox.Popup += new System.EventHandler(this.contextBox_Popup);
			// 
			// contextBoxUndo
			// 
			this.contextBoxUndo.Index = 0;
			this.contextBoxUndo.Text = "Undo";
			this.contextBoxUndo.Visible = false;
			// 
			// contextBoxRedo
			// 
			this.contextBoxRedo.Index = 1;
			this.contextBoxRedo.Text = "Redo";
			this.contextBoxRedo.Visible = false;
			// 
			// contextBoxSeperator1
			// 
			this.contextBoxSeperator1.Index = 2;
			this.contextBoxSeperator1.Text = "-";
			this.contextBoxSeperator1.Visible = false;
			// 
			// contextBoxCut
			// 
			this.contextBoxCut.Index = 3;
			this.contextBoxCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.contextBoxCut.Text = "Cut";
			this.contextBoxCut.Click += new System.EventHandler(this.contextBoxCut_Click);
			// 
			// contextBoxCopy
			// 
			this.contextBoxCopy.Index = 4;
			this.contextBoxCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.contextBoxCopy.Text = "Copy";
			this.contextBoxCopy.Click += new System.EventHandler(this.contextBoxCopy_Click);
			// 
			// contextBoxPaste
			// 
			this.contextBoxPaste.Index = 5;
			this.contextBoxPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.contextBoxPaste.Text = "Paste";
			this.contextBoxPaste.Click += new System.EventHandler(this.contextBoxPaste_Click);
			// 
			// contextBoxDelete
			// 
			this.contextBoxDelete.Index = 6;
			this.contextBoxDelete.Text = "Delete";
			this.contextBoxDelete.Visible = false;
			// 
			// contextBoxSeperator2
			// 
			this.contextBoxSeperator2.Index = 7;
			this.contextBoxSeperator2.Text = "-";
			this.contextBoxSeperator2.Visible = false;
			// 
			// contextBoxFind
			// 
			this.contextBoxFind.Index = 8;
			this.contextBoxFind.Text = "Find";
			this.contextBoxFind.Visible = false;
			// 
			// contextBoxFindNext
			// 
			this.contextBoxFindNext.Index = 9;
			this.contextBoxFindNext.Text = "Find Next";
			this.contextBoxFindNext.Visible = false;
			// 
			// contextBoxReplace
			// 
			this.contextBoxReplace.Index = 10;
			this.contextBoxReplace.Text = "Replace";
			this.contextBoxReplace.Visible = false;
			// 
			// contextBoxSeperator3
			// 
			this.contextBoxSeperator3.Index = 11;
			this.contextBoxSeperator3.Text = "-";
			// 
			// contextBoxSelectAll
			// 
			this.contextBoxSelectAll.Index = 12;
			this.contextBoxSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.contextBoxSelectAll.Text = "Select All";
			this.contextBoxSelectAll.Click += new System.EventHandler(this.contextBoxSelectAll_Click);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.OutputBox);
			this.tabPage2.ImageIndex = 1;
			this.tabPage2.Location = new System.Drawing.Point(4, 23);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(324, 278);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Output";
			// 
			// OutputBox
			// 
			this.OutputBox.ContextMenu = this.contextBox;
			this.OutputBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.OutputBox.Document = new ActiproSoftware.SyntaxEditor.Document();
			this.OutputBox.Document.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
			this.OutputBox.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.OutputBox.IndentationGuidesVisible = false;
			this.OutputBox.LineNumberMarginVisible = true;
			this.OutputBox.LineNumberMarginWidth = 30;
			this.OutputBox.Location = new System.Drawing.Point(0, 0);
			this.OutputBox.Name = "OutputBox";
			this.OutputBox.PrintSettings.DocumentTitle = "";
			this.OutputBox.Size = new System.Drawing.Size(324, 278);
			this.OutputBox.TabIndex = 1;
			this.OutputBox.IndicatorMarginClick += new ActiproSoftware.SyntaxEditor.IndicatorMarginClickEventHandler(this.InputBox_IndicatorMarginClick);
			this.OutputBox.DocumentTextChanged += new ActiproSoftware.SyntaxEditor.DocumentModificationEventHandler(this.OutputBox_DocumentTextChanged);
			this.OutputBox.TextChanged += new System.EventHandler(this.OutputBox_TextChanged);
			this.OutputBox.DocumentSyntaxLanguageLoaded += new ActiproSoftware.SyntaxEditor.SyntaxLanguageEventHandler(this.InputBox_DocumentSyntaxLanguageLoading);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 305);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.sp1,
																						  this.sp2});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(492, 20);
			this.statusBar1.TabIndex = 1;
			// 
			// sp1
			// 
			this.sp1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.sp1.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.Raised;
			this.sp1.Width = 10;
			// 
			// sp2
			// 
			this.sp2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.sp2.Width = 466;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.tabControl1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(156, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(336, 305);
			this.panel1.TabIndex = 2;
			// 
			// treeView1
			// 
			this.treeView1.ContextMenu = this.contextMenu1;
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.HideSelection = false;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.LabelEdit = true;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(148, 259);
			this.treeView1.TabIndex = 0;
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyUp);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
			this.treeView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView1_AfterLabelEdit);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.ctxSourceWrite});
			this.contextMenu1.Popup += new System.EventHandler(this.ctxSourceWrite_Popup);
			// 
			// ctxSourceWrite
			// 
			this.ctxSourceWrite.Index = 0;
			this.ctxSourceWrite.Text = "Write";
			this.ctxSourceWrite.Popup += new System.EventHandler(this.ctxSourceWrite_Popup);
			this.ctxSourceWrite.Click += new System.EventHandler(this.ctxSourceWrite_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "All files|*.*";
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog1.Filter = "All files|*.*";
			// 
			// printDialog1
			// 
			this.printDialog1.Document = this.printDocument1;
			// 
			// printDocument1
			// 
			this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
			this.printPreviewDialog1.Document = this.printDocument1;
			this.printPreviewDialog1.Enabled = true;
			this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
			this.printPreviewDialog1.Location = new System.Drawing.Point(418, 54);
			this.printPreviewDialog1.MinimumSize = new System.Drawing.Size(375, 250);
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.TransparencyKey = System.Drawing.Color.Empty;
			this.printPreviewDialog1.UseAntiAlias = true;
			this.printPreviewDialog1.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.groupBox1.Controls.Add(this.tabPage3);
			this.groupBox1.Controls.Add(this.tabPage4);
			this.groupBox1.Controls.Add(this.tabPage5);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Left;
			this.groupBox1.ImageList = this.imageList1;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Multiline = true;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.SelectedIndex = 0;
			this.groupBox1.Size = new System.Drawing.Size(156, 305);
			this.groupBox1.TabIndex = 5;
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.treeView2);
			this.tabPage3.ImageIndex = 6;
			this.tabPage3.Location = new System.Drawing.Point(4, 4);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(148, 259);
			this.tabPage3.TabIndex = 0;
			this.tabPage3.Text = "AutoFill";
			// 
			// treeView2
			// 
			this.treeView2.ContextMenu = this.contextAutoFill;
			this.treeView2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView2.Location = new System.Drawing.Point(0, 0);
			this.treeView2.Name = "treeView2";
			this.treeView2.Size = new System.Drawing.Size(148, 259);
			this.treeView2.TabIndex = 0;
			// 
			// contextAutoFill
			// 
			this.contextAutoFill.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.contextAutofillInsert});
			this.contextAutoFill.Popup += new System.EventHandler(this.contextAutoFill_Popup);
			// 
			// contextAutofillInsert
			// 
			this.contextAutofillInsert.Index = 0;
			this.contextAutofillInsert.Text = "Insert";
			this.contextAutofillInsert.Click += new System.EventHandler(this.contextAutofillInsert_Click);
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.treeView1);
			this.tabPage4.ImageIndex = 1;
			this.tabPage4.Location = new System.Drawing.Point(4, 4);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Size = new System.Drawing.Size(148, 259);
			this.tabPage4.TabIndex = 1;
			this.tabPage4.Text = "Source";
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.treeView3);
			this.tabPage5.ImageIndex = 4;
			this.tabPage5.Location = new System.Drawing.Point(4, 4);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Size = new System.Drawing.Size(148, 259);
			this.tabPage5.TabIndex = 2;
			this.tabPage5.Text = "XML";
			// 
			// treeView3
			// 
			this.treeView3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView3.Location = new System.Drawing.Point(0, 0);
			this.treeView3.Name = "treeView3";
			this.treeView3.Size = new System.Drawing.Size(148, 259);
			this.treeView3.TabIndex = 0;
			this.treeView3.Xml = null;
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(156, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 305);
			this.splitter1.TabIndex = 6;
			this.splitter1.TabStop = false;
			this.splitter1.DoubleClick += new System.EventHandler(this.splitter1_DoubleClick);
			// 
			// menuimgs
			// 
			this.menuimgs.ImageSize = new System.Drawing.Size(16, 16);
			this.menuimgs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("menuimgs.ImageStream")));
			this.menuimgs.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// pageSetupDialog1
			// 
			this.pageSetupDialog1.Document = this.printDocument1;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(492, 325);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.statusBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.Text = "Skeleton Crew 2.0";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.sp1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sp2)).EndInit();
			this.panel1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.tabPage5.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Only the first argument is used, as a file to open; any further arguments are
			// ignored.
			if (args == null || args.Length == 0)
			{
				Application.Run(new Form1());
			}
			else
			{
				Application.Run(new Form1(args[0]));
			}
		}

		internal void SetResult(string text)
		{
			// The output tab is selected before the text is set. The input capture is taken
			// afterwards, from the editor as it then stands.
			tabControl1.SelectedIndex = 1;
			// Assigning Text fires the output editor's text-change handlers before either capture
			// is taken.
			this.OutputBox.Text = text;
			// Empty editors are never captured, even when capturing is switched on.
			if (mnuOptionsCaptureInput.Checked && InputBox.Text != string.Empty)
			{
				// The test reads the menu item's Checked state, not the captureinput field, so the
				// menu is what decides.
				strings.Add(new StringCapture(CaptureType.Input, this.InputBox.Text));
			}
			if (mnuOptionsCaptureOutput.Checked && OutputBox.Text != string.Empty)
			{
				// Example: with both options checked, input "a" and output "b", two captures are
				// appended, Input first and then Output.
				strings.Add(new StringCapture(CaptureType.Output, this.OutputBox.Text));
			}
		}

		internal void SetStatus(string text, int icon)
		{
			// Callers pass imageList1 indexes: StartProgress passes 0 and a successful HTMLize
			// passes 4. A bad index gives a null icon, which clears the panel's icon.
			statusBar1.Panels[0].Icon = GetIcon(icon);
			statusBar1.Panels[0].Text = text;
		}

		/// <summary>
		/// An index outside imageList1 yields null, so the status panel loses its icon rather than
		/// throwing.
		/// </summary>
		private Icon GetIcon(int ndx)
		{
			Icon ret = null;
			try
			{
				// The image is cast to Bitmap and turned into an icon through a native handle. A
				// failed cast ends in the same empty catch as a bad index.
				ret = Icon.FromHandle(((Bitmap) imageList1.Images[ndx]).GetHicon());
			}
			catch { }
			return ret;
		}

		/// <summary>
		/// True while the input tab is selected.
		/// </summary>
		internal bool FirstTab()
		{
			return tabControl1.SelectedIndex == 0;
		}

		/// <summary>
		/// The tree pane and splitter are toggled together and the menu check follows them, so all
		/// three must stay in step.
		/// </summary>
		internal void ToggleTree()
		{
			// toggle tree show
			groupBox1.Visible = !groupBox1.Visible;
			splitter1.Visible = !splitter1.Visible;
			this.mnuViewTree.Checked = !this.mnuViewTree.Checked;
			if (groupBox1.Visible)
			{
				// tabControl1 is shifted 4 pixels with the pane. It moves right when the pane
				// appears and back left when it hides, keeping a fixed gap beside the splitter.
				tabControl1.Location = new Point(tabControl1.Location.X + 4, tabControl1.Location.Y);
				tabControl1.Width -= 4;
				tabControl1.Invalidate();

				// With the pane shown, focus goes to the Source tree, even when another side tab
				// is selected.
				this.treeView1.Focus();
			}
			else
			{
				tabControl1.Location = new Point(tabControl1.Location.X - 4, tabControl1.Location.Y);
				tabControl1.Width += 4;
				tabControl1.Invalidate();
				// Focus moves to whichever editor is on the visible tab.
				if (tabControl1.SelectedIndex == 0)
				{
					this.InputBox.Focus();
				}
				else
				{
					this.OutputBox.Focus();
				}
			}
		}

		/// <summary>
		/// Handles the progress form's OnGotoLine event, which StartProgress subscribes once. It
		/// always targets InputBox, whatever tab was showing.
		/// </summary>
		private void GotoLine(int line, int col)
		{
			// Lines arrive 1-based from the progress form and are converted to the editor's
			// 0-based line index.
			this.InputBox.SelectedView.GoToLine(line - 1, 5);
			this.InputBox.SelectedView.EnsureVisible(line, true);
			this.tabControl1.SelectedIndex = 0;
			// Jumping to a line hides the progress window and brings the input tab forward.
			this.pf.Hide();
		}

		/// <summary>
		/// This ends progress but leaves the window visible.
		/// </summary>
		internal void FinishProgress()
		{
			if (pf != null)
			{
				pf.EndProgress();
			}
		}

		internal void StartProgress()
		{
			// Status icon 0 marks work in progress; HTMLize later sets index 4 when it succeeds.
			SetStatus("Processing...", 0);
			if (pf != null)
			{
				pf.Clear();
				// A reused window is cleared and raised above other windows before it is
				// repositioned and shown again.
				pf.BringToFront();
			}
			else
			{
				pf = new ProgressForm();
				// GotoLine is subscribed only when the progress form is first created, so reusing
				// the form never subscribes it twice.
				pf.OnGotoLine += new LineHandler(GotoLine);
			}
			// The form is centred in decimal and then truncated. For a Width of 492 and a pf.Width
			// of 300, (492 - 300) / 2 = 96, which is added to Location.X.
			pf.Location = new Point((int) ((Width - pf.Width) / 2m) + Location.X, (int) ((Height - pf.Height) / 2m) + Location.Y);
			pf.Show();
			// Refresh repaints the window at once instead of waiting for the message loop to
			// handle the paint request.
			pf.Refresh();
		}

		/// <summary>
		/// This is a no-op when progress was never started. Unlike FinishProgress, it also hides
		/// the window.
		/// </summary>
		internal void StopProgress()
		{
			if (pf == null) return;
			pf.EndProgress();
			pf.Hide();
		}

		internal void WriteFile(SourcePack sp, string path)
		{
			// The using block disposes the writer even when Write throws, so the file handle is
			// released on failure as well.
			using(StreamWriter sw = new StreamWriter(path, false))
			{
				// Line endings are normalised to CRLF: every CR is dropped, then every LF becomes
				// CRLF, so "a\r\nb\nc" is written as "a\r\nb\r\nc". The second constructor
				// argument false overwrites any existing file instead of appending.
				sw.Write(sp.Code.Replace("\r", "").Replace("\n", "\r\n"));
				sw.Flush();
				sw.Close();
			}
		}

		internal void LoadFiles(SourcePacks sps)
		{
			// The tree is rebuilt from scratch. Each pack becomes a child of one "Output" root
			// node, with the pack stored in Tag.
			treeView1.Nodes.Clear();
			// The root uses image 0 for both its normal and its selected state; each child
			// likewise uses one index for both.
			TreeNode tn = new TreeNode("Output", 0, 0);

			int p = 1;
			TreeNode child;
			foreach (SourcePack sp in sps)
			{
				// Extensions map to imageList1 indexes. Both "htm" and "html" use 5, and an
				// unknown extension falls back to the C# icon (1).
				switch (sp.LanguageDescription.FileExtension)
				{
					case "cs":
						p = 1;
						break;
					case "vb":
						p = 2;
						break;
					case "java":
						p = 11;
						break;
					case "psc":
						p = 3;
						break;
					case "xml":
						p = 4;
						break;
					case "xsd":
						p = 10;
						break;
					case "sql":
						p = 9;
						break;
					case "htm":
						p = 5;
						break;
					case "html":
						p = 5;
						break;
					default:
						p = 1;
						break;
				}

				// The node text is the pack name, and the whole SourcePack is kept in Tag so the
				// pack stays with its node.
				child = new TreeNode(sp.Name, p, p);
				child.Tag = sp;
				tn.Nodes.Add(child);
			}
			treeView1.Nodes.Add(tn);
			tn.Expand();
			// The first generated file is selected only when there is one; an empty pack list
			// leaves just the root node.
			if (tn.Nodes.Count > 0)
			{
				treeView1.SelectedNode = tn.FirstNode;
			}
			// The View > Back to Tree handler is called directly, with this form as sender, to
			// bring the tree forward after loading.
			mnuViewBackToTree_Click(this, EventArgs.Empty);
			// Index 1 of groupBox1 is the Source tab, which holds treeView1.
			groupBox1.SelectedIndex = 1;
		}

		/// <summary>
		/// This is a depth-first search that returns the first default namespace in document order,
		/// or null when none exists.
		/// </summary>
		internal string GetDefaultNamespace(XmlNode doc)
		{
			if (doc.Attributes != null)
			{
				foreach (XmlAttribute xa in doc.Attributes)
				{
					// Only an attribute named exactly "xmlns" counts; prefixed declarations are
					// left to GetNamespaces.
					if (xa.Name.Equals("xmlns")) return xa.Value;
				}
			}
			// otherwise recurse through children looking for a default namespace
			foreach (XmlNode xn in doc.ChildNodes)
			{
				// Example: for <a><b xmlns="u"/><c xmlns="v"/></a>, the root has no xmlns, b
				// returns "u", and c is never visited.
				string ns = GetDefaultNamespace(xn);
				if (ns != null) return ns;
			}
			return null;
		}

		internal void GetNamespaces(XmlNode doc, Hashtable xmlns)
		{
			if (doc.Attributes != null)
			{
				foreach (XmlAttribute xa in doc.Attributes)
				{
					if (xa.Name.StartsWith("xmlns:"))
					{
						if (xmlns == null) xmlns = new Hashtable();
						// The prefix becomes the key, so "xmlns:xs" is stored as "xs". A prefix
						// declared on two different nodes makes Hashtable.Add throw.
						xmlns.Add(xa.Name.Replace("xmlns:", string.Empty), xa.Value);
					}
				}
			}
			foreach (XmlNode xn in doc.ChildNodes)
			{
				// Each child receives the table this call holds, so one table gathers the prefixes
				// of the whole subtree in document order.
				GetNamespaces(xn, xmlns);
			}
		}

		/// <summary>
		/// Maps the current renderer to the imageList1 index used by SetLanguage, SetInputLanguage
		/// and the tab images. The checks run in order and the first match wins.
		/// </summary>
		internal int GetCodeIconIndex()
		{
			if (renderer is XmlCodeRenderer)
			{
				return 4;
			}
			if (renderer is XsdCodeRenderer)
			{
				return 10;
			}
			if (htmlize)
			{
				return 5;
			}
			// The XML and XSD renderers are tested before the htmlize flag, so they keep their own
			// icons in HTML mode. Every renderer tested after this point loses to htmlize.
			if (renderer is CSharpCodeRenderer || renderer is CSharp2CodeRenderer || renderer is DialogCodeRenderer)
			{
				return 1;
			}
			if (renderer is VBCodeRenderer || renderer is VB2CodeRenderer)
			{
				return 2;
			}
			if (renderer is SqlCodeRenderer)
			{
				return 9;
			}
			if (renderer is JavaCodeRenderer || renderer is JSharpCodeRenderer)
			{
				return 11;
			}
			if (renderer is XsltCodeRenderer)
			{
				// Example: an XSLT renderer whose Language is VBNet2 returns 2, the VB index. A
				// language missing from this switch falls through to the final return of 3.
				switch (((XsltCodeRenderer) renderer).Language)
				{
					case OutputLanguage.CSharp:
						return 1;
					case OutputLanguage.CSharp2:
						return 1;
					case OutputLanguage.Java:
						return 11;
					case OutputLanguage.PseudoNet:
						return 3;
					case OutputLanguage.SQL:
						return 9;
					case OutputLanguage.VBNet:
						return 2;
					case OutputLanguage.VBNet2:
						return 2;
					case OutputLanguage.XML:
						return 4;
					case OutputLanguage.Text:
						return 8;
				}
			}
			// Index 3 is also returned for any renderer type not tested above.
			return 3;
		}

		internal void SetInputLanguage(int ndx)
		{
			string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
			// ndx is an imageList1 index as returned by GetCodeIconIndex. HTML mode applies to
			// everything except XML (4), and index 5 always selects HTML.
			if ((htmlize && ndx != 4) || ndx == 5)
			{
				inputsavefilter = "Html files|*.html;*.htm|All files|*.*";
				InputBox.Document.Language = SyntaxLanguage.LoadFromXml(ApplicationPath + "Languages\\ActiproSoftware.Html.xml", 0);
				// The HTML language is loaded unconditionally. The other branches first compare
				// the current language key.
				this.tabControl1.TabPages[0].ImageIndex = 5;
			}
			else
			{
				switch (ndx)
				{
					case 1: // csharp
						// The save filter is reset even when the language itself is already
						// loaded.
						inputsavefilter = "C# files|*.cs|All files|*.*";
						// The language is reloaded only when its key differs, so switching between
						// outputs of the same language keeps the current document language.
						if (!InputBox.Document.Language.Key.Equals("C#"))
						{
							InputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.CSharp.xml", 0);
						}
						break;
					case 2: // vb
						inputsavefilter = "VB files|*.vb|All files|*.*";
						if (!InputBox.Document.Language.Key.Equals("VB.NET"))
						{
							InputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.VBDotNet.xml", 0);
						}
						break;
					case 11: // java
						inputsavefilter = "Java files|*.java|All files|*.*";
						if (!InputBox.Document.Language.Key.Equals("Java"))
						{
							InputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.Java.xml", 0);
						}
						break;
					case 4: // xml
						inputsavefilter = "Xml files|*.xml|All files|*.*";
						if (!InputBox.Document.Language.Key.Equals("XML"))
						{
							InputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.Xml.xml", 0);
						}
						break;
					case 9: // sql
						inputsavefilter = "SQL scripts|*.sql|All files|*.*";
						if (!InputBox.Document.Language.Key.Equals("SQL"))
						{
							InputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.SQL.xml", 0);
						}
						break;
					// XSD keeps its own save filter but is coloured with the XML language.
					case 10: // xsd -> xml
						inputsavefilter = "XSD Schemas|*.xsd|All files|*.*";
						if (!InputBox.Document.Language.Key.Equals("XML"))
						{
							InputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.Xml.xml", 0);
						}
						break;
					// Any index without a case, such as 3 or 8, selects Pseudo.Net. The tab image
					// below still uses the given index, so 8 shows image 8 beside Pseudo.Net
					// colouring.
					default: // pseudo
						inputsavefilter = "Pseudo.Net files|*.psc|All files|*.*";
						if (!InputBox.Document.Language.Key.Equals("P#"))
						{
							InputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\Pseudo.Net.xml", 0);
						}
						break;
				}
				// The icon index doubles as the tab image index, so it must stay in step with the
				// image order in imageList1.
				tabControl1.TabPages[0].ImageIndex = ndx;
			}
		}

		internal void SetLanguage(int ndx)
		{
			string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
			// Same rule as SetInputLanguage, applied to the output editor and its save filter.
			if ((htmlize && ndx != 4) || ndx == 5)
			{
				outputsavefilter = "Html files|*.html;*.htm|All files|*.*";
				OutputBox.Document.Language = SyntaxLanguage.LoadFromXml(ApplicationPath + "Languages\\ActiproSoftware.Html.xml", 0);
				this.tabControl1.TabPages[1].ImageIndex = 5;
			}
			else
			{
				switch (ndx)
				{
					case 1: // csharp
						outputsavefilter = "C# files|*.cs|All files|*.*";
						if (!OutputBox.Document.Language.Key.Equals("C#"))
						{
							OutputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.CSharp.xml", 0);
						}
						break;
					case 2: // vb
						outputsavefilter = "VB files|*.vb|All files|*.*";
						if (!OutputBox.Document.Language.Key.Equals("VB.NET"))
						{
							OutputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.VBDotNet.xml", 0);
						}
						break;
					case 11: // java
						outputsavefilter = "Java files|*.java|All files|*.*";
						if (!OutputBox.Document.Language.Key.Equals("Java"))
						{
							OutputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.Java.xml", 0);
						}
						break;
					case 4: // xml
						outputsavefilter = "Xml files|*.xml|All files|*.*";
						if (!OutputBox.Document.Language.Key.Equals("XML"))
						{
							OutputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.Xml.xml", 0);
						}
						break;
					case 9: // sql
						outputsavefilter = "SQL scripts|*.sql|All files|*.*";
						if (!OutputBox.Document.Language.Key.Equals("SQL"))
						{
							OutputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.SQL.xml", 0);
						}
						break;
					case 10: // xsd -> xml
						// Example: ndx 10 while the output language key is already XML changes
						// only the filter, to XSD Schemas, and the tab image, to 10.
						outputsavefilter = "XSD Schemas|*.xsd|All files|*.*";
						if (!OutputBox.Document.Language.Key.Equals("XML"))
						{
							OutputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\ActiproSoftware.Xml.xml", 0);
						}
						break;
					default: // pseudo
						outputsavefilter = "Pseudo.Net files|*.psc|All files|*.*";
						if (!OutputBox.Document.Language.Key.Equals("P#"))
						{
							OutputBox.Document.Language = SyntaxLanguage.LoadFromXml(path + "Languages\\Pseudo.Net.xml", 0);
						}
						break;
				}
				// Tab 1 is the output page; in HTML mode the branch above sets image 5 instead.
				tabControl1.TabPages[1].ImageIndex = ndx;
			}
		}

		internal void HTMLize(LanguageDescription lang)
		{
			try
			{
				// A separate HtmlCodeGenerator is used, so the renderer field and its settings are
				// left unchanged.
				HtmlCodeGenerator hg = new HtmlCodeGenerator();
				hg.LanguageDescription = lang;
				// Normal mode is used because the HTML generator produces the markup itself.
				hg.RenderMode = RenderMode.ByPackage; // don't need to html encode
				// Any "*" in the output tab's title is stripped before the title is used as the
				// pack name.
				string nm = ((tabControl1.TabPages[1].Text).Replace("*", string.Empty));
				// The source is the whole input editor text, wrapped in one SourcePack that is
				// tagged with the chosen language.
				hg.Code = new SourcePack(nm, this.InputBox.Text);
				hg.Code.LanguageDescription = lang;
				SourcePacks sps = hg.Render();
				// A render that returns no packs produces empty output rather than an exception.
				string strRet = sps != null && sps.Count > 0 ? sps[0].Code : string.Empty;

				// An extension without a case below, such as "htm", leaves img at 8.
				int img = 8; // html
				switch (lang.FileExtension)
				{
					case "cs": // c#
						img = 1;
						break;
					case "vb": // vb.net
						img = 2;
						break;
					case "psc": // pseudo
						img = 3;
						break;
					case "xml":
						img = 4;
						break;
					case "sql":
						img = 9;
						break;
					case "xsd":
						img = 10;
						break;
					default:
						break;
				}
				// The input tab icon shows the source language. The output side is switched to
				// HTML.
				tabControl1.TabPages[0].ImageIndex = img;
				// SetLanguage(5) selects HTML for the output editor and sets tab 1's image to 5.
				// The next two lines then narrow the save filter to *.html and load the HTML
				// language a second time.
				SetLanguage(5); // html
				outputsavefilter = "HTML files|*.html|All files|*.*";
				this.OutputBox.Document.Language = SyntaxLanguage.LoadFromXml(ApplicationPath + "Languages\\ActiproSoftware.Html.xml", 0);
				// SetResult also switches to the output tab and records captures of both editors,
				// as the options set.
				SetResult(strRet);
				SetStatus("Completed.", 4);
			}
			catch(Exception e)
			{
				// On failure the output editor is left unchanged; the message goes to the status
				// bar and the exception to the log.
				SetStatus(e.Message, 0);
                Log(e);
			}
		}

		#region Events

		/// <summary>
		/// Every method in this region only forwards to a handler object. InitializeComponent and
		/// the constructor subscribe these form methods, so renaming one means updating its
		/// subscription too.
		/// </summary>
		internal void InputBox_TextChanged(object sender, EventArgs e)
		{
            texthandlers.InputBox_TextChanged(sender, e);
        }

		internal void OutputBox_TextChanged(object sender, EventArgs e)
		{
            texthandlers.OutputBox_TextChanged(sender, e);
        }
 
        internal void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            sourcehandlers.treeView1_MouseDown(sender, e);
		}
 
        internal void treeView1_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            sourcehandlers.treeView1_BeforeSelect(sender, e);
		}
		 
        internal void treeView1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            sourcehandlers.treeView1_KeyUp(sender, e);
		}
 
        internal void treeView1_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            sourcehandlers.treeView1_AfterLabelEdit(sender, e);
        }
 
        internal void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            sourcehandlers.treeView1_AfterSelect(sender, e);
        }
		
		internal void OnProgress(object sender, DralaLin.Code.Generation.ProgressArgs pas)
        {
            renderhandlers.OnProgress(sender, pas);
		}
		
		/// <summary>
		/// The print document's BeginPrint and PrintPage handlers have empty bodies. File &gt;
		/// Print and Print Preview go through the editor's own printing instead.
		/// </summary>
		internal void printDocument1_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
        }
		 
        internal void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
		}

		internal void splitter1_DoubleClick(object sender, System.EventArgs e)
		{
            mischandlers.splitter1_DoubleClick(sender, e);
		}
	
		internal void Form1_Load(object sender, System.EventArgs e)
		{
            // Load and Closing both go to mischandlers, so startup and shutdown work lives there.
            mischandlers.Form1_Load(sender, e);
		}

        internal void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mischandlers.Form1_Closing(sender, e);
		}

		internal void OnModifier(MessageArgs ma)
        {
            autohandlers.OnModifier(ma);
        }
		
		internal void OnTypeTemplate(MessageArgs ma)
        {
            autohandlers.OnTypeTemplate(ma);
        }
		
		internal void OnMemberTemplate(MessageArgs ma)
        {
            autohandlers.OnMemberTemplate(ma);
        }

		#endregion
		#region Menu event handlers

		/// <summary>
		/// These forward to menuhandler and add no work of their own. Only mnuToolsXMLizeText_Click
		/// below chains two handler calls.
		/// </summary>
		internal void mnuViewTree_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuViewTree_Click(sender, e);
		}
		
		internal void mnuViewBackToTree_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuViewBackToTree_Click(sender, e);
		}
		
		internal void mnuHelpAbout_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuHelpAbout_Click(sender, e);
		}
		
		internal void mnuViewShowCaptures_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuViewShowCaptures_Click(sender, e);
		}
		
		internal void mnuViewSwitch_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuViewSwitch_Click(sender, e);
		}

		internal void mnuViewBackToInput_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuViewBackToInput_Click(sender, e);
		}
		
		internal void mnuViewBackToOutput_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuViewBackToOutput_Click(sender, e);
		}
		
		internal void mnuOptionsWordWrap_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuOptionsWordWrap_Click(sender, e);
		}

		internal void mnuOptionsCaptureInput_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuOptionsCaptureInput_Click(sender, e);
		}

		internal void mnuOptionsCaptureOutput_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuOptionsCaptureOutput_Click(sender, e);
		}

		internal void mnuFileExit_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuFileExit_Click(sender, e);
		}
		
		#endregion

		internal void mnuFileOpen_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuFileOpen_Click(sender, e);
        }
		
		internal void mnuFileSave_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuFileSave_Click(sender, e);
		}

		internal void mnuFileSaveAs_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuFileSaveAs_Click(sender, e);
		}

		internal void mnuFileNew_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuFileNew_Click(sender, e);
		}

		/// <summary>
		/// This is the Click handler of the View &gt; Messages item (F8), as subscribed in
		/// InitializeComponent.
		/// </summary>
		internal void mnuOptionsSeperator2_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuOptionsSeperator2_Click(sender, e);
		}

		internal void mnuToolsXmlModel_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsXmlModel_Click(sender, e);
		}

		internal void mnuToolsPsuedoModel_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsPsuedoModel_Click(sender, e);
		}
		
		internal void mnuOptionsRenderer_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuOptionsRenderer_Click(sender, e);
		}

		internal void ctxSourceWrite_Click(object sender, System.EventArgs e)
        {
            menuhandler.ctxSourceWrite_Click(sender, e);
		}
		
		internal void ctxSourceWrite_Popup(object sender, System.EventArgs e)
        {
            menuhandler.ctxSourceWrite_Popup(sender, e);
		}
		 
		internal void mnuFileWriteFiles_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuFileWriteFiles_Click(sender, e);
		}

		/// <summary>
		/// Popup is raised each time the File menu opens, before its items are shown.
		/// </summary>
		internal void mnuFile_Popup(object sender, System.EventArgs e)
        {
            menuhandler.mnuFile_Popup(sender, e);
		}
				
		/// <summary>
		/// A fresh dialog is bound to the active editor's own print document each time, so page
		/// settings apply to that editor only.
		/// </summary>
		private void mnuFilePageSettings_Click(object sender, System.EventArgs e)
        {
			PageSetupDialog p = new PageSetupDialog();
			p.Document = CurrentEditor.PrintSettings.PrintDocument;
			// Changes made in the dialog are written to the page settings of that editor's
			// PrintDocument.
			p.ShowDialog(this);
		}
		
		private void mnuFilePrintPreview_Click(object sender, System.EventArgs e)
        {
			// Preview and print both act on CurrentEditor, not on printDocument1.
			this.CurrentEditor.PrintPreview();
		}
		
		private void mnuFilePrint_Click(object sender, System.EventArgs e)
        {
			this.CurrentEditor.Print(true);
		}

		internal void mnuViewAutofill_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuViewAutofill_Click(sender, e);
		}
				
		internal void mnuTools_Popup(object sender, System.EventArgs e)
        {
            menuhandler.mnuTools_Popup(sender, e);
		}

		internal void mnuToolsStringBuilder_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsStringBuilder_Click(sender, e);
		}

		internal void mnuToolsXMLizeText_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsXMLizeText_Click(sender, e);
			// Formatting runs straight after XMLizing, so the converted text is also indented.
			menuhandler.mnuToolsFormatXML_Click(sender, e);
		}
		
		internal void mnuToolsFormatXML_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsFormatXML_Click(sender, e);
		}

		internal void mnuToolsUnFormatXML_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsUnFormatXML_Click(sender, e);
		}

		internal void mnuToolsScriptStoredProc_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsScriptStoredProc_Click(sender, e);
		}

		internal void mnuToolsHTMLizeXML_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsHTMLizeXML_Click(sender, e);
		}
		
		internal void mnuToolsHTMLizeCs_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsHTMLizeCs_Click(sender, e);
		}
		
		internal void mnuToolsHTMLizePseudo_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsHTMLizePseudo_Click(sender, e);
		}
		
		internal void mnuToolsHTMLizeVb_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsHTMLizeVb_Click(sender, e);
		}

		private void mnuToolsHTMLizeJava_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsHTMLizeJava_Click(sender, e);
		}
		 
		private void mnuToolsHTMLizeSql_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsHTMLizeSql_Click(sender, e);
        }
		
		internal void mnuOptionsFont_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuOptionsFont_Click(sender, e);
		}
		
		internal void mnuHelpPseudo_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuHelpPseudo_Click(sender, e);
		}
		
		internal void mnuHelpSkeletonCrew_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuHelpSkeletonCrew_Click(sender, e);
		}

		internal void mnuEditIncreaseIndent_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuEditIncreaseIndent_Click(sender, e);
		}
		
		internal void mnuEditDecreaseIndent_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuEditDecreaseIndent_Click(sender, e);
		}
		
		internal void mnuEdit_Popup(object sender, System.EventArgs e)
        {
            menuhandler.mnuEdit_Popup(sender, e);
		}

		internal void mnuEditFindNext_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuEditFindNext_Click(sender, e);
		}

		internal void mnuEditFind_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuEditFind_Click(sender, e);
		}

		internal void mnuEditReplace_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuEditReplace_Click(sender, e);
		}

		internal void search_FindSelected(TextFind find)
        {
        }

		internal void mnuToolsValidateSchema_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsValidateSchema_Click(sender, e);
        }

		internal void mnuToolsDatabaseModel_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsDatabaseModel_Click(sender, e);
		}

		internal void mnuHelpRegister_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuHelpRegister_Click(sender, e);
		}

		internal void mnuHelpViewLicense_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuHelpViewLicense_Click(sender, e);
		}

		internal void mnuToolsDeserializeModel_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsDeserializeModel_Click(sender, e);
		}

		private void contextAutofillInsert_Click(object sender, System.EventArgs e)
		{
			// Insert hands off to the AutoFill control's Fire method. The Popup handler below
			// decides whether this item is enabled.
			treeView2.Fire();
		}

		private void contextAutoFill_Popup(object sender, System.EventArgs e)
		{
			// Insert is offered only when the AutoFill node under the menu is a template node.
			contextAutofillInsert.Enabled = this.treeView2.IsTemplateNode;
		}

		private void contextBox_Popup(object sender, System.EventArgs e)
		{
			// Both editors share this menu, so its state follows CurrentEditor. Cut, Copy and
			// Delete require a selection, and Paste requires text on the clipboard.
			contextBoxCut.Enabled = this.CurrentEditor.SelectedView.SelectedText.Length > 0;
			contextBoxCopy.Enabled = contextBoxCut.Enabled;
			contextBoxDelete.Enabled = contextBoxCut.Enabled;
			// Paste is enabled only when the clipboard holds data that can be read as a string.
			contextBoxPaste.Enabled = Clipboard.GetDataObject().GetDataPresent(typeof(string));
		}

		private void contextBoxCut_Click(object sender, System.EventArgs e)
		{
			// Cut, copy, paste and select all act on CurrentEditor's selected view, so the shared
			// menu affects the visible editor.
			this.CurrentEditor.SelectedView.CutToClipboard();
		}

		private void contextBoxCopy_Click(object sender, System.EventArgs e)
		{
			this.CurrentEditor.SelectedView.CopyToClipboard();
		}

		private void contextBoxPaste_Click(object sender, System.EventArgs e)
		{
			this.CurrentEditor.SelectedView.PasteFromClipboard();
		}

		private void contextBoxSelectAll_Click(object sender, System.EventArgs e)
		{
			this.CurrentEditor.SelectedView.Selection.SelectAll();
		}

		#region Actipro
		/// <summary>
		/// Both editors raise this event whenever a language is assigned. P# reuses the C# semantic
		/// parser, and any other key, such as XML, gets no parser.
		/// </summary>
		private void InputBox_DocumentSyntaxLanguageLoading(object sender, SyntaxLanguageEventArgs e)
		{
			switch (e.Language.Key)
			{
				case "C#":
					// Each load creates a fresh parser object for the language instance being
					// loaded.
					e.Language.SemanticParser = new PseudoPad.SemanticCSharpParser();
					break;
				case "CSS":
					e.Language.SemanticParser = new PseudoPad.SemanticCssParser();
					break;
				case "HTML":
					e.Language.SemanticParser = new PseudoPad.SemanticHtmlParser();
					break;
				case "Java":
					e.Language.SemanticParser = new PseudoPad.SemanticJavaParser();
					break;
				case "JScript":
					e.Language.SemanticParser = new PseudoPad.SemanticJScriptParser();
					break;
				case "SQL":
					e.Language.SemanticParser = new PseudoPad.SemanticSqlParser();
					break;
				case "VB.NET":
					e.Language.SemanticParser = new PseudoPad.SemanticVBDotNetParser();
					break;
				case "P#":
					e.Language.SemanticParser = new PseudoPad.SemanticCSharpParser();
					break;
				default:
					break;
			}
		}
		#endregion

		#region boring 2
		private void mnuEditToggleBookmark_Click(object sender, System.EventArgs e)
        {
            // The bookmark menu commands forward to menuhandler, while margin clicks are handled
            // directly in this form below.
            menuhandler.mnuEditToggleBookmark_Click(sender, e);
        }

		private void mnuEditPrevBookmark_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuEditPrevBookmark_Click(sender, e);
		}

		private void mnuEditNextBookmark_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuEditNextBookmark_Click(sender, e);
		}

		private void mnuEditClearBookmarks_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuEditClearBookmarks_Click(sender, e);
		}

		/// <summary>
		/// Both editors share this handler. It acts on CurrentEditor, the editor on the visible
		/// tab, toggling the bookmark on the clicked line.
		/// </summary>
		private void InputBox_IndicatorMarginClick(object sender, ActiproSoftware.SyntaxEditor.IndicatorMarginClickEventArgs e)
		{
			if (this.CurrentEditor.Document.Lines[e.LineIndex].Indicators.Contains(BookmarkIndicator.DefaultName))
			{
				this.CurrentEditor.Document.Lines[e.LineIndex].Indicators.Clear(BookmarkIndicator.DefaultName);
			}
			else
			{
				this.CurrentEditor.Document.Indicators.Add(new BookmarkIndicator(), e.LineIndex);
			}
		}

		private void mnuEditToUppercase_Click(object sender, System.EventArgs e)
		{
			// The casing change applies to the selection in the current editor's selected view.
			this.CurrentEditor.SelectedView.ChangeCharacterCasing(CharacterCasing.Upper);
		}

		private void mnuEditToLowercase_Click(object sender, System.EventArgs e)
		{
			this.CurrentEditor.SelectedView.ChangeCharacterCasing(CharacterCasing.Lower);
		}

		private void mnuToolsApplyTemplate_Click(object sender, System.EventArgs e)
        {
            menuhandler.mnuToolsApplyTemplate_Click(sender, e);
		}

		private void InputBox_DocumentTextChanged(object sender, ActiproSoftware.SyntaxEditor.DocumentModificationEventArgs e)
		{
			// The document's text-changed event goes to the same handler method as the control's
			// TextChanged event, so that method receives both.
			texthandlers.InputBox_TextChanged(sender, e);
		}

		private void OutputBox_DocumentTextChanged(object sender, ActiproSoftware.SyntaxEditor.DocumentModificationEventArgs e)
		{
			texthandlers.OutputBox_TextChanged(sender, e);
		}


		private void mnuEditToggleFolding_Click(object sender, System.EventArgs e)
		{
			// FindNodeRecursive returns the outlining node that contains the caret offset, or null
			// when no region covers it.
			OutliningNode on = this.CurrentEditor.Document.Outlining.RootNode.FindNodeRecursive(this.CurrentEditor.Caret.Offset);
			if (on != null)
			{
				on.ToggleExpansion();
			}
			else
			{
				// When the caret sits just past a region, offset - 1 still finds that region. At
				// offset 0 there is no earlier character, so nothing is toggled.
				if (this.CurrentEditor.Caret.Offset > 0)
				{
					on = this.CurrentEditor.Document.Outlining.RootNode.FindNodeRecursive(this.CurrentEditor.Caret.Offset - 1);
					if (on != null)
					{
						on.ToggleExpansion();
					}
				}
			}
		}

		private void mnuEditToggleAllFolding_Click(object sender, System.EventArgs e)
		{
			// With no outlining nodes the default is true, so the command collapses everything,
			// which leaves nothing to change.
			bool beExpanded = true;
			if (this.CurrentEditor.Document.Outlining.RootNode.Count > 0)
			{
				beExpanded = this.CurrentEditor.Document.Outlining.RootNode[0].Expanded;
			}
			// The node at the caret overrides the first top-level node when deciding direction,
			// with the same one-character look-back used by toggle folding.
			OutliningNode on = this.CurrentEditor.Document.Outlining.RootNode.FindNodeRecursive(this.CurrentEditor.Caret.Offset);
			if (on != null)
			{
				beExpanded = on.Expanded;
			}
			else
			{
				if (this.CurrentEditor.Caret.Offset > 0)
				{
					on = this.CurrentEditor.Document.Outlining.RootNode.FindNodeRecursive(this.CurrentEditor.Caret.Offset - 1);
					if (on != null)
					{
						beExpanded = on.Expanded;
					}
				}
			}
			// Every region moves the same way: all regions collapse when the chosen node was
			// expanded, otherwise all expand.
			if (beExpanded)
			{
				// Example: with the caret inside an expanded region, CollapseDescendants folds
				// every region. With the caret outside all regions and the first top-level region
				// collapsed, ExpandDescendants opens them all.
				this.CurrentEditor.Document.Outlining.RootNode.CollapseDescendants();
			}
			else
			{
				this.CurrentEditor.Document.Outlining.RootNode.ExpandDescendants();
			}
		}

        #endregion
    }
}
