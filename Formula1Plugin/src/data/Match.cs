/*
 * Holds one race as editdata stores it: its database id, race name, date text, the full media file
 * path and its array of Formula1Event entries. The members are plain get and set pairs. firstEvent
 * and isSynced read element 0 of the event array, so they need a non-null, non-empty array.
 */
namespace Player.data
{
    public class Match
    {
        private int id;
        /// <summary>
        /// Null until setEvents is called. editdata.getEvents fills it ordered by start, so index 0
        /// is the earliest event.
        /// </summary>
        private Formula1Event[] events;
        private string racename = "";
        private string date = "";
        private string filename = "";


        public Match()
        {
        }

        public void setID(int id)
        {
            this.id = id;
        }

        public int getID()
        {
            return this.id;
        }

        public void setRaceName(string name)
        {
            this.racename = name;
        }

        public string getRaceName()
        {
            return this.racename;
        }

        public void setDate(string date)
        {
            this.date = date;
        }

        public string getDate()
        {
            return this.date;
        }

        public void setFilename(string filename)
        {
            this.filename = filename;
        }

        public string getFilename()
        {
            return this.filename;
        }

        public void setEvents(Formula1Event[] events)
        {
            this.events = events;
        }

        public Formula1Event[] getEvents()
        {
            return this.events;
        }

        public Formula1Event firstEvent()
        {
            return this.events[0];
        }

        public bool isSynced()
        {
            // Only the first event is checked, because frmSync writes the same offset into every
            // event. An offset of exactly 0 counts as not synced, for example a start marked at 30
            // s against a first start of 30000.
            if (getEvents()[0].syncoffset != 0)
            {
                return true;
            }
            return false;
        }
    }
}
