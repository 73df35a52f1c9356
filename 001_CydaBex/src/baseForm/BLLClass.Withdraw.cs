/*
 * Posts a withdrawal request for the logged-in user and turns the server's JSON reply into an
 * EntityCallBackInfo that carries a success flag and a message.
 */
using System;


using System.Linq;

using System.Text;


using System.Windows;

using CydaBex.Entity;


using DevExpress.XtraEditors;

namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        public static EntityCallBackInfo Withdraw(decimal amount, string payPassword)
        {
            dynamic restResult = null;
            var infoMsg = new EntityCallBackInfo();
	
            String url = "/withdraw/withdraw.html";
            // The form-encoded body holds the user id and token from ConstUser, the amount, the
            // escaped payment password and a fixed bank option.
            StringBuilder strPara = new StringBuilder();
            strPara.Append("userId=" + ConstUser.UserID);
            strPara.Append("&token=" + ConstUser.Token);
            strPara.Append("&transferAmount=" + amount );
            strPara.Append("&payPassword=" + Uri.EscapeDataString(payPassword));
            strPara.Append("&bankOption=O");
            byte[] content = Encoding.UTF8.GetBytes(strPara.ToString());
            var stateString = CallingRest.CallPost(EntityColAll.URIBLL + url, content);
            // A "400" reply marks a network failure, but parsing still runs next and overwrites
            // these fields when ConvertJson yields an object.
            if (stateString == "400")
            {

                infoMsg.Success = false;
                infoMsg.Msg = "网路异常";
            }
            restResult = ConvertJson(stateString);
            if (restResult != null)
            {
                try
                {
                    infoMsg.Success = Convert.ToBoolean(restResult.success);
                    infoMsg.Msg = restResult.msg;
                }
                catch (Exception e)
                {
                    // When the reply lacks success or msg, the error is logged and the result
                    // keeps whatever it held before.
                    log.Error("Withdraw Got exception on http request",e);
                }
            }

            return infoMsg;
        }

        
    }
}
