/*
 * A write-only indexer that sets the tooltip of the state control at an index. Indexes outside the
 * array are ignored.
 */
namespace CalendarViewer
{
    public class StateToolTip
    {
        private StateCheckBoxControl[] StateControls;

        /// <summary>
        /// Keeps the array reference, so writes reach the same control objects.
        /// </summary>
        internal StateToolTip(StateCheckBoxControl[] StateControls)
        {
            this.StateControls = StateControls;
        }

        public string this[int index]
        {
            set
            {
                if (index >= this.StateControls.GetLowerBound(0) && index <= this.StateControls.GetUpperBound(0))
                {
                    this.StateControls[index].ToolTip = value;
                }
            }
        }
    }
}
