using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using PelreNex.Database;
using Xunit;

namespace PelreNex.Tests
{
	public class SqlServerTests : IDisposable
	{
		static readonly string _host = "127.0.0.1," + (Environment.GetEnvironmentVariable("SQLPORT") ?? "14330");
		readonly SqlServer _db = new SqlServer(_host, "test", "sa", "x");

		public SqlServerTests() {
			_db.ExecuteSql("DROP TABLE IF EXISTS item");
			_db.ExecuteSql("CREATE TABLE item (id int PRIMARY KEY, name nvarchar(20))");
			_db.ExecuteSql("INSERT INTO item VALUES (1, 'a')");
			_db.ExecuteSql("INSERT INTO item VALUES (2, NULL)");
		}

		public void Dispose() {
			_db.Dispose();
		}

		string Names() {
			DataTable t = _db.GetDataTable("SELECT * FROM item ORDER BY id");
			// NULL concatenates as empty, so the initial table gives "1:a,2:".
			return string.Join(",", Array.ConvertAll(t.Select(), r => r["id"] + ":" + r["name"]));
		}

		[Fact]
		public void GetDataTableReturnsValuesAndNull() {
			DataTable t = _db.GetDataTable("SELECT * FROM item ORDER BY id");
			Assert.Equal("a", t.Rows[0]["name"]);
			Assert.Equal(DBNull.Value, t.Rows[1]["name"]);
		}

		[Fact]
		public void SetDataTableWritesEditInsertDelete() {
			DataTable t = _db.GetDataTable("SELECT * FROM item ORDER BY id");
			t.Rows[0]["name"] = "b";
			t.Rows[1].Delete();
			t.Rows.Add(3, "c");
			// One edit, one delete and one insert make 3 rows written.
			Assert.Equal(3, _db.SetDataTable(t));
			Assert.Equal("1:b,3:c", Names());
		}

		[Fact]
		public void ExecuteSqlWithParameter() {
			DbCommand cmd = _db.CreateCommand();
			cmd.CommandText = "UPDATE item SET name = @name WHERE id = @id";
			cmd.Parameters.Add(new SqlParameter("@name", "ばなな"));
			cmd.Parameters.Add(new SqlParameter("@id", 2));
			// Only row 2 matches @id, so one row is affected.
			Assert.Equal(1, _db.ExecuteSql(cmd));
			Assert.Equal("1:a,2:ばなな", Names());
		}

		[Fact]
		public void RollbackUndoesAndCommitKeeps() {
			_db.BeginTransaction();
			_db.ExecuteSql("DELETE FROM item");
			// Rollback restores both rows; the later Commit keeps only the deletion of row 1.
			_db.Rollback();
			Assert.Equal("1:a,2:", Names());
			_db.BeginTransaction();
			_db.ExecuteSql("DELETE FROM item WHERE id = 1");
			_db.Commit();
			Assert.Equal("2:", Names());
		}

		[Fact]
		public void GetTablesAndExistTable() {
			Assert.Contains("item", _db.GetTables());
			Assert.True(_db.ExistTable("item"));
			Assert.False(_db.ExistTable("none"));
		}

		[Fact]
		public void NoCredentialsUseWindowsAuthenticationNotSa() {
			// The constructor doesn't throw; without a login, the first query fails with an
			// integrated-authentication error rather than signing in as sa.
			using (SqlServer db = new SqlServer(_host, "test")) {
				SqlException e = Assert.Throws<SqlException>(() => db.GetTables());
				Assert.Contains("Kerberos", e.Message);
			}
		}

		[Fact]
		public void BadStatementRaisesSqlException() {
			// A misspelt statement surfaces as SqlException from the server.
			Assert.Throws<SqlException>(() => _db.ExecuteSql("SELEC 1"));
		}
	}
}
