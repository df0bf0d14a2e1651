using System;
using System.CodeDom.Compiler;
using System.Collections.Specialized;
using System.Xml.Serialization;
using Microsoft.CSharp;
using System.IO;
using DralaLin.Text;

namespace DralaLin.Code.Utilities
{
	/// <summary>
	/// This is a serializable object for creating IDE-like xml project files
	/// for the DralaLin.Code.Utilities.CompilerTool class.
	/// </summary>
	[XmlRootAttribute("CompilerSolution")]
	public class CompilerSolution
	{
		/// <summary>
		/// The default constructor.
		/// </summary>
		public CompilerSolution() 
		{
		}

		/// <summary>
		/// Instantiate from a CompilerTool object.
		/// </summary>
		/// <param name="tool">The CompilerTool object to base this class's properties off of.</param>
		public CompilerSolution(CompilerTool tool)
		{
			// Both containers start empty so the CompilerTool getter can read Files, Assemblies
			// and Modules even when the tool has none.
			this.element_sourcefiles = new SourceFiles();
			this.element_references = new References();

			// Each flag is copied one to one. Options with no property here, such as Win32Res,
			// LinkedResource and MainType, are not kept in the project file.
			this.attribute_checked = tool.Check;

			if (tool.Debug)
			{
				// The Debug element is written only when debugging is on. On load, a missing or
				// empty element leaves the tool's Debug at its false default.
				this.element_debug = 
					(tool.DebugFull) ?
						CompilerDebug.Full.ToString() :
						CompilerDebug.PdbOnly.ToString();
			}

			this.attribute_fullpaths = tool.FullPaths;
			this.attribute_incremental = tool.Incremental;
			this.attribute_noconfig = tool.NoConfig;
			this.attribute_nostdlib = tool.NoStandardLib;
			this.attribute_optimize = tool.Optimize;
			this.attribute_unsafe = tool.UnsafeCode;

			// Only a yes/no flag is stored. On load, the documentation path is rebuilt from Output
			// instead of read back.
			if (tool.XMLDocument != null && !tool.XMLDocument.Equals(string.Empty))
			{
				this.attribute_xmldoc = true;
			}
			else
			{
				this.attribute_xmldoc = false;
			}

			this.element_icon = tool.Win32Icon;
			this.element_output = tool.OutputFile;
			this.element_resource = tool.EmbededResource;

			// Stored as the enum member name, e.g. "Library", and parsed back without regard to
			// case in the CompilerTool getter.
			this.element_target = tool.Target.ToString();

			/* if there is : module(s) or reference(s) then init the references object */
			if (tool.References.Count > 0 || tool.Modules.Count > 0)
			{
				this.element_references = new References();
			}
			if (tool.References.Count > 0)
			{
				// This stores the tool's own StringCollection instance, so later changes through
				// either object show up in both.
				this.element_references.Assemblies = tool.References;
			}
			if (tool.Modules.Count > 0)
			{
				this.element_references.Modules = tool.Modules;
			}

			if (tool.SourceFiles.Count > 0)
			{
				this.element_sourcefiles = new SourceFiles();
				// The solution shares the tool's file list rather than holding a separate one.
				this.element_sourcefiles.Files = tool.SourceFiles;
			}
		}

		/// <summary>
		/// Convert this class info to an instantiated DralaLin.Code.Utilities.CompilerTool object.
		/// </summary>
		public CompilerTool CompilerTool
		{
			get
			{
				// Builds a fresh tool on every read, so changes to the returned object never flow
				// back into this solution.
				CompilerTool tool = new CompilerTool();

				tool.Check = this.attribute_checked;
				tool.FullPaths = this.attribute_fullpaths;
				tool.Incremental = this.attribute_incremental;
				tool.NoConfig = this.attribute_noconfig;
				tool.NoStandardLib = this.attribute_nostdlib;
				tool.Optimize = this.attribute_optimize;
				tool.UnsafeCode = this.attribute_unsafe;
				// The documentation path is derived from the output path, e.g. Output
				// "bin\app.exe" gives "bin\app.exe.xml".
				tool.XMLDocument = (this.attribute_xmldoc) ? this.element_output + ".xml" : null;

				if (this.element_debug != null && !this.element_debug.Equals(string.Empty))
				{
					tool.Debug = (this.Debug == null) ? false : true;
					tool.DebugFull = (this.Debug.Equals(CompilerDebug.Full.ToString()));
				}

				tool.Win32Icon = this.element_icon;
				tool.OutputFile = this.element_output;
				tool.References = this.element_references.Assemblies;
				tool.Modules = this.element_references.Modules;
				tool.EmbededResource = this.element_resource;
				tool.SourceFiles = this.element_sourcefiles.Files;
				// Throws ArgumentException when Target is null or names no CompilerTarget member,
				// so a project file needs a valid Target element before this getter is read.
				tool.Target = (CompilerTarget)Enum.Parse(typeof(CompilerTarget), this.element_target, true);

				return tool;
			}
		}

		/// <summary>
		/// Optimize code.
		/// </summary>
		[XmlAttribute("Optimize")] public bool Optimize
		{
			get
			{
				return this.attribute_optimize;
			}
			set
			{
				this.attribute_optimize = value;
			}
		}

		/// <summary>
		/// Enable incremental compilation.
		/// </summary>
		[XmlAttribute("Incremental")] public bool Incremental
		{
			get
			{
				return this.attribute_incremental;
			}
			set
			{
				this.attribute_incremental = value;
			}
		}

