/*
 * Holds the process and contact result lists of one verification record in protobuf form. The
 * constructor taking a TResultData converts each list element through an explicit cast to the
 * serializable type. The parameterless constructor leaves both lists null for deserialization.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ProtoBuf;
using ALVENEX.Documenting.Results;

namespace ALVENEX.Documenting.Serialization.DIResults
{
    /// <summary>
    ///     检定结果记录
    /// </summary>
    [ProtoContract]
    public class DIResultData
    {
        // 检定结果
        private List<DIProcessResultPointList> _ResultPointLists;
        // 查询检测到的接触结果
        private List<DIContactResultPointList> _ContactResultPointLists;

        /// <summary>
        ///     检定结果
        /// </summary>
        [ProtoMember(1)]
        public List<DIProcessResultPointList> ProcessResultPointLists
        {
            get { return _ResultPointLists; }
            set { _ResultPointLists = value; }
        }

        /// <summary>
        ///     位置开关接触性能检测结果列表
        /// </summary>
        [ProtoMember(2)]
        public List<DIContactResultPointList> ContactResultPointLists
        {
            get { return _ContactResultPointLists; }
            set { _ContactResultPointLists = value; }
        }


        /// <summary>
        ///     无参数初始化
        /// </summary>
        public DIResultData()
        {
        }

        /// <summary>
        ///     初始化,用于转存数据库时提供数据基础
        /// </summary>
        /// <param name="resultData"> 结果记录对象 </param>
        public DIResultData(TResultData resultData)
        {
            // A null or empty source list leaves the matching property null rather than empty, so
            // readers of this object must handle null for either list; resultData itself must not
            // be null.
            if (resultData.ProcessResultPointLists != null && resultData.ProcessResultPointLists.Count > 0)
            {
                // Each element goes through the explicit conversion to DIProcessResultPointList,
                // and the new list holds the converted objects rather than the source list.
                ProcessResultPointLists =
                    resultData.ProcessResultPointLists.Select(source => (DIProcessResultPointList) source).ToList();
            }
            if (resultData.ContactResultPointLists != null && resultData.ContactResultPointLists.Count > 0)
            {
                ContactResultPointLists =
                    resultData.ContactResultPointLists.Select(source => (DIContactResultPointList) source).ToList();
            }
        }
    }
}
