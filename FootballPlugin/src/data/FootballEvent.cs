/*
 * Holds one tagged football event on top of the base Event: match fields, a growable array of
 * properties, and lookups that pull team and player names and ids out of that array by exact
 * property name. The lookups feed eventmenu, which turns whatever is present into filter entries
 * whose return data has a kind-value form. toEvent copies the base fields into a plain Event,
 * shifting times by the sync offset and attaching a menu built at that moment. Properties are
 * normally filled through addProperty before the menu or the copy is read.
 */
using System;
using Player;
using PlugIns;

namespace Player.data
{
    /// <summary>
    /// A tagged football event; its team and player come from properties matched by exact name.
    /// </summary>
    public class FootballEvent : Event
    {
        /// <summary>
        /// Starts empty rather than null, so addProperty can resize it straight away.
        /// </summary>
        private Property[] m_Properties = new Property[0];

        public int matchid{ get; set; }
        /// <summary>
        /// Added to start and stop only inside toEvent; the stored start and stop stay unshifted,
        /// and a negative offset moves the copy earlier.
        /// </summary>
        public int syncoffset { get; set; }
        /// <summary>
        /// Used here only as the value in the event entry's return data, as in event-117.
        /// </summary>
        public int type { get; set; }
        public string typefull { get; set; }
        public int period { get; set; }
        public int presyncstart { get; set; }
        public int presyncstop { get; set; }

        public Property[] Properties{
            get {
                return m_Properties;
            }

            set{
                // Stores the given array itself; since addProperty resizes into a new array, later
                // appends are not seen by anyone still holding the array passed in.
                m_Properties = value;
            }
    
        }

        /// <summary>
        /// Takes the first property named "Team"; an empty value is treated the same as a missing
        /// one.
        /// </summary>
        public string team1
        {
            get
            {
                // Both a Properties set to null and the lack of any matching entry give null.
                if (this.Properties != null)
                {
                    // Scans in array order and stops at the first match, so any later duplicate
                    // Team entries are ignored.
                    foreach (Property prop in this.Properties)
                    {
                        // Exact, case-sensitive comparison, so an entry named Team 2 never matches
                        // here.
                        if (prop.name == "Team")
                        {
                            // A null value fails this test but is returned as null anyway, so
                            // callers only ever see null or a non-empty name.
                            if (prop.value == ""){
                                return null;
                            }
                            return prop.value;
                        }
                    }
                }
                return null;
                
            }
        }

        /// <summary>
        /// Returns the typeid of that same property, or null under the same empty-value rule, so
        /// the name and the id stay paired.
        /// </summary>
        public string team1id
        {
            get
            {
                if (this.Properties != null)
                {
                    foreach (Property prop in this.Properties)
                    {
                        if (prop.name == "Team")
                        {
                            if (prop.value == "")
                            {
                                return null;
                            }
                            // The empty check is on value, not typeid, so a null or empty id can
                            // still come back when the name is present.
                            return prop.typeid;
                        }
                    }
                }
                return null;

            }
        }

        public string team2
        {
            get
            {
                if (this.Properties != null)
                {
                    foreach (Property prop in this.Properties)
                    {
                        // Same first-match, empty-as-null rule as team1; a null here makes
                        // eventmenu leave out the second team entry.
                        if (prop.name == "Team 2")
                        {
                            if (prop.value == "")
                            {
                                return null;
                            }
                            return prop.value;
                        }
                    }
                }
                return null;

            }
        }

        public string team2id
        {
            get
            {
                if (this.Properties != null)
                {
                    foreach (Property prop in this.Properties)
                    {
                        // Checks the same property's value before returning its typeid, so team2
                        // and team2id are null together.
                        if (prop.name == "Team 2")
                        {
                            if (prop.value == "")
                            {
                                return null;
                            }
                            return prop.typeid;
                        }
                    }
                }
                return null;

            }
        }

        public string player1
        {
            get
            {
                if (this.Properties != null)
                {
                    foreach (Property prop in this.Properties)
                    {
                        // The Player and Player 2 lookups follow the same rules as the team
                        // lookups, keyed on their own exact names.
                        if (prop.name == "Player")
                        {
                            if (prop.value == "")
                            {
                                return null;
                            }
                            return prop.value;
                        }
                    }
                }
                return null;

            }
        }

        public string player1id
        {
            get
            {
                if (this.Properties != null)
                {
                    foreach (Property prop in this.Properties)
                    {
                        // Null whenever player1 is null, so the player entry never carries an id
                        // without a name.
                        if (prop.name == "Player")
                        {
                            if (prop.value == "")
                            {
                                return null;
                            }
                            return prop.typeid;
                        }
                    }
                }
                return null;

            }
        }

        public string player2
        {
            get
            {
                if (this.Properties != null)
                {
                    foreach (Property prop in this.Properties)
                    {
                        // Player 2 must match exactly; Player does not match it, nor it Player.
                        if (prop.name == "Player 2")
                        {
                            if (prop.value == "")
                            {
                                return null;
                            }
                            return prop.value;
                        }
                    }
                }
                return null;

            }
        }

