/*
 * Holds the process and contact point lists of one result. TResult's load path fills the lists of
 * a fresh instance one by one.
 */
using System.Collections.Generic;

namespace ALVENEX.Documenting.Results
{
    /// <summary>
    /// What a test run recorded: the process points and the switch actions of each instrument.
    /// </summary>
    public class TResultData
    {
        /// <summary>
        /// Both lists start empty, so an instance built with the parameterless constructor can take
        /// points through Add at once.
        /// </summary>
        private List<TProcessResultPointList> _processResultPointLists = new List<TProcessResultPointList>();
        private List<TContactResultPointList> _contactResultPointLists = new List<TContactResultPointList>();

        public TResultData()
        {
        }

        public TResultData(List<TProcessResultPointList> processResultPointLists, List<TContactResultPointList> contactResultPointLists)
        {
            // Keeps the caller's lists themselves, not copies, and accepts null, in which case the
            // property returns null.
            _processResultPointLists = processResultPointLists;
            _contactResultPointLists = contactResultPointLists;
        }

        public List<TProcessResultPointList> ProcessResultPointLists
        {
            get { return _processResultPointLists; }
            set { _processResultPointLists = value; }
        }

        public List<TContactResultPointList> ContactResultPointLists
        {
            get { return _contactResultPointLists; }
            set { _contactResultPointLists = value; }
        }
    }
}
