/*
 * Describes a playlist entry: a section of a media file bounded by start and stop, padded by
 * lead-in and lead-out, plus an icon, rating and menu items pairing display text with return data.
 */
namespace Player.data
{
    public class Event
    {
        public int id { get; set; }
        public string name { get; set; }
        public string filepath { get; set; }
        public string iconpath { get; set; }
        public int start { get; set; }
        public int stop { get; set; }
        public int leadin { get; set; }
        public int leadout { get; set; }
        public int rating { get; set; }

        public EventMenuItem[] eventmenu { get; set; }

        /**
         * Checks to see if preEvent is in succession BEFORE
         * the calling event.
         */
        public bool isSequential( Event preEvent )
        {
            // True only when both share a file and the padded start (start minus leadin) falls
            // before the other's padded end (stop plus leadout), e.g. 100 minus 5 gives 95, below
            // 90 plus 10.
            if ( filepath == preEvent.filepath &&
                start - leadin < preEvent.stop + preEvent.leadout )
            {
                return true;
            }

            return false;
        }
    }

    public class EventMenuItem
    {
        public string text { get; set; }
        public string returndata { get; set; }
    }
}
