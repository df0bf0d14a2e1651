/*
 * Turns a database schema, loaded through DbRelationships, into a Package of code models inside
 * one "Database.Generated" namespace. The constructors load the schema and the OLE DB connection
 * string up front. Build then walks every table, or only the listed ones, and sorts each by shape.
 * A table that looks like a lookup list becomes an enumerator, and its rows are read from the live
 * database by FillTable. Every other table becomes a class with a private field and a public
 * property per column. Progress subscribers get one notice per table and one at the end.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;

using DralaLin.Code.Generation;
using DralaLin.Data;

namespace DralaLin.Code.Database
{
	public class DatabaseCodeBuilder: ICodeBuilder
	{
		private string oledbs;
		private ProgressHandler progress;

		public event ProgressHandler Progress
		{
			add
			{
				this.progress = (ProgressHandler) System.Delegate.Combine(this.progress, value);
			}
			remove
			{
				this.progress = (ProgressHandler) System.Delegate.Remove(this.progress, value);
			}
		}

		private DataSet data=null;
		private StringCollection tables=null;

		public DatabaseCodeBuilder(IDbString dbs, bool inferRelationships)
		{
			// InferRelationships is static state, so it is set before GetSchema for this load to
			// use it. OledbString is read only after the load.
			DbRelationships.InferRelationships=inferRelationships;
			this.data=DbRelationships.GetSchema(dbs);
			this.oledbs=DbRelationships.OledbString;
			this.data.DataSetName="DataGenerated";
			Fire(1,0,"Database analyzed");
		}
		//constructor
		public DatabaseCodeBuilder(IDbString dbs)
			:this(dbs, true)
		{}
		//fire
		private void Fire(int max, int now, string msg)
		{
			if(progress != null) progress(this, new ProgressArgs(max, now, msg));
		}
		//constructor
		public DatabaseCodeBuilder(IDbString dbs, StringCollection tables)
			:this(dbs)
		{
			this.tables=tables;
		}
		//constructor
		public DatabaseCodeBuilder(IDbString dbs, params string[] tables)
			:this(dbs)
		{
			this.tables=new StringCollection();
			this.tables.AddRange(tables);
		}
		//IsEnumTable
		private EnumTableResult IsEnumTable(DataTable dt)
		{
			// The default result is "not an enum". IntIndex -1 means one string column gives names
			// with no values. 0 or 1 is the index of the integer column, so (Name:String,
			// Id:Int32) yields 1.
			EnumTableResult result=new EnumTableResult(false, 0);
			if(dt.Columns.Count==1){
				if(dt.Columns[0].DataType==Type.GetType("System.String")){
					result=new EnumTableResult(true, -1);
				}
			}
			else if(dt.Columns.Count==2){
				if(dt.Columns[0].DataType==Type.GetType("System.String")
					&& IsInteger(dt.Columns[1].DataType)){
					result=new EnumTableResult(true, 1);
				}
				else if(dt.Columns[1].DataType==Type.GetType("System.String")
					&& IsInteger(dt.Columns[0].DataType)){
					result=new EnumTableResult(true, 0);
				}
			}
			return result;
		}
		//IsInteger
		private bool IsInteger(Type t)
		{
			bool result=false;
			// Matching is by full type name, so Decimal, Double and other types give false.
			switch(t.ToString()){
				case "System.Int16":
				case "System.Int32":
				case "System.Int64":
				case "System.Byte":
				case "System.UInt16":
				case "System.UInt32":
				case "System.UInt64":
				case "System.SByte":
					result=true;
					break;
				default:
					break;
			}
			return result;
		}
		//FillTable
		private DataTable FillTable(DataTable dt)
		{
			DataSet tmp=new DataSet();

			// The command selects the whole table under a quoted name, and the connection is
			// disposed after the fill. If the fill produced no table, the dt passed in is returned
			// unchanged.
			using(OleDbConnection conn=new OleDbConnection(this.oledbs)){
				conn.Open();
				OleDbCommandBuilder builder=new OleDbCommandBuilder();
				string select="select * from "+builder.QuoteIdentifier(dt.TableName, conn);
				OleDbDataAdapter odda=new OleDbDataAdapter(select, conn);
				odda.Fill(tmp, dt.TableName);
			}
			
			if(tmp.Tables.Count==1){
				return tmp.Tables[0];
			}
			return dt;
		}
		//CheckEnumType
		private EnumeratorType CheckEnumType(DataTable dt, short ndx)
		{
			// A table counts as Flagged if it has more than three rows and each value after a
			// nonzero one is exactly double it. For example, 1,2,4,8 gives Flagged, while 1,2,5,10
			// stops at 5 and gives Valued. A zero sets last back to 0, so the next value is not
			// checked.
			if(dt.Columns.Count==1 && ndx==-1){
				return EnumeratorType.Normal;
			}
			else if(dt.Rows.Count>3){
				long last=0;
				bool isEnumFlag=true;
				for(int i=0; i<dt.Rows.Count; i++){
					long val=Convert.ToInt64(dt.Rows[i][ndx]);
					if(last != 0 && last*2 != val){
						isEnumFlag=false;
						break;
					}
					last=val;
				}
				if(isEnumFlag) return EnumeratorType.Flagged;
			}
			return EnumeratorType.Valued;
		}
		//CleanName
		private string CleanName(string name)
		{
			// Spaces are dropped and a leading digit gets an underscore in front. Any other
			// character outside ASCII letters, digits and underscore becomes an underscore, so
			// "2nd-Place" gives "_2nd_Place". Empty input gives an empty string.
			name=name.Replace(" ", "");
			string result=String.Empty;
			for(int i=0; i<name.Length; i++){
				char c=name[i];
				if(i==0 && c>='0' && c<='9'){
					result+="_";
				}
				if( (c>='A' && c<='Z')
					|| (c>='a' && c<='z')
					|| (c>='0' && c<='9')
					|| c=='_' ){
					result+=c;
				}
				else{
					result+="_";
				}
			}
			return result;
		}
		//build
		public  Package Build()
		{
			Package pkg=new Package(this.data.DataSetName);
			Namespace ns=new Namespace("Database.Generated");
			int max=data.Tables.Count;
			int now=0;
			foreach(DataTable dt in this.data.Tables){
				Fire(max, now++, "Processing Table "+dt.TableName+"...");
				if(tables == null || tables.Contains(dt.TableName)){
					EnumTableResult etr=IsEnumTable(dt);
					if(etr.IsEnum){
						Enumerator e=new Enumerator(dt.TableName);
						DataTable filled=FillTable(dt);
						e.EnumeratorType=CheckEnumType(filled, etr.IntIndex);
						// This is the string column, opposite the integer one. It is not used when
						// IntIndex is -1.
						int sndx=(etr.IntIndex==0?1:0);
						foreach(DataRow dr in filled.Rows){
							EnumeratorValue ev=null;
							string evname=String.Empty;
							if(etr.IntIndex==-1){
								evname=CleanName(dr[0].ToString());
								ev=new EnumeratorValue(evname);
							}
							else{
								evname=CleanName(dr[sndx].ToString());
								long ordinal=Convert.ToInt64(dr[etr.IntIndex]);
								ev=new EnumeratorValue(evname, ordinal);
							}
							if(ev != null) e.Values.Add(ev);
						}
						e.VisibilityModifiers=VisibilityModifiers.Public;//always
						e.Container=ns;
						ns.Enumerators.Add(e);
					}
					else{
						Class c=new Class(dt.TableName);
						foreach(DataColumn dc in dt.Columns){
							bool isRelationship=false;
							string pName=string.Empty;
							string pType=string.Empty;
							string fName=string.Empty;
							// A column that is the only child column of a parent relation becomes
							// a property typed by the parent table's name. If several relations
							// match, the last one wins.
							foreach(DataRelation dr in dt.ParentRelations){
								if(dr.ChildColumns != null && dr.ChildColumns.Length==1
									&& dr.ParentColumns != null && dr.ParentColumns.Length==1
									&& dr.ChildColumns[0]==dc){
									pName=dr.ParentColumns[0].Table.TableName;
									pType=dr.ParentColumns[0].Table.TableName;
									fName="rel_"+dr.ParentColumns[0].ColumnName.ToLower();
									isRelationship=true;
								}
							}
							if(!isRelationship){
								pName=dc.ColumnName;
								pType=dc.DataType.ToString();
								// The "col_" and "rel_" prefixes and the lower case keep field
								// names apart from the property names. CleanName runs after the
								// prefix is added.
								fName="col_"+dc.ColumnName.ToLower();
							}
							pName=CleanName(pName);
							fName=CleanName(fName);
							Property p=new Property(pName, pType);
							p.VisibilityModifiers=VisibilityModifiers.Public;
							Field f=new Field(fName, pType);
							f.VisibilityModifiers=VisibilityModifiers.Private;
							f.Container=c;
							p.PrivateField=f;
							p.Container=c;
							c.Fields.Add(f);
							c.Properties.Add(p);
						}
						c.VisibilityModifiers=VisibilityModifiers.Public;//always
						c.Container=ns;
						ns.Classes.Add(c);
					}
				}
			}
			// The namespace is attached once, after the loop, even if no table matched.
			ns.Container=pkg;
			pkg.Namespaces.Add(ns);
			Fire(1, 0, "Completed processing database.");
			return pkg;
		}
		//EnumTableResult
		private struct EnumTableResult
		{
			public bool IsEnum;
			public short IntIndex;

			public EnumTableResult(bool isenum, short intndx)
			{
				IsEnum=isenum;
				IntIndex=intndx;
			}
		}
	}
}
