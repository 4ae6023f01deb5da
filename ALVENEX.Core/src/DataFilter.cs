/*
 * Smooths a stream of samples with a ring buffer and a running sum. Until the buffer has wrapped
 * once, Filter returns the plain mean of the samples seen so far. After that it returns a trimmed
 * mean that drops the Extremums smallest and largest values of the window. The constructor must
 * set Capacity before Extremums, because the Extremums setter checks against Capacity; it then
 * sizes the buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALVENEX.Core
{
    /// <summary>
    /// 平均值数据过滤器
    /// </summary>
    public class DataFilter
    {
        /// <summary>
        /// Running sum of the values now in the buffer. Once the buffer is full, each call
        /// subtracts the slot being overwritten and adds the new value, instead of summing the
        /// whole window again.
        /// </summary>
        private double _sum;
        private double[] _values;
        private int _index = 0;
        private bool _isFull = false;
        /// <summary>
        /// 数据集容量
        /// </summary>
        public int Capacity
        {
            get { return this._capacity; }
            private set
            {
                // Any capacity of 10 or less becomes 10, so the window holds at least 10 samples.
                if (value <= 10) this._capacity = 10;
                else this._capacity = value;
            }
        }
        private int _capacity = 10;

        /// <summary>
        /// 极值个数
        /// </summary>
        public int Extremums
        {
            get { return this._extremums; }
            private set
            {
                // If twice the trim count would use up the window, it is set to 0 (no trimming).
                if (value * 2 >= this.Capacity) this._extremums = 0;
                else this._extremums = value;
            }
        }
        private int _extremums = 2;

        /// <summary>
        /// 默认构造10个数据，去除极值2，剩余6个数据算术平均值
        /// </summary>
        public DataFilter() : this(10, 2) { }
        /// <summary>
        /// 指定数据集容量，去除极值个数，剩余数据算术平均
        /// </summary>
        /// <param name="capacity"></param>
        /// <param name="extremums"></param>
        public DataFilter(int capacity, int extremums)
        {
            this.Capacity = capacity;
            // Order matters here: with capacity 20 and extremums 6, setting Extremums first would
            // test 12 against the default Capacity of 10 and store 0.
            this.Extremums = extremums;
            this._values = new double[this.Capacity];
        }

        /// <summary>
        /// 过滤
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public double Filter(double value)
        {
            // NaN and infinite inputs are handed straight back and never enter the buffer or the
            // sum.
            if (double.IsNaN(value) || double.IsInfinity(value)) return value;
            // The wrap happens at the start of the next call, not right after the last slot is
            // filled. With Capacity 10, the first ten calls return plain means and trimming starts
            // on the eleventh valid sample.
            if (_index >= Capacity)
            {
                _isFull = true;
                _index = 0;
            }
            if (_isFull)
            {
                this._sum -= this._values[_index];
                this._sum += value;
            }
            else
                this._sum += value;


            // 保存数据
            this._values[_index] = value;
            _index++;

            if (_isFull)
            {
                // Sorting a copy leaves the ring buffer's slot order intact for later overwrites.
                List<double> values = _values.ToList();
                values.Sort();

                // 去极值
                double extremesSum = 0;
                // Example with Capacity 10 and Extremums 2: the two smallest and two largest of
                // the sorted ten are taken out of the sum, and the rest is divided by 10 - 4 = 6.
                // With Extremums 0 this loop does nothing and the result is the plain window mean.
                for (int i = 0; i < Extremums; i++)
                {
                    extremesSum += values[i];
                    extremesSum += values[Capacity - 1 - i];
                }
                // 求平均值
                return (_sum - extremesSum) / (Capacity - Extremums * 2);
            }
            else
            {
                // Here _index is the number of samples stored so far, from 1 to Capacity, so this
                // never divides by zero.
                return _sum / _index;
            }
        }
    }
}
