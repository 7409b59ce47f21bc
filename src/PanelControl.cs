/*
 * Draws a panel filled with its BackColor and edged by a two-pixel frame in FrameColor. Setting
 * FrameColor repaints the panel at once.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalendarViewer
{
	public class PanelControl : Panel
	{
		// frame color
		private Color IFrameColor = Color.Empty;

		// empty constructor
		public PanelControl()
		{
		}

		// custom graphics
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			Rectangle r = this.ClientRectangle;
			SolidBrush ControlBackground = new SolidBrush(this.BackColor);
			Pen ControlBorder = new Pen(IFrameColor, 2);

			e.Graphics.FillRectangle(ControlBackground, r);
			e.Graphics.DrawRectangle(ControlBorder, r);
			ControlBackground.Dispose();
			ControlBorder.Dispose();
		}

		public Color FrameColor
		{
			set
			{
				IFrameColor = value;
				// Refresh repaints right away, so the new frame shows without waiting for another
				// invalidation.
				Refresh();
			}				
			get
			{
				return IFrameColor;
			}
		}
	}
}
