using System;
using System.Windows;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Resources;
using System.Globalization;

namespace CalendarViewer
{
	/// <summary>
	/// The designer removes sizing handles because OnResize pins the control to 160 by 140, the
	/// size the layout constants assume.
	/// </summary>
	[Designer(typeof(CalendarViewer.MonthControlDesigner))]

	public class MonthControl : System.Windows.Forms.Control
	{
		// events
		private MonthDateSelectedEventHandler DateSelectedEvent;
		private PaintEventHandler PaintMonthPanelEvent;

		// public properties
		public ArrayList SelectedDates;
		/// <summary>
		/// Holds the shown month and the focused day; the day part decides where the focus
		/// rectangle is drawn.
		/// </summary>
		private System.DateTime IDate = DateTime.Now;
		private bool IModeYearLess = false;
		private Font IFont = new Font("Microsoft Sans Serif", 8, FontStyle.Regular);
		private Color ITitleBackColor = Common.FrameColor;

		// private variables
		private bool HandleSelectedDatesInternally = false;
		private MonthPanelControl MonthPanel = new MonthPanelControl();
		private StringFormat stringFormat = new StringFormat();
		private Rectangle rec;
		private SolidBrush MonthBrush = new SolidBrush(Common.FrameColor);
		private Pen MonthPen = new Pen(Common.FrameColor);

		/// <summary>
		/// Hit boxes for 40 cells in grid order, without the month's leading blanks; a month needs
		/// at most 6 blanks plus 31 days, 37 cells.
		/// </summary>
		private ArrayList LimitList = new ArrayList();

		// box width
		int BoxWidth = 19;
		// box height
		int BoxHeight = 14;
		// the left space for the week number
		int LeftMargin = 21;

		// default constructor
		public MonthControl()
		{
			InitControl();
		}

		// constructor with array of selected days
		public MonthControl(ref ArrayList SelectedDates)
		{
			// The caller keeps the list; the control reads it on every paint, and with a supplied
			// list clicks only raise DateSelected.
			this.SelectedDates = SelectedDates;
			InitControl();
		}

		// class initializer
		private void InitControl()
		{

			// eliminate flickering problem
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			// the user will be unable to catch events about mouse clicking if null passed
			if(SelectedDates == null)
			{
				// Only without a caller list do clicks add dates to the list themselves.
				HandleSelectedDatesInternally = true;
				SelectedDates = new ArrayList();
			}

			// add buttons for navigation
			Button ButtonPrevious = new Button();
			ButtonPrevious.Size = new Size(20, 15);
			Button ButtonNext = new Button();
			ButtonNext.Size = new Size(20, 15);
			ButtonPrevious.Location = new Point(5, 7);
			ButtonNext.Location = new Point(135, 7);
			ButtonPrevious.Click += new EventHandler(Previous_Click);
			ButtonNext.Click += new EventHandler(Next_Click);

			// init panel with month days
			MonthPanel.Location = new Point(LeftMargin, 47);
			MonthPanel.Size = new System.Drawing.Size(140, 90);
			MonthPanel.TabStop = false;
			MonthPanel.Paint += new PaintEventHandler(MonthPanel_Paint);
			MonthPanel.MouseClick += new MouseEventHandler(MonthPanel_MouseClick);

			// string settings for dates (drawing)
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;

			// init calendar days bounds
			for (int cnt = 0; cnt<40; cnt++)
			{
				rec = GetRectNoBlank(cnt + 1);
				LimitList.Add(new Limit(rec.X, rec.Y, rec.X + rec.Width, rec.Y + rec.Height));
			}

			// add control to controls collection; the month buttons only on a month built without
			// a list, as a year calendar that hands its list in steps its months with its own arrows
			if (HandleSelectedDatesInternally)
				Controls.AddRange(new Control[] { ButtonPrevious, ButtonNext });
			Controls.Add(MonthPanel);
		}


		// custom events
		#region custom events

		// exposed to other classes
		// provides users with ability to catch events
		public event MonthDateSelectedEventHandler DateSelected
		{
			add
			{
				DateSelectedEvent += value;
			}
			remove
			{
				DateSelectedEvent -= value;
			}
		}

		public event PaintEventHandler PaintMonthPanel
		{
			add
			{
				PaintMonthPanelEvent+= value;
			}
			remove
			{
				PaintMonthPanelEvent-= value;
			}
		}

		#endregion

