/*
 * Reads and writes races, their events and the events' properties in a SQLite file under the
 * user's application data folder. The constructor first copies a blank database from the plugin
 * folder if none exists, then opens a static connection that every instance shares. Reads build
 * objects from the top down: getMatches fetches ids and calls getMatch for each row, which calls
 * getEvents, getEvent and getProperties in turn, each running its own query. addMatch and
 * deleteMatch each run as one transaction on that shared connection. Text placed inside quoted SQL
 * literals goes through escape first.
 */
using System;
using System.Data.SQLite;


namespace Player.data
{
    class editdata
    {

        /// <summary>
        /// Static, so all editdata objects share one connection. Connect opens it once, and later
        /// instances reuse it.
        /// </summary>
        public static SQLiteConnection conn = new SQLiteConnection();
        public editdata()
        {
            // Runs before Connect so that the database being opened is the copied one, with its
            // tables.
            checkDBExists();
            Connect();
        }


        public void checkDBExists()
        {
            System.Environment.SpecialFolder folder = System.Environment.SpecialFolder.ApplicationData;
            string path = Environment.GetFolderPath(folder) + "\\PriveLor\\formula1eventdb.db";
            if (!System.IO.File.Exists(path))
            {
                // The source path is relative, so it resolves against the process's current
                // directory. File.Copy throws if the target folder does not exist.
                System.IO.File.Copy("EMPPlugins\\newformula1eventdb.db", path);
            }
        }

        public void Connect()
        {
            // The shared connection may already be open from an earlier instance; in that case the
            // connection string is left as it is.
            if (conn.State != System.Data.ConnectionState.Open)
            {
                System.Environment.SpecialFolder folder = System.Environment.SpecialFolder.ApplicationData;
                string path = Environment.GetFolderPath(folder) + "\\PriveLor\\";
                conn.ConnectionString = "Data Source=" + path + "formula1eventdb.db";
                conn.Open();
            }
        }


        public Match[] getMatches()
        {
            SQLiteCommand command = conn.CreateCommand();
            // Newest first. addMatch stores dates as yyyy-MM-dd HH:mm:ss text, so text order
            // matches time order.
            command.CommandText = "select id from matches order by date desc";
            // Stays null when the table has no rows, so callers get null rather than an empty
            // array.
            Match[] matches = null;
            int counter = 0;
            SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                // The array grows by one slot per row. Array.Resize on a null reference creates a
                // one-element array.
                Array.Resize(ref matches, counter + 1);
                // Each row triggers a full nested load of that match, its events and their
                // properties.
                matches[counter] = getMatch(Convert.ToInt32(reader[0]));
                counter++;
            }
            reader.Close();
            command.Dispose();
            return matches;
        }

        public Match getMatch(int matchid)
        {
            SQLiteCommand command = conn.CreateCommand();
            // If no row has this id, Read returns false and the column reads below throw.
            command.CommandText = "select * from matches where id = " + matchid;
            SQLiteDataReader reader = command.ExecuteReader();
            reader.Read();
            Match match = new Match();
            match.setID(Convert.ToInt32(reader["id"]));
            match.setRaceName(reader["racename"].ToString());
            match.setDate(reader["date"].ToString());
            // addMatch splits the path at the last backslash, and joining the two parts restores
            // it. For example, folder C:\Videos\ and file race.avi give C:\Videos\race.avi.
            match.setFilename(reader["filepath"].ToString() + reader["filename"].ToString());
            // Runs while this reader is still open, so the nested queries share the connection
            // with it.
            match.setEvents(getEvents(match.getID()));
            reader.Close();
            command.Dispose();
            return match;
        }

        public Formula1Event[] getEvents(int matchid)
        {
            using SQLiteCommand command = conn.CreateCommand();
            // Ordered by start so that Match.firstEvent and isSynced see the earliest event.
            command.CommandText = "select id from events where match = " + matchid + " order by start";
            Formula1Event[] events = null;
            int counter = 0;
            using (SQLiteDataReader reader = command.ExecuteReader())
                while (reader.Read())
                {
                    Array.Resize(ref events, counter + 1);
                    events[counter] = getEvent(Convert.ToInt32(reader[0]));
                    counter++;
                }
            return events;
        }

