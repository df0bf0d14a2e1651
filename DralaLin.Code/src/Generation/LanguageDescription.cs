/*
 * Describes a target language for code generation: its display name, file extension, keyword list,
 * a separate list of special words and whether word matching is case sensitive. Each static
 * property such as CSharp, VB or SQL builds a new instance on every read and fills its keyword
 * list, so a caller can change the returned object without affecting later reads. VBNet starts
 * from a fresh VB description and only renames it.
 */
using System;
using System.Collections.Specialized;

namespace DralaLin.Code.Generation
{
	/// <summary>
	/// Describes a language by its name, file extension and keywords.
	/// </summary>
	public class LanguageDescription
	{
		private string name;
		private string extension;
		/// <summary>
		/// There is no setter, so only a constructor sets this list; the three-argument constructor
		/// stores the caller's collection itself rather than a copy, so later changes to that
		/// collection show here.
		/// </summary>
		private StringCollection keywords;
		/// <summary>
		/// Starts empty for every description, and none of the built-in languages fill it.
		/// </summary>
		private StringCollection specialwords = new StringCollection();
		/// <summary>
		/// Case sensitive by default; only the boolean constructor or the property changes it.
		/// </summary>
		private bool casesensative = true;
		
		/// <summary>
		/// A blank description, filled in through its properties.
		/// </summary>
		public LanguageDescription() : this(null, null)
		{
		}
		
		/// <summary>
		/// Starts with an empty keyword list, which the static properties then fill.
		/// </summary>
		public LanguageDescription(string name, string extension)
		{
			this.name = name;
			this.extension = extension;
			this.keywords = new StringCollection();
		}
		
		/// <summary>
		/// A null keywords argument leaves Keywords null.
		/// </summary>
		public LanguageDescription(string name, string extension, StringCollection keywords)
		{
			this.name = name;
			this.extension = extension;
			this.keywords = keywords;
		}
		
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		
		/// <summary>
		/// Returns the extension as stored, so ".cs" for CSharp, while FileExtension returns it
		/// without the dot.
		/// </summary>
		public string Extension
		{
			get
			{
				return extension;
			}
		}
		
		public StringCollection Keywords
		{
			get
			{
				return keywords;
			}
		}
		
		/// <summary>
		/// A description with an empty keyword list that matches words with or without case.
		/// </summary>
		public LanguageDescription(string name, string extension, bool caseSensative) : this(name, extension)
		{
			this.casesensative = caseSensative;
		}
		
		/// <summary>
		/// The file extension without its leading dot, as in "cs".
		/// </summary>
		public string FileExtension
		{
			get
			{
				// TrimStart removes every leading dot, so ".cs" and "..cs" both give "cs", and a
				// null extension gives null instead of throwing.
				return extension == null ? null : extension.TrimStart('.');
			}
			set
			{
				// Stored unchanged, so Extension returns the value as given, with or without a
				// dot.
				extension = value;
			}
		}
		
		/// <summary>
		/// When false, words are looked up lower-cased.
		/// </summary>
		public bool CaseSensative
		{
			get
			{
				return casesensative;
			}
			set
			{
				casesensative = value;
			}
		}
		
		/// <summary>
		/// Words shown apart from the keywords, such as type names.
		/// </summary>
		public StringCollection SpecialWords
		{
			get
			{
				return specialwords;
			}
		}
		
		/// <summary>
		/// Visual Basic .NET under the name the renderers and the XSLT renderer use.
		/// </summary>
		public static LanguageDescription VBNet
		{
			get
			{
				// Each read of VB builds a new object, so renaming it here does not change what VB
				// itself returns.
				LanguageDescription ld = VB;
				ld.name = "VB.Net";
				return ld;
			}
		}
		
