namespace CalendarViewer
{
    /// <summary>A class that is used for the trackbar title.</summary>
    public class StateTitle
    {
        private StateCheckBoxControl[] ObjRef;

        /// <summary>An internal constructor called by the viewer control used to initialize.</summary>
        internal StateTitle(StateCheckBoxControl[] obj)
        {
            ObjRef = obj;
        }

        /// <summary>Sets or gets the title for the associated trackbar.</summary>
        public string this[int index]
        {
            // An index outside the array returns null instead of throwing.
            get
            {
                string Result = null;

                if (index >= this.ObjRef.GetLowerBound(0) && index <= this.ObjRef.GetUpperBound(0))
                {
                    Result = this.ObjRef[index].Text;
                }
                return Result;
            }

            set
            {
                // An index outside the array is ignored.
                if (index >= this.ObjRef.GetLowerBound(0) && index <= this.ObjRef.GetUpperBound(0))
                {
                    this.ObjRef[index].Text = value;
                }
            }
        }
    }
}
