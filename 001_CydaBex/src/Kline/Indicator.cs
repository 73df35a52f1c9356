/*
 * Computes technical-analysis series (MACD, KDJ, Bollinger bands, VWAP, RSI and others) from
 * candle rows in a DataTable with CLOSE, OPEN, HIGH, LOW and VOL columns. Each Indicator subclass
 * hard-codes its parameters into p inside update, walks rows up to i1 (clamped to the table), and
 * rebuilds output as one or more IndModel series tagged "hist" or "line". Several loops start
 * before i0 to warm up their smoothing, so position 0 of a series is not always row i0. Some
 * subclasses also set min and max for vertical scaling. update must run before getData or getLable
 * return anything useful.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

namespace CydaBex.Kline
{
    /// <summary>
    /// Base type whose virtual members return empty results; subclasses override update, staticMap,
    /// getData and getLable and share the fields below.
    /// </summary>
    public class Indicator
    {
        /// <summary>
        /// Series produced by the last update; subclasses that build several series add them in a
        /// fixed order, which getLable relies on when reading output[0], output[1] and output[2].
        /// </summary>
        public List<IndModel> output = new List<IndModel>();
        /// <summary>
        /// Vertical range of the series. Only MACD, KDJ, MTM, OBV and EMV set these in update; the
        /// other subclasses leave them untouched.
        /// </summary>
        public double max;
        public double min;
        private int _panelID;
        public int PanelID
        {
            get { return _panelID; }
            set { _panelID = value; }
        }
        /// <summary>
        /// Divisor applied to volumes by VwapInd and ObvInd; the default of 1 leaves volumes
        /// unchanged.
        /// </summary>
        public float BTC_INT = 1;
        /// <summary>
        /// Parameter list; each subclass's update overwrites it with fixed values before computing.
        /// </summary>
        public List<int> p = new List<int>();
        /// <summary>
        /// Horizontal reference levels keyed "minor" and "major", filled by subclass constructors
        /// and handed out by staticMap.
        /// </summary>
        public Dictionary<string, int[]> map = new Dictionary<string, int[]>();

        /// <summary>
        /// Subclasses recompute output for rows i0..i1; the base version does nothing.
        /// </summary>
        public virtual void update(DataTable data, int i0, int i1) { }

        /// <summary>
        /// The base returns a new empty dictionary each call; subclasses return their map field
        /// itself, so a caller that edits the result edits the indicator's levels.
        /// </summary>
        public virtual Dictionary<string, int[]> staticMap()
        {
            return new Dictionary<string, int[]>();
        }

        public virtual List<IndModel> getData()
        {
            return new List<IndModel>();
        }

        /// <summary>
        /// Subclasses build a caption and append values at this series position; any index outside
        /// the first series yields just the caption.
        /// </summary>
        public virtual string getLable(int index)
        {
            return "";
        }

    }

    /// <summary>
    /// MACD with fixed 12/26/9 periods, producing a histogram plus the DEA and DIF lines.
    /// </summary>
    public class MacdInd:Indicator
    {

        public MacdInd()
        {
            // A single zero line for the oscillator.
            map.Add("minor", new int[] { 0 });
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            // Without this guard the seed lookup below would index an empty row collection.
            if (data.Rows.Count == 0) return;

            p = new List<int>(new int[] { 12, 26, 9 });

            double ema12 = 0;
            double ema26 = 0;
            double dea = 0;

            // Smoothing factors 2/(n+1): 12 gives about 0.1538, 26 gives about 0.0741, 9 gives
            // 0.2.
            double a = 2D / (1 + p[0]);
            double b = 2D / (1 + p[1]);
            double c = 2D / (1 + p[2]);

            // Number of warm-up rows after which the seed's weight (1-b)^N drops below 1%, using
            // the slower factor. For b = 2/27: ln 0.01 / ln(25/27) is about 59.84, so N = 60.
            double N = Math.Ceiling(Math.Log(0.01) / Math.Log(1 - Math.Min(a, b)));
            // Both EMAs are seeded with the close one row before the warm-up start, clamped to row
            // 0, so the first iteration already blends a real price.
            double close1 = Convert.ToDouble(data.Rows[(int)Math.Max(0, i0 - N - 1)]["CLOSE"]);
            ema12 = close1;
            ema26 = close1;
            dea = 0;

            // Starting from 0 keeps zero inside the plotted range whatever the signs of the
            // values.
            this.min = 0;
            this.max = 0;

            List<double> hist = new List<double>();
            List<double> lineDEA = new List<double>();
            List<double> lineDIF = new List<double>();
            // Series position 0 corresponds to row max(0, i0 - N), so with i0 = 100 it is row 40;
            // all three lists grow together and share that offset.
            for (int i = (int)Math.Max(0, i0 - N); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                double close = Convert.ToDouble(data.Rows[i]["CLOSE"].ToString());
                ema12 = a * close + (1 - a) * ema12;
                ema26 = b * close + (1 - b) * ema26;
                double diff = ema12 - ema26;
                dea = c * diff + (1 - c) * dea;
                // Histogram is DIF minus its 9-period EMA (DEA); DEA starts from 0 rather than
                // from a seed.
                double h = diff - dea;

                hist.Add(h);
                lineDEA.Add(dea);
                lineDIF.Add(diff);

                if (diff > max) max = diff;
                if (diff < min) min = diff;
                if (h > max) max = h;
                if (h < min) min = h;
            }
            // Pads only the top by 5% of the span: a range of -2..8 becomes -2..8.5.
            max = max + (max - min) * 0.05;
            // A flat zero result (no rows in range, or all differences zero) would give an empty
            // range, so a fixed ±10 is used instead.
            if (0 == max && 0 == min)
            {
                max = 10;
                min = -10;
            }

            // Order matters: getLable prints output[0], [1] and [2] as histogram, DEA and DIF.
            this.output.Clear();
            this.output.Add(new IndModel() { type = "hist", data = hist });
            this.output.Add(new IndModel() { type = "line", data = lineDEA });
            this.output.Add(new IndModel() { type = "line", data = lineDIF });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "MACD";
            str += "(12, 26, 9)";
            // Checking only output[0] is enough because all three series are filled in the same
            // loop and have equal length.
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
            {
                str += ": ";
                str += output[0].data[index].ToString("f2") + ", ";
                str += output[1].data[index].ToString("f2") + ", ";
                str += output[2].data[index].ToString("f2");
            }
            return str;
        }

    }

    /// <summary>
    /// KDJ stochastic built from closes only (not HIGH/LOW), with fixed 9/3/3 parameters; its
    /// reference levels are 50 and the 0–100 band.
    /// </summary>
    public class KdjInd : Indicator
    {

        public KdjInd()
        {
            this.map.Add("minor", new int[] { 50 });
            this.map.Add("major", new int[] { 0, 100 });
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return this.map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            // 9 is the look-back window; the two 3s set the 1/3 smoothing factors for K and D.
            this.p = new List<int>(new int[] { 9, 3, 3 });

            // Sentinels so that the first close becomes both the lowest and the highest value.
            double llv = 1.0e15;
            double hhv = -1.0e15;
            double close;
            double RSV = 0;
            double lineK = 0;
            double lineD = 0;
            double lineJ = 0;

            // 1f / 3.0 is about 0.3333, so K = RSV/3 + 2K/3 and D = K/3 + 2D/3.
            double SMOOTH1 = 1f / (double)p[1];
            double SMOOTH2 = 1f / (double)p[2];

            List<double> K = new List<double>();
            List<double> D = new List<double>();
            List<double> J = new List<double>();

            List<double> closes = new List<double>();

            this.output.Clear();

            // Warm-up starts 9 rows before i0; an empty table makes the end bound -1, so the loop
            // is skipped and three empty series are produced.
            for (int i = Math.Max(0, i0 - p[0]); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                close = Convert.ToDouble(data.Rows[i]["CLOSE"]);
                // The newest close goes to the front, so the list's last element is always the
                // oldest in the window.
                closes.Insert(0, close);

                if (close > hhv) hhv = close;
                if (close < llv) llv = close;

                // Once the window exceeds 9 values, the oldest is dropped. The extremes were
                // already updated with the new close, so they only need rebuilding when the
                // dropped value was one of them.
                if (closes.Count > p[0])
                {
                    double close1 = closes[closes.Count - 1];
                    closes.RemoveAt(closes.Count - 1);

                    // Rescanning only when the removed close matched or exceeded an extreme keeps
                    // hhv and llv equal to the true window high and low without scanning on every
                    // row.
                    if (close1 >= hhv || close1 <= llv)
                    {
                        llv = 1.0e15;
                        hhv = -1.0e15;
                        for (int j = 0; j < closes.Count; ++j)
                        {
                            if (closes[j] > hhv) hhv = closes[j];
                            if (closes[j] < llv) llv = closes[j];
                        }
                    }
                }
                // A flat window would divide by zero, so RSV is pinned to 100. Otherwise, with low
                // 10, high 20 and close 15, RSV = 50, and the first K from 0 is about 16.67.
                if (hhv == llv) RSV = 100.0;
                else RSV = 100 * (close - llv) / (hhv - llv);

                lineK = SMOOTH1 * RSV + (1 - SMOOTH1) * lineK;
                lineD = SMOOTH2 * lineK + (1 - SMOOTH2) * lineD;
                // J = 3K - 2D can leave the 0–100 band, which is why the fixed range below reaches
                // from -50 to 150.
                lineJ = 3 * lineK - 2 * lineD;

                K.Add(lineK);
                D.Add(lineD);
                J.Add(lineJ);
            }

            // Fixed range rather than one derived from the data.
            max = 150;
            min = -50;

            output.Clear();
            output.Add(new IndModel() { type = "line", data = K });
            output.Add(new IndModel() { type = "line", data = D });
            output.Add(new IndModel() { type = "line", data = J });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string lb = "KDJ";
            lb += "(9, 3, 3)";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
            {
                lb += "K:" + output[0].data[index].ToString("f2") + ", ";
                lb += "D:" + output[1].data[index].ToString("f2") + ", ";
                lb += "J:" + output[2].data[index].ToString("f2");
            }
            return lb;
        }

    }

    /// <summary>
    /// Bollinger bands over 21 closes with a 2-deviation width; it sets no reference levels and
    /// does not touch min or max.
    /// </summary>
    public class BollInd:Indicator
    {
        public BollInd() { }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            this.p = new List<int>(new int[] { 21, 2 });

            double N = p[0];
            double K = p[1];


            double MID = 0, SUMMID = 0, SUMDIFF = 0, STD = 0.05;
            double count = 0;
            double temp = 0;

            List<double> closes = new List<double>();
            List<double> squares = new List<double>();

            List<double> lineMB = new List<double>();
            List<double> lineUP = new List<double>();
            List<double> lineDN = new List<double>();

            // Warm-up begins 21 rows before i0, clamped to row 0.
            for (int i = (int)Math.Max(0, i0 - N); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                temp = Convert.ToDouble(data.Rows[i]["CLOSE"]);

                // Closes and their squares are kept newest-first in parallel, so the oldest of
                // each sits at the end and both lists drop it together.
                closes.Insert(0, temp);
                squares.Insert(0, temp * temp);

                SUMMID = SUMMID + temp;
                SUMDIFF = SUMDIFF + squares[0];

                // Running sums add the new value and subtract the value leaving the window, so
                // each row costs constant time instead of a re-sum.
                if (closes.Count > N)
                {
                    SUMMID = SUMMID - closes[closes.Count - 1];
                    closes.RemoveAt(closes.Count - 1);

                    SUMDIFF = SUMDIFF - squares[squares.Count - 1];
                    squares.RemoveAt(squares.Count - 1);
                }

                // Before the window fills, the mean is over fewer than 21 values; the list always
                // holds at least one entry here.
                MID = SUMMID / closes.Count;
                if (closes.Count > 1)
                {
                    count = closes.Count;
                    // Sample standard deviation from running sums: sqrt((nΣx² - (Σx)²) /
                    // (n(n-1))). For closes 1, 2, 3: (3·14 - 36)/(3·2) = 1, so MID = 2, UP = 4, DN
                    // = 0.
                    STD = Math.Sqrt((count * SUMDIFF - SUMMID * SUMMID) / (count * (count - 1)));
                }
                else STD = 0;

                lineMB.Add(MID);
                lineUP.Add(MID + K * STD);
                lineDN.Add(MID - K * STD);

            }

            output.Clear();
            output.Add(new IndModel() { type = "line", data = lineMB });
            output.Add(new IndModel() { type = "line", data = lineUP });
            output.Add(new IndModel() { type = "line", data = lineDN });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "Bands";
            str += "(21, 2.0)";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
            {
                // Values are printed lower, middle, upper, which is output[2], [0], [1].
                str += output[2].data[index].ToString("f2") + ", ";
                str += output[0].data[index].ToString("f2") + ", ";
                str += output[1].data[index].ToString("f2");
            }
            return str;
        }

    }

    /// <summary>
    /// Cumulative volume-weighted average of the candle's mean price, starting exactly at i0 with
    /// no warm-up and no look-back window.
    /// </summary>
    public class AvlInd:Indicator
    {

        public AvlInd()
        {
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            double MONEY = 0, VOLUME = 0;
            List<double> vwap = new List<double>();

            // Sums restart at i0 on every update, so values depend on where the visible range
            // begins.
            for (int i = Math.Max(0, i0); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                DataRow dr = data.Rows[i];

                MONEY = MONEY + avg(dr) * Convert.ToDouble(dr["VOL"]);
                VOLUME = VOLUME + Convert.ToDouble(dr["VOL"]);

                // While cumulative volume is still zero, the row's own average price stands in for
                // the ratio. Example: avg 10 with volume 2, then avg 13 with volume 1, gives 20/2
                // = 10, then 33/3 = 11.
                if (VOLUME == 0)
                {
                    vwap.Add(avg(dr));
                }
                else
                {
                    vwap.Add(MONEY / (VOLUME != 0 ? VOLUME : 1));
                }
            }

            output.Clear();
            output.Add(new IndModel() { type = "line", data = vwap });
        }

        /// <summary>
        /// Mean of open, high, low and close for one row.
        /// </summary>
        private double avg(DataRow data)
        {
            return (Convert.ToDouble(data["OPEN"])
                    + Convert.ToDouble(data["HIGH"])
                    + Convert.ToDouble(data["LOW"])
                    + Convert.ToDouble(data["CLOSE"])) / 4;
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "AVL";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
                str += output[0].data[index].ToString("f2");
            return str;
        }

    }

    /// <summary>
    /// TRIX over 9 periods: percentage change of a triple-smoothed EMA of closes.
    /// </summary>
    public class TrixInd:Indicator
    {
        public TrixInd()
        {
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            if (data.Rows.Count == 0) return;

            this.p = new List<int>(new int[] { 9 });

            List<double> trix = new List<double>();

            double close;

            double N = p[0];

            // 2f / 10.0 evaluates in double as 0.2.
            double a = 2f / (N + 1);

            // Warm-up length so the seed's weight falls below 1%: ln 0.01 / ln 0.8 is about 20.64,
            // so 21 rows.
            double count = Math.Ceiling(Math.Log(0.01) / Math.Log(1 - a));

            // All three EMA stages are seeded with the close one row before warm-up, clamped to
            // row 0.
            close = Convert.ToDouble(data.Rows[Math.Max(0, i0 - (int)count - 1)]["CLOSE"]);

            double ema1 = close;
            double ema2 = ema1;
            double ema3 = ema2;

            for (int i = Math.Max(0, i0 - (int)count); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                // The previous third-stage value is captured before the update so the change is
                // measured step to step.
                double prev = ema3;
                ema1 = a * Convert.ToDouble(data.Rows[i]["CLOSE"]) + (1 - a) * ema1;
                ema2 = a * ema1 + (1 - a) * ema2;
                ema3 = a * ema2 + (1 - a) * ema3;
                // Percentage change of the third stage: from 100 to 100.5 gives 0.5. The first
                // step compares against the seed close.
                trix.Add((ema3 - prev) / prev * 100);
            }

            output.Clear();
            output.Add(new IndModel() { type = "line", data = trix });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "TRIX";
            str += "(9)";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
                str += output[0].data[index].ToString("f2");
            return str;
        }

    }

    /// <summary>
    /// Five-period exponential moving average of closes.
    /// </summary>
    public class EmaInd : Indicator
    {
        public EmaInd()
        {
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            if (data.Rows.Count == 0) return;

            p = new List<int>(new int[] { 5 });

            List<double> ema = new List<double>();
            double val = 0;

            double N = p[0];
            double a = 2D / (N + 1);
            // a = 1/3; ln 0.01 / ln(2/3) is about 11.36, so there are 12 warm-up rows.
            double count = Math.Ceiling(Math.Log(0.01) / Math.Log(1 - a));

            // The seed close is stored as the list's first element, so the series has one more
            // entry than loop iterations, and position 0 is the seed row.
            ema.Add(Convert.ToDouble(data.Rows[Math.Max(0, i0 - (int)count - 1)]["CLOSE"]));

            for (int i = Math.Max(0, i0 - (int)count); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                // Each value blends the current close with the last stored value, which is the
                // seed on the first pass.
                val = a * Convert.ToDouble(data.Rows[i]["CLOSE"]) + (1 - a) * ema[ema.Count - 1];
                ema.Add(val);
            }

            output.Clear();
            output.Add(new IndModel() { type = "line", data = ema });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "EMA(5)";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
                str += output[0].data[index].ToString("f2");
            return str;
        }

    }

    /// <summary>
    /// Rolling volume-weighted average close over the last 14 rows starting at i0; volumes are
    /// divided by BTC_INT, which cancels in the ratio.
    /// </summary>
    public class VwapInd : Indicator
    {
        public VwapInd()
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

            List<double> vwap = new List<double>();

            double MONEY = 0, VOLUME = 0;

            double count = 0;

            for (int i = Math.Max(0, i0); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                DataRow d0 = data.Rows[i];

                // Adds the current row's price×volume and volume to the running totals.
                MONEY = MONEY + Convert.ToDouble(d0["CLOSE"]) * (Convert.ToDouble(d0["VOL"]) / BTC_INT);
                VOLUME = VOLUME + Convert.ToDouble(d0["VOL"]) / BTC_INT;

                // count is the number of rows already added; once it reaches 14, the row 14 back
                // leaves the window, so the window holds exactly 14 rows.
                if (count >= p[0])
                {
                    // Because count ≥ 14 only after 14 rows from the loop start, i - 14 is never
                    // below that start and never negative.
                    DataRow dn = data.Rows[i - p[0]];

                    MONEY = MONEY - Convert.ToDouble(dn["CLOSE"]) * (Convert.ToDouble(dn["VOL"]) / BTC_INT);
                    VOLUME = VOLUME - Convert.ToDouble(dn["VOL"]) / BTC_INT;
                }

                // Double division: a window with zero total volume yields NaN or infinity rather
                // than throwing.
                vwap.Add(MONEY / VOLUME);

                count = count + 1;
            }

            output.Clear();
            output.Add(new IndModel() { type = "line", data = vwap });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "VWAP(14)";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
                str += output[0].data[index].ToString("f2");
            return str;
        }

    }

    /// <summary>
    /// Position of the close within the 14-row high/low range of closes, scaled 0–100, with
    /// reference levels 20/80 and a 50 midline.
    /// </summary>
    public class WrInd : Indicator
    {
        public WrInd()
        {
            map.Add("minor", new int[] { 50 });
            map.Add("major", new int[] { 20, 80 });
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            if (data.Rows.Count == 0) return;

            p = new List<int>(new int[] { 14 });

            List<double> lineWR = new List<double>();
            List<double> prices = new List<double>();

            double llv = 1.0e15, hhv = -1.0e15, close, close1;
            double wr = 0;

            // No warm-up: the window starts filling at i0, so the first 13 values use shorter
            // windows.
            for (int i = Math.Max(0, i0); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                close = Convert.ToDouble(data.Rows[i]["CLOSE"]);
                prices.Insert(0, close);
                if (close > hhv) hhv = close;
                if (close < llv) llv = close;

                if (prices.Count > p[0])
                {
                    close1 = prices[prices.Count - 1];
                    prices.RemoveAt(prices.Count - 1);
                    // Same incremental extreme tracking as KdjInd: rebuild the high and low only
                    // when the value leaving the window was an extreme.
                    if (close1 >= hhv || close1 <= llv)
                    {
                        llv = 1.0e15;
                        hhv = -1.0e15;
                        for (int j = 0; j < prices.Count; ++j)
                        {
                            if (prices[j] > hhv) hhv = prices[j];
                            if (prices[j] < llv) llv = prices[j];
                        }
                    }
                }
                // A flat window gives 100 to avoid dividing by zero. With low 10, high 20 and
                // close 18, the value is 80.
                if (hhv == llv) wr = 100.0;
                else wr = 100 * (close - llv) / (hhv - llv);

                lineWR.Add(wr);
            }

            output.Clear();
            output.Add(new IndModel() { type = "line", data = lineWR });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "WM %R(14)";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
                str += output[0].data[index].ToString("f2");
            return str;
        }

    }

    /// <summary>
    /// Momentum: each close minus the close 14 rows earlier, with a zero line and ±5 guides.
    /// </summary>
    public class MtmInd : Indicator
    {

        public MtmInd()
        {
            map.Add("minor", new int[] { 0 });
            map.Add("major", new int[] { -5, 5 });
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            if (data.Rows.Count == 0) return;

            p = new List<int>(new int[] { 14 });

            List<double> lineMTM = new List<double>();

            // Extremes start at the opposite ends of the double range so the first value sets
            // both.
            min = Double.MaxValue;
            max = Double.MinValue;

            // Starting at row 14 or later ensures i - 14 always indexes a real row; position 0 is
            // row max(14, i0).
            for (int i = Math.Max(p[0], i0); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                double val = Convert.ToDouble(data.Rows[i]["CLOSE"]) - Convert.ToDouble(data.Rows[i - p[0]]["CLOSE"]);

                if (val > max) max = val;
                if (val < min) min = val;
                lineMTM.Add(val);
            }
            // Top padded by 5% of the span: values -3..7 give max 7.5.
            max = max + (max - min) * 0.05;

            output.Clear();
            output.Add(new IndModel() { type = "line", data = lineMTM });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "MTM(14):";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
                str += output[0].data[index].ToString("f2");
            return str;
        }

    }

    /// <summary>
    /// On-balance volume: a running total that adds or subtracts each row's volume by the close's
    /// direction.
    /// </summary>
    public class ObvInd : Indicator
    {
        public ObvInd()
        {
            map.Add("minor", new int[] { 0 });
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            // At least two rows are needed because each step compares a close with the previous
            // one.
            if (data.Rows.Count <= 1) return;

            p = new List<int>(new int[] { 14 });

            List<double> lineOBV = new List<double>();

            // The total starts from the raw volume of the row before i0 (or row 0), and that seed
            // is counted in min and max.
            lineOBV.Add(Convert.ToDouble(data.Rows[Math.Max(0, i0 - 1)]["VOL"]) / BTC_INT);

            min = lineOBV[0];
            max = min;

            // Starting at row 1 or later keeps i - 1 valid.
            for (int i = Math.Max(1, i0); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                // Close up: add volume. Close down: subtract. Unchanged: carry the total forward.
                bool up = Convert.ToDouble(data.Rows[i]["CLOSE"]) > Convert.ToDouble(data.Rows[i - 1]["CLOSE"]);
                if (up)
                    lineOBV.Add(lineOBV[lineOBV.Count - 1] + Convert.ToDouble(data.Rows[i]["VOL"]) / BTC_INT);
                else if (Convert.ToDouble(data.Rows[i]["CLOSE"]) < Convert.ToDouble(data.Rows[i - 1]["CLOSE"]))
                    lineOBV.Add(lineOBV[lineOBV.Count - 1] - Convert.ToDouble(data.Rows[i]["VOL"]) / BTC_INT);
                else
                    lineOBV.Add(lineOBV[lineOBV.Count - 1]);

                // Tracks the range over the whole series for the padding below.
                if (lineOBV[lineOBV.Count - 1] < min) min = lineOBV[lineOBV.Count - 1];
                if (lineOBV[lineOBV.Count - 1] > max) max = lineOBV[lineOBV.Count - 1];
            }

            max = max + (max - min) * 0.05;

            output.Clear();
            output.Add(new IndModel() { type = "line", data = lineOBV });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "On Balance Volume:";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
                str += output[0].data[index].ToString("f2");
            return str;
        }

    }

    /// <summary>
    /// 14-period RSI with Wilder-style smoothing, reference levels 70/30 and a 50 midline.
    /// </summary>
    public class RsiInd : Indicator
    {

        public RsiInd() {
            map.Add("minor", new int[] { 50 });
            map.Add("major", new int[] { 70, 30 });
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            if (data.Rows.Count <= 1) return;

            p = new List<int>(new int[] { 14 });

            List<double> lineRSI = new List<double>();
            List<double> ups = new List<double>();
            List<double> downs = new List<double>();

            int c = 0;
            double up = 0, down = 0, rs = 0, diff = 0;
            bool df;

            // A leading 50 is added before the loop, so the series has one more entry than loop
            // iterations.
            lineRSI.Add(50);

            // Uses up to 250 rows before i0 as warm-up so the smoothed averages settle; starting
            // at 1 keeps i - 1 valid.
            for (int i = Math.Max(1, i0 - 250); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                df = Convert.ToDouble(data.Rows[i]["CLOSE"]) > Convert.ToDouble(data.Rows[i - 1]["CLOSE"]);
                diff = Convert.ToDouble(data.Rows[i]["CLOSE"]) - Convert.ToDouble(data.Rows[i - 1]["CLOSE"]);
                // A rise is stored as a gain; anything else, including no change, is stored as a
                // loss of -diff, which is 0 for a flat close.
                if (df) ups.Add(diff);
                else downs.Add(-diff);

                // The first 14 iterations have too little history and emit a neutral 50.
                if (c < p[0]) lineRSI.Add(50);
                else
                {
                    // On the 15th iteration, the averages are seeded by summing every gain and
                    // loss recorded so far and dividing by 14.
                    if (c == p[0])
                    {
                        for (int j = 0; j < ups.Count; ++j)
                        {
                            up += ups[j];
                        }
                        if (ups.Count == 0) up = 0;
                        else up /= p[0];
                        for (int j = 0; j < downs.Count; ++j)
                        {
                            down += downs[j];
                        }
                        if (downs.Count == 0) down = 0;
                        else down /= p[0];
                        rs = up / (down + 0.00000001);
                        lineRSI.Add(100 - 100 / (1 + rs));
                    }
                    else
                    {
                        // After seeding, each average keeps 13/14 of its old value and adds 1/14
                        // of the current gain or loss.
                        up = (up * (p[0] - 1) + (df ? diff : 0)) / p[0];
                        down = (down * (p[0] - 1) + (df ? 0 : -diff)) / p[0];
                        // The tiny constant keeps the division defined when there were no losses,
                        // which pushes RSI towards 100; with no gains, RSI is 0.
                        rs = up / (down + 0.00000001);
                        lineRSI.Add(100 - 100 / (1 + rs));
                    }
                }
                ++c;
            }

            output.Clear();
            output.Add(new IndModel() { type = "line", data = lineRSI });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "RIS(14):";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
                str += output[0].data[index].ToString("f2");
            return str;
        }


    }

    /// <summary>
    /// Stochastic RSI: computes the same 14-period RSI as RsiInd per row, then applies a 9-value
    /// high/low stochastic to it, smoothed into K and D lines.
    /// </summary>
    public class StochRsiInd : Indicator
    {

        public StochRsiInd()
        {
            map.Add("minor", new int[] { 50 });
            map.Add("major", new int[] { 20, 80 });
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            if (data.Rows.Count <= 1) return;

            p = new List<int>(new int[] { 14, 9, 3, 3 });

            List<double> lineK = new List<double>();
            List<double> lineD = new List<double>();
            List<double> ups = new List<double>();
            List<double> downs = new List<double>();
            List<double> rsis = new List<double>();

            double llv = 1.0e15, hhv = -1.0e15, close, rsi, K = 0, D = 0;
            double RSV = 0;
            // 2f / 4 gives 0.5 for both K and D, so each is the average of the new input and its
            // previous value; both start at 0.
            double SMOOTH1 = 2f / (p[2] + 1);
            double SMOOTH2 = 2f / (p[3] + 1);

            int c = 0;
            double up = 0, down = 0, rs = 0, diff = 0;
            bool df;

            for (int i = Math.Max(1, i0 - 250); i <= Math.Min(data.Rows.Count - 1, i1); ++i)
            {
                df = Convert.ToDouble(data.Rows[i]["CLOSE"]) > Convert.ToDouble(data.Rows[i - 1]["CLOSE"]);
                diff = Convert.ToDouble(data.Rows[i]["CLOSE"]) - Convert.ToDouble(data.Rows[i - 1]["CLOSE"]);
                if (df) ups.Add(diff);
                else downs.Add(-diff);

                // Neutral 50 during RSI warm-up, but unlike RsiInd, no extra leading value is
                // added, so the lists match the iteration count.
                if (c < p[0]) rsi = 50;
                else
                {
                    if (c == p[0])
                    {
                        for (int j = 0; j < ups.Count; ++j)
                        {
                            up += ups[j];
                        }
                        if (ups.Count == 0) up = 0;
                        else up /= p[0];
                        for (int j = 0; j < downs.Count; ++j)
                        {
                            down += downs[j];
                        }
                        if (downs.Count == 0) down = 0;
                        else down /= p[0];
                        rs = up / (down + 0.00000001);
                        rsi = 100 - 100 / (1 + rs);
                    }
                    else
                    {
                        up = (up * (p[0] - 1) + (df ? diff : 0)) / p[0];
                        down = (down * (p[0] - 1) + (df ? 0 : -diff)) / p[0];
                        rs = up / (down + 0.00000001);
                        rsi = 100 - 100 / (1 + rs);
                    }
                }
                ++c;


                // RSI values enter a newest-first window of 9; its high and low are maintained the
                // same way as the close windows in KdjInd.
                rsis.Insert(0, rsi);
                if (rsi > hhv) hhv = rsi;
                if (rsi < llv) llv = rsi;

                if (rsis.Count > p[1])
                {
                    close = rsis[rsis.Count - 1];
                    rsis.RemoveAt(rsis.Count - 1);
                    if (close >= hhv || close <= llv)
                    {
                        llv = 1.0e15;
                        hhv = -1.0e15;
                        for (int j = 0; j < rsis.Count; ++j)
                        {
                            if (rsis[j] > hhv) hhv = rsis[j];
                            if (rsis[j] < llv) llv = rsis[j];
                        }
                    }
                }
                // A flat RSI window, such as the warm-up run of 50s, gives 100.
                if (hhv == llv) RSV = 100.0;
                else RSV = 100 * (rsi - llv) / (hhv - llv);


                // With K = 0 and RSV = 80: K becomes 40 and D becomes 20.
                K = SMOOTH1 * RSV + (1 - SMOOTH1) * K;
                D = SMOOTH2 * K + (1 - SMOOTH2) * D;

                lineK.Add(K);
                lineD.Add(D);


            }

            output.Clear();
            output.Add(new IndModel() { type = "line", data = lineK });
            output.Add(new IndModel() { type = "line", data = lineD });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "STORSI(14,9,3,3)";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
            {
                str += "K:" + output[0].data[index].ToString("f2");
                str += "D:" + output[1].data[index].ToString("f2");
            }
            return str;
        }
    }

    /// <summary>
    /// Ease of movement, scaled by 10000 and smoothed by a 14-period EMA, with a zero line.
    /// </summary>
    public class EmvInd : Indicator
    {

        public EmvInd()
        {
            map.Add("minor", new int[] { 0 });
        }

        public override Dictionary<string, int[]> staticMap()
        {
            return map;
        }

        public override void update(DataTable data, int i0, int i1)
        {
            if (data.Rows.Count <= 1) return;

            // 10000 is the scale factor in the raw formula; 14 sets the EMA period.
            p = new List<int>(new int[] { 10000, 14 });

            List<double> lineEMV = new List<double>();

            double emv, pre_emv = 0;

            double N = p[1];
            double a = 2D / (N + 1);
            // a = 2/15; ln 0.01 / ln(13/15) is about 32.18, so there are 33 warm-up rows.
            double count = Math.Ceiling(Math.Log(0.01) / Math.Log(1 - a));

            // Extremes start at ±1,000,000 and are updated only from the smoothed values, not from
            // the first raw value.
            min = 1000000;
            max = -1000000;

            // Starts one row before the warm-up window; it is advanced below so a previous row
            // always exists.
            int index = Math.Max(0, i0 - (int)count - 1);

            // After the increment, index is at least 1, so index - 1 is valid; if that row lies
            // beyond i1 or the table, the method returns with output unchanged.
            if ((index += 1) > Math.Min(data.Rows.Count - 1, i1)) return;

            DataRow cur = data.Rows[index];
            DataRow prev = data.Rows[index - 1];

            // Raw value = 10000 × (high - low) / volume × half the change in high+low from the
            // previous row; zero volume gives 0 and avoids the division.
            if (Convert.ToDouble(data.Rows[index]["VOL"]) == 0) emv = 0;
            else emv = (float)(p[0]) *
                    (Convert.ToDouble(cur["HIGH"]) - Convert.ToDouble(cur["LOW"])) / Convert.ToDouble(cur["VOL"]) *
                    (Convert.ToDouble(cur["HIGH"]) + Convert.ToDouble(cur["LOW"]) - Convert.ToDouble(prev["HIGH"]) - Convert.ToDouble(prev["LOW"])) * 0.5;
            // The first raw value is stored unsmoothed and becomes the EMA seed.
            pre_emv = emv;
            lineEMV.Add(pre_emv);

            for (index += 1; index <= Math.Min(data.Rows.Count - 1, i1); ++index)
            {
                cur = data.Rows[index];
                prev = data.Rows[index - 1];

                if (Convert.ToDouble(data.Rows[index]["VOL"]) == 0) emv = 0;
                else emv = (float)(p[0]) *
                        (Convert.ToDouble(cur["HIGH"]) - Convert.ToDouble(cur["LOW"])) / Convert.ToDouble(cur["VOL"]) *
                        (Convert.ToDouble(cur["HIGH"]) + Convert.ToDouble(cur["LOW"]) - Convert.ToDouble(prev["HIGH"]) - Convert.ToDouble(prev["LOW"])) * 0.5;

                // Standard EMA step with a = 2/15 applied to each later raw value.
                pre_emv = a * emv + (1 - a) * pre_emv;
                if (pre_emv > max) max = pre_emv;
                if (pre_emv < min) min = pre_emv;
                lineEMV.Add(pre_emv);
            }

            // Pads only the top by 5% of the span, as in the other oscillators.
            max = max + (max - min) * 0.05;

            output.Clear();
            output.Add(new IndModel() { type = "line", data = lineEMV });
        }

        public override List<IndModel> getData()
        {
            return output;
        }

        public override string getLable(int index)
        {
            string str = "EMV(,10000,14):";
            if (index >= 0 && output.Count > 0 && index < output[0].data.Count)
                str += output[0].data[index].ToString("f2");
            return str;
        }
    }

}
