/*
 * Buffers temperature samples for the main screen chart and turns them into chart points.
 * TempSampleData keeps one list of samples under a lock, drops a page of the oldest samples
 * whenever the list passes its maximum, and tracks bufferOffset, the index where plotting starts.
 * ReGetPoints copies the list, walks it from that offset in groups of a given length and reduces
 * each group to one point with TempSampleCell; samples of an unfinished group go back through the
 * ref cell so the caller can keep filling it.
 */
using ALVENEX.UI.Base.DLoggerChart;
using System;
using System.Collections.Generic;
using System.Linq;
using SelreFen.IO.Log;

namespace ALVENEX.UI.Base.Main {
    /// <summary>
    /// 主界面温度数据缓存队列
    /// </summary>
    public class TempSampleData {
        /// <summary>
        /// Guards dataBuffer and bufferOffset; ReGetPoints copies the list under it so it walks a
        /// stable snapshot.
        /// </summary>
        private object locker = new object();

        /// <summary>
        ///  数据缓存队列
        /// </summary>
        private List<double> dataBuffer = new List<double>();
        /// <summary>
        /// DataBuffer数据起始偏移量
        /// 在屏幕自动刷新时，缓存中老的发生一定数量的数据会被清除，而这个值就用来补偿这种偏移
        /// </summary>
        private int bufferOffset = 0;
        public int BufferOffset
        {
            get { return bufferOffset; }
            set { bufferOffset = value; }
        }

        /// <summary>
        /// 数据缓存列表
        /// </summary>
        public List<double> DataBuffer {
            get {
                return dataBuffer; ;
            }
            set { dataBuffer = value; }
        }
        /// <summary>
        /// 数据缓存长度
        /// </summary>
        public int DataCount {
            get {
                return dataBuffer.Count;
            }
        }
        /// <summary>
        /// 最大数据缓存长度
        /// </summary>
        public int MaxLength { get { return maxLength; } }

        // 最大列表长度
        private int maxLength = 7200;
        // 单屏长度
        private int perPageLength = 1800;

        /// <summary>
        /// totalLength caps the list; perPage is how many of the oldest samples are dropped at a
        /// time once the cap is passed.
        /// </summary>
        public TempSampleData(int totalLength, int perPage)
        {
            this.maxLength = totalLength;
            this.perPageLength = perPage;
        }

        /// <summary>
        /// 添加新数据
        /// </summary>
        public void Add(TempSampleCell cell)
        {
            lock (locker)
            {
                // Appends every sample the cell holds, not one reduced value.
                dataBuffer.AddRange(cell.GetBufferValue());
            }

            // 如果超出最大数据列表范围，清掉以前的老数据
            if (dataBuffer.Count > maxLength)
            {
                RemoveFromBegin(perPageLength);
            }
        }
        
        public void Add(double value)
        {
            lock (locker)
            {
                dataBuffer.Add(value);
            }

            // 如果超出最大数据列表范围，清掉以前的老数据
            if (dataBuffer.Count > maxLength)
            {
                // With a cap of 7200 and a page of 1800, the 7201st sample trims the list to 5401
                // samples.
                RemoveFromBegin(perPageLength);
            }
        }

        public void RemoveFromBegin(int bufferCount)
        {
            lock (locker)
            {
                // The offset moves back by the removed count only when it stays non-negative: 2000
                // minus 1800 gives 200, but 1000 minus 1800 leaves it at 1000.
                int temp = bufferOffset - bufferCount;
                if (temp >= 0)
                {
                    bufferOffset = temp;
                }
            }

            // When the list holds no more samples than the count, it is cleared and the offset
            // reset to 0.
            if (dataBuffer.Count > bufferCount)
            {
                lock (locker)
                {
                    dataBuffer.RemoveRange(0, bufferCount);
                }
            }
            else
            {
                lock (locker)
                {
                    dataBuffer.Clear();
                    bufferOffset = 0;
                }
            }

            LogHelper.WriteInfo(typeof(TempSampleData),
                string.Format("RemoveFromBegin: bufferOffset = {0},bufferCount = {1}",
                bufferOffset.ToString(), bufferCount.ToString()));
        }

