using System;
using System.Text;

namespace DralaLin.Code.Utilities
{
	/// <summary>
	/// Generates a VB.NET CollectionBase class that stores instances of the target class name,
	/// the VB sibling of <see cref="CollectionGenerator"/>.
	/// </summary>
	public class VBCollectionGenerator : CollectionGenerator
	{
		private bool includeNamespace = true;

		/// <summary>
		/// Use this constructor to generate the collection class for the class name in the namespace.
		/// </summary>
		/// <param name="classname">The name of the class to create a collection class for.</param>
		/// <param name="package">The namespace the collection class should exist in.</param>
		/// <param name="directory">The directory to create the source code file in.</param>
		public VBCollectionGenerator(string classname, string package, string directory) : base(classname, package, directory)
		{
		}

		/// <summary>
		/// Whether the class is wrapped in its Namespace block; off when it goes inside one.
		/// </summary>
		public bool IncludeNamespace
		{
			get { return includeNamespace; }
			set { includeNamespace = value; }
		}

		/// <summary>
		/// Creates the VB.NET source of the collection of the target class name.
		/// </summary>
		public override string GetSource()
		{
			string tbl = this.TypeName;
			string name = CollectionName(tbl);
			StringBuilder buf = new StringBuilder();
			if (includeNamespace)
				buf.Append("Namespace " + this.Namespace + "\r\n");
			buf.Append("\t''' <summary>\r\n");
			buf.Append("\t''' A collection that stores " + tbl + " objects.\r\n");
			buf.Append("\t''' </summary>\r\n");
			buf.Append("\t<System.Serializable()> _\r\n");
			buf.Append("\tPublic Class " + name + "\r\n");
			buf.Append("\t\tInherits System.Collections.CollectionBase\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tPublic Sub New()\r\n");
			buf.Append("\t\tEnd Sub\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tPublic Sub New(ByVal value As " + name + ")\r\n");
			buf.Append("\t\t\tMe.AddRange(value)\r\n");
			buf.Append("\t\tEnd Sub\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tPublic Sub New(ByVal value() As " + tbl + ")\r\n");
			buf.Append("\t\t\tMe.AddRange(value)\r\n");
			buf.Append("\t\tEnd Sub\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tDefault Public Property Item(ByVal index As Integer) As " + tbl + "\r\n");
			buf.Append("\t\t\tGet\r\n");
			buf.Append("\t\t\t\tReturn CType(List(index), " + tbl + ")\r\n");
			buf.Append("\t\t\tEnd Get\r\n");
			buf.Append("\t\t\tSet(ByVal value As " + tbl + ")\r\n");
			buf.Append("\t\t\t\tList(index) = value\r\n");
			buf.Append("\t\t\tEnd Set\r\n");
			buf.Append("\t\tEnd Property\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tPublic Function Add(ByVal value As " + tbl + ") As Integer\r\n");
			buf.Append("\t\t\tReturn List.Add(value)\r\n");
			buf.Append("\t\tEnd Function\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tPublic Sub AddRange(ByVal value() As " + tbl + ")\r\n");
			buf.Append("\t\t\tFor i As Integer = 0 To value.Length - 1\r\n");
			buf.Append("\t\t\t\tMe.Add(value(i))\r\n");
			buf.Append("\t\t\tNext\r\n");
			buf.Append("\t\tEnd Sub\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tPublic Sub AddRange(ByVal value As " + name + ")\r\n");
			buf.Append("\t\t\tFor i As Integer = 0 To value.Count - 1\r\n");
			buf.Append("\t\t\t\tMe.Add(value(i))\r\n");
			buf.Append("\t\t\tNext\r\n");
			buf.Append("\t\tEnd Sub\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tPublic Function Contains(ByVal value As " + tbl + ") As Boolean\r\n");
			buf.Append("\t\t\tReturn List.Contains(value)\r\n");
			buf.Append("\t\tEnd Function\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tPublic Sub CopyTo(ByVal array() As " + tbl + ", ByVal index As Integer)\r\n");
			buf.Append("\t\t\tList.CopyTo(array, index)\r\n");
			buf.Append("\t\tEnd Sub\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tPublic Function IndexOf(ByVal value As " + tbl + ") As Integer\r\n");
			buf.Append("\t\t\tReturn List.IndexOf(value)\r\n");
			buf.Append("\t\tEnd Function\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tPublic Sub Insert(ByVal index As Integer, ByVal value As " + tbl + ")\r\n");
			buf.Append("\t\t\tList.Insert(index, value)\r\n");
			buf.Append("\t\tEnd Sub\r\n");
			buf.Append("\r\n");
			buf.Append("\t\tPublic Sub Remove(ByVal value As " + tbl + ")\r\n");
			buf.Append("\t\t\tList.Remove(value)\r\n");
			buf.Append("\t\tEnd Sub\r\n");
			buf.Append("\tEnd Class");
			if (includeNamespace)
				buf.Append("\r\nEnd Namespace");
			return buf.ToString();
		}
	}
}
