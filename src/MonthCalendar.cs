using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections;

namespace CalendarViewer
{
	/// <summary>
	/// Month calendar that keeps its own list of marked days (SelectedDates) and paints coloured
	/// boxes for them over the native calendar after each paint.
	/// </summary>
	public class MonthCalendar : System.Windows.Forms.MonthCalendar
	{
		

		private int NumberOfColumns;
		private int MonthWidth;
		private int MonthHeight;
		private int BoxWidth;
		private int BoxHeight;
		private event DateSelectedEventHandler dateSelectedHandler;
		private event CalendarChangeEventHandler calendarChangeHandler;


      /// <summary>
      /// Win32 message ids checked in WndProc; only WM_PAINT is acted on.
      /// </summary>
      protected static int WM_PAINT = 0x000F;
      protected static int WM_ERASEBKGND = 0x0014;


		/// <summary>
		/// Set while OnPaint draws the marks so a date selection raised during painting does not
		/// change the list.
		/// </summary>
		private bool IPainting = false;
		

		/// <summary>
		/// When true, a mark matches any year with the same month and day, and positions are worked
		/// out from the month alone.
		/// </summary>
		private bool IModeYearLess = false;

		/// <summary>
		/// Pixel offset of the first date cell, found once by probing HitTest; 0 means not found
		/// yet.
		/// </summary>
		private int XStartPos = 0;
		private int YStartPos = 0;

		// Declare the event.
		public event DateSelectedEventHandler DateSelected 
		{
			add
            {
                // Handlers are added and removed under a lock on the control so concurrent
                // subscribers do not lose each other.
                lock (this)
                {
                    dateSelectedHandler += value;
                }
            }
            remove
            {
                lock(this)
                {
                    dateSelectedHandler -= value;
                }
            }
		}

		public event CalendarChangeEventHandler CalendarChange
		{
			add
			{
				lock ( this )
				{
					calendarChangeHandler += value;
				}
			}
			remove
			{
				lock ( this )
				{
					calendarChangeHandler -= value;
				}
			}
		}

		/// <summary>
		/// Holds DateType entries; at most one per day (or per month/day in year-less mode) is kept
		/// by AddDate and OnDateSelected.
		/// </summary>
		public ArrayList SelectedDates = new ArrayList();


		public MonthCalendar()
		{
			ShowWeekNumbers = true;
			ShowTodayCircle = false;
			MaxSelectionCount = 1;
			
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize ( e );

			// One extra column when week numbers take the first column.
			NumberOfColumns = ShowWeekNumbers ? 8 : 7;


			// Layout offsets differ by OS major version; the constants are fitted to how the
			// native control draws on each.
			if ( System.Environment.OSVersion.Version.Major < 6 )
			{
				MonthWidth = Width / CalendarDimensions.Width + 1;
				MonthHeight = Height / CalendarDimensions.Height - 4;
				BoxWidth = Width / CalendarDimensions.Width / NumberOfColumns;
			}
			else  // we're running Vista, which messes with the dimensions judging by the documentation
			{
				MonthWidth = Width / CalendarDimensions.Width - 10;
				MonthHeight = Height / CalendarDimensions.Height - 18;
				BoxWidth = Width / CalendarDimensions.Width / NumberOfColumns - 1;
			}

			// Fixed row height in pixels; cell rows are assumed not to stretch with the control.
			BoxHeight = 15;
			

			// Scans a 100x100 pixel area for the first date cell. HitTest can throw for points
			// outside the control, so failures are skipped and the scan continues.
			if ( XStartPos == 0)
			{
				for ( int x = 0;x<100;x++ )
				{
					for ( int y = 0; y<100;y++ )
					{
						try
						{
							if ( HitTest(x,y).HitArea == MonthCalendar.HitArea.Date || HitTest(x,y).HitArea == MonthCalendar.HitArea.PrevMonthDate)
							{
								XStartPos = x;
								YStartPos = y;
								return;
							}
						}
						catch (Exception ex) { ex.ToString(); }
					}
				}
			}
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);
			
		}

