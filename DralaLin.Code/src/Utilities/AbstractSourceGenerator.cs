/*
 * Holds the type name, namespace and output directory that a subclass works from, and
 * GenerateSource hands the subclass's file name and source text to an ISourceFileWriter.
 */
namespace DralaLin.Code.Utilities
{
	/// <summary>
	/// Base class for generators that write the source of a type to a file.
	/// </summary>
	public abstract class AbstractSourceGenerator : ISourceGenerator
	{
		public abstract string GetSource();
		public abstract string GetSourceName();

		string classname;
		string package;
		string directory;

		public AbstractSourceGenerator( string classname, string package, string directory )
		{
			this.classname = classname;
			this.package = package;
			this.directory = directory;
		}

		public string TypeName { get { return classname; } set { classname = value; } }
		public string Namespace { get { return package; } set { package = value; } }
		public string OutputDirectory { get { return directory; } set { directory = value; } }

		public virtual void GenerateSource( ISourceFileWriter writer )
		{
			// Nothing is written unless both TypeName and OutputDirectory are set; Namespace is
			// not checked. GetSourceName's result becomes the writer's TypeName, and both writer
			// properties are set before WriteFile is called.
			if( TypeName != null && OutputDirectory != null )
			{
				string s = GetSourceName();
				string contents = GetSource();
			
				writer.TypeName = s;
				writer.OutputDirectory = OutputDirectory;
				writer.WriteFile( contents );
			}
		}
	}
}
