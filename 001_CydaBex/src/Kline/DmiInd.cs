/*
 * Computes the 14-bar Directional Movement Index (ADX, +DI and -DI) for rows i0..i1 from HIGH, LOW
 * and CLOSE columns. update warms up on as many as 149 earlier rows and appends one value per row
 * to each list. It stores the lists in output in the order ADX, +DI, -DI, and getLable reads them
 * by that index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace CydaBex.Kline
{
    public class DmiInd : Indicator
    {
        public DmiInd()
        {
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }
        public override void update(DataTable data, int i0, int i1)
        {
            if (data.Rows.Count == 0) return;
            p = new List<int>(new int[] { 14 });
            List<double> Plus_di = new List<double>();
            List<double> Minus_di = new List<double>();
            List<double> ADX = new List<double>();
            double Index = 0;
            double tr = 0;
            double TrSum = 0;
            double Plus_dm = 0;
            double Plus_dmSum = 0;
            double Minus_dm = 0;
            double Minus_dmSum = 0;
            double Adx = 0;
            double Plus_di1 = 0;
            double Minus_di1 = 0;
            double DX = 0;

            // Starting at these extremes lets the first visible value replace both; if no row in
            // i0..i1 is visited, min and max keep them.
            min = 100000; max = -100000;
            // The loop starts at row 1 at the earliest because each step reads the previous row;
            // e.g. i0 200 starts at row 51, which becomes output index 0.
            for (int i = Math.Max(1, i0 - 150 + 1); i <= Math.Min(data.Rows.Count - 1, i1); i++)
            {
                DataRow now = data.Rows[i];
                DataRow last = data.Rows[i - 1];
                tr = Math.Max(Convert.ToDouble(now["HIGH"]) - Convert.ToDouble(now["LOW"]), Math.Max(Math.Abs(Convert.ToDouble(now["HIGH"]) - Convert.ToDouble(last["CLOSE"])), Math.Abs(Convert.ToDouble(now["LOW"]) - Convert.ToDouble(last["CLOSE"]))));
                // A bar counts as +DM only when its high gain beats its low drop, and as -DM only
                // in the opposite case; equal moves give 0 to both.
                Plus_dm = Convert.ToDouble(now["HIGH"]) - Convert.ToDouble(last["HIGH"]) > Convert.ToDouble(last["LOW"]) - Convert.ToDouble(now["LOW"]) ? Math.Max(Convert.ToDouble(now["HIGH"]) - Convert.ToDouble(last["HIGH"]), 0) : 0;
                Minus_dm = Convert.ToDouble(last["LOW"]) - Convert.ToDouble(now["LOW"]) > Convert.ToDouble(now["HIGH"]) - Convert.ToDouble(last["HIGH"]) ? Math.Max(Convert.ToDouble(last["LOW"]) - Convert.ToDouble(now["LOW"]), 0) : 0;
                // The first 14 bars build plain sums of TR, +DM and -DM; after that, each step
                // drops a fourteenth of the sum and adds the new bar.
                if (Index < p[0])
                {
                    TrSum = TrSum + tr;
                    Plus_dmSum = Plus_dmSum + Plus_dm;
                    Minus_dmSum = Minus_dmSum + Minus_dm;
                }
                else
                {
                    TrSum = TrSum - TrSum / (float)p[0] + tr;
                    Plus_dmSum = Plus_dmSum - Plus_dmSum / (float)p[0] + Plus_dm;
                    Minus_dmSum = Minus_dmSum - Minus_dmSum / (float)p[0] + Minus_dm;
                }
                Plus_di1 = 100 * Plus_dmSum / TrSum;
                Minus_di1 = 100 * Minus_dmSum / TrSum;
                // The small addend keeps DX finite when both DI values are 0.
                DX = 100 * Math.Abs(Plus_di1 - Minus_di1) / (Plus_di1 + Minus_di1 + 0.000001);
                // ADX is 0 for the first 14 bars, then adds DX/14 over the next 14, and from the
                // 29th bar is smoothed as (ADX*13 + DX)/14; starting at row 51, the first nonzero
                // ADX is at row 65.
                if (Index < p[0])
                {
                    Adx = 0;
                }
                else if (Index < 2 * p[0])
                {
                    Adx = Adx + DX / (float)p[0];
                }
                else
                {
                    Adx = (Adx * (p[0] - 1) + DX) / (float)p[0];
                }
                Minus_di.Add(Minus_di1);
                Plus_di.Add(Plus_di1);
                ADX.Add(Adx);
                // The y range covers only the bars from i0 to i1.
                if (i >= i0 && i <= i1)
                {
                    if (Minus_di1 < min) min = Minus_di1;
                    if (Plus_di1 < min) min = Plus_di1;
                    if (Adx < min) min = Adx;

                    if (Minus_di1 > max) max = Minus_di1;
                    if (Plus_di1 > max) max = Plus_di1;
                    if (Adx > max) max = Adx;
                }
                Index++;
            }
            output.Clear();
            output.Add(new IndModel { type = "line", data = ADX });
            output.Add(new IndModel { type = "line", data = Plus_di });
            output.Add(new IndModel { type = "line", data = Minus_di });
        }
        public override List<IndModel> getData()
        {
            return output;
        }
        /// <summary>
        /// For an out-of-range index only the DMI(14) title is returned; otherwise ADX, +DI and -DI
        /// at that index follow, each with one decimal.
        /// </summary>
        public override string getLable(int index)
        {
            string str = "DMI";
            str += "(14)";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
            {
                str += ": ";
                str += output[0].data[index].ToString("f1") + ", ";
                str += "+DI:" + output[1].data[index].ToString("f1") + ", ";
                str += "-DI:" + output[2].data[index].ToString("f1");
            }
            return str;
        }
    }
}
