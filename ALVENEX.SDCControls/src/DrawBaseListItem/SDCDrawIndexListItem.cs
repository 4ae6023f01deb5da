/*
 * Shows one SDCDrawIndex as a list row, with its label as HeadText and its display value as
 * TailText. The public constructor stores the data, calls RegisterUpdateEvent and does a full
 * Update. Update then refreshes the label, the value or both, depending on the update type.
 * Tapping the row opens a modal view or edit form, and Dispose unregisters the events and drops
 * the data.
 */
using System;
using System.Windows.Forms;
using ALVENEX.SDCControls.Forms;
using ExecuterType = global::SDCModule.ExecuterType;
using SDC = global::SDCModule.SDCDrawClass;
using ALVENEX.SDCControls;

namespace ALVENEX.SDCControls.DrawBaseListItem
{
    /// <summary>
    /// 顯示數值物件list item物件
    /// </summary>
    public class SDCDrawIndexListItem : SDCDrawBaseListItem
    {
        #region 建構子及解構子
        /// <summary>
        /// 顯示數值物件list item物件 建構子
        /// </summary>
        /// <param name="baseData">參考SDCDrawData</param>
        public SDCDrawIndexListItem(global::SDCModule.SDCDrawClass.SDCDrawIndex baseData)
            : this()
        {
            ddDrawData = baseData;

            // With null or already disposed data, the item never registers and never sets its
            // texts, so the row stays blank.
            if ((ddDrawData != null) && (!(ddDrawData.IsDisposed)))
            {
                RegisterUpdateEvent();

                Update(SDCModule.UpdateType.FULLUPDATE, -1);
            }
        }

        /// <summary>
        /// 顯示數值物件list item物件 建構子
        /// </summary>
        protected SDCDrawIndexListItem() : base() { }

        #endregion

        #region 自定方法
        /// <summary>
        /// 提供視窗進行值更新
        /// </summary>
        /// <param name="updateType">更新的型態</param>
        /// <param name="symbolID">來源(值為-1時為不指定來源)</param>
        /// <returns>是否有得到正確的圖片</returns>
        protected override bool Update(SDCModule.UpdateType updateType, int symbolID)
        {
            bool result = false;

            if ((ddDrawData != null) && (ddDrawData.IsDisposed == false))
            {
                // FULLUPDATE runs both branches in order, structure and then value.
                // UPDATEATTRIBUTE only reruns UpdateStructure, and UPDATEVALUE only reruns
                // UpdateOneValue.
                if ((updateType == SDCModule.UpdateType.FULLUPDATE) || (updateType == SDCModule.UpdateType.UPDATEATTRIBUTE))
                {
                    UpdateStructure();
                }
                if ((updateType == SDCModule.UpdateType.FULLUPDATE) || (updateType == SDCModule.UpdateType.UPDATEVALUE))
                {
                    UpdateOneValue();
                }

                Invalidate();
            }

            return result;
        }

        /// <summary>
        /// 更新顯示資料
        /// </summary>
        protected void UpdateStructure()
        {
            HeadText = ddDrawData.GetLabel();
            // TailText is set here as well, so a structure-only update also shows the current
            // value without running the refresh actions.
            TailText = ddDrawData.GetDisplayValue();

            Invalidate();
        }

        /// <summary>
        /// 更新現值資料
        /// </summary>
        protected void UpdateOneValue()
        {
            // If the refresh does not return OK, the previous TailText is kept, but the highlight
            // is still updated below.
            if (ddDrawData.DoRefreshActions() == SDCModule.RETURNCODE.OK)
            {
                TailText = ddDrawData.GetDisplayValue();
            }

            UpdateHighlight();
        }

        /// <summary>
        /// 程列點選事件(當事件發生時)
        /// </summary>
        /// <param name="sender">事件發生物件</param>
        /// <param name="e">事件資料</param>
        protected override void SDCBaseListItem_Tapped(object sender, EventArgs e)
        {
            if (ddDrawData != null)
            {
                // Read-only real-time data gets a display-only dialog. The dialog is shown only
                // when InitialForm succeeds, and it is disposed either way.
                if (ddDrawData.IsReadOnlyRealTime())
                {
                    using (SDCDrawDisplayForm SDF = new SDCDrawDisplayForm(ddDrawData))
                    {
                        if (SDF.InitialForm())
                        {
                            SDF.ShowDialog();
                        }
                    }
                }
                else {
                    if (RunEditForm() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The list is refreshed only when the edit form closes with OK.
                        UpdateList();
                    }
                }
            }
        }

        /// <summary>
        /// 釋放記憶體
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
            }

            // Unregistering and clearing ddDrawData run whether or not disposing is true, and they
            // finish before base cleanup.
            UnRegisterUpdateEvent();
            ddDrawData = null;

            base.Dispose(disposing);
        }

        #endregion
    }
}
