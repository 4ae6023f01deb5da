/*
 * Lets the user pick the system temperature unit from a radio list dialog and writes the choice
 * back to SystemSettings. The dialog lists Helper.TemperatureUnitNames with the current unit
 * preselected by name. The chosen position is then read from Helper.TemperatureUnits, so the two
 * lists must keep the same order.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using SelreFen.Application.Core;

using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.Core;
using ALVENEX.Core.Settings;
using ALVENEX.Core.Module;

namespace ALVENEX.UI.Base.Main
{
    /// <summary>
    /// 温度单位编辑器
    /// </summary>
    public static class TemperatureUnitsEditor
    {
        /// <summary>
        /// 编辑系统温度单位
        /// </summary>
        public static void EditSystemTemperatureUnit()
        {
            SelreFen.Application.Core.TemperatureUnit currentUnit;

            currentUnit = SystemSettings.SystemTemperatureUnit;
            // No dialog is shown when no system unit is set.
            if ((Unit)currentUnit != (Unit)null)
            {
                using (RadioListForm rlForm = new RadioListForm(StringsManager.GetString("ATC_Display_Unit"),
                    ALVENEX.Core.Helper.TemperatureUnitNames.ToArray(),
                    ALVENEX.Core.Helper.TemperatureUnitNames.IndexOf(currentUnit.Name), false))
                {
                    if (rlForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Applied only on OK, and only when the picked position also exists in
                        // TemperatureUnits; otherwise the setting is left unchanged.
                        if (rlForm.SelectedIndex < ALVENEX.Core.Helper.TemperatureUnits.Count)
                        {
                            SelreFen.Application.Core.TemperatureUnit newTempUnit = ALVENEX.Core.Helper.TemperatureUnits[rlForm.SelectedIndex];
                            SystemSettings.SystemTemperatureUnit = newTempUnit;
                        }
                    }
                }
            }
        }
    }
}
