using System.Collections.Generic;
using ProtoBuf;

namespace ALVENEX.Documenting.Serialization.DIResults
{
    /// <summary>
    /// The stored switch actions of a test of one instrument; each point keeps its repeat and state.
    /// </summary>
    [ProtoContract]
    public class DIContactResultPointList
    {
        private List<DIContactResultPoint> _points = new List<DIContactResultPoint>();

        [ProtoMember(1)]
        public List<DIContactResultPoint> Points
        {
            get { return _points; }
            set { _points = value; }
        }
    }
}
