namespace PseudoPad
{
	using System;
	using System.Windows.Forms;
	using System.Xml;

	/// <summary>
	/// The "XML" tab: a tree of the XML text set through Xml, an element per node with its
	/// attributes in the label and its text as a child node. Setting text that is not XML throws
	/// XmlException and leaves the tree empty.
	/// </summary>
	public class XmlTree : System.Windows.Forms.TreeView
	{
		private string xml = null;

		/// <summary>
		/// The XML shown; null or empty clears the tree.
		/// </summary>
		public string Xml
		{
			get { return xml; }
			set
			{
				xml = value;
				BeginUpdate();
				try
				{
					Nodes.Clear();
					if (value == null || value.Trim().Length == 0) return;
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.LoadXml(value);
					AddNode(Nodes, doc.DocumentElement);
					Nodes[0].Expand();
				}
				finally
				{
					EndUpdate();
				}
			}
		}

		private void AddNode(TreeNodeCollection parent, XmlNode node)
		{
			string label = node.Name;
			if (node is XmlText || node is XmlCDataSection) label = node.Value.Trim();
			else if (!(node is XmlElement)) return;
			else foreach (XmlAttribute a in node.Attributes) label += " " + a.Name + "=\"" + a.Value + "\"";
			TreeNode tn = parent.Add(label);
			foreach (XmlNode child in node.ChildNodes) AddNode(tn.Nodes, child);
		}
	}
}
