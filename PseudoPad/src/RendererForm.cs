namespace PseudoPad
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using DralaLin.Code.Generation;
	using DralaLin.Code.CSharp;
	using DralaLin.Code.VBNet;
	using DralaLin.Code.Java;
	using DralaLin.Code.Sql;
	using DralaLin.Code.Xml;
	using DralaLin.Code.Xsd;
	using DralaLin.Code.Xslt;

	/// <summary>
	/// Chooses the output renderer among those the config can name (MiscHandlers.Form1_Load) and
	/// edits its options in a property grid, with the HTMLize and XMLSerialize flags. The current
	/// renderer is edited in place while it stays chosen; another choice makes a new renderer,
	/// with the collection template registered as at load, and keeps it while the dialog is open.
	/// Cancel puts back the options of the current renderer as they were.
	/// </summary>
	public class RendererForm : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Label labelRenderer;
		internal System.Windows.Forms.ComboBox comboRenderer;
		internal System.Windows.Forms.PropertyGrid propertyRenderer;
		internal System.Windows.Forms.CheckBox checkHTMLize;
		internal System.Windows.Forms.CheckBox checkXMLSerialize;
		internal System.Windows.Forms.Button buttonOK;
		internal System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// The renderers on offer, in list order, and their names.
		/// </summary>
		private static readonly Type[] types = {
			typeof(CSharpCodeRenderer), typeof(CSharp2CodeRenderer), typeof(VBCodeRenderer), typeof(VB2CodeRenderer),
			typeof(JavaCodeRenderer), typeof(DralaLin.Code.Pseudo.Net.PseudoCodeRenderer), typeof(XmlCodeRenderer),
			typeof(XsdCodeRenderer), typeof(SqlCodeRenderer), typeof(DialogCodeRenderer), typeof(XsltCodeRenderer)};
		private static readonly string[] names = {
			"C#", "C# 2.0", "VB.Net", "VB.Net 2.0", "Java", "Pseudo.Net", "XML (code model)",
			"XSD (schema)", "SQL (tables)", "Dialog (C#)", "XSLT (template)"};

		/// <summary>
		/// One renderer per list entry, made when first chosen; a renderer of a type not on the
		/// list gets an entry of its own at the end.
		/// </summary>
		private ICodeRenderer[] renderers;
		private ICodeRenderer original;
		private PropertyDescriptorCollection properties;
		private object[] values;

		public RendererForm(ICodeRenderer renderer)
		{
			InitializeComponent();

			original = renderer;
			properties = TypeDescriptor.GetProperties(renderer);
			values = new object[properties.Count];
			for (int i = 0; i < properties.Count; i++)
				values[i] = properties[i].GetValue(renderer);

			comboRenderer.Items.AddRange(names);
			int index = Array.IndexOf(types, renderer.GetType());
			if (index < 0)
			{
				index = comboRenderer.Items.Add(renderer.GetType().Name);
			}
			renderers = new ICodeRenderer[comboRenderer.Items.Count];
			renderers[index] = renderer;
			comboRenderer.SelectedIndex = index;
		}

		/// <summary>
		/// The renderer chosen: the one passed in when it was kept.
		/// </summary>
		public ICodeRenderer Renderer
		{
			get { return renderers[comboRenderer.SelectedIndex]; }
		}

		/// <summary>
		/// Whether generated source is turned into HTML.
		/// </summary>
		public bool HTMLize
		{
			get { return checkHTMLize.Checked; }
			set { checkHTMLize.Checked = value; }
		}

		/// <summary>
		/// Whether models get XML serialization attributes before rendering.
		/// </summary>
		public bool XMLSerialize
		{
			get { return checkXMLSerialize.Checked; }
			set { checkXMLSerialize.Checked = value; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelRenderer = new System.Windows.Forms.Label();
			this.comboRenderer = new System.Windows.Forms.ComboBox();
			this.propertyRenderer = new System.Windows.Forms.PropertyGrid();
			this.checkHTMLize = new System.Windows.Forms.CheckBox();
			this.checkXMLSerialize = new System.Windows.Forms.CheckBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelRenderer
			// 
			this.labelRenderer.Location = new System.Drawing.Point(8, 11);
			this.labelRenderer.Name = "labelRenderer";
			this.labelRenderer.Size = new System.Drawing.Size(64, 16);
			this.labelRenderer.Text = "Renderer:";
			// 
			// comboRenderer
			// 
			this.comboRenderer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.comboRenderer.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboRenderer.Location = new System.Drawing.Point(72, 8);
			this.comboRenderer.Name = "comboRenderer";
			this.comboRenderer.Size = new System.Drawing.Size(280, 21);
			this.comboRenderer.TabIndex = 0;
			this.comboRenderer.SelectedIndexChanged += new System.EventHandler(this.comboRenderer_SelectedIndexChanged);
			// 
			// propertyRenderer
			// 
			this.propertyRenderer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.propertyRenderer.Location = new System.Drawing.Point(8, 38);
			this.propertyRenderer.Name = "propertyRenderer";
			this.propertyRenderer.Size = new System.Drawing.Size(344, 300);
			this.propertyRenderer.TabIndex = 1;
			this.propertyRenderer.ToolbarVisible = false;
			// 
			// checkHTMLize
			// 
			this.checkHTMLize.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.checkHTMLize.Location = new System.Drawing.Point(8, 346);
			this.checkHTMLize.Name = "checkHTMLize";
			this.checkHTMLize.Size = new System.Drawing.Size(200, 20);
			this.checkHTMLize.TabIndex = 2;
			this.checkHTMLize.Text = "HTMLize the generated source";
			// 
			// checkXMLSerialize
			// 
			this.checkXMLSerialize.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.checkXMLSerialize.Location = new System.Drawing.Point(8, 368);
			this.checkXMLSerialize.Name = "checkXMLSerialize";
			this.checkXMLSerialize.Size = new System.Drawing.Size(200, 20);
			this.checkXMLSerialize.TabIndex = 3;
			this.checkXMLSerialize.Text = "Add XML serialization";
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(196, 396);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 24);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(277, 396);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 24);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "Cancel";
			// 
			// RendererForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(360, 428);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelRenderer, this.comboRenderer, this.propertyRenderer,
				this.checkHTMLize, this.checkXMLSerialize, this.buttonOK, this.buttonCancel});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 300);
			this.Name = "RendererForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Renderer";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Makes the chosen renderer on its first choice and shows its options.
		/// </summary>
		private void comboRenderer_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int index = comboRenderer.SelectedIndex;
			if (renderers[index] == null)
			{
				renderers[index] = (ICodeRenderer)Activator.CreateInstance(types[index]);

				// The typed collections render through this template, as registered at load.
				string template = Path.GetDirectoryName(Application.ExecutablePath) + "\\Templates\\TypedCollection.";
				// CSharpCodeRenderer is a CSharp2CodeRenderer.
				if (renderers[index] is CSharp2CodeRenderer)
					((CSharp2CodeRenderer)renderers[index]).Templates.Add("collection", template + "cs.xslt");
				else if (renderers[index] is VBCodeRenderer)
					((VBCodeRenderer)renderers[index]).Templates.Add("collection", template + "vb.xslt");
				else if (renderers[index] is VB2CodeRenderer)
					((VB2CodeRenderer)renderers[index]).Templates.Add("collection", template + "vb.xslt");
				else if (renderers[index] is JavaCodeRenderer)
					((JavaCodeRenderer)renderers[index]).Templates.Add("collection", template + "java.xslt");
			}
			propertyRenderer.SelectedObject = renderers[index];
		}

		/// <summary>
		/// Unless OK closes the dialog, the current renderer gets its options back.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			if (this.DialogResult != DialogResult.OK)
			{
				for (int i = 0; i < properties.Count; i++)
				{
					if (properties[i].IsReadOnly) continue;
					try
					{
						properties[i].SetValue(original, values[i]);
					}
					catch {}
				}
			}
			base.OnClosed(e);
		}
	}
}
