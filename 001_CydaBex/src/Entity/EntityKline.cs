/*
 * Holds one candle: open, high, low, close, an int volume and an interval, with start and end
 * times. Setting StartTime or EndTime also converts the long through TimeHelper.Long2DateTime into
 * TStartTime or TEndTime.
 */
using System;
using CydaBex.baseForm;

namespace CydaBex.Entity
{
    public class EntityKline
    {
        public string Interval
        {
            get { return _interval; }
            set { _interval = value; }
        }


        /// <summary>
        /// TStartTime and TEndTime have public setters that leave the long fields untouched, so
        /// writing them directly lets the two forms disagree.
        /// </summary>
        public DateTime TStartTime
        {
            get { return _tStartTime; }
            set { _tStartTime = value; }
        }

        public DateTime TEndTime
        {
            get { return _tEndTime; }
            set { _tEndTime = value; }
        }

        /// <summary>
        /// The value is not checked, so zero or negative input is passed to TimeHelper as is.
        /// </summary>
        private long _startTime;
        public long StartTime
        {
            get { return _startTime; }
            set
            {
                _startTime = value;
                _tStartTime = TimeHelper.Long2DateTime(value);

            }
        }

        private decimal _close;
        public decimal Close
        {
            get { return _close; }
            set { _close = value; }
        }

        private decimal _open;
        public decimal Open
        {
            get { return _open; }
            set { _open = value; }
        }

        private decimal _high;
        public decimal High
        {
            get { return _high; }
            set { _high = value; }
        }

        private decimal _low;
        public decimal Low
        {
            get { return _low; }
            set { _low = value; }
        }

        private long _endTime;
        private DateTime _tEndTime;
        private DateTime _tStartTime;
        private string _interval;
        /// <summary>
        /// Volume is an int, whereas EntityCollection keeps volume as a double.
        /// </summary>
        private int _volume;

        public int Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }

        public long EndTime
        {
            get { return _endTime; }
            set
            {
                _endTime = value;
                _tEndTime = TimeHelper.Long2DateTime(value);

            }
        }
    }
}
