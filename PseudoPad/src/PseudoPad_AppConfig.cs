/*
 * Defines the object tree that XmlSerializer maps to the window configuration XML. It holds window
 * state and geometry, named on/off options, the font, and a renderer type with name/value string
 * properties. Field initializers and the AppWindowConfig constructor supply defaults; since the
 * serializer builds objects through parameterless constructors, elements absent from a file keep
 * them. Two string indexers look up options and renderer properties by name.
 */
namespace PseudoPad {
	using System;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	
	/// <remarks/>
	[System.Xml.Serialization.XmlRootAttribute("AppWindowConfig", Namespace="", IsNullable=false)]
	public class AppWindowConfig {
		
		private AppWindow element_appwindow;
		private Option[] element_options;
		private OptionFont element_font;
		private OptionRenderer element_renderer;
		
		/// <summary>
		/// Builds a complete default config: window at 100,100 sized 450 by 400, a 150-wide tree
		/// display, four options and five renderer properties.
		/// </summary>
		public AppWindowConfig() {
			element_appwindow = new AppWindow();
			element_appwindow.Location = new WindowLocation();
			element_appwindow.Size = new WindowSize();
			element_appwindow.TreeDisplay = new TreeDisplay();
			element_options = new Option[] {
				new Option("TreeDisplay", false),
				new Option("CaptureInput", true),
				new Option("CaptureOutput", false),
				 new Option("WordWrap", false)};
			element_font = new OptionFont();
			element_font.Name = "Courier New";
			element_font.Size = 9.75f;
			element_renderer = new OptionRenderer();
			element_renderer.Type = "CS";
			element_renderer.HTMLize = false;
			element_renderer.XMLSerialize = false;
			element_renderer.Properties  = new OptionRendererProperty[] {
				new OptionRendererProperty(),
				new OptionRendererProperty(),
				new OptionRendererProperty(),
				new OptionRendererProperty(),
				new OptionRendererProperty()
			};
			// Renderer property values are stored as strings whatever they mean, and IndentString
			// holds a single tab character.
			element_renderer.Properties[0].Name = "BraceSameLine";
			element_renderer.Properties[0].Value = "true";			
			element_renderer.Properties[1].Name = "CompactComments";
			element_renderer.Properties[1].Value = "true";			
			element_renderer.Properties[2].Name = "DefaultComments";
			element_renderer.Properties[2].Value = "true";			
			element_renderer.Properties[3].Name = "IndentString";
			element_renderer.Properties[3].Value = "\t";			
			element_renderer.Properties[4].Name = "RenderMode";
			element_renderer.Properties[4].Value = "ByMemberContainer";			
		}

