/*
 * Fetches the signed-in user's balances from the private userMoney REST endpoint and copies them
 * into static ConstUser fields, leaving those fields unchanged when the reply is "400" or converts
 * to null.
 */
using System;
using System.Text;
using log4net;
using System.Web.Script.Serialization;


namespace CydaBex.baseForm
{
    public partial class BLLClass
    {
        public static void GetUserMoney()
        {
            dynamic jsonTemp = null;

            string subUrl = @"/exchange/private/userMoney";
            // The body is form-style userId and token pairs joined by an ampersand, sent as UTF-8
            // bytes.
            StringBuilder parameters = new StringBuilder();
            parameters.Append("userId=" + ConstUser.UserID);
            parameters.Append("&token=" + ConstUser.Token);
            byte[] data = Encoding.UTF8.GetBytes(parameters.ToString());
            string rst = CallingRest.CallPost(Entity.EntityColAll.URIBLL + subUrl, data);
            // Only a reply of exactly "400" counts as a failure here; any other text goes to
            // ConvertJson.
            if (rst == "400")
                return;
            jsonTemp = ConvertJson(rst);

            if (jsonTemp != null)
            {
                // Fields are read dynamically by their JSON names, so prevFree feeds PreFree.
                ConstUser.Free = Convert.ToDecimal(jsonTemp.free);
                ConstUser.PreFree = Convert.ToDecimal(jsonTemp.prevFree);
                ConstUser.Freeze = Convert.ToDecimal(jsonTemp.freeze);
                ConstUser.Withdrawable = Convert.ToDecimal(jsonTemp.withdrawable);
                ConstUser.WithdrawFreeze = Convert.ToDecimal(jsonTemp.withdrawFreeze);
                ConstUser.Withdrawing = Convert.ToDecimal(jsonTemp.withdrawing);
                ConstUser.Locked = Convert.ToDecimal(jsonTemp.locked);
            }


        }
    }
}
