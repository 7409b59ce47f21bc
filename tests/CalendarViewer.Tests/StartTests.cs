/*
 * Opens the demo TestForm and checks its start: title, five states with captions, four command
 * buttons, an icon and the current year's twelve months. Parallel runs are switched off for the
 * assembly, as tests share the process's open forms, Idle event, culture and working directory.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalendarViewer.Tests
{
	public class StartTests
	{
		[Fact]
		public void DemoWindowOpensWithTitleStatesAndCaptions()
		{
			using (TestForm Form = new TestForm())
			{
				Form.Show();
				Application.DoEvents();
				CalendarViewerControl Viewer = Ui.Find<CalendarViewerControl>(Form).Single();
				Assert.Equal("Holidays calendar", Viewer.Title);
				Assert.Equal(5, Viewer.NoOfStates);
				Assert.Equal(new[] { "No holiday", "Test1", "Half holiday", "Company holiday", "Test2" },
					Enumerable.Range(0, 5).Select(i => Viewer.StateTitle[i]));
				// Arrow buttons are left out; the rest come in control order.
				Assert.Equal(new[] { "Import...", "Delete all", "Apply", "Undo" },
					Ui.Find<Button>(Viewer).Where(b => !(b is ArrowButton)).Select(b => b.Text));
				Assert.NotNull(Form.Icon);
				Assert.Equal(Enumerable.Range(1, 12).Select(m => new DateTime(DateTime.Now.Year, m, 1)),
					Ui.Find<MonthControl>(Viewer).Select(m => m.Date));
			}
		}
	}
}
