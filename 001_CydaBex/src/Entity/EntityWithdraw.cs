/*
 * Holds one transfer record. Setting Type, Status or Direction also fills a display label, and
 * setting ApplyTime or CompleteTime fills a DateTime through TimeHelper.Long2DateTime. The label
 * for Status 0 reads _type and _direction at the moment Status is set, so Type and Direction must
 * be set first. Changing them later does not refresh StatusName.
 */
using System;
using CydaBex.baseForm;

namespace CydaBex.Entity
{
    public class EntityWithdraw
    {
        /// <summary>
        /// A new object has _direction 0 but DirectionName null, since only the Direction setter
        /// assigns the label.
        /// </summary>
        private byte _direction;
        private string _directionName;

        public int Type
        {
            get { return _type; }
            set
            {
                _type = value;
                // Values 1 to 6 and 10 each pick a label. Any other value leaves TypeName as it
                // was, which is null on a new object.
                switch (value)
                {
                    case 1:
                        _typeName = "在线支付";
                        break;
                    case 2:
                        _typeName = "转账汇款";
                        break;
                    case 3:
                        _typeName = "出金退回";
                        break;
                    case 4:
                        _typeName = "e账户转入";
                        break;
                    case 5:
                        _typeName = "快捷支付";
                        break;
                    case 6:
                        _typeName = "转账汇款-e账户";
                        break;
                    case 10:
                        _typeName = "--";
                        break;
                }
            }
        }

        /// <summary>
        /// TypeName and StatusName have public setters, so a caller can overwrite a derived label
        /// until a matching Type or Status write replaces it again.
        /// </summary>
        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        public decimal TransferAmount
        {
            get { return _transferAmount; }
            set { _transferAmount = value; }
        }

        public string StatusName
        {
            get { return _statusName; }
            set { _statusName = value; }
        }

        public int Status
        {
            get { return _status; }
            set
            {
                _status = value;
                // 1 and -1 share one label. Values other than 1, -1 and 0 leave StatusName
                // unchanged.
                switch (value)
                {
                    case 1:
                        _statusName = "处理中";
                        break;
                    case -1:
                        _statusName = "处理中";
                        break;
                    // The checks run in order: type 2 or 6 gives the same label, otherwise
                    // direction 1 gives another, otherwise the label stays as it was. Example:
                    // Type 1, Direction 0 and Status 0 leave StatusName null on a new object,
                    // while Type 1, Direction 1 and Status 0 set the second label.
                    case 0:
                        if (_type == 2)
                        {
                            _statusName = "待转账";
                        }
                        else if (_type == 6)
                        {
                            _statusName = "待转账";
                        }
                        else if (_direction == 1)
                        {
                            _statusName = "待审核";
                        }
                        break;

                }
            }
        }

        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        public string ErrorMsg
        {
            get { return _errorMsg; }
            set { _errorMsg = value; }
        }

        public string BankSerial
        {
            get { return _bankSerial; }
            set { _bankSerial = value; }
        }

        public long CompleteTime
        {
            get { return _completeTime; }
            set
            {
                _completeTime = value;
                _completeTimeDt = TimeHelper.Long2DateTime(value);

            }
        }

        public DateTime CompleteTimeDt
        {
            get { return _completeTimeDt; }
        }

        /// <summary>
        /// ApplyTimeDt has its own setter that leaves ApplyTime untouched. CompleteTimeDt has none
        /// and changes only through CompleteTime.
        /// </summary>
        public DateTime ApplyTimeDt
        {
            get { return _applyTimeDt; }
            set { _applyTimeDt = value; }
        }

        public byte Direction
        {
            get { return _direction; }
            set
            {
                _direction = value;
                // Only 0 and 1 set a label, so other byte values keep the previous DirectionName.
                if (value == 0)
                {
                    _directionName = "入金";
                }
                else if (value == 1)
                {
                    _directionName = "出金";
                }
            }
        }

        public string DirectionName
        {
            get { return _directionName; }
        }

        public long ApplyTime
        {
            get { return _applyTime; }
            set
            {
                _applyTime = value;
                _applyTimeDt = TimeHelper.Long2DateTime(value);

            }
        }

        private long _applyTime;

        private DateTime _applyTimeDt;
        private DateTime _completeTimeDt;
        private long _completeTime;
        private string _bankSerial;
        private string _errorMsg;
        private string _orderId;
        private int _status;
        private string _statusName;
        private decimal _transferAmount;
        private string _typeName;
        private int _type;
    }


}
