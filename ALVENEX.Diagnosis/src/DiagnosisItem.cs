/*
 * Holds one periodic diagnosis check: a board type, a function ID, an interval and a callback that
 * does the actual test. Execute runs the callback and passes the item itself, so the callback
 * reports back by writing DiagnosisResult. Execute then moves NextExecutingTime forward by
 * ExecutingInterval milliseconds and returns whatever result the callback left.
 */
using System;
using SelreFen.Application.ExceptionV2;
using SelreFen.IO;

namespace ALVENEX.Diagnosis
{
    /// <summary>
    /// 诊断元件
    /// </summary>
    public class DiagnosisItem : IDiagnosisable
    {
        #region Field
        private BoardType _board;
        private UInt16 _funcID;
        private Func<DiagnosisItem, bool> _executeMethod;
        private int _executingInterval;
        private UInt16 _errorCode;
        /// <summary>
        /// Set to the construction time, so a newly built item is already at or past its next
        /// execution time.
        /// </summary>
        private DateTime _nextExecutingTime;
        /// <summary>
        /// Stays null until a callback assigns it, and Execute returns it as is.
        /// </summary>
        private IDiagnosisResult diagnosisResult = null;
        #endregion

        #region Attribute
        /// <summary>
        /// 板卡类型
        /// </summary>
        public BoardType Board
        {
            get { return _board; }
            set { _board = value; }
        }

        /// <summary>
        /// 诊断功能ID
        /// </summary>
        public UInt16 FuncID
        {
            get { return _funcID; }
            set { _funcID = value; }
        }

        /// <summary>
        /// 执行方法
        /// </summary>
        public Func<DiagnosisItem, bool> ExecuteMethod
        {
            get { return _executeMethod; }
            set { _executeMethod = value; }
        }

        /// <summary>
        /// 执行时间间隔 (MS)
        /// </summary>
        public int ExecutingInterval
        {
            get { return _executingInterval; }
            set { _executingInterval = value; }
        }

        /// <summary>
        /// 异常编码
        /// </summary>
        public UInt16 ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }

        /// <summary>
        /// 下次执行时间
        /// </summary>
        public DateTime NextExecutingTime
        {
            get { return _nextExecutingTime; }
            set { _nextExecutingTime = value; }
        }

        public IDiagnosisResult DiagnosisResult
        {
            get { return diagnosisResult; }
            set { diagnosisResult = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="board"></param>
        /// <param name="funcID"></param>
        /// <param name="executingInterval"></param>
        /// <param name="method"></param>
        public DiagnosisItem(BoardType board, UInt16 funcID,
            int executingInterval, Func<DiagnosisItem, bool> method)
        {
            this._board = board;
            this._funcID = funcID;
            this._executeMethod = method;
            this._executingInterval = executingInterval;
            _nextExecutingTime = DateTime.Now;
        }
        #endregion

        #region Method
        /// <summary>
        /// 执行业务
        /// </summary>
        /// <returns></returns>
        public IDiagnosisResult Execute()
        {
            // A null callback is skipped, but the schedule still advances and the previous result
            // is returned, which is null if none was ever set. The bool the callback returns is
            // not used here.
            if (ExecuteMethod != null)
                ExecuteMethod(this);
            // The next due time is measured from when the callback finished, not from the old due
            // time. For example, an interval of 10000 gives a due time ten seconds after this line
            // runs.
            NextExecutingTime = DateTime.Now.AddMilliseconds(ExecutingInterval);

            return DiagnosisResult;
        }
        #endregion
    }
}
