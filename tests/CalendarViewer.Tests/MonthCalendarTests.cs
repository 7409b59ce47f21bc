/*
 * Tests MonthCalendar, a calendar that keeps its own list of state marks. Space and Delete are fed
 * through the protected OnKeyUp; Space takes state and colour from the DateSelected handler and
 * then lets CalendarChange cancel, with state 0 removing the mark. AddDate on a day already marked
 * replaces that mark, and in year-less mode a mark matches the same day and month in any year.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CalendarViewer.Tests
{
	public class MonthCalendarTests
	{
		[Fact]
		public void SpaceStoresTheHandlersStateUnlessCalendarChangeCancels()
		{
			MonthCalendar Calendar = new MonthCalendar();
			using (Ui.Show(Calendar))
			{
				int State = 1;
				bool Cancel = false;
				Calendar.DateSelected += (s, e) => { e.State = State; e.Color = Color.Red; };
				Calendar.CalendarChange += (s, e) => e.Cancel = Cancel;
				DateTime Day = Calendar.SelectionStart.Date;
				Calendar.SetDate(Day);

				Ui.Call(Calendar, "OnKeyUp", new KeyEventArgs(Keys.Space));
				DateType Marked = Calendar.SelectedDates.Cast<DateType>().Single();
				Assert.Equal(new object[] { Day, 1, Color.Red }, new object[] { Marked.Date, Marked.State, Marked.Color });

				State = 2;
				Cancel = true;
				Ui.Call(Calendar, "OnKeyUp", new KeyEventArgs(Keys.Space));
				Assert.Equal(1, Calendar.SelectedDates.Cast<DateType>().Single().State);

				State = 0;
				Cancel = false;
				Ui.Call(Calendar, "OnKeyUp", new KeyEventArgs(Keys.Space));
				Assert.Empty(Calendar.SelectedDates);

				// A second AddDate on the same day replaces the first, leaving one mark in state
				// 3.
				Calendar.AddDate(Day, Color.Blue, 2);
				Calendar.AddDate(Day, Color.Green, 3);
				Assert.Equal(3, Calendar.SelectedDates.Cast<DateType>().Single().State);
				Ui.Call(Calendar, "OnKeyUp", new KeyEventArgs(Keys.Delete));
				Assert.Empty(Calendar.SelectedDates);

				// A mark is painted over the calendar, not under it.
				DateTime Other = Day.AddDays(Day.Day > 15 ? -7 : 7);
				// Other lies a week away within the same month: a day up to the 15th moves to at
				// most the 22nd, a later one to at least the 9th.
				Calendar.AddDate(Other, Color.Red, 1);
				int Months = 0;
				Rectangle Box = (Rectangle)Ui.Call(Calendar, "GetRect", Other, Months);
				using (Bitmap Shot = new Bitmap(Calendar.Width, Calendar.Height))
				{
					Calendar.DrawToBitmap(Shot, new Rectangle(Point.Empty, Calendar.Size));
					// The pixel two in from the day box's corner must show the mark's red.
					Assert.Equal(Color.Red.ToArgb(), Shot.GetPixel(Box.X + 2, Box.Y + 2).ToArgb());
				}

				// Space over a range beside a day that has the state marks the other days too.
				int Changed = 0;
				Calendar.DateChanged += (s, e) => Changed++;
				// Other is at least the 8th, so Other - 2 to Other stays in the month; as Other
				// already has state 1, Space gives three marks.
				Calendar.MaxSelectionCount = 3;
				Calendar.SelectionRange = new SelectionRange(Other.AddDays(-2), Other);
				Assert.True(Changed > 0);
				State = 1;
				Ui.Call(Calendar, "OnKeyUp", new KeyEventArgs(Keys.Space));
				Assert.Equal(3, Calendar.SelectedDates.Count);
			}
		}

		[Fact]
		public void YearLessMarkMatchesTheDayInAnyYear()
		{
			MonthCalendar Calendar = new MonthCalendar();
			Calendar.ModeYearLess = true;
			Calendar.AddDate(new DateTime(2001, 3, 10), Color.Blue, 2);
			Calendar.AddDate(new DateTime(2026, 3, 10), Color.Green, 3);
			// The 2026 mark replaces the 2001 one, as both fall on 10 March.
			Assert.Equal(2026, Calendar.SelectedDates.Cast<DateType>().Single().Date.Year);
			Calendar.SetDate(new DateTime(2027, 3, 10));
			// Delete on 10 March 2027 still removes the 2026 mark.
			Ui.Call(Calendar, "OnKeyUp", new KeyEventArgs(Keys.Delete));
			Assert.Empty(Calendar.SelectedDates);
		}
	}
}
