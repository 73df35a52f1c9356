/*
 * Holds two certificate checks, one for the ICertificatePolicy interface and one that fits the
 * RemoteCertificateValidationCallback signature. Each accepts a server certificate only when no
 * problem is reported.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace CydaBex.baseForm
{
    public class MyPolicy : ICertificatePolicy
    {
        public bool CheckValidationResult(ServicePoint srvPoint,
            X509Certificate certificate, WebRequest request, int certificateProblem)
        {
            //仅在证书没有问题时验证通过
            return certificateProblem == 0;
        }
        /// <summary>
        /// Its signature matches RemoteCertificateValidationCallback, so it can be assigned to
        /// ServicePointManager.ServerCertificateValidationCallback.
        /// </summary>
        public static bool CheckValidationResult(object sender, X509Certificate certificate, 
            X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            //仅在没有证书错误时接受证书
            return errors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
