using System;
using System.Collections;
using System.Text;

using DralaLin.Text;

namespace DralaLin.Code.Utilities
{
    /// <summary>
    /// Generates a Collection class to use to collect instances of the target class name.
    /// </summary>
    /// <example>
    /// The following example generates a collection class for a customized mail system. 
    /// In this scenario an addressbook can have multiple <c>Address</c>es, ideally you will 
    /// want to incapsulate an array of Address objects into an AddressCollection class. Rather 
    /// than hardcode a separate class filled with ArrayList or Array maniplulation code you 
    /// can quickly generate a custom built collection class to contain all the class instances 
    /// you may need with this source generator class.
    /// <code>
    /// CollectionGenerator gen = new CollectionGenerator(classname, package, directory);
    /// gen.Generate();
    /// </code>
    /// </example>
    public class CollectionGenerator : AbstractSourceGenerator
    {
        /// <summary>
        /// Use this constructor to generate the collection class and place in the source directory specified.
        /// </summary>
        /// <param name="classname">The name of the class to ceate a collection class for.</param>
        /// <param name="package">The name of the package the collection class should exist in.</param>
        /// <param name="directory">The directory to create the source code file in.</param>
        public CollectionGenerator(string classname, string package, string directory) : base(classname, package, directory)
        {
        }

        /// <summary>
        /// Returns if the collection classname should be grammatically correct or shoud it be
        /// just suffixed with the typename and the word "Collection."
        /// </summary>
        /// <example>
        /// Class <c>Bux</c> - If <b>true</b> the class will be named <c>BuxCollection</c>; If <b>false</b> the class will be named <c>Buxes</c>.
        /// </example>
        public bool UseProperName
        {
            get
            {
                return properName;
            }
            set
            {
                properName = value;
            }
        }
        /// <summary>
        /// Defaults to false, so a new generator builds the plural name through the suffix rules in
        /// CollectionName(string, bool) unless UseProperName is set.
        /// </summary>
        private bool properName = false;

        /// <summary>
        /// Creates the source code generation for the target <c>classname</c>.
        /// </summary>
        public override string GetSource()
        {
            // The same TypeName drives GetSourceName, so the class declared in the source and the
            // name reported for it always match.
            return TypedCollectionGen(this.TypeName, this.Namespace);
        }

        /// <summary>
        /// Returns the string name of the source code.
        /// </summary>
        public override string GetSourceName()
        {
            // Follows UseProperName at call time, so changing the flag after construction changes
            // both this name and the generated class name.
            return CollectionName(this.TypeName);
        }

        /// <summary>
        /// Returns the name of the collection class. 
        /// </summary>
        /// <param name="classname">The name of the class to prefix the complete collection class name with.</param>
        /// <returns>
        /// If <see cref="UseProperName">UseProperName</see> is set true the
        /// returning name will be proceeded by "Collection". If <see cref="UseProperName">UseProperName</see>
        /// is set <b>false</b>, the classname parameter will be grammatically 
        /// shaped to include <c>s</c>' as needed.
        /// </returns>
        public string CollectionName(string classname)
        {
            // Reads UseProperName on each call instead of caching it, so results track the current
            // setting.
            return CollectionName(classname, this.UseProperName);
        }

        /// <summary>
        /// Returns the name of the collection class. 
        /// </summary>
        /// <param name="classname">The name of the class to prefix the complete collection class name with.</param>
        /// <param name="propername">If <b>true</b> the returning name will be proceeded by "Collection". If <b>false</b>,
        /// the classname parameter will be grammatically shaped to include <c>s</c>' as needed.</param>
        /// <returns>The collection classname.</returns>
        public static string CollectionName(string classname, bool propername)
        {
            // When true, the type name gets "Collection" appended as is, e.g. "Bux" gives
            // "BuxCollection".
            if (propername)
            {
                return classname + "Collection";
            }
            else
            {
                // The checks run in order and only the first match applies, so a name ending in
                // "y" never reaches the "s" or "ouse" rules.
                string postfix;
                // Ordinal endings only: the test is case-sensitive, so "CITY" ends in "Y" and
                // falls through to the plain "s" rule, giving "CITYs".
                if (classname.EndsWith("y"))
                {
                    // Drops the final "y" and adds "ies", e.g. "Category" becomes "Categories".
                    // Any name ending in "y" takes this rule, so "Day" becomes "Daies".
                    postfix = classname.Substring(0, classname.Length - 1) + "ies";
                }
                else if (classname.EndsWith("s"))
                {
                    // Names already ending in "s" get "es", e.g. "Bus" becomes "Buses" and
                    // "Address" becomes "Addresses".
                    postfix = classname + "es";
                }
                else if (classname.EndsWith("ouse"))
                {
                    // The match guarantees at least four characters, so the Substring cannot go
                    // negative; "Mouse" becomes "Mice" and "House" becomes "Hice".
                    postfix = classname.Substring(0, classname.Length - 4) + "ice";
                }
                else
                {
                    // Fallback, also taken by an empty name, which yields just "s". A null name
                    // throws at the first EndsWith call.
                    postfix = classname + "s";
                }
                return postfix;
            }
        }

