namespace DralaLin.Code.Utilities {
	using System;
	using System.Text;

	/// <summary>
	///  A unit test class source generator.
	/// </summary>
	public class UnitTestGenerator : AbstractSourceGenerator {

		/// <summary>
		///  Constructor for the UnitTestGenerator object.
		/// </summary>
		/// <param name='classname'>	 Name of the test class to generate. </param>
		/// <param name='package'>  Namespace of the generated class. </param>
		/// <param name='directory'>  Output directory. </param>
		public UnitTestGenerator(string classname, string package, string directory) : base(classname, package, directory) {
		}
		/// <summary>
		/// Emits the test class source, using TypeName as both the class name and the source name,
		/// so the generated file and the class it holds share one name.
		/// </summary>
		public override string GetSource() {
			return UnitTestGen(TypeName, this.Namespace);
		}
		public override string GetSourceName() {
			return TypeName;
		}

		/// <summary>
		///  Builds the source of a unit test class.
		/// </summary>
		/// <param name='tbl'>	 Name of the test class. </param>
		/// <param name='package'>  Namespace of the test class. </param>
		/// <returns>		 The generated source. </returns>
		private String UnitTestGen(string tbl, string package) {
			StringBuilder buf = new StringBuilder();

			// Every line ends with \r\n whatever the host platform, so generated files always use
			// Windows line endings.
			buf.Append("using System;\r\n");
			buf.Append("using NUnit.Framework;\r\n");
			buf.Append("\r\n");
			// package and tbl are inserted verbatim with no escaping or checks, so they must
			// already be valid C# identifiers or the output will not compile.
			buf.Append("namespace " + package + " {\r\n");
			buf.Append("\t[TestFixture] \r\n");
			buf.Append("\tpublic class " + tbl + " {\r\n");
			buf.Append("\t\t[SetUp] public void Init() {\r\n");
			buf.Append("\t\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\t\t[Test]\r\n");
			buf.Append("\t\tpublic void Test() {\r\n");
			buf.Append("\t\t\t//Assertion.AssertEquals(\"Integer.\",12, 12);\r\n");
			buf.Append("\t\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\t\t#region Special Cases\r\n");
			// The sample tests sit inside a block comment, so they are not compiled until
			// uncommented.
			buf.Append("\t\t/*\r\n");
			buf.Append("\t\t[Test]\r\n");
			buf.Append("\t\t[ExpectedException(typeof(InvalidOperationException))]\r\n");
			buf.Append("\t\tpublic void ExpectAnException() {\r\n");
			buf.Append("\t\t\t//throw new InvalidCastException();\r\n");
			buf.Append("\t\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\t\t[Test]\r\n");
			buf.Append("\t\t[Ignore(\"ignored test\")]\r\n");
			buf.Append("\t\tpublic void IgnoredTest() {\r\n");
			buf.Append("\t\t\t//throw new Exception();\r\n");
			buf.Append("\t\t}\r\n");
			buf.Append("\t\t*/\r\n");
			buf.Append("\t\t#endregion\r\n");
			buf.Append("\t}\r\n");
			buf.Append("}\r\n");

			return buf.ToString();
		}

	} // UnitTestGenerator
}
