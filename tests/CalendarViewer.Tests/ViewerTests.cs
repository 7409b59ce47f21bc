/*
 * Tests CalendarViewerControl as a user drives it: state buttons, day clicks on its MonthControls,
 * keys through the year calendar's ProcessCmdKey, the year arrows and the command buttons. Marks
 * live in SelectedDates as DateType entries; a click or Space gives the focused day the checked
 * state once CalendarChange allows it, and state 0 removes the mark. DeleteAll, YearNext and
 * YearPrevious are checked for when they are raised and whether cancelling stops them. The rest
 * covers out-of-range settings, sorting, captions and year-less mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CalendarViewer.Tests
{
	public class ViewerTests
	{
		/// <summary>
		/// Days are built in the current year so that they fall in the months a new viewer shows.
		/// </summary>
		static int Year = DateTime.Now.Year;

		static DateType Mark(int Year, int Month, int Day, int State)
		{
			return new DateType(new DateTime(Year, Month, Day), Color.Red, State);
		}

		[Fact]
		public void StateButtonsFormARadioGroupAndFocusTheCalendar()
		{
			CalendarViewerControl Viewer = new CalendarViewerControl();
			using (Ui.Show(Viewer))
			{
				// A new viewer has four state buttons; checking the fourth clears the others.
				Ui.ClickState(Viewer, 3);
				Assert.Equal(new[] { false, false, false, true },
					Ui.Find<StateCheckBoxControl>(Viewer).Select(s => s.Checked));
				Assert.True(Ui.Find<YearCalendarControl>(Viewer).Single().Focused);
			}

			// A state button alone checks itself when clicked.
			StateCheckBoxControl Alone = new StateCheckBoxControl();
			Ui.Call(Alone, "OnClick", EventArgs.Empty);
			Assert.True(Alone.Checked);
		}

		[Fact]
		public void ClickMarksTheDayAfterCalendarChangeAllowsIt()
		{
			CalendarViewerControl Viewer = new CalendarViewerControl();
			using (Ui.Show(Viewer))
			{
				List<int> CountsSeen = new List<int>();
				bool Cancel = false;
				// Records the count the handler sees, showing CalendarChange is raised before the
				// mark is stored.
				Viewer.CalendarChange += (s, e) => { CountsSeen.Add(Viewer.SelectedDates.Count); e.Cancel = Cancel; };
				DateTime Day = new DateTime(Year, 3, 10);
				MonthControl March = Ui.Month(Viewer, 3);

				Ui.ClickDay(March, Day);
				DateType Marked = Viewer.SelectedDates.Cast<DateType>().Single();
				Assert.Equal(new object[] { Day, 1, Viewer.StateColor[1] }, new object[] { Marked.Date, Marked.State, Marked.Color });
				Assert.Equal(new[] { 0 }, CountsSeen);

				// The same state again changes nothing and asks nobody.
				Ui.ClickDay(March, Day);
				Assert.Single(CountsSeen);

				Ui.ClickState(Viewer, 2);
				Cancel = true;
				// The change to state 2 is cancelled, so the mark keeps state 1.
				Ui.ClickDay(March, Day);
				Assert.Equal(1, Viewer.SelectedDates.Cast<DateType>().Single().State);

				Ui.ClickState(Viewer, 0);
				Cancel = false;
				Ui.ClickDay(March, Day);
				Assert.Empty(Viewer.SelectedDates);

				// A range beside a day that has the state marks the other days too.
				Ui.ClickState(Viewer, 1);
				Ui.ClickDay(March, Day);
				// Day - 2 is 8 March: the range 8 to 10 March, beside the marked 10th, gives three
				// marks.
				Ui.Call(Ui.Find<YearCalendarControl>(Viewer).Single(), "OnDateSelected", March, new DateRangeEventArgs(Day.AddDays(-2), Day));
				Assert.Equal(3, Viewer.SelectedDates.Count);
			}
		}

		[Fact]
		public void KeysMoveTheFocusWithinTheYearAndSpaceMarks()
		{
			CalendarViewerControl Viewer = new CalendarViewerControl();
			using (Ui.Show(Viewer))
			{
				YearCalendarControl Calendar = Ui.Find<YearCalendarControl>(Viewer).Single();
				// Right then Down moves from 15 to 16 to 23 January, where Space marks.
				Ui.ClickDay(Ui.Month(Viewer, 1), new DateTime(Year, 1, 15));
				Ui.Key(Calendar, Keys.Right);
				Ui.Key(Calendar, Keys.Down);
				Ui.Key(Calendar, Keys.Space);

				// State 0 only moves the focus to 2 January; Up would leave the year and is ignored.
				Ui.ClickState(Viewer, 0);
				Ui.ClickDay(Ui.Month(Viewer, 1), new DateTime(Year, 1, 2));
				Ui.ClickState(Viewer, 1);
				// Up from 2 January would be 26 December of the previous year.
				Ui.Key(Calendar, Keys.Up);
				Ui.Key(Calendar, Keys.Space);
				// Marks keep the order they were made in: days 15, 23 and 2.
				Assert.Equal(new[] { 15, 23, 2 }, Viewer.SelectedDates.Cast<DateType>().Select(d => d.Date.DayOfYear));

				// Ctrl with Right or Left steps the whole year.
				Ui.Key(Calendar, Keys.Control | Keys.Right);
				Assert.Equal(Year + 1, Ui.Month(Viewer, 1).Date.Year);
				Ui.Key(Calendar, Keys.Control | Keys.Left);
				Assert.Equal(Year, Ui.Month(Viewer, 12).Date.Year);
			}
		}

		[Fact]
		public void ArrowsStepTheYearAndClampTheFocusedDay()
		{
			CalendarViewerControl Viewer = new CalendarViewerControl();
			using (Ui.Show(Viewer))
			{
				YearCalendarControl Calendar = Ui.Find<YearCalendarControl>(Viewer).Single();
				// Of the calendar's two arrows, the one left of x = 100 goes back.
				Button Previous = Ui.Find<ArrowButton>(Calendar).Single(b => b.Left < 100);
				Button Next = Ui.Find<ArrowButton>(Calendar).Single(b => b.Left > 100);
				List<string> Raised = new List<string>();
				Viewer.YearNext += (s, e) => Raised.Add("Next");
				Viewer.YearPrevious += (s, e) => Raised.Add("Previous");

				// Steps forward to the first leap year from this one; if this year is leap the
				// loop does not run and Raised[0] comes from the click below.
				int Leap = Year;
				while (!DateTime.IsLeapYear(Leap))
				{
					Next.PerformClick();
					Leap++;
				}
				// The click marks 29 February; the next year has no 29 February, so Space marks
				// the 28th instead.
				Ui.ClickDay(Ui.Month(Viewer, 2), new DateTime(Leap, 2, 29));
				Next.PerformClick();
				Assert.True(Ui.Find<MonthControl>(Viewer).All(m => m.Date.Year == Leap + 1));
				Ui.Key(Calendar, Keys.Space);
				Assert.Equal(new DateTime(Leap + 1, 2, 28), Viewer.SelectedDates.Cast<DateType>().Last().Date);

				Previous.PerformClick();
				Assert.Equal(Leap, Ui.Month(Viewer, 7).Date.Year);
				Assert.Equal("Next", Raised[0]);
				Assert.Equal("Previous", Raised.Last());
			}
		}

		[Fact]
		public void DeleteAllAsksOnlyWhenThereAreMarksAndRepaintsTheMonths()
		{
			CalendarViewerControl Viewer = new CalendarViewerControl();
			using (Ui.Show(Viewer))
			{
				int Asked = 0;
				bool Cancel = true;
				Viewer.DeleteAll += (s, e) => { Asked++; e.Cancel = Cancel; };
				Ui.Button(Viewer, "Delete all").PerformClick();
				// With no marks the handler is not raised at all.
				Assert.Equal(0, Asked);

				Viewer.SelectedDates.Add(Mark(Year, 1, 5, 1));
				Viewer.SelectedDates.Add(Mark(Year, 12, 5, 2));
				Ui.Button(Viewer, "Delete all").PerformClick();
				// Cancelling keeps both marks.
				Assert.Equal(2, Viewer.SelectedDates.Count);

				int Painted = 0;
				Ui.Month(Viewer, 12).PaintMonthPanel += (s, e) => Painted++;
				Cancel = false;
				Ui.Button(Viewer, "Delete all").PerformClick();
				// Settle lets December's repaint run before the count is read.
				Ui.Settle();
				Assert.Equal(2, Asked);
				Assert.Empty(Viewer.SelectedDates);
				Assert.True(Painted > 0);
			}
		}

		[Fact]
		public void ApplyInTheDemoAddsTheSecondOfJanuary2007()
		{
			using (TestForm Form = new TestForm())
			{
				Form.Show();
				Ui.Settle();
				CalendarViewerControl Viewer = Ui.Find<CalendarViewerControl>(Form).Single();
				// The demo's Apply handler adds one mark: 2 January 2007 in state 2.
				Ui.Button(Viewer, "Apply").PerformClick();
				DateType Added = Viewer.SelectedDates.Cast<DateType>().Single();
				Assert.Equal(new object[] { new DateTime(2007, 1, 2), 2 }, new object[] { Added.Date, Added.State });
			}
		}

		[Fact]
		public void ApplyAndUndoRepaintOnlyWhenAHandlerChangedTheMarks()
		{
			CalendarViewerControl Viewer = new CalendarViewerControl();
			using (Ui.Show(Viewer))
			{
				int Painted = 0;
				Ui.Month(Viewer, 6).PaintMonthPanel += (s, e) => Painted++;
				// Reversing keeps the same marks in another order; removing one changes them.
				Viewer.ApplyClick += (s, e) => Viewer.SelectedDates.Reverse();
				Viewer.UndoClick += (s, e) => Viewer.SelectedDates.RemoveAt(0);
				Viewer.SelectedDates.Add(Mark(Year, 6, 1, 1));
				Viewer.SelectedDates.Add(Mark(Year, 6, 2, 1));
				Ui.Settle();

				// Reset after the adds have painted, so only repaints from the buttons are
				// counted.
				Painted = 0;
				Ui.Button(Viewer, "Apply").PerformClick();
				Ui.Settle();
				// No repaint after a handler that only reordered the marks.
				Assert.Equal(0, Painted);

				Ui.Button(Viewer, "Undo").PerformClick();
				Ui.Settle();
				Assert.Single(Viewer.SelectedDates);
				Assert.True(Painted > 0);
			}
		}

		[Fact]
		public void LanguageReadsTheCaptionsAgain()
		{
			CalendarViewerControl Viewer = new CalendarViewerControl();
			Viewer.StateTitle[0] = "changed";
			// Setting Language reads the captions again, overwriting the changed title.
			Viewer.Language = "ENU";
			Assert.Equal("No holiday", Viewer.StateTitle[0]);
			Assert.Equal("Import holidays", Common.GetString(500));
		}

		[Fact]
		public void ConfigurationIgnoresWhatIsOutOfRange()
		{
			CalendarViewerControl Viewer = new CalendarViewerControl();
			Viewer.NoOfStates = 6;
			// 6 states are taken and 0 is ignored, leaving six buttons.
			Viewer.NoOfStates = 0;
			Assert.Equal(6, Ui.Find<StateCheckBoxControl>(Viewer).Count());

			// Index 6 is past the six states 0 to 5: the setters do nothing and the getters give
			// null and an unnamed black.
			Viewer.StateTitle[6] = "none";
			Viewer.StateColor[6] = Color.Green;
			Assert.Null(Viewer.StateTitle[6]);
			Assert.Equal(Color.FromArgb(0, 0, 0), Viewer.StateColor[6]);

			Viewer.FrameColor = Color.Red;
			// Color.Empty is ignored, so the months keep red titles; ResetFrameColor then gives
			// black.
			Viewer.FrameColor = Color.Empty;
			Assert.All(Ui.Find<MonthControl>(Viewer), m => Assert.Equal(Color.Red, m.TitleBackColor));
			Viewer.ResetFrameColor();
			Assert.Equal(Color.Black, Viewer.FrameColor);
		}

		[Fact]
		public void SortOrdersTheMarksByDate()
		{
			CalendarViewerControl Viewer = new CalendarViewerControl();
			Viewer.SelectedDates.AddRange(new[] { Mark(2020, 5, 1, 1), Mark(2019, 7, 1, 1), Mark(2020, 1, 1, 1) });
			// Ascending gives 2019-07, 2020-01, 2020-05; descending gives months 5, 1, 7.
			Viewer.SortSelectedDates(SortOrderEnum.Ascending);
			Assert.Equal(new[] { 2019, 2020, 2020 }, Viewer.SelectedDates.Cast<DateType>().Select(d => d.Date.Year));
			Assert.Equal(1, ((DateType)Viewer.SelectedDates[1]).Date.Month);
			Viewer.SortSelectedDates(SortOrderEnum.Descending);
			Assert.Equal(new[] { 5, 1, 7 }, Viewer.SelectedDates.Cast<DateType>().Select(d => d.Date.Month));
		}

		[Fact]
		public void YearLessModeHidesTheArrowsAndMatchesAnyYear()
		{
			CalendarViewerControl Viewer = new CalendarViewerControl();
			using (Ui.Show(Viewer))
			{
				Viewer.ModeYearLess = true;
				// No arrow stays visible in year-less mode.
				Assert.DoesNotContain(Ui.Find<ArrowButton>(Viewer), b => b.Visible);

				// The mark is five years old, yet clicking 10 March of this year in state 0
				// removes it.
				Viewer.SelectedDates.Add(Mark(Year - 5, 3, 10, 1));
				Ui.ClickState(Viewer, 0);
				Ui.ClickDay(Ui.Month(Viewer, 3), new DateTime(Year, 3, 10));
				Assert.Empty(Viewer.SelectedDates);
			}
		}
	}
}
