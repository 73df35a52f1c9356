/*
 * Paints the data layer of a stock chart onto a Graphics surface. For every record in the visible
 * window it walks each chart panel in order, drawing X-axis time labels, candlesticks, histogram
 * bars or strokes, stepped trend lines and info-bomb markers, and it collects signal shapes.
 * Horizontal position comes from the record index through one slot formula, and vertical position
 * comes from GetValueYPixel against each panel's MinValue and MaxValue. Signal shapes are filled
 * only after all records, so they sit on top of the series. The high and low price callouts for
 * each candle series and the info-bomb tip boxes gathered during the record loop are drawn last.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CydaBex.Kline;
using DevComponents.DotNetBar;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;

namespace CydaBex.Kline
{
    public partial class ChartGraph : ContainerControl
    {
        /// <summary>
        /// Draws the records from the one just left of firstVisibleRecord up to LastVisibleRecord,
        /// exclusive. While the crosshair is showing, this call also clears the selection flags on
        /// candle, histogram and trend series. Trend lines and info bombs switch the Graphics to
        /// anti-aliasing and set it back to Default afterwards.
        /// </summary>
        public void DrawSeries(Graphics g)
        {
            // Label spacing in records for the X axis; 0 means it is not found yet. It is kept for
            // the whole call, so the spacing found near the left edge is reused for every later
            // record.
            int static_x = 0;
            //绘制可见区域后面一根K线
            int start_visible_record_id = this.firstVisibleRecord - 1;
            //可见区域的最后一根K线
            int last_visible_record_id = LastVisibleRecord;

            // With firstVisibleRecord at 0 the start index is -1 and Rows[-1] would throw, so
            // nothing is drawn at all. This also skips the axis labels, the callouts and the tip
            // boxes.
            if (start_visible_record_id < 0)
            {
                return;
            }
            // An end index below 1 leaves no record to draw.
            if (last_visible_record_id < 1)
            {
                return;
            }
            // Signal shapes as {GraphicsPath, Brush, Pen} triples. They are filled after the
            // record loop so they are painted over every series.
            List<object[]> lstInfomationBomb = new List<object[]>();
            // Info-bomb text under the crosshair, keyed by panel ID. A later record for the same
            // panel overwrites an earlier one, and each entry becomes one tip box at the end.
            Dictionary<int, string> dicInfoBombTipMsg = new Dictionary<int, string>();
            int panelIndex = 0;
            foreach (ChartPanel p in dicChartPanel.Values)
            {
                panelIndex++;
                // For line charts the bottom panel gets five fixed session time labels instead of
                // per-record dates. With GetWorkSpaceX() at 800 the step is 200, so the labels are
                // centred at leftPixSpace plus 0, 200, 400, 600 and 800.
                if (panelIndex == dicChartPanel.Values.Count && this.chartType == "line")
                {
                    // Bottom edge of the panel; the X scale band of height ScaleX_Height sits just
                    // above it.
                    int groundLine = p.RectPanel.Y + p.RectPanel.Height;
                    string[] strArr = new string[] { "9:30", "10:30", "11:30", "14:00", "15:00" };
                    int step = GetWorkSpaceX() / 4;
                    for (int c = 0; c < 5; c++)
                    {
                        int x = leftPixSpace + (step) * c;
                        SizeF size = g.MeasureString(strArr[c], p.CoordinateXFont);
                        // Each label is centred on its x by subtracting half its measured width,
                        // and it sits 6 pixels below the top of the X scale band.
                        g.DrawString(strArr[c], p.CoordinateXFont, p.CoordinateXFont_Brush, new PointF(x - size.Width / 2, groundLine - p.ScaleX_Height +6));
                    }
                }
            }
            //绘制可见区域的所有数据
            for (int i = start_visible_record_id; i < last_visible_record_id; i++)
            {
                // When the table is empty every iteration is skipped, so no row index is read.
                if (dtAllMsg.Rows.Count == 0)
                {
                    continue;
                }
                // The time key string is also the key into each panel's SignalSeriesDic further
                // down.
                string tradeWeek = dtAllMsg.Rows[i][this.timekeyField].ToString();
                //获取数据行
                DataRow dr = dtAllMsg.Rows[i];
                if (dr != null)
                {
                    DataRow pre_dr = null;
                    // pre_dr stays null for record 0, and the candle code then treats the previous
                    // close as equal to the current close.
                    if (i - 1 >= 0)
                    {
                        pre_dr = dtAllMsg.Rows[i - 1];
                    }
                    //X轴上像素值
                    int panel_idx = 0;
                    // Centre of the record's slot. With Blank at 0 and axisSpace at 10, record
                    // firstVisibleRecord - 1 lands at leftPixSpace + 10 - 5 = leftPixSpace + 5,
                    // and each later record moves right by axisSpace. The same formula is repeated
                    // for trend-line points and for the high/low callouts, so a change here has to
                    // be made there too.
                    float x = leftPixSpace + (i + 2 - firstVisibleRecord + this.Blank) * axisSpace - axisSpace / 2;
                    //y轴上所有的像素值
                    foreach (ChartPanel panel in dicChartPanel.Values)
                    {
                        int groundPanelLine = panel.RectPanel.Y + panel.RectPanel.Height;

                        panel_idx++;
                        // Dated X labels go on the last panel only, and only for non-line charts,
                        // because line charts have their own fixed labels.
                        if (panel_idx == dicChartPanel.Values.Count && this.chartType != "line")
                        {
                            /*绘制X轴的分割文字- Record Count > 0*/
                            string timeString = CommonClass.GetCalenderFormatTimeKey(tradeWeek, panel.Interval);
                            // The measured width is used both to centre the label and in the
                            // spacing rule below.
                            var size = g.MeasureString(timeString, panel.CoordinateXFont);
                            // The first drawn record always gets a label.
                            if (i == firstVisibleRecord - 1)
                            {
                                g.DrawString(timeString, panel.CoordinateXFont, panel.CoordinateXFont_Brush, new PointF(x - size.Width / 2, groundPanelLine - panel.ScaleX_Height +6));
                            }

                            // The spacing is the offset of the first record whose centre is more
                            // than two label widths from the left margin. With a label 30 wide and
                            // axisSpace 10, offset 6 gives 65 > 60, so static_x becomes 6 and
                            // labels repeat every 6 records.
                            if (x - LeftPixSpace > size.Width * 2 && static_x == 0)
                            {
                                static_x = (i - (firstVisibleRecord - 1));
                            }

                            // Offsets that are multiples of static_x get a label, which spaces the
                            // dates evenly across the panel.
                            if (static_x != 0 && (i - (firstVisibleRecord - 1)) % static_x == 0)
                            {
                                g.DrawString(timeString, panel.CoordinateXFont, panel.CoordinateXFont_Brush, new PointF(x - size.Width / 2, groundPanelLine - panel.ScaleX_Height +6));
                            }
                        }

                        //绘制画板中面板包含字段的序列
                        //绘制K线面板
                        if (panel.PanelType == ChartPanelType.Candle || panel.PanelType == ChartPanelType.K)
                        {
                            // Every candle series reads its own OHLC columns from the same row.
                            foreach (CandleSeries cs in panel.CandleSeriesList)
                            {
                                double open = Convert.ToDouble(dr[cs.OpenField]);
                                double high = Convert.ToDouble(dr[cs.HighField]);
                                double low = Convert.ToDouble(dr[cs.LowField]);
                                double close = Convert.ToDouble(dr[cs.CloseField]);
                                // The previous close comes from the fixed CLOSE column, not from
                                // cs.CloseField; it only decides the colour of a doji.
                                double pre_close = pre_dr == null ? close : Convert.ToDouble(pre_dr["CLOSE"]);

                                // Candles are drawn only when the panel has positive vertical
                                // drawing room.
                                if (this.GetWorkSpaceY(panel.PanelID) > 0)
                                {
                                    // A doji (open equals close) is coloured by comparing it with
                                    // the previous close: unchanged or higher counts as up, lower
                                    // counts as down.
                                    if (open == close)
                                    {
                                        if (pre_close <= close)
                                        {
                                            // Body height is the price span scaled to pixels: with
                                            // close - open at 2, a range of 20 and 200 pixels of
                                            // room, it is 20 pixels. For a doji the span is 0, so
                                            // the height is 1 and the body shows as a thin bar.
                                            float height = close - open != 0 ? (float)((close - open) / (panel.MaxValue - panel.MinValue) * this.GetWorkSpaceY(panel.PanelID)) : 1;
                                            // Spans smaller than one pixel are raised to 1 so
                                            // every body stays visible.
                                            if (height < 1)
                                            {
                                                height = 1;
                                            }
                                            // Up bodies start at the close pixel and extend
                                            // downward by the height. This case offsets the left
                                            // edge by axisSpace / 3, where the other cases use 3.5
                                            // * axisSpace / 10; with axisSpace 10 both truncate to
                                            // 3.
                                            RectangleF real_body = new RectangleF((int)x - (int)(axisSpace / 3), this.GetValueYPixel(panel, close), (int)(axisSpace * 7 / 10), height);
                                            Pen body_penUp = new Pen(ColorTranslator.FromHtml("#d90019"));
                                            // When the series has its own wick pen, it overrides
                                            // the fixed up or down colour.
                                            if (cs.MiddleLine_Pen != null)
                                            {
                                                g.DrawLine(cs.MiddleLine_Pen, x, this.GetValueYPixel(panel, high), x, this.GetValueYPixel(panel, low));
                                            }
                                            else
                                            {
                                                g.DrawLine(body_penUp, x, this.GetValueYPixel(panel, high), x, this.GetValueYPixel(panel, low));
                                            }
                                            // Up bodies are solid: filled with brushUp, then
                                            // outlined in a fixed colour.
                                            g.FillRectangle(brushUp, real_body);
                                            g.DrawRectangle(new Pen(ColorTranslator.FromHtml("#ff2d45")), real_body.X, real_body.Y, real_body.Width, real_body.Height - 1);
                                        }
                                        else
                                        {
                                            float height = open - close != 0 ? (float)((open - close) / (panel.MaxValue - panel.MinValue) * this.GetWorkSpaceY(panel.PanelID)) : 1;
                                            if (height < 1)
                                            {
                                                height = 1;
                                            }
                                            // Down bodies start at the open pixel and extend
                                            // downward by the height.
                                            RectangleF real_body = new RectangleF((int)x - (int)(3.5 * axisSpace / 10), this.GetValueYPixel(panel, open), (int)(axisSpace * 7 / 10), height);
                                            Pen body_penDown = penDown;
                                            if (cs.MiddleLine_Pen != null)
                                            {
                                                g.DrawLine(cs.MiddleLine_Pen, x, this.GetValueYPixel(panel, high), x, this.GetValueYPixel(panel, low));
                                            }
                                            else
                                            {
                                                g.DrawLine(body_penDown, x, this.GetValueYPixel(panel, high), x, this.GetValueYPixel(panel, low));
                                            }
                                            // Down bodies are hollow: the panel background is
                                            // painted over the wick inside the body, then the
                                            // outline is drawn with penDown.
                                            g.FillRectangle(panel.BgBrush, new Rectangle((int)real_body.X, (int)real_body.Y, (int)real_body.Width, (int)real_body.Height));
                                            g.DrawRectangle(penDown, new Rectangle((int)real_body.X, (int)real_body.Y, (int)real_body.Width, (int)real_body.Height));
                                        }
                                    }
                                    else if (open < close)
                                    {
                                        // Rising candle: same scaling and one-pixel minimum as
                                        // above, with the body starting at the close pixel.
                                        float height = close - open != 0 ? (float)((close - open) / (panel.MaxValue - panel.MinValue) * this.GetWorkSpaceY(panel.PanelID)) : 1;
                                        if (height < 1)
                                        {
                                            height = 1;
                                        }
                                        RectangleF real_body = new RectangleF((int)x - (int)(3.5 * axisSpace / 10), this.GetValueYPixel(panel, close), (int)(axisSpace * 7 / 10), height);
                                        Pen body_penUp = new Pen(ColorTranslator.FromHtml("#d90019"));
                                        if (cs.MiddleLine_Pen != null)
                                        {
                                            g.DrawLine(cs.MiddleLine_Pen, x, this.GetValueYPixel(panel, high), x, this.GetValueYPixel(panel, low));
                                        }
                                        else
                                        {
                                            // Without a series wick pen, the rising wick is drawn
                                            // half a pixel wide.
                                            body_penUp.Width = 0.5f;
                                            g.DrawLine(body_penUp, x, this.GetValueYPixel(panel, high), x, this.GetValueYPixel(panel, low));
                                        }
                                        g.FillRectangle(brushUp, real_body);
                                        // The outline is one pixel narrower and shorter than the
                                        // filled body.
                                        g.DrawRectangle(new Pen(ColorTranslator.FromHtml("#ff2d45")), real_body.X, real_body.Y, real_body.Width - 1, real_body.Height - 1);
                                    }
                                    else
                                    {
                                        // Falling candle: the body starts at the open pixel and is
                                        // hollow, like the down doji.
                                        float height = open - close != 0 ? (float)((open - close) / (panel.MaxValue - panel.MinValue) * this.GetWorkSpaceY(panel.PanelID)) : 1;
                                        if (height < 1)
                                        {
                                            height = 1;
                                        }
                                        RectangleF real_body = new RectangleF((int)x - (int)(3.5 * axisSpace / 10), this.GetValueYPixel(panel, open), (int)(axisSpace * 7 / 10), height);
                                        Pen body_penDown = penDown;
                                        if (cs.MiddleLine_Pen != null)
                                        {
                                            g.DrawLine(cs.MiddleLine_Pen, x, this.GetValueYPixel(panel, high), x, this.GetValueYPixel(panel, low));
                                        }
                                        else
                                        {
                                            g.DrawLine(body_penDown, x, this.GetValueYPixel(panel, high), x, this.GetValueYPixel(panel, low));
                                        }
                                        g.FillRectangle(panel.BgBrush, new Rectangle((int)real_body.X, (int)real_body.Y, (int)real_body.Width, (int)real_body.Height));
                                        g.DrawRectangle(penDown, new Rectangle((int)real_body.X, (int)real_body.Y, (int)real_body.Width, (int)real_body.Height));
                                    }
                                    //绘制cs被选中效果
                                    if (cs.HasSelect)
                                    {
                                        // While the crosshair is showing, the selection is dropped
                                        // instead of drawn, so it does not come back when the
                                        // crosshair goes away.
                                        if (showCrossHair)
                                        {
                                            cs.HasSelect = false;
                                        }
                                        else
                                        {
                                            // Markers go on every selectCount-th record by
                                            // absolute index, so they stay on the same records
                                            // while scrolling. With 90 visible records selectCount
                                            // is 3, and with 300 it is 10; results below 2 are
                                            // replaced by 3.
                                            int selectCount = GetMaxVisibleRecord() / 30;
                                            if (selectCount < 2)
                                                selectCount = 3;
                                            if (i % selectCount == 0)
                                            {
                                                // A 6 by 6 white square whose top edge is at the
                                                // close pixel.
                                                RectangleF rectSelect = new RectangleF((int)x - 3, this.GetValueYPixel(panel, close), 6, 6);
                                                g.FillRectangle(Brushes.White, rectSelect);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        //绘制直方图
                        if (panel.PanelType != ChartPanelType.Indicator)
                        {
                            // Histograms are drawn on every panel type except Indicator.
                            foreach (HistogramSeries hs in panel.HistoramSeriesList)
                            {
                                // Empty cells are skipped, but the zero line further down is still
                                // drawn for this series.
                                if (dr[hs.Field].ToString()!="")
                                {
                                    double hv = Convert.ToDouble(dr[hs.Field]);
                                    RectangleF hvBlock = new RectangleF();

                                    // The block runs between the value's pixel and the zero pixel.
                                    // For hv >= 0 it starts at the value's pixel, and for
                                    // negatives it starts at zero's pixel. With zero at pixel 300
                                    // and hv at pixel 250, the block starts at 250 and is 50 high.
                                    if (hv >= 0)
                                    {
                                        hvBlock = new RectangleF((int)x - (int)(3.5 * axisSpace / 10), this.GetValueYPixel(panel, hv), (int)(axisSpace * 7 / 10), this.GetValueYPixel(panel, 0) - this.GetValueYPixel(panel, hv));
                                    }
                                    else
                                    {
                                        hvBlock = new RectangleF((int)x - (int)(3.5 * axisSpace / 10), this.GetValueYPixel(panel, 0), (int)(axisSpace * 7 / 10), this.GetValueYPixel(panel, hv) - this.GetValueYPixel(panel, 0));
                                    }
                                    // A histogram tied to a candle or trend series by name takes
                                    // its colour from the candle direction of the row; otherwise
                                    // it is coloured by its own sign.
                                    if (hs.RelateCandleName != null && hs.RelateCandleName != string.Empty)
                                    {
                                        // The block is drawn once for each panel holding a candle
                                        // series or a trend line with the matching name. Its
                                        // coordinates still come from the histogram's own panel.
                                        foreach (ChartPanel cp in this.dicChartPanel.Values)
                                        {
                                            bool isInclude = false;
                                            foreach (CandleSeries cs in cp.CandleSeriesList)
                                            {
                                                if (cs.CandleName == hs.RelateCandleName)
                                                {
                                                    isInclude = true;
                                                }
                                            }
                                            foreach (TrendLineSeries tls in cp.TrendLineSeriesList)
                                            {
                                                if (tls.DisplayName == hs.RelateCandleName)
                                                {
                                                    isInclude = true;
                                                }
                                            }
                                            // Direction comes from this row's fixed OPEN and CLOSE
                                            // columns, not from the field names of the matched
                                            // series, and it uses the same doji rule as the
                                            // candles.
                                            if (isInclude)
                                            {
                                                //K线序列
                                                double open = Convert.ToDouble(dr["OPEN"]); ;
                                                double close = Convert.ToDouble(dr["CLOSE"]);
                                                double pre_close = pre_dr != null ? Convert.ToDouble(pre_dr["CLOSE"]) : close;

                                                //绘制直方图
                                                if (hs.LineStyle)
                                                {
                                                    // Line style: a vertical stroke at the record
                                                    // centre, from the zero pixel to the value pixel.
                                                    PointF start = new PointF((int)x, this.GetValueYPixel(panel, 0));
                                                    PointF end = new PointF((int)x, this.GetValueYPixel(panel, hv));
                                                    Pen pen = null;
                                                    int lineWidth = hs.LineWidth;
                                                    // The stroke is capped at the slot width; with
                                                    // LineWidth 8 and axisSpace 5 it becomes 5.
                                                    if (lineWidth > axisSpace)
                                                    {
                                                        lineWidth = (int)axisSpace;
                                                    }
                                                    if (open == close)
                                                    {
                                                        if (pre_close <= close)
                                                        {
                                                            pen = hs.Up_Pen;
                                                        }
                                                        else
                                                        {
                                                            pen = hs.Down_Pen;
                                                        }
                                                    }
                                                    else if (open > close)
                                                    {
                                                        pen = hs.Down_Pen;
                                                    }
                                                    else
                                                    {
                                                        pen = hs.Up_Pen;
                                                    }
                                                    // The width is written into the series' shared Up or
                                                    // Down pen and set back to 1 after drawing, so the
                                                    // pen reads as width 1 between records.
                                                    pen.Width = lineWidth;
                                                    // Both endpoints are clamped to the panel's vertical
                                                    // bounds, so values outside MinValue..MaxValue are
                                                    // cut at the panel edge instead of reaching into
                                                    // other panels.
                                                    if (start.Y <= panel.RectPanel.Y) start.Y = panel.RectPanel.Y;
                                                    if (start.Y >= panel.RectPanel.Bottom) start.Y = panel.RectPanel.Bottom;
                                                    if (end.Y <= panel.RectPanel.Y) end.Y = panel.RectPanel.Y;
                                                    if (end.Y >= panel.RectPanel.Bottom) end.Y = panel.RectPanel.Bottom;
                                                    g.DrawLine(pen, start, end);
                                                    pen.Width = 1;
                                                }
                                                else//绘制柱状图
                                                {
                                                    if (open == close)
                                                    {
                                                        if (pre_close <= close)
                                                        {
                                                            // Up bars narrower than 2 pixels are only outlined
                                                            // with Up_Pen. Wider ones are filled with
                                                            // Up_LineBrush and outlined in a fixed colour.
                                                            if (hvBlock.Width < 2)
                                                            {
                                                                g.DrawRectangle(hs.Up_Pen, new Rectangle((int)hvBlock.X, (int)hvBlock.Y, (int)hvBlock.Width, (int)hvBlock.Height));
                                                            }
                                                            else
                                                            {
                                                                g.FillRectangle(hs.Up_LineBrush, hvBlock);
                                                                g.DrawRectangle(new Pen(ColorTranslator.FromHtml("#ff2d45")), hvBlock.X, hvBlock.Y, hvBlock.Width, hvBlock.Height);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A doji below the previous close gets a hollow bar:
                                                            // background fill, then a Down_Pen outline.
                                                            g.FillRectangle(panel.BgBrush, hvBlock);
                                                            g.DrawRectangle(hs.Down_Pen, new Rectangle((int)hvBlock.X, (int)hvBlock.Y, (int)hvBlock.Width, (int)hvBlock.Height));
                                                        }
                                                    }
                                                    else if (open > close)
                                                    {
                                                        // Falling records get the same hollow bar.
                                                        g.FillRectangle(panel.BgBrush, hvBlock);
                                                        g.DrawRectangle(hs.Down_Pen, new Rectangle((int)hvBlock.X, (int)hvBlock.Y, (int)hvBlock.Width, (int)hvBlock.Height));
                                                    }
                                                    else
                                                    {
                                                        // Rising records follow the same narrow-bar rule as
                                                        // the up doji.
                                                        if (hvBlock.Width < 2)
                                                        {
                                                            g.DrawRectangle(hs.Up_Pen, new Rectangle((int)hvBlock.X, (int)hvBlock.Y, (int)hvBlock.Width, (int)hvBlock.Height));
                                                        }
                                                        else
                                                        {
                                                            g.FillRectangle(hs.Up_LineBrush, hvBlock);
                                                            g.DrawRectangle(new Pen(ColorTranslator.FromHtml("#ff2d45")), hvBlock.X, hvBlock.Y, hvBlock.Width, hvBlock.Height);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //绘制只和当前直方图相关的申报
                                        if (hs.LineStyle)
                                        {
                                            PointF start = new PointF((int)x, this.GetValueYPixel(panel, 0));
                                            PointF end = new PointF((int)x, this.GetValueYPixel(panel, hv));
                                            Pen pen = null;
                                            int lineWidth = hs.LineWidth;
                                            if (lineWidth > axisSpace)
                                            {
                                                lineWidth = (int)axisSpace;
                                            }
                                            // Without a related candle, non-negative values use
                                            // Up_Pen and negative ones use Down_Pen, with the same
                                            // width cap and clamping as above.
                                            if (hv >= 0)
                                            {
                                                pen = hs.Up_Pen;
                                            }
                                            else
                                            {
                                                pen = hs.Down_Pen;
                                            }
                                            pen.Width = lineWidth;
                                            if (start.Y <= panel.RectPanel.Y) start.Y = panel.RectPanel.Y;
                                            if (start.Y >= panel.RectPanel.Bottom) start.Y = panel.RectPanel.Bottom;
                                            if (end.Y <= panel.RectPanel.Y) end.Y = panel.RectPanel.Y;
                                            if (end.Y >= panel.RectPanel.Bottom) end.Y = panel.RectPanel.Bottom;
                                            g.DrawLine(pen, start, end);
                                            pen.Width = 1;
                                        }
                                        else
                                        {
                                            // Bar style without a related candle: non-negative
                                            // bars are hollow, with an Up_Pen outline one pixel
                                            // taller than the block; negative bars are solid
                                            // Down_lineBrush fills with no outline.
                                            if (hv >= 0)
                                            {
                                                g.FillRectangle(panel.BgBrush, hvBlock);
                                                g.DrawRectangle(hs.Up_Pen, new Rectangle((int)hvBlock.X, (int)hvBlock.Y, (int)hvBlock.Width, (int)hvBlock.Height + 1));
                                            }
                                            else
                                            {
                                                g.FillRectangle(hs.Down_lineBrush, hvBlock);
                                            }
                                        }
                                    }

                                    //绘制直方被选中效果
                                    if (hs.HasSelect)
                                    {
                                        // As with candles, the crosshair clears the selection.
                                        // Otherwise, yellow squares centred on the value pixel
                                        // mark every selectCount-th record, here with a floor of
                                        // 2.
                                        if (showCrossHair)
                                        {
                                            hs.HasSelect = false;
                                        }
                                        else
                                        {
                                            int selectCount = GetMaxVisibleRecord() / 30;
                                            if (selectCount < 2)
                                                selectCount = 2;
                                            if (i % selectCount == 0)
                                            {
                                                RectangleF rectSelect = new RectangleF((int)x - 3, this.GetValueYPixel(panel, hv) - 3, 6, 6);
                                                g.FillRectangle(Brushes.Yellow, rectSelect);
                                            }
                                        }
                                    }
                                }
                                // Panels whose range goes below zero get a zero line across the
                                // full plot width. It is drawn again for each series on each
                                // record.
                                if (panel.MinValue < 0)
                                {
                                    g.DrawLine(hs.Down_Pen, leftPixSpace, this.GetValueYPixel(panel, 0), this.Width - rightPixSpace, this.GetValueYPixel(panel, 0));
                                }
                            }
                        }
                        //绘制趋势线面板
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        // Each trend line is drawn piece by piece. At each record, only the
                        // segment that ends at this record is drawn, starting from the nearest
                        // earlier visible record that has a value.
                        for (int seriesId = 0; seriesId < panel.TrendLineSeriesList.Count; seriesId++)
                        {
                            TrendLineSeries tls = panel.TrendLineSeriesList[seriesId];
                            PointF start = new PointF();
                            PointF end = new PointF();

                            // A blank cell skips this record, and the next record with a value
                            // reaches back across the gap.
                            if (dr[tls.Field] is DBNull || dr[tls.Field].ToString() == "")
                            {
                                continue;
                            }

                            double currentValue = Convert.ToDouble(dr[tls.Field]);

                            // With a single row there is no earlier point, so a short horizontal
                            // dash is drawn at the value. With axisSpace 10, axisSpace / 4
                            // truncates to 2 and the dash runs from x - 2 to x + 3.
                            if (dtAllMsg.Rows.Count == 1)
                            {
                                start = new PointF((int)x - (int)(axisSpace / 4), this.GetValueYPixel(panel, currentValue));
                                end = new PointF((int)x - (int)(axisSpace / 4) + (int)(axisSpace / 4) * 2 + 1, this.GetValueYPixel(panel, currentValue));
                            }
                            else
                            {
                                DataRow preDr = null;
                                double preValue = 0;
                                // Searches back from the previous record, but no further than the
                                // first drawn record, for the nearest non-empty value, and stops
                                // at the first hit. For the first drawn record the loop never
                                // runs, so no segment ends there.
                                for (int j = i - 1; j >= start_visible_record_id; j--)
                                {
                                    var tradeweek = dtAllMsg.Rows[j][this.timekeyField].ToString();
                                    DataRow currentDR = dtAllMsg.Rows[j];
                                    if (currentDR[tls.Field] is DBNull || currentDR[tls.Field].ToString() == "")
                                    {
                                        continue;
                                    }

                                    // x of record j, using the same slot formula as x.
                                    int xTemp = (int)(leftPixSpace + (j + 2 - firstVisibleRecord + this.Blank) * axisSpace - axisSpace / 2);
                                    preValue = Convert.ToDouble(currentDR[tls.Field]);
                                    start = new PointF(xTemp, this.GetValueYPixel(panel, preValue));
                                    // Across a gap, the value is held flat from record j to record
                                    // i - 1, and only the last step slopes. Values at records 10
                                    // and 13 give a level line from x(10) to x(12), then a sloped
                                    // line from x(12) to x(13).
                                    if (j != i - 1)//不是第一个点，结束点就回退一个点
                                    {
                                        // Using i + 1 instead of i + 2 gives the centre of record
                                        // i - 1.
                                        int xTemp1 = (int)(leftPixSpace + (i + 1 - firstVisibleRecord + this.Blank) * axisSpace - axisSpace / 2);
                                        end = new PointF(xTemp1, this.GetValueYPixel(panel, preValue));


                                        // A segment is drawn only when both ends lie between just
                                        // under the title and just above the X scale band, and the
                                        // end must be strictly above that band. Segments that
                                        // stick out are skipped whole, not clipped.
                                        if ((start.Y <= (groundPanelLine - panel.ScaleX_Height + 1))
                                            && (start.Y >= (panel.RectPanel.Y + panel.TitleHeight - 1))
                                            && (end.Y < (groundPanelLine - panel.ScaleX_Height + 1))
                                            && (end.Y >= (panel.RectPanel.Y + panel.TitleHeight - 1))
                                            )
                                        {
                                            // A value equal to or below the earlier one uses
                                            // Up_LinePen; a value above it uses Down_linePen.
                                            if (preValue >= currentValue)
                                            {
                                                g.DrawLine(tls.Up_LinePen, start, end);
                                            }
                                            else
                                            {
                                                g.DrawLine(tls.Down_linePen, start, end);
                                            }
                                        }

                                        // The final segment then starts from record i - 1 at the
                                        // held value.
                                        start = new PointF(xTemp1, this.GetValueYPixel(panel, preValue));
                                    }

                                    preDr = currentDR;
                                    break;
                                }

                                // The segment always ends at the current record's point.
                                end = new PointF((int)x, this.GetValueYPixel(panel, currentValue));

                                // preDr is null when no earlier visible record has a value, and
                                // then nothing is drawn for this record.
                                if (preDr != null)
                                {
                                    if ((start.Y <= (groundPanelLine - panel.ScaleX_Height + 1))
                                        && (start.Y >= (panel.RectPanel.Y + panel.TitleHeight - 1))
                                        && (end.Y < (groundPanelLine - panel.ScaleX_Height + 1))
                                        && (end.Y >= (panel.RectPanel.Y + panel.TitleHeight - 1)))
                                    {
                                        if (preValue >= currentValue)
                                        {
                                            g.DrawLine(tls.Up_LinePen, start, end);
                                        }
                                        else
                                        {
                                            g.DrawLine(tls.Down_linePen, start, end);
                                        }
                                    }
                                }
                            }

                            //绘制tls被选中效果
                            if (tls.HasSelect)
                            {
                                // Trend selection markers are filled with Up_LineBrush on every
                                // selectCount-th record. With a floor of 1, every record is marked
                                // when fewer than 30 are visible. A marker is drawn only when its
                                // top is above the X scale band.
                                if (showCrossHair)
                                {
                                    tls.HasSelect = false;
                                }
                                else
                                {
                                    int selectCount = GetMaxVisibleRecord() / 30;
                                    if (selectCount < 1)
                                        selectCount = 1;//间隔为1个
                                    if (i % selectCount == 0)
                                    {
                                        RectangleF rectSelect = new RectangleF((int)x - 3, this.GetValueYPixel(panel, currentValue) - 3, 6, 6);
                                        if (rectSelect.Y < (groundPanelLine - panel.ScaleX_Height))
                                        {
                                            g.FillRectangle(tls.Up_LineBrush, rectSelect);
                                        }
                                    }
                                }
                            }
                        }
                        g.SmoothingMode = SmoothingMode.Default;
                        //绘制信息地雷
                        if (dtAllMsg.Columns.Contains(panel.InfoBombField) && !(dr[panel.InfoBombField] is DBNull) && dr[panel.InfoBombField].ToString() != string.Empty)
                        {
                            // An info bomb is drawn when the table has the panel's InfoBombField
                            // column and this row's cell is not empty. It is a 6-pixel dot just
                            // under the panel title, with a vertical, a horizontal and two
                            // diagonal strokes through it.
                            g.SmoothingMode = SmoothingMode.AntiAlias;
                            RectangleF bombRect = new RectangleF(x - 3, panel.RectPanel.Y + panel.TitleHeight - 6, 6, 6);
                            Color bombColor = panel.InfoBombColor;

                            // When the crosshair sits on this record, the marker takes the
                            // selected colour and its text is saved for the tip box drawn after
                            // all records.
                            if (this.showCrossHair && i == crossOverIndex && i == crossOverIndex)
                            {
                                bombColor = panel.InfoBombSelectedColor;
                                dicInfoBombTipMsg[panel.PanelID] = dr[panel.InfoBombField].ToString();
                            }
                            // The pen and brush are created for each marker and disposed right
                            // after use.
                            Pen bombPen = new Pen(bombColor);
                            Brush bombBrush = new System.Drawing.SolidBrush(bombColor);
                            g.FillEllipse(bombBrush, bombRect);
                            g.DrawLine(bombPen, x, bombRect.Top - 1, x, bombRect.Bottom + 1);
                            g.DrawLine(bombPen, x - 4, bombRect.Top + 3, x + 4, bombRect.Top + 3);
                            g.DrawLine(bombPen, x - 4, bombRect.Top - 1, x + 4, bombRect.Bottom + 1);
                            g.DrawLine(bombPen, x - 4, bombRect.Bottom + 1, x + 4, bombRect.Top - 1);
                            g.SmoothingMode = SmoothingMode.Default;
                            bombPen.Dispose();
                            bombBrush.Dispose();
                        }

                        //绘制SignLine
                        if (panel.SignalSeriesDic.ContainsKey(tradeWeek))
                        {
                            // Signals are looked up by the record's time key. Only those whose
                            // value lies within the panel's MinValue..MaxValue are kept, so
                            // out-of-range signals are not drawn.
                            foreach (SignalSeries ss in panel.SignalSeriesDic[tradeWeek])
                            {
                                if (ss.Value >= panel.MinValue && ss.Value <= panel.MaxValue)
                                {
                                    GraphicsPath gp = ss.GetGPByType(x, this.GetValueYPixel(panel, ss.Value), (int)axisSpace);
                                    // The fill uses the signal colour at alpha 100, so the series
                                    // underneath shows through; the outline is opaque.
                                    Brush bush = new SolidBrush(Color.FromArgb(100, ss.SignalColor));
                                    Pen pen = new Pen(ss.SignalColor);
                                    // The path, brush and pen are stored here rather than drawn;
                                    // the list loop below draws and disposes them.
                                    lstInfomationBomb.Add(new object[] { gp, bush, pen });
                                }
                            }
                        }

                    }
                }
            }
            // Signals are painted after the whole record loop, on top of every panel's series, and
            // each path, brush and pen is disposed once drawn.
            foreach (object[] objs in lstInfomationBomb)
            {
                GraphicsPath gp = objs[0] as GraphicsPath;
                Brush bush = objs[1] as Brush;
                Pen pen = objs[2] as Pen;
                g.FillPath(bush, gp);
                g.DrawPath(pen, gp);
                pen.Dispose();
                bush.Dispose();
                gp.Dispose();
            }

            // Callouts and tip boxes need rows, because MaxRecord and MinRecord index into
            // dtAllMsg.
            if (dtAllMsg.Rows.Count > 0)
            {

                foreach (ChartPanel cp in dicChartPanel.Values)
                {
                    foreach (CandleSeries cs in cp.CandleSeriesList)
                    {
                        //绘制K线高低值显示框
                        if (cs.MaxRecord != -1 && cs.MinRecord != -1)
                        {
                            // The callouts are drawn only when both MaxRecord and MinRecord differ
                            // from -1. The high value's x uses the same slot formula as the record
                            // loop.
                            var drMax = dtAllMsg.Rows[cs.MaxRecord];
                            double maxValue = Convert.ToDouble(drMax[cs.HighField]);

                            float xPixOfMax = leftPixSpace + (cs.MaxRecord + 2 - firstVisibleRecord + this.Blank) * axisSpace - axisSpace / 2;
                            float yPixOfMax = this.GetValueYPixel(cp, maxValue);
                            SizeF sizeMax = g.MeasureString(maxValue.ToString("0.00"), this.Font);
                            PointF PositionMax = new PointF();
                            // Placement keeps the text inside the plot. Near the left margin it
                            // goes right of the point, and near the right margin it goes left of
                            // it. Elsewhere it goes left on the left half of the control and right
                            // on the right half. Vertically, its top is half a text height below
                            // the high point's pixel.
                            if (xPixOfMax < leftPixSpace + sizeMax.Width)
                            {
                                PositionMax = new PointF(xPixOfMax, (yPixOfMax + sizeMax.Height / 2));
                            }
                            else if (xPixOfMax > this.Width - rightPixSpace - sizeMax.Width)
                            {
                                PositionMax = new PointF(xPixOfMax - sizeMax.Width, (yPixOfMax + sizeMax.Height / 2));
                            }
                            else if (xPixOfMax < this.Width / 2)
                            {
                                PositionMax = new PointF(xPixOfMax - sizeMax.Width, (yPixOfMax + sizeMax.Height / 2));
                            }
                            else
                            {
                                PositionMax = new PointF(xPixOfMax, (yPixOfMax + sizeMax.Height / 2));
                            }
                            g.DrawString(maxValue.ToString("0.00"), this.Font, Brushes.White, PositionMax);
                            // A white leader runs from the high point to the middle of the text's
                            // top edge.
                            g.DrawLine(Pens.White, xPixOfMax, yPixOfMax, PositionMax.X + sizeMax.Width / 2, PositionMax.Y);

                            var drMin = dtAllMsg.Rows[cs.MinRecord];
                            double minValue = Convert.ToDouble(drMin[cs.LowField]);
                            SizeF sizeMin = g.MeasureString(minValue.ToString("0.00"), this.Font);
                            // The low callout uses the same horizontal rule. Its top sits one and
                            // a half text heights above the low point's pixel, so the text ends
                            // half a height above it.
                            float xPixOfMin = leftPixSpace + (cs.MinRecord + 2 - firstVisibleRecord + this.Blank) * axisSpace - axisSpace / 2;
                            float yPixOfMin = this.GetValueYPixel(cp, minValue);
                            PointF PositionMin = new PointF();
                            if (xPixOfMin < leftPixSpace + sizeMin.Width)
                            {
                                PositionMin = new PointF(xPixOfMin, (yPixOfMin - sizeMin.Height * 3 / 2));
                            }
                            else if (xPixOfMin > this.Width - rightPixSpace - sizeMin.Width)
                            {
                                PositionMin = new PointF(xPixOfMin - sizeMin.Width, (yPixOfMin - sizeMin.Height * 3 / 2));
                            }
                            else if (xPixOfMin < this.Width / 2)
                            {
                                PositionMin = new PointF(xPixOfMin - sizeMin.Width, (yPixOfMin - sizeMin.Height * 3 / 2));
                            }
                            else
                            {
                                PositionMin = new PointF(xPixOfMin, (yPixOfMin - sizeMin.Height * 3 / 2));
                            }
                            g.DrawString(minValue.ToString("0.00"), this.Font, Brushes.White, PositionMin);
                            // The leader goes to the middle of the low text's bottom edge.
                            g.DrawLine(Pens.White, xPixOfMin, yPixOfMin, PositionMin.X + sizeMin.Width / 2, PositionMin.Y + sizeMin.Height);
                        }
                    }
                }
                // One tip box per panel whose info bomb is under the crosshair, drawn at the
                // plot's left edge just under the panel title.
                foreach (int panelId in dicInfoBombTipMsg.Keys)
                {
                    ChartPanel panel = dicChartPanel[panelId];
                    string tipText = dicInfoBombTipMsg[panelId];
                    Color bgcolor = panel.InfoBombTipColor;
                    Color textColor = panel.InfoBombTipTextColor;
                    Pen pen = new Pen(bgcolor);
                    pen.DashStyle = DashStyle.Dot;
                    Brush brushbg = new SolidBrush(bgcolor);
                    Brush textbrush = new SolidBrush(textColor);
                    // The box is sized from the text measured in a fixed font at size 10, the same
                    // font used to draw it.
                    SizeF sizeTip = g.MeasureString(tipText, new Font("宋体", 10));
                    // The dotted outline is drawn first, then a fill inset by one pixel so the
                    // outline stays visible, then the text 2 pixels in from the left margin.
                    g.DrawRectangle(pen, leftPixSpace + 1, panel.RectPanel.Y + panel.TitleHeight + 5, (int)sizeTip.Width, (int)sizeTip.Height);
                    g.FillRectangle(brushbg, new Rectangle(leftPixSpace + 2, panel.RectPanel.Y + (int)panel.TitleHeight + 6, (int)sizeTip.Width - 1, (int)sizeTip.Height - 1));
                    g.DrawString(tipText, new Font("宋体", 10), textbrush, leftPixSpace + 2, panel.RectPanel.Y + panel.TitleHeight + 7);
                    // Pens and brushes are created for each box and disposed here.
                    pen.Dispose();
                    brushbg.Dispose();
                    textbrush.Dispose();
                }
            }
        }
    }
}
