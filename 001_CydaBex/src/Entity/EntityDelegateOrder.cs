namespace CydaBex.Entity
{
    /// <summary>An open (delegated) order of the user, from openOrders or the private stream.</summary>
    public class EntityDelegateOrder
    {
        public int accountId { get; set; }
        public string clientOrderId { get; set; }
        public int executedQty { get; set; }
        public long orderId { get; set; }
        public int origQty { get; set; }
        public decimal price { get; set; }
        public decimal avgPrice { get; set; }
        public string symbol { get; set; }
        public string productName { get; set; }
        public string side { get; set; }
        public string status { get; set; }
        public decimal stopPrice { get; set; }
        public long time { get; set; }
        public long TradeId { get; set; }
        public string timeInForce { get; set; }
        public string type { get; set; }

        /// <summary>The order time (local), the side and the status as the deal area's grids show them.</summary>
        public System.DateTime dTime { get { return CydaBex.baseForm.TimeHelper.Long2DateTime(time); } }
        public string sideName { get { return side == "BUY" ? "买入" : side == "SELL" ? "卖出" : side; } }
        public string statusName { get { return status == "NEW" ? "未成交" : status == "PARTIALLY_FILLED" ? "部分成交" : status == "FILLED" ? "已成交" : status; } }
    }
}
