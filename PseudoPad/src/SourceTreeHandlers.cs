using System;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using ActiproSoftware.SyntaxEditor;
using DralaLin.Code.Generation;

namespace PseudoPad
{
	/// <summary>
	/// Contains the handlers supporting the source tree.
	/// </summary>
	public class SourceTreeHandlers
	{
		//CLASS VARIABLES
		private Form1 frm;

		//CTORS
		public SourceTreeHandlers()
		{}

		//PROPERTIES
		public Form1 Form
		{
			get {return frm;}
			set {frm = value;}
		}

		public SourceTreeHandlers(Form1 frm)
		{
			this.frm = frm;
		}

		//FORM HANDLERS
		/* TreeView1_MouseDown
		 * Handler for when one of the TreeView nodes are clicked on. */
		internal void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// Clicking selects the node under the mouse; an empty area gives null and the
				// selection is left as it is.
				TreeNode tn = frm.treeView1.GetNodeAt(e.X, e.Y);
				if(tn != null) frm.treeView1.SelectedNode = tn;
			}
			catch{}
		}

		/* TreeView1_BeforeSelect
		 * Handler for when the code is switching to a new node from another. */
		internal void treeView1_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			//Save previous selection's contents
			TreeNode tn = frm.treeView1.SelectedNode;
			// An empty output box is never written back, so clearing the box cannot wipe a pack's
			// stored code.
			if(tn != null && tn.Tag != null && tn.Tag is SourcePack && !frm.OutputBox.Text.Equals(String.Empty))
				((SourcePack)tn.Tag).Code = frm.OutputBox.Text;
		}

		/* TreeView1_KeyUp
		 * Handler for when the selected SourcePack is removed with the Delete key. */
		internal void treeView1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only pack nodes can be deleted; the root and other nodes ignore the Delete key.
			if(e.KeyCode == Keys.Delete && frm.treeView1.SelectedNode != null && frm.treeView1.SelectedNode.Tag is SourcePack)
				frm.treeView1.SelectedNode.Remove();
		}

		/* TreeView1_AfterLabelEdit
		 * Handler for when the name of a SourcePack is changed. */
		internal void treeView1_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// A null label means the edit made no change, so the edit is cancelled and the pack
			// keeps its name.
			if(e.Label == null) {e.CancelEdit = true; return;}
			//Rename the corresponding SourcePack
			if(e.CancelEdit == false && e.Node.Tag is SourcePack && !e.Label.Equals(String.Empty))
				((SourcePack)e.Node.Tag).Name = e.Label;
		}

		/* TreeView1_AfterSelect
		 * Handler for when one of the TreeView nodes have been selected. */
		internal void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			//Get the source pack from the node's tag
			if(e.Node.Tag != null && e.Node.Tag is SourcePack)
			{
				SourcePack sc = e.Node.Tag as SourcePack;
				// ApplicationPath must end with a path separator, since the folder name is
				// appended directly.
				string dir = frm.ApplicationPath + "Languages\\";
				//Based on the source file's extension, switch the highlighting
				switch(sc.LanguageDescription.FileExtension)
				{
					// An extension not listed here leaves dir as the folder path alone, and that
					// folder is passed to LoadFromXml.
					case "cs": dir += "ActiproSoftware.CSharp.xml"; break;
					case "java": dir += "ActiproSoftware.Java.xml"; break;
					case "psc": dir += "Pseudo.Net.xml"; break;
					case "sql": dir += "ActiproSoftware.SQL.xml"; break;
					case "vb": dir += "ActiproSoftware.VBDotNet.xml"; break;
					case "xml": dir += "ActiproSoftware.Xml.xml"; break;
					case "xsd": dir += "ActiproSoftware.Xml.xml"; break;
					case "html": dir += "ActiproSoftware.Html.xml"; break;
					case "htm": dir += "ActiproSoftware.Html.xml"; break;
				}
				//Set the default language for the source file
				frm.OutputBox.Document.Language = SyntaxLanguage.LoadFromXml(dir, 0);
				frm.SetResult(sc.Code);
				// Focus goes back to the tree after the output box is filled.
				frm.treeView1.Focus();
				frm.tabControl1.TabPages[1].ImageIndex = e.Node.ImageIndex;
				frm.tabControl1.TabPages[1].Text = sc.Name;
				// Clearing file2 keeps a later save from writing a generated pack over the file
				// that was loaded.
				frm.file2 = null;
			}
			else if(frm.treeView1.Nodes.Count > 0 && e.Node == frm.treeView1.Nodes[0])
				frm.tabControl1.SelectedIndex = 0;
		}
	}
}
