using System;
using SelreFen.Application.Core;
using SelreFen.IO.Profile;

namespace ALVENEX.Module.Controller.Blocks
{
    /// <summary>
    /// One block (insert) of the block library: its name, the date it was set up and a note.
    /// Kept by BlockMgr, one file per block named after the block.
    /// </summary>
    public class BlockStyle
    {
        /// <summary>
        /// 名称（也是文件名）
        /// </summary>
        [iProfileKey]
        public string Name { get; set; }

        /// <summary>
        /// 日期
        /// </summary>
        public DateTimeEx Date { get; set; }

        [iProfileKey(Key = "Date")]
        private DateTime DateValue
        {
            get { return Date; }
            set { Date = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        [iProfileKey]
        public string Note { get; set; }

        public BlockStyle()
        {
            Name = string.Empty;
            Date = DateTimeEx.Now;
            Note = string.Empty;
        }
    }
}
