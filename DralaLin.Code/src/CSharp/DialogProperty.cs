/*
 * Generates C# source text for a WinForms dialog that edits an object held in a variable named
 * obj, with one DialogProperty subclass per kind of property. For each property, separate methods
 * return the text for the field declarations, the control creation, the comma-separated control
 * list, the code that loads obj into the controls, the code that saves the controls back to obj,
 * and the event handlers. The fragments refer to each other only through names built from the
 * property name, such as {name}Prop and {name}PropLabel. The caller must therefore place every
 * fragment for a property in the same generated class. The tabs and \r\n line endings are meant to
 * fit the surrounding generated text.
 */
using System;

namespace DralaLin.Code.CSharp {
	/// <summary>
	/// One property of a generated dialog: the pieces of source it adds to each part of the
	/// dialog class.
	/// </summary>
	internal abstract class DialogProperty {
		/// <summary>
		/// Inserted unescaped into identifiers and member accesses, so it must be a valid
		/// identifier and must match the edited property's name.
		/// </summary>
		protected string name;
		protected PropertyType ptype;

		/// <summary>
		/// The control fields.
		/// </summary>
		public abstract string GetPrivates();
		/// <summary>
		/// The control creation in InitializeComponent.
		/// </summary>
		public abstract string GetInit();
		/// <summary>
		/// The control names, comma separated.
		/// </summary>
		public abstract string GetControls();
		/// <summary>
		/// The code that shows the object's value in the controls.
		/// </summary>
		public abstract string GetUIUpdate();
		/// <summary>
		/// The code that stores the controls' value in the object.
		/// </summary>
		public abstract string GetUpdateObject();
		/// <summary>
		/// The event handlers; parent is the edited type.
		/// </summary>
		public abstract string GetHandlers(string parent);
	}

	/// <summary>
	/// Edits a primitive value through a text box: a property of the dialog's object or, when
	/// self is set, the object itself.
	/// </summary>
	internal class PrimativeProperty: DialogProperty {
		/// <summary>
		/// May be null, in which case the save fragment is empty.
		/// </summary>
		protected Type type;
		/// <summary>
		/// For name "Width", self false gives "obj.Width" and self true gives "obj", so the load
		/// and save code reads or writes the dialog's object directly.
		/// </summary>
		protected string target;

		public PrimativeProperty(string name, Type type, bool self) {
			this.name = name;
			this.type = type;
			this.ptype = PropertyType.Primative;
			this.target = self? "obj" : "obj." + name;
		}

		public override string GetPrivates() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("\t\tprivate System.Windows.Forms.TextBox {0}Prop;\r\n", name);
			buffer.AppendFormat("\t\tprivate System.Windows.Forms.Label {0}PropLabel;\r\n", name);

			return buffer.ToString();
		}

		public override string GetInit() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("\t\t\tthis.{0}Prop = new System.Windows.Forms.TextBox();\r\n", name);
			buffer.AppendFormat("\t\t\tthis.{0}PropLabel = new System.Windows.Forms.Label();\r\n", name);

