/*
 * Holds the criteria for a sensor search: sensor types, a read-only flag, free-text tokens, lower
 * and upper temperature bounds with their comparison operators, and start/end limits for the
 * calibration date and the next calibration date. Each bound comes with its own Enable flag, so a
 * bound's value means nothing unless its flag is set. Setting SensorString also splits it into the
 * Likestrings tokens. The two static methods move an instance to and from a protobuf-net byte
 * form. Serializing also returns the same bytes as Base64 text and a 16-bit checksum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SelreFen.SensorLib.Enums;
using ProtoBufEx = ProtoBuf;
using SelreFen.CRC;

namespace SelreFen.SensorLib
{
    /// <summary>
    /// The ProtoMember numbers 1 to 20 below are the wire tags. Renumbering any of them makes bytes
    /// that were already stored read into the wrong members.
    /// </summary>
    [ProtoBufEx::ProtoContract]
    public class SearchCondition
    {
        /// <summary>
        /// Starts as an empty list, so Types is non-null until a caller assigns null through the
        /// setter.
        /// </summary>
        private List<SensorType> _Type = new List<SensorType>();
        private bool _SearchAll = false;
        private bool _isReadOnly = false;
        private string _sensorString;
        private string[] likestrings;
        private bool isReadOnlyEnable = false;
        private bool _TminEnable;
        private bool _TmaxEnable = false;
        private float _Tmin;
        private double _Tmax;
        /// <summary>
        /// These two defaults apply only to a new instance. TminAs and TmaxAs are marked
        /// IsRequired, so protobuf-net writes them even when they equal the default, and a round
        /// trip restores the exact operator instead of relying on these initializers.
        /// </summary>
        private MathCompare _TminAs = MathCompare.GreaterOrEqual;
        private MathCompare _TmaxAs = MathCompare.LessOrEqual;
        private bool _CalibrateDateStartEnable;
        private DateTime _calibrateDateStart;
        private bool _CalibrateDateEndEnable;
        private DateTime _calibrateDateEnd;
        private bool _NextCalDateStartEnable;
        private DateTime _nextCalDateStart;
        private bool _NextCalDateEndEnable;
        private DateTime _nextCalDateEnd;

        public SearchCondition()
        {
        }

        /// <summary>
        /// IsRequired makes protobuf-net write false explicitly as well as true.
        /// </summary>
        [ProtoBufEx::ProtoMember(1, IsRequired = true)]
        public bool SearchAll
        {
            get
            {
                return _SearchAll;
            }

            set
            {
                _SearchAll = value;
            }
        }

        [ProtoBufEx::ProtoMember(2)]
        public List<SensorType> Types
        {
            get
            {
                return _Type;
            }

            set
            {
                _Type = value;
            }
        }

        [ProtoBufEx::ProtoMember(3)]
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }

            set
            {
                _isReadOnly = value;
            }
        }

        [ProtoBufEx::ProtoMember(4)]
        public string SensorString
        {
            get
            {
                return _sensorString;
            }

            // Splits on an ASCII comma, a full-width comma and a space, keeping empty entries.
            // "a,b c" gives ["a","b","c"], while "a,,b" gives ["a","","b"]. Assigning null leaves
            // the previous tokens in place.
            set
            {
                _sensorString = value;
                if (_sensorString != null)
                    likestrings = _sensorString.Split(',', '，', ' ');
            }
        }

        [ProtoBufEx::ProtoMember(5)]
        public string[] Likestrings
        {
            get
            {
                return likestrings;
            }

            // Likestrings can be set directly, so it may differ from the split of SensorString.
            // Whichever of the two setters runs last decides the tokens.
            set
            {
                likestrings = value;
            }
        }

        [ProtoBufEx::ProtoMember(6)]
        public bool IsReadOnlyEnable
        {
            get
            {
                return isReadOnlyEnable;
            }

            set
            {
                isReadOnlyEnable = value;
            }
        }

        [ProtoBufEx::ProtoMember(7)]
        public bool TminEnable
        {
            get
            {
                return _TminEnable;
            }

            set
            {
                _TminEnable = value;
            }
        }

        [ProtoBufEx::ProtoMember(8)]
        public bool TmaxEnable
        {
            get
            {
                return _TmaxEnable;
            }

            set
            {
                _TmaxEnable = value;
            }
        }

        [ProtoBufEx::ProtoMember(9)]
        public float Tmin
        {
            get
            {
                return _Tmin;
            }

            set
            {
                _Tmin = value;
            }
        }

        [ProtoBufEx::ProtoMember(10)]
        public double Tmax
        {
            get
            {
                return _Tmax;
            }

            set
            {
                _Tmax = value;
            }
        }

        [ProtoBufEx::ProtoMember(11, IsRequired = true)]
        public MathCompare TminAs
        {
            get
            {
                return _TminAs;
            }

            set
            {
                _TminAs = value;
            }
        }

        [ProtoBufEx::ProtoMember(12, IsRequired = true)]
        public MathCompare TmaxAs
        {
            get
            {
                return _TmaxAs;
            }

            set
            {
                _TmaxAs = value;
            }
        }

        [ProtoBufEx::ProtoMember(13)]
        public bool CalibrateDateStartEnable
        {
            get
            {
                return _CalibrateDateStartEnable;
            }

            set
            {
                _CalibrateDateStartEnable = value;
            }
        }

        [ProtoBufEx::ProtoMember(14)]
        public DateTime CalibrateDateStart
        {
            get
            {
                return _calibrateDateStart;
            }

            set
            {
                _calibrateDateStart = value;
            }
        }

        [ProtoBufEx::ProtoMember(15)]
        public bool CalibrateDateEndEnable
        {
            get
            {
                return _CalibrateDateEndEnable;
            }

            set
            {
                _CalibrateDateEndEnable = value;
            }
        }

        [ProtoBufEx::ProtoMember(16)]
        public DateTime CalibrateDateEnd
        {
            get
            {
                return _calibrateDateEnd;
            }

            set
            {
                _calibrateDateEnd = value;
            }
        }

        [ProtoBufEx::ProtoMember(17)]
        public bool NextCalDateStartEnable
        {
            get
            {
                return _NextCalDateStartEnable;
            }

            set
            {
                _NextCalDateStartEnable = value;
            }
        }

        [ProtoBufEx::ProtoMember(18)]
        public DateTime NextCalDateStart
        {
            get
            {
                return _nextCalDateStart;
            }

            set
            {
                _nextCalDateStart = value;
            }
        }

        [ProtoBufEx::ProtoMember(19)]
        public bool NextCalDateEndEnable
        {
            get
            {
                return _NextCalDateEndEnable;
            }

            set
            {
                _NextCalDateEndEnable = value;
            }
        }

        [ProtoBufEx::ProtoMember(20)]
        public DateTime NextCalDateEnd
        {
            get
            {
                return _nextCalDateEnd;
            }

            set
            {
                _nextCalDateEnd = value;
            }
        }

		/// <summary>
		/// Returns null when the type name cannot be resolved, when protobuf-net throws (the
		/// exception is swallowed), or when the result is not a SearchCondition. A null array
		/// throws from the MemoryStream constructor, which sits outside the try.
		/// </summary>
		public static SearchCondition DeserializeSearchCondition(byte[] data)
		{
			SearchCondition condition = null;
			Stream stream = new MemoryStream(data);
			// A namespace-qualified name with no assembly part is looked up in the calling
			// assembly and the core library. The false argument makes failure return null instead
			// of throwing.
			System.Type t = System.Type.GetType("SelreFen.SensorLib.SearchCondition", false);
			if (t != null)
			{
				try
				{
					condition = ProtoBufEx::Serializer.Deserialize(t, stream) as SearchCondition;
				}
				catch (Exception ex)
				{
				}
			}
			stream.Close();
			stream.Dispose();

			return condition;
		}

		/// <summary>
		/// Returns the raw protobuf bytes. dataStr and crc are both computed from that same array,
		/// so a caller can store the text and later check it against the checksum.
		/// </summary>
		public static byte[] SerializeSearchCondition(SearchCondition sensorInfo, out string dataStr, out ushort crc)
		{
			MemoryStream stream = new MemoryStream();
			ProtoBufEx::Serializer.Serialize(stream, sensorInfo);
			// The stream has to be rewound after writing. Otherwise Read starts at the end, copies
			// nothing and leaves the array all zeros.
			stream.Position = 0;
			byte[] data = new byte[(int)stream.Length];
			stream.Read(data, 0, data.Length);
			dataStr = Convert.ToBase64String(data);
			// The checksum comes from CRCEntity with coding value 0, and the result is narrowed to
			// ushort.
			CRCEntity entity = new CRCEntity((SelreFen.CRC.CRCCoding)0);
			crc = (ushort)entity.Sum(data);
			stream.Close();
			stream.Dispose();
			return data;
		}
    }
}
