using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalendarViewer
{
	public class TestForm : System.Windows.Forms.Form
	{
		// default container for designer
		private System.ComponentModel.Container components = null;
		private CalendarViewer.CalendarViewerControl calendarViewerControl1;

		public TestForm()
		{
			InitializeComponent();
		}

		// default dispose method for designer
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.calendarViewerControl1 = new CalendarViewer.CalendarViewerControl();
			this.SuspendLayout();
			// 
			// calendarViewerControl1
			// 
			this.calendarViewerControl1.ButtonApplyEnabled = true;
			this.calendarViewerControl1.ButtonUndoEnabled = true;
			this.calendarViewerControl1.CurrentTime = new System.DateTime(2007, 7, 13, 12, 28, 6, 281);
			this.calendarViewerControl1.Description = "";
			this.calendarViewerControl1.FrameColor = System.Drawing.Color.LightSteelBlue;
			this.calendarViewerControl1.Language = "SVE";
			this.calendarViewerControl1.Location = new System.Drawing.Point(5, 5);
			this.calendarViewerControl1.ModeYearLess = false;
			this.calendarViewerControl1.Name = "calendarViewerControl1";
			this.calendarViewerControl1.NoOfStates = 4;
			this.calendarViewerControl1.PanelBackColor = System.Drawing.Color.LightSteelBlue;
			this.calendarViewerControl1.Size = new System.Drawing.Size(744, 600);
			this.calendarViewerControl1.TabIndex = 0;
			this.calendarViewerControl1.TabStop = false;
			this.calendarViewerControl1.Text = "calendarViewerControl1";
			this.calendarViewerControl1.Title = "";
			// 
			// TestForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(745, 610);
			this.Controls.Add(this.calendarViewerControl1);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(753, 637);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(753, 637);
			this.Name = "TestForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "TestForm";
			this.Load += new System.EventHandler(this.TestForm_Load);
			this.ResumeLayout(false);

		}
		#endregion


		// entry point
		[STAThread]
		static void Main()
		{
			// Runs the demo form as the main window; the message loop ends when it closes.
			Application.Run(new TestForm());
		}


		/// <summary>
		/// This empty override skips the base resize handling, including raising Resize.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
		}

		// subclass window proc to detect theme changes
		protected override void WndProc(ref Message m)
		{
			// Let the parent class do its thing first.
			base.WndProc(ref m);

			// Process the new Windows message.
			const int WM_THEMECHANGE = 0x031A;
			// Handled after base processing; the viewer colours are reapplied on every theme
			// change.
			switch(m.Msg)
			{
				case WM_THEMECHANGE:
					// Mod these lines to re-theme your controls.
					SetViewerColors();
					break;
			}
		}
		
		// try to detect current theme colors
		private void SetViewerColors()
		{
			// get themes
			bool res = Common.IsThemed();
			// set default colors
			// text color
			calendarViewerControl1.ForeColor = Color.Black;
			// panel background
			calendarViewerControl1.PanelBackColor = Common.FillColor;
			// frame color
			calendarViewerControl1.FrameColor = Common.FrameColor;
		}


		// class handlers
		private void TestForm_Load(object sender, EventArgs e)
		{
			// title text
			this.Text = "Calendar Viewer Component - Demo";

			// load icon
			System.Reflection.Assembly SelfAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			// The resource name must match the embedded file's full name exactly;
			// GetManifestResourceStream returns null when it does not.
			Icon = new System.Drawing.Icon(SelfAssembly.GetManifestResourceStream("CalendarViewer.icons.CalendarViewer.ico"));

			// pre-set some basic settings
			calendarViewerControl1.Title = "Holidays calendar";

			// description
			calendarViewerControl1.Description = "This is a description of a holidays calendar. This is a description of a holidays calendar. This is a description of a holidays calendar. This is a description of a holidays calendar. This is a description of a holidays calendar. This is a description of a holidays calendar. This is a description of a holidays calendar. This is a description of a holidays calendar. This is a description of a holidays calendar.";

			// number of states
			calendarViewerControl1.NoOfStates = 5;

			// tooltips for states
			calendarViewerControl1.StateToolTip[0] = "Remove holiday";

			// state texts
			calendarViewerControl1.StateTitle[1] = "Test1";
			// The highest index used here is 4, one below the five states set above.
			calendarViewerControl1.StateTitle[4] = "Test2";

			// tooltip for import
			calendarViewerControl1.ButtonImportToolTip = "Import holidays";

			// Apply button has been clicked
			calendarViewerControl1.ApplyClick += new EventHandler(calendarViewerControl1_ApplyClick);
            // Undo button has been clicked
            calendarViewerControl1.UndoClick += new EventHandler(calendarViewerControl1_UndoClick);
            // State.StateChange event handling
            calendarViewerControl1.CalendarChange += new CalendarChangeEventHandler(calendarViewerControl1_CalendarChange);
            // Import event handler
            calendarViewerControl1.Import += new CalendarImportEventHandler(calendarViewerControl1_CalendarImportHandler);
            // DeleteAll event handler
            calendarViewerControl1.DeleteAll += new CalendarDeleteAllEventHandler(calendarViewerControl1_CalendarDeleteAllHandler);
            // YearNext event handling
            calendarViewerControl1.YearNext += new EventHandler(calendarViewerControl1_YearNext);
            // YearPrevious event handling
            calendarViewerControl1.YearPrevious += new EventHandler(calendarViewerControl1_YearPrevious);


            // create timer (we wannt real time)
			Timer t = new Timer();
			// One tick per second keeps the displayed clock current.
			t.Interval = 1000;
			t.Tick += new EventHandler(UpdateTime);

			// start timer
			t.Start();

			// set new control size
			Height = calendarViewerControl1.Height + 50;


			// set viewer based on theme
			SetViewerColors();

		}

		// show device time on the control
		private void UpdateTime(object sender, System.EventArgs e)
		{
			// show time on calendar control
			calendarViewerControl1.CurrentTime = DateTime.Now;
		}

		

		#region calendarViewerControl1, event handlers

		// Apply button has been clicked

		private void calendarViewerControl1_ApplyClick(object sender, EventArgs e)
		{
				// Each click appends another entry for the same date with state 2; duplicates are
				// not checked.
				calendarViewerControl1.SelectedDates.Add(new DateType(Convert.ToDateTime("2007-01-02"), System.Drawing.Color.Firebrick, 2));
		}

        private void calendarViewerControl1_UndoClick(object sender, System.EventArgs e)
        {
            // Lists every entry one per line, with dates in the current culture's format; an empty
            // list shows an empty message box.
            string s = "";
            foreach (DateType dt in calendarViewerControl1.SelectedDates)
            {
                s += dt.Date + ", " + dt.Color.ToString() + ", state index: " + dt.State + "\n";
            }
            MessageBox.Show(s);
        }

		// state change handling
		private void calendarViewerControl1_CalendarChange(Object sender, CalendarChangeEventArgs e)
		{
		}

		// if holidays imported, sort all lists
		private void calendarViewerControl1_CalendarImportHandler(Object Sender, CalendarImportEventArgs e)
		{
			// sort values
			calendarViewerControl1.SortSelectedDates(SortOrderEnum.Ascending);
		}


		// deletion of the table from the calendar control
		private void calendarViewerControl1_CalendarDeleteAllHandler(Object Sender, CalendarDeleteAllEventArgs e)
		{

		}

		// previous year
		private void calendarViewerControl1_YearPrevious(Object Sender, EventArgs e)
		{
		}

		// next year
		private void calendarViewerControl1_YearNext(Object Sender, EventArgs e)
		{
		}

		#endregion

	}
}
