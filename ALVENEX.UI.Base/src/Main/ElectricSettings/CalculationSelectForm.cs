/*
 * Dialog for choosing one of eight formula strings: slots 0–3 are fixed and slots 4–7 are custom,
 * both read from CombinationFuncProfile. The constructor builds the button array, loads each
 * slot's text into the buttons and into the parallel Functions array, and checks the button for
 * the passed formula. A tap on a slot records its index, which Function then reads. The edit
 * button switches an edit mode in which the fixed slots are disabled and tapping a custom slot
 * opens CombinationFuncBox. Edited text is written back to both the profile and Functions. An
 * empty custom slot opens the editor even outside edit mode.
 */
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using SelreFen.OS;

namespace ALVENEX.UI.Base.Main.ElectricSettings
{
    /// <summary>
    /// 计算公式选择
    /// </summary>
    public partial class CalculationSelectForm : ALVENEX.Windows.Forms.ucForm
    {
        #region 属性

        public string Title
        {
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// 获取当前选中的序号
        /// </summary>
        public int SelectIndex
        {
            get { return selectIndex; }
        }

        /// <summary>
        /// 获取选中的值
        /// </summary>
        public string Function
        {
            // If no slot was chosen, selectIndex is still 0, so this returns the first fixed
            // formula.
            get { return Functions[SelectIndex]; }
        }

        #endregion

        #region 变量

        private int selectIndex = 0;

        /// <summary>
        /// Replaced in the constructor by the eight designer buttons.
        /// </summary>
        private ALVENEX.Windows.Forms.ucRadioButton[] radioButtons = new ALVENEX.Windows.Forms.ucRadioButton[8];
        private string[] Functions = null;
        private bool isEdit = false; //用于判断当前是否编辑状态

        #endregion

        #region 构造函数

        public CalculationSelectForm(string function)
        {
            InitializeComponent();


            // This order sets the index mapping: 0–3 are the fixed slots and 4–7 the custom slots.
            // It matches Function0..Function7 and the cases in ItemEdit_Click.
            this.radioButtons = new ALVENEX.Windows.Forms.ucRadioButton[]{
                rbFunc1, rbFunc2, rbFunc3, rbFunc4, rbCustomFunc1,
                rbCustomFunc2, rbCustomFunc3, rbCustomFunc4
            };

            this.SuspendLayout();

            // Needs the array above to be filled first, because it writes into each button by
            // index.
            GetFuncsInfo();
           
            // For an empty or unknown formula no button is checked and selectIndex stays 0. If the
            // same text is in several slots, IndexOf picks the first match.
            if (!string.IsNullOrEmpty(function) && this.Functions.Contains(function))
            {
                
                this.selectIndex = Array.IndexOf(Functions, function);
                this.radioButtons[this.selectIndex].Checked = true;
                
            }

            this.btnEdit.Image = ImagesManager.Edit;

            this.ResumeLayout(false);
        }

        #endregion

        #region 事件

        private void rbFunc_Click(object sender, EventArgs e)
        {
            // Takes the first checked button. If none is checked, selectIndex keeps its previous
            // value.
            for (int i = 0; i < this.radioButtons.Length; i++)
            {
                if (this.radioButtons[i].Checked)
                {
                    this.selectIndex = i;
                    break;
                }
            }
        }
        /// <summary>
        /// 获取该公式的信息
        /// </summary>
        private void GetFuncsInfo()
        {
            List<string> funcs = new List<string>();
            this.radioButtons[0].Text = CombinationFuncProfile.Function0;
            this.radioButtons[1].Text = CombinationFuncProfile.Function1;
            this.radioButtons[2].Text = CombinationFuncProfile.Function2;
            this.radioButtons[3].Text = CombinationFuncProfile.Function3;
            this.radioButtons[4].Text = CombinationFuncProfile.Function4;
            this.radioButtons[5].Text = CombinationFuncProfile.Function5;
            this.radioButtons[6].Text = CombinationFuncProfile.Function6;
            this.radioButtons[7].Text = CombinationFuncProfile.Function7;
          
            for (int i = 0; i < this.radioButtons.Length; i++)
            {
                // Empty texts are added too, so Functions[i] always matches radioButtons[i].
                funcs.Add(this.radioButtons[i].Text);
                // An empty slot gets the Add icon and the editor handler, so tapping it opens the
                // editor outside edit mode as well.
                if (string.IsNullOrEmpty(this.radioButtons[i].Text))
                {
                    this.radioButtons[i].Image = ImagesManager.Add;
                    radioButtons[i].Tapped += new EventHandler(ItemEdit_Click);
                }
            }
            Functions = funcs.ToArray();

        }

        /// <summary>
        /// 公式编辑
        /// </summary>
        void ItemEdit_Click(object sender, EventArgs e)
        {
            
            using (CombinationFuncBox valueBox = new CombinationFuncBox())
            {
                valueBox.Title = StringsManager.GetString("ATC_ElectricSettings_CustomFunc");
                valueBox.Value = (sender as ALVENEX.Windows.Forms.ucRadioButton).Text;
                if (valueBox.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ALVENEX.Windows.Forms.ucRadioButton radioBtn = sender as ALVENEX.Windows.Forms.ucRadioButton;
                    radioBtn.Text = valueBox.Value;

                    // The slot comes from selectIndex rather than from sender. rbFunc_Click was
                    // subscribed first in InitializeComponent, so it runs first on the same tap.
                    // Indices 0–3 write nothing to the profile.
                    switch (this.selectIndex)
                    {
                        case 4:
                            CombinationFuncProfile.Function4 = valueBox.Value;
                            break;
                        case 5:
                            CombinationFuncProfile.Function5 = valueBox.Value;
                            break;
                        case 6:
                            CombinationFuncProfile.Function6 = valueBox.Value;
                            break;
                        case 7:
                            CombinationFuncProfile.Function7 = valueBox.Value;
                            break;
                    }
                    // Also updated in memory, so Function returns the new text straight away.
                    Functions[this.selectIndex] = valueBox.Value;
                    if (!string.IsNullOrEmpty(valueBox.Value))
                    {
                        // Outside edit mode, a newly filled slot becomes a plain choice: the
                        // editor handler is removed and the icon cleared. In edit mode it keeps
                        // the Edit icon and the handler.
                        if (!isEdit)
                        {
                            radioBtn.Tapped -= new EventHandler(ItemEdit_Click);
                            radioBtn.Image = null;
                        }
                        else
                        {
                            radioBtn.Image = ImagesManager.Edit;
                        }
                    }
                    else
                    {
                        // A slot that was cleared shows Add again and stays subscribed to the
                        // editor.
                        radioBtn.Image = ImagesManager.Add;
                        if (isEdit)
                        {
                            radioBtn.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// 编辑按钮
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            UIHelper.UIThread(this, () =>
            {
                // Each call flips between edit mode and normal mode.
                if (isEdit)
                {
                    isEdit = false;
                    // Leaving edit mode gives the toolbar buttons back their OK and Cancel results
                    // and unhooks them from this handler.
                    this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.toolBar.BottomButton.Tapped -= new System.EventHandler(this.btnEdit_Click);
                    this.toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.toolBar.TopButton.Tapped -= new System.EventHandler(this.btnEdit_Click);
                    for (int i = 0; i < this.radioButtons.Length; i++)
                    {
                        // Fixed slots are only re-enabled.
                        if (i <= 3)
                        {
                            this.radioButtons[i].Enabled = true;
                            continue;
                        }
                        this.radioButtons[i].TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
                        // Filled custom slots lose the editor. Empty ones keep it, still
                        // subscribed from entering edit mode, and show Add.
                        if (!string.IsNullOrEmpty(this.radioButtons[i].Text))
                        {
                            this.radioButtons[i].Tapped -= new EventHandler(this.ItemEdit_Click);
                            this.radioButtons[i].Image = null;
                        }
                        else
                        {
                            this.radioButtons[i].Image = ImagesManager.Add;
                        }

                        this.radioButtons[i].Refresh();
                    }
                }
                else
                {
                    isEdit = true;
                    // While editing, DialogResult None keeps the toolbar buttons from closing the
                    // dialog; tapping either one runs this handler and leaves edit mode.
                    this.toolBar.BottomButton.DialogResult = System.Windows.Forms.DialogResult.None;
                    this.toolBar.BottomButton.Tapped += new System.EventHandler(this.btnEdit_Click);
                    this.toolBar.TopButton.DialogResult = System.Windows.Forms.DialogResult.None;
                    this.toolBar.TopButton.Tapped += new System.EventHandler(this.btnEdit_Click);

                    for (int i = 0; i < this.radioButtons.Length; i++)
                    {
                        if (i <= 3)
                        {
                            this.radioButtons[i].Enabled = false;
                            continue;
                        }
                        // Removing before adding leaves exactly one subscription, even for an
                        // empty slot that already had the handler from GetFuncsInfo.
                        this.radioButtons[i].Tapped -= new EventHandler(this.ItemEdit_Click);
                        this.radioButtons[i].Tapped += new EventHandler(this.ItemEdit_Click);
                        // Only slots without an icon, which are the filled ones, get the Edit
                        // icon; empty slots keep Add.
                        if (this.radioButtons[i].Image == null)
                        {
                            this.radioButtons[i].Image = ImagesManager.Edit;
                            this.radioButtons[i].TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageAboveText;
                        }

                        this.radioButtons[i].Refresh();
                    }
                }
            });
        }
        #endregion
    }
}
