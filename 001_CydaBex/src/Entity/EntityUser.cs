/*
 * Holds one user's session and account data: the login result, token and listen key, password and
 * proxy settings, cash balances, and bank and contact details. Every property reads and writes its
 * own field with no checks and no derived values, so balances such as Free, Freeze and Locked do
 * not update one another. Instances are held in EntityColAll.ListUsers.
 */
using CydaBex.baseForm;

namespace CydaBex.Entity
{
    public class EntityUser
    {
        /// <summary>
        /// Starts as an empty string rather than null, unlike the other string fields.
        /// </summary>
        private string _password = "";

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        /// <summary>
        /// A public field that defaults to true. It is separate from EntityColAll.IsLockedDeal,
        /// which defaults to false, and nothing here copies one into the other.
        /// </summary>
        public bool IsLockedDeal = true;
        /// <summary>
        /// Proxy settings are only stored: IsProxy defaults to false and ProxyPort to 0. Nothing
        /// here checks that the URI or port is filled when IsProxy is true.
        /// </summary>
        private bool _isProxy;
        private ProxyKind _proxyK;

        private string _proxyUser;

        private string _proxyPwd;

        private string _proxyDomain;

        private int _proxyPort;

        private string _proxyURI;

        public string ProxyURI
        {
            get { return _proxyURI; }
            set { _proxyURI = value; }
        }

        public int ProxyPort
        {
            get { return _proxyPort; }
            set { _proxyPort = value; }
        }

        public string ProxyUser
        {
            get { return _proxyUser; }
            set { _proxyUser = value; }
        }

        public string ProxyPwd
        {
            get { return _proxyPwd; }
            set { _proxyPwd = value; }
        }

        public string ProxyDomain
        {
            get { return _proxyDomain; }
            set { _proxyDomain = value; }
        }

        /// <summary>
        /// ProxyK uses ProxyKind from CydaBex.baseForm and defaults to that enum's zero value.
        /// </summary>
        public ProxyKind ProxyK
        {
            get { return _proxyK; }
            set { _proxyK = value; }
        }

        public bool IsProxy
        {
            get { return _isProxy; }
            set { _isProxy = value; }
        }

        private int _userID;

        private bool _success;

        private string _token;

        private string _msg;

        private string _userName;

        /// <summary>
        /// Balances are decimal so money values keep exact base-10 digits, and each starts at 0.
        /// </summary>
        private decimal _free;

        private decimal _preFree;

        private decimal _freeze;

        private decimal _withdrawFreeze;

        private decimal _withdrawable;

        private decimal _withdrawing;

        private decimal _locked;
        /// <summary>
        /// PoistionMoney and ProfitLoss are stored values, not summed from EntityPosition rows.
        /// </summary>
        private decimal _poistionMoney;
        private bool _isOutTime;
        private string _listenKey;
        private decimal _profitLoss;
        private decimal _buyerCommission;
        private string _email;
        private string _mobile;
        private string _cetificateNo;
        private string _bankNo;
        private string _bankName;
        private string _openAcctBank;
        private string _sex;
        private bool _payPwd;
        private string _city;
        private string _bankAccount;
        private string _ebankAccount;

        /// <summary>
        /// ClientKind is an int with no mapping to names here.
        /// </summary>
        private int _clientKind;

        public int ClientKind
        {
            get { return _clientKind; }
            set { _clientKind = value; }
        }

        public string EbankAccount
        {
            get { return _ebankAccount; }
            set { _ebankAccount = value; }
        }

        public string BankAccount
        {
            get { return _bankAccount; }
            set { _bankAccount = value; }
        }

        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        /// <summary>
        /// PayPwd is a bool flag, not a password string.
        /// </summary>
        public bool PayPwd
        {
            get { return _payPwd; }
            set { _payPwd = value; }
        }

        public string Sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        public string OpenAcctBank
        {
            get { return _openAcctBank; }
            set { _openAcctBank = value; }
        }

        public string BankName
        {
            get { return _bankName; }
            set { _bankName = value; }
        }

        public string BankNo
        {
            get { return _bankNo; }
            set { _bankNo = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string CetificateNo
        {
            get { return _cetificateNo; }
            set { _cetificateNo = value; }
        }

        /// <summary>
        /// BuyerCommission is a decimal kept as given, with no range check.
        /// </summary>
        public decimal BuyerCommission
        {
            get { return _buyerCommission; }
            set { _buyerCommission = value; }
        }

        public decimal ProfitLoss
        {
            get { return _profitLoss; }
            set { _profitLoss = value; }
        }

        public string ListenKey
        {
            get { return _listenKey; }
            set { _listenKey = value; }
        }

        public bool IsOutTime
        {
            get { return _isOutTime; }
            set { _isOutTime = value; }
        }

        public bool IsSecondSign
        {
            get { return _isSecondSign; }
            set { _isSecondSign = value; }
        }


        public decimal PoistionMoney
        {
            get { return _poistionMoney; }
            set { _poistionMoney = value; }
        }

        /// <summary>
        /// Free and PreFree are independent fields, so setting Free does not copy the old value
        /// into PreFree.
        /// </summary>
        public decimal Free
        {
            get { return _free; }
            set { _free = value; }
        }

        public decimal PreFree
        {
            get { return _preFree; }
            set { _preFree = value; }
        }

        public decimal Freeze
        {
            get { return _freeze; }
            set { _freeze = value; }
        }

        /// <summary>
        /// WithdrawFreeze, Withdrawable and Withdrawing are stored separately, and none is derived
        /// from Free or Freeze.
        /// </summary>
        public decimal WithdrawFreeze
        {
            get { return _withdrawFreeze; }
            set { _withdrawFreeze = value; }
        }

        public decimal Withdrawable
        {
            get { return _withdrawable; }
            set { _withdrawable = value; }
        }

        public decimal Withdrawing
        {
            get { return _withdrawing; }
            set { _withdrawing = value; }
        }

        public decimal Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        public string Msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        /// <summary>
        /// Success defaults to false and Msg to null until a caller assigns them.
        /// </summary>
        public bool Success
        {
            get { return _success; }
            set { _success = value; }
        }

        public int UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// Token and ListenKey are plain strings, null until assigned.
        /// </summary>
        public string Token
        {
            get { return _token; }
            set { _token = value; }
        }

        /// <summary>
        /// RealName reads and writes _userName, and there is no separate user-name property.
        /// </summary>
        public string RealName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// Backing field for IsSecondSign, declared after the other members. It defaults to false.
        /// </summary>
        private bool _isSecondSign;
        /// <summary>
        /// EBankBalance is a public field with no property wrapper, unlike the other balances.
        /// </summary>
        public decimal EBankBalance;
    }
}
