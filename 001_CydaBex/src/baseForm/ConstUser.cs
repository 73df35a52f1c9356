/// <summary>
/// 用户全局变量
/// </summary>
namespace CydaBex.baseForm
{
    /// <summary>
    /// A static, process-wide store for the logged-in user's session. It holds proxy settings,
    /// account and bank details, balances, the login token and UI state flags. CallingRest reads
    /// IsProxy, ProxyK, ProxyURI, ProxyPort, ProxyUser and ProxyPwd on every request. Any other
    /// code can read or overwrite any value at any time, because there is no validation or locking.
    /// Each value lasts until it is overwritten or the process ends.
    /// </summary>
    public class ConstUser
    {
        #region 代理设置
        /// <summary>
        /// 代理的类型
        /// </summary>
        private static ProxyKind _proxyK;

        /// <summary>
        /// When this is null or empty, CallingRest switches the proxy to default Windows
        /// credentials and ignores ProxyPwd.
        /// </summary>
        private static string _proxyUser;

        private static string _proxyPwd;

        private static string _proxyDomain;

        /// <summary>
        /// Defaults to 0 until it is assigned.
        /// </summary>
        private static int _proxyPort;

        private static string _proxyURI;

        /// <summary>
        /// 代理IP
        /// </summary>
        public static string ProxyURI
        {
            get
            {
                return _proxyURI;
            }
            set
            {
                _proxyURI = value;
            }
        }

        /// <summary>
        /// 代理端口
        /// </summary>
        public static int ProxyPort 
        {
            get
            {
                return _proxyPort;
            }
            set
            {
                _proxyPort = value;
            }
        }

        /// <summary>
        /// 代理用户名
        /// </summary>
        public static string ProxyUser 
        {
            get
            {
                return _proxyUser;
            }
            set
            {
                _proxyUser = value;
            }
        }

        /// <summary>
        /// 代理密码
        /// </summary>
        public static string ProxyPwd 
        {
            get
            {
                return _proxyPwd;
            }
            set
            {
                _proxyPwd = value;
            }
        }

        /// <summary>
        /// 代理域名
        /// </summary>
        public static string ProxyDomain 
        {
            get
            {
                return _proxyDomain;
            }
            set
            {
                _proxyDomain = value;
            }
        }

        /// <summary>
        /// Defaults to whichever ProxyKind member has the value 0. In CallingRest only HTTP
        /// actually installs a proxy.
        /// </summary>
        public static ProxyKind ProxyK
        {
            get
            {
                return _proxyK;
            }
            set {
                _proxyK = value;
            }
        }

        /// <summary>
        /// While false, every request goes out without the configured proxy, whatever ProxyK holds.
        /// </summary>
        private static bool _isProxy = false;

        /// <summary>
        /// 设置代理判断
        /// </summary>
        public static bool IsProxy
        {
            get
            {
                return _isProxy;
            }
            set
            {
                _isProxy = value;
            }
        }

        #endregion
        //交易系统深度
        private static int _fullDepth;
        /// <summary>
        /// A plain static value that defaults to 0 until it is assigned.
        /// </summary>
        public static int FullDepth
        {
            get
            {
                return _fullDepth;
            }
            set
            {
                _fullDepth = value;
            }
        }

        //初始化 1-Personal，2-Trusteeship
        private static int _clientKind;
        /// <summary>
        /// Holds 0 until it is initialised to one of the two documented kinds.
        /// </summary>
        public static int ClientKind
        {
            get { return _clientKind; }
            set { _clientKind = value; }
        }
        
        private static string _ebankAccount;//e系统银行账号，用于划转款
        public static string EbankAccount
        {
            get
            {
                return _ebankAccount;
            }
            set
            {
                _ebankAccount = value;
            }
        }

        private static string _bankAccount;
        public static string BankAccount
        {
            get
            {
                return _bankAccount;
            }
            set
            {
                _bankAccount = value;
            }
        }
        /// <summary>
        /// A public field rather than a property; it defaults to 0.
        /// </summary>
        public static decimal EBankBalance;
        private static string _city;//注册城市
        public static string City
        {
            get { return _city; }
            set { _city = value; }
        }

        private static bool _payPwd =false;//是否设置交易密码
        public static bool PayPwd
        {
            get { return _payPwd; }
            set { _payPwd = value; }
        }

        private static string _sex;//性别
        public static string Sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        private static string _openAcctBank; //开户网点组织机构
        public static string OpenAcctBank
        {
            get { return _openAcctBank; }
            set { _openAcctBank = value; }
        }
        private static string _bankName;
        public static string BankName
        {
            get { return _bankName; }
            set { _bankName = value; }
        }

        private static string _bankNo;
        public static string BankNo
        {
            get { return _bankNo; }
            set { _bankNo = value; }
        }

