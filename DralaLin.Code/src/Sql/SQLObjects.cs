using System;

namespace DralaLin.Code.Sql
{
	/// <summary>
	/// Database table object.
	/// </summary>
	internal class Table
	{
		/// <summary>
		/// This is a plain holder for a table name and its fields. It runs no checks and keeps no
		/// link back from the fields.
		/// </summary>
		private string name;
		/// <summary>
		/// Name of the table.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		private Fields fields;
		/// <summary>
		/// Fields in the table.
		/// </summary>
		public Fields Fields
		{
			get { return fields; }
			set { fields = value; }
		}
	}

	/// <summary>
	/// Table field object.
	/// </summary>
	internal class TableField
	{
		/// <summary>
		/// Each flag is independent, and setting ForeignKey does not fill ForeignField.
		/// </summary>
		private string name;
		/// <summary>
		/// Name of the field.
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		private SQLType type;
		/// <summary>
		/// SQLType of the field.
		/// </summary>
		public SQLType Type
		{
			get { return type; }
			set { type = value; }
		}

		private bool unique;
		/// <summary>
		/// Whether or not the values need to be unique in the field.
		/// </summary>
		public bool Unique
		{
			get { return unique; }
			set { unique = value; }
		}

		private bool primarykey;
		/// <summary>
		/// Whether or not the field is a primary key.
		/// </summary>
		public bool PrimaryKey
		{
			get { return primarykey; }
			set { primarykey = value; }
		}

		private bool foreignkey;
		/// <summary>
		/// Whether or not the field is a foreign key.
		/// </summary>
		public bool ForeignKey
		{
			get { return foreignkey; }
			set { foreignkey = value; }
		}

		/// <summary>
		/// This is the field in another table that this field's values point to. It is meaningful
		/// only when ForeignKey is set.
		/// </summary>
		private TableField foreignfield;
		/// <summary>
		/// ForeignField that is foreign keyed by this field.
		/// </summary>
		public TableField ForeignField
		{
			get { return foreignfield; }
			set { foreignfield = value; }
		}

		/// <summary>
		/// This is a back reference to the owning table. It is set by hand and is not kept in step
		/// with Table.Fields.
		/// </summary>
		private Table table;
		/// <summary>
		/// Table that the TableField is contained by.
		/// </summary>
		public Table Table
		{
			get { return table; }
			set { table = value; }
		}
	}
}