		public static LanguageDescription Java
		{
			get
			{
				// Java's list is all lower case and includes the literals true, false and null.
				LanguageDescription ld = new LanguageDescription("Java", ".java");
				ld.keywords.AddRange(new string[] {
					"abstract", "boolean", "break", "byte", "case", "catch", "char", "class", "const",
					"continue", "default", "do", "double", "else", "extends", "final", "finally",
					"float", "for", "goto", "if", "implements", "import", "instanceof", "int",
					"interface", "long", "native", "new", "package", "private", "protected", "public",
					"return", "short", "static", "super", "switch", "synchronized", "this", "throw",
					"throws", "transient", "try", "void", "volatile", "while", "true", "false", "null"});
				return ld;
			}
		}
		
		/// <summary>
		/// Pseudo.Net; its keywords are the letters that start a type or an import.
		/// </summary>
		public static LanguageDescription PseudoCode
		{
			get
			{
				LanguageDescription ld = new LanguageDescription("Pseudo.Net", ".psc");
				ld.keywords.AddRange(new string[] {"c", "i", "s", "e", "d", "col", "u", "ns", "v", "o", "destruct", "this"});
				return ld;
			}
		}
		
		public static LanguageDescription XML
		{
			get
			{
				// XML gets an empty keyword list.
				return new LanguageDescription("XML", ".xml");
			}
		}
	
		public static LanguageDescription CSharp
		{
			get
			{
				LanguageDescription ld = new LanguageDescription("C#", ".cs");
				// Besides the C# keywords, the list includes framework type names such as System,
				// Int32 and DateTime; some words appear twice, which a StringCollection keeps
				// without changing what Contains reports.
				ld.keywords.AddRange(new string[] {"abstract", "event", "new", "struct", "as", "explicit", "null", "switch", "base", "extern", "this", "false", "operator", "throw", "break", "finally", "out", "true", "fixed", "override", "try", "case", "params", "typeof", "catch", "for", "private", "foreach", "protected", "checked", "goto", "public", "unchecked", "class", "if", "readonly", "unsafe", "const", "implicit", "ref", "continue", "in", "return", "using", "virtual", "default", "interface", "sealed", "volatile", "delegate", "internal", "do", "is", "sizeof", "while", "lock", "stackalloc", "else", "static", "enum", "namespace", "object", "bool", "byte", "float", "uint", "char", "ulong", "ushort", "decimal", "int", "sbyte", "short", "double", "long", "string", "void", "partial", "System", "Int32", "Bool", "int", "string", "true", "false", "Boolean", "String", "Char", "Int16", "Int64", "UInt16", "UInt32", "UInt64", "DateTime"});
				return ld;
			}
		}

		public static LanguageDescription VB
		{
			get
			{
				LanguageDescription ld = new LanguageDescription("Visual Basic", ".vb");
				// The VB keywords are stored in their usual mixed case, and
				// StringCollection.Contains compares strings exactly, so a lookup for "class" does
				// not find "Class".
				ld.keywords.AddRange(new string[] {
					"AddHandler", "AddressOf", "Alias", "And", "AndAlso", "Ansi", "As", "Assembly",
					"Auto", "Boolean", "ByRef", "Byte", "ByVal", "Call", "Case", "Catch", "CBool",
					"CByte", "CChar", "CDate", "CDbl", "CDec", "Char", "CInt", "Class", "CLng",
					"CObj", "Const", "CShort", "CSng", "CStr", "CType", "Date", "Decimal",
					"Declare", "Default", "Delegate", "Dim", "DirectCast", "Do", "Double",
					"Each", "Else", "ElseIf", "End", "Enum", "Erase", "Error", "Event", "Exit",
					"False", "Finally", "For", "Friend", "Function", "Get", "GetType", "GoTo",
					"Handles While", "If", "If()", "Implements", "Imports", "In", "Inherits",
					"Integer", "Interface", "Is", "Let", "Lib", "Like", "Long", "Loop", "Me",
					"Mod", "Module", "MustInherit", "MustOverride", "MyBase", "MyClass",
					"Namespace", "New", "Next", "Not", "Nothing", "NotInheritable",
					"NotOverridable", "Object", "On", "Option", "Optional", "Or", "OrElse",
					"Overloads", "Overridable", "Overrides", "ParamArray", "Preserve",
					"Private", "Property", "Protected", "Public", "RaiseEvent", "ReadOnly",
					"ReDim", "REM", "RemoveHandler", "Resume", "Return", "Select", "Set",
					"Shadows", "Shared", "Short", "Single", "Static", "Step", "Stop", "String",
					"Structure", "Sub", "SyncLock", "Then", "Throw", "To", "True", "Try",
					"TypeOf", "Unicode", "Until", "Variant", "When", "While", "With",
					"WithEvents", "WriteOnly", "Xor"});
				return ld;
			}
		}
		
