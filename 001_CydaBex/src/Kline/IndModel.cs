/*
 * One indicator output series: a kind tag like "line" and its values.
 */
using System.Collections.Generic;

namespace CydaBex.Kline
{
    public class IndModel
    {
        public string type = "";
        public List<double> data = new List<double>();
    }
}