		/// <summary>
		/// Linear, case-sensitive search by Name; the first match wins if names repeat and null
		/// comes back when none matches. For example, this["WordWrap"] on defaults gives the option
		/// with Checked false, while this["wordwrap"] gives null.
		/// </summary>
		public Option this[string name] {
			get {
				foreach(Option option in element_options) {
					if(option.Name.Equals(name)) {
						return option;
					}
				}
				return null;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("AppWindow")]
		public AppWindow AppWindow {
			get {
				return this.element_appwindow;
			}
			set {
				this.element_appwindow = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlArrayAttribute("Options", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[System.Xml.Serialization.XmlArrayItemAttribute("Option", typeof(Option), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Option[] Options {
			// Serialized as an Options wrapper holding one Option element per entry. A file's list
			// replaces the whole default array, so options it omits are gone and the indexer
			// returns null for them.
			get {
				return this.element_options;
			}
			set {
				this.element_options = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Font")]
		public OptionFont Font {
			get {
				return this.element_font;
			}
			set {
				this.element_font = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Renderer")]
		public OptionRenderer Renderer {
			get {
				return this.element_renderer;
			}
			set {
				this.element_renderer = value;
			}
		}
	}
	
	/// <remarks/>
	public class AppWindow {
		
		/// <summary>
		/// Written as the state attribute by enum member name, e.g. state="Maximized". The config
		/// constructor never sets it, so it starts as Normal, the enum's zero value.
		/// </summary>
		private FormWindowState attribute_state;
	
		private WindowLocation element_location;

		private WindowSize element_size;

		private TreeDisplay element_treedisplay;
	
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("state")]
		public FormWindowState State {
			get {
				return this.attribute_state;
			}
			set {
				this.attribute_state = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Location")]
		public WindowLocation Location {
			get {
				return this.element_location;
			}
			set {
				this.element_location = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Size")]
		public WindowSize Size {
			get {
				return this.element_size;
			}
			set {
				this.element_size = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("TreeDisplay")]
		public TreeDisplay TreeDisplay {
			get {
				return this.element_treedisplay;
			}
			set {
				this.element_treedisplay = value;
			}
		}
	}
	
	/// <remarks/>
	public class WindowLocation {
		
		/// <summary>
		/// Defaults apply to every WindowLocation created, whether by the config constructor or by
		/// the serializer.
		/// </summary>
		private int attribute_x = 100;
		
		private int attribute_y = 100;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("x")]
		public int X {
			get {
				return this.attribute_x;
			}
			set {
				this.attribute_x = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("y")]
		public int Y {
			get {
				return this.attribute_y;
			}
			set {
				this.attribute_y = value;
			}
		}
	}
	
	/// <remarks/>
	public class WindowSize {
		
		/// <summary>
		/// Defaults give a window 450 wide and 400 high, written as width and height attributes.
		/// </summary>
		private int attribute_height = 400;
		
		private int attribute_width = 450;		
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("height")]
		public int Height {
			get {
				return this.attribute_height;
			}
			set {
				this.attribute_height = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("width")]
		public int Width {
			get {
				return this.attribute_width;
			}
			set {
				this.attribute_width = value;
			}
		}
	}

	/// <remarks/>
	public class TreeDisplay {
		
		/// <summary>
		/// Default written as width="150" on the TreeDisplay element.
		/// </summary>
		private int attribute_width = 150;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("width")]
		public int Width {
			get {
				return this.attribute_width;
			}
			set {
				this.attribute_width = value;
			}
		}
	}

	/// <remarks/>
	public class Option {
		
		private string attribute_name;
		
		private bool attribute_checked;

		/// <summary>
		/// XmlSerializer creates each Option read from a file through this constructor, then sets
		/// Name and Checked from its attributes.
		/// </summary>
		public Option() {}

		public Option(string name, bool ischecked) {
			attribute_name = name;
			attribute_checked = ischecked;
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("name")]
		public string Name {
			get {
				return this.attribute_name;
			}
			set {
				this.attribute_name = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("checked")]
		public bool Checked {
			get {
				return this.attribute_checked;
			}
			set {
				this.attribute_checked = value;
			}
		}
	}
	
	/// <remarks/>
	public class OptionFont {
		
		/// <summary>
		/// No field defaults here: a bare OptionFont has a null name and size 0; only the
		/// AppWindowConfig constructor sets Courier New at 9.75.
		/// </summary>
		private string attribute_name;
		
		private float attribute_size;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("name")]
		public string Name {
			get {
				return this.attribute_name;
			}
			set {
				this.attribute_name = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("size")]
		public float Size {
			get {
				return this.attribute_size;
			}
			set {
				this.attribute_size = value;
			}
		}
	}
	
	/// <remarks/>
	public class OptionRenderer {
		
		private string attribute_type;
		
		private OptionRendererProperty[] element_property;
		
		/// <summary>
		/// Both flags start false and are written as the htmlize and xmlserialize attributes on
		/// Renderer.
		/// </summary>
		private bool htmlize;
		
		private bool xmlserialize;

		/// <summary>
		/// Same lookup rules as the option indexer, applied to Properties; e.g.
		/// this["RenderMode"].Value is "ByMemberContainer" on defaults.
		/// </summary>
		public OptionRendererProperty this[string name] {
			get {
				foreach(OptionRendererProperty property in element_property) {
					if(property.Name.Equals(name)) {
						return property;
					}
				}
				return null;
			}
		}
			
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("type")]
		public string Type {
			get {
				return this.attribute_type;
			}
			set {
				this.attribute_type = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("htmlize")]
		public bool HTMLize {
			get {
				return this.htmlize;
			}
			set {
				this.htmlize = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("xmlserialize")]
		public bool XMLSerialize {
			get {
				return this.xmlserialize;
			}
			set {
				this.xmlserialize = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Property")]
		public OptionRendererProperty[] Properties {
			// XmlElement on an array gives no wrapper. Each entry is a Property element with name
			// and value attributes directly inside Renderer, unlike the wrapped Options list.
			get {
				return this.element_property;
			}
			set {
				this.element_property = value;
			}
		}
	}
	
	/// <remarks/>
	public class OptionRendererProperty {
		
		/// <summary>
		/// Uses the implicit parameterless constructor, so both attributes stay null until set.
		/// </summary>
		private string attribute_name;
		
		private string attribute_value;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("name")]
		public string Name {
			get {
				return this.attribute_name;
			}
			set {
				this.attribute_name = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute("value")]
		public string Value {
			get {
				return this.attribute_value;
			}
			set {
				this.attribute_value = value;
			}
		}
	}
}
