/*
 * Pairs a date with a fill color and a state number for one marked day.
 */
using System;
using System.Drawing;

namespace CalendarViewer
{
	public class DateType
	{
		public DateTime Date;
		public Color Color;
		public int State;

		public DateType(DateTime Date, Color Color, int State)
		{
			this.Date = Date;
			this.State = State;
			this.Color = Color;
		}
	}
}
