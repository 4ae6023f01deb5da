/*
 * Holds an instrument's list of errors, the mode they are taken in and their derived tolerances,
 * and converts to and from DITErrorDataInfo, its stored form. On the way out each error is reduced
 * to its ToString text. On the way back TErrorHelper turns those texts into errors, so the text
 * format of each error class is what storage keeps. Id and ErrorTolerances pass through both
 * conversions unchanged.
 */
using System;
using System.Collections.Generic;
using ALVENEX.Documenting.DIErrors;
using ALVENEX.Documenting.Tools;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Errors
{
    /// <summary>
    /// The errors allowed for an instrument, the side (input or output) they are taken on, and the
    /// tolerances derived from them.
    /// </summary>
    public class TErrorDataInfo
    {
        private Guid _id;
        private ErrorMode _mode;
        private List<TBaseError> _errors;
        private TErrorTolerances _errorTolerances;

        public Guid Id { get { return _id; } set { _id = value; } }
        public ErrorMode Mode { get { return _mode; } set { _mode = value; } }
        public List<TBaseError> Errors { get { return _errors; } set { _errors = value; } }
        public TErrorTolerances ErrorTolerances { get { return _errorTolerances; } set { _errorTolerances = value; } }

        public TErrorDataInfo(ErrorMode mode, List<TBaseError> errors)
        {
            Id = Guid.NewGuid();
            Mode = mode;
            // A null list becomes an empty one, so a stored record without error texts loads as an
            // instance with no errors.
            Errors = errors ?? new List<TBaseError>();
        }

        public static implicit operator DITErrorDataInfo(TErrorDataInfo info)
        {
            if (info == null)
                return null;
            // There is one text per error, in list order. An absolute error followed by a span
            // error gives two strings, each built by that class's ToString.
            string[] texts = new string[info.Errors.Count];
            for (int i = 0; i < texts.Length; i++)
                texts[i] = info.Errors[i].ToString();
            return new DITErrorDataInfo() { Id = info.Id, Mode = info.Mode, SegmentErrorStrs = texts, ErrorTolerances = info.ErrorTolerances };
        }

        public static implicit operator TErrorDataInfo(DITErrorDataInfo diInfo)
        {
            if (diInfo == null)
                return null;
            TErrorDataInfo info = new TErrorDataInfo(diInfo.Mode,
                diInfo.SegmentErrorStrs == null ? null : TErrorHelper.ConvertErrorStrToBaseError(diInfo.SegmentErrorStrs));
            // This replaces the fresh Id the constructor just made with the stored one, so a save
            // and load keeps the same identity.
            info.Id = diInfo.Id;
            info.ErrorTolerances = diInfo.ErrorTolerances;
            return info;
        }
    }
}
