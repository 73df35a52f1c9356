/*
 * Wraps an exponential moving average of one table column as an Indicator; Calculate passes the
 * series field, target column, cycle and table to CommonClass.CalculateExponentialMovingAvg for
 * row r.
 */
using System.Data;

namespace CydaBex.Kline
{
    public class IndicatorExponentialMovingAverage : Indicator
    {
        private TrendLineSeries trendLineSeries;
        private DataTable dataSource;
        /// <summary>
        /// 技术指标计算的目标
        /// </summary>
        private string target = string.Empty;
        /// <summary>
        /// 指数计算的周期数
        /// </summary>
        private int cycle = 5;
        public IndicatorExponentialMovingAverage()
        {
        }
        /// <summary>
        /// 获得或设置技术指标计算的目标
        /// </summary>
        public string Target { get { return target; } set { target = value; } }
        /// <summary>
        /// 获得或设置指数计算的周期数
        /// </summary>
        public int Cycle { get { return cycle; } set { cycle = value; } }
        public TrendLineSeries TrendLineSeries { get { return trendLineSeries; } set { trendLineSeries = value; } }
        public DataTable DataSource { get { return dataSource; } set { dataSource = value; } }

        /// <summary>
        /// TrendLineSeries must be set before calling, because its Field is read; target starts
        /// empty and cycle at 5 unless the properties change them.
        /// </summary>
        public double Calculate(int r)
        {
            return CommonClass.CalculateExponentialMovingAvg(trendLineSeries.Field, target, cycle, dataSource, r);
        }
    }
}
