/*
 * Declares a two-value sort direction and the delegate signatures for date-selection and calendar
 * change, delete-all and import events, each taking the sending object and its own event-args
 * type.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace CalendarViewer
{
	public enum SortOrderEnum
	{
		/// <summary>
		/// Asc order
		/// </summary>
		Ascending,
		/// <summary>
		/// Desc order
		/// </summary>
		Descending
	}

	public delegate void DateSelectedEventHandler(Object sender, DateSelectedEventArgs e);

	public delegate void MonthDateSelectedEventHandler(Object sender, DateRangeEventArgs e);

	/// <summary>
	/// Change, delete-all and import events each get a separate delegate and args type.
	/// </summary>
	public delegate void CalendarChangeEventHandler(Object sender, CalendarChangeEventArgs e);
	public delegate void CalendarDeleteAllEventHandler(Object sender, CalendarDeleteAllEventArgs e);
	public delegate void CalendarImportEventHandler(Object sender, CalendarImportEventArgs e);
}
