/*
 * Exposes the background colors of an array of state check-box controls through an integer
 * indexer. Reads and writes go straight to each control's BackColor.
 */
using System.Drawing;

namespace CalendarViewer
{
    public class StateColor
    {
        private StateCheckBoxControl[] StateControls;

        internal StateColor(StateCheckBoxControl[] StateControls)
        {
            this.StateControls = StateControls;
        }

        public Color this[int index]
        {
            get
            {
                // An index outside the array gives opaque black instead of throwing.
                Color Result = Color.FromArgb(0, 0, 0);

                if (index >= this.StateControls.GetLowerBound(0) && index <= this.StateControls.GetUpperBound(0))
                {
                    Result = this.StateControls[index].BackColor;
                }
                return Result;
            }

            set
            {
                // A write to an index outside the array is ignored.
                if (index >= this.StateControls.GetLowerBound(0) && index <= this.StateControls.GetUpperBound(0))
                {
                    this.StateControls[index].BackColor = value;
                }
            }
        }
    }
}
