/*
 * Builds a fixed-size WinForms composite control around a year calendar. It has a header box with
 * title, description and icon, a clock box, and a calendar box holding a scrolling panel, a row of
 * state toggle buttons and Import, Delete, Apply and Undo buttons. The state buttons act as a
 * radio set, and the checked one supplies the state index and colour when the inner calendar
 * reports a picked date. Button clicks and calendar events are raised again as this control's own
 * events. Helper classes paint a framed group box, an arrow button and a panel background, and
 * hold imported dates per region.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable 108,109

namespace CalendarViewer
{
	/// <summary>
	/// The designer class removes every sizing handle; together with OnResize this keeps the
	/// control at 735 by 600.
	/// </summary>
	[Designer(typeof(CalendarViewerControlDesigner))]
	public class CalendarViewerControl : System.Windows.Forms.Control
	{
		/// <summary>
		/// Shared by both header boxes; the calendar box is placed below the clock box, so changing
		/// this shifts the calendar box too.
		/// </summary>
		private const int TopGroupBoxesHeight = 80;
		const int IMargin = 10;
		/// <summary>
		/// Inner year calendar; SelectedDates below takes the list it returns at construction, and
		/// the Delete and Apply/Undo handlers work through that list.
		/// </summary>
		YearCalendarControl CalendarControl = new YearCalendarControl();
		private System.Drawing.Color IPanelBackColor = Color.Empty;
		private System.Drawing.Color IFrameColor = Common.FrameColor;
		/// <summary>
		/// Number of state buttons; only the first four get titles (Defaults_StateTitle) and the
		/// first seven get colours (Defaults_StateColor), later ones keep control defaults.
		/// </summary>
		private int INoOfStates = 4;
		/// <summary>
		/// Null until UpdateLanguage fills it from string ids 200 to 203, so buttons built in the
		/// constructor get their text only when UpdateLanguage runs afterwards.
		/// </summary>
		private string[] Defaults_StateTitle = new string[4];
		private System.Drawing.Color[] Defaults_StateColor = new Color[] {Color.White,
			                                                                  Color.FromArgb(255, 128, 128),
			                                                                  Color.FromArgb(255, 192, 64 ),
			                                                                  Color.FromArgb(192, 160, 255),
			                                                                  Color.FromArgb(192, 255, 255),
			                                                                  Color.FromArgb(155, 160, 192),
			                                                                  Color.FromArgb(128, 192, 128)  };
		/// <summary>
		/// Index of the button checked when the states are built; with NoOfStates set to 1 no index
		/// matches, so no button starts checked.
		/// </summary>
		private int IPreferedState = 1;
		/// <summary>
		/// Backing delegates for the custom event accessors below; null while nobody is subscribed.
		/// </summary>
		private System.EventHandler IApplyClickHandler;
		private System.EventHandler IUndoClickHandler;
		private CalendarDeleteAllEventHandler IDeleteAllHandler;
		private CalendarImportEventHandler IImportHandler;
		private CalendarChangeEventHandler ICalendarChangeHandler;
		private System.Windows.Forms.Button IApply = new System.Windows.Forms.Button();
		private System.Windows.Forms.Button IUndo = new System.Windows.Forms.Button();
		private System.Windows.Forms.Button IImport = new System.Windows.Forms.Button();
		private System.Windows.Forms.Button IDelete = new System.Windows.Forms.Button();
		private System.Windows.Forms.Label ITitle = new System.Windows.Forms.Label();
		private System.Windows.Forms.Label IDescription = new System.Windows.Forms.Label();
		private TimeLabel ICurrentTimeLabel = new TimeLabel();
		private PanelControl Panel_Controls = new PanelControl();
		/// <summary>
		/// A group box one pixel high, drawn as a horizontal rule between the state row and the
		/// action buttons.
		/// </summary>
		private GroupBoxControl IDivider;
		private GroupBoxControl GroupBox_CalendarInfo;
		private GroupBoxControl GroupBox_CurrentTime;
		private GroupBoxControl GroupBox_Calendar;
		private System.EventHandler IYearNextHandler;
		private System.EventHandler IYearPreviousHandler;
		public StateTitle StateTitle;
		public StateColor StateColor;
		public StateToolTip StateToolTip;
		public System.Collections.ArrayList SelectedDates;
		private StateCheckBoxControl[] IStates;
		private System.Windows.Forms.ToolTip IToolTip = new ToolTip();
		/// <summary>
		/// Kept after the import dialog closes; the dates are read from its Regions once the dialog
		/// returns.
		/// </summary>
		private ImportHolidays ih;
		System.Drawing.Font IFont = new System.Drawing.Font("Microsoft Sans Serif", 8f, FontStyle.Regular);
		System.DateTime ICurrentTime;
		/// <summary>
		/// When true, imports are built for the current year and the flag is also passed to the
		/// inner calendar.
		/// </summary>
		System.Boolean IModeYearLess;

		public CalendarViewerControl()
		{
			Application.EnableVisualStyles();
			GroupBox_CalendarInfo = new GroupBoxControl();
			GroupBox_CurrentTime = new GroupBoxControl();
			GroupBox_Calendar = new GroupBoxControl();
			IDivider = new GroupBoxControl();

			GroupBox_CalendarInfo.FrameColor = IFrameColor;
			GroupBox_CurrentTime.FrameColor = IFrameColor;
			GroupBox_Calendar.FrameColor = IFrameColor;
			IDivider.FrameColor = IFrameColor;
			GroupBox_CalendarInfo.BackColor = IPanelBackColor;
			GroupBox_CurrentTime.BackColor = IPanelBackColor;
			GroupBox_Calendar.BackColor = IPanelBackColor;
			// Shares the calendar's list, so edits made by event subscribers through SelectedDates
			// act on what the calendar shows.
			SelectedDates = CalendarControl.SelectedDates;

			GroupBox_CalendarInfo.Height = TopGroupBoxesHeight;
			GroupBox_CalendarInfo.IconLocation = new Point (15,IMargin+ 13);
			GroupBox_CalendarInfo.Icon =
				new Icon (Assembly.GetExecutingAssembly().GetManifestResourceStream
				("CalendarViewer.icons.CalendarViewer.ico"));

			GroupBox_CurrentTime.Height = TopGroupBoxesHeight;

			CalendarControl.Left = 27;
			CalendarControl.Top = 5;
			CalendarControl.Width = 670;
			CalendarControl.Height = 420;
			// Four columns by three rows gives twelve months on the 670 by 420 calendar.
			CalendarControl.CalendarDimensions = new Size(4,3);
			CalendarControl.DateSelected += new DateSelectedEventHandler (
				CalendarControl_DateSelectedHandler);
			CalendarControl.CalendarChange += new CalendarChangeEventHandler (
				CalendarControl_CalendarChangeHandler);
			CalendarControl.YearNext += new EventHandler(CalendarControl_YearNext);
			CalendarControl.YearPrevious += new EventHandler(CalendarControl_YearPrevious);
			GroupBox_Calendar.Width = 735;
			GroupBox_Calendar.Height = 510;
			// GroupBox_CurrentTime.Top is still 0 here, so the calendar box starts at 80 + 10 =
			// 90.
			GroupBox_Calendar.Top = GroupBox_CurrentTime.Bottom + IMargin;
			GroupBox_CurrentTime.Width = 100;
			// 735 - 100 - 10 = 625; the clock box then starts at 625 + 10 = 635 and ends at 735,
			// flush with the calendar box.
			GroupBox_CalendarInfo.Width =
				GroupBox_Calendar.Width - GroupBox_CurrentTime.Width - IMargin;
			GroupBox_CurrentTime.Left = GroupBox_CalendarInfo.Right + IMargin;

			// Labels start at x = 60 and are 70 pixels narrower than the box, leaving room for the
			// icon drawn at x = 15.
			ITitle.Size = new Size(GroupBox_CalendarInfo.Width - 70, 20);
			ITitle.Location = new Point(60, IMargin);
			ITitle.Font = new Font("Microsoft Sans Serif", 10f,FontStyle.Bold);
			GroupBox_CalendarInfo.Controls.Add(ITitle);

			IDescription.Size = new Size (GroupBox_CalendarInfo.Width - 70, 45);
			IDescription.Location = new Point (60, ITitle.Bottom);
			IDescription.Font = IFont;
			GroupBox_CalendarInfo.Controls.Add(IDescription);

			Panel_Controls.Left = IMargin;
			Panel_Controls.Top = IMargin;
			Panel_Controls.Height = 432;
			// 735 - 2 * 10 = 715, so the panel has a 10-pixel margin on each side inside the
			// calendar box.
			Panel_Controls.Width = GroupBox_Calendar.Width - 2 * IMargin;
			Panel_Controls.AutoScroll = true;
			Panel_Controls.BackColor = SystemColors.Window;
			Panel_Controls.FrameColor = IFrameColor;
			Panel_Controls.Controls.Add(CalendarControl);

			// Must come before the divider layout, which reads IStates[0].Bottom; the state
			// buttons sit at Panel_Controls.Bottom + 5 = 10 + 432 + 5 = 447.
			UpdateStates();
			IDivider.Left = IMargin;
			IDivider.Height = 1;
			IDivider.Top = IStates[0].Bottom + 5;
			IDivider.Width = GroupBox_Calendar.Width - 2 * IMargin;

			IImport.Top = IDivider.Bottom + 5;
			IImport.Left = IMargin;
			IImport.Width = 130;
			IImport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			IImport.Font = IFont;
			IImport.Click += new EventHandler (Import_ClickHandler);

			IDelete.Top = IDivider.Bottom + 5;
			IDelete.Left = IImport.Right + 5;
			IDelete.Width = 130;
			IDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			IDelete.Font = IFont;
			IDelete.Click += new EventHandler (Delete_ClickHandler);

			IApply.Top = IDivider.Bottom + 5;
			IApply.Width = 100;
			// Apply and Undo are placed at the right end of the divider, while Import and Delete
			// are placed from the left margin.
			IApply.Left = IDivider.Right - IApply.Width - IUndo.Width - 30;
			IApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
			IApply.Font = IFont;
			IApply.Click += new EventHandler (Apply_ClickHandler);

			IUndo.Top = IDivider.Bottom + 5;
			IUndo.Left = IApply.Right + 5;
			IUndo.Width = 100;
			IUndo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			IUndo.Font = IFont;
			IUndo.Click += new EventHandler (Undo_ClickHandler);

			ICurrentTimeLabel.Size = new Size(90,60);
			ICurrentTimeLabel.Location = new Point(5,15);
			ICurrentTimeLabel.Font = IFont;
			ICurrentTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// Going through the property also fills the clock label's text.
			CurrentTime = DateTime.Now;

			this.TabStop = false;

			Controls.AddRange(new Control[] {
												   GroupBox_CalendarInfo,
												   GroupBox_CurrentTime,
												   GroupBox_Calendar});
			GroupBox_CurrentTime.Controls.Add(ICurrentTimeLabel);
			GroupBox_Calendar.Controls.AddRange (new Control[] {
															  Panel_Controls,
															  IDivider,
															  IImport,
															  IDelete,
															  IApply,
															  IUndo});

			// The libraries are loaded before UpdateLanguage, which reads every caption through
			// Common.GetString; Dispose unloads them again.
			Common.LoadLibs();
			UpdateLanguage();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		override protected void Dispose(bool disposing )
		{
			// Runs on every Dispose call. When disposing, the shared font used by the buttons,
			// labels and state buttons is released, along with the bold title font made in the
			// constructor.
			Common.UnloadLibs();
			base.Dispose(disposing);
			if (disposing)
			{
				IFont.Dispose();
				ITitle.Font.Dispose();
			}
		}

		#region Events

		/// <summary>
		/// Each event uses explicit accessors marked Synchronized, so adding or removing a handler
		/// locks on this instance.
		/// </summary>
		public event System.EventHandler ApplyClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				IApplyClickHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				IApplyClickHandler -= value;
			}
		}

		public event System.EventHandler UndoClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				IUndoClickHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				IUndoClickHandler -= value;
			}
		}

		public event CalendarDeleteAllEventHandler DeleteAll
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				IDeleteAllHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				IDeleteAllHandler -= value;
			}
		}

		public event CalendarImportEventHandler Import
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				IImportHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				IImportHandler -= value;
			}
		}

		public event CalendarChangeEventHandler CalendarChange
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ICalendarChangeHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ICalendarChangeHandler -= value;
			}
		}

		public event System.EventHandler YearNext
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				IYearNextHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				IYearNextHandler -= value;
			}
		}

		public event System.EventHandler YearPrevious
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				IYearPreviousHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				IYearPreviousHandler -= value;
			}
		}

		#endregion

		
		#region Overrides

		/// <summary>
		/// Each On method raises its event only when a handler is attached; with none, the click
		/// has no effect beyond the control's own follow-up.
		/// </summary>
		protected virtual void OnApplyClick(System.EventArgs e)
		{
			if (IApplyClickHandler != null)
				IApplyClickHandler(this, e);
		}

		protected virtual void OnUndoClick(System.EventArgs e)
		{
			if (IUndoClickHandler != null)
				IUndoClickHandler(this, e);
		}

		protected virtual void OnCalendarChange(CalendarChangeEventArgs e)
		{
			if (ICalendarChangeHandler != null)
				ICalendarChangeHandler(this, e);
		}

		protected virtual void OnDeleteAll(CalendarDeleteAllEventArgs e)
		{
			if (IDeleteAllHandler != null)
				IDeleteAllHandler(this, e);
		}

		protected virtual void OnImport(CalendarImportEventArgs e)
		{
			if (IImportHandler != null)
				IImportHandler(this, e);
		}

		/// <summary>
		/// Forces 735 by 600 whatever size is asked for; base.OnResize is not called, so Resize
		/// subscribers are not notified.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			Size = new Size(735,600);
		}

		protected virtual void OnYearNext(System.EventArgs e)
		{
			if (IYearNextHandler != null)
				IYearNextHandler(this, e);
		}

		protected virtual void OnYearPrevious(System.EventArgs e)
		{
			if (this.IYearPreviousHandler != null)
				IYearPreviousHandler(this, e);
		}

		#endregion

		/// <summary>
		/// Button captions come from string ids 400 to 403 and state titles from 200 plus the
		/// index; only states with a default title are relabelled.
		/// </summary>
		public void UpdateLanguage()
		{
			IImport.Text = Common.GetString(400);
			IApply.Text = Common.GetString(401);
			IUndo.Text = Common.GetString(402);
			IDelete.Text = Common.GetString(403);
			for(int i = 0; i<=Defaults_StateTitle.GetUpperBound(0); i++)
				Defaults_StateTitle[i]=Common.GetString(i+200);
			for(int i =0; i<=IStates.GetUpperBound(0); i++)
				if (i<=Defaults_StateTitle.GetUpperBound(0))
					IStates[i].Text = Defaults_StateTitle[i];
		}

		/// <summary>
		/// Rebuilds the state row from scratch: old buttons are removed and disposed, and the
		/// public StateTitle, StateColor and StateToolTip fields are replaced with objects built on
		/// the new array. The divider and action buttons are not moved afterwards.
		/// </summary>
		void UpdateStates()
		{
			int Left = IMargin ;

			if (IStates != null)
				for (int i=0; i<=IStates.GetUpperBound(0); i++)
				{
					GroupBox_Calendar.Controls.Remove(IStates[i]);
					IStates[i].Dispose();
				}

			IStates = new StateCheckBoxControl[NoOfStates];
			this.StateTitle = new StateTitle( IStates );
			this.StateColor = new StateColor (IStates);
			this.StateToolTip = new StateToolTip (IStates);

			for(int i =0; i<=IStates.GetUpperBound(0); i++)
			{
				IStates[i] = new StateCheckBoxControl();
				IStates[i].Top = Panel_Controls.Bottom + 5;
				IStates[i].Appearance = Appearance.Button;
				IStates[i].FrameColor = IFrameColor;

				// Buttons are 135 wide with a 10-pixel gap, so button i starts at 10 + 145 * i;
				// four states end at 10 + 435 + 135 = 580, inside the 715-wide panel.
				if(i>0)
					Left = IStates[i-1].Right + IMargin;
				IStates[i].Left = Left;
				IStates[i].Width = 135;
				IStates[i].Font = IFont;
				IStates[i].Click += new System.EventHandler (State_ClickHandler);

				if (i==IPreferedState)
					IStates[i].Checked = true;

				if (i<=Defaults_StateTitle.GetUpperBound(0))
					IStates[i].Text = Defaults_StateTitle[i];
				if (i<=Defaults_StateColor.GetUpperBound(0))
					IStates[i].BackColor = Defaults_StateColor[i];
				GroupBox_Calendar.Controls.Add (IStates[i]);
			}


		}

		/// <summary>
		/// Supplies the state and colour of the first checked button for a date the calendar is
		/// selecting; if none is checked, e keeps the values it was raised with.
		/// </summary>
		void CalendarControl_DateSelectedHandler(
			object sender,
			DateSelectedEventArgs e)
		{
			for(int i=0;i<=IStates.GetUpperBound(0);i++)
				if(IStates[i].Checked)
				{
					e.State = i;
					e.Color = IStates[i].BackColor;
					break;
				}
			return;
		}

		void CalendarControl_CalendarChangeHandler(
			object sender,
			CalendarChangeEventArgs e)
		{
			OnCalendarChange(e);
		}

		void CalendarControl_YearNext(object sender, System.EventArgs e)
		{
			OnYearNext(e);
		}

		void CalendarControl_YearPrevious(object sender, System.EventArgs e)
		{
			OnYearPrevious(e);
		}

		/// <summary>
		/// Unchecks every button and then checks the sender, so exactly one stays checked even when
		/// the click would toggle the sender off. Focus then goes back to the calendar.
		/// </summary>
		void State_ClickHandler(
			object sender,
			System.EventArgs e)
		{
			StateCheckBoxControl s = (StateCheckBoxControl) sender;
			for (int i=0; i<=IStates.GetUpperBound(0); i++)
				IStates[i].Checked = false;
			s.Checked = true;
			CalendarControl.Focus();
		}

		/// <summary>
		/// Shows the import dialog modally with a wait cursor, then collects every date from every
		/// region. Subscribers to Import may cancel, and they are only asked when there is at least
		/// one date. Unless cancelled, each date is added to the calendar and the calendar is
		/// repainted.
		/// </summary>
		void Import_ClickHandler(
			object sender,
			System.EventArgs e)
		{
			ArrayList DataArray = new ArrayList();
			Cursor = Cursors.WaitCursor;
			if (!IModeYearLess)
				ih = new ImportHolidays();
			else
				ih = new ImportHolidays(DateTime.Now.Year);

			ImportDialog Dialog = new ImportDialog(ih);
			Dialog.BackColor = IPanelBackColor;
			Dialog.ShowDialog(Parent);
			Dialog.Dispose();
			Cursor = Cursors.Default;

			// Every imported day is marked with state 1 and that button's current colour, whatever
			// state is selected; with a single state, state 1 takes its default colour.
			foreach (RegionData rd in ih.Regions)
				foreach (DateTime d in rd.Content)
					DataArray.Add(new DateType(d, IStates.Length > 1 ? IStates[1].BackColor : Defaults_StateColor[1], 1));
				
			// When no dates were collected the event is skipped, and the add loop has nothing to
			// add.
			CalendarImportEventArgs ea = new CalendarImportEventArgs();
			if (DataArray.Count > 0)
				OnImport(ea);

			if (!ea.Cancel)
			{
				foreach (DateType dt in DataArray)
					CalendarControl.AddDate(dt.Date, dt.Color, dt.State);
				CalendarControl.Refresh();
			}
		}

		/// <summary>
		/// Asks DeleteAll subscribers only when something is selected. Unless they cancel, the
		/// whole selection is cleared regardless of state.
		/// </summary>
		void Delete_ClickHandler(
			object sender,
			System.EventArgs e)
		{
			CalendarDeleteAllEventArgs ea = new CalendarDeleteAllEventArgs();
			if (CalendarControl.SelectedDates.Count > 0)
				OnDeleteAll(ea);

			if (!ea.Cancel)
				if (SelectedDates.Count > 0)
				{
					CalendarControl.SelectedDates.Clear();
					CalendarControl.Refresh();
				}
		}

		/// <summary>
		/// Clone is a shallow copy, so the snapshot holds the same DateType objects. The calendar
		/// is repainted only when the ApplyClick handlers changed the list's contents.
		/// </summary>
		void Apply_ClickHandler(
			object sender,
			System.EventArgs e)
		{
			ArrayList OldDates = (ArrayList) (SelectedDates.Clone());
			OnApplyClick(e);
			if (! CompareDateArrayContent(OldDates, SelectedDates))
				CalendarControl.Refresh();
		}

		void Undo_ClickHandler(
			object sender,
			System.EventArgs e)
		{
			ArrayList OldDates = (ArrayList) (SelectedDates.Clone());
			OnUndoClick(e);
			if (! CompareDateArrayContent(OldDates, SelectedDates))
				CalendarControl.Refresh();
		}

		/// <summary>
		/// Compares the two lists as sets using Contains, so order and repeats are ignored: [a, a,
		/// b] and [b, a] count as equal.
		/// </summary>
		bool CompareDateArrayContent(
			ArrayList L1,
			ArrayList L2)
		{
			foreach (DateType dt in L1)
				if (!L2.Contains(dt))
					return false;
			foreach (DateType dt in L2)
				if (!L1.Contains(dt))
					return false;

			return true;
		}

		/// <summary>
		/// Sorts the shared list in place, so the calendar's own list is reordered as well.
		/// </summary>
		public void SortSelectedDates(SortOrderEnum SortOrder)
		{
			SelectedDates.Sort(
				new DateComparer(SortOrder));
		}

		/// <summary>
		/// Setting it writes three lines to the clock label: the short time, the day name in the
		/// current culture, and the short date. The label only changes when this is set.
		/// </summary>
		public System.DateTime CurrentTime
		{
			set
			{
				ICurrentTime = value;
				ICurrentTimeLabel.Text= ICurrentTime.ToShortTimeString() + "\n" +
					System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(ICurrentTime.DayOfWeek)
					+ "\n" + ICurrentTime.ToShortDateString();
			}
			get 
			{
				return (ICurrentTime);
			}
		}


		#region Properties

		/// <summary>
		/// Color.Empty is ignored and the previous colour is kept. Any other colour is pushed to
		/// every framed child, each state button and the calendar's title background.
		/// </summary>
		[
		Description("Sets the line color."),
		AmbientValue(typeof(System.Drawing.Color), "Empty"),
		Category("Appearance")
		]
		public System.Drawing.Color FrameColor
		{
			get
			{
				return IFrameColor;
			}
			set
			{
				if (value!= Color.Empty)
				{
					IFrameColor = value;
					GroupBox_CalendarInfo.FrameColor = IFrameColor;
					GroupBox_CurrentTime.FrameColor = IFrameColor;
					GroupBox_Calendar.FrameColor = IFrameColor;
					Panel_Controls.FrameColor = IFrameColor;
					IDivider.FrameColor = IFrameColor;
					for (int i =0; i<= IStates.GetUpperBound(0); i++)
						IStates[i].FrameColor = IFrameColor;
				}
				if (value != System.Drawing.Color.Empty)
					CalendarControl.TitleBackColor = IFrameColor;
			}
		}

		/// <summary>
		/// Restores the frame colour to black; the Reset prefix lets the designer pair it with
		/// FrameColor.
		/// </summary>
		public void ResetFrameColor()
		{
			FrameColor= Color.Black;
		}

		/// <summary>
		/// Unlike FrameColor, Empty is accepted here; only the three outer boxes change, and the
		/// scrolling panel keeps the window colour.
		/// </summary>
		[
		Description("Sets the backcolor of all panels."),
		Category("Layout"),
		AmbientValue(typeof(System.Drawing.Color), "Empty")
		]
		public System.Drawing.Color PanelBackColor
		{
			get
			{
				return IPanelBackColor;
			}

			set
			{
				IPanelBackColor = value;
				GroupBox_CalendarInfo.BackColor = IPanelBackColor;
				GroupBox_CurrentTime.BackColor = IPanelBackColor;
				GroupBox_Calendar.BackColor = IPanelBackColor;
			}
		}

		[
		Category("Layout"),
		Description("Sets the title.")
		]
		public string Title
		{
			get
			{
				return ITitle.Text;
			}

			set
			{
				ITitle.Text = value;
			}
		}

		[
		Description("Sets the description."),
		Category("Layout")
		]
		public string Description
		{
			get
			{
				return IDescription.Text;
			}

			set
			{
				IDescription.Text = value;
			}
		}

		/// <summary>
		/// The extension is held on Common rather than on this instance; captions and state titles
		/// are reloaded straight away.
		/// </summary>
		[
		DefaultValue(""),  
		Category("Layout"),
		Description("Sets the language file.")
		]
		public string Language
		{
			get
			{
				return Common.LanguageExt;
			}

			set
			{
				Common.LanguageExt = value;
				UpdateLanguage();
			}
		}

		[
		Description(""),
		Category("Layout")
		]
		public bool ButtonApplyEnabled
		{
			get
			{
				return IApply.Enabled;
			}

			set
			{
				IApply.Enabled = value;
			}
		}

		[
		Description(""),
		Category("Layout")
		]
		public bool ButtonUndoEnabled
		{
			get
			{
				return IUndo.Enabled;
			}

			set
			{
				IUndo.Enabled = value;
			}
		}

		/// <summary>
		/// Zero or negative values are ignored. Any valid value rebuilds the buttons even if
		/// unchanged, which resets the checked button to IPreferedState.
		/// </summary>
		[
		Category("Layout"),
		Description("Sets the number of states.")
		]
		public int NoOfStates
		{
			get
			{
				return INoOfStates;
			}

			set
			{
				if (value>0)
				{
					INoOfStates = value;
					UpdateStates();
				}
			}
		}

		/// <summary>
		/// The tooltip setters are write-only and hand the text to the shared ToolTip.
		/// </summary>
		public string ButtonImportToolTip
		{
			set
			{
				IToolTip.SetToolTip(IImport, value);
			}
		}

		public string ButtonDeleteToolTip
		{
			set
			{
				IToolTip.SetToolTip(IDelete, value);
			}
		}

		public string LabelCurrentTimeToolTip
		{
			set
			{
				IToolTip.SetToolTip(ICurrentTimeLabel, value);
			}
		}

		public System.Drawing.Size CalendarDimensions
		{
			set
			{
				CalendarControl.CalendarDimensions = value;
			}
		}

		public int CalendarWidth
		{
			get
			{
				return CalendarControl.Width;
			}
		}

		/// <summary>
		/// The flag is stored here for Import and also forwarded to the inner calendar.
		/// </summary>
		public bool ModeYearLess
		{
			get
			{
				return IModeYearLess;
			}

			set
			{
				IModeYearLess = value;
				CalendarControl.ModeYearLess = value;
			}
		}

		/// <summary>
		/// The new icon is handed to the header box, which is refreshed right away because its own
		/// Icon setter does not repaint.
		/// </summary>
		[
		Category("Layout"),
		Description("Determines the icon displayed next to the title/description.")
		]
		public System.Drawing.Icon Icon
		{
			set
			{
				GroupBox_CalendarInfo.Icon = value;
				GroupBox_CalendarInfo.Refresh();
			}
		}

		#endregion

	}

	/// <summary>
	/// Removing AllSizeable leaves the other selection rules, such as moving, as the base designer
	/// set them.
	/// </summary>
	public class CalendarViewerControlDesigner : System.Windows.Forms.Design.ControlDesigner
	{
		public override System.Windows.Forms.Design.SelectionRules SelectionRules
		{
			get
			{
				System.Windows.Forms.Design.SelectionRules retVal = base.SelectionRules;

				// turn off all the sizing handles
				retVal &= ~System.Windows.Forms.Design.SelectionRules.AllSizeable;

				return retVal;
			}
		}
	}

	/// <summary>
	/// Paints a flat button with a bevel, a small arrow pointing right or left, an optional icon at
	/// (4, 4) and an optional image at (8, 4).
	/// </summary>
	public class ArrowButton : System.Windows.Forms.Button
	{
		public bool RightArrow
		{
			set
			{
				IRightArrow = value;
			}
		}

		bool IRightArrow = true;
		public Icon Icon;

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
		{
			// When focused, a dark outline is drawn one pixel up and left, and the button counts
			// as pressed while the left mouse button is down. In that state the bevel is skipped
			// so the button looks pushed in.
			Rectangle r = ClientRectangle;
			bool Pressed = false;
			pevent.Graphics.FillRectangle(SystemBrushes.Control, r);

			if (this.Focused)
			{
				r.X -= 1;
				r.Y -= 1;
				pevent.Graphics.DrawRectangle(SystemPens.ControlText, r);

				if (Control.MouseButtons == System.Windows.Forms.MouseButtons.Left)
				{
					Pressed = true;
				}
				r.X += 1;
				r.Y += 1;
			}

			int x = r.X;
			int y = r.Y;
			int h = r.Height;
			int w = r.Width;

			// tl traces the left and top edges in a light pen, while br and br2 trace the bottom
			// and right edges in two darker pens for a raised look.
			Point[] tl = {
							 new Point(x, y),
							 new Point(x, h - 1),
							 new Point(x,y),
							 new Point(w - 1, y) };
			Point[] br = {
							 new Point(x, h),
							 new Point(w, h),
							 new Point(w, y),
							 new Point(w, h) };
			Point[] br2 = {
							  new Point (x + 1, h - 1),
							  new Point (w - 1, h - 1),
							  new Point (w - 1, y + 1),
							  new Point (w - 1, h - 1) };

			// The multiplier sets the arrow's direction: a right arrow spans columns 9 to 12 and a
			// left arrow columns 11 to 8.
			int multiplier;
			if (IRightArrow)
			{
				multiplier = 1;
				 x = 9;
				 y = 4;
			}
			else
			{
				multiplier = -1;
				 x = 11;
				y = 4;
			}

			// The polyline zigzags between column pairs, 7 pixels tall at x and narrowing to one
			// pixel at x + 3 * multiplier, which fills a small triangle.
			Point[] Arrow = {
								 new Point(x,y),
								 new Point(x,y + 6),
								 new Point(x + multiplier,y + 1),
								 new Point(x + multiplier,y + 5),
								 new Point(x + 2 * multiplier,y + 2),
								 new Point(x + 2 * multiplier,y + 4),
								 new Point(x + 3 * multiplier,y + 3),
								 new Point(x + 3 * multiplier,y + 3)};

			pevent.Graphics.DrawLines(SystemPens.ControlText, Arrow);
			if (!Pressed)
			{
				pevent.Graphics.DrawLines(SystemPens.ControlLightLight, tl);
				pevent.Graphics.DrawLines(SystemPens.ControlDarkDark, br);
				pevent.Graphics.DrawLines(SystemPens.ControlDark, br2);
			}
			if (Icon != null)
			{
				// When the button is disabled, the icon is drawn greyed through
				// ControlPaint.DrawImageDisabled.
				if (this.Enabled)
					pevent.Graphics.DrawIcon(Icon, 4, 4);
				else
					ControlPaint.DrawImageDisabled(
						pevent.Graphics,
						Icon.ToBitmap(),
						4,
						4,
						this.BackColor);
				
			}
			if (this.Image != null)
				pevent.Graphics.DrawImage(this.Image, new Point(8, 4));
				
		}
	}

	/// <summary>
	/// A double-buffered panel that paints its background with its parent's back colour, or the
	/// window colour if it has no parent.
	/// </summary>
	public class MonthPanelControl : System.Windows.Forms.Panel
		// A Panel is invisible but can be used as a container for other controls.
	{
		public MonthPanelControl()
		{
			this.SetStyle(ControlStyles.UserPaint | 
				ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
			// No additional painting is needed at this point because the controls have their own painting procedures. The base class will call these.
		{
			base.OnPaint(e); // This will call OnPaint in the base class.

		}

		/// <summary>
		/// The brush is made per paint and disposed right after filling.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			Rectangle r = ClientRectangle; 
				System.Drawing.SolidBrush BackgndBrush;
			if (this.Parent != null)
				BackgndBrush = new SolidBrush(this.Parent.BackColor);
			else
				BackgndBrush = new SolidBrush(SystemColors.Window);

			e.Graphics.FillRectangle (BackgndBrush, r);
			BackgndBrush.Dispose();
		}
	}

	/// <summary>
	/// A group box that paints its own back colour, a 2-pixel frame and an optional icon; the base
	/// painting is not called, so the Text caption is not drawn.
	/// </summary>
	public class GroupBoxControl : System.Windows.Forms.GroupBox
	{
		public GroupBoxControl()
		{
			this.SetStyle(ControlStyles.UserPaint | 
				ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle r = ClientRectangle; 
			using (SolidBrush BackBrush = new SolidBrush (BackColor))
				e.Graphics.FillRectangle (BackBrush,r);
			// The pen is 2 wide and centred on the client edges, so part of the frame falls
			// outside the client area.
			using (Pen FramePen = new Pen(IFrameColor,2))
				e.Graphics.DrawRectangle(FramePen, r);

			if(IIcon != null)
				e.Graphics.DrawIcon(IIcon, IIconLocation.X, IIconLocation.Y);
		}

		System.Drawing.Icon IIcon;
		System.Drawing.Point IIconLocation;
		/// <summary>
		/// Starts at Common.DefaultFrameColor; CalendarViewerControl overrides it with its own
		/// frame colour in the constructor.
		/// </summary>
		System.Drawing.Color IFrameColor = Common.DefaultFrameColor;

		/// <summary>
		/// Setting the colour repaints the box at once.
		/// </summary>
		public System.Drawing.Color FrameColor
		{
			set
			{
				IFrameColor = value;
				Refresh();
			}
			get
			{
				return IFrameColor;
			}
		}

		/// <summary>
		/// Does not repaint, so callers refresh the box after setting it.
		/// </summary>
		public System.Drawing.Icon Icon
		{
			set
			{
				IIcon = value;
			}
		}
		public System.Drawing.Point IconLocation
		{
			set
			{
				IIconLocation = value;
			}
			get
			{
				return IIconLocation;
			}
		} 
	}

    /// <summary>
    /// Holds one region's name and its dates; Import reads each Content entry as a DateTime, so
    /// other kinds of entries would fail the cast there.
    /// </summary>
    public class RegionData
	{
		public string Region;
		public ArrayList Content = new ArrayList();
		public RegionData(string Region)
		{
			this.Region = Region;
		}
	}
}