		// paint days of the current month
		private void MonthPanel_Paint(object obj, System.Windows.Forms.PaintEventArgs e)
		{
			// days from current month will be displayed
			for (int cnt = 1; cnt<=DateTime.DaysInMonth(IDate.Year, IDate.Month); cnt++)
			{
				
				DateTime day = new DateTime(IDate.Year, IDate.Month, cnt);

				// The cell position is relative to MonthPanel, not to this control.
				rec = GetRect(day);
				// correct box width (leaving borders)
				rec.Width -= 1;
				// Shrinking by one keeps the outline inside the cell, so neighbouring outlines do
				// not overlap.
				rec.Height -= 1;

				// darw all stuff
				if(SelectedDates != null)
				{
					foreach(DateType dType in SelectedDates)
					{
						// In year-less mode an entry from any year marks the same month and day.
						if( (IModeYearLess == false && dType.Date.Year == day.Year && dType.Date.Month == day.Month && dType.Date.Day == day.Day) ||
							(IModeYearLess == true && dType.Date.Month == day.Month && dType.Date.Day == day.Day))
						{
							// Every matching entry fills the box, so the last match in the list is
							// the colour that shows.
							using (SolidBrush DayBrush = new SolidBrush(dType.Color))
								e.Graphics.FillRectangle(DayBrush, rec);
							e.Graphics.DrawRectangle(MonthPen, rec);
						}
					}
				}
				// The number is drawn after the fills so it stays on top.
				e.Graphics.DrawString(cnt.ToString(), IFont, SystemBrushes.ControlText, rec, stringFormat);
				// if clicked on appropriate day
				if(Focused == true && IDate.Day == cnt)
				{
					ControlPaint.DrawFocusRectangle(e.Graphics, rec);
				}
			}
			// Subscribers draw last, on the same Graphics, over the built-in content.
			OnPaintMonthPanel(new System.Windows.Forms.PaintEventArgs(e.Graphics, e.ClipRectangle));
		}

		// gather information about click on the calendar
		private void MonthPanel_MouseClick(object obj, System.Windows.Forms.MouseEventArgs e)
		{
			// The hit box index counts from the grid's first cell, so subtracting the blanks gives
			// the day. Example: a month starting on Wednesday has 2 blanks in a Monday-first
			// culture, so cell 5 is day 3.
			// Cells before day 1 or after the last day are ignored.
			int day = 0;
			// number of blanks in month field
			int blanks = GetBlanks(IDate);

			// check what day was clicked
			if (GetDayFromMousePosition(e.X, e.Y, ref day))
			{
				// adjust selected day with number of blanks
				day -= blanks;
				// day isn't in range (check does each day is blank field)
				if (day<=0 || day>DateTime.DaysInMonth(IDate.Year, IDate.Month))
				{
				}
				else
				{
					IDate = new DateTime(IDate.Year, IDate.Month, day);
					if (HandleSelectedDatesInternally == true)
					{
						foreach(DateType dType in SelectedDates)
						{
							if(dType.Date.Year == IDate.Year && dType.Date.Month == IDate.Month && dType.Date.Day == IDate.Day)
							{
								// A date already in the list is left alone: no repaint and no
								// DateSelected.
								return;
							}
						}
						// Clicked dates get a fixed colour and state 1.
						SelectedDates.Add(new DateType(IDate,System.Drawing.Color.FromArgb(255,128,128), 1));

						Refresh();
					}
					// raise an event (fired up even other class haven't subscribed in this event)
					OnDateSelected(new DateRangeEventArgs(IDate, IDate));
				}
			}
		}

		// navigation buttons

		protected virtual void Previous_Click(object obj, System.EventArgs e)
		{
			// AddMonths clamps the day, so 31 March moves to the last day of February.
			IDate = IDate.AddMonths(-1);
			Refresh();
		}

		protected virtual void Next_Click(object obj, System.EventArgs e)
		{
			IDate = IDate.AddMonths(1);
			Refresh();
		}



		#region overridden Paint event

		protected virtual void OnPaintMonthPanel(System.Windows.Forms.PaintEventArgs e)
		{
			if(PaintMonthPanelEvent != null)
				PaintMonthPanelEvent(this, e);
		}

		#endregion

		// event invoked when last (valid) day was selected
		#region overridden DaySelect event

		protected virtual void OnDateSelected(DateRangeEventArgs e)
		{
			// check if the event has subscribers at all
			if(DateSelectedEvent != null)

				// send event to subscriber(s) with parameters of the class
				DateSelectedEvent(this, e);
		}

		#endregion


		// set color when gain focus
		protected override void OnGotFocus(EventArgs e)
		{
			Refresh();
			base.OnGotFocus(e);
		}

