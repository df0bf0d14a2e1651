/*
 * A tree of pseudo-code modifiers and templates that, when a leaf is double-clicked or Enter is
 * pressed on it, maps the leaf's label to a code snippet plus a selection range and raises one of
 * three events with that data in a MessageArgs. Modifier leaves raise OnModifier, type templates
 * plus Using and Namespace raise OnTypeTemplate, and member templates raise OnMemberTemplate.
 * Every lookup keys on the node's display Text, so renaming a node in InitializeComponent means
 * changing the matching case in the double-click handler, TemplateDescription and IsTemplateNode
 * too.
 */
namespace PseudoPad
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class AutoFillControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.TreeView treeView1;
		/// <summary>
		/// The image list is created with this container, so disposing components also disposes the
		/// image list.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public AutoFillControl()
		{
			InitializeComponent();
		}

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

		#region Event Dispatch
		/// <summary>
		/// Each event gets null as sender; subscribers receive only the MessageArgs.
		/// </summary>
		public event MessageHandler OnModifier;
		public event MessageHandler OnTypeTemplate;
		public event MessageHandler OnMemberTemplate;
		#endregion

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AutoFillControl));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// treeView1
			// 
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				  new System.Windows.Forms.TreeNode("Pseudo.Net", 4, 4, new System.Windows.Forms.TreeNode[] {
																																												 new System.Windows.Forms.TreeNode("Modifiers", 0, 1, new System.Windows.Forms.TreeNode[] {
																																																																			  new System.Windows.Forms.TreeNode("Public (+)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Protected (#)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Internal (*)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Private (-)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("New (!)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Abstract (@)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Sealed (^)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Virtual (%)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Override (&)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Static ($)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Constant (|)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Readonly (~)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Explicit (>)", 2, 2),
																																																																			  new System.Windows.Forms.TreeNode("Implicit (<)", 2, 2)}),
																																												 new System.Windows.Forms.TreeNode("Templates", 0, 1, new System.Windows.Forms.TreeNode[] {
																																																																			  new System.Windows.Forms.TreeNode("Using", 3, 3),
																																																																			  new System.Windows.Forms.TreeNode("Namespace", 3, 3),
																																																																			  new System.Windows.Forms.TreeNode("Types", new System.Windows.Forms.TreeNode[] {
																																																																																								  new System.Windows.Forms.TreeNode("Class", 3, 3),
																																																																																								  new System.Windows.Forms.TreeNode("Abstract Class", 3, 3),
																																																																																								  new System.Windows.Forms.TreeNode("Interface", 3, 3),
																																																																																								  new System.Windows.Forms.TreeNode("Struct", 3, 3),
																																																																																								  new System.Windows.Forms.TreeNode("Enum", 3, 3),
																																																																																								  new System.Windows.Forms.TreeNode("Delegate", 3, 3),
																																																																																								  new System.Windows.Forms.TreeNode("Collection", 3, 3)}),
																																																																			  new System.Windows.Forms.TreeNode("Members", new System.Windows.Forms.TreeNode[] {
																																																																																								   new System.Windows.Forms.TreeNode("Method", 3, 3),
																																																																																								   new System.Windows.Forms.TreeNode("Property", 3, 3),
																																																																																								   new System.Windows.Forms.TreeNode("Indexer", 3, 3),
																																																																																								   new System.Windows.Forms.TreeNode("Constructor", 3, 3),
																																																																																								   new System.Windows.Forms.TreeNode("Destructor", 3, 3),
																																																																																								   new System.Windows.Forms.TreeNode("Event", 3, 3),
																																																																																								   new System.Windows.Forms.TreeNode("Operator Converter", 3, 3),
																																																																																								   new System.Windows.Forms.TreeNode("Operator Overload", 3, 3)})})})});
			this.treeView1.Size = new System.Drawing.Size(192, 260);
			this.treeView1.TabIndex = 1;
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			this.treeView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyUp);
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
			// 
			// AutoFillControl
			// 
			this.Controls.Add(this.treeView1);
			this.Name = "AutoFillControl";
			this.Size = new System.Drawing.Size(192, 260);
			this.Load += new System.EventHandler(this.AutoFillControl_Load);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Lets other code insert the currently selected node's snippet exactly as a double-click
		/// would.
		/// </summary>
		internal void Fire()
		{
			treeView1_DoubleClick(this, EventArgs.Empty);
		}

		/// <summary>
		/// Nodes without a case, such as the root, the folders, "Types" and "Members", fall to
		/// default and raise nothing.
		/// </summary>
		private void treeView1_DoubleClick(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode == null)
				return;

			string selection = treeView1.SelectedNode.Text;
			switch(selection)
			{
				case "Public (+)":
					// Length 0 places the caret after the symbol: start 1 follows the
					// one-character "+".
					FireModifier("+", 1, 0);
					break;
				case "Protected (#)":
					FireModifier("#", 1, 0);
					break;
				case "Internal (*)":
					FireModifier("*", 1, 0);
					break;
				case "Private (-)":
					FireModifier("-", 1, 0);
					break;
				case "New (!)":
					FireModifier("!", 1, 0);
					break;
				case "Abstract (@)":
					FireModifier("@", 1, 0);
					break;
				case "Sealed (^)":
					FireModifier("^", 1, 0);
					break;
				case "Virtual (%)":
					FireModifier("%", 1, 0);
					break;
				case "Override (&)":
					FireModifier("&", 1, 0);
					break;
				case "Static ($)":
					FireModifier("$", 1, 0);
					break;
				case "Constant (|)":
					FireModifier("|", 1, 0);
					break;
				case "Readonly (~)":
					FireModifier("~", 1, 0);
					break;
				case "Explicit (>)":
					FireModifier(">", 1, 0);
					break;
				case "Implicit (<)":
					FireModifier("<", 1, 0);
					break;
				case "Class":
					// SelectionStart and SelectionLength are offsets into the snippet, so the
					// inserted text can open with its placeholder highlighted: "c ClassName {"
					// with start 2 and length 9 selects "ClassName".
					FireType("c ClassName {\r\n}", 2, 9);
					break;
				case "Abstract Class":
					FireType("@ c ClassName {\r\n}", 4, 9);
					break;
				case "Interface":
					FireType("i InterfaceName {\r\n}", 2, 13);
					break;
				case "Struct":
					FireType("s StructName {\r\n}", 2, 10);
					break;
				case "Enum":
					FireType("e EnumName {}", 2, 8);
					break;
				case "Delegate":
					FireType("d Type DelegateName();", 2, 4);
					break;
				case "Collection":
					FireType("col Type; //TypeName", 4, 4);
					break;
				case "Method":
					// Member snippets start with their type, so start 0 and length 4 select
					// "Type".
					FireMember("Type MethodName();", 0, 4);
					break;
				case "Property":
					FireMember("Type PropertyName; //{gs} [privatename]", 0, 4);
					break;
				case "Indexer":
					FireMember("Type this[Type IndexName]; //{gs} [privatename]", 0, 4);
					break;
				case "Constructor":
					// Start 1 with length 0 leaves the caret between the parentheses.
					FireMember("();", 1, 0);
					break;
				case "Destructor":
					FireMember("destruct;", 9, 0);
					break;
				case "Event":
					// Start 2 and length 12 select "DelegateName" after "v ".
					FireMember("v DelegateName EventName;", 2, 12);
					break;
				case "Operator Converter":
					FireMember("o ReturnType(ParentType x);", 2, 10);
					break;
				case "Operator Overload":
					FireMember("o ReturnType OperatorName();", 2, 10);
					break;
				case "Using":
					FireType("u System;", 2, 6);
					break;
				case "Namespace":
					FireType("ns Namespace;", 3, 9);
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Raises nothing when no handler is attached.
		/// </summary>
		private void FireModifier(string text, int start, int len)
		{
			if(this.OnModifier != null)
				this.OnModifier(new MessageArgs(MessageType.Modifier, text, start, len));
		}
		private void FireType(string text, int start, int len)
		{
			if(this.OnTypeTemplate != null)
				this.OnTypeTemplate(new MessageArgs(MessageType.Template, text, start, len));
		}
		private void FireMember(string text, int start, int len)
		{
			if(this.OnMemberTemplate != null)
				this.OnMemberTemplate(new MessageArgs(MessageType.Template, text, start, len));
		}

		/// <summary>
		/// Enter on a node with children toggles it open or closed, while Enter on a leaf runs the
		/// same insertion as a double-click.
		/// </summary>
		private void treeView1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(System.Windows.Forms.Keys.Return == e.KeyCode)
			{
				if(treeView1.SelectedNode.Nodes.Count>0)
				{
					if(treeView1.SelectedNode.IsExpanded)
						treeView1.SelectedNode.Collapse();
					else
						treeView1.SelectedNode.Expand();
				}
				else
					treeView1_DoubleClick(e, EventArgs.Empty);
			}

		}

		/// <summary>
		/// Opens the root and its "Modifiers" folder, so the modifier leaves are visible on load
		/// while "Templates" stays collapsed.
		/// </summary>
		private void AutoFillControl_Load(object sender, System.EventArgs e)
		{
			treeView1.Nodes[0].Expand();
			foreach(TreeNode node in treeView1.Nodes[0].Nodes)
			{
				if(node.Text.Equals("Modifiers"))
				{
					node.Expand();
					break;
				}
			}
		}

		/// <summary>
		/// Gives a short label for the selected node, falling back to "template" when nothing is
		/// selected or the node is a folder.
		/// </summary>
		internal string TemplateDescription
		{
			get
			{
				if(treeView1.SelectedNode == null)
					return "template";

				string selection = treeView1.SelectedNode.Text;
				switch(selection)
				{
					case "Public (+)":
						return "+ modifier";
					case "Protected (#)":
						return "# modifier";
					case "Internal (*)":
						return "* modifier";
					case "Private (-)":
						return "- modifier";
					case "New (!)":
						return "! modifier";
					case "Abstract (@)":
						return "@ modifier";
					case "Sealed (^)":
						return "^ modifier";
					case "Virtual (%)":
						return "% modifier";
					case "Override (&)":
						return "&& modifier";
					case "Static ($)":
						return "$ modifier";
					case "Constant (|)":
						return "| modifier";
					case "Readonly (~)":
						return "~ modifier";
					case "Explicit (>)":
						return "> modifier";
					case "Implicit (<)":
						return "< modifier";
					case "Class":
						return "class";
					case "Abstract Class":
						return "class";
					case "Interface":
						return "interface";
					case "Struct":
						return "struct";
					case "Enum":
						return "enum";
					case "Delegate":
						return "delegate";
					case "Collection":
						return "collection";
					case "Method":
						return "method";
					case "Property":
						return "property";
					case "Indexer":
						return "indexer";
					case "Constructor":
						return "constructor";
					case "Destructor":
						return "destructor";
					case "Event":
						return "event";
					case "Operator Converter":
						return "operator";
					case "Operator Overload":
						return "opterator";
					case "Using":
						return "import";
					case "Namespace":
						return "namespace";
					default:
						return "template";
				}
			}
		}
		/// <summary>
		/// True for the 31 leaves that the double-click handler turns into snippets, and false for
		/// the root, the folders and when nothing is selected.
		/// </summary>
		internal bool IsTemplateNode
		{
			get
			{
				if(treeView1.SelectedNode == null)
					return false;

				string selection = treeView1.SelectedNode.Text;
				switch(selection)
				{
					case "Public (+)":
					case "Protected (#)":
					case "Internal (*)":
					case "Private (-)":
					case "New (!)":
					case "Abstract (@)":
					case "Sealed (^)":
					case "Virtual (%)":
					case "Override (&)":
					case "Static ($)":
					case "Constant (|)":
					case "Readonly (~)":
					case "Explicit (>)":
					case "Implicit (<)":
					case "Class":
					case "Abstract Class":
					case "Interface":
					case "Struct":
					case "Enum":
					case "Delegate":
					case "Collection":
					case "Method":
					case "Property":
					case "Indexer":
					case "Constructor":
					case "Destructor":
					case "Event":
					case "Operator Converter":
					case "Operator Overload":
					case "Using":
					case "Namespace":
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// Selects the node under the pointer on mouse down, so that a following double-click or
		/// TemplateDescription reads the node that was clicked; a click on empty space leaves the
		/// selection as it was.
		/// </summary>
		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			TreeNode node = treeView1.GetNodeAt(new System.Drawing.Point(e.X, e.Y));
			if(node != null)
				treeView1.SelectedNode = node;
		}

	}

	/// <summary>
	/// Carries one snippet from the tree to its subscriber: the text to insert and the range to
	/// select, measured from where the text begins.
	/// </summary>
	public class MessageArgs : EventArgs
	{
		public MessageArgs(MessageType type, string msg, int selstart, int sellen)
		{
			this.MessageType = type;
			this.Message = msg;
			this.SelectionStart = selstart;
			this.SelectionLength = sellen;
		}
		public readonly MessageType MessageType;
		public readonly string Message;
		/// <summary>
		/// Offset from the start of Message; with SelectionLength 0 it marks only a caret position.
		/// </summary>
		public readonly int SelectionStart;
		public readonly int SelectionLength;
	}
}
