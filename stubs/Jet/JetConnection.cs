// Stands in for the Microsoft Jet 4.0 OLE DB engine: a connection to the database file that the
// OLE DB connection string's Data Source names, kept as an SQLite file. A missing file is made
// anew from schema.sql in the same folder.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace Jet
{
    public sealed class JetConnection : DbConnection
    {
        static JetConnection()
        {
            JetSql.RegisterFunctions();
        }

        private string connectionString = "";
        private SqliteConnection inner;

        internal SqliteConnection Inner { get { return inner; } }

        /// <summary>Names of the columns declared as dates; Jet turns text stored there into dates.</summary>
        internal HashSet<string> DateColumns { get; private set; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }

        public override string Database { get { return ""; } }

        public override string DataSource
        {
            get
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder.ConnectionString = connectionString;
                object file;
                if (!builder.TryGetValue("Data Source", out file))
                {
                    throw new ArgumentException("The connection string names no Data Source.");
                }
                string path = (string)file;
                return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
            }
        }

        public override string ServerVersion { get { return "04.00.0000"; } }

        public override ConnectionState State
        {
            get { return inner == null ? ConnectionState.Closed : inner.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        public override void Open()
        {
            if (State == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            string file = DataSource;
            string schema = null;
            if (!File.Exists(file))
            {
                // A database file that does not exist is created here and built from schema.sql in
                // the same folder, whereas the Jet provider fails to open a missing file.
                schema = File.ReadAllText(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), "schema.sql"));
            }
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = file;
            inner = new SqliteConnection(builder.ConnectionString);
            inner.Open();
            using (SqliteCommand cmd = inner.CreateCommand())
            {
                if (schema != null)
                {
                    cmd.CommandText = schema;
                    cmd.ExecuteNonQuery();
                }
                DateColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                cmd.CommandText = "select p.name, p.type from sqlite_master m, pragma_table_info(m.name) p where m.type = 'table'";
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string type = reader.GetString(1).ToUpperInvariant();
                        if (type.Contains("DATE") || type.Contains("TIME"))
                        {
                            DateColumns.Add(reader.GetString(0));
                        }
                    }
                }
            }
        }

        public override void Close()
        {
            if (inner != null)
            {
                inner.Dispose();
                inner = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new JetTransaction(this, inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            JetCommand cmd = new JetCommand();
            cmd.Connection = this;
            return cmd;
        }
    }

    public sealed class JetTransaction : DbTransaction
    {
        private readonly JetConnection connection;

        internal JetTransaction(JetConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        internal SqliteTransaction Inner { get; private set; }

        protected override DbConnection DbConnection { get { return connection; } }

        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }

        public override void Commit()
        {
            Inner.Commit();
        }

        public override void Rollback()
        {
            Inner.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
