/*
 * Wraps a simple moving average of one table column as an Indicator. Calculate reads the target
 * value at row r and passes it to CommonClass.CalcuteSimpleMovingAvg along with the series field,
 * target column, cycle and table.
 */
using System;
using System.Data;

namespace CydaBex.Kline
{
    public class IndicatorSimpleMovingAverage : Indicator
    {
        /// <summary>
        /// Calculate returns this value when either column is missing from the table.
        /// </summary>
        public const double NULL = Double.MinValue;
        private TrendLineSeries trendLineSeries;
        private DataTable dataSource;
        /// <summary>
        /// 技术指标计算的目标
        /// </summary>
        private string target = string.Empty;
        /// <summary>
        /// 均值计算的周期数
        /// </summary>
        private int cycle = 5;
        public IndicatorSimpleMovingAverage()
        {
        }
        /// <summary>
        /// 获得或设置技术指标计算的目标
        /// </summary>
        public string Target { get { return target; } set { target = value; } }
        /// <summary>
        /// 获得或设置均值计算的周期数
        /// </summary>
        public int Cycle { get { return cycle; } set { cycle = value; } }
        public TrendLineSeries TrendLineSeries { get { return trendLineSeries; } set { trendLineSeries = value; } }
        public System.Data.DataTable DataSource { get { return dataSource; } set { dataSource = value; } }

        public double Calculate(int r)
        {
            // Both the series field and the target must be columns of the table; r must also be a
            // valid row index, and the target cell must convert to double.
            if (dataSource.Columns.Contains(trendLineSeries.Field) && dataSource.Columns.Contains(target))
            {
                DataRow row = dataSource.Rows[r];
                double targetValue = Convert.ToDouble(row[target]);
                return CommonClass.CalcuteSimpleMovingAvg(r, cycle, trendLineSeries.Field, target, targetValue, dataSource);
            }
            else { return NULL; }
        }
    }
}
