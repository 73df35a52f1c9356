/*
 * Holds one purchase record with its product, project, cost, counts and date. Setting PurchaseDate
 * also fills the read-only dpurchaseDate through TimeHelper.Long2DateTime. Every other property
 * stores its value unchecked.
 */
using System;
using CydaBex.baseForm;

namespace CydaBex.Entity
{
    public class EntityLottery
    {
        /// <summary>
        /// There is no setter, so this changes only through PurchaseDate and stays
        /// DateTime.MinValue until that is set.
        /// </summary>
        public DateTime dpurchaseDate
        {
            get { return _dpurchaseDate; }
        }

        public decimal FtDistributePrice
        {
            get { return _ftDistributePrice; }
            set { _ftDistributePrice = value; }
        }

        public string ProductCode
        {
            get { return _productCode; }
            set { _productCode = value; }
        }

        private long _purchaseDate;

        public long PurchaseDate
        {
            get { return _purchaseDate; }
            // Both fields change together here, and no other member writes either, so they always
            // agree.
            set
            {
                _purchaseDate = value;
                _dpurchaseDate = TimeHelper.Long2DateTime(value);
            }
        }

        public int PurchaseNum
        {
            get { return _purchaseNum; }
            set { _purchaseNum = value; }
        }

        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// PurchaseCost is stored, not computed from PurchaseNum and FtDistributePrice.
        /// </summary>
        public decimal PurchaseCost
        {
            get { return _purchaseCost; }
            set { _purchaseCost = value; }
        }

        /// <summary>
        /// StartNum is long while PurchaseNum and WinNum are int, and no value here is derived from
        /// another.
        /// </summary>
        public long StartNum
        {
            get { return _startNum; }
            set { _startNum = value; }
        }

        public int ProjectId
        {
            get { return _projectId; }
            set { _projectId = value; }
        }

        /// <summary>
        /// PurcahseType is a bare int with no label mapping, unlike EntityWithdraw.Type.
        /// </summary>
        public int PurcahseType
        {
            get { return _purcahseType; }
            set { _purcahseType = value; }
        }

        public int WinNum
        {
            get { return _winNum; }
            set { _winNum = value; }
        }

        public string ProjectName
        {
            get { return _projectName; }
            set { _projectName = value; }
        }

        private DateTime _dpurchaseDate;
        private decimal _ftDistributePrice;
        private string _productCode;
        private int _purchaseNum;
        private int _userId;
        private decimal _purchaseCost;
        private long _startNum;
        private int _projectId;
        private int _purcahseType;
        private int _winNum;
        private string _projectName;
    }
}
