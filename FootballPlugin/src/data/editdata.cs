/*
 * Reads and writes matches, their events and the events' properties in a per-user SQLite file,
 * through one static connection shared by every instance. The constructor copies the file from a
 * template if it is missing and then opens the connection, which the other methods expect to be
 * open. Reads go from parent to child: getMatches lists ids and calls getMatch, which calls
 * getEvents, which calls getEvent and getProperties, with one query for each row. addMatch writes
 * a whole match inside a transaction and puts the new ids back on the objects. deleteMatch removes
 * the rows children first.
 */
using System;
using System.Data.SQLite;
using System.IO;
using PlugIns;

namespace Player.data
{
    class editdata
    {
        /// <summary>
        /// Static, so each editdata works on the same connection. Connect opens it only once, and
        /// later instances reuse it.
        /// </summary>
        public static SQLiteConnection conn = new SQLiteConnection();

        public editdata()
        {
            checkDBExists();
            Connect();
        }

        /// <summary>
        /// Seeds the per-user database from the template shipped beside the plug-in on first run.
        /// The PriveLor folder must already exist or the copy throws.
        /// </summary>
        public void checkDBExists()
        {
            Environment.SpecialFolder EnviOptions = Environment.SpecialFolder.ApplicationData;
            string dbPath = Environment.GetFolderPath(EnviOptions) + @"\PriveLor\";
            string dbFile = dbPath + "footballeventdb.db";

            if (!File.Exists(dbFile))
            {
                // The template path is relative, so it resolves against the process's current
                // directory.
                File.Copy("EMPPlugins\\newfootballeventdb.db", dbFile);
            }
        }

        public void Connect()
        {
            // Skipped when the connection is already open, so building a second editdata does not
            // reconnect.
            if (conn.State != System.Data.ConnectionState.Open)
            {
                Environment.SpecialFolder EnviOptions = Environment.SpecialFolder.ApplicationData;
                string dbPath = Environment.GetFolderPath(EnviOptions) + @"\PriveLor\";


                conn.ConnectionString = "Data Source=" + dbPath + "footballeventdb.db";
                conn.Open();
            }
        }

        /// <summary>
        /// Returns null, not an empty array, when there are no matches. The newest date comes
        /// first. Each id loads its full match with events and properties while this reader is
        /// still open.
        /// </summary>
        public Match[] getMatches()
        {
            SQLiteCommand command = conn.CreateCommand();
            command.CommandText = "select id from matches order by date desc";
            Match[] output = null;
            int count = 0;
            SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                // The array grows by one element per row, so n rows cost n copies.
                Array.Resize<Match>(ref output, count + 1);
                output[count] = getMatch(Convert.ToInt32(reader[0]));
                count++;
            }
            reader.Close();
            command.Dispose();
            return output;
        }

        public Match getMatch(Int32 matchid)
        {
            SQLiteCommand command = conn.CreateCommand();
            // The id is put straight into the SQL text. If no row has it, Read returns false and
            // the column access below throws.
            command.CommandText = "select * from matches where id = " + matchid;
            SQLiteDataReader reader = command.ExecuteReader();
            reader.Read();
            Match output = new Match();
            // Columns are read by position: id, team1, team2, date, then file name at 4 and folder
            // at 5.
            output.setID(Convert.ToInt32(reader[0]));
            output.setTeam1(reader[1].ToString());
            output.setTeam2(reader[2].ToString());
            output.setDate(reader[3].ToString());
            // Folder comes before file name, so "C:\v\" and "final.avi" become "C:\v\final.avi".
            output.setFilename(reader[5].ToString()+reader[4].ToString());
            
            // Events are loaded before this reader is closed. They stay null if the match has
            // none.
            output.setEvents(getEvents(output.getID()));
            reader.Close();
            command.Dispose();
            return output;
            
        }

