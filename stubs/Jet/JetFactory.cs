// Stands in for the Microsoft Jet 4.0 OLE DB engine (Access .mdb files), which does not run on
// this platform. The program's configuration registers this factory for System.Data.OleDb; it
// opens the file that Data Source names as an SQLite database (Mono.Data.Sqlite) and hands the
// Jet SQL on to SQLite after rewriting its Jet-only tokens (JetSql).
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Jet
{
    public sealed class JetFactory : DbProviderFactory
    {
        public static readonly JetFactory Instance = new JetFactory();

        public override DbConnection CreateConnection()
        {
            return new JetConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new JetCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new SqliteParameter();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new JetDataAdapter();
        }
    }

    public sealed class JetDataAdapter : DbDataAdapter
    {
    }
}
