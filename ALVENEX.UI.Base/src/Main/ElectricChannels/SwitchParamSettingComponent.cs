/*
 * Lets the user choose the switch type of a SwitchParams channel through a list item placed on the
 * parent control at the given position. The constructor stores the parameters and then builds the
 * item, whose tail text shows the current type name. Tapping the item opens a radio list dialog
 * over all switch categories. On OK, the chosen category is written back into the parameters and
 * the tail text is updated. Dispose detaches and disposes the item before the base class cleans
 * up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ALVENEX.UI.Components;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Windows.Forms;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.UI.Base.Main.ElectricChannels
{
    /// <summary>
    /// 接点信号参数设置组件
    /// </summary>
    internal class SwitchParamSettingComponent : ParamSettingComponent
    {
        /// <summary>
        /// 统一输入输出的通道信息类
        /// </summary>
        public override ElectricChannelParams CHParams
        {
            get { return SwitchParam; }
        }

        private SwitchParams eh;
        private SwitchParams SwitchParam
        {
            get { return eh; }
            set { eh = value; }
        }

        public SwitchParamSettingComponent(Control parent, int left, int top, SwitchParams chParams)
            : base(parent, left, top)
        {
            // The parameters must be assigned before InitializeComponents, because it reads
            // SwitchTypeName for the tail text.
            SwitchParam = chParams;
            InitializeComponents();
        }

        // 接点类型
        private ucListItem liSwitchType = null;
        private void InitializeComponents()
        {
            liSwitchType = new ucListItem()
            {
                LocalizableHeadTextKeyword = "ATC_Task_SwitchTypes",
                Location = new Point(Left, Top),
                Name = "liSwitchType",
                Size = new System.Drawing.Size(530, 55),
            };
            liSwitchType.Tapped += new EventHandler(liSwitchType_Click);
            liSwitchType.Parent = Parent;

            liSwitchType.TailText = SwitchParam.SwitchTypeName;
        }

        private void liSwitchType_Click(object sender, EventArgs e)
        {
            // The categories and their display names are built in the same order, so the dialog's
            // selected index maps to both lists.
            List<SwitchCategory> scs = SwitchParams.GetSwitchTypes().ToList();
            List<string> types = new List<string>();
            foreach (var category in scs)
            {
                types.Add(SwitchParams.GetSwitchTypeName(category));
            }

            using (RadioListForm form = new RadioListForm(liSwitchType.HeadText, types.ToArray(),
                scs.IndexOf(SwitchParam.SwitchType), false))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Only OK changes the parameters and the tail text; cancelling leaves both
                    // unchanged.
                    SwitchParam.SwitchType = scs[form.SelectedIndex];

                    liSwitchType.TailText = types[form.SelectedIndex];
                }
            }
        }

        public override void Dispose()
        {
            if (liSwitchType != null)
            {
                // Detach the item from its parent before disposing it, so the parent no longer
                // holds it.
                liSwitchType.Parent = null;
                liSwitchType.Dispose();
                liSwitchType = null;
            }

            base.Dispose();
        }
    }
}
