/*
 * Carries a progress percentage and an optional caller-supplied state object through an event.
 * Both are set once in the constructor, exposed read-only, and the percentage is not
 * range-checked.
 */
using System;
using System.ComponentModel;

namespace ALVENEX.Windows.ComponentModel
{
    public class ProgressChangedEventArgs : EventArgs
    {
        private readonly int mProgressPercent;
        private readonly object mUserState;
        public ProgressChangedEventArgs(int aProgressPercent, object aUserState)
        {
            mProgressPercent = aProgressPercent;
            mUserState = aUserState;
        }
        public int ProgressPercentage
        {
            get { return mProgressPercent; }
        }
        public object UserState
        {
            get { return mUserState; }
        }
    }
}
