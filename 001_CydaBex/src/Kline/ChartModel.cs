/*
 * Describes a price chart as plain data: enums pick marker shapes, bar intervals, indicator kinds
 * and panel kinds, and ChartPanel holds one horizontal band's value range, its series lists and
 * its pens, brushes and fonts. Series objects do not hold values. They carry field names, and the
 * MACD, Bollinger and KDJ settings classes pair such names with a DataTable and their periods.
 * Where a series exposes both a colour and its pen or brush, the colour setter writes the new
 * colour into them so they stay matched. All ChartPanel instances share one static font, while
 * each panel builds its own pens and brushes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CydaBex.Kline
{
    public enum SignalType { UpArrow, DownArrow, UpArrowWithOutTail, DownArrowWithOutTail, LeftArrow, RightArrow }

    /// <summary>
    /// CommonClass.GetCalenderFormatTimeKey turns a yyyyMMddHHmmss key into "MM-dd HH:mm" for
    /// Minute and into "yyyy-MM-dd" for Day and Week, so a Week chart's time scale shows dates
    /// only.
    /// </summary>
    public enum IntervalType { Minute, Day, Week }

    /// <summary>
    /// Order matters: the overlay indicators (drawn on the price panel) are BOLL to VWAP.
    /// </summary>
    public enum IndicatorType { MACD, KDJ, BOLL, AVL, TRIX, EMA, VWAP, StochRSI, WR, EMV, RSI, OBV, MTM, DMI, CCI }

    public enum ChartPanelType { K, VOL, Indicator, Line, Candle }

    /// <summary>
    /// An indicator switched on for a panel.
    /// </summary>
    public class IndEntity
    {
        public int panelID;
        public Indicator ind;
        public IndicatorType type;
    }

    /// <summary>
    /// One book level (price, quantity); in Asksum / Bidsum the quantity is cumulative.
    /// </summary>
    public class AskBidEntity
    {
        public double price;
        public double vol;
    }

    /// <summary>
    /// A text shown after a panel's title; Field names its source (a series field or an indicator type).
    /// </summary>
    public class TitleField
    {
        public string Field { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// White unless the creator supplies a colour for the field.
        /// </summary>
        public Color FieldColor { get; set; } = Color.White;
    }

    /// <summary>
    /// A horizontal band of the chart with its own value range, series and look.
    /// </summary>
    public class ChartPanel
    {
        /// <summary>
        /// Static and created once, so every panel's title, scale and tip fonts below point at this
        /// same object until replaced; disposing it through one panel's property would affect all
        /// panels.
        /// </summary>
        private static readonly Font ScaleFont = new Font("宋体", 9f);
        public int PanelID { get; set; }
        public int VerticalPercent { get; set; }
        public Rectangle RectPanel { get; set; }
        public ChartPanelType PanelType { get; set; } = ChartPanelType.Indicator;
        public IndicatorType Indictor { get; set; }
        /// <summary>
        /// With the Minute default the time scale shows month, day and clock time, not the year.
        /// </summary>
        public IntervalType Interval { get; set; } = IntervalType.Minute;
        public string Title { get; set; } = string.Empty;
        /// <summary>decimals of the Y scale</summary>
        public int Digit { get; set; } = 2;
        /// <summary>number of grid lines between the bottom and the top</summary>
        public int Tick { get; set; } = 3;
        /// <summary>
        /// Together with MinValue, this sets the value range that this panel's series are plotted
        /// against; nothing here keeps the two ordered.
        /// </summary>
        public double MaxValue { get; set; }
        public double MinValue { get; set; }
        public List<string> YScaleField { get; set; } = new List<string>();
        public List<CandleSeries> CandleSeriesList { get; set; } = new List<CandleSeries>();
        public List<HistogramSeries> HistoramSeriesList { get; set; } = new List<HistogramSeries>();
        public List<TrendLineSeries> TrendLineSeriesList { get; set; } = new List<TrendLineSeries>();
        public List<TitleField> TitleFieldList { get; set; } = new List<TitleField>();
        public Dictionary<string, List<SignalSeries>> SignalSeriesDic { get; set; } = new Dictionary<string, List<SignalSeries>>();
        /// <summary>
        /// An empty string means no field is named for info markers on this panel.
        /// </summary>
        public string InfoBombField { get; set; } = string.Empty;
        public Color InfoBombColor { get; set; } = Color.Orange;
        public Color InfoBombSelectedColor { get; set; } = Color.Yellow;
        public Color InfoBombTipColor { get; set; } = Color.FromArgb(60, 60, 60);
        public Color InfoBombTipTextColor { get; set; } = Color.White;
        public bool ShowGrid { get; set; } = true;
        public float TitleHeight { get; set; } = 20f;
        /// <summary>height of the time scale under the panel; the bottom panel gets one by default</summary>
        public int ScaleX_Height { get; set; }
        /// <summary>
        /// Unlike the fonts, every pen and brush here is a new object per panel, so changing one
        /// panel's Grid_Pen colour or dash style leaves other panels as they are.
        /// </summary>
        public Brush BgBrush { get; set; } = new SolidBrush(Color.Black);
        public Pen PanelBorder_Pen { get; set; } = new Pen(Color.FromArgb(70, 70, 70));
        /// <summary>
        /// Dashed, and close to the black background, so grid lines stay faint behind the series.
        /// </summary>
        public Pen Grid_Pen { get; set; } = new Pen(Color.FromArgb(50, 50, 50)) { DashStyle = DashStyle.Dash };
        public Pen CrossHair_Pen { get; set; } = new Pen(Color.FromArgb(200, 200, 200));
        public Font TitleFont { get; set; } = ScaleFont;
        public Brush TitleFont_Brush { get; set; } = new SolidBrush(Color.FromArgb(207, 207, 207));
        public Pen XScalePen { get; set; } = new Pen(Color.FromArgb(90, 90, 90));
        public Font CoordinateXFont { get; set; } = ScaleFont;
        public Brush CoordinateXFont_Brush { get; set; } = new SolidBrush(Color.FromArgb(183, 183, 183));
        public Pen LeftScalePen { get; set; } = new Pen(Color.FromArgb(90, 90, 90));
        public Font LeftYFont { get; set; } = ScaleFont;
        public Brush LeftYFont_Brush { get; set; } = new SolidBrush(Color.FromArgb(183, 183, 183));
        public Pen RightScalePen { get; set; } = new Pen(Color.FromArgb(90, 90, 90));
        public Font RightYFont { get; set; } = ScaleFont;
        public Brush RightYFont_Brush { get; set; } = new SolidBrush(Color.FromArgb(183, 183, 183));
        public Brush Xtip_Brush { get; set; } = new SolidBrush(Color.FromArgb(0, 0, 128));
        public Brush XTipFont_Brush { get; set; } = new SolidBrush(Color.White);
        public Font XTipFont { get; set; } = ScaleFont;
        public Pen XTipFont_Pen { get; set; } = new Pen(Color.White);
        public Brush LeftyTip_Brush { get; set; } = new SolidBrush(Color.FromArgb(0, 0, 128));
        public Brush LeftyTipFont_Brush { get; set; } = new SolidBrush(Color.White);
        public Font LeftyTipFont { get; set; } = ScaleFont;
        public Pen LeftTipFont_Pen { get; set; } = new Pen(Color.White);
        public Brush RightyTip_Brush { get; set; } = new SolidBrush(Color.FromArgb(0, 0, 128));
        public Brush RightyTipFont_Brush { get; set; } = new SolidBrush(Color.White);
        public Font RightyTipFont { get; set; } = ScaleFont;
        public Pen RightyTipFont_Pen { get; set; } = new Pen(Color.White);
    }

    public class CandleSeries
    {
        public string CandleName { get; set; }
        /// <summary>
        /// OpenField, HighField, LowField and CloseField each hold a field name, not a price.
        /// </summary>
        public string OpenField { get; set; }
        public string HighField { get; set; }
        public string LowField { get; set; }
        public string CloseField { get; set; }
        /// <summary>
        /// Defaults colour rising bars red and falling bars green; Middle_Color is the third body
        /// colour, white by default.
        /// </summary>
        public Color Up_Color { get; set; } = Color.Red;
        public Color Down_Color { get; set; } = Color.Green;
        public Color Middle_Color { get; set; } = Color.White;
        /// <summary>wick pen; null draws the wick in the body colour</summary>
        public Pen MiddleLine_Pen { get; set; }
        public bool DisplayTitleField { get; set; }
        public bool HasSelect { get; set; }
        /// <summary>row of the highest / lowest visible price, -1 when none</summary>
        public int MaxRecord { get; set; } = -1;
        public int MinRecord { get; set; } = -1;
    }

    public class HistogramSeries
    {
        /// <summary>
        /// Backing fields for the colour properties; these are only updated through the setters,
        /// which also recolour the matching pen and brush.
        /// </summary>
        private Color upLineColor = Color.Red;
        private Color downLineColor = Color.Green;
        public string Field { get; set; }
        public string DisplayName { get; set; }
        public string RelateCandleName { get; set; }
        /// <summary>true: a line per bar; false: a block per bar</summary>
        public bool LineStyle { get; set; }
        public int LineWidth { get; set; } = 1;
        public bool HasSelect { get; set; }
        /// <summary>
        /// Get-only and built once per series, so their colour changes only through Up_LineColor
        /// and Down_lineColor; setting Up_Pen.Color directly would leave Up_LineColor reporting the
        /// old colour.
        /// </summary>
        public Pen Up_Pen { get; } = new Pen(Color.Red);
        public Pen Down_Pen { get; } = new Pen(Color.Green);
        public SolidBrush Up_LineBrush { get; } = new SolidBrush(Color.Red);
        public SolidBrush Down_lineBrush { get; } = new SolidBrush(Color.Green);
        public Color Up_LineColor
        {
            get { return upLineColor; }
            // Keeps the property, the pen and the brush on one colour: after Up_LineColor = Blue,
            // Up_Pen and Up_LineBrush both draw blue.
            set { upLineColor = value; Up_Pen.Color = value; Up_LineBrush.Color = value; }
        }
        public Color Down_lineColor
        {
            get { return downLineColor; }
            set { downLineColor = value; Down_Pen.Color = value; Down_lineBrush.Color = value; }
        }
    }

    public class TrendLineSeries
    {
        /// <summary>
        /// Up and down both default to yellow, so a trend line is a single colour until one of the
        /// setters is used.
        /// </summary>
        private Color upLineColor = Color.Yellow;
        private Color downLineColor = Color.Yellow;
        public string Field { get; set; }
        public string DisplayName { get; set; } = string.Empty;
        public bool HasSelect { get; set; }
        public Pen Up_LinePen { get; } = new Pen(Color.Yellow);
        public Pen Down_linePen { get; } = new Pen(Color.Yellow);
        /// <summary>
        /// Only the up side has a brush; Down_LineColor's setter therefore updates only the backing
        /// field and Down_linePen.
        /// </summary>
        public SolidBrush Up_LineBrush { get; } = new SolidBrush(Color.Yellow);
        public Color Up_LineColor
        {
            get { return upLineColor; }
            set { upLineColor = value; Up_LinePen.Color = value; Up_LineBrush.Color = value; }
        }
        public Color Down_LineColor
        {
            get { return downLineColor; }
            set { downLineColor = value; Down_linePen.Color = value; }
        }
    }

    /// <summary>
    /// MACD settings as ChartGraph.AddMacd records them (histogram, DIFF and DEA series, EMA columns).
    /// </summary>
    public class IndicatorMACD : Indicator
    {
        /// <summary>
        /// Defaults 26 / 12 / 9. CommonClass.CalculateExponentialMovingAvg computes (2·value +
        /// (cycle−1)·prev) / (cycle+1). For cycle 12, previous EMA 10 and close 13, that gives (26
        /// + 110) / 13 ≈ 10.46. Row 0, or a previous cell that does not parse, returns the close
        /// unchanged.
        /// </summary>
        public int LongCycle { get; set; } = 26;
        public int ShortCycle { get; set; } = 12;
        public int SignalPeriods { get; set; } = 9;
        public HistogramSeries HsMACD { get; set; }
        public TrendLineSeries TlsDiff { get; set; }
        public TrendLineSeries TlsDea { get; set; }
        public string Close { get; set; }
        /// <summary>
        /// Each instance gets a new GUID string here, fixed for its lifetime, so the EMA column
        /// names of two MACD instances on one table never collide.
        /// </summary>
        public string LongCycleEMA { get; } = CommonClass.GetGuid();
        public string ShortCycleEMA { get; } = CommonClass.GetGuid();
        public DataTable DataSource { get; set; }
    }

    /// <summary>
    /// Bollinger settings as ChartGraph.AddBollingerBands records them.
    /// </summary>
    public class IndicatorBollingerBands : Indicator
    {
        public TrendLineSeries TlsM { get; set; }
        public TrendLineSeries TlsU { get; set; }
        public TrendLineSeries TlsD { get; set; }
        public string Close { get; set; }
        public DataTable DataSource { get; set; }
        /// <summary>
        /// Periods and StandardDeviations have no default and start at 0.
        /// CommonClass.CalcuteSimpleMovingAvg returns IndicatorSimpleMovingAverage.NULL for any
        /// cycle ≤ 0 and for rows before cycle−1. With cycle 20, rows 0–18 get NULL, and row 19
        /// averages rows 0–19.
        /// </summary>
        public int Periods { get; set; }
        public int StandardDeviations { get; set; }
    }

    /// <summary>
    /// KDJ settings as ChartGraph.AddStochasticOscillator records them.
    /// </summary>
    public class IndicatorStochasticOscillator : Indicator
    {
        public DataTable DataSource { get; set; }
        public string Close { get; set; }
        public string High { get; set; }
        public string Low { get; set; }
        /// <summary>
        /// No default; 0 unless ChartGraph.AddStochasticOscillator or another creator sets it.
        /// </summary>
        public int KPeriods { get; set; }
        public TrendLineSeries TlsK { get; set; }
        public TrendLineSeries TlsD { get; set; }
        public TrendLineSeries TlsJ { get; set; }
    }
}
