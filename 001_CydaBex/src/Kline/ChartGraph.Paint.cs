/*
 * Paints the whole chart on each OnPaint under refresh_lock. The steps run in a fixed order: lay
 * out panels, fix the visible bar range and the value ranges, fit indicator ranges, then draw
 * backgrounds and scales. After that it draws either the order-book depth or the candles,
 * indicators and open orders, and finally the titles and the crosshair on top. Panel ranges
 * (MinValue/MaxValue) are shared state: they are adjusted before any drawing, and every pixel
 * mapping in the later steps reads them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using CydaBex.Entity;

namespace CydaBex.Kline
{
    /// <summary>
    /// Painting: background, panels, grid, scales, then DrawSeries, the indicators, the depth,
    /// open orders, titles and the crosshair.
    /// </summary>
    public partial class ChartGraph
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Holding refresh_lock keeps painting from overlapping with any other code that takes
            // the same lock.
            lock (refresh_lock)
            {
                try
                {
                    Graphics g = e.Graphics;
                    g.Clear(BackColor);
                    LayoutPanels();
                    // The visible range and the crosshair index must be settled before the
                    // extremes are computed, because later steps read firstVisibleRecord and
                    // lastVisibleRecord.
                    FixVisibleRange();
                    if (showCrossHair) crossOverIndex = IndexAt(crossPoint.X);
                    setVisibleExtremeValue();
                    bool depth = IsKlineOrDepth == "depth";
                    if (depth)
                    {
                        // Depth charts plot cumulative volume, so each panel's axis is anchored at
                        // zero.
                        foreach (ChartPanel p in dicChartPanel.Values) p.MinValue = 0;
                    }
                    // Indicators must widen or replace panel ranges before DrawPanel, or the grid
                    // and scale labels would use the old ranges.
                    PrepareIndicators();
                    foreach (ChartPanel p in dicChartPanel.Values) DrawPanel(g, p);
                    if (depth)
                    {
                        DrawDepth(g);
                    }
                    else
                    {
                        DrawSeries(g);
                        DrawIndicators(g);
                        DrawOpenOrders(g);
                    }
                    foreach (ChartPanel p in dicChartPanel.Values) DrawTitle(g, p);
                    DrawCrossHair(g);
                }
                catch (Exception ex)
                {
                    // Any exception is logged and swallowed, so a bad frame leaves a partly drawn
                    // chart instead of failing the paint call.
                    log.Error("ChartGraph paint: " + ex.Message, ex);
                }
            }
        }

        private void DrawPanel(Graphics g, ChartPanel p)
        {
            g.FillRectangle(p.BgBrush, p.RectPanel);
            int top = PlotTop(p), bottom = PlotBottom(p), right = Width - rightPixSpace;
            if (bottom <= top) return;
            g.DrawRectangle(p.PanelBorder_Pen, leftPixSpace, top, right - leftPixSpace, bottom - top);
            // Tick is the number of interior grid lines. With Tick = 3, steps = 4, so labels go at
            // 0%, 25%, 50%, 75% and 100% of the range, and grid lines only at the three inner
            // positions.
            int steps = p.Tick + 1;
            for (int k = 0; k <= steps; k++)
            {
                double v = p.MinValue + (p.MaxValue - p.MinValue) * k / steps;
                float y = GetValueYPixel(p, v);
                if (k > 0 && k < steps && p.ShowGrid)
                {
                    g.DrawLine(p.Grid_Pen, leftPixSpace, y, right, y);
                }
                string text = v.ToString("F" + p.Digit);
                SizeF size = g.MeasureString(text, p.LeftYFont);
                // Label y is centred on its value but clamped inside the plot, so the top and
                // bottom labels don't spill past the border.
                float ty = Math.Max(top, Math.Min(bottom - size.Height, y - size.Height / 2));
                if (ShowLeftScale) g.DrawString(text, p.LeftYFont, p.LeftYFont_Brush, leftPixSpace - size.Width - 2, ty);
                if (ShowRightScale) g.DrawString(text, p.RightYFont, p.RightYFont_Brush, right + 2, ty);
            }
            if (ShowLeftScale) g.DrawLine(p.LeftScalePen, leftPixSpace, top, leftPixSpace, bottom);
            if (ShowRightScale) g.DrawLine(p.RightScalePen, right, top, right, bottom);
            if (p.ScaleX_Height > 0) g.DrawLine(p.XScalePen, 0, bottom, Width, bottom);
            // For line charts, a dashed reference line marks the previous close on the line panel
            // when preClose is positive.
            if (chartType == "line" && p.PanelID == LinePanelID && preClose > 0 && !IsDepth)
            {
                using (Pen pen = new Pen(Color.FromArgb(150, 150, 150)) { DashStyle = DashStyle.Dash })
                {
                    float y = GetValueYPixel(p, preClose);
                    g.DrawLine(pen, leftPixSpace, y, right, y);
                }
            }
        }

        private bool IsDepth { get { return IsKlineOrDepth == "depth"; } }

        private void DrawTitle(Graphics g, ChartPanel p)
        {
            // Titles run left to right; each DrawText call returns the x where the next piece
            // starts.
            float x = 4, y = p.RectPanel.Y + 3;
            x = DrawText(g, p.Title, p.TitleFont, p.TitleFont_Brush, x, y);
            int row = TitleRow();
            // Row values are shown only for kline views and only when TitleRow gives a valid row.
            if (!IsDepth && row >= 0 && row < dtAllMsg.Rows.Count)
            {
                DataRow dr = dtAllMsg.Rows[row];
                foreach (CandleSeries cs in p.CandleSeriesList.Where(c => c.DisplayTitleField))
                {
                    // Shows open, high, low and close from the candle series' fields, each
                    // formatted to the panel's digit count.
                    string text = "开:" + Fmt(dr[cs.OpenField], p.Digit) + " 高:" + Fmt(dr[cs.HighField], p.Digit)
                        + " 低:" + Fmt(dr[cs.LowField], p.Digit) + " 收:" + Fmt(dr[cs.CloseField], p.Digit);
                    x = DrawText(g, text, p.TitleFont, p.TitleFont_Brush, x, y);
                }
                foreach (TrendLineSeries tls in p.TrendLineSeriesList.Where(t => !string.IsNullOrEmpty(t.DisplayName)))
                {
                    // Each named trend line shows its value in its own up-line colour.
                    x = DrawText(g, tls.DisplayName + ":" + Fmt(dr[tls.Field], p.Digit), p.TitleFont, tls.Up_LineBrush, x, y);
                }
            }
            // Indicator labels built in PrepareIndicators are appended last, each in its field
            // colour.
            foreach (TitleField tf in p.TitleFieldList)
            {
                using (Brush b = new SolidBrush(tf.FieldColor))
                {
                    x = DrawText(g, tf.DisplayName, p.TitleFont, b, x, y);
                }
            }
        }

        private static string Fmt(object value, int digit)
        {
            double v;
            // The cell goes through its string form, so null, empty or non-numeric cells show "-"
            // instead of throwing.
            return double.TryParse(Convert.ToString(value), out v) ? v.ToString("F" + digit) : "-";
        }

        private static float DrawText(Graphics g, string text, Font font, Brush brush, float x, float y)
        {
            // Empty text draws nothing and leaves x where it was; otherwise x advances by the text
            // width plus a 6-pixel gap.
            if (string.IsNullOrEmpty(text)) return x;
            g.DrawString(text, font, brush, x, y);
            return x + g.MeasureString(text, font).Width + 6;
        }

        #region indicators
        /// <summary>
        /// Value of a line at a row: each indicator's output ends at the last row (update is given
        /// the row count as its end).
        /// </summary>
        private static bool ValueAt(IndModel m, int row, int rowCount, out double v)
        {
            // Indicator data is right-aligned to the table. With data.Count 80 and rowCount 100,
            // row 30 maps to index 10, and row 19 maps to -1, which gives NaN and false.
            int idx = m.data.Count - rowCount + row;
            v = idx >= 0 && idx < m.data.Count ? m.data[idx] : double.NaN;
            // Gaps (NaN) and infinities count as missing, so callers skip them.
            return !double.IsNaN(v) && !double.IsInfinity(v);
        }

        private bool IsOverlay(IndicatorType type)
        {
            // overlays holds the indicator types, as ints, that draw on a price panel instead of
            // their own panel.
            return Array.IndexOf(overlays, (int)type) >= 0;
        }

        /// <summary>
        /// Runs each indicator's update over the view, sets its panel's range and its title text.
        /// </summary>
        private void PrepareIndicators()
        {
            int n = dtAllMsg.Rows.Count;
            int row = TitleRow();
            foreach (IndEntity ie in indicators)
            {
                ChartPanel p = Panel(ie.panelID);
                if (p == null) continue;
                // Output is cleared before update so values from the previous paint don't linger.
                ie.ind.output.Clear();
                if (n > 0 && !IsDepth)
                {
                    // The update starts one row before the first visible record, clamped at 0, and
                    // runs to the last row.
                    ie.ind.update(dtAllMsg, Math.Max(0, firstVisibleRecord - 1), n);
                }
                List<IndModel> lines = ie.ind.getData();
                double max = double.MinValue, min = double.MaxValue, v;
                foreach (IndModel m in lines)
                {
                    // Rows from firstVisibleRecord - 1 up to lastVisibleRecord (exclusive) are the
                    // visible bars; only these set the range.
                    for (int r = firstVisibleRecord - 1; r < lastVisibleRecord; r++)
                    {
                        if (!ValueAt(m, r, n, out v)) continue;
                        // Histogram bars are drawn from zero, so zero is kept inside the range.
                        if (m.type == "hist") { max = Math.Max(max, 0); min = Math.Min(min, 0); }
                        max = Math.Max(max, v);
                        min = Math.Min(min, v);
                    }
                }
                if (IsOverlay(ie.type))
                {
                    // An overlay widens the price panel by 2% each way (max 100 becomes 102, min
                    // 50 becomes 49.02). It is not applied to the line panel of a line chart.
                    if (max >= min && !(chartType == "line" && p.PanelID == LinePanelID))
                    {
                        p.MaxValue = Math.Max(p.MaxValue, max * 1.02);
                        p.MinValue = Math.Min(p.MinValue, min / 1.02);
                    }
                }
                else if (ie.ind.max > ie.ind.min)
                {
                    p.MaxValue = ie.ind.max;
                    p.MinValue = ie.ind.min;
                }
                else if (max >= min)
                {
                    // Otherwise the observed range gets 5% padding. A flat series (max equal to
                    // min) gets ±1 so the range never has zero height.
                    double pad = max > min ? (max - min) * 0.05 : 1;
                    p.MaxValue = max + pad;
                    p.MinValue = min - pad;
                }
                // The title value uses the first line's index for the title row, with the same
                // right-alignment as ValueAt; -1 when the indicator has no lines.
                int idx = lines.Count > 0 ? lines[0].data.Count - n + row : -1;
                TitleField tf = p.TitleFieldList.FirstOrDefault(t => t.Field == ie.type.ToString());
                // One TitleField per indicator type is reused across paints and created the first
                // time.
                if (tf == null)
                {
                    tf = new TitleField { Field = ie.type.ToString() };
                    p.TitleFieldList.Add(tf);
                }
                tf.DisplayName = ie.ind.getLable(idx);
            }
        }

        /// <summary>
        /// Draws each indicator's getData(): "hist" as bars from zero, other series as lines, and
        /// the guide levels of staticMap on indicator panels.
        /// </summary>
        private void DrawIndicators(Graphics g)
        {
            int n = dtAllMsg.Rows.Count;
            if (n == 0) return;
            foreach (IndEntity ie in indicators)
            {
                ChartPanel p = Panel(ie.panelID);
                // Panels with no plot height are skipped, and drawing is clipped to the plot area
                // so lines leaving the range don't cross the scales.
                if (p == null || GetWorkSpaceY(p.PanelID) <= 0) continue;
                g.SetClip(new Rectangle(leftPixSpace, PlotTop(p), GetWorkSpaceX(), GetWorkSpaceY(p.PanelID)));
                if (!IsOverlay(ie.type))
                {
                    DrawGuides(g, p, ie.ind.staticMap());
                }
                int c = 0;
                double v;
                foreach (IndModel m in ie.ind.getData())
                {
                    // Antialiasing is left off for histogram bars, keeping the one-pixel bars
                    // sharp, and turned on for curves.
                    g.SmoothingMode = m.type == "hist" ? SmoothingMode.None : SmoothingMode.AntiAlias;
                    if (m.type == "hist")
                    {
                        float y0 = GetValueYPixel(p, 0);
                        using (Pen up = new Pen(ColorUp), down = new Pen(ColorDown))
                        {
                            for (int r = firstVisibleRecord - 1; r < lastVisibleRecord; r++)
                            {
                                if (!ValueAt(m, r, n, out v)) continue;
                                float x = BarX(r);
                                // Each bar is a vertical line from the zero level to the value, in
                                // the up colour when the value is zero or more and the down colour
                                // otherwise.
                                g.DrawLine(v >= 0 ? up : down, x, y0, x, GetValueYPixel(p, v));
                            }
                        }
                        continue;
                    }
                    // c advances only for line series, so colours cycle through IndColors skipping
                    // histograms.
                    using (Pen pen = new Pen(IndColors[c++ % IndColors.Length]))
                    {
                        List<PointF> points = new List<PointF>();
                        // The loop runs one step past the last visible bar so the final segment is
                        // flushed. A missing value also ends a segment, which keeps gaps as breaks
                        // instead of joined lines.
                        for (int r = firstVisibleRecord - 1; r <= lastVisibleRecord; r++)
                        {
                            if (r < lastVisibleRecord && ValueAt(m, r, n, out v))
                            {
                                points.Add(new PointF(BarX(r), GetValueYPixel(p, v)));
                                continue;
                            }
                            // A single isolated point is dropped, because DrawLines needs at least
                            // two points.
                            if (points.Count > 1) g.DrawLines(pen, points.ToArray());
                            points.Clear();
                        }
                    }
                }
                // The clip is reset for each indicator, because the next one may sit on another
                // panel.
                g.ResetClip();
            }
            g.SmoothingMode = SmoothingMode.Default;
        }

        private void DrawGuides(Graphics g, ChartPanel p, Dictionary<string, int[]> map)
        {
            foreach (KeyValuePair<string, int[]> levels in map)
            {
                // Levels under the "major" key are dashed; all others are dotted.
                using (Pen pen = new Pen(Color.FromArgb(110, 110, 110)) { DashStyle = levels.Key == "major" ? DashStyle.Dash : DashStyle.Dot })
                {
                    // Only levels inside the panel's current range are drawn.
                    foreach (int level in levels.Value.Where(l => l <= p.MaxValue && l >= p.MinValue))
                    {
                        float y = GetValueYPixel(p, level);
                        g.DrawLine(pen, leftPixSpace, y, Width - rightPixSpace, y);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The user's open orders as dashed lines at their prices on the main panel.
        /// </summary>
        private void DrawOpenOrders(Graphics g)
        {
            if (openOrder == null || dicChartPanel.Count == 0 || dtAllMsg.Rows.Count == 0) return;
            // Orders are drawn on the first panel in the dictionary.
            ChartPanel p = dicChartPanel.Values.First();
            // ToList takes a snapshot, so changes to openOrder during painting don't break the
            // loop.
            foreach (EntityDelegateOrder o in openOrder.ToList())
            {
                double price = Convert.ToDouble(o.price);
                // Prices outside the panel's current range are skipped rather than drawn off the
                // plot.
                if (price > p.MaxValue || price < p.MinValue) continue;
                float y = GetValueYPixel(p, price);
                bool buy = string.Equals(o.side, "BUY", StringComparison.OrdinalIgnoreCase);
                using (Pen pen = new Pen(buy ? ColorUp : ColorDown) { DashStyle = DashStyle.Dash })
                using (Brush brush = new SolidBrush(pen.Color))
                {
                    g.DrawLine(pen, leftPixSpace, y, Width - rightPixSpace, y);
                    // The label shows side, remaining quantity (original minus executed) and price
                    // to two decimals, placed just above the line.
                    string text = (buy ? "买 " : "卖 ") + (o.origQty - o.executedQty) + " @ " + price.ToString("F2");
                    g.DrawString(text, p.TitleFont, brush, leftPixSpace + 2, y - g.MeasureString(text, p.TitleFont).Height);
                }
            }
        }

        #region depth
        private bool DepthRange(out double minPrice, out double maxPrice)
        {
            List<AskBidEntity> all = Asksum.Concat(Bidsum).ToList();
            // The range covers both sides of the book; an empty book gives 0 and 0 and returns
            // false.
            minPrice = all.Count > 0 ? all.Min(a => a.price) : 0;
            maxPrice = all.Count > 0 ? all.Max(a => a.price) : 0;
            // 5% padding on each side. Equal prices get ±1, so the range width is never zero and
            // the later division is safe.
            double pad = maxPrice > minPrice ? (maxPrice - minPrice) * 0.05 : 1;
            minPrice -= pad;
            maxPrice += pad;
            return all.Count > 0;
        }

        /// <summary>
        /// Depth: prices across, summed quantities up; bids stepping left from the best bid, asks
        /// stepping right from the best ask.
        /// </summary>
        private void DrawDepth(Graphics g)
        {
            double minP, maxP;
            int workX = GetWorkSpaceX();
            if (dicChartPanel.Count == 0 || workX <= 0 || !DepthRange(out minP, out maxP)) return;
            ChartPanel p = dicChartPanel.Values.First();
            // Maps a price linearly across the plot. With minP 95, maxP 105, workX 500 and
            // leftPixSpace 50, a price of 100 lands at 50 + 0.5 × 500 = 300.
            Func<double, float> px = price => (float)(leftPixSpace + (price - minP) / (maxP - minP) * workX);
            // Bids are closed off at the left edge of the plot and asks at the right edge.
            DrawDepthSide(g, p, Bidsum, px, leftPixSpace, ColorDown);
            DrawDepthSide(g, p, Asksum, px, leftPixSpace + workX, ColorUp);
            int bottom = PlotBottom(p);
            // Five price labels at 0%, 25%, 50%, 75% and 100% of the padded range, each centred
            // and clamped within the control width.
            for (int k = 0; k <= 4; k++)
            {
                double price = minP + (maxP - minP) * k / 4;
                string s = price.ToString("F2");
                SizeF size = g.MeasureString(s, p.CoordinateXFont);
                float x = Math.Max(0, Math.Min(Width - size.Width, px(price) - size.Width / 2));
                g.DrawString(s, p.CoordinateXFont, p.CoordinateXFont_Brush, x, bottom + 4);
            }
        }

        private void DrawDepthSide(Graphics g, ChartPanel p, List<AskBidEntity> side, Func<double, float> px, float edge, Color color)
        {
            if (side.Count == 0) return;
            // The step outline starts on the zero line at the first level's price.
            float baseY = GetValueYPixel(p, 0), y = baseY;
            List<PointF> points = new List<PointF>();
            foreach (AskBidEntity a in side)
            {
                // For each level, draw across at the previous height, then up or down to this
                // level's vol, which makes a staircase in list order.
                float x = px(a.price);
                points.Add(new PointF(x, y));
                y = GetValueYPixel(p, a.vol);
                points.Add(new PointF(x, y));
            }
            // The outline extends flat to the outer edge and drops to zero, closing the polygon
            // for the fill.
            points.Add(new PointF(edge, y));
            points.Add(new PointF(edge, baseY));
            // The fill uses the side colour at alpha 70 so the grid shows through, with the solid
            // outline drawn on top.
            using (Brush fill = new SolidBrush(Color.FromArgb(70, color)))
            using (Pen pen = new Pen(color))
            {
                g.FillPolygon(fill, points.ToArray());
                g.DrawLines(pen, points.ToArray());
            }
        }
        #endregion

        /// <summary>
        /// Crosshair at the mouse: a vertical line through the bar (or price), a horizontal line in
        /// the panel under the mouse, its value on the scales and the bar's time below.
        /// </summary>
        private void DrawCrossHair(Graphics g)
        {
            if (!showCrossHair || dicChartPanel.Count == 0) return;
            float x = crossPoint.X;
            string xText;
            ChartPanel last = dicChartPanel.Values.Last();
            if (IsDepth)
            {
                double minP, maxP;
                if (!DepthRange(out minP, out maxP)) return;
                // In depth mode, the mouse x is turned back into a price by inverting the px
                // mapping in DrawDepth.
                xText = (minP + (x - leftPixSpace) / GetWorkSpaceX() * (maxP - minP)).ToString("F2");
            }
            else
            {
                // In kline mode the crosshair snaps to the centre of the hovered bar; it is hidden
                // when the mouse isn't over a valid row.
                if (crossOverIndex < 0 || crossOverIndex >= dtAllMsg.Rows.Count) return;
                x = BarX(crossOverIndex);
                xText = CommonClass.GetCalenderFormatTimeKey(dtAllMsg.Rows[crossOverIndex][timekeyField].ToString(), last.Interval);
            }
            int right = Width - rightPixSpace;
            foreach (ChartPanel p in dicChartPanel.Values)
            {
                // The vertical line crosses every panel; the horizontal line and value tips appear
                // only in the panel under the mouse.
                g.DrawLine(p.CrossHair_Pen, x, PlotTop(p), x, PlotBottom(p));
                if (crossPoint.Y < PlotTop(p) || crossPoint.Y > PlotBottom(p) || GetWorkSpaceY(p.PanelID) <= 0) continue;
                g.DrawLine(p.CrossHair_Pen, leftPixSpace, crossPoint.Y, right, crossPoint.Y);
                // Inverts the value-to-pixel mapping. With top 20, height 200, y 70, max 110 and
                // min 90, the value is 110 − 0.25 × 20 = 105.
                double v = p.MaxValue - (crossPoint.Y - PlotTop(p)) / (double)GetWorkSpaceY(p.PanelID) * (p.MaxValue - p.MinValue);
                string s = v.ToString("F" + p.Digit);
                SizeF size = g.MeasureString(s, p.LeftyTipFont);
                if (ShowLeftScale)
                {
                    g.FillRectangle(p.LeftyTip_Brush, 0, crossPoint.Y - size.Height / 2, leftPixSpace, size.Height);
                    g.DrawString(s, p.LeftyTipFont, p.LeftyTipFont_Brush, leftPixSpace - size.Width - 2, crossPoint.Y - size.Height / 2);
                }
                if (ShowRightScale)
                {
                    g.FillRectangle(p.RightyTip_Brush, right + 1, crossPoint.Y - size.Height / 2, rightPixSpace, size.Height);
                    g.DrawString(s, p.RightyTipFont, p.RightyTipFont_Brush, right + 2, crossPoint.Y - size.Height / 2);
                }
            }
            // The time (or price) tip sits under the last panel, which carries the x scale,
            // clamped so it stays inside the control.
            if (last.ScaleX_Height > 0)
            {
                SizeF size = g.MeasureString(xText, last.XTipFont);
                float left = Math.Max(0, Math.Min(Width - size.Width - 4, x - size.Width / 2 - 2));
                g.FillRectangle(last.Xtip_Brush, left, PlotBottom(last) + 1, size.Width + 4, size.Height + 2);
                g.DrawString(xText, last.XTipFont, last.XTipFont_Brush, left + 2, PlotBottom(last) + 2);
            }
        }
    }
}
