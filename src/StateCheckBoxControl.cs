using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;

namespace CalendarViewer
{

	/// <summary>
	/// A Checkbox control of type CheckBox panel
	/// </summary>
	public class StateCheckBoxControl : System.Windows.Forms.CheckBox
	{
		/// <summary>
		/// A handler mouse click
		/// </summary>
		public new event EventHandler Click;
		/// <summary>
		/// Creates a color object around - 1 pixel, default style
		/// </summary>
		private Color IFrameColor = Common.DefaultFrameColor;
		/// <summary>
		/// Creates a tooltip object
		/// </summary>
		private System.Windows.Forms.ToolTip IToolTip = new System.Windows.Forms.ToolTip();
		/// <summary>
		/// Constructor
		/// </summary>
		public StateCheckBoxControl()
		{
			// for: OnPaint, Redraw move
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}

		/// <summary>
		/// The base OnClick checks or unchecks the box first, then subscribers of this class's own
		/// Click event are notified.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (Click != null)
				Click(this, new EventArgs());
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Rectangle ClientRect = this.ClientRectangle;
			// rectangle CheckBox
			Rectangle r = ClientRect;
			// The box is 60% of the client height, centred vertically, 5 pixels from the left;
			// height 20 gives a 12x12 box at (5, 4).
			r.Location = new System.Drawing.Point(5, (ClientRect.Height - (int)(ClientRect.Height * 0.6)) / 2);
			r.Size = new System.Drawing.Size((int)(ClientRect.Height * 0.6), (int)(ClientRect.Height * 0.6));
			// x, y | x, y + Height
			Point[] dark, light;
			// Each array is drawn as one polyline, so the second point joins the third, along the
			// left and top edges and then down the right edge.
			dark = new Point[4] {
							   new Point(ClientRect.X, ClientRect.Y),
							   new Point(ClientRect.X, ClientRect.Y + ClientRect.Height),
							   new Point(ClientRect.X, ClientRect.Y),
							   new Point(ClientRect.X + ClientRect.Width, ClientRect.Y)};
			// x, y + Height - 1 | x + Width - 1,y + Height - 1 |
			// x + Width - 1, Y | x + Width - 1, y + Height - 1
			light = new Point[4]{
							new Point(ClientRect.X, ClientRect.Y + ClientRect.Height - 1),
							new Point(ClientRect.X + ClientRect.Width - 1,ClientRect.Y + ClientRect.Height - 1 ),
							new Point(ClientRect.X + ClientRect.Width - 1,ClientRect.Y),
							new Point(ClientRect.X + ClientRect.Width - 1,ClientRect.Y + ClientRect.Height - 1)};
			Pen FramePen = new Pen(IFrameColor);
			// Fill the background
			if (Parent != null)
				using (SolidBrush ParentBrush = new SolidBrush(Parent.BackColor))
					e.Graphics.FillRectangle(ParentBrush, ClientRect);
			// Flat style always uses the frame colour; other styles use it only when checked, and
			// system colours otherwise.
			if (FlatStyle == System.Windows.Forms.FlatStyle.Flat)
			{
				// Standart Style (3D frame)
				e.Graphics.DrawLines(FramePen, dark);
				e.Graphics.DrawLines(FramePen, light);
			}
			else
			{
				if (Checked)
				{
					// Flat Style (1 pixel frame)
					e.Graphics.DrawLines(FramePen, dark);
					e.Graphics.DrawLines(FramePen, light);
				}
				else
				{
					// Flat Style (1 pixel frame)
					e.Graphics.DrawLines(SystemPens.ControlLightLight, dark);
					e.Graphics.DrawLines(SystemPens.ActiveBorder, light);
				}
			}
			if (Focused)
			{
				// Shrunk by 2 pixels on each side so the focus rectangle stays inside the frame.
				ClientRect.Inflate(-2, -2);
				// Draw around the corners - DrawFocusRectangle
				ControlPaint.DrawFocusRectangle(e.Graphics, ClientRect);
			}
			// Painted after the frame and focus rectangle so the box always covers them.
			using (SolidBrush BoxBrush = new SolidBrush(BackColor))
				e.Graphics.FillRectangle(BoxBrush, r);
			if (Checked)
			{
				// draw rectangle
				e.Graphics.DrawRectangle(FramePen, r);
			}
			StringFormat format = new StringFormat(StringFormatFlags.LineLimit);
			format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			// The text starts 2 pixels right of the box at a fixed top of 5, whatever the control
			// height.
			using (SolidBrush TextBrush = new SolidBrush(ForeColor))
				e.Graphics.DrawString(Text, Font,
					TextBrush, r.X + r.Width + 2, 5, format);
			format.Dispose();
			FramePen.Dispose();
		}

		/// <summary>
		/// Create a public property for IFrameColor
		/// </summary>
		public Color FrameColor
		{
			// Refresh repaints at once so the new frame colour shows without waiting for another
			// paint.
			set { IFrameColor = value; Refresh(); }
			get { return IFrameColor; }
		}

		public string ToolTip
		{
			// Write-only; the text is kept by the ToolTip component, not by this control.
			set { IToolTip.SetToolTip(this, value); }
		}
	}
}
