namespace DralaLin.Code.Database
{
	/// <summary>
	/// The kind of connection used to reach a database.
	/// </summary>
	internal enum ConnectionType
	{
		OleDB = 0,
		SQL = 1
	}

	/// <summary>
	/// The kind of database being read.
	/// </summary>
	internal enum DatabaseType
	{
		/// <summary>
		/// Unknown is zero, the value of an unset DatabaseType.
		/// </summary>
		Unknown = 0,
		SQL = 1,
		MySQL = 2,
		Access = 3,
		Oracle = 4
	}
}
