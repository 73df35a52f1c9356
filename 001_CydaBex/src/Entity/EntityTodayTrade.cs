/*
 * Holds one trade with its price, quantity and buyer-maker flag. Setting EvenTime also fills
 * EvenTimeDT through TimeHelper.Long2DateTime.
 */
using System;
using CydaBex.baseForm;

namespace CydaBex.Entity
{
    public class EntityTodayTrade
    {
        /// <summary>
        /// TradeId starts at 0, with no sentinel like EntityDealOrder's -2.
        /// </summary>
        private long _tradeId;

        public bool IsBuyerMaker
        {
            get { return _isBuyerMaker; }
            set { _isBuyerMaker = value; }
        }

        public long TradeId
        {
            get { return _tradeId; }
            set { _tradeId = value; }
        }

        private long _evenTime;

        /// <summary>
        /// This public setter does not touch EvenTime, so writing EvenTimeDT directly can leave the
        /// two disagreeing until the EvenTime setter overwrites it again.
        /// </summary>
        public DateTime EvenTimeDT
        {
            get { return _evenTimeDT; }
            set { _evenTimeDT = value; }
        }


        private DateTime _evenTimeDT;

        private decimal _price;
        private bool _isBuyerMaker;
        private int _qty;

        public long EvenTime
        {
            get { return _evenTime; }
            set {
                _evenTime = value;
                _evenTimeDT = TimeHelper.Long2DateTime(value);
            
            }
        }

        public decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public int Qty
        {
            get { return _qty; }
            set { _qty = value; }
        }
    }
}
