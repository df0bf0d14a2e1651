using System;
using System.Collections;
using System.Collections.Specialized;
using System.Text;

namespace DralaLin.Code.CSharp
{
	/// <summary>
	/// Builds the C# source of a Windows Forms dialog, named after the type plus "Dialog", that
	/// edits an object of that type one property per row. The dialog takes the object in its
	/// constructor and hands it back, updated on OK, through a member named after the type.
	/// </summary>
	public class DialogBuilder
	{
		private string ns;
		private string type;
		private bool isstruct = false;
		private bool isinterface = false;
		private bool valuedialog = false;
		private ArrayList properties = new ArrayList();
		private StringCollection found = new StringCollection();

		/// <summary>
		/// Starts a dialog for the type in the namespace.
		/// </summary>
		/// <param name="namespaceName">The namespace of the type and of the dialog.</param>
		/// <param name="typeName">The type the dialog edits.</param>
		public DialogBuilder(string namespaceName, string typeName)
		{
			ns = namespaceName;
			type = typeName;
		}

		/// <summary>
		/// Sets whether the type is a struct, which is never null.
		/// </summary>
		public bool IsStruct
		{
			get { return isstruct; }
			set { isstruct = value; }
		}

		/// <summary>
		/// Sets whether the type is an interface, which the dialog cannot create.
		/// </summary>
		public bool IsInterface
		{
			get { return isinterface; }
			set { isinterface = value; }
		}

		/// <summary>
		/// The types whose dialogs this dialog opens, each once.
		/// </summary>
		public StringCollection DialogTypesFound
		{
			get { return found; }
		}

		/// <summary>
		/// Adds a primitive property; one named after the dialog's type edits the value itself.
		/// </summary>
		/// <param name="type">The primitive type, or null when unknown.</param>
		/// <param name="name">The property name.</param>
		public void AddPrimative(Type type, string name)
		{
			properties.Add(new PrimativeProperty(name, type, name == this.type));
			if (name == this.type)
				valuedialog = true;
		}

		/// <summary>
		/// Adds an enum property.
		/// </summary>
		public void AddEnum(string type, string name)
		{
			properties.Add(new EnumProperty(name, type));
		}

		/// <summary>
		/// Adds a property of another type, edited through that type's dialog.
		/// </summary>
		public void AddType(string type, string name)
		{
			properties.Add(new TypeProperty(name, type));
			Found(type);
		}

		/// <summary>
		/// Adds a collection property whose items are edited through the item type's dialog.
		/// </summary>
		public void AddCollection(string type, string name)
		{
			properties.Add(new CollectionProperty(name, type));
			Found(type);
		}

		private void Found(string type)
		{
			if (!found.Contains(type))
				found.Add(type);
		}

