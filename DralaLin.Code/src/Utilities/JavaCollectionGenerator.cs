using System;
using System.Text;

namespace DralaLin.Code.Utilities
{
	/// <summary>
	/// Generates a Java collection class that stores instances of the target class name, the
	/// Java sibling of <see cref="CollectionGenerator"/>.
	/// </summary>
	public class JavaCollectionGenerator : CollectionGenerator
	{
		private bool includeNamespace = true;

		/// <summary>
		/// Use this constructor to generate the collection class for the class name in the package.
		/// </summary>
		/// <param name="classname">The name of the class to create a collection class for.</param>
		/// <param name="package">The package the collection class should exist in.</param>
		/// <param name="directory">The directory to create the source code file in.</param>
		public JavaCollectionGenerator(string classname, string package, string directory) : base(classname, package, directory)
		{
		}

		/// <summary>
		/// Whether the source starts with its package line; off when it goes into a file that has one.
		/// </summary>
		public bool IncludeNamespace
		{
			get { return includeNamespace; }
			set { includeNamespace = value; }
		}

		/// <summary>
		/// Creates the Java source of the collection of the target class name.
		/// </summary>
		public override string GetSource()
		{
			string tbl = this.TypeName;
			string name = CollectionName(tbl);
			StringBuilder buf = new StringBuilder();
			if (includeNamespace)
				buf.Append("package " + this.Namespace + ";\r\n\r\n");
			buf.Append("/**\r\n");
			buf.Append(" * A collection that stores " + tbl + " objects.\r\n");
			buf.Append(" */\r\n");
			buf.Append("public class " + name + " {\r\n");
			buf.Append("\tprivate java.util.ArrayList list = new java.util.ArrayList();\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic " + name + "() {\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic " + name + "(" + name + " value) {\r\n");
			buf.Append("\t\tthis.addAll(value);\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic " + name + "(" + tbl + "[] value) {\r\n");
			buf.Append("\t\tthis.addAll(value);\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic " + tbl + " get(int index) {\r\n");
			buf.Append("\t\treturn (" + tbl + ")list.get(index);\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic void set(int index, " + tbl + " value) {\r\n");
			buf.Append("\t\tlist.set(index, value);\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic int add(" + tbl + " value) {\r\n");
			buf.Append("\t\tlist.add(value);\r\n");
			buf.Append("\t\treturn list.size() - 1;\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic void addAll(" + tbl + "[] value) {\r\n");
			buf.Append("\t\tfor (int i = 0; i < value.length; i++) {\r\n");
			buf.Append("\t\t\tthis.add(value[i]);\r\n");
			buf.Append("\t\t}\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic void addAll(" + name + " value) {\r\n");
			buf.Append("\t\tfor (int i = 0; i < value.size(); i++) {\r\n");
			buf.Append("\t\t\tthis.add(value.get(i));\r\n");
			buf.Append("\t\t}\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic boolean contains(" + tbl + " value) {\r\n");
			buf.Append("\t\treturn list.contains(value);\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic int indexOf(" + tbl + " value) {\r\n");
			buf.Append("\t\treturn list.indexOf(value);\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic void insert(int index, " + tbl + " value) {\r\n");
			buf.Append("\t\tlist.add(index, value);\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic void remove(" + tbl + " value) {\r\n");
			buf.Append("\t\tlist.remove(value);\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic void removeAt(int index) {\r\n");
			buf.Append("\t\tlist.remove(index);\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic int size() {\r\n");
			buf.Append("\t\treturn list.size();\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic void clear() {\r\n");
			buf.Append("\t\tlist.clear();\r\n");
			buf.Append("\t}\r\n");
			buf.Append("\r\n");
			buf.Append("\tpublic java.util.Iterator iterator() {\r\n");
			buf.Append("\t\treturn list.iterator();\r\n");
			buf.Append("\t}\r\n");
			buf.Append("}");
			return buf.ToString();
		}
	}
}
