/*
 * Manages the chart's panels and the series drawn on them: it computes each panel's vertical value
 * range over the visible records, restyles panels and series, and adds or removes panels, series,
 * indicators and signals. Series refer to columns of the shared DataTable dtAllMsg by field name.
 * The add methods create those columns when needed and record the fields in the panel's
 * YScaleField list, which setVisibleExtremeValue then uses to choose which cells count toward the
 * range. Indicator add methods are built from AddTrendLine, AddHistogram and the style setters, so
 * the target panel must already exist in dicChartPanel. Most style setters dispose the old pen or
 * brush before assigning a new one.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;
namespace CydaBex.Kline
{
	public partial class ChartGraph : ContainerControl
	{
		/// <summary>
		/// For each panel, collects numbers from the visible rows, stores their extremes in
		/// MaxValue and MinValue, and then pads or recentres that range. When the workspace width
		/// is zero or less it returns before touching any panel, so the previous ranges stay in
		/// place.
		/// </summary>
		private void setVisibleExtremeValue()
		{
			if (this.GetWorkSpaceX() <= 0)
			{
				return;
			}
			// Rows read are startRecord up to but not including LastVisibleRecord; with
			// firstVisibleRecord 1 and LastVisibleRecord 50 the loop reads row indexes 0 through
			// 49.
			int startRecord = this.firstVisibleRecord - 1;
			int endRecord = this.LastVisibleRecord;
			foreach (ChartPanel panel in this.dicChartPanel.Values)
			{
				// Holds (row index, price) pairs, four per row for each candle, so the rows
				// holding the extreme prices can be found after the scan.
				Dictionary<CandleSeries, List<object[]>> candleValues = new Dictionary<CandleSeries, List<object[]>>();
				List<double> values = new List<double>();
				// Only an empty table is guarded; the caller must keep the visible record range
				// inside the table's row count.
				if (this.dtAllMsg.Rows.Count > 0)
				{
					for (int i = startRecord; i < endRecord; i++)
					{
						DataRow dataRow = this.dtAllMsg.Rows[i];
						// The fields in YScaleField are read from every row, and the series loops
						// below may add the same cell again, so one value can appear in the list
						// more than once.
						foreach (string field in panel.YScaleField)
						{
							double value = 0.0;
							// TryParse leaves 0.0 when a cell is blank or not numeric, so such
							// cells enter the range as zero.
							double.TryParse(dataRow[field].ToString(), out value);
							values.Add(value);
						}
						foreach (CandleSeries candle in panel.CandleSeriesList)
						{
							if (!candleValues.ContainsKey(candle))
							{
								candleValues.Add(candle, new List<object[]>());
							}
							double open = 0.0;
							double.TryParse(dataRow[candle.OpenField].ToString(), out open);
							double high = 0.0;
							double.TryParse(dataRow[candle.HighField].ToString(), out high);
							double low = 0.0;
							double.TryParse(dataRow[candle.LowField].ToString(), out low);
							double close = 0.0;
							double.TryParse(dataRow[candle.CloseField].ToString(), out close);
							candleValues[candle].Add(new object[]
							{
								i,
								open
							});
							candleValues[candle].Add(new object[]
							{
								i,
								high
							});
							candleValues[candle].Add(new object[]
							{
								i,
								low
							});
							candleValues[candle].Add(new object[]
							{
								i,
								close
							});
							// With no YScaleField entries all four prices count; otherwise only
							// the prices whose field is listed are added.
							if (panel.YScaleField.Count == 0)
							{
								values.Add(open);
								values.Add(high);
								values.Add(low);
								values.Add(close);
							}
							else
							{
								if (panel.YScaleField.Contains(candle.OpenField))
								{
									values.Add(open);
								}
								if (panel.YScaleField.Contains(candle.HighField))
								{
									values.Add(high);
								}
								if (panel.YScaleField.Contains(candle.LowField))
								{
									values.Add(low);
								}
								if (panel.YScaleField.Contains(candle.CloseField))
								{
									values.Add(close);
								}
							}
						}
						foreach (HistogramSeries histogram in panel.HistoramSeriesList)
						{
							double value = 0.0;
							double.TryParse(dataRow[histogram.Field].ToString(), out value);
							// Each counted histogram value is paired with 0.0, so the collected
							// values always include zero whenever a histogram field is counted.
							if (panel.YScaleField.Count == 0)
							{
								values.Add(0.0);
								values.Add(value);
							}
							else
							{
								if (panel.YScaleField.Contains(histogram.Field))
								{
									values.Add(0.0);
									values.Add(value);
								}
							}
						}
						foreach (TrendLineSeries trendLine in panel.TrendLineSeriesList)
						{
							double value = 0.0;
							double.TryParse(dataRow[trendLine.Field].ToString(), out value);
							if (panel.YScaleField.Count == 0)
							{
								values.Add(value);
							}
							else
							{
								if (panel.YScaleField.Contains(trendLine.Field))
								{
									values.Add(value);
								}
							}
						}
					}
				}
				// In depth mode the row values are thrown away and the range comes only from the
				// vol of the ask and bid entries; the rows are still scanned first, so candle
				// extremes are still computed.
				if (this.IsKlineOrDepth == "depth")
				{
					values.Clear();
					foreach (AskBidEntity ask in this.Asksum)
					{
						values.Add(ask.vol);
					}
					foreach (AskBidEntity bid in this.Bidsum)
					{
						values.Add(bid.vol);
					}
				}
				panel.MaxValue = CommonClass.GetHighValue(values);
				panel.MinValue = CommonClass.GetLowValue(values);
				// Both extremes being 0.0, as when nothing was collected or every cell failed to
				// parse, gives a default 0 to 100 range.
				if (panel.MaxValue == 0.0 && panel.MinValue == 0.0)
				{
					panel.MaxValue = 100.0;
					panel.MinValue = 0.0;
				}
				foreach (CandleSeries candle in candleValues.Keys)
				{
					candle.MaxRecord = CommonClass.GetHighRecord(candleValues[candle]);
					candle.MinRecord = CommonClass.GetLoweRecord(candleValues[candle]);
				}
				// On the line panel of a line chart the range is made symmetric around preClose
				// with a half-width of at least 0.4% of preClose and at least 0.07. With preClose
				// 10, max 10.02 and min 9.99, the larger distance 0.02 is below 0.04, so the range
				// becomes 9.93 to 10.07; with max 10.1 and min 9.95 it becomes 9.9 to 10.1.
				if (this.chartType == "line" && panel.PanelID == this.LinePanelID)
				{
					double above = panel.MaxValue - this.preClose;
					double below = this.preClose - panel.MinValue;
					double minRange = this.preClose * 0.004;
					if (Math.Max(above, below) < minRange || Math.Max(above, below) < 0.07)
					{
						panel.MaxValue = Math.Max(minRange, 0.07) + this.preClose;
						panel.MinValue = this.preClose - Math.Max(minRange, 0.07);
					}
					else
					{
						panel.MaxValue = Math.Max(above, below) + this.preClose;
						panel.MinValue = this.preClose - Math.Max(above, below);
					}
				}
				else
				{
					// Other panels are widened by about 2%: a max of 50 becomes 51, a min of 10
					// becomes about 9.80, and a min of -10 becomes -10.2. A negative max divided
					// by 1.02 also moves upward, while a bound of exactly zero stays at zero.
					panel.MaxValue = panel.MaxValue > 0.0 ? panel.MaxValue * 1.02 : panel.MaxValue / 1.02;
					panel.MinValue = panel.MinValue > 0.0 ? panel.MinValue / 1.02 : panel.MinValue * 1.02;
				}
			}
		}
		/// <summary>
		/// An unknown panelID is ignored without error, as in every panel setter below.
		/// </summary>
		public void SetInfoBombStyle(int panelID, Color bgColor, Color selectedColor, Color tipBgColor, Color tipTextColor)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				ChartPanel chartPanel = this.dicChartPanel[panelID];
				chartPanel.InfoBombColor = bgColor;
				chartPanel.InfoBombSelectedColor = selectedColor;
				chartPanel.InfoBombTipColor = tipBgColor;
				chartPanel.InfoBombTipTextColor = tipTextColor;
			}
		}
		/// <summary>
		/// The old pen is disposed before the new one replaces it; the int weight becomes the pen
		/// width.
		/// </summary>
		public void SetCrossHairStyle(int panelID, Color crossHairColor, int weight)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				ChartPanel chartPanel = this.dicChartPanel[panelID];
				chartPanel.CrossHair_Pen.Dispose();
				chartPanel.CrossHair_Pen = new Pen(crossHairColor, weight);
			}
		}
		/// <summary>
		/// Both brushes are replaced after disposing the old ones, while the font pen is recoloured
		/// in place. The Font object is stored as the same instance that was passed in.
		/// </summary>
		public void SetXTipStyle(int panelID, Color backColor, Color fontColor, Font xTipFont)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				this.dicChartPanel[panelID].Xtip_Brush.Dispose();
				this.dicChartPanel[panelID].Xtip_Brush = new SolidBrush(backColor);
				this.dicChartPanel[panelID].XTipFont_Brush.Dispose();
				this.dicChartPanel[panelID].XTipFont_Brush = new SolidBrush(fontColor);
				this.dicChartPanel[panelID].XTipFont = xTipFont;
				this.dicChartPanel[panelID].XTipFont_Pen.Color = fontColor;
			}
		}
		/// <summary>
		/// Same steps as SetXTipStyle, applied to the left Y tip.
		/// </summary>
		public void SetLeftYTipStyle(int panelID, Color backColor, Color fontColor, Font xTipFont)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				this.dicChartPanel[panelID].LeftyTip_Brush.Dispose();
				this.dicChartPanel[panelID].LeftyTip_Brush = new SolidBrush(backColor);
				this.dicChartPanel[panelID].LeftyTipFont_Brush.Dispose();
				this.dicChartPanel[panelID].LeftyTipFont_Brush = new SolidBrush(fontColor);
				this.dicChartPanel[panelID].LeftyTipFont = xTipFont;
				this.dicChartPanel[panelID].LeftTipFont_Pen.Color = fontColor;
			}
		}
		/// <summary>
		/// Same steps as SetXTipStyle, applied to the right Y tip.
		/// </summary>
		public void SetRightYTipStyle(int panelID, Color backColor, Color fontColor, Font xTipFont)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				this.dicChartPanel[panelID].RightyTip_Brush.Dispose();
				this.dicChartPanel[panelID].RightyTip_Brush = new SolidBrush(backColor);
				this.dicChartPanel[panelID].RightyTipFont_Brush.Dispose();
				this.dicChartPanel[panelID].RightyTipFont_Brush = new SolidBrush(fontColor);
				this.dicChartPanel[panelID].RightyTipFont = xTipFont;
				this.dicChartPanel[panelID].RightyTipFont_Pen.Color = fontColor;
			}
		}
		public void SetBackColor(int panelID, Color bgColor)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				this.dicChartPanel[panelID].BgBrush.Dispose();
				this.dicChartPanel[panelID].BgBrush = new SolidBrush(bgColor);
			}
		}
		/// <summary>
		/// A new Pen starts solid, so passing DashStyle.Custom leaves the border solid.
		/// </summary>
		public void SetBorderStyle(int panelID, Color borderColor, DashStyle dashStyle, int width)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				this.dicChartPanel[panelID].PanelBorder_Pen.Dispose();
				this.dicChartPanel[panelID].PanelBorder_Pen = new Pen(borderColor, width);
				if (dashStyle != DashStyle.Custom)
				{
					this.dicChartPanel[panelID].PanelBorder_Pen.DashStyle = dashStyle;
				}
			}
		}
		/// <summary>
		/// TitleHeight is the measured height of a single space in the new font plus 5 pixels.
		/// </summary>
		public void SetTitleStyle(int panelID, Color titleColor, Font titleFont)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				this.dicChartPanel[panelID].TitleFont_Brush.Dispose();
				this.dicChartPanel[panelID].TitleFont_Brush = new SolidBrush(titleColor);
				this.dicChartPanel[panelID].TitleFont = titleFont;
				this.dicChartPanel[panelID].TitleHeight = this.CreateGraphics().MeasureString(" ", titleFont).Height + 5f;
			}
		}
		/// <summary>
		/// The grid pen is changed in place rather than replaced.
		/// </summary>
		public void SetGridStyle(int panelID, Color gridColor, DashStyle dashStyle, bool showGrid, int width)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				this.dicChartPanel[panelID].Grid_Pen.Color = gridColor;
				this.dicChartPanel[panelID].Grid_Pen.DashStyle = dashStyle;
				this.dicChartPanel[panelID].ShowGrid = showGrid;
			}
		}
		/// <summary>
		/// ScaleX_Height is the measured text height times 1.2, truncated, plus 2; a 12-pixel
		/// height gives 14.4, then 14, then 16.
		/// </summary>
		public void SetXScaleStyle(int panelID, Color scaleColor, Color fontColor, Font scaleFont)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				this.dicChartPanel[panelID].XScalePen.Dispose();
				this.dicChartPanel[panelID].XScalePen = new Pen(scaleColor);
				this.dicChartPanel[panelID].CoordinateXFont_Brush.Dispose();
				this.dicChartPanel[panelID].CoordinateXFont_Brush = new SolidBrush(fontColor);
				this.dicChartPanel[panelID].CoordinateXFont = scaleFont;
				this.dicChartPanel[panelID].ScaleX_Height = (int)(this.CreateGraphics().MeasureString(" ", scaleFont).Height * 1.2) + 2;
			}
		}
		/// <summary>
		/// Same steps as the right-hand version, applied to the left Y scale pen and font.
		/// </summary>
		public void SetLeftYScaleStyle(int panelID, Color scaleColor, Color fontColor, Font scaleFont)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				this.dicChartPanel[panelID].LeftScalePen.Dispose();
				this.dicChartPanel[panelID].LeftScalePen = new Pen(scaleColor);
				this.dicChartPanel[panelID].LeftYFont_Brush.Dispose();
				this.dicChartPanel[panelID].LeftYFont_Brush = new SolidBrush(fontColor);
				this.dicChartPanel[panelID].LeftYFont = scaleFont;
			}
		}
		/// <summary>
		/// Same steps as the left-hand version, applied to the right Y scale pen and font.
		/// </summary>
		public void SetRightYScaleStyle(int panelID, Color scaleColor, Color fontColor, Font scaleFont)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				this.dicChartPanel[panelID].RightScalePen.Dispose();
				this.dicChartPanel[panelID].RightScalePen = new Pen(scaleColor);
				this.dicChartPanel[panelID].RightYFont_Brush.Dispose();
				this.dicChartPanel[panelID].RightYFont_Brush = new SolidBrush(fontColor);
				this.dicChartPanel[panelID].RightYFont = scaleFont;
			}
		}
		/// <summary>
		/// Every candle with a matching name on every panel is recoloured, not just the first one
		/// found.
		/// </summary>
		public void SetCandleStyle(string candleName, Color upColor, Color downColor, Color middleColor)
		{
			foreach (ChartPanel panel in this.dicChartPanel.Values)
			{
				foreach (CandleSeries candle in panel.CandleSeriesList)
				{
					if (candle.CandleName == candleName)
					{
						candle.Up_Color = upColor;
						candle.Down_Color = downColor;
						candle.Middle_Color = middleColor;
					}
				}
			}
		}
		/// <summary>
		/// The return stops the whole search at the first match, so only one histogram with this
		/// field is restyled across all panels, in dictionary enumeration order.
		/// </summary>
		public void SetHistogramStyle(string field, Color upColor, Color downColor, int width, bool lineStyle)
		{
			foreach (ChartPanel panel in this.dicChartPanel.Values)
			{
				foreach (HistogramSeries histogram in panel.HistoramSeriesList)
				{
					if (histogram.Field == field)
					{
						histogram.LineStyle = lineStyle;
						histogram.LineWidth = width;
						histogram.Up_LineColor = upColor;
						histogram.Down_lineColor = downColor;
						return;
					}
				}
			}
		}
		/// <summary>
		/// Searches only the given panel and stops at the first series with this field. Colours go
		/// through the series properties, while width and dash style are set directly on both pens,
		/// and DashStyle.Custom leaves the dash style unchanged.
		/// </summary>
		public void SetTrendLineStyle(string field, Color upLineColor, Color downLineColor, int width, DashStyle dashStyle, int panelID)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				ChartPanel chartPanel = this.dicChartPanel[panelID];
				foreach (TrendLineSeries trendLine in chartPanel.TrendLineSeriesList)
				{
					if (trendLine.Field == field)
					{
						trendLine.Up_LineColor = upLineColor;
						trendLine.Up_LinePen.Width = width;
						trendLine.Down_LineColor = downLineColor;
						trendLine.Down_linePen.Width = width;
						if (dashStyle != DashStyle.Custom)
						{
							trendLine.Up_LinePen.DashStyle = dashStyle;
							trendLine.Down_linePen.DashStyle = dashStyle;
						}
						return;
					}
				}
			}
		}
		/// <summary>
		/// New panels stack below the existing ones: top is the sum of their heights, computed from
		/// VerticalPercent and the current control height. With a height of 500 and one 60% panel,
		/// a new 40% panel gets top 300 and height 200. The ID comes from CommonClass.GetPanelID,
		/// and the indexer would overwrite any panel already stored under that ID.
		/// </summary>
		public int AddChartPanel(int verticalPercent)
		{
			int top = 0;
			foreach (ChartPanel panel in this.dicChartPanel.Values)
			{
				top += Convert.ToInt32(panel.VerticalPercent / 100.0 * base.Height);
			}
			int height = Convert.ToInt32(verticalPercent / 100.0 * base.Height);
			ChartPanel chartPanel = new ChartPanel();
			chartPanel.VerticalPercent = verticalPercent;
			chartPanel.PanelID = CommonClass.GetPanelID();
			chartPanel.RectPanel = new Rectangle(0, top, Width, height);
			this.dicChartPanel[chartPanel.PanelID] = chartPanel;
			return chartPanel.PanelID;
		}
		/// <summary>
		/// For an indicator panel of type BOLL, MACD, KDJ or EMA, the whole list for that type is
		/// cleared, including entries that belong to other panels. Other types leave the lists
		/// untouched, and an unknown ID does nothing.
		/// </summary>
		public void RemoveChartPanel(int panelID)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				ChartPanel chartPanel = this.dicChartPanel[panelID];
				if (chartPanel.PanelType == ChartPanelType.Indicator)
				{
					switch (chartPanel.Indictor)
					{
					case IndicatorType.BOLL:
						this.indBollList.Clear();
						break;
					case IndicatorType.MACD:
						this.indMacdList.Clear();
						break;
					case IndicatorType.KDJ:
						this.indStochasticOscillatorList.Clear();
						break;
					case IndicatorType.EMA:
						this.indExponentialMovingAverageList.Clear();
						break;
					}
				}
				this.dicChartPanel.Remove(panelID);
			}
		}
		/// <summary>
		/// Returns null if any field name is null, if any of the four columns already exists in
		/// dtAllMsg, or if the panel is unknown. As a result, two candles can never share price
		/// columns. On success it adds the four columns, registers them in YScaleField, and sets
		/// the defaults of red for up and green for down.
		/// </summary>
		public CandleSeries AddCandle(string candleName, string openfield, string highfield, string lowfield, string closefield, int panelID, bool displayTitleField)
		{
			CandleSeries result;
			if (openfield == null || highfield == null || lowfield == null || closefield == null)
			{
				result = null;
			}
			else
			{
				if (this.dtAllMsg.Columns.Contains(openfield) || this.dtAllMsg.Columns.Contains(highfield) || this.dtAllMsg.Columns.Contains(lowfield) || this.dtAllMsg.Columns.Contains(closefield))
				{
					result = null;
				}
				else
				{
					if (!this.dicChartPanel.ContainsKey(panelID))
					{
						result = null;
					}
					else
					{
						ChartPanel chartPanel = this.dicChartPanel[panelID];
						CandleSeries candleSeries = new CandleSeries();
						candleSeries.CandleName = candleName;
						candleSeries.OpenField = openfield;
						candleSeries.HighField = highfield;
						candleSeries.LowField = lowfield;
						candleSeries.CloseField = closefield;
						chartPanel.YScaleField.Add(openfield);
						chartPanel.YScaleField.Add(highfield);
						chartPanel.YScaleField.Add(lowfield);
						chartPanel.YScaleField.Add(closefield);
						candleSeries.Down_Color = Color.Green;
						candleSeries.Up_Color = Color.Red;
						candleSeries.DisplayTitleField = displayTitleField;
						DataColumn openColumn = new DataColumn(openfield);
						DataColumn highColumn = new DataColumn(highfield);
						DataColumn lowColumn = new DataColumn(lowfield);
						DataColumn closeColumn = new DataColumn(closefield);
						this.dtAllMsg.Columns.Add(openColumn);
						this.dtAllMsg.Columns.Add(highColumn);
						this.dtAllMsg.Columns.Add(lowColumn);
						this.dtAllMsg.Columns.Add(closeColumn);
						chartPanel.CandleSeriesList.Add(candleSeries);
						result = candleSeries;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Unlike AddCandle, it does no checks and adds no columns, and an unknown panelID throws
		/// from the dictionary indexer. The four columns must already exist before
		/// setVisibleExtremeValue reads the rows.
		/// </summary>
		public CandleSeries AddVolCandle(string candleName, string openfield, string highfield, string lowfield, string closefield, int panelID, bool displayTitleField)
		{
			ChartPanel chartPanel = this.dicChartPanel[panelID];
			CandleSeries candleSeries = new CandleSeries();
			candleSeries.CandleName = candleName;
			candleSeries.OpenField = openfield;
			candleSeries.HighField = highfield;
			candleSeries.LowField = lowfield;
			candleSeries.CloseField = closefield;
			chartPanel.YScaleField.Add(openfield);
			chartPanel.YScaleField.Add(highfield);
			chartPanel.YScaleField.Add(lowfield);
			chartPanel.YScaleField.Add(closefield);
			candleSeries.Down_Color = Color.Green;
			candleSeries.Up_Color = Color.Red;
			candleSeries.DisplayTitleField = displayTitleField;
			chartPanel.CandleSeriesList.Add(candleSeries);
			return candleSeries;
		}
		/// <summary>
		/// The column is created only if it is missing, so several histograms can share a field.
		/// Any panel that does not exist yields null.
		/// </summary>
		public HistogramSeries AddHistogram(string field, string displayName, string relateCandleName, int panelID)
		{
			HistogramSeries result;
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				ChartPanel chartPanel = this.dicChartPanel[panelID];
				HistogramSeries histogramSeries = new HistogramSeries();
				histogramSeries.Up_LineColor = ColorTranslator.FromHtml("#d90019");
				histogramSeries.RelateCandleName = relateCandleName;
				histogramSeries.Down_lineColor = ColorTranslator.FromHtml("#49c043");
				chartPanel.YScaleField.Add(field);
				histogramSeries.Field = field;
				histogramSeries.DisplayName = displayName;
				chartPanel.HistoramSeriesList.Add(histogramSeries);
				if (!this.dtAllMsg.Columns.Contains(field))
				{
					DataColumn column = new DataColumn(field);
					this.dtAllMsg.Columns.Add(column);
				}
				result = histogramSeries;
			}
			else
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// DisplayName is set only for a non-empty name; otherwise the series keeps its own
		/// default. An existing column is reused rather than rejected.
		/// </summary>
		public TrendLineSeries AddTrendLine(string field, string displayName, int panelID)
		{
			TrendLineSeries result;
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				ChartPanel chartPanel = this.dicChartPanel[panelID];
				TrendLineSeries trendLineSeries = new TrendLineSeries();
				trendLineSeries.Up_LineColor = Color.Yellow;
				trendLineSeries.Down_LineColor = Color.Yellow;
				trendLineSeries.Field = field;
				chartPanel.YScaleField.Add(field);
				if (displayName != null && displayName.Length > 0)
				{
					trendLineSeries.DisplayName = displayName;
				}
				chartPanel.TrendLineSeriesList.Add(trendLineSeries);
				if (!this.dtAllMsg.Columns.Contains(field))
				{
					DataColumn column = new DataColumn(field);
					this.dtAllMsg.Columns.Add(column);
				}
				result = trendLineSeries;
			}
			else
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// Rejects a field that already has a column, and AddTrendLine then creates that column.
		/// The indicator reads and writes through the same dtAllMsg table. Note that this method
		/// takes target before cycle.
		/// </summary>
		public IndicatorSimpleMovingAverage AddSimpleMovingAverage(string field, string displayName, string target, int cycle, int panelID)
		{
			IndicatorSimpleMovingAverage result;
			if (field == null || this.dtAllMsg.Columns.Contains(field))
			{
				result = null;
			}
			else
			{
				if (!this.dicChartPanel.ContainsKey(panelID))
				{
					result = null;
				}
				else
				{
					ChartPanel chartPanel = this.dicChartPanel[panelID];
					IndicatorSimpleMovingAverage indicatorSimpleMovingAverage = new IndicatorSimpleMovingAverage();
					indicatorSimpleMovingAverage.Target = target;
					indicatorSimpleMovingAverage.Cycle = cycle;
					indicatorSimpleMovingAverage.DataSource = this.dtAllMsg;
					indicatorSimpleMovingAverage.TrendLineSeries = this.AddTrendLine(field, displayName, panelID);
					indicatorSimpleMovingAverage.PanelID = panelID;
					this.indSimpleMovingAverageList.Add(indicatorSimpleMovingAverage);
					result = indicatorSimpleMovingAverage;
				}
			}
			return result;
		}
		/// <summary>
		/// Same checks as AddSimpleMovingAverage, but this method takes cycle before target.
		/// </summary>
		public IndicatorExponentialMovingAverage AddExponentialMovingAverage(string field, string displayName, int cycle, string target, int panelID)
		{
			IndicatorExponentialMovingAverage result;
			if (field == null || this.dtAllMsg.Columns.Contains(field))
			{
				result = null;
			}
			else
			{
				if (!this.dicChartPanel.ContainsKey(panelID))
				{
					result = null;
				}
				else
				{
					ChartPanel chartPanel = this.dicChartPanel[panelID];
					IndicatorExponentialMovingAverage indicatorExponentialMovingAverage = new IndicatorExponentialMovingAverage();
					indicatorExponentialMovingAverage.Cycle = cycle;
					indicatorExponentialMovingAverage.Target = target;
					indicatorExponentialMovingAverage.DataSource = this.dtAllMsg;
					indicatorExponentialMovingAverage.TrendLineSeries = this.AddTrendLine(field, displayName, panelID);
					indicatorExponentialMovingAverage.PanelID = panelID;
					this.indExponentialMovingAverageList.Add(indicatorExponentialMovingAverage);
					result = indicatorExponentialMovingAverage;
				}
			}
			return result;
		}
		/// <summary>
		/// No column or duplicate checks are made here; the indicator is added to its list before
		/// it is filled in. Each SetTrendLineStyle call runs right after its AddTrendLine because
		/// it styles the first series on the panel with that field. If the panel already had a
		/// series with the same field, that older series gets the colour instead.
		/// </summary>
		public IndicatorStochasticOscillator AddStochasticOscillator(string k, string d, string j, int kPeriod, string close, string high, string low, int panelID)
		{
			IndicatorStochasticOscillator result;
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				ChartPanel chartPanel = this.dicChartPanel[panelID];
				IndicatorStochasticOscillator indicatorStochasticOscillator = new IndicatorStochasticOscillator();
				this.indStochasticOscillatorList.Add(indicatorStochasticOscillator);
				indicatorStochasticOscillator.DataSource = this.dtAllMsg;
				indicatorStochasticOscillator.Close = close;
				indicatorStochasticOscillator.High = high;
				indicatorStochasticOscillator.Low = low;
				indicatorStochasticOscillator.KPeriods = kPeriod;
				indicatorStochasticOscillator.PanelID = panelID;
				indicatorStochasticOscillator.TlsK = this.AddTrendLine(k, k, panelID);
				this.SetTrendLineStyle(k, Color.White, Color.White, 1, DashStyle.Solid, panelID);
				indicatorStochasticOscillator.TlsD = this.AddTrendLine(d, d, panelID);
				this.SetTrendLineStyle(d, Color.Yellow, Color.Yellow, 1, DashStyle.Solid, panelID);
				indicatorStochasticOscillator.TlsJ = this.AddTrendLine(j, j, panelID);
				this.SetTrendLineStyle(j, Color.FromArgb(255, 0, 255), Color.FromArgb(255, 0, 255), 1, DashStyle.Solid, panelID);
				result = indicatorStochasticOscillator;
			}
			else
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// SetHistogramStyle searches all panels, so an earlier histogram with the same field on
		/// another panel would receive the red and sky-blue style instead. The two EMA columns are
		/// added to dtAllMsg before DataSource is assigned.
		/// </summary>
		public IndicatorMACD AddMacd(string macd, string diff, string dea, string close, int longCycle, int shortCycle, int signalPeriods, int panelID)
		{
			IndicatorMACD result;
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				IndicatorMACD indicatorMACD = new IndicatorMACD();
				indicatorMACD.LongCycle = longCycle;
				indicatorMACD.ShortCycle = shortCycle;
				indicatorMACD.SignalPeriods = signalPeriods;
				indicatorMACD.HsMACD = this.AddHistogram(macd, macd, null, panelID);
				this.SetHistogramStyle(macd, Color.Red, Color.SkyBlue, 1, true);
				indicatorMACD.TlsDiff = this.AddTrendLine(diff, diff, panelID);
				this.SetTrendLineStyle(diff, Color.White, Color.White, 1, DashStyle.Solid, panelID);
				indicatorMACD.TlsDea = this.AddTrendLine(dea, dea, panelID);
				this.SetTrendLineStyle(dea, Color.Yellow, Color.Yellow, 1, DashStyle.Solid, panelID);
				indicatorMACD.Close = close;
				this.dtAllMsg.Columns.Add(indicatorMACD.LongCycleEMA);
				this.dtAllMsg.Columns.Add(indicatorMACD.ShortCycleEMA);
				indicatorMACD.DataSource = this.dtAllMsg;
				indicatorMACD.PanelID = panelID;
				this.indMacdList.Add(indicatorMACD);
				result = indicatorMACD;
			}
			else
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// isOverlay and indicatorOnPanelID are updated even for types that fall to the default
		/// branch, which adds nothing. Adding the same type twice creates two entries.
		/// </summary>
		public void AddIndicator(IndicatorType indicatorType, int panelID)
		{
			if (Array.IndexOf<int>(this.overlays, (int)indicatorType) >= 0)
			{
				this.isOverlay = true;
			}
			else
			{
				this.isOverlay = false;
			}
			this.indicatorOnPanelID = panelID;
			switch (indicatorType)
			{
			case IndicatorType.MACD:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new MacdInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.KDJ:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new KdjInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.BOLL:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new BollInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.AVL:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new AvlInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.TRIX:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new TrixInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.EMA:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new EmaInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.VWAP:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new VwapInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.StochRSI:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new StochRsiInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.WR:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new WrInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.EMV:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new EmvInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.RSI:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new RsiInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.OBV:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new ObvInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.MTM:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new MtmInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.DMI:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new DmiInd(),
					type = indicatorType
				});
				return;
			case IndicatorType.CCI:
				this.indicators.Add(new IndEntity
				{
					panelID = panelID,
					ind = new CciInd(),
					type = indicatorType
				});
				return;
			default:
				return;
			}
		}
		/// <summary>
		/// Removes every entry of this type on all panels, plus each panel's title fields whose
		/// Field equals the enum name, and then redraws.
		/// </summary>
		public void RemoveIndicator(IndicatorType type)
		{
			this.indicators = (from a in this.indicators
			where a.type != type
			select a).ToList<IndEntity>();
			foreach (ChartPanel panel in this.dicChartPanel.Values)
			{
				panel.TitleFieldList = (from x in panel.TitleFieldList
				where x.Field != type.ToString()
				select x).ToList<TitleField>();
			}
			this.RefreshGraph();
		}
		/// <summary>
		/// Creates three trend lines, coloured white, yellow and magenta, each styled right after
		/// it is created, so the same first-match rule as AddStochasticOscillator applies.
		/// </summary>
		public IndicatorBollingerBands AddBollingerBands(string mid, string up, string down, string close, int periods, int standardDeviations, int panelID)
		{
			IndicatorBollingerBands result;
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				IndicatorBollingerBands indicatorBollingerBands = new IndicatorBollingerBands();
				indicatorBollingerBands.TlsM = this.AddTrendLine(mid, mid, panelID);
				this.SetTrendLineStyle(mid, Color.White, Color.White, 1, DashStyle.Solid, panelID);
				indicatorBollingerBands.TlsU = this.AddTrendLine(up, up, panelID);
				this.SetTrendLineStyle(up, Color.Yellow, Color.Yellow, 1, DashStyle.Solid, panelID);
				indicatorBollingerBands.TlsD = this.AddTrendLine(down, down, panelID);
				this.SetTrendLineStyle(down, Color.FromArgb(255, 0, 255), Color.FromArgb(255, 0, 255), 1, DashStyle.Solid, panelID);
				indicatorBollingerBands.Close = close;
				indicatorBollingerBands.DataSource = this.dtAllMsg;
				indicatorBollingerBands.Periods = periods;
				indicatorBollingerBands.StandardDeviations = standardDeviations;
				indicatorBollingerBands.PanelID = panelID;
				this.indBollList.Add(indicatorBollingerBands);
				result = indicatorBollingerBands;
			}
			else
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// Clears the selection flag on every series of every panel and drops the selected object.
		/// </summary>
		public void ClearSelectObj()
		{
			foreach (ChartPanel panel in this.dicChartPanel.Values)
			{
				foreach (CandleSeries candle in panel.CandleSeriesList)
				{
					candle.HasSelect = false;
				}
				foreach (HistogramSeries histogram in panel.HistoramSeriesList)
				{
					histogram.HasSelect = false;
				}
				foreach (TrendLineSeries trendLine in panel.TrendLineSeriesList)
				{
					trendLine.HasSelect = false;
				}
			}
			this.selectedObject = null;
		}
		/// <summary>
		/// Signals are grouped by timeKey, and one key can hold several signals, which are kept in
		/// the order they were added.
		/// </summary>
		public SignalSeries AddSignal(int panelID, string timeKey, SignalType st, Color stColor, double value, bool canDrag)
		{
			SignalSeries result;
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				ChartPanel chartPanel = this.dicChartPanel[panelID];
				SignalSeries signalSeries = new SignalSeries(value, st, stColor, canDrag);
				if (!chartPanel.SignalSeriesDic.ContainsKey(timeKey))
				{
					chartPanel.SignalSeriesDic[timeKey] = new List<SignalSeries>();
				}
				chartPanel.SignalSeriesDic[timeKey].Add(signalSeries);
				result = signalSeries;
			}
			else
			{
				result = null;
			}
			return result;
		}
		/// <summary>
		/// Removes every signal under the key at once; unknown panels or keys do nothing.
		/// </summary>
		public void RemoveSignal(int panelID, string timeKey)
		{
			if (this.dicChartPanel.ContainsKey(panelID))
			{
				ChartPanel chartPanel = this.dicChartPanel[panelID];
				if (chartPanel.SignalSeriesDic.ContainsKey(timeKey))
				{
					chartPanel.SignalSeriesDic.Remove(timeKey);
				}
			}
		}
	}
}