		protected override void OnDateSelected(DateRangeEventArgs e)
		{
			bool StateChanged = false;
			bool ArrayContains = false;
			// Handlers fill State and Color here; State 0 means remove the mark without adding a
			// new one.
			DateSelectedEventArgs Args = new DateSelectedEventArgs();

			// Raise the DateSelected event.
			base.OnDateSelected (e);

			if ( dateSelectedHandler != null )
				dateSelectedHandler(this, Args);

			int months = 0;
			// Selections raised while painting only notify listeners and leave the list alone.
			if ( IPainting)
				return;

			DateTime Start = e.Start;
			DateTime End = e.End;
			ArrayList DatesToRemove = new ArrayList();
			ArrayList DatesToAdd = new ArrayList();
			
			//construct new datetype that represents new state of date
			while (Start <= End)
			{
				ArrayContains = false;
				//check if we are already in the list of dates
				foreach (DateType dt in SelectedDates)
				{
					bool ItemFound = false;

					// A day matches by month and day only in year-less mode, and by full date
					// otherwise.
					if ( IModeYearLess && dt.Date.Month == Start.Month && dt.Date.Day == Start.Day )
                        ItemFound = true;

                    if ( !IModeYearLess && dt.Date.Year == Start.Year && dt.Date.Month == Start.Month && dt.Date.Day == Start.Day )
                        ItemFound  = true;

                    if ( ItemFound )
					{
						DatesToRemove.Add(dt);
						ArrayContains = true;

						//check if state changed
						if (dt.State != Args.State )
							StateChanged = true;
					}

				}

				if ( Args.State != 0 )
				{
					DatesToAdd.Add(new DateType(Start, Args.Color, Args.State));
					// A day without a mark that gets a state changes too.
					if ( !ArrayContains )
						StateChanged = true;
				}

				//do the next day
				Start = Start.AddDays(1);
			}
		
			// Without a CalendarChange subscriber the list is never changed here, even with a new
			// state.
			if ( calendarChangeHandler != null )
			{
				// A switched state, which includes a day without a mark that gets a non-zero state.
				if ( StateChanged )
				{
					CalendarChangeEventArgs EA = new CalendarChangeEventArgs ();
					calendarChangeHandler(this, EA);

					if ( !EA.Cancel )
					{
						//if allowed, remove dates and repaint
						foreach (DateType d in DatesToRemove)
						{
							Rectangle Rect = GetRect(d.Date, ref months);
							// Grow by one pixel so the box's outline, drawn at Width/Height, is
							// also repainted.
							Rect.Width += 1;
							Rect.Height += 1;
							Invalidate(Rect, false);
							
							SelectedDates.Remove(d);
						}
						

						//if allowed, add dates 
						foreach (DateType d in DatesToAdd)
						{
							SelectedDates.Add(d);
						}
					}
				}
			}


			// Repaint the marks at once rather than waiting for WM_PAINT.
			Graphics g = Graphics.FromHwnd(Handle);
			PaintEventArgs PE = new PaintEventArgs(g, new Rectangle(0,0, Width, Height));
			OnPaint(PE);
			g.Dispose();
		}

		protected override void OnDateChanged(DateRangeEventArgs drevent)
		{
			base.OnDateChanged(drevent);
			PaintEventArgs PE = new PaintEventArgs(Graphics.FromHwnd(Handle), new Rectangle(0,0, Width, Height));
			OnPaint(PE);
			PE.Graphics.Dispose();
		}