        public Formula1Event getEvent(int eventid)
        {
            using SQLiteCommand command = conn.CreateCommand();
            // The join gives each event the same full media path as its match.
            command.CommandText = "select events.*, matches.filename, matches.filepath from events, matches where matches.id = events.match and events.id = " + eventid;
            using SQLiteDataReader reader = command.ExecuteReader();
            reader.Read();
            Formula1Event e = new Formula1Event();
            e.id = Convert.ToInt32(reader["id"]);
            e.matchid = Convert.ToInt32(reader["match"]);
            e.type = Convert.ToInt32(reader["event_type_id"]);
            // frmSync subtracts start from a millisecond value, so start is treated as
            // milliseconds there.
            e.start = Convert.ToInt32(reader["start"]);
            e.stop = Convert.ToInt32(reader["stop"]);
            e.leadin = Convert.ToInt32(reader["leadin"]);
            e.leadout = Convert.ToInt32(reader["leadout"]);
            e.rating = Convert.ToInt32(reader["rating"]);
            e.iconpath = reader["icon"].ToString();
            // Loaded with further queries while this reader is still open.
            e.Properties = getProperties(eventid);
            e.name = reader["name"].ToString();
            e.period = Convert.ToInt32(reader["period"]);
            e.syncoffset = Convert.ToInt32(reader["syncoffset"]);
            e.filepath = reader["filepath"].ToString() + reader["filename"].ToString();
            reader.Close();
            return e;
        }

        private Property[] getProperties(int eventid)
        {
            using SQLiteCommand command = conn.CreateCommand();
            command.CommandText = "select id from properties where eventid = " + eventid;
            // Null when the event has no properties; addMatch and deleteMatch both skip a null
            // array.
            Property[] properties = null;
            int counter = 0;
            using (SQLiteDataReader reader = command.ExecuteReader())
                while (reader.Read())
                {
                    Array.Resize(ref properties, counter + 1);
                    properties[counter] = getProperty(Convert.ToInt32(reader[0]));
                    counter++;
                }
            return properties;
        }

        private Property getProperty(int propertyid)
        {
            using SQLiteCommand command = conn.CreateCommand();
            command.CommandText = "select * from properties where id = " + propertyid;
            using SQLiteDataReader reader = command.ExecuteReader();
            reader.Read();
            Property p = new Property();
            // Columns are read by position (0 id, 2 name, 3 value, 4 type id), and column 1 is not
            // read. This depends on the table's column order.
            p.id = Convert.ToInt32(reader[0]);
            p.name = reader[2].ToString();
            p.value = reader[3].ToString();
            p.typeid = reader[4].ToString();
            reader.Close();
            return p;
        }

        public bool fileInDB(string newfilename)
        {
            using SQLiteCommand command = conn.CreateCommand();
            // With no backslash, LastIndexOf gives -1, so the whole text is the file name and the
            // folder is empty. For example, C:\Videos\race.avi gives race.avi and C:\Videos\ with
            // the trailing backslash kept.
            string filename = newfilename.Substring(newfilename.LastIndexOf("\\") + 1);

            string filepath = newfilename.Substring(0, newfilename.Length - filename.Length);
            command.CommandText = "select * from matches where filename = '" + escape(filename) + "' and filepath = '" + escape(filepath) + "'";
            using SQLiteDataReader reader = command.ExecuteReader();
            reader.Read();
            // HasRows tells whether the query matched any row.
            if (reader.HasRows)
            {
                reader.Close();
                return true;
            }
            else
            {
                reader.Close();
                return false;
            }
        }

