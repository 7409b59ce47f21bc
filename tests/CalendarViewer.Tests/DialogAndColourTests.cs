/*
 * Checks three pieces beside the viewer itself: the standalone viewer dialog, the colour helpers
 * in Common, and the yes/no message box. The dialog test expects a fixed-size window whose Close
 * only hides it, so its marks survive a second Show, while an application exit disposes it. The
 * message test answers the modal box from an Application.Idle handler, because the call blocks
 * until the box has closed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CalendarViewer.Tests
{
	public class DialogAndColourTests
	{
		[Fact]
		public void DialogHidesOnCloseAndKeepsItsMarks()
		{
			using (CalendarViewerDialog Dialog = new CalendarViewerDialog())
			{
				// Equal minimum and maximum sizes mean the dialog cannot be resized.
				Assert.Equal(Dialog.MinimumSize, Dialog.MaximumSize);
				Dialog.Show();
				Dialog.CalendarViewerControl.SelectedDates.Add(new DateType(new DateTime(2026, 5, 1), Color.Red, 1));
				Dialog.Close();
				Assert.False(Dialog.Visible);
				Dialog.Show();
				Assert.True(Dialog.Visible);
				Assert.Single(Dialog.CalendarViewerControl.SelectedDates);

				// An application exit closes it.
				System.ComponentModel.CancelEventArgs Exit = new System.ComponentModel.CancelEventArgs();
				Application.Exit(Exit);
				Application.DoEvents();
				Assert.False(Exit.Cancel);
				Assert.True(Dialog.IsDisposed);
			}
		}

		[Fact]
		public void ColourHelpersLightenGreyAndConvert()
		{
			// Worked values: hue 0, saturation 1, lightness 0.5 is pure red; lightness 0 is black
			// whatever the hue; saturation 0 gives a grey of 0.2 × 255 = 51.
			Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), Common.HSLtoRGB(0, 1, 0.5).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), Common.HSLtoRGB(0.3, 1, 0).ToArgb());
			Assert.Equal(Color.FromArgb(51, 51, 51).ToArgb(), Common.HSLtoRGB(0.3, 0, 0.2).ToArgb());
			// 255, 153, 153 is red's hue and full saturation at lightness 0.8.
			Assert.Equal(Color.FromArgb(255, 153, 153).ToArgb(), Common.GetBrightColor(Color.FromArgb(255, 0, 0)).ToArgb());
			Assert.Equal(Color.FromArgb(105, 113, 107), Common.GetGrayedOutColor(Color.Black));
			Assert.Equal(Color.FromArgb(232, 240, 234), Common.GetGrayedOutColor(Color.FromArgb(255, 255, 255)));
			Color Grey = Common.GetGrayedOutColor2(Color.FromArgb(200, 40, 40));
			// Only near-equal channels are required, allowing one step of rounding.
			Assert.True(Math.Abs(Grey.R - Grey.G) <= 1 && Math.Abs(Grey.G - Grey.B) <= 1);
		}

		[Fact]
		public void YesNoMessageGivesTheAnswer()
		{
			string Caption = null;
			EventHandler Idle = null;
			// Runs inside the box's modal loop; idles with no visible form yet are skipped, and
			// the handler removes itself before closing the box so it acts once.
			Idle = delegate
			{
				Form Box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
				if (Box == null)
					return;
				Application.Idle -= Idle;
				Caption = Box.Text;
				Box.DialogResult = DialogResult.No;
			};
			Application.Idle += Idle;
			Assert.Equal(DialogResult.No, Common.YesNoMessage("Delete?", MessageBoxDefaultButton.Button2));
			Assert.Equal("Calendar Viewer", Caption);
		}
	}
}
