namespace CalendarViewer
{
    /// <summary>Gives the titles of the viewer's state buttons by index.</summary>
    public class StateTitle
    {
        private StateCheckBoxControl[] StateControls;

        /// <summary>An internal constructor called by the viewer control used to initialize.</summary>
        internal StateTitle(StateCheckBoxControl[] StateControls)
        {
            this.StateControls = StateControls;
        }

        /// <summary>Sets or gets the title of the state button at the index.</summary>
        public string this[int index]
        {
            // An index outside the array returns null instead of throwing.
            get
            {
                string Result = null;

                if (index >= this.StateControls.GetLowerBound(0) && index <= this.StateControls.GetUpperBound(0))
                {
                    Result = this.StateControls[index].Text;
                }
                return Result;
            }

            set
            {
                // An index outside the array is ignored.
                if (index >= this.StateControls.GetLowerBound(0) && index <= this.StateControls.GetUpperBound(0))
                {
                    this.StateControls[index].Text = value;
                }
            }
        }
    }
}