        /// <summary>
        /// Inserts the match, its events and their properties in one transaction, writes the new
        /// ids back into the objects and returns the match id. getEvents must not be null, and
        /// every event must be a Formula1Event; on an exception the transaction rolls back.
        /// </summary>
        public int addMatch(Match newmatch)
        {
            Event[] events = newmatch.getEvents();
            SQLiteCommand command = conn.CreateCommand();
            using SQLiteTransaction trans = conn.BeginTransaction();
            string theQuery;

            //escape filename and set variables
            string filename = newmatch.getFilename().Substring(newmatch.getFilename().LastIndexOf("\\") + 1);
            // Uses the same split as fileInDB, so fileInDB finds the rows written here.
            string filepath = newmatch.getFilename().Substring(0, newmatch.getFilename().Length - filename.Length);

            //insert match
            theQuery = String.Format("insert into matches ('racename','date','filename','filepath') values ('{0}','{1}','{2}','{3}')",
            escape(newmatch.getRaceName()),
            (Convert.ToDateTime(newmatch.getDate())).ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss"), escape(filename), escape(filepath));
            // The date text is parsed with Convert.ToDateTime under the current culture and
            // rewritten in the sortable form that getMatches orders by. Text that cannot be parsed
            // throws, and the transaction rolls back.
            command.CommandText = theQuery;
            command.ExecuteNonQuery();

            //get the id of the match we just inserted
            command.CommandText = "select last_insert_rowid()";
            // last_insert_rowid is scoped to the connection, so it returns the row just inserted
            // on this shared connection.
            SQLiteDataReader reader = command.ExecuteReader();
            reader.Read();
            // Written back so that the event rows below can refer to it and the caller receives
            // it.
            newmatch.setID(Convert.ToInt32(reader[0]));
            reader.Close();
            reader.Dispose();
            Formula1Event ev;
            Property[] props;
            //insert all the events for this match
            foreach (Event e in events)
            {
                ev = (Formula1Event)e;
                // No event id is supplied; the database assigns a new one, which is read back
                // below.
                theQuery = String.Format("insert into events ('match','event_type_id','start','stop','leadin','leadout','rating','icon','name','period','syncoffset','event_type_full') values ({0},{1},{2},{3},{4},{5},{6},'{7}','{8}',{9},{10},'{11}')",
                newmatch.getID(), ev.type, ev.start, ev.stop, ev.leadin, ev.leadout, ev.rating, escape(ev.iconpath), escape(ev.name), ev.period, ev.syncoffset, escape(Convert.ToString(ev.typefull)));
                command.CommandText = theQuery;
                command.ExecuteNonQuery();

                //get the id of the event we just inserted
                command.CommandText = "select last_insert_rowid()";
                reader = command.ExecuteReader();
                reader.Read();
                // Overwrites the id in the caller's object, which deleteMatch later deletes by.
                ev.id = Convert.ToInt32(reader[0]);
                reader.Close();

                //insert the events properties
                props = ev.Properties;
                if (props != null)
                {
                    foreach (Property p in props)
                    {
                        // property_type_id is written as 0 whatever typeid the property holds, and
                        // p.id is left unchanged.
                        theQuery = String.Format("insert into properties ('eventid','property_type_id','name','value') values ({0},{1},'{2}','{3}')", ev.id, 0, escape(p.name), escape(p.value));
                        command.CommandText = theQuery;
                        command.ExecuteNonQuery();
                    }
                }

            }
            // Nothing is kept until this commit; leaving before it disposes the transaction, which
            // rolls it back.
            trans.Commit();
            command.Dispose();
            return newmatch.getID();
        }

        /// <summary>
        /// Deletes by the ids held in the match object, so the object must reflect the database, as
        /// after getMatch. Properties go first, then events, then the match, all in one
        /// transaction, which an exception rolls back. getMatch leaves the events of a match
        /// without any null.
        /// </summary>
        public void deleteMatch(Match match)
        {
            SQLiteCommand command = conn.CreateCommand();
            using SQLiteTransaction trans = conn.BeginTransaction();
            // A null event array is treated as empty, so only the match row is deleted.
            Formula1Event[] events = match.getEvents() ?? new Formula1Event[0];
            foreach (Formula1Event e in events)
            {
                if (e.Properties != null)
                {
                    Property[] properties = e.Properties;
                    foreach (Property p in properties)
                    {
                        // Deletes by the property ids held in memory, one statement per property.
                        command.CommandText = "delete from properties where id =" + p.id;
                        command.ExecuteNonQuery();
                    }
                }
                command.CommandText = "delete from events where id =" + e.id;
                command.ExecuteNonQuery();
            }
            // A delete whose id matches no row changes nothing and raises no error.
            command.CommandText = "delete from matches where id =" + match.getID();
            command.ExecuteNonQuery();
            trans.Commit();
            command.Dispose();
        }

        public string escape(string escapestring)
        {
            // Doubling each quote keeps the text inside the SQL literal, so O'Brien becomes
            // O''Brien. Null passes through, and String.Format then inserts it as empty text.
            if (escapestring != null)
                return escapestring.Replace("'", "''");
            else
                return escapestring;
        }

    }
}
