/*
 * Supplies the SQL Server provider and a connection string for DbBase, and lists user tables from
 * the system catalog. The constructors build the connection immediately, so the host, database and
 * credentials are fixed for the object's life.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;

namespace PelreNex.Database
{
	public sealed class SqlServer : DbBase
	{
		const string _localHost = @"(local)\SQLEXPRESS";
		/// <summary>
		/// Null defaults make the shorter constructors use Windows integrated security.
		/// </summary>
		const string _defaultUserId = null;
		const string _defaultPassword = null;

		string _host;
		string _dbName;
		string _userId;
		string _password;
		bool _pooling;

		public static string LocalHost {
			get { return _localHost; }
		}

		public static string DefaultUserId {
			get { return _defaultUserId; }
		}

		public static string DefaultPassword {
			get { return _defaultPassword; }
		}

		public SqlServer(string host, string dbName)
			: this(host, dbName, DefaultUserId, DefaultPassword, true) {
		}

		public SqlServer(string host, string dbName, bool pooling)
			: this(host, dbName, DefaultUserId, DefaultPassword, pooling) {
		}

		public SqlServer(string host, string dbName, string userId, string password)
			: this(host, dbName, userId, password, true) {
		}

		public SqlServer(string host, string dbName, string userId, string password, bool pooling) {
			_host = host;
			_dbName = dbName;
			_userId = userId;
			_password = password;
			_pooling = pooling;
			// GetConnectionString reads the fields, so they must be assigned before this call.
			Connection = CreateConnection();
			Connection.ConnectionString = GetConnectionString();
		}

		protected override DbProviderFactory GetFactory() {
			return DbProviderFactories.GetFactory("System.Data.SqlClient");
		}

		protected override string GetConnectionString() {
			SqlConnectionStringBuilder b = new SqlConnectionStringBuilder();
			b.DataSource = _host;
			b.InitialCatalog = _dbName;
			if (_userId != null) {
				b.UserID = _userId;
			}
			if (_password != null) {
				b.Password = _password;
			}
			// A null user id switches to integrated security even when a password was given.
			b.IntegratedSecurity = _userId == null;
			b.Pooling = _pooling;
			return b.ConnectionString;
		}

		public override string[] GetTables() {
			List<string> list = new List<string>();
			StringBuilder sb = new StringBuilder();
			sb.Append("SELECT o.name");
			sb.Append("  FROM sysobjects o INNER JOIN sysindexes i ON o.id = i.id");
			sb.Append(" WHERE o.xtype = 'U'");
			// indid 0 is a heap and 1 is a clustered index, and a table has only one of them, so
			// each user table ('U') appears once.
			sb.Append("   AND i.indid < 2");
			sb.Append(" ORDER BY o.name");
			DataTable dt = GetDataTable(sb.ToString());
			foreach (DataRow row in dt.Rows) {
				list.Add(Convert.ToString(row["name"]));
			}
			return list.ToArray();
		}
	}
}
