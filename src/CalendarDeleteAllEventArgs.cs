/*
 * Event data that carries only a public Cancel flag for handlers to set.
 */
namespace CalendarViewer
{
    public class CalendarDeleteAllEventArgs : System.EventArgs
    {
        public bool Cancel;

        public CalendarDeleteAllEventArgs()
        {
        }
    }
}
