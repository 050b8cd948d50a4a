/*
 * Narrows event playlists in two ways. manage builds a one-off criteria from a filter type and
 * value and keeps the events of the current playlist that it applies to. increaseRatingFilter and
 * decreaseRatingFilter step a shared minimum-rating level between 0 and 5 over
 * PluginData.Player.Playlist, using static state: the level and a snapshot taken when the level
 * leaves 0.
 */
using System;
using System.Windows;
using System.Security;

namespace Player.data
{
    public class playerfilter
    {
        /// <summary>
        /// Current minimum rating, held between 0 and 5 by the two step methods.
        /// </summary>
        private static int ratingFilter = 0;
        /// <summary>
        /// The playlist as it was when the level last rose from 0; decreaseRatingFilter rebuilds
        /// from it, and it stays null until increaseRatingFilter has run once.
        /// </summary>
        private static Event[] currentFilteredList;

        public static Formula1Event[] manage(Formula1Event[] wholePlaylist, Formula1Event[] currentPlaylist, string filterType, string filterValue)	
        {
            criteria thiscriteria = new criteria();
            thiscriteria.op = "is";
            thiscriteria.value = filterValue;
            // An unrecognised filterType leaves field null, so appliesTo rejects every event and
            // the result is empty.
            switch (filterType)
	        {
                case "clear":
                    return wholePlaylist;
                case "driver":
                    thiscriteria.field = "Driver";
                    break;
                case "event":
                    thiscriteria.field = "Event";
                    break;
                case "rating":
                    thiscriteria.field = "Rating";
                    // The criterion is inclusive, so a filterValue of "3" keeps ratings 3 to 5.
                    thiscriteria.op = "greater than";
                    break;
	        }

            Formula1Event[] filteredPlaylist = new Formula1Event[0];
            // Filtering starts from currentPlaylist, not the whole list, so successive calls
            // narrow further until "clear" is used.
            foreach (Formula1Event thisevent in currentPlaylist)
            {
                if (thiscriteria.appliesTo(thisevent))
                {
                    Array.Resize<Formula1Event>(ref filteredPlaylist, filteredPlaylist.Length + 1);
                    filteredPlaylist[filteredPlaylist.Length - 1] = thisevent;
                }
            }
            return filteredPlaylist;
        }

        public static void increaseRatingFilter()
        {
            if (ratingFilter == 0)
            {
                currentFilteredList = PluginData.Player.Playlist;
            }
            Event[] newList = new Event[0];
            // At level 5 the call does nothing. Otherwise the current playlist, already narrowed
            // by earlier steps, is filtered to ratings at least the new level; e.g. level 2 keeps
            // ratings 2 and up.
            if (ratingFilter < 5)
            {
                ratingFilter++;
                foreach (Event thisevent in PluginData.Player.Playlist)
                {
                    if (thisevent.rating >= ratingFilter)
                    {
                        Array.Resize<Event>(ref newList, newList.Length + 1);
                        newList[newList.Length - 1] = thisevent;
                    }
                }
                PluginData.Player.Playlist = newList;
            }
        }
        public static void decreaseRatingFilter()
        {
            Event[] newList = new Event[0];
            if (ratingFilter > 0)
            {
                // Stepping down refilters the snapshot rather than the current list, so events
                // removed at a higher level return; at level 0 every event with a non-negative
                // rating is kept.
                ratingFilter--;
                foreach (Event thisevent in currentFilteredList)
                {
                    if (thisevent.rating >= ratingFilter)
                    {
                        Array.Resize<Event>(ref newList, newList.Length + 1);
                        newList[newList.Length - 1] = thisevent;
                    }
                }
                PluginData.Player.Playlist = newList;
            }
        }
    }
}
