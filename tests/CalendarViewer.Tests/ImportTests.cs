/*
 * Exercises holiday import from a HOLIDAYS.HOL text, through ImportHolidays, ImportDialog and the
 * viewer's Import... button. Each test sets the invariant culture and a fresh working folder,
 * since the file is read from the current directory. The sample text holds a line before any
 * region header, a line that is not a date, and dates in two years, so reading, skipping and year
 * filtering can all be checked. The viewer tests drive the modal dialog through Ui.Import.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CalendarViewer.Tests
{
	public class ImportTests
	{
		/// <summary>
		/// Bracketed lines open a region and the name,yyyy/MM/dd lines after them belong to it;
		/// Early stands before any header and is expected in no region.
		/// </summary>
		const string Holidays =
			"Early,2025/05/05\n" +
			"[North] 3\n" +
			"New Year,2025/01/01\n" +
			"Broken,not a date\n" +
			"Midsummer,2026/06/20\n" +
			"[South] 1\n" +
			"Harvest,2025/03/03\n";

		[Fact]
		public void DemoImportMarksTheCheckedRegionsDatesInStateOneSorted()
		{
			// Folder(null) leaves no HOLIDAYS.HOL in the folder, yet the demo still lists three
			// regions.
			using (Ui.Culture(""))
			using (Ui.Folder(null))
			using (TestForm Form = new TestForm())
			{
				Form.Show();
				Ui.Settle();
				CalendarViewerControl Viewer = Ui.Find<CalendarViewerControl>(Form).Single();
				Viewer.SelectedDates.Add(new DateType(new DateTime(2041, 1, 1), Color.Blue, 3));
				Viewer.SelectedDates.Add(new DateType(new DateTime(2040, 1, 1), Color.Blue, 3));

				// The demo's Import handler sorts the marks there are before the import.
				Assert.Equal(new[] { "United States", "United Kingdom", "Germany" }, Ui.Import(Viewer, false, "Germany"));
				DateType[] Marks = Viewer.SelectedDates.Cast<DateType>().ToArray();
				Assert.Equal(new[] { 2040, 2041, 2024 }, Marks.Take(3).Select(d => d.Date.Year));
				// 62 marks: the 2 added above plus 60 Germany dates, so Skip(2) leaves just the
				// imported ones.
				Assert.Equal(62, Marks.Length);
				Assert.All(Marks.Skip(2), d => Assert.Equal(new object[] { 1, Viewer.StateColor[1] }, new object[] { d.State, d.Color }));
				Assert.Contains(Marks, d => d.Date == new DateTime(2030, 10, 3));
			}
		}

		[Fact]
		public void ImportEventCancelAndCancelButtonImportNothing()
		{
			using (Ui.Culture(""))
			using (Ui.Folder(Holidays))
			{
				CalendarViewerControl Viewer = new CalendarViewerControl();
				using (Ui.Show(Viewer))
				{
					int Raised = 0;
					// Cancelling the event raised by the dialog's Import press leaves the list
					// empty; the dialog's Cancel button raises no event, so the count stays 1.
					Viewer.Import += (s, e) => { Raised++; e.Cancel = true; };
					Assert.Equal(new[] { "North", "South" }, Ui.Import(Viewer, false, "North"));
					Assert.Equal(1, Raised);
					Ui.Import(Viewer, true, "North");
					Assert.Equal(1, Raised);
					Assert.Empty(Viewer.SelectedDates);
				}
			}
		}

		[Fact]
		public void YearLessImportOffersOnlyTheCurrentYear()
		{
			// One date this year and one next year; year-less mode is expected to import only the
			// first.
			int Year = DateTime.Now.Year;
			using (Ui.Culture(""))
			using (Ui.Folder("[Here] 2\nThis year," + Year + "/04/01\nNext year," + (Year + 1) + "/04/02\n"))
			{
				CalendarViewerControl Viewer = new CalendarViewerControl();
				using (Ui.Show(Viewer))
				{
					Viewer.ModeYearLess = true;
					// With a single state the import still marks its days with state 1.
					Viewer.NoOfStates = 1;
					Ui.Import(Viewer, false, "Here");
					DateType Imported = Viewer.SelectedDates.Cast<DateType>().Single();
					Assert.Equal(new object[] { new DateTime(Year, 4, 1), 1 }, new object[] { Imported.Date, Imported.State });
				}
			}
		}

		[Fact]
		public void ReadingGroupsDatesUnderRegionsSkipsBadLinesAndFiltersTheYear()
		{
			using (Ui.Culture(""))
			using (Ui.Folder(Holidays))
			{
				ImportHolidays All = new ImportHolidays();
				Assert.Equal(new[] { "North", "South" }, All.Regions.Cast<RegionData>().Select(r => r.Region));
				// The Broken line is dropped as an unreadable date, so North keeps two dates.
				Assert.Equal(new[] { new DateTime(2025, 1, 1), new DateTime(2026, 6, 20) }, ((RegionData)All.Regions[0]).Content.Cast<DateTime>());
				Assert.Equal(new[] { new DateTime(2025, 3, 3) }, ((RegionData)All.Regions[1]).Content.Cast<DateTime>());

				// With a year given only that year's dates are kept: 2026 leaves North with
				// Midsummer alone, and South stays listed with zero dates.
				ImportHolidays Only2026 = new ImportHolidays(2026);
				Assert.Equal(new[] { 1, 0 }, Only2026.Regions.Cast<RegionData>().Select(r => r.Content.Count));
			}
		}

		[Fact]
		public void DialogKeepsOnlyTheCheckedRegionsAndCancelKeepsNone()
		{
			using (Ui.Culture(""))
			using (Ui.Folder(Holidays))
			{
				// Runs once closing the window and once pressing Cancel, each with a fresh
				// ImportHolidays, since the dialog trims the list it is given.
				foreach (bool Cancel in new[] { false, true })
				{
					ImportHolidays Holidays = new ImportHolidays();
					using (ImportDialog Dialog = new ImportDialog(Holidays))
					{
						Dialog.Show();
						CheckedListBox List = Ui.Find<CheckedListBox>(Dialog).Single();
						Button Import = Ui.Button(Dialog, "Import");
						// Import stays disabled until a region is checked; index 1 is South.
						Assert.False(Import.Enabled);
						List.SetItemChecked(1, true);
						Assert.True(Import.Enabled);
						if (Cancel)
							Ui.Button(Dialog, "Cancel").PerformClick();
						else
							Dialog.Close();
					}
					// Closing the window keeps the checked South alone; Cancel empties the list.
					Assert.Equal(Cancel ? new string[0] : new[] { "South" }, Holidays.Regions.Cast<RegionData>().Select(r => r.Region));
				}
			}
		}
	}
}
