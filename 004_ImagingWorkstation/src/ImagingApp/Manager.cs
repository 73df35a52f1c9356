using System;
using System.Collections.Generic;
using System.Data;

namespace ImagingApp
{
    /// <summary>
    /// Hands out the keys of new rows; the program assigns them itself before it inserts.
    /// </summary>
    public class Manager
    {
        private static readonly Manager _instance = new Manager();

        private static readonly Dictionary<string, string> keyColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "patient", "pk_pt" },
            { "images", "pk_ig" },
        };

        public static Manager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The next key of the table: one above the largest in use, 1 for an empty table.
        /// </summary>
        public long GetPK(string table)
        {
            string key = keyColumns[table];
            DataAccessSql dataAccess = DataAccessSql.Instance();
            dataAccess.Open();
            try
            {
                DataTable dt = dataAccess.ExeSqlForDataTable("select max(" + key + ") from " + table);
                object max = dt.Rows[0][0];
                return max == DBNull.Value ? 1 : Convert.ToInt64(max) + 1;
            }
            finally
            {
                dataAccess.Close();
            }
        }
    }
}