		// set color when loosing focus
		protected override void OnLostFocus(EventArgs e)
		{
			Refresh();
			base.OnLostFocus(e);
		}

		protected override void OnResize(EventArgs e)
		{
			// Any resize is undone; setting the same size again causes no further change.
			Size = new System.Drawing.Size(160, 140);
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			Font BoldFont = new Font(Font, FontStyle.Bold);
			Font RegularFont = new Font(Font, FontStyle.Regular);

			// tops of the rows that already show a week number
			ArrayList NumberedRows = new ArrayList();
            CultureInfo ci = CultureInfo.CurrentCulture;
            // variable with distances from first value to left edge
			int dist = 0;

			// final background size
			rec = new Rectangle(0, 0, 161, 30);
			// fill background
			e.Graphics.FillRectangle(MonthBrush, rec);

			// add month and year to title
            if (IModeYearLess == true)
            {
                e.Graphics.DrawString(IDate.Date.ToString("MMMM", ci), BoldFont, SystemBrushes.ActiveCaptionText, rec, stringFormat);
            }
            else
            {
                e.Graphics.DrawString(IDate.Date.ToString("MMMM yyyy", ci), BoldFont, SystemBrushes.ActiveCaptionText, rec, stringFormat);
            }

            // draw ending line for week numbers
			e.Graphics.DrawLine(SystemPens.ControlText, new Point(20, 50), new Point(20, 117));
			// horizontal line under current month title 
			e.Graphics.DrawLine(SystemPens.ControlText, new Point(24, 45), new Point(157, 45));

			// days of week
            foreach (DayOfWeek day in GetWeekDays())
			{
				// metod to determinate first column
				rec = new Rectangle(dist * BoxWidth + LeftMargin + 1 + dist, 30, BoxWidth + 1, BoxHeight);
                System.Globalization.DateTimeFormatInfo dt = ci.DateTimeFormat;
                // Columns are 19 pixels plus a 1-pixel gap after the 21-pixel margin, so column 2
                // starts at 2*19 + 21 + 1 + 2 = 62. Headings follow the culture's first day of
                // week.
                e.Graphics.DrawString(dt.GetShortestDayName(day), RegularFont, MonthBrush, rec, stringFormat);
				dist++;
			}

			// days from current month
			for (int cnt=DateTime.DaysInMonth(IDate.Year, IDate.Month); cnt>0; cnt--)
			{
				// Counting down, each row's week number comes from its latest day in this month;
				// the row's Y value keeps a row from being numbered twice.
				DateTime day = new DateTime(IDate.Year, IDate.Month, cnt);
				// day rectangle
				rec = GetRect(day);

				// add the month panel offset
				rec.Y += MonthPanel.Top;

				// this value can't be repeted
				if (!NumberedRows.Contains(rec.Y))
				{
					// X 0 places the number in the left margin column; Y already includes
					// MonthPanel's top offset of 47.
					rec.X = 0;
					NumberedRows.Add(rec.Y);
					e.Graphics.DrawString(GetWeekNumber(day).ToString(), RegularFont, MonthBrush, rec, stringFormat);
				}
			}

			BoldFont.Dispose();
			RegularFont.Dispose();
			base.OnPaint(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			Rectangle r = ClientRectangle;
			SolidBrush ControlBackground;
			// draw background with color of the parent or default color (if there is no parent)
			if (Parent != null)
			{
				// Filling with the parent's colour lets the control blend into its container.
				ControlBackground = new SolidBrush(Parent.BackColor);
			}
			else
			{
				ControlBackground = new SolidBrush(SystemColors.Window);
			}

			e.Graphics.FillRectangle(ControlBackground, r);
			ControlBackground.Dispose();
		}


		// get day rectangle
		#region GetRect

		public Rectangle GetRect(DateTime day)
		{
			// The blanks before day 1, from 0 to 6, counted as the clicks count them.
			int Blanks = GetBlanks(day);

			// The cell index is day - 1 + blanks; the column is index % 7 and the row is index /
			// 7, each step adding one box plus a 1-pixel gap. Example: day 3 with 2 blanks gives
			// index 4, so x = 4*19 + 1 + 4 = 81 and y = 0.
			int x = ((day.Day - 1 + Blanks) % 7) * BoxWidth + 1 + (day.Day - 1  + Blanks) % 7;
			int y = ((day.Day - 1 + Blanks) / 7) * BoxHeight + (day.Day - 1  + Blanks) / 7;

			return new Rectangle(x, y, BoxWidth, BoxHeight);
		}
		#endregion

		// finds date from point in box array
		private bool GetDayFromMousePosition(int X, int Y, ref int Day)
		{
			int cnt = 0;
			// search for day
			foreach(Limit limit in LimitList)
			{
				cnt++;
				// Bounds are strict, so a point on a box edge hits nothing.
				if (X>limit.x1 && X<limit.x2 && Y>limit.y1 && Y<limit.y2)
				{
					Day = cnt;
					// we found it
					return true;
				}
			}
			return false;
		}

		// get rectangle, used only for LimitList initialization
		// init without blanks (real calendar view)
		public Rectangle GetRectNoBlank(int Day)
		{
			// Same layout as GetRect with no blanks, so cell N sits at index N - 1.
			int x = ((Day - 1 ) % 7) * BoxWidth + 1 + (Day -1 ) % 7;
			int y = ((Day - 1  ) / 7) * BoxHeight + (Day -1) / 7;

			return new Rectangle(x, y, BoxWidth, BoxHeight);
		}

		// get number of blanks in month field (overlapping values)
		// i.e. rectangle for this day (and values in array) is above MonthPanel
		public int GetBlanks(DateTime day)
		{
			// blanks
			int Blanks = 0;

			// first day in month
			DateTime FirstDay = new DateTime(day.Year, day.Month, 1);

			// we start from the culture's first day of the week, as the headings do
			while (FirstDay.DayOfWeek != CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
			{
				// Counts days back to the preceding first day of the week, from 0 to 6 days.
				FirstDay = FirstDay.AddDays(-1);
				Blanks++;
			}

			return Blanks;
		}

		// get week number of the year
		public int GetWeekNumber(DateTime Day)
		{
            // get culture info
            CultureInfo ci = CultureInfo.CurrentCulture;

			// A Monday to Wednesday takes the week of its Thursday, so the last days of December
			// that share a week with 1 January get week 1, as ISO 8601 counts.
			if (Day.DayOfWeek >= DayOfWeek.Monday && Day.DayOfWeek <= DayOfWeek.Wednesday)
				Day = Day.AddDays(3);

			// get week number
			int WeekNumber = ci.Calendar.GetWeekOfYear(Day, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
			// Week 1 is the first week with at least four days in the new year; weeks start on
			// Monday, counted in the current culture's calendar.
			return WeekNumber;
		}

		// sort days of week (depending of the culture)
		public ArrayList GetWeekDays()
		{
			ArrayList DaysOfWeek = new ArrayList();

			// all days 
			foreach (DayOfWeek enumDay in Enum.GetValues(typeof(DayOfWeek)))
			{
				DaysOfWeek.Add(enumDay);
			}

            // set first day of week (depending of the culture)
            while ((DayOfWeek)DaysOfWeek[0] != CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
            {
                // Rotates the list until the culture's first day leads; for a Monday culture,
                // Sunday moves to the end.
                DaysOfWeek.Add(DaysOfWeek[0]);
                DaysOfWeek.RemoveAt(0);
            }

			return DaysOfWeek;
		}

		// set public date (current month)
		public System.DateTime Date
		{
			get
			{
				return IDate;
			}
			set
			{
				// There is no repaint here; the new month appears on the next paint.
				IDate = value;
			}
		}

		// mode : compare only day and month or year also
		[DefaultValue(false)]
		[Description("Treat all dates in SelectedDates array (provided by client application as a reference to constructor) without reference to the year.")]
		[Category("Appearance")]
		public bool ModeYearLess
		{
			get
			{
				return IModeYearLess;
			}
			set
			{
				// As with Date, there is no repaint here.
				IModeYearLess = value;
			}
		}

		// title color
		[AmbientValue(typeof(Color), "Empty")]
		[Description("Sets the title background color.")]
		[Category("Appearance")]
		public System.Drawing.Color TitleBackColor
		{
			get
			{
				return ITitleBackColor;
			}
			set
			{
				ITitleBackColor = value;
				// This brush also colours the weekday names and the week numbers.
				MonthBrush = new SolidBrush(value);
				Refresh();
			}
		}
	}

	// designer class for month control
	public class MonthControlDesigner : ControlDesigner 
	{

		public override SelectionRules SelectionRules 
		{
			get 
			{
				SelectionRules selectionRules = base.SelectionRules;
				// Resizing is removed in the designer because the control's size is fixed.
				selectionRules &= ~(SelectionRules.AllSizeable);
				return selectionRules;
			}
		}    
	}
}