        public FootballEvent[] getEvents(Int32 matchid)
        {
            SQLiteCommand command = conn.CreateCommand();
            // Ordered by start, which the kick-off getters in Match depend on to find the earliest
            // event.
            command.CommandText = "select id from events where match = " + matchid + " order by start";
            FootballEvent[] output = null;
            int count = 0;
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    Array.Resize<FootballEvent>(ref output, count + 1);
                    output[count] = getEvent(Convert.ToInt32(reader[0]));
                    count++;
                }
            }
            return output;
        }

        public FootballEvent getEvent(Int32 eventid)
        {
            SQLiteCommand command = conn.CreateCommand();
            // The join adds the owning match's filename and filepath, so each event carries its
            // video's full path.
            command.CommandText = "select events.*, matches.filename, matches.filepath from events, matches where matches.id = events.match and events.id = " + eventid;
            SQLiteDataReader reader = command.ExecuteReader();
            reader.Read();
            FootballEvent output = new FootballEvent();

            output.id = Convert.ToInt32(reader["id"]);
            output.matchid = Convert.ToInt32(reader["match"]);
            output.type = Convert.ToInt32(reader["event_type_id"]);
            output.start = Convert.ToInt32(reader["start"]);
            output.stop = Convert.ToInt32(reader["stop"]);
            output.leadin = Convert.ToInt32(reader["leadin"]);
            output.leadout = Convert.ToInt32(reader["leadout"]);
            output.rating = Convert.ToInt32(reader["rating"]);
            output.iconpath = reader["icon"].ToString();
            // Null when the event has no properties.
            output.Properties = getProperties(eventid);
            output.name = reader["name"].ToString();
            output.period = Convert.ToInt32(reader["period"]);
            output.syncoffset = Convert.ToInt32(reader["syncoffset"]);

            output.filepath = reader["filepath"].ToString() + reader["filename"].ToString();

            reader.Close();
            return output;
        }

        /// <summary>
        /// Returns null when there are no rows. Each id is loaded by getProperty while this reader
        /// is still open.
        /// </summary>
        private Property[] getProperties(Int32 eventid)
        {
            SQLiteCommand command = conn.CreateCommand();
            command.CommandText = "select id from properties where eventid = " + eventid;
            Property[] output = null;
            int count = 0;
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    Array.Resize<Property>(ref output, count + 1);
                    output[count] = getProperty(Convert.ToInt32(reader[0]));
                    count++;
                }
            }
            return output;
        }

        private Property getProperty(Int32 propertyid)
        {
            SQLiteCommand command = conn.CreateCommand();
            // Read by position: 0 is the id and 2 to 4 are name, value and typeid. Column 1 is not
            // read.
            command.CommandText = "select * from properties where id = " + propertyid;
            SQLiteDataReader reader = command.ExecuteReader();
            reader.Read();
            Property output = new Property();
            output.id = Convert.ToInt32(reader[0]);
            output.name = reader[2].ToString();
            output.value = reader[3].ToString();
            output.typeid = reader[4].ToString();
            reader.Close();
            return output;
        }

        public bool fileInDB(String newfilename)
        {
            SQLiteCommand command = conn.CreateCommand();
            // "C:\v\final.avi" splits into "final.avi" and "C:\v\". Without a backslash,
            // LastIndexOf gives -1, so the whole string becomes the file name and the folder is
            // "".
            String filename = newfilename.Substring(newfilename.LastIndexOf("\\")+1);
            String filepath = newfilename.Substring(0,newfilename.Length - filename.Length);
            command.CommandText = "select * from matches where filename = @filename and filepath = @filepath";
            command.Parameters.AddWithValue("@filename", filename);
            command.Parameters.AddWithValue("@filepath", filepath);
            SQLiteDataReader reader = command.ExecuteReader();
            reader.Read();
            // True if at least one match row has this same file name and folder.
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
        /// Every event must be a FootballEvent, or the cast below throws. The event array must not
        /// be null. Returns the new match id, which is also stored on newmatch.
        /// </summary>
        public Int32 addMatch(Match newmatch)
        {
            Event[] events = newmatch.getEvents();
            SQLiteCommand command = conn.CreateCommand();
            string SQLString;
            
            //filter path to seperate path and filename
            string filename = newmatch.getFilename().Substring(newmatch.getFilename().LastIndexOf("\\") + 1);
            string filepath = newmatch.getFilename().Substring(0, newmatch.getFilename().Length - filename.Length);

            // Disposed on the way out, which rolls back whatever an exception left uncommitted.
            using SQLiteTransaction myTrans = conn.BeginTransaction();

            SQLString = "insert into matches ('team1','team2','date','filename','filepath') values (@team1,@team2,@date,@filename,@filepath)";
            command.CommandText = SQLString;
            command.Parameters.AddWithValue("@team1", newmatch.getTeam1() ?? "");
            command.Parameters.AddWithValue("@team2", newmatch.getTeam2() ?? "");
            // The date is parsed with the current culture and stored as, for example, "2010-05-22
            // 15:00:00". This fixed width lets getMatches' text sort on date run in time order. A
            // date that cannot be parsed throws before any insert runs.
            command.Parameters.AddWithValue("@date", Convert.ToDateTime(newmatch.getDate()).ToString("yyyy'-'MM'-'dd' 'HH':'mm':'ss"));
            command.Parameters.AddWithValue("@filename", filename);
            command.Parameters.AddWithValue("@filepath", filepath);
            command.ExecuteNonQuery();
            // The same command object is reused for every insert, so its parameters are cleared
            // each time to avoid adding the same name twice.
            command.Parameters.Clear();

            // Returns the row id of this connection's latest insert, which is the new match. Every
            // event row below refers to it.
            command.CommandText = "select last_insert_rowid()";
            SQLiteDataReader reader = command.ExecuteReader();
            reader.Read();
            newmatch.setID(Convert.ToInt32(reader[0]));

            reader.Close();
            reader.Dispose();
            

            foreach (Event ev in events)
            {
                FootballEvent myevent = (FootballEvent)ev;
                // Numeric fields are formatted into the SQL text, while the text fields are bound
                // as parameters.
                SQLString = "insert into events ('match','event_type_id','start','stop','leadin','leadout','rating','icon','name','period','syncoffset','event_type_full') values ({0},{1},{2},{3},{4},{5},{6},@icon,@name,{7},{8},@typefull)";
                SQLString = String.Format(SQLString,
                    newmatch.getID(),
                    myevent.type,
                    myevent.start,
                    myevent.stop,
                    myevent.leadin,
                    myevent.leadout,
                    myevent.rating,
                    myevent.period,
                    myevent.syncoffset
                    );
                command.CommandText = SQLString;
                command.Parameters.AddWithValue("@icon", myevent.iconpath ?? "");
                command.Parameters.AddWithValue("@name", myevent.name ?? "");
                command.Parameters.AddWithValue("@typefull", myevent.typefull ?? "");
                command.ExecuteNonQuery();
                command.Parameters.Clear();

                command.CommandText = "select last_insert_rowid()";
                reader = command.ExecuteReader();
                reader.Read();
                // The new event id is kept on the object because each of its property rows uses it
                // as eventid.
                myevent.id = Convert.ToInt32(reader[0]);
                reader.Close();

                Property[] properties = myevent.Properties;
                if (properties != null)
                {
                    foreach (Property prop in properties)
                    {
                        SQLString = "insert into properties ('eventid','property_type_id','name','value') values ({0},@typeid,@name,@value)";
                        SQLString = String.Format(SQLString,
                            myevent.id
                            );
                        command.CommandText = SQLString;
                        // Unlike name and value, typeid has no "" fallback and is bound as it
                        // stands.
                        command.Parameters.AddWithValue("@typeid", prop.typeid);
                        command.Parameters.AddWithValue("@name", prop.name ?? "");
                        command.Parameters.AddWithValue("@value", prop.value ?? "");
                        command.ExecuteNonQuery();
                        command.Parameters.Clear();
                    }
                }

            }

            // On an exception before this line the transaction is rolled back, not committed.
            myTrans.Commit();
            command.Dispose();
            return newmatch.getID();   
        }

        /// <summary>
        /// Deletes children before parents, all inside one transaction, which an exception rolls
        /// back. It uses the ids held in the Match, not a fresh query.
        /// </summary>
        public void deleteMatch(Match match)
        {
            // Properties and events are located through the loaded objects, so rows added after
            // the match was loaded are not deleted here.
            SQLiteCommand command = conn.CreateCommand();
            using SQLiteTransaction myTrans = conn.BeginTransaction();
            // getMatch leaves the events null for a match without any.
            foreach (FootballEvent evt in match.getEvents() ?? new FootballEvent[0])
            {
                if (evt.Properties != null)
                {
                    foreach (Property prp in evt.Properties)
                    {
                        command.CommandText = "delete from properties where id ="+ prp.id;
                        command.ExecuteNonQuery();
                    }
                }
                // Each event row is deleted only after its properties are gone. The match row goes
                // last.
                command.CommandText = "delete from events where id =" + evt.id;
                command.ExecuteNonQuery();
            }
            command.CommandText = "delete from matches where id =" + match.getID();
            command.ExecuteNonQuery();
            myTrans.Commit();
            command.Dispose();
        }
        
        /// <summary>
        /// Doubles each single quote, so "O'Neil" becomes "O''Neil". A null input is returned as
        /// null.
        /// </summary>
        public string escape(string escapestring)
        {
            if (escapestring != null)
                return escapestring.Replace("'", "''");
            else
                return escapestring;
        }


    }
}
