/*
 * Holds one market row for a symbol, with quote, price range, volume, turnover and selection data,
 * kept in EntityColAll.ListCollection and ListPortfoliosCollection. Every property reads and
 * writes its own backing field with no checks and no derived values. Whoever fills a row must
 * therefore set related fields such as HighLow or MarketValue itself.
 */
namespace CydaBex.Entity
{
    /// <summary>
    /// Field types differ by purpose: prices and money are decimal, AvgQty, TurnoverRate and Volume
    /// are double, and Total and Circulation are long. Arithmetic across them needs explicit casts.
    /// </summary>
    public class EntityCollection
    {
        /// <summary>
        /// Both event strings start as null, unlike the numeric fields, which start at zero.
        /// </summary>
        private string _eventType;
        private string _eventTime;

        public double AvgQty
        {
            get { return _avgQty; }
            set { _avgQty = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        /// <summary>
        /// RowNum defaults to 0 and IsSelected to false, and nothing here changes them when other
        /// fields change.
        /// </summary>
        public int RowNum
        {
            get { return _rowNum; }
            set { _rowNum = value; }
        }

        public decimal CirculationValue
        {
            get { return _circulationValue; }
            set { _circulationValue = value; }
        }


        public long Circulation
        {
            get { return _circulation; }
            set { _circulation = value; }
        }

        public int ActiveSell
        {
            get { return _activeSell; }
            set { _activeSell = value; }
        }

        public int ActiveBuy
        {
            get { return _activeBuy; }
            set { _activeBuy = value; }
        }
        public string EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        /// <summary>
        /// EventTime is kept as a string, with no TimeHelper conversion like the long time setters
        /// in the other entity files.
        /// </summary>
        public string EventTime
        {
            get { return _eventTime; }
            set { _eventTime = value; }
        }

        /// <summary>
        /// Defaults to 0 rather than the -2 sentinel that EntityDealOrder uses for its trade id.
        /// </summary>
        public long LastTradeId
        {
            get { return _lasttradeId; }
            set { _lasttradeId = value; }
        }

        public decimal High
        {
            get { return _high; }
            set { _high = value; }
        }

        public decimal Low
        {
            get { return _low; }
            set { _low = value; }
        }
        public int ProductType
        {
            get { return _productType; }
            set { _productType = value; }
        }

        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public decimal Close
        {
            get { return _close; }
            set { _close = value; }
        }
        /// <summary>
        /// HighLow and Mixed are stored values, not computed from High, Low, Close or PreClose.
        /// </summary>
        public decimal HighLow
        {
            get { return _highLow; }
            set { _highLow = value; }
        }
        public decimal Mixed
        {
            get { return _mixed; }
            set { _mixed = value; }
        }
        public decimal PreClose
        {
            get { return _preClose; }
            set { _preClose = value; }
        }
        public decimal Open
        {
            get { return _open; }
            set { _open = value; }
        }
        public decimal MaxPrice
        {
            get { return _maxPrice; }
            set { _maxPrice = value; }
        }
        public decimal MinPrice
        {
            get { return _minPrice; }
            set { _minPrice = value; }
        }
        public double TurnoverRate
        {
            get { return _turnoverRate; }
            set { _turnoverRate = value; }
        }
        /// <summary>
        /// Volume is a double while TradedMoney is decimal. Converting between them needs a cast,
        /// and double cannot hold every decimal value exactly.
        /// </summary>
        public double Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }

        public decimal TradedMoney
        {
            get { return _tradeMoney; }
            set { _tradeMoney = value; }
        }
        public long Total
        {
            get { return _total; }
            set { _total = value; }
        }
        public decimal MarketValue
        {
            get { return _marketValue; }
            set { _marketValue = value; }
        }

        /// <summary>
        /// The explicit = 0 initializers match the defaults the runtime already gives these fields.
        /// </summary>
        private long _lasttradeId;
        private int _activeSell;
        private int _activeBuy;
        private int _rowNum;
        private double _avgQty;
        private string _symbol;
        private string _name;
        private decimal _close = 0;
        private decimal _highLow = 0;
        private decimal _mixed = 0;
        private decimal _preClose = 0;
        private decimal _open = 0;
        private decimal _maxPrice = 0;
        private decimal _minPrice = 0;
        private double _turnoverRate = 0;
        private double _volume = 0;
        private decimal _tradeMoney = 0;
        private long _total = 0;
        private long _circulation = 0;
        private decimal _high;
        private decimal _low;
        private decimal _marketValue;
        private int _productType;
        private decimal _circulationValue;
        private bool _isSelected;
    }
}
