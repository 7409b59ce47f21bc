/*
 * Handlers fill State and Color; a non-zero State marks the chosen days.
 */
using System;
using System.Drawing;

namespace CalendarViewer
{
	public class DateSelectedEventArgs : EventArgs
	{
		public int State;
		public Color Color;

		public DateSelectedEventArgs()
		{
		}
	}
}
