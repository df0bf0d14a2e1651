/*
 * Runs the stored-procedure script generator against a live database reached through environment
 * variables. It checks the single-script and per-table outputs, the error for a database that does
 * not exist, and a table with a composite key. Each test builds its own connection through Conn.
 */
using System;
using DralaLin.Code.Generation;
using DralaLin.Code.Sql;
using DralaLin.Data;
using Xunit;

// Script Stored Procedures over the database that .ci/mariadb.sh makes (tables Customer and
// Invoice with an identity key, AuditLog without a key).
public class DatabaseTests
{
	/// <summary>
	/// Each setting comes from its environment variable when that is set, else from the fixed
	/// default. A non-null database argument wins over the name variable, which lets tests aim at
	/// other databases. A port variable that is not a whole number makes int.Parse throw before any
	/// connection is tried.
	/// </summary>
	internal static MsSqlDbString Conn(string database)
	{
		MsSqlDbString dbs = new MsSqlDbString();
		dbs.Server = Environment.GetEnvironmentVariable("PSEUDOPAD_DB_SERVER") ?? "127.0.0.1";
		dbs.Port = int.Parse(Environment.GetEnvironmentVariable("PSEUDOPAD_DB_PORT") ?? "3306");
		dbs.Database = database ?? Environment.GetEnvironmentVariable("PSEUDOPAD_DB_NAME") ?? "pseudopad_test";
		dbs.User = Environment.GetEnvironmentVariable("PSEUDOPAD_DB_USER") ?? "pseudopad";
		dbs.Password = Environment.GetEnvironmentVariable("PSEUDOPAD_DB_PASSWORD") ?? "pseudopad";
		return dbs;
	}

	[Fact]
	public void ScriptsAddOfEveryTableAndUpdOfKeyedTables()
	{
		SqlStoredProcGenerator gen = new SqlStoredProcGenerator(Conn(null));
		SourcePacks one = gen.Render();
		string sql = ((SourcePack)Assert.Single(one)).Code;
		Assert.Equal("StoredProcs", one[0].Name);
		foreach (string p in new string[] { "spAuditLogAdd", "spCustomerAdd", "spInvoiceAdd", "spCustomerUpd", "spInvoiceUpd" })
			Assert.Contains("create procedure " + p + "\r\n", sql);
		// AuditLog has no key, so no Upd procedure is expected for it.
		Assert.DoesNotContain("spAuditLogUpd", sql);
		Assert.Contains("@Name varchar (50), \r\n@Email varchar (100), \r\n@Birthday datetime\r\nas\r\n\tinsert into [Customer] (Name, Email, Birthday)", sql);
		Assert.Contains("where CustomerId = @CustomerId", sql);
		Assert.Contains("@Amount numeric(38, 10), \r\n", sql);

		// In per-table mode the three tables give three packs, each starting with that table's Add
		// procedure, named sp plus the pack name.
		gen.RenderMode = RenderMode.ByMemberContainer;
		SourcePacks each = gen.Render();
		Assert.Equal(3, each.Count);
		for (int i = 0; i < 3; i++)
			Assert.StartsWith("create procedure sp" + each[i].Name + "Add", each[i].Code);
	}

	[Fact]
	public void MissingDatabaseReportsItsError()
	{
		// Only the message is checked, so any exception type passes as long as it names the
		// missing database.
		Exception ex = Assert.ThrowsAny<Exception>(() => new SqlStoredProcGenerator(Conn("pseudopad_missing")).Render());
		Assert.Contains("pseudopad_missing", ex.Message);
	}

	[Fact]
	public void ScriptsANaturalCompositeKeyBesideAnIdentity()
	{
		string sql = new SqlStoredProcGenerator(Conn("pseudopad_keys")).Render()[0].Code;
		Assert.Contains("insert into [OrderLine] (OrderId, LineNo, Note)", sql);
		Assert.Contains("set\r\n\t\tNote = @Note\r\n\t\twhere OrderId = @OrderId and LineNo = @LineNo\r\n", sql);
	}
}
