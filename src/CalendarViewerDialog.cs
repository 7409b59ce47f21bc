/*
 * Hosts one viewer control in a window of fixed size, since its minimum and maximum sizes are
 * equal and its minimize and maximize boxes are off. The constructor fills the child control with
 * fixed settings, among them four states and enabled apply and undo buttons, then adds it to the
 * form between SuspendLayout and ResumeLayout. A close by the user becomes a hide, so the same
 * instance can be shown again.
 */
namespace CalendarViewer
{
    public class CalendarViewerDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Public, so callers reach the hosted control's properties and events through the dialog.
        /// </summary>
        public CalendarViewerControl CalendarViewerControl;

        public CalendarViewerDialog()
        {
            CalendarViewerControl = new CalendarViewerControl();
            SuspendLayout();

            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            CalendarViewerControl.ButtonApplyEnabled = true;
            CalendarViewerControl.ButtonUndoEnabled = true;
            CalendarViewerControl.CurrentTime = new System.DateTime(2007, 5, 15, 15, 23, 19, 312);
            CalendarViewerControl.Location = new System.Drawing.Point(8, 8);
            CalendarViewerControl.NoOfStates = 4;
            CalendarViewerControl.PanelBackColor = System.Drawing.Color.Empty;
            CalendarViewerControl.Size = new System.Drawing.Size(744, 600);
            CalendarViewerControl.TabIndex = 0;

            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.SystemColors.Window;
            ClientSize = new System.Drawing.Size(752, 641);
            Controls.Add(CalendarViewerControl);
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(753, 637);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(753, 637);
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            Text = "CalendarViewerDialog";

            // Passing false ends the suspension without forcing a layout pass right away.
            ResumeLayout(false);
        }

        /// <summary>
        /// Closing by the user only hides the dialog, so the same instance and its calendar state
        /// can be shown again; an application exit or shutdown closes it.
        /// </summary>
        protected override void OnFormClosing(System.Windows.Forms.FormClosingEventArgs e)
        {
            if (e.CloseReason != System.Windows.Forms.CloseReason.UserClosing)
                return;
            e.Cancel = true;
            this.Hide();
        }
    }
}