		/// <summary>
		/// Do not auto-include CSC.RSP file.
		/// </summary>
		[XmlAttribute("NoConfig")] public bool NoConfig
		{
			get
			{
				return this.attribute_noconfig;
			}
			set
			{
				this.attribute_noconfig = value;
			}
		}

		/// <summary>
		/// Do not reference mscorlib.dll library.
		/// </summary>
		[XmlAttribute("NoStdLib")] public bool NoStdLib
		{
			get
			{
				return this.attribute_nostdlib;
			}
			set
			{
				this.attribute_nostdlib = value;
			}
		}

		/// <summary>
		/// Enable overflow checking.
		/// </summary>
		[XmlAttribute("Checked")] public bool Checked
		{
			get
			{
				return this.attribute_checked;
			}
			set
			{
				this.attribute_checked = value;
			}
		}

		/// <summary>
		/// Enable "unsafe" code.
		/// </summary>
		[XmlAttribute("Unsafe")] public bool Unsafe
		{
			get
			{
				return this.attribute_unsafe;
			}
			set
			{
				this.attribute_unsafe = value;
			}
		}

		/// <summary>
		/// Use absolute paths for the complier.
		/// </summary>
		[XmlAttribute("FullPaths")] public bool FullPaths
		{
			get
			{
				return this.attribute_fullpaths;
			}
			set
			{
				this.attribute_fullpaths = value;
			}
		}

		/// <summary>
		/// Output code in XML documentation format.
		/// </summary>
		[XmlAttribute("XmlDoc")] public bool XmlDoc
		{
			get
			{
				return this.attribute_xmldoc;
			}
			set
			{
				this.attribute_xmldoc = value;
			}
		}

		/// <summary>
		/// The element containing a collection of source file paths to include for compiling.
		/// </summary>
		[XmlElement("SourceFiles")] public SourceFiles SourceFiles
		{
			get
			{
				return this.element_sourcefiles;
			}
			set
			{
				this.element_sourcefiles = value;
			}
		}

		/// <summary>
		/// The element containing a collection of references file paths to include for compiling.
		/// </summary>
		[XmlElement("References")] public References References
		{
			get
			{
				return this.element_references;
			}
			set
			{
				this.element_references = value;
			}
		}

		/// <summary>
		/// The file path to a resource to embed when compiling.
		/// </summary>
		[XmlElement("Resource")] public string Resource
		{
			get
			{
				return this.element_resource;
			}
			set
			{
				this.element_resource = value;
			}
		}

		/// <summary>
		/// The source file path to a .ico file to load for compiling.
		/// </summary>
		[XmlElement("Icon")] public string Icon
		{
			get
			{
				return this.element_icon;
			}
			set
			{
				this.element_icon = value;
			}
		}

		/// <summary>
		/// The destination file path and filename to write the complile to.
		/// </summary>
		[XmlElement("Output")] public string Output
		{
			get
			{
				return this.element_output;
			}
			set
			{
				this.element_output = value;
			}
		}

		/// <summary>
		/// Create a debugable compiled file.
		/// </summary>
		[XmlElement("Debug")] public string Debug
		{
			get
			{
				return this.element_debug;
			}
			set
			{
				this.element_debug = value;
			}
		}

		/// <summary>
		/// Create a exe or library.
		/// </summary>
		[XmlElement("Target")] public string Target
		{
			get
			{
				return this.element_target;
			}
			set
			{
				this.element_target = value;
			}
		}

		private string element_resource;
		private string element_icon;
		private string element_output;
		private string element_debug;
		private string element_target;

		private bool attribute_optimize;
		private bool attribute_incremental;
		private bool attribute_noconfig;
		private bool attribute_nostdlib;
		private bool attribute_checked;
		private bool attribute_unsafe;
		private bool attribute_fullpaths;
		private bool attribute_xmldoc;

		/// <summary>
		/// Initialized here and not only in the constructor, so the parameterless path used by
		/// XmlSerializer also starts with non-null containers.
		/// </summary>
		private SourceFiles element_sourcefiles = new SourceFiles();
		private References element_references = new References();
	}

	/// <summary>
	/// Serializable xml element class.
	/// </summary>
	public class SourceFiles
	{
		/// <summary>
		/// The collection a string paths and filenames to include for compile.
		/// </summary>
		[XmlElement("File")] public StringCollection Files
		{
			get
			{
				return this.element_file;
			}
			set
			{
				this.element_file = value;
			}
		}

		/// <summary>
		/// Non-null default, so a File list with no entries reads back as an empty collection.
		/// </summary>
		private StringCollection element_file = new StringCollection();

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SourceFiles()
		{
		}
	}

	/// <summary>
	/// Serializable xml element class.
	/// </summary>
	public class References
	{
		/// <summary>
		/// The collection a string paths and filenames to include for compile.
		/// </summary>
		[XmlElement("Module")] public StringCollection Modules
		{
			get
			{
				return this.element_module;
			}
			set
			{
				this.element_module = value;
			}
		}

		/// <summary>
		/// The collection a string paths and filenames to include for compile.
		/// </summary>
		[XmlElement("Assembly")] public StringCollection Assemblies
		{
			get
			{
				return this.element_assembly;
			}
			set
			{
				this.element_assembly = value;
			}
		}

		/// <summary>
		/// Non-null defaults, so Modules and Assemblies read back empty instead of null when
		/// absent.
		/// </summary>
		private StringCollection element_module = new StringCollection();
		private StringCollection element_assembly = new StringCollection();

		public References()
		{
		}
	}
}
