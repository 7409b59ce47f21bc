/*
 * Event data that carries only a public Cancel flag for handlers to set.
 */
namespace CalendarViewer
{
    public class CalendarImportEventArgs : System.EventArgs
    {
        public bool Cancel;

        public CalendarImportEventArgs()
        {
        }
    }
}
