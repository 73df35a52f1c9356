/*
 * Copies one decoded stream message with single-letter keys into an expando object with readable
 * member names. Event type, event time and symbol are always filled; depth, trade and kline events
 * then add their own members, and any other event type returns only those three.
 */
using System.Windows.Forms;
using WebSocketSharp;
namespace CydaBex.KForm
{
    public partial class UCKline : UserControl
    {
        object converter(dynamic dataTmp)
        {
            dynamic message = new System.Dynamic.ExpandoObject();//定义动态类型
            message.eventType = dataTmp.e;
            message.eventTime = dataTmp.E;
            message.symbol = dataTmp.s;
            // The same letters mean different things per event type: here b and a are the bid and
            // ask sets, while in trades they are buyer and seller order ids.
            if (message.eventType == "depthUpdate")
            { 
                message.eventTime = dataTmp.E;
                message.symbol = dataTmp.s;
                message.updateId = dataTmp.u;
                message.bids = dataTmp.b;
                message.asks = dataTmp.a;
            }

            else if (message.eventType == "trade")
            { 
                message.eventTime = dataTmp.E;
                message.tradeId = dataTmp.t;
                message.price = dataTmp.p;
                message.qty = dataTmp.q;
                message.buyerOrderId = dataTmp.b;
                message.sellerOrderId = dataTmp.a;
                message.time = dataTmp.T;
                message.isBuyerMaker = dataTmp.m;
            }
            else if (message.eventType == "kline")
            {
                // Kline fields sit in the nested k object, so the reference moves there and symbol
                // is reread from it, replacing the outer value.
                dataTmp = dataTmp.k;
                message.time = dataTmp.t;
                message.closeTime = dataTmp.T;
                message.symbol = dataTmp.s;
                message.interval = dataTmp.i;
                message.firstId = dataTmp.f;
                message.lastId = dataTmp.L;
                message.open = dataTmp.o;
                message.close = dataTmp.c;
                message.high = dataTmp.h;
                message.low = dataTmp.l;
                message.volume = dataTmp.v;
                message.count = dataTmp.n;
                message.closed = dataTmp.x;  
            }
            return message;
        }  
    }
}