        public List<DPoint> ReGetPoints(int cellLength, double startX, double perX, ref TempSampleCell cell)
        {

            List<DPoint> newPoints = new List<DPoint>();

            double x = startX;
            double[] tempBuffer;
            lock (locker)
            {
                tempBuffer = new double[dataBuffer.Count];
                dataBuffer.CopyTo(tempBuffer);
            }
            TempSampleCell tempCell = new TempSampleCell(cellLength);

            // Starting at 0, the first point takes the sample of its group farthest from 0.
            double lastPointY = 0;
            for (int i = bufferOffset; i < tempBuffer.Length; i++)
            {
                tempCell.Add(tempBuffer[i]);
                if (tempCell.IsBufferFilled)
                {
                    DPoint newPoint = new DPoint(x,
                        tempCell.GetCurrentValue(lastPointY));
                    // 记录最后一个点
                    lastPointY = tempCell.GetCurrentValue(lastPointY);

                    tempCell.Clear();

                    // Each completed group advances x by perX, so with cellLength 5 and 12 samples
                    // after the offset, two full groups give points at startX and startX + perX.
                    x += perX;
                    newPoints.Add(newPoint);
                }
            }

            LogHelper.WriteInfo(typeof(TempSampleData),
                string.Format("ReGetPoints: bufferOffset = {0} ; buffer.length = {1}",
                bufferOffset, tempBuffer.Length));

            // The caller's cell is replaced by a new one holding the unfinished group; in the
            // 12-sample case the last 2 samples give a third point at startX + 2 * perX and seed
            // the new cell.
            cell.Clear();
            cell = new TempSampleCell(cellLength);
            if (tempCell.BufferCount > 0)
            {
                DPoint newPoint = new DPoint(x, 
                    tempCell.GetCurrentValue(lastPointY));
                newPoints.Add(newPoint);
                cell.AddRange(tempCell.GetBufferValue());
            }

            return newPoints;
        }
    }

    /// <summary>
    /// 温度采样数据缓存器
    /// </summary>
    public class TempSampleCell {
        /// <summary>
        /// 判断缓存器是否已经放满
        /// 如果缓存中数据已经达到预设数量，则返回True
        /// 否则，返回False
        /// </summary>
        public bool IsBufferFilled
        {
            // Full at or above the set length; AddRange can push the count past it.
            get { return cellBuffer.Count >= cellMaxCount; }
        }
        public int BufferCount { get { return cellBuffer.Count; } }        
        private List<double> cellBuffer = new List<double>();
        private int cellMaxCount = 5;

        public TempSampleCell(int cellLength)
        {
            this.cellMaxCount = cellLength;
            cellBuffer = new List<double>();
        }

        /// <summary>
        /// Picks the sample farthest from lastValue, so the largest swing in the group is what
        /// survives the reduction, and ties go to the later sample. For [10, 14, 6] and 10 the
        /// distances 0, 4, 4 give 6. A NaN or infinite lastValue gives the minimum, and an empty
        /// cell gives NaN.
        /// </summary>
        public double GetCurrentValue(double lastValue)
        {
            if (cellBuffer.Count > 0)
            {
                if (double.IsInfinity(lastValue) || double.IsNaN(lastValue))
                    return cellBuffer.Min();

                double value = cellBuffer[0];
                double v = Math.Abs(cellBuffer[0] - lastValue);

                for (int i = 1; i < cellBuffer.Count; i++)
                {
                    if (Math.Abs(cellBuffer[i] - lastValue) >= v)
                    {
                        value = cellBuffer[i];
                        v = Math.Abs(cellBuffer[i] - lastValue);
                    }
                }

                return value;
            }
            else
                return double.NaN;
        }

        public double[] GetBufferValue() {
            return cellBuffer.ToArray();
        }

        /// <summary>
        /// Returns false and does not store the sample once the cell is full.
        /// </summary>
        public bool Add(double value) {
            if (cellBuffer.Count < cellMaxCount) {
                cellBuffer.Add(value);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Adds without checking the length, which lets ReGetPoints seed a cell with leftover
        /// samples.
        /// </summary>
        public void AddRange(double[] values) {
            cellBuffer.AddRange(values);
        }

        public void Clear() {
            cellBuffer.Clear();
        }
    }
}
