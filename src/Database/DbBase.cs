/*
 * Wraps one ADO.NET connection from a provider factory that subclasses supply, with helpers to
 * read a query into a DataTable, write changed rows back, run non-query commands and drive an
 * explicit transaction. The last adapter used by GetDataTable is kept so that SetDataTable can
 * build insert, update and delete commands from its select command, which means a table must be
 * read before it is saved. BeginTransaction, ExecuteSql and SetDataTable share the stored
 * transaction. Methods that open a closed connection close it again when they finish.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace PelreNex.Database
{
	public abstract class DbBase : IDisposable
	{
		/// <summary>
		/// Set by the subclass through Connection and disposed in Dispose(true).
		/// </summary>
		DbConnection _conn;
		DbDataAdapter _da;
		/// <summary>
		/// Shared by commands while it is set. Commit and Rollback dispose it but do not clear the
		/// field.
		/// </summary>
		DbTransaction _tran;
		/// <summary>
		/// True only when BeginTransaction opened the connection, so that Commit or Rollback closes
		/// it again.
		/// </summary>
		bool _opened;
		bool _disposed;

		protected DbConnection Connection {
			get { return _conn; }
			set { _conn = value; }
		}

		protected abstract DbProviderFactory GetFactory();

		protected abstract string GetConnectionString();

		public DbCommand CreateCommand() {
			return GetFactory().CreateCommand();
		}

		protected DbConnection CreateConnection() {
			return GetFactory().CreateConnection();
		}

		DbDataAdapter CreateDataAdapter() {
			return GetFactory().CreateDataAdapter();
		}

		DbCommandBuilder CreateCommandBuilder() {
			return GetFactory().CreateCommandBuilder();
		}

		public abstract string[] GetTables();

		public virtual void Open() {
			_conn.Open();
		}

		public virtual void Close() {
			_conn.Close();
		}

		public DataTable GetDataTable(string query) {
			DbCommand cmd = CreateCommand();
			cmd.CommandText = query;
			return GetDataTable(cmd);
		}

		public DataTable GetDataTable(DbCommand dbCmd) {
			dbCmd.Connection = _conn;

			// Only the newest adapter is kept, and SetDataTable reuses it.
			if (_da != null) {
				_da.Dispose();
			}
			_da = CreateDataAdapter();
			_da.SelectCommand = dbCmd;
			_da.SelectCommand.Transaction = _tran;
			DataTable t = new DataTable();
			t.Locale = CultureInfo.InvariantCulture;
			_da.Fill(t);
			// Parameters are removed after the fill, so a caller must add them again before
			// reusing the command.
			dbCmd.Parameters.Clear();
			return t;
		}

		public int SetDataTable(DataTable dt) {
			int ret = 0;
			bool opened = false;
			bool trans = false;
			try {
				if (_conn.State == ConnectionState.Closed) {
					_conn.Open();
					opened = true;
				}
				// A transaction whose Connection is null has already ended, so a local one is
				// begun instead. Only such a local transaction is committed, rolled back and
				// disposed here.
				if (_tran == null || _tran.Connection == null) {
					_tran = _conn.BeginTransaction();
					trans = true;
				}

				// Requires an earlier GetDataTable call, because _da is null until then.
				_da.SelectCommand.Transaction = _tran;
				DbCommandBuilder cb = CreateCommandBuilder();
				cb.DataAdapter = _da;
				_da.InsertCommand = cb.GetInsertCommand();
				_da.UpdateCommand = cb.GetUpdateCommand();
				_da.DeleteCommand = cb.GetDeleteCommand();
				_da.InsertCommand.Transaction = _tran;
				_da.UpdateCommand.Transaction = _tran;
				_da.DeleteCommand.Transaction = _tran;
				ret = _da.Update(dt);
				if (trans) {
					_tran.Commit();
				}
			}
			catch (Exception) {
				if (trans) {
					_tran.Rollback();
				}
				throw;
			}
			finally {
				if (trans) {
					_tran.Dispose();
				}
				if (opened) {
					_conn.Close();
				}
			}

			return ret;
		}

		public int ExecuteSql(string query) {
			DbCommand cmd = CreateCommand();
			cmd.CommandText = query;
			return ExecuteSql(cmd);
		}

		public int ExecuteSql(DbCommand dbCmd) {
			int ret = 0;
			bool opened = false;
			try {
				if (_conn.State == ConnectionState.Closed) {
					_conn.Open();
					opened = true;
				}
				// Joins the transaction started by BeginTransaction, if there is one.
				if (_tran != null) {
					dbCmd.Transaction = _tran;
				}
				dbCmd.Connection = _conn;
				ret = dbCmd.ExecuteNonQuery();
			}
			finally {
				if (opened) {
					_conn.Close();
				}
			}

			return ret;
		}

		public void BeginTransaction() {
			if (_conn.State == ConnectionState.Closed) {
				_conn.Open();
				_opened = true;
			}
			_tran = _conn.BeginTransaction();
		}

		public void Commit() {
			_tran.Commit();
			_tran.Dispose();
			if (_opened) {
				_conn.Close();
				_opened = false;
			}
		}

		public void Rollback() {
			_tran.Rollback();
			_tran.Dispose();
			if (_opened) {
				_conn.Close();
				_opened = false;
			}
		}

		public bool ExistTable(string tableName) {
			string[] tables = GetTables();
			// The comparison is ordinal and case-sensitive, so "Orders" does not match "orders".
			return Array.Exists(tables, param => param == tableName);
		}

		~DbBase() {
			Dispose(false);
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Runs only once. The finalizer passes false, so it touches no managed objects.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (_disposed) {
				return;
			}
			_disposed = true;

			if (disposing) {
				_conn.Dispose();
				if (_da != null) {
					_da.Dispose();
				}
			}
		}
	}
}