        /// <summary>
        /// Builds the whole file as one string with CRLF line ends and tabs for indentation. tbl
        /// and package are pasted in verbatim, so they must already be valid C# identifiers.
        /// </summary>
        private string TypedCollectionGen(string tbl, string package)
        {
            StringBuilder buf = new StringBuilder();
            // Computed once so every constructor, parameter type and seealso reference in the
            // output uses the same class name.
            string tableNameC = CollectionName(tbl);

            // The generated code needs System for the Serializable attribute and
            // System.Collections for CollectionBase.
            buf.Append("using System;\r\n");
            buf.Append("using System.Collections;\r\n");
            buf.Append("\r\n");

            // The namespace brace opened here is closed by the final append, so anything added to
            // the output must go before that closing brace.
            buf.Append("namespace " + package + " {\r\n");

            buf.Append("\t/// <summary>\r\n");
            buf.Append("\t///\t <para>\r\n");
            buf.Append("\t///\t   A collection that stores <see cref='" + tbl + "'/> objects.\r\n");
            buf.Append("\t///\t</para>\r\n");
            buf.Append("\t/// </summary>\r\n");
            buf.Append("\t/// <seealso cref='" + tbl + "'/>\r\n");
            // Marked Serializable so instances of the generated class can go through the runtime
            // serializers. Its element type must be serializable too for that to succeed.
            buf.Append("\t[Serializable()]\r\n");
            // Deriving from CollectionBase provides Count, Clear, RemoveAt and the protected List,
            // and every typed member below stores through List.
            buf.Append("\tpublic class " + tableNameC + " : CollectionBase {\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t///\t <para>\r\n");
            buf.Append("\t\t///\t   Initializes a new instance of <see cref='" + tbl + "'/>.\r\n");
            buf.Append("\t\t///\t</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\tpublic " + tableNameC + "() {\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t///\t <para>\r\n");
            buf.Append("\t\t///\t   Initializes a new instance of <see cref='" + tbl + "'/> based on another <see cref='" + tbl + "'/>.\r\n");
            buf.Append("\t\t///\t</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\t/// <param name='value'>\r\n");
            buf.Append("\t\t///\t   A <see cref='" + tbl + "'/> from which the contents are copied\r\n");
            buf.Append("\t\t/// </param>\r\n");
            // Copy constructor. It calls AddRange on the other collection, so passing null throws
            // when value.Count is read.
            buf.Append("\t\tpublic " + tableNameC + "(" + tableNameC + " value) {\r\n");
            buf.Append("\t\t\tthis.AddRange(value);\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t///\t <para>\r\n");
            buf.Append("\t\t///\t   Initializes a new instance of <see cref='" + tbl + "'/> containing any array of <see cref='" + tbl + "'/> objects.\r\n");
            buf.Append("\t\t///\t</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\t/// <param name='value'>\r\n");
            buf.Append("\t\t///\t   A array of <see cref='" + tbl + "'/> objects with which to intialize the collection\r\n");
            buf.Append("\t\t/// </param>\r\n");
            // Array constructor. Passing null throws when value.Length is read; an empty array
            // gives an empty collection.
            buf.Append("\t\tpublic " + tableNameC + "(" + tbl + "[] value) {\r\n");
            buf.Append("\t\t\tthis.AddRange(value);\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t/// <para>Represents the entry at the specified index of the <see cref='" + tbl + "'/>.</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\t/// <param name='index'><para>The zero-based index of the entry to locate in the collection.</para></param>\r\n");
            buf.Append("\t\t/// <value>\r\n");
            buf.Append("\t\t///\t<para> The entry at the specified index of the collection.</para>\r\n");
            buf.Append("\t\t/// </value>\r\n");
            buf.Append("\t\t/// <exception cref='System.ArgumentOutOfRangeException'><paramref name='index'/> is outside the valid range of indexes for the collection.</exception>\r\n");
            buf.Append("\t\tpublic " + tbl + " this[int index] {\r\n");
            buf.Append("\t\t\tget {\r\n");
            // The cast is the only type check on reads. It holds because every typed write goes
            // through members that take tbl.
            buf.Append("\t\t\t\treturn ((" + tbl + ")(List[index]));\r\n");
            buf.Append("\t\t\t}\r\n");
            buf.Append("\t\t\tset {\r\n");
            buf.Append("\t\t\t\tList[index] = value;\r\n");
            buf.Append("\t\t\t}\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t///\t<para>Adds a <see cref='" + tbl + "'/> with the specified value to the \r\n");
            buf.Append("\t\t///\t<see cref='" + tbl + "'/> .</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\t/// <param name='value'>The <see cref='" + tbl + "'/> to add.</param>\r\n");
            buf.Append("\t\t/// <returns>\r\n");
            buf.Append("\t\t///\t<para>The index at which the new element was inserted.</para>\r\n");
            buf.Append("\t\t/// </returns>\r\n");
            buf.Append("\t\t/// <seealso cref='" + tableNameC + ".AddRange'/>\r\n");
            buf.Append("\t\tpublic int Add(" + tbl + " value) {\r\n");
            // Returns the index of the new item, which CollectionBase places at the end.
            buf.Append("\t\t\treturn List.Add(value);\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t/// <para>Copies the elements of an array to the end of the <see cref='" + tbl + "'/>.</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\t/// <param name='value'>\r\n");
            buf.Append("\t\t///\tAn array of type <see cref='" + tbl + "'/> containing the objects to add to the collection.\r\n");
            buf.Append("\t\t/// </param>\r\n");
            buf.Append("\t\t/// <returns>\r\n");
            buf.Append("\t\t///   <para>None.</para>\r\n");
            buf.Append("\t\t/// </returns>\r\n");
            buf.Append("\t\t/// <seealso cref='" + tableNameC + ".Add'/>\r\n");
            // Adds items one at a time through Add, so the result keeps the array order and any
            // duplicates.
            buf.Append("\t\tpublic void AddRange(" + tbl + "[] value) {\r\n");
            buf.Append("\t\t\tfor (int i = 0; (i < value.Length); i = (i + 1)) {\r\n");
            buf.Append("\t\t\t\tthis.Add(value[i]);\r\n");
            buf.Append("\t\t\t}\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t///\t <para>\r\n");
            buf.Append("\t\t///\t   Adds the contents of another <see cref='" + tbl + "'/> to the end of the collection.\r\n");
            buf.Append("\t\t///\t</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\t/// <param name='value'>\r\n");
            buf.Append("\t\t///\tA <see cref='" + tbl + "'/> containing the objects to add to the collection.\r\n");
            buf.Append("\t\t/// </param>\r\n");
            buf.Append("\t\t/// <returns>\r\n");
            buf.Append("\t\t///   <para>None.</para>\r\n");
            buf.Append("\t\t/// </returns>\r\n");
            buf.Append("\t\t/// <seealso cref='" + tableNameC + ".Add'/>\r\n");
            buf.Append("\t\tpublic void AddRange(" + tableNameC + " value) {\r\n");
            // Reads Count on each pass, so adding a collection to itself keeps growing and never
            // ends.
            buf.Append("\t\t\tfor (int i = 0; (i < value.Count); i = (i + 1)) {\r\n");
            buf.Append("\t\t\t\tthis.Add(value[i]);\r\n");
            buf.Append("\t\t\t}\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t/// <para>Gets a value indicating whether the \r\n");
            buf.Append("\t\t///\t<see cref='" + tbl + "'/> contains the specified <see cref='" + tbl + "'/>.</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\t/// <param name='value'>The <see cref='" + tbl + "'/> to locate.</param>\r\n");
            buf.Append("\t\t/// <returns>\r\n");
            buf.Append("\t\t/// <para><see langword='true'/> if the <see cref='" + tbl + "'/> is contained in the collection; \r\n");
            buf.Append("\t\t///   otherwise, <see langword='false'/>.</para>\r\n");
            buf.Append("\t\t/// </returns>\r\n");
            buf.Append("\t\t/// <seealso cref='" + tableNameC + ".IndexOf'/>\r\n");
            buf.Append("\t\tpublic bool Contains(" + tbl + " value) {\r\n");
            buf.Append("\t\t\treturn List.Contains(value);\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t/// <para>Copies the <see cref='" + tbl + "'/> values to a one-dimensional <see cref='System.Array'/> instance at the \r\n");
            buf.Append("\t\t///\tspecified index.</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\t/// <param name='array'><para>The one-dimensional <see cref='System.Array'/> that is the destination of the values copied from <see cref='" + tbl + "'/> .</para></param>\r\n");
            buf.Append("\t\t/// <param name='index'>The index in <paramref name='array'/> where copying begins.</param>\r\n");
            buf.Append("\t\t/// <returns>\r\n");
            buf.Append("\t\t///   <para>None.</para>\r\n");
            buf.Append("\t\t/// </returns>\r\n");
            buf.Append("\t\t/// <exception cref='System.ArgumentException'><para><paramref name='array'/> is multidimensional.</para> <para>-or-</para> <para>The number of elements in the <see cref='" + tbl + "'/> is greater than the available space between <paramref name='arrayIndex'/> and the end of <paramref name='array'/>.</para></exception>\r\n");
            buf.Append("\t\t/// <exception cref='System.ArgumentNullException'><paramref name='array'/> is <see langword='null'/>. </exception>\r\n");
            buf.Append("\t\t/// <exception cref='System.ArgumentOutOfRangeException'><paramref name='arrayIndex'/> is less than <paramref name='array'/>'s lowbound. </exception>\r\n");
            buf.Append("\t\t/// <seealso cref='System.Array'/>\r\n");
            buf.Append("\t\tpublic void CopyTo(" + tbl + "[] array, int index) {\r\n");
            buf.Append("\t\t\tList.CopyTo(array, index);\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t///\t<para>Returns the index of a <see cref='" + tbl + "'/> in \r\n");
            buf.Append("\t\t///\t   the <see cref='" + tbl + "'/> .</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\t/// <param name='value'>The <see cref='" + tbl + "'/> to locate.</param>\r\n");
            buf.Append("\t\t/// <returns>\r\n");
            buf.Append("\t\t/// <para>The index of the <see cref='" + tbl + "'/> of <paramref name='value'/> in the \r\n");
            buf.Append("\t\t/// <see cref='" + tbl + "'/>, if found; otherwise, -1.</para>\r\n");
            buf.Append("\t\t/// </returns>\r\n");
            buf.Append("\t\t/// <seealso cref='" + tableNameC + ".Contains'/>\r\n");
            buf.Append("\t\tpublic int IndexOf(" + tbl + " value) {\r\n");
            // Returns -1 when the item is absent, following IList.IndexOf.
            buf.Append("\t\t\treturn List.IndexOf(value);\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t/// <para>Inserts a <see cref='" + tbl + "'/> into the <see cref='" + tableNameC + "'/> at the specified index.</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\t/// <param name='index'>The zero-based index where <paramref name='value'/> should be inserted.</param>\r\n");
            buf.Append("\t\t/// <param name=' value'>The <see cref='" + tbl + "'/> to insert.</param>\r\n");
            buf.Append("\t\t/// <returns><para>None.</para></returns>\r\n");
            buf.Append("\t\t/// <seealso cref='" + tableNameC + ".Add'/>\r\n");
            buf.Append("\t\tpublic void Insert(int index, " + tbl + " value) {\r\n");
            buf.Append("\t\t\tList.Insert(index, value);\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\r\n");
            buf.Append("\t\t/// <summary>\r\n");
            buf.Append("\t\t///\t<para> Removes a specific <see cref='" + tbl + "'/> from the \r\n");
            buf.Append("\t\t///\t<see cref='" + tableNameC + "'/> .</para>\r\n");
            buf.Append("\t\t/// </summary>\r\n");
            buf.Append("\t\t/// <param name='value'>The <see cref='" + tbl + "'/> to remove from the <see cref='" + tableNameC + "'/> .</param>\r\n");
            buf.Append("\t\t/// <returns><para>None.</para></returns>\r\n");
            buf.Append("\t\t/// <exception cref='System.ArgumentException'><paramref name='value'/> is not found in the Collection. </exception>\r\n");
            buf.Append("\t\tpublic void Remove(" + tbl + " value) {\r\n");
            buf.Append("\t\t\tList.Remove(value);\r\n");
            buf.Append("\t\t}\r\n");
            buf.Append("\t}\r\n");
            // Closes the namespace block opened at the top. The file ends without a trailing
            // newline.
            buf.Append("}");
            return buf.ToString();
        }
    }
}
