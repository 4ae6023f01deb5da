/*
 * A Dictionary mapping string keys to ILine values, adding nothing of its own.
 */
using System.Collections.Generic;

namespace ALVENEX.Windows.Forms.Chart
{
    /// <summary>
    /// 表示数据系列的类
    /// </summary>
    public class DataSeries : Dictionary<string, ILine>
    {
        public DataSeries()
        {
        }
    }
}
