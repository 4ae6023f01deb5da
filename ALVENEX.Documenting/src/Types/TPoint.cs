/*
 * A test point pairs an Id with the value the calibrator is set to, plus a validity flag.
 * DIProcessTestSettings.ToTPoints rebuilds points from a DIPoint's Id, value and IsValid.
 */
using System;
using SelreFen.Application.Core;

namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// A test point: the value the calibrator is set to, known by its Id.
    /// </summary>
    public class TPoint
    {
        private Guid _id;
        private TValue _setValue;
        /// <summary>
        /// Points are valid unless marked otherwise; only the three-argument constructor or the
        /// setter changes this.
        /// </summary>
        private bool _isValid = true;

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public TValue SetValue
        {
            get { return _setValue; }
            set { _setValue = value; }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        public TPoint(Guid id, TValue setValue)
        {
            Id = id;
            SetValue = setValue;
        }

        public TPoint(Guid id, bool isValid, TValue setValue)
            : this(id, setValue)
        {
            IsValid = isValid;
        }
    }
}
