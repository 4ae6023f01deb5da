/*
 * Describes a standard thermocouple sensor by two lists of polynomial segments, one for EMF to
 * temperature and one for temperature to EMF, plus a flag about the inverse polynomial. It
 * inherits BaseTCName and SensorParameter from TCStandardSensor. Its own tags 1–3 sit inside that
 * class's subtype slot 252, so they do not clash with the parent's tags 1–2.
 */
using System;
using System.Collections.Generic;
using SelreFen.SensorLib.Enums;
using System.Data.SQLite;
using SelreFen.Data.SQLite;
using SelreFen.Formulae.Temperature.TCS;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoBufEx::ProtoContract]
    public class TCPolynomStandardSensor : TCStandardSensor
    {
        private List<PolynomSegment> _emfToTempPolynomSegments = new List<PolynomSegment>();
        private List<PolynomSegment> _tempToEmfPolynomSegments = new List<PolynomSegment>();
        private bool _IsInversePolynomialEnabled = true;

        public TCPolynomStandardSensor()
        {

        }

        /// <summary>
        /// The passed lists are stored as given, replacing the initial empty lists. A null argument
        /// leaves the property null.
        /// </summary>
        public TCPolynomStandardSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
                                DateTime calibrateDate, int indateDays, string sn, string note, string baseTCName,
            													List<PolynomSegment> EtoTps, List<PolynomSegment> TtoEps)
            : base(id, name, SensorType.TCPolynomStandardSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.BaseTCName = baseTCName;
            EmfToTempPolynomSegments = EtoTps;
            TempToEmfPolynomSegments = TtoEps;
        }
        [ProtoBufEx::ProtoMember(1)]
		public List<PolynomSegment> EmfToTempPolynomSegments
        {
            get
            {
                return _emfToTempPolynomSegments;
            }

            set
            {
                _emfToTempPolynomSegments = value;
            }
        }
        [ProtoBufEx::ProtoMember(2)]
        public List<PolynomSegment> TempToEmfPolynomSegments
        {
            get
            {
                return _tempToEmfPolynomSegments;
            }

            set
            {
                _tempToEmfPolynomSegments = value;
            }
        }
        /// <summary>
        /// IsRequired is needed because the field defaults to true. A false value that protobuf-net
        /// skipped as the default would be read back as true from the initializer.
        /// </summary>
        [ProtoBufEx::ProtoMember(3,IsRequired=true)]
        public bool IsInversePolynomialEnabled
        {
            get
            {
                return _IsInversePolynomialEnabled;
            }

            set
            {
                _IsInversePolynomialEnabled = value;
            }
        }
    }
}