        public string player2id
        {
            get
            {
                if (this.Properties != null)
                {
                    foreach (Property prop in this.Properties)
                    {
                        // Pairs with player2 through the same value check on the same first
                        // matching entry.
                        if (prop.name == "Player 2")
                        {
                            if (prop.value == "")
                            {
                                return null;
                            }
                            return prop.typeid;
                        }
                    }
                }
                return null;

            }
        }



        /// <summary>
        /// Adds one slot per call and throws if Properties has been set to null.
        /// </summary>
        public void addProperty(Property newproperty)
        {
            // Array.Resize allocates a new array one longer and copies the old entries; with 3
            // existing entries the new one lands at index 3.
            Array.Resize<Property>(ref m_Properties, m_Properties.Length + 1);
            m_Properties[m_Properties.Length - 1] = newproperty;

        }


        /// <summary>
        /// Builds the filter menu in a fixed order: event type, teams, players, rating, then clear.
        /// Entries for missing teams or players are left out.
        /// </summary>
        public virtual EventMenuItem[] eventmenu
        {
            get
            {
                // Grows one slot per entry like addProperty; the event, rating and clear entries
                // are always added, so the result holds between 3 and 7 items.
                EventMenuItem[] menuitems = new EventMenuItem[0];

                EventMenuItem event_menu = new EventMenuItem();
                    event_menu.text = "Only "+name;
                    // The return data takes the form "kind-value", for example "event-117" or
                    // "team-" followed by the team typeid.
                    event_menu.returndata = "event-" + type;
                    Array.Resize(ref menuitems, menuitems.Length+1);
                    menuitems[menuitems.Length -1] = event_menu;
                

                // Each presence check and its id call scan Properties separately, so a missing
                // team costs one scan and a present one two.
                if (team1 != null)
                {
                    EventMenuItem team1_menu = new EventMenuItem();
                    team1_menu.text = "Only " + team1;
                    team1_menu.returndata = "team-" + team1id;
                    Array.Resize(ref menuitems, menuitems.Length + 1);
                    menuitems[menuitems.Length - 1] = team1_menu;
                }

                // Team 2 is listed even when the first team is missing, so order follows the fixed
                // sequence, not position counts.
                if (team2 != null)
                {
                    EventMenuItem team2_menu = new EventMenuItem();
                    team2_menu.text = "Only " + team2;
                    team2_menu.returndata = "team-" + team2id;
                    Array.Resize(ref menuitems, menuitems.Length + 1);
                    menuitems[menuitems.Length - 1] = team2_menu;
                }

                

                if (player1 != null)
                {
                    EventMenuItem player1_menu = new EventMenuItem();
                    player1_menu.text = "Only " + player1;
                    player1_menu.returndata = "player-" + player1id;
                    Array.Resize(ref menuitems, menuitems.Length + 1);
                    menuitems[menuitems.Length - 1] = player1_menu;
                }

                if (player2 != null)
                {
                    EventMenuItem player2_menu = new EventMenuItem();
                    player2_menu.text = "Only " + player2;
                    player2_menu.returndata = "player-" + player2id;
                    Array.Resize(ref menuitems, menuitems.Length + 1);
                    menuitems[menuitems.Length - 1] = player2_menu;
                }


                

                EventMenuItem rating_menu = new EventMenuItem();
                // Both the text and the return data read rating at the moment the menu is built.
                rating_menu.returndata = "rating-" + rating;
                // With rating 3 this reads "Only 3+ Stars" and returns "rating-3".
                rating_menu.text = "Only " + rating + "+ Stars";
                Array.Resize(ref menuitems, menuitems.Length + 1);
                menuitems[menuitems.Length - 1] = rating_menu;

               



                EventMenuItem clear_menu = new EventMenuItem();
                // Keeps the same kind-value form as the other entries, with clear on both sides.
                clear_menu.returndata = "clear-clear";
                clear_menu.text = "Clear Filter";
                Array.Resize(ref menuitems, menuitems.Length + 1);
                menuitems[menuitems.Length - 1] = clear_menu;

                // A new array is built on every read, so changes to Properties show up the next
                // time the menu is read.
                return menuitems;

            }

        }


        /// <summary>
        /// A fresh Event with start and stop shifted by syncoffset; with start 1200 and offset 300
        /// it starts at 1500.
        /// </summary>
        public Event toEvent
        {
            get
            {
                // The copy is a plain Event, so the football fields and Properties are not carried
                // over; only the menu built from them is.
                Event newevent = new Event();
                newevent.filepath = this.filepath;
                newevent.iconpath = this.iconpath;
                newevent.id = this.id;
                // Lead-in and lead-out are copied unchanged; only start and stop take the offset.
                newevent.leadin = this.leadin;
                newevent.leadout = this.leadout;
                newevent.name = this.name;
                newevent.rating = this.rating;
                newevent.start = this.start + this.syncoffset;
                newevent.stop = this.stop + this.syncoffset;
                // Reads the menu once here, so the copy keeps this snapshot even if properties
                // change later, and a subclass that overrides eventmenu supplies its own entries.
                newevent.eventmenu = eventmenu;
                



                // Each read of toEvent makes a separate Event, so callers holding an earlier copy
                // do not see later changes.
                return newevent;
            }






        }
    }
}
