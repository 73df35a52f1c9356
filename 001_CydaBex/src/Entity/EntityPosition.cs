/*
 * Holds one holding of a product for a user. Whenever free, freeze, locked or withDrawing is set,
 * AllPosition is recomputed as the sum of the four current values, so setting them in any order
 * ends with the right total. The price, cost, market value, profit and percent fields are stored
 * as given and never derived here.
 */
namespace CydaBex.Entity
{
    public class EntityPosition
    {
        private string _productSymbol;

        private string _productName;

        private int _ipoing;

        private int _free;

        private int _uid;

        private string _desc;

        private string _productPic;

        private decimal _price;

        private int _freeze;

        private bool _active;

        private int _storage;

        private int _locked;

        private int _allPosition;

        private int _ipoable;

        private decimal _cost;
        private decimal _costPrice;

        private decimal _eodPnl;

        private bool _offMarket;

        /// <summary>
        /// marketValue, percent and profitLoss are plain fields that do not update when price or
        /// quantities change.
        /// </summary>
        private decimal _marketValue;

        private decimal _percent;

        private decimal _profitLoss;
        private int _withDrawing;

        /// <summary>
        /// This setter overwrites the sum, but the next write to free, freeze, locked or
        /// withDrawing recomputes it and discards that value. Example: free 100, freeze 20, locked
        /// 5 and withDrawing 0 give 125.
        /// </summary>
        public int AllPosition
        {
            get { return _allPosition; }
            set { _allPosition = value; }
        }

        /// <summary>
        /// Each of the four setters repeats the same sum. A new quantity must be added to all four
        /// setters and to the expression to keep AllPosition right.
        /// </summary>
        public int withDrawing
        {
            get { return _withDrawing; }
            set {
                _withDrawing = value;
                _allPosition = _free + _freeze + _locked + _withDrawing;
            }
        }

        public int uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        /// <summary>
        /// costPrice and cost are separate fields, and neither is computed from the other or from
        /// price.
        /// </summary>
        public decimal costPrice
        {
            get { return _costPrice; }
            set { _costPrice = value; }
        }

        public string productSymbol
        {
            get { return _productSymbol; }
            set { _productSymbol = value; }
        }
        public string productName
        {
            get { return _productName; }
            set { _productName = value; }
        }

        /// <summary>
        /// ipoing, ipoable and storage are not part of the AllPosition sum.
        /// </summary>
        public int ipoing
        {
            get { return _ipoing; }
            set { _ipoing = value; }
        }

        /// <summary>
        /// The sums use int arithmetic, which in C#'s default unchecked context wraps instead of
        /// throwing on overflow.
        /// </summary>
        public int free
        {
            get { return _free; }
            set { 
            _free = value;
            _allPosition = _free + _freeze+_locked+_withDrawing;
            }
        }

        public string desc
        {
            get { return _desc; }
            set { _desc = value; }
        }

        public string productPic
        {
            get { return _productPic; }
            set { _productPic = value; }
        }

        public decimal price
        {
            get { return _price; }
            set { _price = value; }
        }

        public int freeze
        {
            get { return _freeze; }
            set { _freeze = value;
            _allPosition = _free + _freeze + _locked + _withDrawing;
            }
        }

        public bool active
        {
            get { return _active; }
            set { _active = value; }
        }
        public int locked
        {
            get { return _locked; }
            set {
                _locked = value;
                _allPosition = _free + _freeze + _locked + _withDrawing;
            }
        }
        public int ipoable
        {
            get { return _ipoable; }
            set { _ipoable = value; }
        }

        public int storage
        {
            get { return _storage; }
            set { _storage = value; }
        }

        public decimal cost
        {
            get { return _cost; }
            set { _cost = value; }
        }

        public decimal eodPnl
        {
            get { return _eodPnl; }
            set { _eodPnl = value; }
        }

        public bool offMarket
        {
            get { return _offMarket; }
            set { _offMarket = value; }
        }

        public decimal marketValue
        {
            get { return _marketValue; }
            set { _marketValue = value; }
        }

        public decimal profitLoss
        {
            get { return _profitLoss; }
            set { _profitLoss = value; }
        }

        public decimal percent
        {
            get { return _percent; }
            set { _percent = value; }
        }
    }
}