		/// <summary>
		/// True when cell number 'day' (row-major, 7 per row) in display month 'months' is
		/// background or a previous-month day. A HitTest failure also counts as true, which stops
		/// the caller at the first valid cell.
		/// </summary>
		protected bool IsEmptyOrPreviousMonthDay(int months, int day)
		{
			int deltaX = day % 7;
			int deltaY = day / 7;

			int monthX = months % CalendarDimensions.Width;
			int monthY = months / CalendarDimensions.Width;
			

			// Check if it's outside the
			// control, or the day is outside this month.
			int Xpos = monthX * MonthWidth + deltaX * BoxWidth + 5 + XStartPos;
			int Ypos = monthY * MonthHeight + deltaY * BoxHeight + YStartPos;

			// Only up to 12 visible months are supported; out of range gives false so GetRect's
			// loop ends.
			if ( months < 0 || months >= 12 )
				return false;

		
			try
			{
				if ( HitTest(Xpos, Ypos).HitArea == MonthCalendar.HitArea.CalendarBackground)
					return true;

				if ( HitTest(Xpos, Ypos).HitArea == MonthCalendar.HitArea.PrevMonthDate)
					return true;
			}
			catch (Exception ex) 
			{ 
				Console.WriteLine(ex.Message);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Works out the box for date d. months is set to its index among the shown months, or -1
		/// in year-less mode when the day does not exist in that month (e.g. 29 Feb in a non-leap
		/// year).
		/// </summary>
		protected Rectangle GetRect( DateTime d, ref int months )
		{
			int totalDays, indent, day = 0;
			DateTime TempDate;
			

			//get start of calendar and set to 1st of month
			DateTime StartOfCalendar = GetDisplayRange(true).Start;
			TempDate = new DateTime(StartOfCalendar.Year, GetDisplayRange(true).Start.Month, 1);

			if ( !IModeYearLess )
				months = (d.Year * 12 + d.Month) - (GetDisplayRange(true).Start.Year * 12 + GetDisplayRange(true).Start.Month);
			else
			{
				// Year-less mode wraps the month distance forward, e.g. d in February shown from
				// November gives 2-11+12 = 3.
				months = d.Month - GetDisplayRange(true).Start.Month;

				if ( months < 0 )
					months = months+12;

				TempDate = TempDate.AddMonths(months);

				if ( d.Day > DateTime.DaysInMonth( TempDate.Year, TempDate.Month) )
					months = -1;

			}
				

			int monthX = months % CalendarDimensions.Width;
			int monthY = months / CalendarDimensions.Width;

			TempDate = d;

			// Check the start of the month
			while  ( IsEmptyOrPreviousMonthDay( months, day ) )
			{
				day++;
			}

			// With 3 leading cells and d on the 10th, day = 3+9 = 12 cells from the first grid
			// cell, i.e. row 1, column 5.
			day += TempDate.Day-1;  // Correct for starting day

			// Jump to start of week
			TempDate = TempDate.AddDays(-day);

			totalDays = d.Subtract(TempDate).Days;
			indent = totalDays / 7;
			int partialDay = totalDays % 7;

			// The +1 moves the box inside the grid lines; the rectangle is 2 pixels smaller than
			// the cell.
			int X = monthX * MonthWidth + partialDay * BoxWidth + 1 + XStartPos;
			int Y = monthY * MonthHeight + indent * BoxHeight + 1 + YStartPos;


			return new Rectangle(X , Y, BoxWidth - 2, BoxHeight - 2);	
		}

		public void AddDate(DateTime dt, Color Color, int state)
		{
			ArrayList DatesToRemove = new ArrayList();

			//check if we are already in the list of dates
			foreach(DateType date in SelectedDates)
			{
                if ( IModeYearLess && date.Date.Month == dt.Month && date.Date.Day == dt.Day)
                    DatesToRemove.Add(date);

				if ( !IModeYearLess && date.Date.Year == dt.Year && date.Date.Month == dt.Month && date.Date.Day == dt.Day)
					DatesToRemove.Add(date);
			}


			//If we get here we just need to delete the old date and add it.
			foreach (DateType d in DatesToRemove)
			{
				SelectedDates.Remove(d);
			}

			SelectedDates.Add(new DateType(dt,Color, state));
		}


		private void ClearSelected()
		{
			ArrayList DatesToRemove = new ArrayList();
			int months=0;
			
			//get the days that are selected
			DateTime Start = SelectionStart;
			DateTime End = SelectionEnd;

			//iterate all days
			while ( Start <= End )
			{
				DateTime dt = Start;

				//check if it's in the array
				foreach( DateType dts in SelectedDates)
				{
					// Matches by full date, or by month and day alone in year-less mode.
					if ( (IModeYearLess || dts.Date.Year == dt.Year) &&
						dts.Date.Month == dt.Month &&
						dts.Date.Day == dt.Day)
					{

						//get the Rectangle and invalidate it
						Rectangle Rect = GetRect(dt, ref months);
						Rect.Width += 1;
						Rect.Height += 1;
						Invalidate(Rect, false);

						//add it to the delete list
						DatesToRemove.Add(dts);
							
					}
				}

				//remove the collected dates
				foreach (DateType dtu in DatesToRemove)
				{
					SelectedDates.Remove(dtu);
				}

				Start = Start.AddDays(1);
			}

		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp (e);
			
		}

		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
		}


		protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyUp(e);
			switch ( e.KeyCode )
			{
				case System.Windows.Forms.Keys.Space:
					// Space acts as a click on the current selection.
					OnDateSelected( new DateRangeEventArgs(SelectionStart, SelectionEnd));
					break;

				case System.Windows.Forms.Keys.Delete:
					ClearSelected();
					break;

			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The base class paints first, so the marks stay on top where it draws the calendar
			// itself, as Mono does.
			base.OnPaint (e);

			//paint loop
			int months = 0;
			Pen p = new Pen( this.TitleBackColor );
			Font BoldFont = new Font(this.Font, FontStyle.Bold);
			Rectangle Rect;

			StringFormat format = new System.Drawing.StringFormat();
			format.Alignment = System.Drawing.StringAlignment.Center;

			IPainting = true;
			//iterate
			foreach( DateType date in SelectedDates)
			{
				try
				{
					Rect = GetRect( date.Date, ref months );

					// Only marks inside the first 12 shown months are drawn; -1 (day missing in
					// year-less mode) is skipped.
					if ( months > -1  && months < 12 )
					{
						// Change brush depending on the color
						SolidBrush NewColor = new SolidBrush( date.Color );
						HatchBrush Hatchbrush = new HatchBrush(HatchStyle.Percent70, date.Color, TitleBackColor);
						
						// The mark at the selection start is hatched over the title colour so it
						// stands out as the one being edited.
						if ( this.SelectionStart == date.Date)
						{
							//Paint as it is to edit
							e.Graphics.FillRectangle( Hatchbrush, Rect );
							e.Graphics.DrawRectangle( p, Rect );
						}
						else
						{
							// Change as it is
							e.Graphics.FillRectangle( NewColor, Rect );
							e.Graphics.DrawRectangle( p, Rect );
						}
							
						
						e.Graphics.DrawString(date.Date.Day.ToString(), BoldFont, SystemBrushes.ControlText, Rect, format);
						NewColor.Dispose();
						Hatchbrush.Dispose();
					}
				}
				catch (Exception err) 
				{ 
					Console.WriteLine(err.Message);
				}
				
			}

			//release objects
			p.Dispose();
			BoldFont.Dispose();
			format.Dispose();
			
			IPainting = false;
		}


		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// pass message to default handler
			base.WndProc (ref m);

			// The native control paints first in base.WndProc, then the marks are drawn on top,
			// otherwise they would be painted over.
			if  ( m.Msg == WM_PAINT )
			{
				PaintEventArgs e = new PaintEventArgs( Graphics.FromHwnd(Handle), new Rectangle(0,0, Width, Height));
				OnPaint(e);
				e.Graphics.Dispose();
				e.Dispose();
			}
		}

		public bool ModeYearLess
		{
			get
			{
				return IModeYearLess;
			}
			set
			{
				IModeYearLess = value;
			}
		}

	}
}
