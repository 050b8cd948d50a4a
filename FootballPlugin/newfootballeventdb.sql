-- The empty match database that editdata.checkDBExists copies for each user. editdata reads
-- matches and properties by column position, so the column order matters.
CREATE TABLE matches (id INTEGER PRIMARY KEY AUTOINCREMENT, team1 TEXT, team2 TEXT, date TEXT, filename TEXT, filepath TEXT);
CREATE TABLE events (id INTEGER PRIMARY KEY AUTOINCREMENT, match INTEGER, event_type_id INTEGER, start INTEGER, stop INTEGER,
  leadin INTEGER, leadout INTEGER, rating INTEGER, icon TEXT, name TEXT, period INTEGER, syncoffset INTEGER, event_type_full TEXT);
CREATE TABLE properties (id INTEGER PRIMARY KEY AUTOINCREMENT, eventid INTEGER, name TEXT, value TEXT, property_type_id TEXT);
