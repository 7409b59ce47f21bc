/*
 * Tests MonthControl on its own: clicks reach its MonthPanelControl through Ui.ClickDay, and its
 * two arrow buttons step the month. Built without a list it stores marks itself; built with a
 * caller's list by ref it only reports the clicked day through DateSelected. It also checks ISO
 * week numbers and that each day's column matches its weekday heading under two cultures.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CalendarViewer.Tests
{
	public class MonthTests
	{
		[Fact]
		public void MonthAloneMarksClicksStepsMonthsAndColoursItsTitle()
		{
			MonthControl Month = new MonthControl();
			using (Ui.Show(Month))
			{
				int Raised = 0;
				Month.DateSelected += (s, e) => Raised++;
				Month.Date = new DateTime(2026, 3, 1);
				Ui.ClickDay(Month, new DateTime(2026, 3, 10));
				// The second click of the same day leaves one mark and raises no second event.
				Ui.ClickDay(Month, new DateTime(2026, 3, 10));
				DateType Marked = Month.SelectedDates.Cast<DateType>().Single();
				Assert.Equal(new object[] { new DateTime(2026, 3, 10), 1, Color.FromArgb(255, 128, 128) },
					new object[] { Marked.Date, Marked.State, Marked.Color });
				Assert.Equal(1, Raised);

				// Sorted by Left, index 0 is the back arrow and 1 the forward one: March to April,
				// then back twice to February.
				Button[] Arrows = Ui.Find<Button>(Month).OrderBy(b => b.Left).ToArray();
				Arrows[1].PerformClick();
				Assert.Equal(4, Month.Date.Month);
				Arrows[0].PerformClick();
				Arrows[0].PerformClick();
				Assert.Equal(2, Month.Date.Month);

				Month.TitleBackColor = Color.Red;
				using (Bitmap Shot = new Bitmap(Month.Width, Month.Height))
				{
					Month.DrawToBitmap(Shot, new Rectangle(Point.Empty, Month.Size));
					Assert.Equal(Color.Red.ToArgb(), Shot.GetPixel(80, 3).ToArgb());
				}
			}
		}

		[Fact]
		public void MonthWithACallersListOnlyReportsTheClick()
		{
			ArrayList Dates = new ArrayList();
			MonthControl Month = new MonthControl(ref Dates);
			using (Ui.Show(Month))
			{
				DateTime Selected = DateTime.MinValue;
				Month.DateSelected += (s, e) => Selected = e.Start;
				Month.Date = new DateTime(2026, 3, 1);
				Ui.ClickDay(Month, new DateTime(2026, 3, 10));
				Assert.Equal(new DateTime(2026, 3, 10), Selected);
				Assert.Empty(Dates);
			}
		}

		[Fact]
		public void WeekNumbersAreIsoWeeks()
		{
			MonthControl Month = new MonthControl();
			// 30 December 2024 is the Monday opening week 1 of 2025; 2026 starts on a Thursday, so
			// it has 53 weeks, running to Sunday 3 January 2027; 5 January 2026 is the Monday of
			// week 2.
			Assert.Equal(new[] { 1, 1, 53, 53, 2 },
				new[] { new DateTime(2024, 12, 30), new DateTime(2025, 12, 31), new DateTime(2026, 12, 31), new DateTime(2027, 1, 3), new DateTime(2026, 1, 5) }
				.Select(Month.GetWeekNumber));
		}

		[Theory]
		[InlineData("en-US")]
		[InlineData("de-DE")]
		public void DaysStandUnderTheirWeekdayHeading(string Culture)
		{
			using (Ui.Culture(Culture))
			{
				MonthControl Month = new MonthControl();
				// Columns are 20 pixels wide after a 1 pixel offset, so X = 41 gives column 2. The
				// days are a Thursday, a Saturday and a Sunday, and Sunday sits at opposite ends
				// of the week in en-US and de-DE.
				foreach (DateTime Day in new[] { new DateTime(2026, 1, 1), new DateTime(2026, 2, 28), new DateTime(2026, 3, 1) })
					Assert.Equal(Month.GetWeekDays().IndexOf(Day.DayOfWeek), (Month.GetRect(Day).X - 1) / 20);
			}
		}
	}
}