        private static string _email;
        public static string Email
        {
            get { return _email; }
            set { _email = value; }
        }
        private static string _mobile;
        public static string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        private static string _cetificateNo;
        public static string CetificateNo
        {
            get { return _cetificateNo; }
            set { _cetificateNo = value; }
        }

        /// <summary>
        /// Like the other decimal balances in this class, it starts at 0 until it is assigned.
        /// </summary>
        private static decimal _buyerCommission;
        public static decimal BuyerCommission
        {
            get { return _buyerCommission; }
            set { _buyerCommission = value; }
        }

        private static decimal _profitLoss;
        public static decimal ProfitLoss
        {
            get { return _profitLoss; }
            set { _profitLoss = value; }
        }

        private static string _listenKey;
        public static string ListenKey
        {
            get { return _listenKey; }
            set { _listenKey = value; }
        }
        /// <summary>
        /// Starts false and changes only through its setter.
        /// </summary>
        private static bool _isOutTime;
        public static bool IsOutTime
        {
            get { return _isOutTime; }
            set { _isOutTime = value; }
        }


        /// <summary>
        /// Exposed through the IsCloseSystem property further down the class.
        /// </summary>
        private static bool _isCloseSystem = false;//关闭系统,退出登录时添加；

        private static bool _isSecondSign = false;//是否二次验证 
        public static bool IsSecondSign
        {
            get { return _isSecondSign; }
            set { _isSecondSign = value; }
        }
        private static bool _isThirdSign = false;//是否三次验证 
        public static bool IsThirdSign
        {
            get { return _isThirdSign; }
            set { _isThirdSign = value; }
        }

        /// <summary>
        /// 查询的持仓大小，不包含停牌
        /// </summary>
        private static decimal _poistionMoney;
        /// <summary>
        /// Backs the position amount described above; it starts at 0.
        /// </summary>
        public static decimal PoistionMoney 
        {
            get { return _poistionMoney; }
            set {_poistionMoney=value;}
        }

        private static decimal _free;//可用余额
        public static decimal Free
        {
            get { return _free; }
            set { _free = value; }
        }

        /// <summary>
        /// No comment describes this value, and it starts at 0 like the other balances.
        /// </summary>
        private static decimal _preFree;
        public static decimal PreFree
        {
            get { return _preFree; }
            set { _preFree = value; }
        }

        private static decimal _freeze;//冻结余额
        public static decimal Freeze
        {
            get { return _freeze; }
            set { _freeze = value; }
        }

        private static decimal _withdrawFreeze;//提币冻结余额
        public static decimal WithdrawFreeze
        {
            get { return _withdrawFreeze; }
            set { _withdrawFreeze = value; }
        }

        private static decimal _withdrawable;//可提余额
        public static decimal Withdrawable
        {
            get { return _withdrawable; }
            set { _withdrawable = value; }
        }

        private static decimal _withdrawing;//提币中
        public static decimal Withdrawing
        {
            get { return _withdrawing; }
            set { _withdrawing = value; }
        }

        private static decimal _locked;//锁定金额
        public static decimal Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        /// <summary>
        /// 关闭系统属性
        /// </summary>
        public static bool IsCloseSystem
        {
            get
            {
                return _isCloseSystem;
            }
            set
            {
                _isCloseSystem = value;
            }
        }

        /// <summary>
        /// There is one shared slot, so each response's message replaces the previous one.
        /// </summary>
        private static string _msg;
        /// <summary>
        /// 消息，用于保存Post返回的Msg
        /// </summary>
        public static string Msg
        {
            get
            {
                return _msg;
            }
            set
            {
                _msg = value;
            }
        }

        /// <summary>
        /// Shared across every caller, like Msg. It reflects only the latest request that set it.
        /// </summary>
        private static bool _success = false;
        
        /// <summary>
        /// post请求后返回的结果，true成功，false失败
        /// </summary>
        public static bool Success
        {
            get
            {
                return _success;
            }
            set
            {
                _success = value;
            }
        }

        /// <summary>
        /// Holds 0 until it is assigned.
        /// </summary>
        private static int _userID;

        public static int UserID
        {
            get
            {
                return _userID;
            }
            set
            {
                _userID = value;
            }
        }

        /// <summary>
        /// Null until it is assigned.
        /// </summary>
        private static string _token;

        /// <summary>
        /// 登录验证令牌
        /// </summary>
        public static string Token
        {
            get
            {
                return _token;
            }
            set
            {
                _token = value;
            }
        }


        /// <summary>
        /// Starts as "" rather than null, unlike the other string fields in this class.
        /// </summary>
        private static string _password="";

        /// <summary>
        /// 交易登录密码
        /// </summary>
        public static string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        /// <summary>
        /// Backs the RealName property; this field has no property of its own name.
        /// </summary>
        private static string _userName;

        /// <summary>
        /// 用户名
        /// </summary>
        public static string RealName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        /// <summary>
        /// 锁定交易页面
        /// </summary>
        public static bool IsLockedDeal = true;

    }
}
