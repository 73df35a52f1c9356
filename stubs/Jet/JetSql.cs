// Stands in for the Microsoft Jet 4.0 OLE DB engine: the Jet SQL that SQLite lacks. Functions
// (now, year, month, int, cdate) are registered with SQLite; only Jet-only tokens are rewritten:
// a bare `now`, `/` (always a floating division in Jet) and a text compared with cdate(...),
// which Jet reads as a date. iif() is SQLite's own.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Jet
{
    internal static class JetSql
    {
        private static readonly Regex Literal = new Regex("('(?:[^']|'')*')");
        private static readonly Regex BareNow = new Regex(@"\bnow\b(?!\s*\()", RegexOptions.IgnoreCase);
        private static readonly Regex CdateCompared = new Regex(@"\bcdate\s*\([^()]*\)\s*(<=|>=|<>|=|<|>)\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex InsertLists = new Regex(@"insert\s+into\s+\w+\s*\(([^)]*)\)\s*values\s*\(([^)]*)\)", RegexOptions.IgnoreCase);
        private static readonly Regex Compared = new Regex(@"(\w+)\s*(?:<=|>=|<>|=|<|>)\s*(@\w+)");
        private static readonly string[] IsoFormats = { "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" };

        public static string Translate(string sql)
        {
            // Only single-quoted literals are kept out of the rewriting here. Jet also accepts
            // double-quoted strings and #...# date literals, and this code rewrites their contents
            // as plain SQL.
            string[] parts = Literal.Split(sql);
            string[] result = new string[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (i % 2 == 0)
                {
                    result[i] = BareNow.Replace(parts[i], "now()").Replace("/", " * 1.0 /");
                }
                else
                {
                    result[i] = CdateCompared.IsMatch(parts[i - 1]) ? "cdate(" + parts[i] + ")" : parts[i];
                }
            }
            return string.Concat(result);
        }

        /// <summary>
        /// Values given for date columns become dates (text read in the current culture), stored
        /// as ISO text, which is how Mono.Data.Sqlite reads DATETIME columns back.
        /// </summary>
        public static void BindDates(string sql, DbParameterCollection parameters, HashSet<string> dateColumns)
        {
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
            Match insert = InsertLists.Match(sql);
            if (insert.Success)
            {
                string[] columns = insert.Groups[1].Value.Split(',');
                string[] values = insert.Groups[2].Value.Split(',');
                for (int i = 0; i < columns.Length && i < values.Length; i++)
                {
                    pairs.Add(new KeyValuePair<string, string>(columns[i].Trim(), values[i].Trim()));
                }
            }
            foreach (Match m in Compared.Matches(sql))
            {
                pairs.Add(new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value));
            }
            foreach (KeyValuePair<string, string> pair in pairs)
            {
                if (!dateColumns.Contains(pair.Key))
                {
                    continue;
                }
                foreach (DbParameter p in parameters)
                {
                    if (string.Equals(p.ParameterName.TrimStart('@'), pair.Value.TrimStart('@'), StringComparison.OrdinalIgnoreCase) && (p.Value is string || p.Value is DateTime))
                    {
                        p.Value = Canonical(ToDate(p.Value));
                    }
                }
            }
        }

        internal static DateTime ToDate(object value)
        {
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            string text = Convert.ToString(value, CultureInfo.CurrentCulture).Trim();
            DateTime date;
            if (DateTime.TryParseExact(text, IsoFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return DateTime.Parse(text, CultureInfo.CurrentCulture);
        }

        private static string Canonical(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static void RegisterFunctions()
        {
            SqliteFunction.RegisterFunction(typeof(NowFunction));
            SqliteFunction.RegisterFunction(typeof(YearFunction));
            SqliteFunction.RegisterFunction(typeof(MonthFunction));
            SqliteFunction.RegisterFunction(typeof(IntFunction));
            SqliteFunction.RegisterFunction(typeof(CDateFunction));
        }

        [SqliteFunction(Name = "now", Arguments = 0, FuncType = FunctionType.Scalar)]
        public sealed class NowFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                // Jet's Now() gives a Date value, but here it is text of the form yyyy-MM-dd
                // HH:mm:ss in local time, without fractions of a second.
                return Canonical(DateTime.Now);
            }
        }

        [SqliteFunction(Name = "year", Arguments = 1, FuncType = FunctionType.Scalar)]
        public sealed class YearFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0] is DBNull ? args[0] : ToDate(args[0]).Year;
            }
        }

        [SqliteFunction(Name = "month", Arguments = 1, FuncType = FunctionType.Scalar)]
        public sealed class MonthFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0] is DBNull ? args[0] : ToDate(args[0]).Month;
            }
        }

        /// <summary>Jet's Int(): the greatest whole number not above the value.</summary>
        [SqliteFunction(Name = "int", Arguments = 1, FuncType = FunctionType.Scalar)]
        public sealed class IntFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                // Jet's Int() keeps its argument's numeric type, so a Double stays a Double. This
                // version always returns a 64-bit whole number.
                return args[0] is DBNull ? args[0] : (object)(long)Math.Floor(Convert.ToDouble(args[0], CultureInfo.CurrentCulture));
            }
        }

        [SqliteFunction(Name = "cdate", Arguments = 1, FuncType = FunctionType.Scalar)]
        public sealed class CDateFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0] is DBNull ? args[0] : Canonical(ToDate(args[0]));
            }
        }
    }
}
