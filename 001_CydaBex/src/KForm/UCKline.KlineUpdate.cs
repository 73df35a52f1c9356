/*
 * Applies live and historical K-line data to chartGraph1 while holding its refresh_lock, so an
 * update and a redraw never overlap. A non-null text is a pushed stream message: it is parsed,
 * filtered to the current interval, and written as one bar of open, high, low, close, volume and
 * typical price, followed by a redraw. A null text with a time asks for older bars before that
 * time, fetched through BLLClass.GetKlines and added with addData. Failures while parsing or
 * writing a pushed message are only logged.
 */
using CydaBex.baseForm;
using CydaBex.Kline;
using DevExpress.XtraEditors;
using log4net;
using System;
using System.Globalization;
using System.Windows.Forms;
using WebSocketSharp;

namespace CydaBex.KForm
{
    public partial class UCKline : UserControl
    {
        public void UpdateKlines(string text, string time)
        {
            lock (chartGraph1.refresh_lock)
            {
                // An empty text neither updates the chart nor falls through to the time branch.
                if (text != null)
                {
                    if (!string.IsNullOrEmpty(text))
                    {
                        try
                        {
                            dynamic json = BLLClass.ConvertJson(text);
                            json = converter(json);
                            if (json.eventType == "kline")
                            {
                                if (json.interval != intervalStr)
                                {
                                    return;
                                }
                                else
                                {
                                    // Messages that arrive after StopKlineStreamer has set this
                                    // flag are dropped, so a closing stream cannot write into the
                                    // next period.
                                    if (WebSocketHelper.IsKlineHandClosing)
                                        return;

                                    DateTime dt = CydaBex.baseForm.TimeHelper.Long2DateTime(json.time);
                                    if (chartGraph1.dtAllMsg.Rows.Count > 0)
                                    {
                                        // Only a bar whose time key sorts before the last row's
                                        // key is dropped; a bar with an equal key still goes
                                        // through.
                                        if (string.Compare(CommonClass.GetTimeKey(dt), chartGraph1.dtAllMsg.Rows[chartGraph1.dtAllMsg.Rows.Count - 1][0].ToString()) == -1)
                                        {
                                            return;
                                        }
                                    }
                                    chartGraph1.SetValue("OPEN", json.open, dt);
                                    chartGraph1.SetValue("HIGH", json.high, dt);
                                    chartGraph1.SetValue("LOW", json.low, dt);
                                    chartGraph1.SetValue("CLOSE", json.close, dt);
                                    chartGraph1.SetValue("VOL", json.volume, dt);
                                    // The typical price: low 10, close 11 and high 12 give 33 / 3
                                    // = 11.
                                    double v = (Convert.ToDouble(json.low) + Convert.ToDouble(json.close) + Convert.ToDouble(json.high)) / 3;
                                    chartGraph1.SetValue("(CLOSE+HIGH+LOW)/3", v, dt);
                                    chartGraph1.RefreshGraph();
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            log.Error("list websocket 推送消息解析异常：" + ex.Message);
                        }
                    }
                }
                else if (time != null)
                {
                    // The time-share view does not fetch older bars.
                    if (chartType == "line")
                        return;

                    // The time is read as yyyyMMddHHmmss, and 1000 is taken off its converted
                    // value before it is passed as the start time.
                    long? sinceTime = (CydaBex.baseForm.TimeHelper.DateTime2Long(DateTime.ParseExact(time, "yyyyMMddHHmmss", new CultureInfo("zh-CN", true))) - 1000);
                    listData = BLLClass.GetKlines(sinceTime, chartType, intervalStr, symbol);
                    // "1h" has no case here, so for the 60-minute period Interval keeps its
                    // current value.
                    switch (intervalStr)
                    {
                        case "1m":
                        case "5m":
                        case "15m":
                        case "30m":
                        case "60m":
                            Interval = IntervalType.Minute;
                            break;
                        case "1d":
                            Interval = IntervalType.Day;
                            break;
                        case "1w":
                            Interval = IntervalType.Week;
                            break;
                    }
                    chartGraph1.addData(listData);
                }
            }
        }
    }
}
