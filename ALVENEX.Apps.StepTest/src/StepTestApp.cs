/*
 * Ties the step test into the application shell by supplying its name and image, opening the entry
 * form, clearing stored results on factory restore and serving data queries. Open and
 * FactoryRestore work through the shared database connection that InitializeDatabase opens and
 * ConnectionClose closes. The data-query methods each open and close their own SQLite connection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using ALVENEX.Apps.AppBase;
using ALVENEX.Core.Module;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.UI.Base.Application.StepTest;
using SelreFen.Application.Core;
using SelreFen.OS;
using System.Data.SQLite;


namespace ALVENEX.Apps.StepTest
{
    public class StepTestApp : ApplicationBase
    {
        public override string AppName
        {
            get { return StringsManager.GetString("ATC_Apps_StepTest"); }
        }

        public override Image AppImage
        {
            get { return ImagesManager.StepTest; }
        }

        /// <summary>
        /// Static, so it is shared by all instances; Open records the controller's setpoint-limit
        /// state here before disabling the limits and restores it after the form closes.
        /// </summary>
        static bool PriviousState = false;
        public override void Open()
        {
            PriviousState = Controller.Entity.SetpointLimits.Enabled;
            Controller.Entity.SetpointLimits.Enabled = false;
            // The channel objects and their params are read before the dialog; afterwards they are
            // passed to LoadChannels when Electricity is enabled.
            var channelA = Electricity.Entity.CHA;
            var channelB = Electricity.Entity.CHB;
            var paramsA = channelA.ChannelParams;
            var paramsB = channelB.ChannelParams;
            StepTestDataManager.InitializeDatabase();
            AutoStepConfig scs = AutoStepConfig.GetStepConfig();
            // The stored config is converted from its own RangeUnit to the controller's current
            // unit before the form edits it.
            using(var form = new EntryForm(Mode.Edit, AutoStepConfig.Convert(scs, scs.RangeUnit, ((BaseChannel)Controller.Entity).Unit)))
            {
                form.ShowDialog();
            }
            if (Electricity.Enabled)
                Electricity.Entity.LoadChannels(channelA, paramsA, channelB, paramsB);
            StepTestDataManager.ConnectionClose();
            Controller.Entity.SetpointLimits.Enabled = PriviousState;
        }

        public override void FactoryRestore(SelreFen.Application.Core.Roles role)
        {
            StepTestDataManager.InitializeDatabase();
            // The record count is used as the page size, so one page from offset 0 holds every
            // record, and each one is deleted by Guid. Any exception is swallowed, so FactoryReset
            // and ConnectionClose still run.
            try
            {
                int count = StepTestDataManager.GetCount();
                List<StepTestResult> testritems = StepTestDataManager.LoadHeadPage(0, count);
                foreach (var item in testritems)
                {
                    StepTestDataManager.DeleteInfo(item.Guid);
                }
            }catch { }
            StepTestDataManager.FactoryReset(role);
            StepTestDataManager.ConnectionClose();
        }

        #region 
        /// <summary>
        /// 获取当前应用中的数据数量
        /// </summary>
        public override int GetDatasCount()
        {
            // Uses a separate pooled connection rather than the shared one, and closes it before
            // returning.
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + StepTestDataManager.DBSource +
                ";Pooling=true;FailIfMissing=false");
            connection.Open();
            int count = StepTestDataManager.GetCount(connection);
            StepTestDataManager.ConnectionClose(connection);
            return count;
        }
        /// <summary>
        /// 获取一条数据的基本信息
        /// </summary>
        public override string GetDataConfigInfo(int index)
        {
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + StepTestDataManager.DBSource +
                ";Pooling=true;FailIfMissing=false");
            connection.Open();
            // Treats index as the page start with a page size of 1, so it fetches the single head
            // row at that position; when no row exists the empty string is returned.
            var items = StepTestDataManager.LoadHeadPage(connection, index, 1);
            string res = string.Empty;
            if (items != null && items.Count > 0)
            {
                StepTestResult result = StepTestDataManager.LoadInfo(connection, items[0].Guid);
                res = JsonConvert.SerializeObject(result);
            }
            StepTestDataManager.ConnectionClose(connection);
            return res;
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        public override void DeleteData(string guid)
        {
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + StepTestDataManager.DBSource +
                ";Pooling=true;FailIfMissing=false");
            connection.Open();
            StepTestDataManager.DeleteInfo(connection, guid);
            StepTestDataManager.ConnectionClose(connection);
        }
        #endregion
    }
}
