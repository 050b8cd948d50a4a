using System;
using System.Windows.Forms;

namespace Player.data
{
    /// <summary>
    /// Narrows the host's playlist by the choice made in an icon's menu.
    /// </summary>
    public class filter
    {
        /// <summary>
        /// The whole match the browser handed to the host; "clear" goes back to it.
        /// </summary>
        public static Event[] currentWholePlaylist { get; set; }

        /// <summary>
        /// The sender's Name is "kind-value", as FootballEvent.eventmenu makes it.
        /// </summary>
        public static void handleIconFilter(object sender, EventArgs e)
        {
            string[] arrparts = ((ToolStripMenuItem)sender).Name.Split('-');
            play(manage(reload(currentWholePlaylist), reload(PluginData.Player.Playlist), arrparts[0], arrparts[1]));
        }

        /// <summary>
        /// Hands the events to the host as its playlist, the running plug-in set first.
        /// </summary>
        public static Event[] play(FootballEvent[] events)
        {
            Event[] playlist = new Event[events.Length];
            for (int i = 0; i < events.Length; i++)
            {
                playlist[i] = events[i].toEvent;
            }
            PluginData.Player.runningPlugin = PluginData.thisPlugin;
            PluginData.Player.Playlist = playlist;
            return playlist;
        }

        /// <summary>
        /// Keeps the events of currentPlaylist that fit: the event type, either team, either
        /// player, or at least the rating; "clear" gives the whole playlist back.
        /// </summary>
        public static FootballEvent[] manage(FootballEvent[] wholePlaylist, FootballEvent[] currentPlaylist, string filterType, string filterValue)
        {
            if (filterType == "clear")
            {
                return wholePlaylist;
            }
            FootballEvent[] output = new FootballEvent[0];
            foreach (FootballEvent ev in currentPlaylist)
            {
                if ((filterType == "event" && ev.type.ToString() == filterValue) ||
                    (filterType == "team" && (ev.team1id == filterValue || ev.team2id == filterValue)) ||
                    (filterType == "player" && (ev.player1id == filterValue || ev.player2id == filterValue)) ||
                    (filterType == "rating" && ev.rating >= Convert.ToInt32(filterValue)))
                {
                    Array.Resize(ref output, output.Length + 1);
                    output[output.Length - 1] = ev;
                }
            }
            return output;
        }

        /// <summary>
        /// Each host event is read back from the database by its id.
        /// </summary>
        private static FootballEvent[] reload(Event[] playlist)
        {
            editdata eData = new editdata();
            FootballEvent[] output = new FootballEvent[playlist.Length];
            for (int i = 0; i < playlist.Length; i++)
            {
                output[i] = eData.getEvent(playlist[i].id);
            }
            return output;
        }
    }
}
