/*
 * Handles each text message pushed by the socket feed and folds trade events into in-memory market
 * statistics. The text is parsed as JSON and, when its e field is "trade", the symbol is looked up
 * first in EntityColAll.ListCollection and then in EntityColAll.ListPortfoliosCollection. Both
 * branches apply the same per-instrument price, volume, money and ratio updates, then reprice the
 * matching EntityPosition. All of this mutates shared static state in EntityColAll and reads
 * WebSocketHelper.Symbol to decide which open form to refresh: the list grid, the k-line view, the
 * buy panel or the position view. Parse or conversion failures are logged and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using CydaBex.Entity;
using CydaBex.baseForm;
using log4net;
using System.Net.Sockets;

namespace CydaBex
{
    public partial class FormMain : DevExpress.XtraEditors.XtraForm
    {
         
         /// <summary>
         /// Callback for one pushed message. Fields are applied in order, so if an exception is
         /// thrown midway, the fields already changed stay changed.
         /// </summary>
         void WebSocketHelper_CallBackEvent(string text)
        {
           
                 // Null or empty messages are dropped without logging or parsing.
                 if (!String.IsNullOrEmpty(text))
	            {
                    log.DebugFormat("list CallBackEvent={0}", text);
                    try
                    {
                        // The result is dynamic, so a missing or wrongly typed field (e, s, p, q,
                        // t, m) only fails at the point it is used, and lands in the catch below.
                        dynamic result = BLLClass.ConvertJson(text);
                        // Only messages whose e field equals "trade" are processed. Every other
                        // event type is ignored silently.
                        if (result.e == "trade")
                        {
                                System.Collections.Generic.List<EntityCollection> list = EntityColAll.ListCollection;
                                // Symbols are matched by exact string equality against the s
                                // field. If several entries share a symbol, List.Find returns the
                                // first.
                                EntityCollection col = list.Find(x => x.Symbol == result.s);
                                if (col != null)
                                {
                                    // Snapshots the symbol and the Close value before Close is
                                    // overwritten further down. This lets the list form compare
                                    // the old close with the new one. The snapshot is taken even
                                    // when the trade is later skipped as stale.
                                    frmList.oldRow = new EntityCollection { Symbol = col.Symbol, Close = col.Close };
                                }

                                // Both values are converted once and shared by the collection
                                // branch and the portfolio branch.
                                decimal tradePrice =Convert.ToDecimal( result.p);
                                // The quantity is truncated toward negative infinity. For example,
                                // a q of "2.75" becomes 2 and "0.4" becomes 0, so fractional
                                // trades below 1 add no volume.
                                int tradeQuantity = (int)Math.Floor( Convert.ToDouble( result.q));


                                if (col != null)
                                {
                                    // Trades are applied only when their id is strictly greater
                                    // than the stored LastTradeId. With a stored id of 100, a
                                    // message with t=100 or t=99 is skipped and t=101 is applied,
                                    // so replayed or out-of-order trades are not counted twice.
                                    if (result.t > col.LastTradeId)
                                    {
                                        col.LastTradeId = result.t;

                                        //成交价格
                                        if (col.Open == 0) { col.Open = tradePrice; }
                                        // A value of zero marks "not yet set". The first trade
                                        // seeds Open, High and Low, so a first trade at 10.5 sets
                                        // all three to 10.5.
                                        if (col.High == 0) col.High = tradePrice;
                                        if (col.Low == 0) col.Low = tradePrice;
                                        // After seeding, High and Low only widen. With High=11 and
                                        // Low=10, a trade at 12 sets High to 12 and leaves Low
                                        // unchanged.
                                        if (col.High < tradePrice) { col.High = tradePrice; }
                                        if (col.Low > tradePrice) { col.Low = tradePrice; }
                                        col.Close = tradePrice;
                                        //成交数量
                                        col.Volume += tradeQuantity;
                                        log.InfoFormat("当前产品：{0} 成交量增加{1} 最终成交量：{2},LastTradeId={3}", col.Name, tradeQuantity, col.Volume, col.LastTradeId);

                                        //cNY：成交价 * 成交数量 / 10000

                                        col.TradedMoney += tradePrice * tradeQuantity / EntityColAll.TenThousands;

                                        // The m flag decides which side the quantity counts
                                        // toward. True adds to ActiveSell and the global SellQty;
                                        // false adds to ActiveBuy and BuyQty.
                                        if (result.m)
                                        {
                                            col.ActiveSell += tradeQuantity;
                                            EntityColAll.SellQty += tradeQuantity;
                                        }
                                        else
                                        {
                                            col.ActiveBuy += tradeQuantity;
                                            EntityColAll.BuyQty += tradeQuantity;
                                        }

                                        // Both values scale a share count by the latest trade
                                        // price and divide by EntityColAll.TenThousands, the same
                                        // divisor used for TradedMoney.
                                        col.CirculationValue = col.Circulation * tradePrice / EntityColAll.TenThousands;
                                        col.MarketValue = col.Total * tradePrice / EntityColAll.TenThousands;
                                        if (col.Circulation != 0)
                                        {
                                            // The division is guarded by the zero check on
                                            // Circulation. When Circulation is zero, TurnoverRate
                                            // keeps its previous value.
                                            col.TurnoverRate = col.Volume / col.Circulation;
                                        }
                                        // Mixed is the absolute change from the previous close.
                                        // For example, a price of 10.5 with PreClose 10 gives 0.5,
                                        // and HighLow then becomes 0.5 / 10 = 0.05. If PreClose is
                                        // zero, HighLow is left as it was.
                                        col.Mixed = tradePrice - col.PreClose;
                                        if (col.PreClose != 0)
                                        {
                                            col.HighLow = col.Mixed / col.PreClose;
                                        }
                                        //全局变量
                                        EntityColAll.TotalVolume += tradeQuantity;
                                        // Unlike TradedMoney, the global TotalMoney adds the raw
                                        // price times quantity, without dividing by TenThousands.
                                        EntityColAll.TotalMoney += tradeQuantity * tradePrice;
                                        // IsList selects which view is live. The list grid is
                                        // refreshed for any symbol, while the k-line info is
                                        // refreshed only when this trade's symbol is the one
                                        // WebSocketHelper is tracking.
                                        if (EntityColAll.IsList)
                                        {
                                            if (frmList != null && !frmList.IsDisposed)
                                            {
                                                frmList.RefreshGrid();
                                            }
                                        }
                                        else
                                        {
                                            log.InfoFormat("frmkline.RefreshColInfo： col.Symbol={0},WebSocketHelper.Symbol={1}", col.Symbol, WebSocketHelper.Symbol);
                                            if (frmkline != null && col.Symbol == WebSocketHelper.Symbol)
                                            {
                                                
                                            
                                                    frmkline.RefreshColInfo();
                                               
                                            }
                                        }
                                        {

                                            // The buy panel's last price is refreshed only when
                                            // ConstUser.Success is set, deals are not locked, and
                                            // the trade belongs to the currently tracked symbol.
                                            if (ConstUser.Success && !EntityColAll.IsLockedDeal && col.Symbol == WebSocketHelper.Symbol)
                                            {

                                                log.InfoFormat("frmbuy.LastPrice");


                                                RefreshBuyLastPrice();

                                            }
                                        }
                                        // A position is matched by productSymbol. Holdings in
                                        // symbols that never trade keep their last computed
                                        // values.
                                        EntityPosition position = EntityColAll.ListPosition.Find(x => x.productSymbol == col.Symbol);
                                        if (position != null)
                                        {

                                            // Market value and profit use the total holding of
                                            // free plus freeze plus locked. For example, 3 + 1 + 1
                                            // = 5 units at a price of 40 gives a market value of
                                            // 200, and with a cost of 160 the profitLoss is 40.
                                            position.price = tradePrice;
                                            //市值=当前总数量*最新价格
                                            position.marketValue = (position.free + position.freeze + position.locked) * position.price;
                                            //盈亏 =（总数量）*最新价格 - 成本
                                            position.profitLoss = (position.free + position.freeze + position.locked) * position.price - position.cost;
                                            // With the numbers above, the percent is 40 * 100 /
                                            // 160 = 25. When cost is zero, the division is skipped
                                            // here, and the cost <= 0 rule below sets the percent.
                                            if (position.cost != 0)
                                            {
                                                position.percent = position.profitLoss * 100 / position.cost;
                                            }

                                            // Percentages are capped at 9999. For example, a
                                            // profit of 1000 on a cost of 5 (20000%) is stored as
                                            // 9999.
                                            if (position.percent > 9999)
                                            {
                                                position.percent = 9999;
                                            }
                                            // A zero or negative cost always reports 9999,
                                            // overriding any value computed above.
                                            if (position.cost <= 0)
                                            {
                                                position.percent = 9999;
                                            }
                                            // While IsLockedDeal is set, the position is still
                                            // recalculated, but the position view is not
                                            // refreshed.
                                            if (!EntityColAll.IsLockedDeal)
                                            {
                                                log.Debug("list websocket:更新持仓 ");
                                                RefreshAllPostion();
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    // Symbols that are not in the main collection are looked up
                                    // among portfolio instruments. A symbol found in neither list
                                    // is ignored.
                                    List<Entity.EntityCollection> listPortfoliosCollection = EntityColAll.ListPortfoliosCollection;
                                    EntityCollection colportfolios = listPortfoliosCollection.Find(x => x.Symbol == result.s);
                                    if (colportfolios != null)//投资组合的合约
                                    {
                                        // The same strictly-increasing trade-id rule keeps
                                        // duplicate portfolio trades from being counted twice.
                                        if (result.t > colportfolios.LastTradeId)
                                        {
                                            colportfolios.LastTradeId = result.t;

                                            //成交价格
                                            if (colportfolios.Open == 0) { colportfolios.Open = tradePrice; }
                                            if (colportfolios.High == 0) colportfolios.High = tradePrice;
                                            if (colportfolios.Low == 0) colportfolios.Low = tradePrice;
                                            if (colportfolios.High < tradePrice) { colportfolios.High = tradePrice; }
                                            if (colportfolios.Low > tradePrice) { colportfolios.Low = tradePrice; }
                                            colportfolios.Close = tradePrice;
                                            //成交数量
                                            colportfolios.Volume += tradeQuantity;
                                            log.InfoFormat("当前产品：{0} 成交量增加{1} 最终成交量：{2},LastTradeId={3}", colportfolios.Name, tradeQuantity, colportfolios.Volume, colportfolios.LastTradeId);

                                            //cNY：成交价 * 成交数量 / 10000
                                            colportfolios.TradedMoney += tradePrice * tradeQuantity / EntityColAll.TenThousands;
                                            // Portfolio trades also feed the global BuyQty and
                                            // SellQty counters. In this branch, TotalVolume and
                                            // TotalMoney are not touched.
                                            if (result.m)
                                            {
                                                colportfolios.ActiveSell += tradeQuantity;
                                                EntityColAll.SellQty += tradeQuantity;
                                            }
                                            else
                                            {
                                                colportfolios.ActiveBuy += tradeQuantity;
                                                EntityColAll.BuyQty += tradeQuantity;
                                            }

                                            colportfolios.CirculationValue = colportfolios.Circulation * tradePrice / EntityColAll.TenThousands;
                                            colportfolios.MarketValue = colportfolios.Total * tradePrice / EntityColAll.TenThousands;
                                            if (colportfolios.Circulation != 0)
                                            {
                                                colportfolios.TurnoverRate = colportfolios.Volume / colportfolios.Circulation;
                                            }
                                            colportfolios.Mixed = tradePrice - colportfolios.PreClose;
                                            if (colportfolios.PreClose != 0)
                                            {
                                                colportfolios.HighLow = colportfolios.Mixed / colportfolios.PreClose;
                                            }

                                            // View refresh follows the same IsList choice as the
                                            // collection branch, with the k-line refresh limited
                                            // to the tracked symbol.
                                            if (EntityColAll.IsList)
                                            {
                                                if (frmList != null && !frmList.IsDisposed)
                                                {
                                                    frmList.RefreshGrid();
                                                }
                                            }
                                            else
                                            {
                                                log.InfoFormat(" frmkline.RefreshColInfo： col.Symbol={0},WebSocketHelper.Symbol={1}", colportfolios.Symbol, WebSocketHelper.Symbol);
                                                if (frmkline != null && colportfolios.Symbol == WebSocketHelper.Symbol)
                                                {


                                                    frmkline.RefreshColInfo();

                                                }
                                            }
                                            {

                                                // The buy-panel price refresh uses the same three
                                                // conditions as in the collection branch.
                                                if (ConstUser.Success && !EntityColAll.IsLockedDeal && colportfolios.Symbol == WebSocketHelper.Symbol)
                                                {

                                                    log.InfoFormat("frmbuy.LastPrice");


                                                    RefreshBuyLastPrice();

                                                }
                                            }
                                            // The portfolio position is repriced with the same
                                            // formulas: total held quantity times price, profit
                                            // against cost, and the 9999 cap for large percentages
                                            // or non-positive cost.
                                            EntityPosition position = EntityColAll.ListPosition.Find(x => x.productSymbol == colportfolios.Symbol);
                                            if (position != null)
                                            {

                                                position.price = tradePrice;
                                                //市值=当前总数量*最新价格
                                                position.marketValue = (position.free + position.freeze + position.locked) * position.price;
                                                //盈亏 =（总数量）*最新价格 - 成本
                                                position.profitLoss = (position.free + position.freeze + position.locked) * position.price - position.cost;
                                                if (position.cost != 0)
                                                {
                                                    position.percent = position.profitLoss * 100 / position.cost;
                                                }

                                                if (position.percent > 9999)
                                                {
                                                    position.percent = 9999;
                                                }
                                                if (position.cost <= 0)
                                                {
                                                    position.percent = 9999;
                                                }
                                                 
                                                // The position view is refreshed only while deals
                                                // are not locked, mirroring the collection branch.
                                                if (!EntityColAll.IsLockedDeal)
                                                {
                                                    log.Debug("list websocket:更新持仓 ");
                                                    RefreshAllPostion();
                                                }
                                            }
                                        }
                                    }
                                }



                        }

                    }
                    catch (Exception ex)
                    {

                        // Only the exception message is logged, and the exception is not rethrown.
                        // The callback therefore returns normally, and the next pushed message is
                        // handled as usual.
                        log.Error("list websocket 推送消息解析异常：" + ex.Message);
                    }
                }
           
        }
    }
}