		public static LanguageDescription SQL
		{
			get
			{
				LanguageDescription ld = new LanguageDescription("SQL", ".sql");
				// The SQL keywords are all upper case, so an exact Contains lookup finds "SELECT"
				// but not "select".
				ld.keywords.AddRange(new string[] {
					  "ADD", "ALL", "ALTER", "AND", "ANY", "AS", "ASC", "AUTHORIZATION", "BACKUP",
					  "BEGIN", "BETWEEN", "BREAK", "BROWSE", "BULK", "BY", "CASCADE", "CASE", "CHECK",
					  "CHECKPOINT", "CLOSE", "CLUSTERED", "COALESCE", "COLLATE", "COLUMN", "COMMIT",
					  "COMPUTE", "CONSTRAINT", "CONTAINS", "CONTAINSTABLE", "CONTINUE", "CONVERT",
					  "CREATE", "CROSS", "CURRENT", "CURRENT_DATE", "CURRENT_TIME", "CURRENT_TIMESTAMP",
					  "CURRENT_USER", "CURSOR", "DATABASE", "DBCC", "DEALLOCATE", "DECLARE", "DEFAULT",
					  "DELETE", "DENY", "DESC", "DISK", "DISTINCT", "DISTRIBUTED", "DOUBLE", "DROP",
					  "DUMMY", "DUMP", "ELSE", "END", "END-EXEC", "ERRLVL", "ESCAPE", "EXCEPT", "EXEC",
					  "EXECUTE", "EXISTS", "EXIT", "EXTERNAL", "FETCH", "FILE", "FILLFACTOR", "FOR",
					  "FOREIGN", "FREETEXT", "FREETEXTTABLE", "FROM", "FULL", "FUNCTION", "GOTO", "GRANT",
					  "GROUP", "HAVING", "HOLDLOCK", "IDENTITY", "IDENTITY_INSERT", "IDENTITYCOL", "IF",
					  "IN", "INDEX", "INNER", "INSERT", "INTERSECT", "INTO", "IS", "JOIN", "KEY", "KILL",
					  "LEFT", "LIKE", "LINENO", "LOAD", "NATIONAL", "NOCHECK", "NONCLUSTERED", "NOT",
					  "NULL", "NULLIF", "OF", "OFF", "OFFSETS", "ON", "OPEN", "OPENDATASOURCE",
					  "OPENQUERY", "OPENROWSET", "OPENXML", "OPTION", "OR", "ORDER", "OUTER", "OVER",
					  "PERCENT", "PLAN", "PRECISION", "PRIMARY", "PRINT", "PROC", "PROCEDURE", "PUBLIC",
					  "RAISERROR", "READ", "READTEXT", "RECONFIGURE", "REFERENCES", "REPLICATION",
					  "RESTORE", "RESTRICT", "RETURN", "REVOKE", "RIGHT", "ROLLBACK", "ROWCOUNT",
					  "ROWGUIDCOL", "RULE", "SAVE", "SCHEMA", "SELECT", "SESSION_USER", "SET", "SETUSER",
					  "SHUTDOWN", "SOME", "STATISTICS", "SYSTEM_USER", "TABLE", "TEXTSIZE", "THEN", "TO",
					  "TOP", "TRAN", "TRANSACTION", "TRIGGER", "TRUNCATE", "TSEQUAL", "UNION", "UNIQUE",
					  "UPDATE", "UPDATETEXT", "USE", "USER", "VALUES", "VARYING", "VIEW", "WAITFOR",
					  "WHEN", "WHERE", "WHILE", "WITH", "WRITETEXT"});
				return ld;
			}
		}
	}
}
