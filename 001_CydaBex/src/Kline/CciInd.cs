/*
 * Computes a 20-bar Commodity Channel Index for rows i0..i1 of a table with HIGH, LOW and CLOSE
 * columns, starting up to 20 rows earlier so the first visible values have history. update
 * rebuilds output as one line series whose index 0 is the first computed row, not i0. getLable
 * reads that series, so it shows a value only after update has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace CydaBex.Kline
{
    public class CciInd: Indicator
    {
        public CciInd()
        {
            this.map.Add("minor", new int[1] { 0 });
            // Named level sets returned by staticMap; update separately fixes the y range at
            // -240..240.
            this.map.Add("major", new int[4] { -200, -100, 100, 200 });
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            if (data.Rows.Count == 0) return;
            p = new List<int>(new int[] { 20 });
            List<double> cciValues = new List<double>();
            List<double> averages = new List<double>();
            double period = p[0];
            double avgValue;
            // The loop starts 20 bars before i0, and the typical-price average never reaches back
            // past this row.
            double start = Math.Max(0, i0 - p[0]);

            for (int i = Math.Max(0, i0 - p[0]); i <= Math.Min(data.Rows.Count - 1, i1); i++)
            {
                DataRow now = data.Rows[i];
                avgValue=(
                    Convert.ToDouble(now["HIGH"])
                    +Convert.ToDouble(now["LOW"])
                    +Convert.ToDouble(now["CLOSE"]))/3;

                double sum = 0;

                // Averages the typical price over up to 20 rows ending at i, clipped at start;
                // e.g. with start 30, at i 35 it averages rows 30..35 (6 rows).
                for (int j = i; j >=Math.Max(i-period+1,start); j--)
                {
                    sum += (Convert.ToDouble(data.Rows[j]["HIGH"]) + Convert.ToDouble(data.Rows[j]["LOW"]) + Convert.ToDouble(data.Rows[j]["CLOSE"])) / 3;
                }

                double ma=sum/(i+1 - Math.Max(i - period + 1, start));
                averages.Insert(0, ma);
                // Capping at 20 keeps averages.Count equal to the number of rows just averaged, so
                // the deviation loop below walks exactly those rows.
                if (averages.Count > period)
                {
                    averages.RemoveAt(averages.Count - 1);
                }

                double ms = 0;

                for (int k = 0; k <= averages.Count - 1; k++)
                {
                    ms += Math.Abs(ma - (Convert.ToDouble(data.Rows[i - k]["HIGH"]) + Convert.ToDouble(data.Rows[i - k]["LOW"]) + Convert.ToDouble(data.Rows[i - k]["CLOSE"])) / 3);

                }
                double md = ms / averages.Count;

                double m = 0;

                // A flat window, such as the single first row, has zero deviation; CCI is then set
                // to 0 rather than dividing by it.
                if (md == 0)
                {
                    m = 0;
                }
                else
                {
                    m=(avgValue - ma) / md / 0.015;
                }
                cciValues.Add(m);
            }
            max = 240;
            min = -240;
            output.Clear();
            output.Add(new IndModel { type = "line", data = cciValues });
        }
        public override List<IndModel> getData()
        {
            return output;
        }
        public override string getLable(int index)
        {
            string str = "CCI";
            str += "(20):";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
            {
                str += output[0].data[index].ToString("f2");
            }
            return str;
        }
    }
}