		/// <summary>
		/// Returns the source of the dialog.
		/// </summary>
		public string BuildDialog()
		{
			// Structs and plain values are never null; a class is created when none was given.
			bool nullable = !isstruct && !valuedialog;
			StringBuilder privates = new StringBuilder();
			StringBuilder init = new StringBuilder();
			StringBuilder layout = new StringBuilder();
			StringBuilder controls = new StringBuilder();
			StringBuilder uiupdate = new StringBuilder();
			StringBuilder update = new StringBuilder();
			StringBuilder handlers = new StringBuilder();
			int y = 8;
			foreach (DialogProperty p in properties)
			{
				privates.Append(p.GetPrivates());
				init.Append(p.GetInit());
				controls.Append(p.GetControls() + ", ");
				uiupdate.Append(p.GetUIUpdate());
				update.Append(p.GetUpdateObject());
				if (p.GetHandlers(type).Length > 0)
					handlers.Append(p.GetHandlers(type) + "\r\n");
				// One row a property: the label, the edit control, then its buttons.
				int x = 8;
				int height = p is CollectionProperty? 60 : 20;
				foreach (string c in p.GetControls().Split(','))
				{
					string control = c.Trim();
					int width = control.EndsWith("Label")? 120 : control.EndsWith("Button")? 70 : 200;
					layout.AppendFormat("\t\t\tthis.{0}.Location = new System.Drawing.Point({1}, {2});\r\n", control, x, y);
					layout.AppendFormat("\t\t\tthis.{0}.Size = new System.Drawing.Size({1}, {2});\r\n", control, width, control.EndsWith("Prop")? height : 20);
					if (control.EndsWith("Label"))
						layout.AppendFormat("\t\t\tthis.{0}.Text = \"{1}\";\r\n", control, control.Substring(0, control.Length - 9));
					if (control.EndsWith("Button"))
					{
						layout.AppendFormat("\t\t\tthis.{0}.Text = \"{1}\";\r\n", control, control.EndsWith("AddButton")? "Add" : control.EndsWith("DelButton")? "Remove" : "Edit...");
						layout.AppendFormat("\t\t\tthis.{0}.Click += new System.EventHandler(this.{0}_Click);\r\n", control);
					}
					x += width + 8;
				}
				y += height + 8;
			}

			StringBuilder sb = new StringBuilder();
			sb.Append("using System;\r\n");
			sb.Append("using System.Windows.Forms;\r\n");
			sb.Append("\r\n");
			sb.AppendFormat("namespace {0}\r\n", ns);
			sb.Append("{\r\n");
			sb.Append("\t/// <summary>\r\n");
			sb.AppendFormat("\t/// Edits a {0}.\r\n", type);
			sb.Append("\t/// </summary>\r\n");
			sb.AppendFormat("\tpublic class {0}Dialog : System.Windows.Forms.Form\r\n", type);
			sb.Append("\t{\r\n");
			sb.AppendFormat("\t\tprivate {0} obj;\r\n", type);
			sb.Append(privates.ToString());
			sb.Append("\t\tprivate System.Windows.Forms.Button okButton;\r\n");
			sb.Append("\t\tprivate System.Windows.Forms.Button cancelButton;\r\n");
			sb.Append("\r\n");
			sb.AppendFormat("\t\tpublic {0}Dialog()\r\n", type);
			sb.Append("\t\t{\r\n");
			sb.Append("\t\t\tInitializeComponent();\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.AppendFormat("\t\tpublic {0}Dialog({0} obj) : this()\r\n", type);
			sb.Append("\t\t{\r\n");
			sb.Append("\t\t\tthis.obj = obj;\r\n");
			sb.Append("\t\t\tUpdateUI();\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\t/// <summary>\r\n");
			sb.AppendFormat("\t\t/// The edited {0}.\r\n", type);
			sb.Append("\t\t/// </summary>\r\n");
			sb.AppendFormat("\t\tpublic {0} {0}\r\n", type);
			sb.Append("\t\t{\r\n");
			sb.Append("\t\t\tget { return obj; }\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\tprivate void InitializeComponent()\r\n");
			sb.Append("\t\t{\r\n");
			sb.Append(init.ToString());
			sb.Append("\t\t\tthis.okButton = new System.Windows.Forms.Button();\r\n");
			sb.Append("\t\t\tthis.cancelButton = new System.Windows.Forms.Button();\r\n");
			sb.Append("\t\t\tthis.SuspendLayout();\r\n");
			sb.Append(layout.ToString());
			sb.AppendFormat("\t\t\tthis.okButton.Location = new System.Drawing.Point(344, {0});\r\n", y);
			sb.Append("\t\t\tthis.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;\r\n");
			sb.Append("\t\t\tthis.okButton.Text = \"OK\";\r\n");
			sb.Append("\t\t\tthis.okButton.Click += new System.EventHandler(this.okButton_Click);\r\n");
			sb.AppendFormat("\t\t\tthis.cancelButton.Location = new System.Drawing.Point(422, {0});\r\n", y);
			sb.Append("\t\t\tthis.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;\r\n");
			sb.Append("\t\t\tthis.cancelButton.Text = \"Cancel\";\r\n");
			sb.Append("\t\t\tthis.AcceptButton = this.okButton;\r\n");
			sb.Append("\t\t\tthis.CancelButton = this.cancelButton;\r\n");
			sb.AppendFormat("\t\t\tthis.ClientSize = new System.Drawing.Size(504, {0});\r\n", y + 32);
			sb.AppendFormat("\t\t\tthis.Controls.AddRange(new System.Windows.Forms.Control[] {{{0}okButton, cancelButton}});\r\n", controls.ToString());
			sb.Append("\t\t\tthis.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;\r\n");
			sb.Append("\t\t\tthis.MaximizeBox = false;\r\n");
			sb.Append("\t\t\tthis.MinimizeBox = false;\r\n");
			sb.Append("\t\t\tthis.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;\r\n");
			sb.AppendFormat("\t\t\tthis.Text = \"{0}\";\r\n", type);
			sb.Append("\t\t\tthis.ResumeLayout(false);\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\tprivate void UpdateUI()\r\n");
			sb.Append("\t\t{\r\n");
			if (nullable)
				sb.Append("\t\t\tif (obj == null) return;\r\n");
			sb.Append(uiupdate.ToString());
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\tprivate void UpdateObject()\r\n");
			sb.Append("\t\t{\r\n");
			if (nullable && isinterface)
				sb.Append("\t\t\tif (obj == null) return;\r\n");
			else if (nullable)
				sb.AppendFormat("\t\t\tif (obj == null) obj = new {0}();\r\n", type);
			sb.Append(update.ToString());
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append("\t\tprivate void okButton_Click(object sender, System.EventArgs e)\r\n");
			sb.Append("\t\t{\r\n");
			sb.Append("\t\t\tUpdateObject();\r\n");
			sb.Append("\t\t}\r\n");
			sb.Append("\r\n");
			sb.Append(handlers.ToString());
			sb.Append("\t}\r\n");
			sb.Append("}\r\n");
			return sb.ToString();
		}
	}
}
