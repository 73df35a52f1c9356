/*
 * Holds two server actions. GetDepth loads order-book depth either as a full snapshot or through
 * an initial load made while holding a lock on EntityColAll.DicBid. SendAdvice posts the user's
 * feedback text and maps the reply into an EntityCallBackInfo for the caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using System.Timers;
using System.Windows.Forms;
using CydaBex.Entity;
using WebSocketSharp;
using DevExpress.XtraEditors;
#region [信息权限]
using System.Data;
using log4net;
using CydaBex.baseForm;
using System.Management;
using DevComponents.DotNetBar;
#endregion

namespace CydaBex.baseForm
{
    /// <summary>
    /// 资金信息转换类
    /// </summary>
    public partial class BLLClass
    {

        /// <summary>
        /// 获取深度行情信息
        /// </summary>
        public static void GetDepth()
        {
              // When NeedSnapShot is true, the snapshot branch runs without taking the DicBid lock
              // here.
              if (NeedSnapShot())
              {
                  GetDepthSnapshot();
              }
              else
              {
                  // Locking DicBid serializes GetInitDepth with any other code that locks the same
                  // dictionary.
                  lock (EntityColAll.DicBid)
                  {
                      GetInitDepth();
                  }
              }
        }

        // 意见或建议(非特定市场)
        public static EntityCallBackInfo SendAdvice(string content)
        {
            EntityCallBackInfo ret = new EntityCallBackInfo();

            dynamic data=null;

            /* 请求参数：
               userId=10000&token=YOUR_TOKEN
               &content=内容&type=pc&version=pc v2.0（请注意参数类型

               返回参数：
               {
               "success":true,
               "data":''
               }
            */
            string URIRest = "/user/sendAdvice.html";
            StringBuilder body = new StringBuilder();
            body.Append("userId=" + ConstUser.UserID);
            body.Append("&token=" + ConstUser.Token);
            // Escaping keeps an & or = in the user's text from splitting the form fields, and a
            // null content is sent as an empty value.
            body.Append("&content=" + Uri.EscapeDataString(content ?? string.Empty));
            body.Append("&type=pc");
            body.Append("&version=" + Computer.Instance.ProuctName + " " + Computer.Instance.SystemType);

            byte[] formData = UTF8Encoding.UTF8.GetBytes(body.ToString());
            string result = CallingRest.CallPost(EntityColAll.URIBLL + URIRest, formData);

            // A "400" from CallPost returns at once with Success false and a fixed network-error
            // message.
            if (result == "400")
            {
                ret.Success = false; ret.Msg = "网络异常"; return ret;
            }

            data = ConvertJson(result);

            // If parsing yields null, the caller receives ret with its default values.
            if (data != null)
            {
                //评论提交继续进行
                ret.Success = data.success;
                ret.Msg = data.msg;
            }

            return ret;

        }
    }
}
