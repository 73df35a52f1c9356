/*
 * Handles messages pushed on a private websocket. It parses each message and keeps the shared
 * in-memory lists of open orders, deals and positions in step with the order lifecycle. Execution
 * reports are routed by their X status: NEW adds an open order, partial and full fills record
 * deals and adjust positions, and cancel or expiry releases locked quantity and drops the order.
 * Account updates copy the CNY free and locked balances into ConstUser. Every change starts the
 * matching Refresh method as a separate task that is not awaited, so a handler returns before
 * those refreshes finish.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using CydaBex.Entity;
using DevExpress.XtraEditors;
using log4net;
using CydaBex.baseForm;
using WebSocketSharp;

namespace CydaBex
{
    public partial class FormMain
    {
        /// <summary>
        /// Callback for raw private-socket text; empty or null text is ignored, and any parse or
        /// conversion failure inside is caught and only logged, so one bad message never stops
        /// later ones.
        /// </summary>
        private void WebSocketHelper_CallBackPrivateEvent(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    // A null result from ConvertJson skips the message silently; fields are then
                    // read dynamically, so a missing member throws and lands in the catch below.
                    dynamic dj = BLLClass.ConvertJson(text);
                    if (dj != null)
                    {
                        // Only "executionReport" and "outboundAccountInfo" events are handled; any
                        // other e value falls through with no effect.
                        if (dj.e == "executionReport")
                        {
                            string currentExecutionType = dj.X;//当前执行类型
                            EntityDelegateOrder o = new EntityDelegateOrder();
                            // E is stored as the event time and t as the trade id; both are
                            // converted to long.
                            o.time = Convert.ToInt64(dj.E);
                            o.symbol = dj.s;
                            o.side = dj.S;//订单方向
                            o.type = dj.o;//订单类型
                            o.status = currentExecutionType;
                            // Quantities q, z and l are converted to int, so the lists hold
                            // whole-unit quantities only.
                            o.origQty = Convert.ToInt32(dj.q);
                            o.price = Convert.ToDecimal(dj.p);//价格
                            o.stopPrice = Convert.ToDecimal(dj.P);//止损价格
                            o.executedQty = Convert.ToInt32(dj.z);
                            o.orderId = Convert.ToInt64(dj.i);
                            o.TradeId = Convert.ToInt64(dj.t);
                            // productName stays unset when the symbol has no entry in
                            // DicAllSymbolName; the lookup guards against a KeyNotFoundException.
                            if (CydaBex.Entity.EntityColAll.DicAllSymbolName.ContainsKey(o.symbol))
                            {
                                o.productName = CydaBex.Entity.EntityColAll.DicAllSymbolName[o.symbol];
                            }
                            // l and L describe only this execution, while z is treated below as
                            // the running total filled so far.
                            int lastQty = Convert.ToInt32(dj.l);//本次成交数量
                            decimal lastPrice = Convert.ToDecimal(dj.L);//本次成交价格
                            decimal commission = Convert.ToDecimal(dj.n);//手续费
                            if (currentExecutionType == "NEW")
                            {
                                // A new order reports no fills yet, so executedQty and avgPrice
                                // are forced to zero before the order is stored.
                                o.executedQty = 0;
                                o.avgPrice = 0;
                                log.DebugFormat("privateWebSocket:NEW {0}产生委托订单 数量={1},eventTime={2},tradeId={3},orderId={4}",
                                                                                    o.symbol, o.origQty, o.time, o.TradeId, o.orderId);
                                #region 2.挂单
                                // Inserting at index 0 keeps the newest order at the top of the
                                // open-order list.
                                CydaBex.Entity.EntityColAll.ListDelegate.Insert(0, o);
                                // Only sell orders lock holdings; buy orders leave positions
                                // untouched until they fill.
                                if (o.side == "SELL")
                                {
                                    //卖单锁定挂单数量
                                    EntityPosition p =
                                        CydaBex.Entity.EntityColAll.ListPosition.Find(x => x.productSymbol == o.symbol);
                                    if (p != null)
                                    {
                                        // Moves the order quantity from free to locked, for
                                        // example free 100 and origQty 30 give free 70 and locked
                                        // 30; the cancel branch reverses the unfilled part.
                                        p.locked = p.locked + o.origQty;
                                        p.free = p.free - o.origQty;
                                        log.DebugFormat("privateWebSocket:NEW {0}卖单 数量={1},orderId={2},tradeId={3}", o.symbol, o.origQty, o.orderId, o.TradeId);
                                        System.Threading.Tasks.Task.Factory.StartNew(RefreshAllPostion);
                                    }
                                    else
                                    {
                                        log.ErrorFormat("privateWebSocket:NEW 卖单却找不到持仓  {0}卖单 数量={1},orderId={2},tradeId={3}", o.symbol, o.origQty, o.orderId, o.TradeId);
                                    }
                                }
                                #endregion
                                //刷新
                                System.Threading.Tasks.Task.Factory.StartNew(RefreshAllDeletegate);
                            }
                            else if (currentExecutionType == "PARTIALLY_FILLED")
                            {
                                // Looks up the stored open order by both symbol and orderId, so an
                                // order never stored under NEW gets no average update but still
                                // produces a deal and a position change.
                                EntityDelegateOrder openOrder =
                                    CydaBex.Entity.EntityColAll.ListDelegate.Find(
                                        x => x.symbol == o.symbol && x.orderId == o.orderId);
                                #region 2.挂单
                                if (openOrder != null)
                                {
                                    log.DebugFormat("privateWebSocket:PARTIALLY_FILLED: 委托订单部分成交： {0}已成交数量{1},orderId={2},tradeId={3}", o.symbol, o.executedQty, o.orderId, o.TradeId);
                                    // Weighted average of earlier fills plus this one, divided by
                                    // the new cumulative quantity; for example 10 at 5 plus 4 at 6
                                    // with z=14 gives (50+24)/14 ≈ 5.2857. It must run before
                                    // executedQty is overwritten on the next line.
                                    openOrder.avgPrice = (openOrder.executedQty * openOrder.avgPrice + lastPrice * lastQty) / o.executedQty;
                                    openOrder.executedQty = o.executedQty;
                                    //部分成交单
                                    openOrder.status = "PARTIALLY_FILLED";
                                    System.Threading.Tasks.Task.Factory.StartNew(RefreshAllDeletegate);

                                }
                                #endregion
                                #region 3.成交
                                // Builds one deal from this execution alone, using lastQty and
                                // lastPrice rather than the order totals.
                                EntityDealOrder e = new EntityDealOrder();
                                e.symbol = o.symbol;
                                e.time = o.time;
                                e.side = o.side;
                                e.qty = lastQty;
                                e.price = lastPrice;
                                e.productName = o.productName;
                                e.TradeId = o.TradeId;
                                e.fee = commission;
                                // TradeMoney adds the fee to price times quantity, for example 4
                                // at 6 with fee 0.1 gives 24.1.
                                e.TradeMoney = e.price * e.qty + e.fee;
                                // The same trade id, symbol and side already in ListDeal is taken
                                // as a repeated push, so the deal is not inserted twice.
                                if (!CydaBex.Entity.EntityColAll.IsExsitDeal(e.TradeId, e.symbol, e.side))
                                {
                                    log.DebugFormat("privateWebSocket:PARTIALLY_FILLED:当日成交新增订单：{0}成交数量={1},orderId={2}, tradeId={3}", e.symbol, e.qty, o.orderId, e.TradeId);
                                    CydaBex.Entity.EntityColAll.ListDeal.Insert(0, e);
                                    System.Threading.Tasks.Task.Factory.StartNew(RefreshAllDeal);
                                }
                                else
                                {
                                    log.ErrorFormat("privateWebSocket:PARTIALLY_FILLED:当日成交新增订单重复：{0}成交数量={1},orderId={2}, tradeId={3}", e.symbol, e.qty, o.orderId, e.TradeId);
                                }
                                #endregion 
                                #region 4.更新仓位
                                // updatePosition is called even when the deal was a duplicate; it
                                // receives the fill quantity, price and fee together with the
                                // status string.
                                updatePosition(o, e.qty, e.price, e.fee, "PARTIALLY_FILLED");
                                System.Threading.Tasks.Task.Factory.StartNew(RefreshAllPostion);
                                #endregion

                            }
                            else if (currentExecutionType == "FILLED")
                            {
                                // The same average and quantity update as a partial fill, applied
                                // before the order is removed below so the final values are
                                // logged.
                                EntityDelegateOrder openOrder =
                                    CydaBex.Entity.EntityColAll.ListDelegate.Find(
                                        x => x.symbol == o.symbol && x.orderId == o.orderId);
                                #region 2.挂单
                                if (openOrder != null)
                                {
                                    openOrder.avgPrice = (openOrder.executedQty * openOrder.avgPrice + lastPrice * lastQty) / o.executedQty;
                                    openOrder.executedQty = o.executedQty;
                                    openOrder.status = "FILLED";
                                    log.DebugFormat("privateWebSocket:FILLED: 委托订单全部成交： {0}已成交数量{1},orderId={2},tradeId={3}", o.symbol, o.executedQty, o.orderId, o.TradeId);
                                }
                                #endregion
                                #region 3.成交
                                EntityDealOrder e = new EntityDealOrder();
                                e.symbol = o.symbol;
                                e.time = o.time;
                                e.side = o.side;
                                e.qty = lastQty;
                                e.price = lastPrice;
                                e.fee = commission;
                                e.productName = o.productName;
                                e.TradeId = o.TradeId;
                                e.TradeMoney = e.price * e.qty + e.fee;
                                // No deal refresh is started here; RefreshAllDeal runs once at the
                                // end of this branch.
                                if (!CydaBex.Entity.EntityColAll.IsExsitDeal(e.TradeId, e.symbol, e.side))
                                {
                                    log.DebugFormat("privateWebSocket:FILLED:当日成交新增订单：{0}成交数量={1},orderId={2}, tradeId={3}", e.symbol, e.qty, o.orderId, e.TradeId);
                                    CydaBex.Entity.EntityColAll.ListDeal.Insert(0, e);
                                }
                                else
                                {
                                    log.ErrorFormat("privateWebSocket:FILLED:当日成交新增订单重复：{0}成交数量={1},orderId={2}, tradeId={3}", e.symbol, e.qty, o.orderId, e.TradeId);
                                }
                                #endregion 
                                #region 4.移除订单
                                // A second lookup for the same order is used for removal, so a
                                // filled order leaves the open-order list whether or not it was
                                // found above.
                                EntityDelegateOrder filledOrder =
                                    CydaBex.Entity.EntityColAll.ListDelegate.Find(
                                        x => x.symbol == o.symbol && x.orderId == o.orderId);
                                if (filledOrder != null)
                                {
                                    log.ErrorFormat("privateWebSocket:FILLED:移除委托：{0}  orderId={1}", o.symbol, o.orderId);
                                    // Removal uses the instance found by Find, so only the first
                                    // matching entry is removed.
                                    CydaBex.Entity.EntityColAll.ListDelegate.Remove(filledOrder);
                                }
                                #endregion
                                #region 4.更新代币持仓仓位
                                // Like the partial case, the position is updated for the last fill
                                // only, after which all three views are refreshed together.
                                updatePosition(o, e.qty, e.price, e.fee, "FILLED");
                                System.Threading.Tasks.Task.Factory.StartNew(RefreshAllPostion);
                                System.Threading.Tasks.Task.Factory.StartNew(RefreshAllDeletegate);
                                System.Threading.Tasks.Task.Factory.StartNew(RefreshAllDeal);
                                #endregion
                            }
                            else if (currentExecutionType == "CANCELED" || currentExecutionType == "EXPIRED" )
                            {
                                #region 3.撤销操作或者过期操作刷新账户持仓市值
                                // Only sell orders had quantity locked under NEW, so only they
                                // need unlocking here.
                                if (o.side == "SELL")
                                {
                                    EntityPosition p =
                                        CydaBex.Entity.EntityColAll.ListPosition.Find(x => x.productSymbol == o.symbol);
                                    if (p != null)
                                    {
                                        // Releases only the unfilled remainder, since filled units
                                        // already left the position through updatePosition; for
                                        // example origQty 100 and executedQty 30 move 70 back from
                                        // locked to free.
                                        p.locked = p.locked - (o.origQty - o.executedQty);
                                        p.free = p.free + (o.origQty - o.executedQty);
                                        System.Threading.Tasks.Task.Factory.StartNew(RefreshAllPostion);
                                        log.DebugFormat("privateWebSocket:{0}:{1}卖单撤销数量={2},orderId={3},tradeId={4}",currentExecutionType, o.symbol,o.executedQty, o.orderId, o.TradeId);
                                    }
                                    else
                                    {
                                        log.ErrorFormat("privateWebSocket:{0}:卖单撤销却找不到持仓{1}", currentExecutionType, o.symbol);
                                    }
                                }
                                #endregion
                                #region 2.移除订单
                                // Cancelled or expired orders are removed from the open-order
                                // list, and the list is refreshed only when one was actually
                                // found.
                                EntityDelegateOrder openOrder =
                                    CydaBex.Entity.EntityColAll.ListDelegate.Find(
                                        x => x.symbol == o.symbol && x.orderId == o.orderId);
                                if (openOrder != null)
                                {
                                    CydaBex.Entity.EntityColAll.ListDelegate.Remove(openOrder);
                                    System.Threading.Tasks.Task.Factory.StartNew(RefreshAllDeletegate);
                                }
                                #endregion
                            }
                            // After any execution report, including unhandled statuses, the chart
                            // form, when one exists, is told to reload its orders.
                            if (frmkline != null)
                            {
                                frmkline.SetOrders();
                            }
                        }
                        else if (dj.e == "outboundAccountInfo")
                        {
                            //账户变化时推送，B为余额数组：a资产名称，f可用余额，l冻结余额
                            int count = dj.B.Count;
                            // Scans every balance entry; only the asset named "CNY" updates
                            // ConstUser, and other assets are ignored.
                            for (int i = 0; i < count; i++)
                            {
                                if (dj.B[i]["a"] == "CNY")
                                {
                                    // decimal.Parse uses the current culture and throws on an
                                    // unexpected format; the exception is caught below and both
                                    // balances keep their earlier values if f fails.
                                    CydaBex.baseForm.ConstUser.Free = decimal.Parse(dj.B[i]["f"]);
                                    CydaBex.baseForm.ConstUser.Locked = decimal.Parse(dj.B[i]["l"]);
                                }
                            }
                            //刷新
                            System.Threading.Tasks.Task.Factory.StartNew(RefreshAllMoney);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, not the incoming text or stack trace.
                    log.Error("privateWebsocket 推送消息解析异常：" + ex.Message);
                }
            }
        }
    }
}
