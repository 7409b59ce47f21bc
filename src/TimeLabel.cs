/*
 * A label that draws its text as three centered lines at fixed vertical offsets, in place of the
 * standard label painting.
 */
namespace CalendarViewer
{
    public class TimeLabel : System.Windows.Forms.Label
    {
        public TimeLabel()
        {
        }

        // Create a function to REDRAW the text
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            string[] Lines = this.Text.Split('\n');
            // Text with fewer than three lines draws nothing, and any lines after the third are
            // never drawn.
            if (Lines.GetUpperBound(0) < 2) return;
            System.Drawing.StringFormat sf = new System.Drawing.StringFormat();
            sf.Alignment = System.Drawing.StringAlignment.Center;
            System.Drawing.SolidBrush TextBrush = new System.Drawing.SolidBrush(this.ForeColor);
            // Center alignment centers each line on x = 43 rather than starting it there.
            e.Graphics.DrawString(Lines[0], this.Font, TextBrush, 43f, 5f, sf);
            e.Graphics.DrawString(Lines[1], this.Font, TextBrush, 43f, 20f, sf);
            e.Graphics.DrawString(Lines[2], this.Font, TextBrush, 43f, 37f, sf);
            TextBrush.Dispose();
            sf.Dispose();
        }
    }
}
