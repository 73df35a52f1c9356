using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Threading;

namespace CydaBex.Kline
{
    /// <summary>
    /// Helpers of the chart: extremes, ids, time keys and the moving averages of its columns.
    /// </summary>
    public static class CommonClass
    {
        private static int panelID;

        public static double GetHighValue(List<double> list)
        {
            return list.Count == 0 ? 0 : Max(list);
        }

        public static double GetLowValue(List<double> list)
        {
            return list.Count == 0 ? 0 : Min(list);
        }

        private static double Max(List<double> list)
        {
            double m = list[0];
            foreach (double v in list) if (v > m) m = v;
            return m;
        }

        private static double Min(List<double> list)
        {
            double m = list[0];
            foreach (double v in list) if (v < m) m = v;
            return m;
        }

        /// <summary>
        /// Row of the highest value among {row, value} pairs; -1 for none.
        /// </summary>
        public static int GetHighRecord(List<object[]> list)
        {
            int record = -1;
            double best = 0;
            foreach (object[] o in list)
            {
                double v = Convert.ToDouble(o[1]);
                if (record == -1 || v > best) { best = v; record = (int)o[0]; }
            }
            return record;
        }

        public static int GetLoweRecord(List<object[]> list)
        {
            int record = -1;
            double best = 0;
            foreach (object[] o in list)
            {
                double v = Convert.ToDouble(o[1]);
                if (record == -1 || v < best) { best = v; record = (int)o[0]; }
            }
            return record;
        }

        public static int GetPanelID()
        {
            return Interlocked.Increment(ref panelID);
        }

        public static string GetGuid()
        {
            return Guid.NewGuid().ToString();
        }

        public static string GetTimeKey(DateTime dt)
        {
            return dt.ToString("yyyyMMddHHmmss");
        }

        /// <summary>
        /// Time key shown on the time scale: clock time for minute bars, date for day and week bars.
        /// </summary>
        public static string GetCalenderFormatTimeKey(string timeKey, IntervalType interval)
        {
            DateTime dt;
            if (!DateTime.TryParseExact(timeKey, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                return timeKey;
            }
            return interval == IntervalType.Minute ? dt.ToString("MM-dd HH:mm") : dt.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Mean of target over the cycle rows ending at row r (targetValue is row r's value);
        /// IndicatorSimpleMovingAverage.NULL while fewer rows exist.
        /// </summary>
        public static double CalcuteSimpleMovingAvg(int r, int cycle, string field, string target, double targetValue, DataTable dataSource)
        {
            if (cycle <= 0 || r < cycle - 1)
            {
                return IndicatorSimpleMovingAverage.NULL;
            }
            double sum = targetValue;
            for (int i = r - cycle + 1; i < r; i++)
            {
                sum += Convert.ToDouble(dataSource.Rows[i][target]);
            }
            return sum / cycle;
        }

        /// <summary>
        /// EMA of target at row r from the value already in field at row r - 1 (row 0: the target itself).
        /// </summary>
        public static double CalculateExponentialMovingAvg(string field, string target, int cycle, DataTable dataSource, int r)
        {
            double value = Convert.ToDouble(dataSource.Rows[r][target]);
            if (r == 0)
            {
                return value;
            }
            double prev;
            if (!double.TryParse(dataSource.Rows[r - 1][field].ToString(), out prev))
            {
                return value;
            }
            return (2 * value + (cycle - 1) * prev) / (cycle + 1);
        }
    }
}
