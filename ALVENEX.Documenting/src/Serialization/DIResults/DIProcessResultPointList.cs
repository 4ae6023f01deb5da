using System.Collections.Generic;
using ProtoBuf;

namespace ALVENEX.Documenting.Serialization.DIResults
{
    /// <summary>
    /// The stored points of a test run of one instrument; each point keeps its repeat.
    /// </summary>
    [ProtoContract]
    public class DIProcessResultPointList
    {
        private List<DIProcessResultPoint> _points = new List<DIProcessResultPoint>();

        [ProtoMember(1)]
        public List<DIProcessResultPoint> Points
        {
            get { return _points; }
            set { _points = value; }
        }
    }
}
