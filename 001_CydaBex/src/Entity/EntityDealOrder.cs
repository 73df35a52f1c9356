/*
 * Holds one filled deal. Setting time or side also fills the read-only dTime and sideName, so
 * those two come only from their setters. The other properties store values as given.
 */
using System;
using CydaBex.baseForm;

namespace CydaBex.Entity
{
    public class EntityDealOrder
    {
        /// <summary>
        /// Stored as given, not computed from price and qty.
        /// </summary>
        public decimal TradeMoney
        {
            get { return _TradeMoney; }
            set { _TradeMoney = value; }
        }
        /// <summary>
        /// -2 marks a trade id that was never assigned. EntityColAll.IsExsitDeal skips entries
        /// holding -2 or -1.
        /// </summary>
        private long _tradeId = -2;
        public long TradeId
        {
            get { return _tradeId; }
            set { _tradeId = value; }
        }
        public DateTime dTime
        {
            get { return _dTime; }
        }
        public string sideName
        {
            get { return _sideName; }
        }
        private decimal _fee;
        public decimal fee
        {
            get { return _fee; }
            set { _fee = value; }
        }
        private string _id;
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        private long _time;
        public long time
        {
            get { return _time; }
            // dTime follows each new time value through TimeHelper.Long2DateTime. Until time is
            // set it stays DateTime.MinValue.
            set
            {
                _time = value;
                _dTime = TimeHelper.Long2DateTime(value);

            }
        }

        private decimal _price;
        public decimal price
        {
            get { return _price; }
            set { _price = value; }
        }

        private string _symbol;
        public string symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        private string _productName;
        public string productName
        {
            get { return _productName; }
            set { _productName = value; }
        }

        private string _side;
        public string side
        {
            get { return _side; }
            // Only the exact, case-sensitive strings BUY and SELL change sideName. Any other value
            // keeps the previous label, which is null on a new object.
            set
            {
                _side = value;
                if (value == "BUY")
                {
                    _sideName = "买入";
                }
                else if (value == "SELL")
                {
                    _sideName = "卖出";
                }
            }
        }

        private int _qty;
        public int qty
        {
            get { return _qty; }
            set { _qty = value; }
        }

        private string _sideName;
        private DateTime _dTime;
        private decimal _TradeMoney;

    }
}
