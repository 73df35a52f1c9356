/*
 * Holds two independent REST calls. SetPayPwd posts the login password and the new payment
 * password with the session credentials and reports the server's success flag and message.
 * GetColletionType downloads the product types and replaces the shared ListCollectionType with
 * them.
 */
using System;
using System.Linq;
using System.Text;
using CydaBex.Entity;
using System.Web.Script.Serialization;
using log4net;
using System.Windows.Forms;
using System.Management;
namespace CydaBex.baseForm
{
    public partial class BLLClass
    {

        public static EntityCallBackInfo SetPayPwd(string loginPwd, string paypassword)
        {

            EntityCallBackInfo call = new EntityCallBackInfo();
            string uriParameter = "/user/setPayPwd.html";
            StringBuilder sbUrl = new StringBuilder();
            sbUrl.Append("userId=" + ConstUser.UserID);
            sbUrl.Append("&token=" + ConstUser.Token);
            // Only the two passwords are escaped with Uri.EscapeDataString, so characters such as
            // & or = in them cannot split the form body.
            sbUrl.Append("&loginPwd=" + Uri.EscapeDataString(loginPwd));
            sbUrl.Append("&paypassword=" + Uri.EscapeDataString(paypassword));
            byte[] byt = System.Text.Encoding.UTF8.GetBytes(sbUrl.ToString());
            string result = CallingRest.CallPost(EntityColAll.URIBLL + uriParameter, byt);
            // A "400" reply is reported as a failed call with a network-error message and is not
            // parsed.
            if (result == "400")
            {
                call.Success = false;
                call.Msg = "网络异常！";
                return call;
            }
            dynamic val = ConvertJson(result);
            if (val != null)
            {
                // If success or msg cannot be read, the error is logged and the result keeps the
                // values it was constructed with.
                try
                {
                    call.Success = Convert.ToBoolean(val.success);
                    call.Msg = val.msg;
                }
                catch (Exception exp)
                {
                    log.Error(" UpdatePayPwd Got exception on http request", exp);
                }
            }
            return call;
        }



        public static void GetColletionType()
        {
            string result = string.Empty;
            try
            {

                string uriParameter = "/product/getProductTypes.html";
                result = CallingRest.CallGet(EntityColAll.URIBLL + uriParameter);
                dynamic val = ConvertJson(result);
                // The list is cleared only when some reply text arrived, so an empty reply leaves
                // the previous product types in place.
                if (!string.IsNullOrEmpty(result))
                {
                    EntityColAll.ListCollectionType.Clear();
                    for (int i = 0; i < val.Length; i++)
                    {
                        EntityCollectionType itemType = new EntityCollectionType();
                        itemType.Description = val[i].description;
                        itemType.Name = val[i].name;
                        itemType.ID = Convert.ToInt32(val[i].id);
                        EntityColAll.ListCollectionType.Add(itemType);
                    }

                }
            }
            catch (Exception ex)
            {
                log.Error("Got exception on GetColletionType", ex);

            }
        }
    }
}
