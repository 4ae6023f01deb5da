/*
 * Exposes the switch test as a host application: Open and FactoryRestore bracket their work
 * between SwitchTestDataManager.InitializeDatabase and the parameterless ConnectionClose. The
 * count, config and delete members each open their own SQLite connection to DBSource and close it
 * through the overload that takes that connection. The config data is one stored record, chosen by
 * position and returned as JSON.
 */
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using ALVENEX.Apps.AppBase;
using ALVENEX.Core.Settings;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using SelreFen.Application.Core;

namespace ALVENEX.Apps.SwitchTest
{
    public class SwitchTestApp : ApplicationBase
    {
        public override string AppName
        {
            get { return StringsManager.GetString("ATC_Applications_SwitchTest"); }
        }

        public override Image AppImage
        {
            get { return ImagesManager.SwitchTest; }
        }

        /// <summary>
        /// 应用是否有用 
        /// </summary>
        public override bool Enable
        {
            // The app is enabled only when the host reports the electric module as enabled.
            get { return ALVENEXHost.ElectricEnable; }
        }

        public override void Open()
        {
            //初始化数据库
            SwitchTestDataManager.InitializeDatabase();

            //打开测试窗口
            using (var form = new SwitchTestForm())
            {
                // ShowDialog blocks until the form closes, so the database stays open for the
                // whole test session and is closed only afterwards.
                form.ShowDialog();
            }

            //关闭数据库
            SwitchTestDataManager.ConnectionClose();
        }

        public override void FactoryRestore(Roles role)
        {
            //初始化数据库
            SwitchTestDataManager.InitializeDatabase();

            //删除具体数据
            int count = SwitchTestDataManager.GetCount();
            // Passing 0 with the full count requests every record, so each one is deleted before
            // the factory reset runs.
            var infos = SwitchTestDataManager.LoadHeadPage(0, count);
            foreach (var info in infos)
            {
                SwitchTestDataManager.DeleteInfo(info.Guid); 
            }

            //工厂还原
            SwitchTestDataManager.FactoryReset(role);

            //关闭数据库
            SwitchTestDataManager.ConnectionClose();
        }

        /// <summary>
        /// 获取数据的数量
        /// </summary>
        public override int GetDatasCount()
        {
            // With FailIfMissing=false, SQLite creates a missing database file instead of failing
            // to open it.
            var dbConnection = new SQLiteConnection("Data Source=" + SwitchTestDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            dbConnection.Open();
            int count = SwitchTestDataManager.GetCount(dbConnection);
            SwitchTestDataManager.ConnectionClose(dbConnection);
            return count;
        }

        /// <summary>
        /// 获取指定索引的数据状态信息
        /// </summary>
        public override string GetDataConfigInfo(int index)
        {
            var infos = new System.Collections.Generic.List<SwitchInfo>();

            var dbConnection = new SQLiteConnection("Data Source=" + SwitchTestDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            dbConnection.Open();

            // Any load error is swallowed here, which leaves the list empty.
            try
            {
                infos = SwitchTestDataManager.LoadHeadPage(dbConnection,index, 1);
            }
            catch
            {
            }


            string strJson = string.Empty;
            // If the index is past the end or the load failed, an empty string is returned;
            // otherwise the full record for the found Guid is serialized.
            if (infos.Count > 0)
            {
                var current = SwitchTestDataManager.LoadInfo(dbConnection, infos[0].Guid);

                strJson = JsonConvert.SerializeObject(current);
            }

            SwitchTestDataManager.ConnectionClose(dbConnection);

            return strJson;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        public override void DeleteData(string guid)
        {
            var dbConnection = new SQLiteConnection("Data Source=" + SwitchTestDataManager.DBSource + ";Pooling=true;FailIfMissing=false");
            dbConnection.Open();

            SwitchTestDataManager.DeleteInfo(dbConnection, guid);

            SwitchTestDataManager.ConnectionClose(dbConnection);
        }


    }
}
