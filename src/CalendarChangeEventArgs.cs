/*
 * Carries a Cancel flag that a handler sets to stop a calendar change.
 */
using System;

namespace CalendarViewer
{
	public class CalendarChangeEventArgs : EventArgs
	{
		public bool Cancel;

		public CalendarChangeEventArgs()
		{
		}
	}
}
