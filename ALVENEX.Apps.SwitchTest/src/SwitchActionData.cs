/*
 * Holds a switch's value and status in a form that protobuf-net can serialize, built from a
 * SwitchAction or from raw values.
 */
using ALVENEX.Core.Module;
using SelreFen.IO.Profile;
using ALVENEX.Module.Controller;
using SelreFen.OS;
using SelreFen.IO;
using System.Data.SQLite;
using ALVENEX.Module.Electric;
using SelreFen.Data.SQLite;
using Newtonsoft.Json;
using ProtoBuf;

namespace ALVENEX.Apps.SwitchTest
{
    [ProtoContract]
    public class SwitchActionData
    {
        /// <summary>
        /// Field numbers define the wire format, so changing them breaks reading previously
        /// serialized data.
        /// </summary>
        [ProtoMember(1)]
        public float SwitchValue { get; set; }
        [ProtoMember(2)]
        public SwitchStatus Status { get; set; }


        /// <summary>
        /// Deserializers need this empty constructor to create instances before setting properties.
        /// </summary>
        public SwitchActionData()
        { }
        public SwitchActionData(SwitchAction action)
        {
            // The action's value is cast down to float to match the stored field.
            SwitchValue = (float)action.Value.Value;
            Status = action.Status;
        }
        public SwitchActionData(float value, SwitchStatus status)
        {
            SwitchValue = value;
            Status = status;
        }
    }
}
