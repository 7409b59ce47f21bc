/*
 * Orders DateType objects by their Date for IComparer-based sorts such as ArrayList.Sort, either
 * ascending or descending.
 */
using System.Collections;

namespace CalendarViewer
{
    internal class DateComparer : IComparer
    {
        #region "Private Variables"

        private SortOrderEnum ISortOrder;

        #endregion

        public DateComparer(SortOrderEnum SortOrder)
        {
            this.ISortOrder = SortOrder;
        }

        public int Compare(object obj1, object obj2)
        {
            // Both arguments must be DateType, or the casts throw.
            DateType Date1 = (DateType)obj1;
            DateType Date2 = (DateType)obj2;

            switch (this.ISortOrder)
            {
                case SortOrderEnum.Ascending:
                    return Date1.Date.CompareTo(Date2.Date);
                // Any order other than Ascending swaps the operands, which puts the latest dates
                // first.
                default:
                    return Date2.Date.CompareTo(Date1.Date);
            }
        }
    }
}
