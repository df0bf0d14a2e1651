using System;
using System.CodeDom.Compiler;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Text;
using Microsoft.CSharp;
using Microsoft.Win32;

namespace DralaLin.Code.Utilities
{
	/// <summary>
	/// This class provides a wrapper for invoking the csc compiler.
	/// </summary>
	/// <example>
	/// The below code example create a compile object for compiling all *.cs files in the same directory and includes an external library reference. It is then compiled.
	/// <code>
	/// 
	/// // get the filenames from the system directory
	/// StringCollection inputFiles = new StringCollection();
	/// inputFiles.AddRange(Directory.GetFiles(".","*.cs"));
	/// 
	/// // instantiate the compiler tool
	/// CompilerTool compiler = new CompilerTool(inputFiles,"abc.exe");
	/// 
	/// // include the interop.maperrot.dll (that was built by the csc_interface)
	/// compiler.References.Add("interop.maperrot.dll");
	/// 	
	/// compiler.MainType = "abc";
	/// compiler.Target = CompilerTarget.Exe;
	/// compiler.NoConfig = true;
	/// compiler.EmbededResource = "test.rsp";
	/// 
	/// // echo back the csc command line invokation command
	/// Console.WriteLine(compiler.ToString());
	/// 
	/// // invoke the compile
	/// compiler.Compile();
	/// 
	/// </code>
	/// </example>
	public class CompilerTool
	{
		private string outputfile = null;
		/// <summary>
		/// With no Target set, GetOptions emits "/t:library".
		/// </summary>
		private CompilerTarget target = CompilerTarget.Library;
		private string docfile = null;
		private StringCollection references = new StringCollection();
		private StringCollection modules = new StringCollection();
		private string win32res = null;
		private string win32icon = null;
		private string embededresource = null;
		private string linkedresource = null;
		private bool debug = false;
		/// <summary>
		/// Defaults to true, so turning on Debug alone gives full debug information, not pdbonly.
		/// </summary>
		private bool debugfull = true;
		/// <summary>
		/// Optimization is on by default and adds " /o+" unless it is cleared.
		/// </summary>
		private bool optimize = true;
		private bool incremental = false;
		private bool check = false;
		private bool unsafecode = false;
		private StringCollection sourcefiles = new StringCollection();
		private bool noconfig = false;
		private bool fullpaths = false;
		private bool nostandardlib = false;
		private string maintype = null;

		/// <summary>
		/// The default class constructor.
		/// </summary>
		public CompilerTool()
		{
		}

		/// <summary>
		/// Initializes the CompilerTool with a collection of files to compile and the target compile filepath.
		/// </summary>
		/// <param name="files">A collection of filepaths to include for compiling.</param>
		/// <param name="output">The destination filepath to write the compiled data to.</param>
		public CompilerTool(StringCollection files, string output)
		{
			// Keeps the caller's collection rather than a copy, so later edits to it change what
			// Compile builds.
			sourcefiles = files;
			outputfile = output;
		}

		/// <summary>
		/// The directory and filename to write the compiled data.
		/// </summary>
		public string OutputFile
		{
			get
			{
				return this.outputfile;
			}
			set
			{
				this.outputfile = value;
			}
		}

		/// <summary>
		/// The compiler build target.
		/// </summary>
		public CompilerTarget Target
		{
			get
			{
				return this.target;
			}
			set
			{
				this.target = value;
			}
		}

		/// <summary>
		/// Create XML documentation from doc comments.
		/// </summary>
		public string XMLDocument
		{
			get
			{
				return this.docfile;
			}
			set
			{
				this.docfile = value;
			}
		}

		/// <summary>
		/// Reference a .dll, etc.
		/// </summary>
		public StringCollection References
		{
			get
			{
				return this.references;
			}
			set
			{
				this.references = value;
			}
		}

		/// <summary>
		/// Add .unfinished. metadata module(s) to this assembly.
		/// </summary>
		public StringCollection Modules
		{
			get
			{
				return this.modules;
			}
			set
			{
				this.modules = value;
			}
		}

		/// <summary>
		/// Specify Win32 resource file (.res).
		/// </summary>
		public string Win32Res
		{
			get
			{
				return this.win32res;
			}
			set
			{
				this.win32res = value;
			} 
		}

		/// <summary>
		/// Specify Win32 .ico file.
		/// </summary>
		public string Win32Icon
		{
			get
			{
				return this.win32icon;
			}
			set
			{
				this.win32icon = value;
			}
		}

		/// <summary>
		/// Resource to embed into the output file.
		/// </summary>
		public string EmbededResource
		{
			get
			{
				return this.embededresource;
			}
			set
			{
				this.embededresource = value;
			}
		}

		/// <summary>
		/// Resource to link into the output file.
		/// </summary>
		public string LinkedResource
		{
			get
			{
				return this.linkedresource;
			}
			set
			{
				this.linkedresource = value;
			}
		}

		/// <summary>
		/// Emit debugging information.
		/// </summary>
		public bool Debug
		{
			get
			{
				return this.debug;
			}
			set
			{
				this.debug = value;
			}
		}

		/// <summary>
		/// Flag to emit debugging information, else it will be just pdbonly.
		/// </summary>
		public bool DebugFull
		{
			get
			{
				return this.debugfull;
			}
			set
			{
				this.debugfull = value;
			}
		}

		/// <summary>
		/// Optimize code.
		/// </summary>
		public bool Optimize
		{
			get
			{
				return this.optimize;
			}
			set
			{
				this.optimize = value;
			}
		}

		/// <summary>
		/// (default false) Enable incremental compilation 
		/// </summary>
		public bool Incremental
		{
			get
			{
				return this.incremental;
			}
			set
			{
				this.incremental = value;
			}
		}

