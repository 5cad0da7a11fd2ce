using System.ComponentModel;

namespace TorvoTor.PerfectIt.DataTypes
{
    /// <summary>
    /// One row of a find-and-replace grid: the check the row belongs to (a hidden column, headed
    /// "check value"), the text searched for and the house style it is replaced with.
    /// </summary>
    public sealed class FindReplaceRow<T0, T1, T2>
    {
        public FindReplaceRow(T0 checkValue, T1 searchFor, T2 replaceWith)
        {
            CheckValue = checkValue;
            SearchFor = searchFor;
            ReplaceWith = replaceWith;
        }

        [DisplayName("check value")]
        public T0 CheckValue { get; }

        public T1 SearchFor { get; }

        public T2 ReplaceWith { get; }
    }
}
