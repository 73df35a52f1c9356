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
    }
}
