-- The empty race database that editdata.checkDBExists copies for each user.
CREATE TABLE matches (id INTEGER PRIMARY KEY AUTOINCREMENT, racename TEXT, date TEXT, filename TEXT, filepath TEXT);
CREATE TABLE events (id INTEGER PRIMARY KEY AUTOINCREMENT, match INTEGER, event_type_id INTEGER, start INTEGER, stop INTEGER,
  leadin INTEGER, leadout INTEGER, rating INTEGER, icon TEXT, name TEXT, period INTEGER, syncoffset INTEGER, event_type_full TEXT);
-- editdata reads properties by column position: id, eventid, name, value, property_type_id.
CREATE TABLE properties (id INTEGER PRIMARY KEY AUTOINCREMENT, eventid INTEGER, name TEXT, value TEXT, property_type_id TEXT);
