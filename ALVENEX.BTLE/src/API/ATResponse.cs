/*
 * Turns a raw reply string from the serial link into a frame of command, data and status. Parse
 * splits the reply on carriage returns, classifies it by its first piece and marks it OK unless
 * the Data setter sees an "ERR" payload; any exception during parsing yields null instead of a
 * frame. Clone copies one frame's fields into a new instance.
 */
using System;

namespace ALVENEX.BTLE.API
{
    /// <summary>  
    /// 蓝牙通讯上位机指令解析帧（包装类）  
    /// </summary>  
    class ATResponse
    {
        /// <summary>  
        /// 状态标记  
        /// </summary>  
        public enum FrameStatus
        {
            OK = 0x0,
            ERROR = 0x1,
        }
        /// <summary>  
        /// 命令码  
        /// </summary>  
        public string Command
        {
            get { return _command; }
            private set { _command = value; }
        }
        private string _command = string.Empty;
        /// <summary>  
        /// 数据段  
        /// </summary>  
        private string[] _data = new string[2];
        public string[] Data
        {
            get { return _data; }
            set
            {
                _data = value;
                // Only the first element is checked and Status is never set back to OK here; a
                // null value throws on the index.
                if (value[0] == "ERR")
                    Status = FrameStatus.ERROR;
            }
        }

        /// <summary>  
        /// 状态  
        /// </summary>  
        public FrameStatus Status
        {
            get { return _status; }
            private set { _status = value; }
        }
        /// <summary>
        /// Parse overwrites this with OK at once, so ERROR remains only on frames cloned from null.
        /// </summary>
        private FrameStatus _status = FrameStatus.ERROR;

        /// <summary>
        /// 构造函数
        /// </summary>
        private ATResponse()
        {
        }

        /// <summary>  
        /// 根据数据字符串解析  
        /// </summary>  
        public static ATResponse Parse(string srcData)
        {
            ATResponse atResponse = new ATResponse();
            atResponse.Status = FrameStatus.OK;
            try
            {
                // For "AT+X\rERR" this gives {"AT+X", "ERR"}, so the default branch sets Command
                // "AT+X" and Status ERROR.
                var response = srcData.Split('\r');
                switch (response[0])
                {
                    // These known replies carry no payload, so Data keeps its two null entries.
                    case "Echo On":
                        {
                            atResponse.Command = response[0];
                        }
                        break;

                    case "K":
                        {
                            atResponse.Command = response[0];
                        }
                        break;

                    default:
                        {
                            if (response.Length > 1)
                            {
                                // Assigning through the Data setter lets an "ERR" payload set
                                // Status to ERROR.
                                atResponse.Data = new string[] { response[1], null };
                                atResponse.Command = response[0];
                            }
                            else
                            {
                                // A reply without a carriage return leaves Command empty and
                                // writes straight into the array, bypassing the setter, so Status
                                // stays OK even for "ERR".
                                atResponse.Data[0] = response[0];
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return atResponse;
        }

        /// <summary>  
        /// 克隆函数  
        /// </summary>  
        public static ATResponse Clone(ATResponse srcATResponse)
        {
            ATResponse dstATResponse = new ATResponse();
            //克隆数据帧
            if (srcATResponse != null)
            {
                dstATResponse.Command = srcATResponse.Command;
                dstATResponse.Status = srcATResponse.Status;
                // The array is shared, not copied; because it is assigned after Status, a Data[0]
                // of "ERR" turns the copy's Status to ERROR.
                dstATResponse.Data = srcATResponse.Data;
            }
            return dstATResponse;
        }
    }
}
