/*
 * Holds one match's teams, date, file and events, as filled by editdata.getMatch or built for
 * editdata.addMatch, and finds kick-off times among its events. Each kick-off getter scans the
 * events in array order and returns the start of the first event that matches, or -1 when none
 * does. The kick-off getters and isSynced need the event array to be set first, and isSynced also
 * needs it to be non-empty. getMatch leaves the array null for a match without events.
 */
using System;

namespace Player.data
{
    public class Match
    {
        /// <summary>
        /// Set from the database row id by editdata.getMatch, and by editdata.addMatch after the
        /// insert.
        /// </summary>
        private int id;
        /// <summary>
        /// Ordered by start when loaded by editdata.getEvents, so the first match a getter finds is
        /// also the earliest.
        /// </summary>
        private FootballEvent[] events;
        private string team1 = "";
        private string team2 = "";
        private string date = "";
        /// <summary>
        /// After getMatch this holds the full path, folder plus file name. addMatch splits it apart
        /// again at the last backslash.
        /// </summary>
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
            return id;
        }

        public void setTeam1(String teamname)
        {
            team1 = teamname;
        }

        public String getTeam1()
        {
            return team1;
        }
        public void setTeam2(String teamname)
        {
            team2 = teamname;
        }

        public String getTeam2()
        {
            return team2;
        }

        public void setDate(String date)
        {
            this.date = date;
        }

        public String getDate()
        {
            return date;
        }

        public void setFilename(String filename)
        {
            this.filename = filename;
        }

        public String getFilename()
        {
            return filename;
        }
        
        public void setEvents(FootballEvent[] events)
        {
            this.events = events;
        }

        public FootballEvent[] getEvents()
        {
            return events;
        }

        /// <summary>
        /// Period 2 with event type 117; a match whose events lack that pair gives -1.
        /// </summary>
        public int get2ndKickOff()
        {
            foreach (FootballEvent ev in events)
            {
                if (ev.period == 2 && ev.type == 117)
                    return ev.start;
            }
            return -1;
        }

        public int get3rdKickOff()
        {
            foreach (FootballEvent ev in events)
            {
                if (ev.period == 3 && ev.type == 117)
                    return ev.start;
            }
            return -1;
        }

        public int get4thKickOff()
        {
            foreach (FootballEvent ev in events)
            {
                if (ev.period == 4 && ev.type == 117)
                    return ev.start;
            }
            return -1;
        }

        /// <summary>
        /// Unlike the three getters above, this one looks for type 118 within period 4.
        /// </summary>
        public int get5thKickOff()
        {
            foreach (FootballEvent ev in events)
            {
                if (ev.period == 4 && ev.type == 118)
                    return ev.start;
            }
            return -1;
        }

        /// <summary>
        /// With filename "C:\v\final.avi" and teams "A" and "B", the result is "C:\v\final.avi", a
        /// newline and tab, the date, then another newline and tab and "A V B".
        /// </summary>
        public string describeMatch()
        {
            string output = getFilename();
            output += "\n\t" + getDate();
            output += "\n\t" + getTeam1() + " V " + getTeam2();
            return output;
        }
        /// <summary>
        /// Only the first event's sync offset is checked. Any nonzero value, negative included,
        /// counts as synced.
        /// </summary>
        public bool isSynced()
        {
            if (getEvents()[0].syncoffset != 0)
                return true;
            else
                return false;

        }

    }
}
