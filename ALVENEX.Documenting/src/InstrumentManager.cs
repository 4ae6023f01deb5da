using System;
using System.Collections.Generic;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.Tools;

namespace ALVENEX.Documenting
{
    /// <summary>
    /// The stored instruments as the instrument screens list and delete them.
    /// </summary>
    public static class InstrumentManager
    {
        private static bool _isSearchState;

        /// <summary>
        /// The screens list the instruments that match a search rather than all of them.
        /// </summary>
        public static bool IsSearchState
        {
            get { return _isSearchState; }
            set { _isSearchState = value; }
        }

        public static int GetInstrumentCount()
        {
            return TableInstruments.GetTotalCount();
        }

        public static int GetSearchInstrumentCount(InstrumentSearchCondition searchCondition)
        {
            return TableInstruments.GetTotalSearchCount(searchCondition);
        }

        public static List<DIInstrumentHeader> LoadInstrumentHeaders(int offset, int count)
        {
            return TableInstruments.LoadPage(offset, count);
        }

        public static List<DIInstrumentHeader> LoadSearchInstrumentHeaders(int offset, int count, InstrumentSearchCondition searchCondition)
        {
            return TableInstruments.LoadSearchPage(offset, count, searchCondition);
        }

        /// <summary>
        /// The whole instrument, or null when no instrument has this Id.
        /// </summary>
        public static TInstrument Load(Guid id)
        {
            return TableInstruments.Load(id);
        }

        public static void DeleteInstruments(string[] ids)
        {
            TSQLiteHelper.ExcuteCommand(new List<string>() { TableInstruments.DeleteCommandTexts(ids) });
        }

        public static void DeleteAll()
        {
            TSQLiteHelper.ExcuteCommand(new List<string>() { TableInstruments.DeleteAllCommandText() });
        }
    }
}
