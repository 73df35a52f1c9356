/*
 * Wraps one process-wide ADO.NET connection made through a provider factory. Initialize builds the
 * instance, closing any earlier one, and Instance returns it. Callers must call Open before
 * running commands. Every command from CreateCommand enlists in the single open transaction, if
 * there is one. BeginTrans, CommitTrans and RollbackTrans manage that transaction. Queries fill a
 * DataTable, and non-queries return the count of affected rows.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.Common;

namespace ImagingApp
{
    /// <summary>
    /// The program's database connection. The connection string is an OLE DB one: the ADO.NET
    /// provider is System.Data.OleDb unless the setting DbProvider names another.
    /// Parameter names are given without '@'; the SQL names them @name, in the same order.
    /// </summary>
    public class DataAccessSql
    {
        /// <summary>
        /// Null until Initialize runs; Instance() returns the field as it is, so a call made before
        /// Initialize gets null.
        /// </summary>
        private static DataAccessSql _instance = null;

        private readonly string connectionString;
        private readonly DbProviderFactory factory;
        /// <summary>
        /// Created by the first Open and kept after Close, so a later Open reopens the same
        /// connection object.
        /// </summary>
        private DbConnection connection;
        /// <summary>
        /// Non-null only between BeginTrans and commit, rollback or Close; while it is set, every
        /// new command is bound to it.
        /// </summary>
        private DbTransaction transaction;

        private DataAccessSql(string connectionString)
        {
            this.connectionString = connectionString;
            factory = DbProviderFactories.GetFactory(ConfigurationManager.AppSettings["DbProvider"] ?? "System.Data.OleDb");
        }

        public static void Initialize(string connectionString)
        {
            if (_instance != null)
            {
                // The old connection is closed and its pending transaction dropped before the new
                // instance takes its place.
                _instance.Close();
            }
            _instance = new DataAccessSql(connectionString);
        }

        public static DataAccessSql Instance()
        {
            return _instance;
        }

        public bool InTransaction
        {
            get { return transaction != null; }
        }

        public void Open()
        {
            // Open can be called repeatedly: the connection is built once and opened only when it
            // is not already open.
            if (connection == null)
            {
                connection = factory.CreateConnection();
                connection.ConnectionString = connectionString;
            }
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
        }

        /// <summary>
        /// Closes the connection; a transaction still open is rolled back.
        /// </summary>
        public void Close()
        {
            if (transaction != null)
            {
                transaction.Dispose();
                transaction = null;
            }
            if (connection != null)
            {
                connection.Close();
            }
        }

        public void BeginTrans()
        {
            // Needs the connection made by Open; before the first Open the connection field is
            // null.
            transaction = connection.BeginTransaction();
        }

        /// <summary>
        /// Commits the open transaction; with none begun there is nothing to do.
        /// </summary>
        public void CommitTrans()
        {
            if (transaction != null)
            {
                transaction.Commit();
                transaction.Dispose();
                transaction = null;
            }
        }

        public void RollbackTrans()
        {
            if (transaction != null)
            {
                transaction.Rollback();
                transaction.Dispose();
                transaction = null;
            }
        }

        public DataTable ExeSqlForDataTable(string sql)
        {
            return ExeSqlForDataTable(sql, null, null);
        }

        public DataTable ExeSqlForDataTable(string sql, string[] names, object[] values)
        {
            DataTable dt = new DataTable();
            using (DbCommand cmd = CreateCommand(sql, names, values))
            using (DbDataAdapter adapter = factory.CreateDataAdapter())
            {
                adapter.SelectCommand = cmd;
                // DataAdapter.Fill opens a closed connection for the call and closes it again,
                // while an open one stays open.
                adapter.Fill(dt);
            }
            return dt;
        }

        public int ExeSql(string sql)
        {
            return ExeSql(sql, null, null);
        }

        public int ExeSql(string sql, string[] names, object[] values)
        {
            using (DbCommand cmd = CreateCommand(sql, names, values))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        private DbCommand CreateCommand(string sql, string[] names, object[] values)
        {
            DbCommand cmd = connection.CreateCommand();
            cmd.CommandText = sql;
            // The command joins the pending transaction, which ADO.NET providers require when the
            // connection has one; with no transaction this is null.
            cmd.Transaction = transaction;
            if (names != null)
            {
                for (int i = 0; i < names.Length; i++)
                {
                    DbParameter p = cmd.CreateParameter();
                    p.ParameterName = "@" + names[i];
                    p.Value = values[i] ?? DBNull.Value;
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }
    }
}
