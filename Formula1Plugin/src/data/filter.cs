/*
 * Filters Formula1 events against a list of criteria, and builds new player playlists from menu
 * clicks. applyFilter counts, for each event, the criteria it meets. It keeps the event if any
 * criterion matched or if all matched, depending on matchAny. handleIconFilter loads full event
 * records for both the whole and the current playlist, lets playerfilter.manage compute a new
 * list, and hands it back to the player.
 */
using System;
using PlugIns;
using System.Windows.Forms;

namespace Player.data
{
    public class filter
    {
        /// <summary>
        /// This is the base list that getInitialPlaylist returns and getPlaylist filters; it stays
        /// null until setPlaylist is called.
        /// </summary>
        private static Formula1Event[] playlist = null;
        private static criteria[] searchcriteria = new criteria[0];
        private static bool matchAny = false;

        public static Event[] currentWholePlaylist { get; set; }
        public static IEventPlayer eventPlayer { get; set; }

        public static void setPlaylist(Formula1Event[] _playlist)
        {
            playlist = _playlist;
        }

        public static void setmatchAny(bool _matchAny)
        {
            matchAny = _matchAny;
        }

        public static void addCriteria(string _field, string _op, string _value)
        {
            // The array grows by one per call; duplicate criteria are kept and each is counted
            // separately.
            Array.Resize(ref searchcriteria, searchcriteria.Length + 1);
            searchcriteria[searchcriteria.Length - 1] = new criteria(_field, _op, _value);
        }

        public static void clearCriteria()
        {
            searchcriteria = new criteria[0];
        }

        public static Formula1Event[] applyFilter(Formula1Event[] _playlist)
        {
            // With no criteria every event passes, and the same array is returned rather than a
            // copy.
            if (searchcriteria.Length == 0)
            {
                return _playlist;
            }
            Formula1Event[] newplaylist = new Formula1Event[0];
            // tallys[x] counts the criteria met by _playlist[x]; the index x pairs the two arrays
            // in both loops.
            int[] tallys = new int[_playlist.Length];
            int x = 0;

            foreach (Formula1Event e in _playlist)
            {
                foreach (criteria c in searchcriteria)
                {
                    if (c.appliesTo(e))
                    {
                        tallys[x]++;
                    }
                }
                x++;
            }
            x = 0;
            // With three criteria, an event meeting two of them is kept only when matchAny is
            // true.
            foreach (int t in tallys)
            {
                if (matchAny && t > 0)
                {
                    Array.Resize(ref newplaylist, newplaylist.Length + 1);
                    newplaylist[newplaylist.Length - 1] = _playlist[x];
                }
                else if (!matchAny && (t == searchcriteria.Length))
                {
                    Array.Resize(ref newplaylist, newplaylist.Length + 1);
                    newplaylist[newplaylist.Length - 1] = _playlist[x];
                }
                x++;
            }

            return newplaylist;
        }

        public static Formula1Event[] getPlaylist()
        {
            // Criteria are applied at each call, so criteria added after setPlaylist still take
            // effect here.
            return applyFilter(playlist);
        }

        public static Formula1Event[] getInitialPlaylist()
        {
            return playlist;
        }

        public static object[] getCriteriaFields()
        {
            return criteria.getFields();
        }

        public static object[] getCriteriaOperators(string _field)
        {
            return criteria.getOperators(_field);
        }

        public static object[] getCriteriaValues(string _field)
        {
            return criteria.getValues(_field);
        }

        public static void handleIconFilter(object sender, EventArgs e)
        {
            editdata eData = new editdata();
            eData.Connect();

            // currentWholePlaylist must be set before a click; each event id is looked up again to
            // get its full Formula1 record.
            Event[] playlist_unfiltered = currentWholePlaylist;
            Formula1Event[] complete_playlist = new Formula1Event[0];
            foreach (Event ev in playlist_unfiltered)
            {
                Array.Resize(ref complete_playlist, complete_playlist.Length + 1);
                complete_playlist[complete_playlist.Length - 1] = eData.getEvent(ev.id);
            }

            // The player's current playlist, which may already be narrowed, is loaded the same
            // way, so manage sees both lists.
            Event[] playlist_filtered = Player.PluginData.Player.Playlist;
            Formula1Event[] current_playlist = new Formula1Event[0];
            foreach (Event ev in playlist_filtered)
            {
                Array.Resize(ref current_playlist, current_playlist.Length + 1);
                current_playlist[current_playlist.Length - 1] = eData.getEvent(ev.id);
            }

            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // The item name is split at '-', e.g. "x-3" gives parttype "x" and partnumber "3"; a
            // name without '-' throws on arrparts[1].
            string[] arrparts = item.Name.Split('-');
            string parttype = arrparts[0];
            string partnumber = arrparts[1];

            Formula1Event[] newplaylist_unwrapped = playerfilter.manage(complete_playlist, current_playlist, parttype, partnumber);

            Event[] newplaylist = new Event[0];
            foreach (Formula1Event e1 in newplaylist_unwrapped)
            {
                Array.Resize(ref newplaylist, newplaylist.Length+1);
                newplaylist[newplaylist.Length - 1] = e1.toEvent;
            }
            Player.PluginData.Player.runningPlugin = Player.PluginData.thisPlugin;//Important this occurs before setting the playlist staticly below i.e. mimic player logic			
            Player.PluginData.Player.Playlist = newplaylist;
        }
    }
}
