/*
 * Shows one year as twelve month controls in a 4 by 3 grid. Every month receives SelectedDates by
 * ref, and SelectedDates holds the marked days as DateType entries. When a month reports a
 * selected range, DateSelected is raised first so listeners set the state and color. Then
 * CalendarChange is raised, and the changes go into the list only if it was not cancelled. IDate
 * is a keyboard focus day: arrow keys move it, Space marks it, and PaintMonthPanel draws a focus
 * rectangle on it. Ctrl+arrows and the arrow buttons change the shown year.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalendarViewer
{
    /// <summary>
    /// A control that can be used to select dates from a calendar.
    /// </summary>
    [Designer(typeof(YearCalendarControlDesigner))]
    public class YearCalendarControl : Control
    {
        /// <summary>
        /// Index i holds month i + 1, so January sits at index 0.
        /// </summary>
        private MonthControl[] MonthControls;

        private int IYear;
        /// <summary>
        /// The keyboard focus day. After a range selection it is left on the range's last day.
        /// </summary>
        private DateTime IDate;

        private bool IModeYearLess;
        private Color ITitleBackColor;
        /// <summary>
        /// Add and remove here only through AddDate or OnDateSelected: both drop every entry for
        /// the same day before adding one.
        /// </summary>
        public ArrayList SelectedDates;

        private ArrowButton Previous;
        private ArrowButton Next;
        /// <summary>
        /// Zero-based index of the month that held focus before, refreshed so its old focus
        /// rectangle is erased.
        /// </summary>
        private int LastFocusedMonth;

        private ToolTip IToolTip;
        private Font IFont;

        public event DateSelectedEventHandler DateSelected;
        public event CalendarChangeEventHandler CalendarChange;
        public event EventHandler YearNext;
        public event EventHandler YearPrevious;

        /// <summary>Constructs a new instance of this class.</summary>
        public YearCalendarControl()
        {
            MonthControls = new MonthControl[12];

            int i;

            // initialize member variables
            IYear = DateTime.Now.Year;
            IDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            ITitleBackColor = Common.FrameColor;

            Previous = new ArrowButton();
            Next = new ArrowButton();

            LastFocusedMonth = DateTime.Now.Month - 1;

            IToolTip = new ToolTip();
            IFont = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular);

            SelectedDates = new ArrayList();

            Previous.TabStop = false;
            Next.TabStop = false;

            // load fonts
            Previous.RightArrow = false;
            Previous.Font = IFont;
            Next.Font = IFont;

            Previous.Size = new Size(21, 16);
            Next.Size = new Size(21, 16);

            // load locations
            Previous.Location = new Point(5, 7);
            Next.Location = new Point(630, 7);

            // load event handlers
            Previous.Click += new EventHandler(this.Previous_Click);
            Next.Click += new EventHandler(this.Next_Click);

            // load tool tips
            IToolTip.SetToolTip(Previous, "Ctrl+" + Keys.Left.ToString());
            IToolTip.SetToolTip(Next, "Ctrl+" + Keys.Right.ToString());

            // add prev/next buttons
            Controls.AddRange(new Control[] { Next, Previous });

            for (i = 0; i <= MonthControls.GetUpperBound(0); i++)
            {
                if (MonthControls[i] == null)
                {
                    MonthControls[i] = new MonthControl(ref SelectedDates);
                    // Four months per row. For example, i = 5 gives column 1 and row 1, so June
                    // sits at (165, 142).
                    MonthControls[i].Location = new Point(165 * (i % 4), 142 * (i / 4));
                    MonthControls[i].Size = new Size(165, 142);
                    MonthControls[i].TabStop = false;

                    // Each month shows the first day of its month in IYear.
                    MonthControls[i].Date = new DateTime(IYear, i + 1, 1);

                    MonthControls[i].DateSelected += new MonthDateSelectedEventHandler(MonthControls_DateSelected);
                    MonthControls[i].PaintMonthPanel += new PaintEventHandler(MonthControls_PaintMonthPanel);

                    this.Controls.Add(MonthControls[i]);
                }
            }

            // initialize date to current date
            IDate = DateTime.Now;
        }

        protected override void OnResize(EventArgs e)
        {
            // Forces a fixed size. The nested resize that this assignment causes sets the same
            // size again, so there is no further change and no loop.
            Size = new Size(655, 420);
        }

        /// <summary>Called when the date is changed.</summary>
        protected virtual void OnDateSelected(object obj, DateRangeEventArgs e)
        {
            MonthControl Month = (MonthControl)obj;

            bool StateChanged = false;
            bool DateFound = false;

            DateSelectedEventArgs Args = new DateSelectedEventArgs();

            DateTime StartDate = e.Start;
            DateTime EndDate = e.End;

            ArrayList DeleteList = new ArrayList();
            ArrayList InsertList = new ArrayList();

            // Raised before the loop, so the State and Color that the handler leaves in Args apply
            // to every day of the range.
            if (DateSelected != null)
            {
                DateSelected(this, Args);
            }

            // Walks the range day by day, with both ends included. For example, May 3 to May 5
            // runs three times.
            while (StartDate <= EndDate)
            {
                DateFound = false;
                foreach (DateType item in SelectedDates)
                {
                    // In year-less mode a mark matches any year with the same month and day.
                    // Otherwise the whole date must match.
                    if ((ModeYearLess && item.Date.Month == StartDate.Month && item.Date.Day == StartDate.Day)
                        || (!ModeYearLess && item.Date.Year == StartDate.Year
                        && item.Date.Month == StartDate.Month && item.Date.Day == StartDate.Day))
                    {
                        DeleteList.Add(item);
                        DateFound = true;

                        // An existing mark counts as a change only when its state differs from the
                        // chosen one.
                        if (item.State != Args.State)
                        {
                            StateChanged = true;
                        }
                    }
                }

                // State 0 means unmarked: matches are removed and nothing is inserted, which
                // clears the day. An unmarked day that gets a state changes too.
                if (Args.State != 0)
                {
                    InsertList.Add(new DateType(StartDate, Args.Color, Args.State));
                    if (!DateFound)
                        StateChanged = true;
                }

                IDate = StartDate;
                StartDate = StartDate.AddDays(1);
            }

            // The list changes only when a CalendarChange listener exists, some day really changes
            // and the listener does not cancel. Otherwise SelectedDates stays as it was, but IDate
            // has still moved.
            if (CalendarChange != null)
            {
                if (StateChanged)
                {
                    CalendarChangeEventArgs Arg = new CalendarChangeEventArgs();
                    CalendarChange(this, Arg);

                    if (!Arg.Cancel)
                    {
                        // Deletions run first, so the matching old entries go before the new ones
                        // are added.
                        foreach (DateType item in DeleteList)
                        {
                            SelectedDates.Remove(item);
                        }
                        foreach (DateType item in InsertList)
                        {
                            SelectedDates.Add(item);
                        }
                    }
                }
            }

            // invalidate entire control
            MonthControls[LastFocusedMonth].Refresh();
            LastFocusedMonth = IDate.Month - 1;
            Month.Refresh();
            this.Focus();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Fills the client area with the parent's back color, or the window color when there
            // is no parent, so the gaps between months blend in.
            SolidBrush ParentColor;

            Rectangle rect = this.ClientRectangle;

            if (this.Parent != null)
            {
                ParentColor = new SolidBrush(this.Parent.BackColor);
            }
            else
            {
                ParentColor = new SolidBrush(SystemColors.Window);
            }

            e.Graphics.FillRectangle(ParentColor, rect);
            ParentColor.Dispose();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Up and Down move the focus day by a week, Left and Right by a day, and Ctrl+Left and
            // Ctrl+Right change the year. Handled keys return true so they are not processed
            // further.
            switch (keyData)
            {
                case Keys.Down:
                    HandleKeyNav(7);
                    return true;
                case Keys.Up:
                    HandleKeyNav(-7);
                    return true;
                case Keys.Left | Keys.Control:
                    Previous.PerformClick();
                    return true;
                case Keys.Right | Keys.Control:
                    Next.PerformClick();
                    return true;
                case Keys.Left:
                    HandleKeyNav(-1);
                    return true;
                case Keys.Right:
                    HandleKeyNav(1);
                    return true;
                case Keys.Space:
                    // Space marks the focus day as a one-day range, taking the same path as a
                    // click in the month.
                    MonthControl month = MonthControls[IDate.Month - 1];
                    month.Date = IDate;
                    OnDateSelected(month, new DateRangeEventArgs(IDate, IDate));
                    return true;

                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        public override void Refresh()
        {
            base.Refresh();
            // Mono's Refresh reaches only the direct children, so each month is refreshed too,
            // which repaints its days.
            foreach (MonthControl Month in MonthControls)
            {
                Month.Refresh();
            }
        }

        /// <summary>
        /// Repaints on focus changes, because the focus rectangle is drawn only while this control
        /// is focused.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            Refresh();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Refresh();
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Moves IDate only when the new day is in the same year. For example, Dec 30 plus 7 lands
        /// on Jan 6 of the next year, so IDate stays. LastFocusedMonth takes the old month first,
        /// so both the old and the new focus month get repainted.
        /// </summary>
        private void HandleKeyNav(int Days)
        {
            DateTime dtDate = IDate.AddDays(Days);

            if (dtDate.Year == IDate.Year)
            {
                LastFocusedMonth = IDate.Month - 1;
                IDate = dtDate;
            }

            MonthControls[LastFocusedMonth].Refresh();
            MonthControls[IDate.Month - 1].Refresh();
        }

        protected void MonthControls_DateSelected(object obj, DateRangeEventArgs e)
        {
            OnDateSelected(obj, e);
        }

        protected void MonthControls_PaintMonthPanel(object obj, PaintEventArgs e)
        {
            MonthControl Month = (MonthControl)obj;
            // Each month draws the rectangle only if it is the month that holds IDate.
            Rectangle Rect = Month.GetRect(IDate);

            if (Focused && Array.IndexOf(MonthControls, Month) == IDate.Month - 1)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, Rect);
            }
        }

        private void Previous_Click(object obj, EventArgs e)
        {
            OnYearPreviousClick(e);
        }

        private void Next_Click(object obj, EventArgs e)
        {
            OnYearNextClick(e);
        }

        /// <summary>
        /// Steps back one year and keeps the month of the focus day, clamping its day to that
        /// month's length. Then it points every month at the new year, repaints all of them, and
        /// raises YearPrevious last.
        /// </summary>
        protected virtual void OnYearPreviousClick(EventArgs e)
        {
            IYear = IYear - 1;
            int day = IDate.Day;
            int days = DateTime.DaysInMonth(IYear, IDate.Month);

            // Handle possible date overflow (e.g. from 29.02. to 28.02.)
            if (day > days)
            {
                day = days;
            }

            IDate = new DateTime(IYear, IDate.Month, day);

            int i;

            for (i = 0; i <= MonthControls.GetUpperBound(0); i++)
            {
                // Every month is given a new date before any repaint, so no month shows a mixed
                // state.
                MonthControls[i].Date = new DateTime(IYear, i + 1, 1);
            }

            for (i = 0; i <= MonthControls.GetUpperBound(0); i++)
            {
                MonthControls[i].Refresh();
            }

            this.Focus();

            if (YearPrevious != null)
            {
                YearPrevious(this, e);
            }
        }

        /// <summary>
        /// Works like OnYearPreviousClick, but one year forward, and raises YearNext at the end.
        /// </summary>
        protected virtual void OnYearNextClick(EventArgs e)
        {
            IYear = IYear + 1;
            int day = IDate.Day;
            int days = DateTime.DaysInMonth(IYear, IDate.Month);

            // Handle possible date overflow (e.g. from 29.02. to 28.02.)
            if (day > days)
            {
                day = days;
            }
            IDate = new DateTime(IYear, IDate.Month, day);

            int i;

            for (i = 0; i <= MonthControls.GetUpperBound(0); i++)
            {
                MonthControls[i].Date = new DateTime(IYear, i + 1, 1);
            }

            for (i = 0; i <= MonthControls.GetUpperBound(0); i++)
            {
                MonthControls[i].Refresh();
            }

            this.Focus();

            if (YearNext != null)
            {
                YearNext(this, e);
            }
        }

        /// <summary>
        /// Replaces any marks for the same day with a single entry, using the ModeYearLess rule. It
        /// raises no event and repaints nothing.
        /// </summary>
        public void AddDate(DateTime dt, Color Color, int state)
        {
            ArrayList DeleteList = new ArrayList();
            // Matches are collected first, because removing from an ArrayList while enumerating it
            // throws.
            foreach (DateType item in SelectedDates)
            {
                if ((ModeYearLess && item.Date.Month == dt.Month && item.Date.Day == dt.Day)
                    || (!ModeYearLess && item.Date.Year == dt.Year
                    && item.Date.Month == dt.Month && item.Date.Day == dt.Day))
                {
                    DeleteList.Add(item);
                }
            }

            foreach (DateType item in DeleteList)
            {
                SelectedDates.Remove(item);
            }

            SelectedDates.Add(new DateType(dt, Color, state));
        }

        public bool ModeYearLess
        {
            get
            {
                return IModeYearLess;
            }

            // Passes the mode to every month and hides the year buttons while year-less matching
            // is on.
            set
            {
                IModeYearLess = value;

                int i;
                for (i = 0; i <= MonthControls.GetUpperBound(0); i++)
                {
                    MonthControls[i].ModeYearLess = IModeYearLess;
                }

                Previous.Visible = !value;
                Next.Visible = !value;
            }
        }

        [AmbientValue(typeof(Color), "Empty")]
        [Description("Sets the line color.")]
        [Category("Appearance")]
        public Color TitleBackColor
        {
            get
            {
                return ITitleBackColor;
            }

            // Only the setter passes the color to all months, so set it through this property.
            set
            {
                ITitleBackColor = value;

                int i;
                for (i = 0; i <= MonthControls.GetUpperBound(0); i++)
                {
                    MonthControls[i].TitleBackColor = ITitleBackColor;
                }
            }
        }

        /// <summary>The number of rows and columns displayed.</summary>
        public Size CalendarDimensions
        {
            // Always a 4 by 3 grid; the setter ignores the value it is given.
            get
            {
                return new Size(4, 3);
            }
            set
            {
                // do nothing
            }
        }
    }

    /// <summary> This class is used by the Forms Designer to alter the behaviour of yearCalendarControl while in design mode.
    /// Please don't alter it. </summary>
    public class YearCalendarControlDesigner : ControlDesigner
    {
        // Remove resizing handles from component in design mode.
        public override SelectionRules SelectionRules
        {
            // Keeps the designer from resizing the control. The control's size is fixed in
            // OnResize anyway.
            get
            {
                SelectionRules rc = base.SelectionRules;

                // Clear the resizing flag bits.
                rc = rc & ~SelectionRules.AllSizeable;
                return rc;
            }
        }
    }
}
