using System;

namespace DralaLin.Code.CSharp {
	/// <summary>
	/// Edits a list of items of the given type through a list box, with an add button that opens
	/// the item type's dialog and a remove button.
	/// </summary>
	internal class CollectionProperty: DialogProperty {
		protected string type;

		public CollectionProperty(string name, string type) {
			this.name = name;
			this.type = type;
			this.ptype = PropertyType.Collection;
		}
		
		public override string GetPrivates() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("\t\t#region {0} property\r\n", name);
			buffer.AppendFormat("\t\tprivate System.Windows.Forms.ListBox {0}Prop;\r\n", name);
			buffer.AppendFormat("\t\tprivate System.Windows.Forms.Label {0}PropLabel;\r\n", name);
			buffer.AppendFormat("\t\tprivate System.Windows.Forms.Button {0}PropAddButton;\r\n", name);
			buffer.AppendFormat("\t\tprivate System.Windows.Forms.Button {0}PropDelButton;\r\n", name);
			buffer.AppendFormat("\t\t#endregion\r\n");

			return buffer.ToString();
		}

		public override string GetInit() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("\t\tthis.{0}Prop = new System.Windows.Forms.ListBox();\r\n", name);
			buffer.AppendFormat("\t\tthis.{0}PropLabel = new System.Windows.Forms.Label();\r\n", name);
			buffer.AppendFormat("\t\tthis.{0}PropAddButton = new System.Windows.Forms.Button();\r\n", name);
			buffer.AppendFormat("\t\tthis.{0}PropDelButton = new System.Windows.Forms.Button();\r\n", name);
			
			return buffer.ToString();
		}
		
		public override string GetControls() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			// The names come out comma separated with no trailing comma, so the caller must join
			// the lists of several properties.
			buffer.AppendFormat("{0}PropLabel, {0}Prop, {0}PropDelButton, {0}PropAddButton", name);

			return buffer.ToString();
		}
		
		public override string GetUIUpdate() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("\t\t\tif (obj.{0} != null) {{\r\n", name);
			buffer.AppendFormat("\t\t\t\tforeach ({1} s in obj.{0}) {{\r\n", name, type);
			buffer.AppendFormat("\t\t\t\t\t{0}Prop.Items.Add(s);\r\n", name);
			buffer.Append("\t\t\t\t}\r\n");
			buffer.Append("\t\t\t}\r\n");

			return buffer.ToString();
		}
		
		public override string GetUpdateObject() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			// Unlike the load step, the emitted loop does not check obj.{name} for null, so the
			// saved object must already hold a collection to add into.
			buffer.AppendFormat("\t\t\tforeach ({1} s in {0}Prop.Items) {{\r\n", name, type);
			buffer.AppendFormat("\t\t\t\tobj.{0}.Add(s);\r\n", name);
			buffer.Append("\t\t\t}\r\n");

			return buffer.ToString();
		}
		
		public override string GetHandlers(string parent) {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("\t\tprivate void {0}PropDelButton_Click(object sender, System.EventArgs e) {{\r\n", name);
			// The emitted loop always removes SelectedItems[0] and re-reads the selection, because
			// removing an item while iterating over SelectedItems would change the collection
			// under the loop.
			buffer.AppendFormat("\t\t\twhile ({0}Prop.SelectedItems != null && {0}Prop.SelectedItems.Count > 0) {{\r\n", name);
			buffer.AppendFormat("\t\t\t\t{0}Prop.Items.Remove({0}Prop.SelectedItems[0]);\r\n", name);
			buffer.Append("\t\t\t}\r\n");
			buffer.Append("\t\t}\r\n");
			buffer.Append("\r\n");
			
			buffer.AppendFormat("\t\tprivate void {0}PropAddButton_Click(object sender, System.EventArgs e) {{\r\n", name);
			buffer.AppendFormat("\t\t\t{0}Dialog sd = new {0}Dialog();\r\n", type);
			buffer.Append("\t\t\tif (sd.ShowDialog(this) == DialogResult.OK) {\r\n");
			// The added item is read from a dialog member named after the element type, so a type
			// Foo needs a FooDialog with a Foo member.
			buffer.AppendFormat("\t\t\t\t{0}Prop.Items.Add(sd.{1});\r\n", name, type);
			buffer.Append("\t\t\t}\r\n");
			buffer.Append("\t\t}\r\n");

			return buffer.ToString();
		}
	}

	/// <summary>
	/// Edits one nested object of the given type through its own dialog, showing its ToString text
	/// in a label.
	/// </summary>
	internal class TypeProperty: DialogProperty {
		protected string type;

		public TypeProperty(string name, string type) {
			this.name = name;
			this.type = type;
			this.ptype = PropertyType.Type;
		}
		
		public override string GetPrivates() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("\t\t#region {0} property\r\n", name);
			buffer.AppendFormat("\t\tprivate System.Windows.Forms.Label {0}PropLabel;\r\n", name);
			buffer.AppendFormat("\t\tprivate System.Windows.Forms.Button {0}PropButton;\r\n", name);
			buffer.Append("\t\t#endregion\r\n");
			
			return buffer.ToString();
		}

		public override string GetInit() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("\t\t\tthis.{0}PropLabel = new System.Windows.Forms.Label();\r\n", name);
			buffer.AppendFormat("\t\t\tthis.{0}PropButton = new System.Windows.Forms.Button();\r\n", name);
			
			return buffer.ToString();
		}
		
		public override string GetControls() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("{0}PropLabel, {0}PropButton", name);

			return buffer.ToString();
		}
		
		public override string GetUIUpdate() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			// Load code for this kind is indented one level deeper than CollectionProperty's, so
			// the two kinds nest differently in the emitted method.
			buffer.AppendFormat("\t\t\t\tif (obj.{0} != null) {{\r\n", name);
			buffer.AppendFormat("\t\t\t\t\t{0}PropLabel.Text = obj.{0}.ToString();\r\n", name);
			buffer.Append("\t\t\t\t}\r\n");

			return buffer.ToString();
		}
		
		public override string GetUpdateObject() {
			// An empty string means this property adds no save code; the button handler already
			// stores the value.
			return string.Empty;
		}
		
		public override string GetHandlers(string parent) {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			
			buffer.AppendFormat("\t\tprivate void {0}PropButton_Click(object sender, System.EventArgs e) {{\r\n", name);
			// The emitted handler creates the parent object on first use, so the nested dialog
			// always has an owner to read from and write back to.
			buffer.AppendFormat("\t\t\tif (obj == null) {{ obj = new {0}(); }}\r\n", parent);
			buffer.AppendFormat("\t\t\t{0}Dialog dialog = new {0}Dialog(obj.{1});\r\n", type, name);
			buffer.Append("\t\t\tif (dialog.ShowDialog(this) == DialogResult.OK) {\r\n");
			// The value is written to obj only when the nested dialog returns OK, which is why
			// GetUpdateObject has nothing to emit for this kind.
			buffer.AppendFormat("\t\t\t\tobj.{0} = dialog.{0};\r\n", name);
			buffer.AppendFormat("\t\t\t\t{0}PropLabel.Text = dialog.{0}.ToString();\r\n", name);
			buffer.Append("\t\t\t}\r\n");
			buffer.Append("\t\t}\r\n");

			return buffer.ToString();
		}
	}
}