			return buffer.ToString();
		}

		public override string GetControls() {
			return string.Format("{0}PropLabel, {0}Prop", name);
		}

		public override string GetUIUpdate() {
			// For name "Width" this emits "WidthProp.Text = System.Convert.ToString(obj.Width);".
			// Convert.ToString turns a null value into an empty string.
			return string.Format("\t\t\t{0}Prop.Text = System.Convert.ToString({1});\r\n", name, target);
		}

		public override string GetUpdateObject() {
			// An unknown type cannot be converted to, so its text is only shown.
			if (type == null) return string.Empty;
			// FullName keeps the cast and typeof independent of using directives in the generated
			// file. Text that cannot be converted, such as "abc" for Int32, throws in the
			// generated dialog when it saves.
			return string.Format("\t\t\t{1} = ({2})System.Convert.ChangeType({0}Prop.Text, typeof({2}));\r\n", name, target, type.FullName);
		}

		public override string GetHandlers(string parent) {
			return string.Empty;
		}
	}

	/// <summary>
	/// Edits an enum value through a drop-down list of its names.
	/// </summary>
	internal class EnumProperty: DialogProperty {
		/// <summary>
		/// A type name as written in source, placed into the typeof and cast expressions.
		/// </summary>
		protected string type;

		public EnumProperty(string name, string type) {
			this.name = name;
			this.type = type;
			this.ptype = PropertyType.Enumerator;
		}

		public override string GetPrivates() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("\t\tprivate System.Windows.Forms.ComboBox {0}Prop;\r\n", name);
			buffer.AppendFormat("\t\tprivate System.Windows.Forms.Label {0}PropLabel;\r\n", name);

			return buffer.ToString();
		}

		public override string GetInit() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("\t\t\tthis.{0}Prop = new System.Windows.Forms.ComboBox();\r\n", name);
			// DropDownList allows only the listed names to be chosen, so Enum.Parse in the save
			// code is given a valid name.
			buffer.AppendFormat("\t\t\tthis.{0}Prop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;\r\n", name);
			buffer.AppendFormat("\t\t\tthis.{0}Prop.Items.AddRange(System.Enum.GetNames(typeof({1})));\r\n", name, type);
			buffer.AppendFormat("\t\t\tthis.{0}PropLabel = new System.Windows.Forms.Label();\r\n", name);

			return buffer.ToString();
		}

		public override string GetControls() {
			return string.Format("{0}PropLabel, {0}Prop", name);
		}

		public override string GetUIUpdate() {
			// The list holds the names from Enum.GetNames, and ToString of a defined enum value
			// returns its name, so the matching item is selected.
			return string.Format("\t\t\t{0}Prop.SelectedItem = obj.{0}.ToString();\r\n", name);
		}

		public override string GetUpdateObject() {
			// When nothing is selected, obj keeps its current value.
			return string.Format("\t\t\tif ({0}Prop.SelectedItem != null) obj.{0} = ({1})System.Enum.Parse(typeof({1}), {0}Prop.SelectedItem.ToString());\r\n", name, type);
		}

		public override string GetHandlers(string parent) {
			return string.Empty;
		}
	}

	/// <summary>
	/// Edits a collection whose elements are of type type, using a list box with add and delete
	/// buttons. Adding opens another generated dialog named after the element type.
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

			// The region groups the four control fields.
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

			// The order is label, list, delete button, add button.
			buffer.AppendFormat("{0}PropLabel, {0}Prop, {0}PropDelButton, {0}PropAddButton", name);

			return buffer.ToString();
		}
		
		public override string GetUIUpdate() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			// If obj has no collection, the list box is left without items.
			buffer.AppendFormat("\t\t\tif (obj.{0} != null) {{\r\n", name);
			buffer.AppendFormat("\t\t\t\tforeach ({1} s in obj.{0}) {{\r\n", name, type);
			buffer.AppendFormat("\t\t\t\t\t{0}Prop.Items.Add(s);\r\n", name);
			buffer.Append("\t\t\t\t}\r\n");
			buffer.Append("\t\t\t}\r\n");

			return buffer.ToString();
		}
		
		public override string GetUpdateObject() {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			// The object's collection is emptied first, so the list box's items replace it.
			// Unlike the load step, the emitted loop does not check obj.{name} for null, so the
			// saved object must already hold a collection to add into.
			buffer.AppendFormat("\t\t\tif (obj.{0} != null) obj.{0}.Clear();\r\n", name);
			// Each item is cast to type, so an item of another type throws during the save.
			buffer.AppendFormat("\t\t\tforeach ({1} s in {0}Prop.Items) {{\r\n", name, type);
			buffer.AppendFormat("\t\t\t\tobj.{0}.Add(s);\r\n", name);
			buffer.Append("\t\t\t}\r\n");

			return buffer.ToString();
		}
		
		public override string GetHandlers(string parent) {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("\t\tprivate void {0}PropDelButton_Click(object sender, System.EventArgs e) {{\r\n", name);
			// Removes the first selected item again and again, because each removal changes
			// SelectedItems. Iterating over that collection while removing from it would not work.
			buffer.AppendFormat("\t\t\twhile ({0}Prop.SelectedItems != null && {0}Prop.SelectedItems.Count > 0) {{\r\n", name);
			buffer.AppendFormat("\t\t\t\t{0}Prop.Items.Remove({0}Prop.SelectedItems[0]);\r\n", name);
			buffer.Append("\t\t\t}\r\n");
			buffer.Append("\t\t}\r\n");
			buffer.Append("\r\n");
			
			buffer.AppendFormat("\t\tprivate void {0}PropAddButton_Click(object sender, System.EventArgs e) {{\r\n", name);
			// Expects a generated class {type}Dialog with a parameterless constructor and a member
			// named after the type that holds the result. For type "Point" this emits PointDialog
			// and reads sd.Point.
			buffer.AppendFormat("\t\t\t{0}Dialog sd = new {0}Dialog();\r\n", type);
			// DialogResult is not qualified, so the generated file must import
			// System.Windows.Forms.
			buffer.Append("\t\t\tif (sd.ShowDialog(this) == DialogResult.OK) {\r\n");
			buffer.AppendFormat("\t\t\t\t{0}Prop.Items.Add(sd.{1});\r\n", name, type);
			buffer.Append("\t\t\t}\r\n");
			buffer.Append("\t\t}\r\n");

			return buffer.ToString();
		}
	}

	/// <summary>
	/// Edits a nested object through a button that opens that object's own dialog. A label shows
	/// the object's ToString.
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

			buffer.AppendFormat("\t\t\t\tif (obj.{0} != null) {{\r\n", name);
			buffer.AppendFormat("\t\t\t\t\t{0}PropLabel.Text = obj.{0}.ToString();\r\n", name);
			buffer.Append("\t\t\t\t}\r\n");

			return buffer.ToString();
		}
		
		/// <summary>
		/// Returns nothing because the button handler writes obj directly when its dialog closes
		/// with OK.
		/// </summary>
		public override string GetUpdateObject() {
			return string.Empty;
		}
		
		public override string GetHandlers(string parent) {
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();
			
			buffer.AppendFormat("\t\tprivate void {0}PropButton_Click(object sender, System.EventArgs e) {{\r\n", name);
			// Creates the parent object first if it is null, so the nested value has an object to
			// be stored in. This requires parent to have a parameterless constructor.
			buffer.AppendFormat("\t\t\tif (obj == null) {{ obj = new {0}(); }}\r\n", parent);
			// Passes the current nested value to a {type}Dialog constructor that takes one
			// argument, so the dialog opens on the existing value.
			buffer.AppendFormat("\t\t\t{0}Dialog dialog = new {0}Dialog(obj.{1});\r\n", type, name);
			buffer.Append("\t\t\tif (dialog.ShowDialog(this) == DialogResult.OK) {\r\n");
			buffer.AppendFormat("\t\t\t\tobj.{0} = dialog.{1};\r\n", name, type);
			buffer.AppendFormat("\t\t\t\t{0}PropLabel.Text = dialog.{1}.ToString();\r\n", name, type);
			buffer.Append("\t\t\t}\r\n");
			buffer.Append("\t\t}\r\n");

			return buffer.ToString();
		}
	}
}
