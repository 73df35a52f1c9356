/*
 * Fetches candlesticks for a symbol and interval over REST and turns each returned array row into
 * an EntityKline. For line charts a start time is added: the server's last open time when the
 * product snapshot call returns exactly "true", otherwise 08:00 of the local current day. An
 * endTime, when given, bounds the query, and a reply that fails to parse yields an empty list.
 */
using CydaBex.Entity;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Windows;
namespace CydaBex.baseForm
{
    /// <summary>
    /// BLL业务层类
    /// </summary>
    public partial class BLLClass
    {  
        /// <summary>
        /// 取蜡烛线
        /// </summary>
        public static List<EntityKline> GetKlines(long? endTime, string chartType, string interval,string symbol)
        {
            List<EntityKline> result = new List<EntityKline>();
            DateTime dt = DateTime.Now;
            string startTimeStr = "";
            //交易是否正常
            string strTradingHalt = CallingRest.CallGet(EntityColAll.URIBLL + "/exchange/public/productSnapshot?symbol=" + symbol);
            // Only the literal string "true" counts here; any other reply, including an error
            // body, falls back to today's 08:00.
            if (strTradingHalt == "true")
            {
                startTimeStr = CallingRest.CallGet(EntityColAll.URIBLL + "/exchange/public/lastOpenTime?symbol=" + symbol);
            }
            else
            {
                startTimeStr = TimeHelper.DateTime2Long(new DateTime(dt.Year, dt.Month, dt.Day, 8, 0, 0)).ToString();
            }
            string startTimeParam = "&startTime=" + startTimeStr;
            string url = "/api/v1/klines?symbol="+ symbol +"&interval=" + interval;
            // The start time is computed on every call but only appended for the "line" chart
            // type; other chart types send no startTime.
            if (chartType == "line")
            {
                url += startTimeParam;
            }
            if (endTime.HasValue)
            {
                url += "&endTime=" + endTime;
            }
            var retStr = CallingRest.CallGet(EntityColAll.URIBLL + url);
            dynamic json = ConvertJson(retStr);
            if (json != null)
            {
                // Each row is positional: open time, open, high, low, close, volume and close time
                // at indexes 0 to 6, with volume truncated to int.
                for (int i = 0; i < json.Length; i++)
                {
                    EntityKline entityTchart = new EntityKline();
                    entityTchart.StartTime = Convert.ToInt64(json[i][0]);
                    entityTchart.Open = Convert.ToDecimal(json[i][1]);
                    entityTchart.High = Convert.ToDecimal(json[i][2]);
                    entityTchart.Low = Convert.ToDecimal(json[i][3]);
                    entityTchart.Close = Convert.ToDecimal(json[i][4]);
                    entityTchart.Volume = (int)Convert.ToDecimal(json[i][5]);
                    entityTchart.EndTime = Convert.ToInt64(json[i][6]);
                    result.Add(entityTchart);
                }
            }
            return result;
        }
    }
}