		/// <summary>
		/// Enable overflow checking.
		/// </summary>
		public bool Check
		{
			get
			{
				return this.check;
			}
			set
			{
				this.check = value;
			}
		}

		/// <summary>
		/// (default false) Enable "unsafe" code 
		/// </summary>
		public bool UnsafeCode
		{
			get
			{
				return this.unsafecode;
			}
			set
			{
				this.unsafecode = value;
			}
		}

		/// <summary>
		/// The collection of filepaths to include for compiling.
		/// </summary>
		public StringCollection SourceFiles
		{
			get
			{
				return this.sourcefiles;
			}
			set
			{
				this.sourcefiles = value;
			}
		}

		/// <summary>
		/// Do not auto-include csc.rsp file.
		/// </summary>
		public bool NoConfig
		{
			get
			{
				return this.noconfig;
			}
			set
			{
				this.noconfig = value;
			}
		}

		/// <summary>
		/// Display absolute paths in error messages.
		/// </summary>
		public bool FullPaths
		{
			get
			{
				return this.fullpaths;
			}
			set
			{
				this.fullpaths = value;
			}
		}

		/// <summary>
		/// Do not reference CSC's standard library (mscorlib.dll)
		/// </summary>
		public bool NoStandardLib
		{
			get
			{
				return this.nostandardlib;
			}
			set
			{
				this.nostandardlib = value;
			}
		}

		/// <summary>
		/// Specify which type contains the Main method to use as entry point.
		/// </summary>
		public string MainType
		{
			get
			{
				return this.maintype;
			}
			set
			{
				this.maintype = value;
			}
		}

		/// <summary>
		/// The command line arguments string.
		/// </summary>
		/// <returns>The command line arguments string.</returns>
		public override string ToString()
		{
			return GetOptions();
		}

		/// <summary>
		/// Invokes the csc compiler for the parameters properties set in this class instance.
		/// </summary>
		/// <seealso cref="System.CodeDom.Compiler.CompilerResults"/>
		public CompilerResults Compile()
		{
			return CompileCode();
		}

		/// <summary>
		/// Builds the switches that CompilerParameters has no property for. The result is always
		/// non-empty, since the target switch is written first.
		/// </summary>
		private string GetOptions()
		{
			StringBuilder sb = new StringBuilder();

			// The enum name is lower-cased to form the switch, e.g. CompilerTarget.Exe becomes
			// "/t:exe".
			sb.Append(" /t:" + this.target.ToString().ToLower());

			// Only null counts as unset here; an empty string still emits a /doc switch with empty
			// quotes.
			if (docfile != null)
			{
				sb.Append(" /doc:\"" + this.docfile + "\"");
			}

			if (this.modules.Count > 0)
			{
				// All modules share a single /addmodule switch, separated by semicolons.
				sb.Append(" /addmodule:");
				string separator = "";
				foreach (string module in modules)
				{
					sb.Append(separator + "\"" + module + "\"");
					separator = ";";
				}
			}

			if (win32icon != null)
			{
				sb.Append(" /win32icon:\"" + this.win32icon + "\"");
			}

			if (embededresource != null)
			{
				sb.Append(" /res:\"" + this.embededresource + "\"");
			}

			if (linkedresource != null)
			{
				sb.Append(" /linkres:\"" + this.linkedresource + "\"");
			}

			if (this.debug)
			{
				// With debugging on, both switches are emitted, and the second chooses the format
				// from DebugFull.
				sb.Append(" /debug+");
				sb.Append(" /debug:" + ((debugfull) ? "full" : "pdbonly"));
			}
			if (this.optimize)
			{
				sb.Append(" /o+");
			}
			if (this.incremental)
			{
				sb.Append(" /incr+");
			}
			if (this.check)
			{
				sb.Append(" /checked+");
			}
			if (this.unsafecode)
			{
				sb.Append(" /unsafe+");
			}
			if (this.noconfig)
			{
				sb.Append(" /noconfig");
			}
			if (this.fullpaths)
			{
				sb.Append(" /fullpaths");
			}
			if (this.nostandardlib)
			{
				sb.Append(" /nostdlib+");
			}
			return sb.ToString();
		}

		private CompilerResults CompileCode()
		{
			// CompileAssemblyFromFileBatch takes a string array, so the StringCollection is copied
			// into one of the same length.
			string[] inputFileAry = new string[sourcefiles.Count];

			Microsoft.CSharp.CSharpCodeProvider codeProvider = new CSharpCodeProvider();
			System.CodeDom.Compiler.ICodeCompiler icc = codeProvider.CreateCompiler();

			for (int i = 0; i < sourcefiles.Count; i++)
			{
				inputFileAry[i] = sourcefiles[i];
			}

			CompilerParameters parameters = new CompilerParameters();
			// The output path, references, Win32 resource and main class go through
			// CompilerParameters, not the options string, so GetOptions and ToString never show
			// them.
			parameters.OutputAssembly = outputfile;
			foreach (string dll in references)
			{
				parameters.ReferencedAssemblies.Add(dll);
			}
			// Null and empty are both treated as unset, unlike the resource and icon checks in
			// GetOptions, which test only for null.
			if (this.win32res != null && this.win32res.Length > 0)
			{
				parameters.Win32Resource = this.win32res;
			}
			if (this.maintype != null && this.maintype.Length > 0)
			{
				parameters.MainClass = this.maintype;
			}
			// Passed to the compiler as one raw string after the settings in CompilerParameters.
			parameters.CompilerOptions = GetOptions();

			// Compile problems come back in the results' Errors collection and are not thrown, so
			// callers must check it.
			return icc.CompileAssemblyFromFileBatch(parameters, inputFileAry);
		}
	}
}
