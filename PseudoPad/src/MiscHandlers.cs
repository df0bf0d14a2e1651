/*
 * Restores the main window's bounds, menu toggles, editor font and code renderer from Config.xml
 * beside the executable when the form loads, and writes the same settings back when it closes.
 * Form1_Load and Form1_Closing share the sbc object: Load replaces it with what was read, and
 * Closing copies the form's current state into it and serializes it to the same path. The renderer
 * is chosen by a type code string such as "CS" or "SQL", and its options are stored as name/value
 * string pairs that Load parses back, so the codes and names written in Closing must match those
 * read in Load. Menu-driven settings are applied by setting each menu check to the opposite of the
 * saved value and then calling the matching MenuHandlers click handler.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using System.Drawing;
using System.Xml.Xsl;
using System.Xml.XPath;


using DralaLin.Code;
using DralaLin.Code.Generation;
using DralaLin.Code.CSharp;
using DralaLin.Code.Java;
using DralaLin.Code.VBNet;
using DralaLin.Code.Pseudo.Net;
using DralaLin.Code.Sql;
using DralaLin.Code.Xml;
using DralaLin.Code.Xsd;
using DralaLin.Code.Xslt;

namespace PseudoPad
{
	/// <summary>
	/// Event handlers for the main form that are not menu or renderer specific; each handler works
	/// on the Form1 instance held in frm.
	/// </summary>
	public class MiscHandlers
	{

		/// <summary>
		/// The form whose controls and public fields every handler reads and writes.
		/// </summary>
		private Form1 frm;

		/// <summary>
		/// Used to reuse the menu click logic during load and to save files during close.
		/// </summary>
		private MenuHandlers menuhandler;

		/// <summary>
		/// Supplies the OnProgress handler that Form1_Load attaches to the configured renderer.
		/// </summary>
		private RendererHandlers renderhandlers;

		/// <summary>
		/// Settings loaded in Form1_Load and updated and written in Form1_Closing; the initial
		/// empty instance is replaced by whatever ReadFile returns.
		/// </summary>
		AppWindowConfig sbc = new AppWindowConfig();

		/// <summary>
		/// This constructor leaves frm, menuhandler and renderhandlers null, and setting Form later
		/// does not create the two handler objects.
		/// </summary>
		public MiscHandlers()
		{

		}

		public Form1 Form {
			get { return frm; } set { frm = value; }
		}
		
		/// <summary>
		/// The form must be stored before the two handler objects are built, because both are
		/// constructed from it.
		/// </summary>
		public MiscHandlers(Form1 frm)
		{
			this.frm = frm;
			this.menuhandler = new MenuHandlers(frm);
			this.renderhandlers = new RendererHandlers(frm);
		}

		/// <summary>
		/// Double-clicking the splitter shows or hides the tree panel through the form's
		/// ToggleTree.
		/// </summary>
		internal void splitter1_DoubleClick(object sender, System.EventArgs e)
		{
			frm.ToggleTree();
		}


		/// <summary>
		/// Runs when the form first loads; each saved value overrides the designer default, and a
		/// missing or unreadable config leaves all defaults in place.
		/// </summary>
		internal void Form1_Load(object sender, System.EventArgs e)
		{
			if(frm.die)
				Application.Exit();

			// The config is always looked for in the executable's directory, not the current
			// working directory, so it is the same file that Form1_Closing writes.
			string path = Path.GetDirectoryName(Application.ExecutablePath) + "\\Config.xml";

			sbc = AppWindowConfigSerializer.ReadFile(path);

			//check to see if file properly loaded, if not stop here
			if (sbc == null)
			{
				// Returning here skips every later step, including renderer setup and giving focus
				// to the input box.
				return;
			}

			// Manual start position is required, otherwise Windows Forms ignores the Location
			// assigned below and places the form itself.
			frm.StartPosition = FormStartPosition.Manual;

			frm.groupBox1.Width = sbc.AppWindow.TreeDisplay.Width;
				
			frm.WindowState = sbc.AppWindow.State;

			frm.Location = new Point(sbc.AppWindow.Location.X,sbc.AppWindow.Location.Y);	
			

			frm.Size = new Size(sbc.AppWindow.Size.Width,sbc.AppWindow.Size.Height);

			// The tree starts visible, so the view-tree handler is only called when the saved
			// state is unchecked, to hide it.
			if(sbc["TreeDisplay"].Checked == false)
			{
				menuhandler.mnuViewTree_Click(sender,e);
			}

			//Both captureinput and captureoutput get inverted because the handler toggles them off - 
			//this function must be called before the toggle function

			frm.mnuOptionsCaptureInput.Checked = !sbc["CaptureInput"].Checked;

			// The form's captureinput flag is given the same inverted value so that it agrees with
			// the menu check before the handler flips both.
			frm.captureinput = frm.mnuOptionsCaptureInput.Checked;

			menuhandler.mnuOptionsCaptureInput_Click(sender,e);

			frm.mnuOptionsCaptureOutput.Checked = !sbc["CaptureOutput"].Checked;

			frm.captureoutput = frm.mnuOptionsCaptureOutput.Checked;

			menuhandler.mnuOptionsCaptureOutput_Click(sender,e);

			// Word wrap follows the same invert-then-click pattern, but no form field is set here,
			// so the handler alone applies the change.
			frm.mnuOptionsWordWrap.Checked = !sbc["WordWrap"].Checked;

			menuhandler.mnuOptionsWordWrap_Click(sender,e);

			if(sbc.Font != null)
			{
				// The Font constructor throws, for example, on a size of zero or less; the empty
				// catch then keeps the designer fonts for both boxes.
				try
				{
					// Input and output boxes always get the same font, and Form1_Closing saves
					// only the input box font.
					frm.InputBox.Font = new Font(sbc.Font.Name, sbc.Font.Size);

					frm.OutputBox.Font = new Font(sbc.Font.Name, sbc.Font.Size);
				}
				catch
				{

				}
			}


			frm.htmlize = sbc.Renderer.HTMLize;

			frm.xmlserialize = sbc.Renderer.XMLSerialize;



			// The type code picks one renderer class; a code that matches no case leaves
			// frm.renderer as it was, and the shared RenderMode and IndentString settings below
			// are still applied to it.
			if (sbc.Renderer != null)
			{
				try
				{
					switch(sbc.Renderer.Type)
					{
						case ("CS"):
						{
							frm.renderer = new CSharpCodeRenderer();

							// Each optional property is applied only when present, and its own
							// try/catch means a value that fails to parse, such as "yes" for a
							// bool, keeps that renderer's default while the other properties still
							// load.
							if (sbc.Renderer["BraceSameLine"] != null)
							{
								try
								{
									((CSharpCodeRenderer)frm.renderer).BraceSameLine = bool.Parse(sbc.Renderer["BraceSameLine"].Value);
								}
								catch { }
							}
							if (sbc.Renderer["CompactComments"] != null)
							{
								try
								{
									((CSharpCodeRenderer)frm.renderer).CompactComments = bool.Parse(sbc.Renderer["CompactComments"].Value);
								}
								catch { }
							}
							if (sbc.Renderer["DefaultComments"] != null)
							{
								try
								{
									((CSharpCodeRenderer)frm.renderer).DefaultComments = bool.Parse(sbc.Renderer["DefaultComments"].Value);
								}
								catch { }
							}
							((CSharpCodeRenderer)frm.renderer).Templates.Add(
								"collection",(Path.GetDirectoryName(Application.ExecutablePath) + "\\Templates\\TypedCollection.cs.xslt")); 

							break;
						}
						case ("VB"):
						{
							frm.renderer = new VBCodeRenderer();
							((VBCodeRenderer)frm.renderer).Templates.Add(
								"collection", (Path.GetDirectoryName(Application.ExecutablePath) + "\\Templates\\TypedCollection.vb.xslt"));


							break;
						}
						case ("Java"):
						{
							frm.renderer = new JavaCodeRenderer();

							if (sbc.Renderer["BraceSameLine"] != null)
							{
								try
								{
									((JavaCodeRenderer)frm.renderer).BraceSameLine = bool.Parse(sbc.Renderer["BraceSameLine"].Value);
								}
								catch { }
							}
							if (sbc.Renderer["DefaultComments"] != null)
							{
								try
								{
									((JavaCodeRenderer)frm.renderer).DefaultComments = bool.Parse(sbc.Renderer["DefaultComments"].Value);
								}
								catch { }
							}
							((JavaCodeRenderer)frm.renderer).Templates.Add(
								"collection",(Path.GetDirectoryName(Application.ExecutablePath) + "\\Templates\\TypedCollection.java.xslt"));

							break;
						}
						case ("PSC"):
						{
							frm.renderer = new PseudoCodeRenderer();

							// Parsed as an int, so a stored value of "4" sets the limit to 4; a
							// non-numeric value keeps the default.
							if (sbc.Renderer["MaxSingleLineEnumValues"] != null)
							{
								try
								{
									((PseudoCodeRenderer)frm.renderer).MaxSingleLineEnumValues = int.Parse(sbc.Renderer["MaxSingleLineEnumValues"].Value);
								}
								catch { }
							}
							
							break;
						}
						case ("XML"):
						{
							frm.renderer = new XmlCodeRenderer();
							break;
						}
						case ("XSD"):
						{
							frm.renderer = new XsdCodeRenderer();

							if (sbc.Renderer["DefaultAttributeUse"] != null)
							{
								try
								{
									((XsdCodeRenderer)frm.renderer).DefaultAttributeUse = (AttributeUse)Enum.Parse(typeof(AttributeUse),sbc.Renderer["DefaultAttributeUse"].Value,true);
								}
								catch { }
							}
							break;
						}
						case ("SQL"):
						{
							frm.renderer = new SqlCodeRenderer();

							// This parse has no try/catch of its own, so an invalid value jumps to
							// the outer catch and skips DefaultVarcharSize, DefaultStringType,
							// RenderMode, IndentString and the remaining SQL settings.
							if (sbc.Renderer["FieldsNullable"] != null)
							{
								((SqlCodeRenderer)frm.renderer).FieldsNullable = bool.Parse(sbc.Renderer["FieldsNullable"].Value);
							}

							try
							{
								if (sbc.Renderer["DefaultVarcharSize"] != null)
								{
									((SqlCodeRenderer)frm.renderer).DefaultVarcharSize = int.Parse(sbc.Renderer["DefaultVarcharSize"].Value);
								}
							}
							catch{}
							try
							{
								if (sbc.Renderer["DefaultStringType"] != null)
								{
									((SqlCodeRenderer)frm.renderer).DefaultStringType = (SQLStringType)Enum.Parse(typeof(SQLStringType),sbc.Renderer["DefaultStringType"].Value,true);
								}
							}
							catch{}

							break;
						}
						case ("Dialog"):
						{
							frm.renderer = new DialogCodeRenderer();
							break;
						}
						case ("CS2"):
						{
							frm.renderer = new CSharp2CodeRenderer();


							if (sbc.Renderer["BraceSameLine"] != null)
							{
								try
								{
									((CSharp2CodeRenderer)frm.renderer).BraceSameLine = bool.Parse(sbc.Renderer["BraceSameLine"].Value);
								}
								catch { }
							}
							if (sbc.Renderer["CompactComments"] != null)
							{
								try
								{
									((CSharp2CodeRenderer)frm.renderer).CompactComments = bool.Parse(sbc.Renderer["CompactComments"].Value);
								}
								catch { }
							}
							if (sbc.Renderer["DefaultComments"] != null)
							{
								try
								{
									((CSharp2CodeRenderer)frm.renderer).DefaultComments = bool.Parse(sbc.Renderer["DefaultComments"].Value);
								}
								catch { }
							}

							if (sbc.Renderer["ArrayToGenericList"] != null)
							{
								try
								{
									((CSharp2CodeRenderer)frm.renderer).ArrayToGenericList = bool.Parse(sbc.Renderer["ArrayToGenericList"].Value);
								}
								catch { }
							}

							break;
						}
						case ("VB2"):
						{
							frm.renderer = new VB2CodeRenderer();

							if (sbc.Renderer["ArrayToGenericList"] != null)
							{
								try
								{
									((VB2CodeRenderer)frm.renderer).ArrayToGenericList = bool.Parse(sbc.Renderer["ArrayToGenericList"].Value);
								}
								catch { }
							}
							break;
						}
						case ("XSLT"):
						{
							frm.renderer = new XsltCodeRenderer();

							// The stored path is assigned as-is, with no check that the file
							// exists.
							if (sbc.Renderer["XsltFile"] != null)
							{
								try
								{
									((XsltCodeRenderer)frm.renderer).XSLTFile = sbc.Renderer["XsltFile"].Value;
								}
								catch { }
							}
							if (sbc.Renderer["Language"] != null)
							{
								try
								{
									((XsltCodeRenderer)frm.renderer).Language = (OutputLanguage)Enum.Parse(typeof(OutputLanguage),sbc.Renderer["Language"].Value,true);
								}
								catch{}
							}

							break;
						}
					}//end switch

					// RenderMode and IndentString are common to every renderer type, so they are
					// read once after the switch instead of in each case.
					if (sbc.Renderer["RenderMode"] != null)
					{
						try
						{
							frm.renderer.RenderMode = (RenderMode)Enum.Parse(typeof(RenderMode),sbc.Renderer["RenderMode"].Value,true);
						}
						catch{}
					}
					if (sbc.Renderer["IndentString"] != null)
					{
						frm.renderer.IndentString = sbc.Renderer["IndentString"].Value;
						
						// A stored value of exactly one space is replaced by a tab, so " " becomes
						// "\t"; longer space strings such as four spaces are kept as they are.
						if (frm.renderer.IndentString.Equals(" "))
						{
							frm.renderer.IndentString = "\t";
						}
					}
				}
				catch  {}
						


				// Attached outside the inner try, so the progress handler is subscribed even when
				// reading a renderer option threw.
				frm.renderer.Progress += new ProgressHandler(renderhandlers.OnProgress);
			}
			
			// main focus should be on the input box

			frm.InputBox.Focus();
		}




		
		/// <summary>
		/// On close, offers to save unsaved input and output text, then writes the window, menu,
		/// font and renderer settings to Config.xml and closes the pf window if one is open.
		/// </summary>
		internal void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DialogResult m;

			// saved1 tracks the input text; Yes saves and continues, No continues without saving,
			// and Cancel stops the close.
			if (frm.saved1==false)
			{
				m = MessageBox.Show(frm, "Input text has changed, would you like to save?", "Text Changed", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
						if(m==DialogResult.Yes)
						{
							// The input tab is selected first so the shared save handler runs with
							// that tab current.
							frm.tabControl1.SelectedIndex = 0;
							menuhandler.mnuFileSave_Click(sender, EventArgs.Empty);
						}
						if(m==DialogResult.Cancel)
						{
							// Setting Cancel keeps the form open, and returning here means no
							// settings are written to the config.
							e.Cancel = true;
							return;
						}
			}

			DialogResult n;

			if (frm.saved2==false)
			{
				n = MessageBox.Show(frm, "Output text has changed, would you like to save?", "Text Changed", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
						if(n==DialogResult.Yes)
						{
							// Same handling for the output text, which lives on the second tab.
							frm.tabControl1.SelectedIndex = 1;
							menuhandler.mnuFileSave_Click(sender, EventArgs.Empty);
						}
						if(n==DialogResult.Cancel)
						{
							e.Cancel = true;
							return;
						}
			}

			// Same executable-relative path as Form1_Load, so the next start reads what is written
			// here.
			string path = Path.GetDirectoryName(Application.ExecutablePath) + "\\Config.xml";

			sbc.AppWindow.TreeDisplay.Width = frm.groupBox1.Width;

			sbc.AppWindow.State = frm.WindowState;

			// When maximized, the bounds are not overwritten, so the last normal-window position
			// and size stay in the config; for example, a 800x600 window at (100,100) that is then
			// maximized is saved as 800x600 at (100,100) with state Maximized.
			if(frm.WindowState != FormWindowState.Maximized)
			{				
				sbc.AppWindow.Location.X = frm.Location.X;

				sbc.AppWindow.Location.Y = frm.Location.Y;

				sbc.AppWindow.Size.Width = frm.Size.Width;

				sbc.AppWindow.Size.Height = frm.Size.Height;
			}
			

			//sets proper values for checkboxes and items in menus

			sbc["TreeDisplay"].Checked = frm.mnuViewTree.Checked;

			sbc["CaptureInput"].Checked = frm.mnuOptionsCaptureInput.Checked;

			sbc["CaptureOutput"].Checked = frm.mnuOptionsCaptureOutput.Checked;

			sbc["WordWrap"].Checked = frm.mnuOptionsWordWrap.Checked;


			// Only the input box font is saved; Form1_Load applies it to both boxes.
			sbc.Font.Name = frm.InputBox.Font.Name;

			sbc.Font.Size = frm.InputBox.Font.Size;


			sbc.Renderer.HTMLize = frm.htmlize;
			sbc.Renderer.XMLSerialize = frm.xmlserialize;
			
			// Each branch stores the type code that Form1_Load switches on and rebuilds the
			// Properties array from scratch, so options from a previously saved renderer type are
			// dropped.
			if(frm.renderer is CSharpCodeRenderer)
			{
				sbc.Renderer.Type = "CS";

				CSharpCodeRenderer a = frm.renderer as CSharpCodeRenderer;

				sbc.Renderer.Properties = new OptionRendererProperty[5];

				sbc.Renderer.Properties[0] = new OptionRendererProperty();

				sbc.Renderer.Properties[0].Name = "BraceSameLine";
				// Booleans are saved with ToString as "True" or "False", which bool.Parse in
				// Form1_Load accepts.
				sbc.Renderer.Properties[0].Value = a.BraceSameLine.ToString();

				sbc.Renderer.Properties[1] = new OptionRendererProperty();

				sbc.Renderer.Properties[1].Name = "CompactComments";
				sbc.Renderer.Properties[1].Value = a.CompactComments.ToString();

				sbc.Renderer.Properties[2] = new OptionRendererProperty();

				sbc.Renderer.Properties[2].Name = "DefaultComments";
				sbc.Renderer.Properties[2].Value = a.DefaultComments.ToString();

				sbc.Renderer.Properties[3] = new OptionRendererProperty();

				sbc.Renderer.Properties[3].Name = "IndentString";
				// IndentString and RenderMode are saved per renderer but read back once, after the
				// switch, in Form1_Load.
				sbc.Renderer.Properties[3].Value = a.IndentString;

				sbc.Renderer.Properties[4] = new OptionRendererProperty();

				sbc.Renderer.Properties[4].Name = "RenderMode";
				// The enum member name is saved, and Form1_Load turns it back with a
				// case-insensitive Enum.Parse.
				sbc.Renderer.Properties[4].Value = a.RenderMode.ToString();

			}
			else if(frm.renderer is VBCodeRenderer)
			{
				sbc.Renderer.Type = "VB";

				sbc.Renderer.Properties = new OptionRendererProperty[2];

				

				sbc.Renderer.Properties[0] = new OptionRendererProperty();

				sbc.Renderer.Properties[0].Name = "IndentString";
				sbc.Renderer.Properties[0].Value = frm.renderer.IndentString;

				sbc.Renderer.Properties[1] = new OptionRendererProperty();

				sbc.Renderer.Properties[1].Name = "RenderMode";
				sbc.Renderer.Properties[1].Value = frm.renderer.RenderMode.ToString();

			}
			else if(frm.renderer is JavaCodeRenderer)
			{
				sbc.Renderer.Type = "Java";

				JavaCodeRenderer a = frm.renderer as JavaCodeRenderer;

				sbc.Renderer.Properties = new OptionRendererProperty[5];

				
				sbc.Renderer.Properties[0] = new OptionRendererProperty();

				sbc.Renderer.Properties[0].Name = "BraceSameLine";
				sbc.Renderer.Properties[0].Value = a.BraceSameLine.ToString();

				sbc.Renderer.Properties[1] = new OptionRendererProperty();

				sbc.Renderer.Properties[1].Name = "DefaultComments";
				sbc.Renderer.Properties[1].Value = a.DefaultComments.ToString();

				sbc.Renderer.Properties[2] = new OptionRendererProperty();

				sbc.Renderer.Properties[2].Name = "IndentString";
				sbc.Renderer.Properties[2].Value = a.IndentString;

				sbc.Renderer.Properties[3] = new OptionRendererProperty();

				sbc.Renderer.Properties[3].Name = "RenderMode";
				sbc.Renderer.Properties[3].Value = a.RenderMode.ToString();

			}
			else if(frm.renderer is PseudoCodeRenderer)
			{
				sbc.Renderer.Type = "PSC";

				sbc.Renderer.Properties = new OptionRendererProperty[3];

				sbc.Renderer.Properties[0] = new OptionRendererProperty();

				sbc.Renderer.Properties[0].Name = "MaxSingleLineEnumValues";
				// The int limit is saved in its default string form so that int.Parse in
				// Form1_Load can read it back.
				sbc.Renderer.Properties[0].Value = ((PseudoCodeRenderer)frm.renderer).MaxSingleLineEnumValues.ToString();
				
				sbc.Renderer.Properties[1] = new OptionRendererProperty();

				sbc.Renderer.Properties[1].Name = "IndentString";
				sbc.Renderer.Properties[1].Value = frm.renderer.IndentString;

				sbc.Renderer.Properties[2] = new OptionRendererProperty();

				sbc.Renderer.Properties[2].Name = "RenderMode";
				sbc.Renderer.Properties[2].Value = frm.renderer.RenderMode.ToString();

			}
			else if(frm.renderer is XmlCodeRenderer)
			{
				sbc.Renderer.Type = "XML";

				sbc.Renderer.Properties = new OptionRendererProperty[2];

				sbc.Renderer.Properties[0] = new OptionRendererProperty();

				sbc.Renderer.Properties[0].Name = "IndentString";
				sbc.Renderer.Properties[0].Value = frm.renderer.IndentString;

				sbc.Renderer.Properties[1] = new OptionRendererProperty();

				sbc.Renderer.Properties[1].Name = "RenderMode";
				sbc.Renderer.Properties[1].Value = frm.renderer.RenderMode.ToString();

			}
			else if(frm.renderer is XsdCodeRenderer)
			{
				sbc.Renderer.Type = "XSD";

				sbc.Renderer.Properties = new OptionRendererProperty[3];

				sbc.Renderer.Properties[0] = new OptionRendererProperty();

				sbc.Renderer.Properties[0].Name = "DefaultAttributeUse";
				sbc.Renderer.Properties[0].Value = ((XsdCodeRenderer)frm.renderer).DefaultAttributeUse.ToString();

				sbc.Renderer.Properties[1] = new OptionRendererProperty();

				sbc.Renderer.Properties[1].Name = "IndentString";
				sbc.Renderer.Properties[1].Value = frm.renderer.IndentString;

				sbc.Renderer.Properties[2] = new OptionRendererProperty();

				sbc.Renderer.Properties[2].Name = "RenderMode";
				sbc.Renderer.Properties[2].Value = frm.renderer.RenderMode.ToString();

			}
			else if(frm.renderer is SqlCodeRenderer)
			{
				sbc.Renderer.Type = "SQL";

				// The three SQL-specific options are saved under the same names Form1_Load looks
				// for, after the two common ones.
				sbc.Renderer.Properties = new OptionRendererProperty[5];

				sbc.Renderer.Properties[0] = new OptionRendererProperty();

				sbc.Renderer.Properties[0].Name = "IndentString";
				sbc.Renderer.Properties[0].Value = frm.renderer.IndentString;

				sbc.Renderer.Properties[1] = new OptionRendererProperty();

				sbc.Renderer.Properties[1].Name = "RenderMode";
				sbc.Renderer.Properties[1].Value = frm.renderer.RenderMode.ToString();

				sbc.Renderer.Properties[2] = new OptionRendererProperty();

				sbc.Renderer.Properties[2].Name = "FieldsNullable";
				sbc.Renderer.Properties[2].Value = ((SqlCodeRenderer)frm.renderer).FieldsNullable.ToString();

				sbc.Renderer.Properties[3] = new OptionRendererProperty();

				sbc.Renderer.Properties[3].Name = "DefaultVarcharSize";
				sbc.Renderer.Properties[3].Value = ((SqlCodeRenderer)frm.renderer).DefaultVarcharSize.ToString();

				sbc.Renderer.Properties[4] = new OptionRendererProperty();

				sbc.Renderer.Properties[4].Name = "DefaultStringType";
				sbc.Renderer.Properties[4].Value = ((SqlCodeRenderer)frm.renderer).DefaultStringType.ToString();

			}
			else if(frm.renderer is DialogCodeRenderer)
			{
				sbc.Renderer.Type = "Dialog";

				sbc.Renderer.Properties = new OptionRendererProperty[5];

				sbc.Renderer.Properties[0] = new OptionRendererProperty();

				sbc.Renderer.Properties[0].Name = "IndentString";
				sbc.Renderer.Properties[0].Value = frm.renderer.IndentString;

				sbc.Renderer.Properties[1] = new OptionRendererProperty();

				sbc.Renderer.Properties[1].Name = "RenderMode";
				sbc.Renderer.Properties[1].Value = frm.renderer.RenderMode.ToString();

			}
			else if(frm.renderer is CSharp2CodeRenderer)
			{
				// CS2 stores the same three C# options as CS plus ArrayToGenericList, giving six
				// entries.
				sbc.Renderer.Type = "CS2";

				CSharp2CodeRenderer a = frm.renderer as CSharp2CodeRenderer;

				sbc.Renderer.Properties = new OptionRendererProperty[6];

				sbc.Renderer.Properties[0] = new OptionRendererProperty();

				sbc.Renderer.Properties[0].Name = "BraceSameLine";
				sbc.Renderer.Properties[0].Value = a.BraceSameLine.ToString();

				sbc.Renderer.Properties[1] = new OptionRendererProperty();

				sbc.Renderer.Properties[1].Name = "CompactComments";
				sbc.Renderer.Properties[1].Value = a.CompactComments.ToString();

				sbc.Renderer.Properties[2] = new OptionRendererProperty();

				sbc.Renderer.Properties[2].Name = "DefaultComments";
				sbc.Renderer.Properties[2].Value = a.DefaultComments.ToString();

				sbc.Renderer.Properties[3] = new OptionRendererProperty();

				sbc.Renderer.Properties[3].Name = "IndentString";
				sbc.Renderer.Properties[3].Value = a.IndentString;

				sbc.Renderer.Properties[4] = new OptionRendererProperty();

				sbc.Renderer.Properties[4].Name = "RenderMode";
				sbc.Renderer.Properties[4].Value = a.RenderMode.ToString();

				sbc.Renderer.Properties[5] = new OptionRendererProperty();

				sbc.Renderer.Properties[5].Name = "ArrayToGenericList";
				sbc.Renderer.Properties[5].Value = a.ArrayToGenericList.ToString();

			}
			else if(frm.renderer is VB2CodeRenderer)
			{
				sbc.Renderer.Type = "VB2";

				sbc.Renderer.Properties = new OptionRendererProperty[3];

				

				sbc.Renderer.Properties[0] = new OptionRendererProperty();

				sbc.Renderer.Properties[0].Name = "IndentString";
				sbc.Renderer.Properties[0].Value = frm.renderer.IndentString;

				sbc.Renderer.Properties[1] = new OptionRendererProperty();

				sbc.Renderer.Properties[1].Name = "RenderMode";
				sbc.Renderer.Properties[1].Value = frm.renderer.RenderMode.ToString();

				sbc.Renderer.Properties[2] = new OptionRendererProperty();

				sbc.Renderer.Properties[2].Name = "ArrayToGenericList";
				sbc.Renderer.Properties[2].Value = ((VB2CodeRenderer)frm.renderer).ArrayToGenericList.ToString();

			}
			else if(frm.renderer is XsltCodeRenderer)
			{
				sbc.Renderer.Type = "XSLT";

				XsltCodeRenderer a = frm.renderer as XsltCodeRenderer;

				sbc.Renderer.Properties = new OptionRendererProperty[4];

				sbc.Renderer.Properties[0] = new OptionRendererProperty();

				sbc.Renderer.Properties[0].Name = "IndentString";
				sbc.Renderer.Properties[0].Value = frm.renderer.IndentString;

				sbc.Renderer.Properties[1] = new OptionRendererProperty();

				sbc.Renderer.Properties[1].Name = "RenderMode";
				sbc.Renderer.Properties[1].Value = frm.renderer.RenderMode.ToString();

				sbc.Renderer.Properties[2] = new OptionRendererProperty();

				sbc.Renderer.Properties[2].Name = "XsltFile";
				// The XSLT path is saved as given, so a relative path is resolved against the
				// working directory current at the next load.
				sbc.Renderer.Properties[2].Value = a.XSLTFile;

				sbc.Renderer.Properties[3] = new OptionRendererProperty();

				sbc.Renderer.Properties[3].Name = "Language";
				sbc.Renderer.Properties[3].Value = a.Language.ToString();
			}

			// Written only after both save prompts have been answered without Cancel.
			AppWindowConfigSerializer.WriteFile(path, sbc);

			// The pf window is closed only after the settings are written, and the reference is
			// cleared so that no later code uses the closed form.
			if(frm.pf!=null)
			{
				frm.pf.Close();

				frm.pf = null;
			}

		}
	}
}
