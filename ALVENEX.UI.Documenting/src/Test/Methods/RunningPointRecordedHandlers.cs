using System.Collections.Generic;
using ALVENEX.Documenting;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Types;
using ALVENEX.Resources;
using ALVENEX.UI.Components;
using ALVENEX.UI.Documenting.Test.Channels;
using ALVENEX.UI.Documenting.Test.StateViews;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using ALVENEX.Windows;
using SelreFen.OS;

namespace ALVENEX.UI.Documenting.Test.Methods
{
    /// <summary>
    /// 处理测试点记录后的回调
    /// </summary>
    /// <param name="testMethod"></param>
    /// <param name="processRunningPoint"></param>
    /// <param name="firstResultList"></param>
    /// <param name="secondResultList"></param>
    internal delegate void ProcessRunningPointRecordedHandler(TestMethod testMethod, TProcessRunningPoint processRunningPoint, List<TRunningProcessResultPoint> firstResultList, List<TRunningProcessResultPoint> secondResultList);
    /// <summary>
    /// 处理开关量测试记录后的回调
    /// </summary>
    /// <param name="testMethod"></param>
    /// <param name="contactRunningPoint"></param>
    /// <param name="resultList"></param>
    internal delegate void ContactRunningPointRecordedHandler(TestMethod testMethod, TContactRunningPoint contactRunningPoint, List<TRunningContactResultPoint> resultList);
}
