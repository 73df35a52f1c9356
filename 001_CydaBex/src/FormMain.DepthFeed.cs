/*
 * Handles each depth-stream message for the focused symbol and keeps the shared order book and
 * today's trade list in EntityColAll current. A depthUpdate message is applied level by level to
 * the ask and bid dictionaries under one lock. When the best bid reaches the best ask,
 * ChartWithDepth reloads the book on a background task. A trade message appends to a rolling list
 * capped at EntityColAll.ListDetailCount. Afterwards the chart redraws if it exists and the list
 * is not showing, and the deal area's depth redraws if a user is logged in and its buy form
 * exists.
 */
using CydaBex.baseForm;
using CydaBex.Entity;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
namespace CydaBex
{ 
    public partial class FormMain : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        ///实时更新深度更新
        /// </summary>        
        /// <param name="text"></param>
        private void WebSocketHelper_CallBackDepthEvent(string text)
        {
            log.DebugFormat("wsDepth message={0}", text);
            // A message is dropped unless _dt lies between EntityColAll.DT9 and EntityColAll.DT15
            // inclusive and the depth stream is not flagged as stopped.
            if (_dt > EntityColAll.DT15 || _dt < EntityColAll.DT9 || CydaBex.baseForm.WebSocketHelper.IsDepthStop)
                return;
            if (!string.IsNullOrEmpty(text))
            {
                try
                {
                    // ConvertJson yields a dynamic object, so every field access below binds at
                    // run time. A missing field or an unconvertible value throws and lands in the
                    // outer catch, which only logs at debug level.
                    dynamic json = BLLClass.ConvertJson(text);
                    if (json != null)
                    {
                        if (json.e == "depthUpdate")//深度更新
                        {
                            // The lock on DicBid covers the asks and the last update id as well as
                            // the bids, so anything else that locks DicBid sees both sides change
                            // together.
                            lock (EntityColAll.DicBid)
                            {
                                // A message whose final id u is not newer than the last one
                                // applied is skipped. The return leaves the whole method, so no
                                // view is refreshed for it. For example, with DepthLastUpdateId
                                // 500, u 500 is skipped and u 501 is applied.
                                if (EntityColAll.DepthLastUpdateId >= json.u)//屏蔽订阅的第一条推送消息u 等于 上次订阅全量返回的lastUpdateId 
                                {
                                    return;
                                }                                
                                // The id advances before any level is applied, so if a conversion
                                // below throws midway, this message still counts as applied.
                                EntityColAll.DepthLastUpdateId = json.u;
                                #region//委卖变化
                                // Each entry is a [price, quantity] pair giving the new total at
                                // that price. Quantity 0 deletes the level, any other value
                                // replaces or adds it, and a 0 for an unknown price is ignored.
                                // For example, asks {10.5: 3} with [10.5, 0] lose the 10.5 level,
                                // while [10.6, 2] adds one.
                                for (int i = 0; i < json.a.Count; i++)
                                {
                                    decimal key = Convert.ToDecimal(json.a[i][0]);
                                    int value = Convert.ToInt32(json.a[i][1]);
                                    if (EntityColAll.DicAsk.ContainsKey(key))
                                    {
                                        if (value == 0)
                                        {
                                            EntityColAll.DicAsk.Remove(key);
                                        }
                                        else
                                        {                                            
                                            EntityColAll.DicAsk[key] = value;
                                        }
                                    }
                                    else
                                    {
                                        if (value != 0)
                                        {                                         
                                            EntityColAll.DicAsk.Add(key, value);
                                        }
                                    }
                                }
                                #endregion
                                #region//委买变化
                                // Bid levels follow the same rule as the asks above.
                                for (int i = 0; i < json.b.Count; i++)
                                {
                                    decimal key = Convert.ToDecimal(json.b[i][0]);                                    
                                    int value = Convert.ToInt32(json.b[i][1]);                                    
                                    if (EntityColAll.DicBid.ContainsKey(key))
                                    {                                       
                                        if (value == 0)
                                        {
                                            EntityColAll.DicBid.Remove(key);
                                        }
                                        else
                                        {
                                            EntityColAll.DicBid[key] = value;                                            
                                        }
                                    }
                                    else
                                    {                                        
                                        if (value != 0)
                                        {
                                            EntityColAll.DicBid.Add(key, value);
                                        }
                                    }
                                }
                                #endregion
                                #region//触发线程
                                // DefaultIfEmpty keeps Max and Min from throwing on an empty side.
                                // The MinValue and MaxValue fallbacks make the check below false
                                // whenever either side is empty.
                                decimal bidMax = EntityColAll.DicBid.Keys.DefaultIfEmpty(decimal.MinValue).Max();//买深度最高价
                                decimal askMin = EntityColAll.DicAsk.Keys.DefaultIfEmpty(decimal.MaxValue).Min();//卖深度最低价
                               
                                // A crossed book is reloaded rather than kept: ChartWithDepth
                                // reconnects the depth stream and loads the whole book again on a
                                // background task. For example, best bid 100.5 and best ask 100.4
                                // trigger it, while 100.3 against 100.4 does not.
                                if (bidMax >= askMin)
                                {
                                    Task.Factory.StartNew(ChartWithDepth);
                                }
                                
                                #endregion
                            }


                            // These redraws run after the book lock is released.
                            if (!EntityColAll.IsList && frmkline != null)
                            {
                                frmkline.RefreshDepth();
                            }
                            if (ConstUser.Success && frmDM != null && frmDM.frmDealBuy != null)
                            {
                                frmDM.RefreshDepth();
                            }

                        }
                        else if (json.e == "trade")//实时更新成交明细
                        {                            
                            // The trade list has its own lock, separate from the book's.
                            lock (EntityColAll.ListTodayTrade)
                            {
                                try
                                {     
                                    long id = Convert.ToInt64(json.t);
                                    int count = EntityColAll.ListTodayTrade.Count;
                                    // A new trade's id is compared only with the last entry. A
                                    // trade whose id is not above it, whether a repeat or a late
                                    // arrival, is dropped, while an empty list takes any trade.
                                    if (count > 0 )
                                    {                                           
                                        if (id > EntityColAll.ListTodayTrade[(count - 1)].TradeId)//可能是最后一条，
                                        {
                                            EntityTodayTrade trade = new EntityTodayTrade();
                                            trade.TradeId = id;
                                            trade.EvenTime = Convert.ToInt64(json.T);
                                            trade.Price = Convert.ToDecimal(json.p);
                                            trade.Qty = Convert.ToInt32(json.q);
                                            trade.IsBuyerMaker = Convert.ToBoolean(json.m);

                                            // Once the list has reached ListDetailCount entries,
                                            // the oldest is removed before each add, so its size
                                            // holds there. For example, with a cap of 50 and 50
                                            // entries, entry 0 goes before the new one is
                                            // appended.
                                            if (count >= EntityColAll.ListDetailCount)
                                            {
                                                EntityColAll.ListTodayTrade.RemoveAt(0);
                                                EntityColAll.ListTodayTrade.Add(trade);                                                    
                                            }
                                            else
                                            {
                                                EntityColAll.ListTodayTrade.Add(trade);
                                            }

                                            // PVolume holds only the quantity of the latest
                                            // accepted trade, not a running total.
                                            EntityColAll.PVolume = trade.Qty;
                                        }
                                    }                                   
                                    else
                                    {
                                        EntityTodayTrade trade = new EntityTodayTrade();
                                        trade.TradeId = id;
                                        trade.EvenTime = Convert.ToInt64(json.T);
                                        trade.Price = Convert.ToDecimal(json.p);
                                        trade.Qty = Convert.ToInt32(json.q);
                                        trade.IsBuyerMaker = Convert.ToBoolean(json.m);
                                        EntityColAll.ListTodayTrade.Add(trade);
                                        EntityColAll.PVolume = trade.Qty;
                                    }
                                }
                                catch (Exception ee)
                                {
                                    // A bad trade field is logged at error level, and the views
                                    // below still refresh.
                                    log.Error(ee.Message);
                                }
                            }
                            // The chart's trade list and detail panel redraw for every trade
                            // message, including ones dropped above.
                            if (!EntityColAll.IsList && frmkline != null)
                            {                                
                                frmkline.RefreshDepthDetail();
                                frmkline.RefreshDetailPanel();
                            }
                        }
                    }
                }
                catch (Exception ee)
                {
                    log.DebugFormat("WebSocketHelper_CallBackDepthEvent:" + ee.Message);
                }
            }
        }
    }
}
