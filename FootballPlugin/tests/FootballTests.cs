/*
 * Drives the football plug-in as a user does and checks the host's playlists, the icon menus and
 * the database. The static constructor calls Ui.RunFromLayout once for the class, and Host keeps
 * the chosen host in a static field, so every test after the first shares one host and one
 * browser. All tests also share one database, so each stores its match under its own file name,
 * and Select picks the first list item starting with that path.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AddEditor.ui;
using Player;
using Player.data;
using Xunit;

public class FootballTests
{
    static frmLoadTool host;

    static FootballTests()
    {
        Ui.RunFromLayout();
    }

    /// <summary>
    /// Properties come as flat triples of name, value and typeid, so their count must be a multiple
    /// of three; every event lasts 1000 ms, e.g. start 3000 gives stop 4000.
    /// </summary>
    static FootballEvent Ev(int type, string name, int start, int rating, params string[] properties)
    {
        FootballEvent ev = new FootballEvent { type = type, name = name, start = start, stop = start + 1000, rating = rating, iconpath = "goal.png", period = 1 };
        for (int i = 0; i < properties.Length; i += 3)
        {
            ev.addProperty(new Property { name = properties[i], value = properties[i + 1], typeid = properties[i + 2] });
        }
        return ev;
    }

    /// <summary>
    /// Only the file and date vary; the file is joined to Ui.Data, the same prefix that Select and
    /// the asserts look for.
    /// </summary>
    static Match NewMatch(string file, string date, params FootballEvent[] events)
    {
        Match match = new Match();
        match.setTeam1("Arsenal");
        match.setTeam2("Chelsea");
        match.setDate(date);
        match.setFilename(Ui.Data + file);
        match.setEvents(events);
        return match;
    }

    /// <summary>
    /// A match put in the database as the tries do: Arsenal v Chelsea, three events.
    /// </summary>
    static Match AddMatch(string file)
    {
        // Events start at 1000, 3000 and 6000 ms with ratings 3, 5 and 2; the last goal also
        // carries Team 2 and Player 2, so its menu and read-back fields cover both sides.
        Match match = NewMatch(file, "2010-05-01 15:00",
            Ev(117, "Kick off", 1000, 3, "Team", "Arsenal", "T1"),
            Ev(16, "Goal", 3000, 5, "Team", "Arsenal", "T1", "Player", "Henry", "P14"),
            Ev(16, "Goal", 6000, 2, "Team", "Chelsea", "T2", "Team 2", "Arsenal", "T1", "Player", "Drogba", "P11", "Player 2", "Henry", "P14"));
        new editdata().addMatch(match);
        return match;
    }

    // Football chosen in the host; its browser lives as long as the process.
    static frmPlayer Host()
    {
        if (host == null)
        {
            host = Ui.Choose(new FootballPlugin());
        }
        return Ui.Get<frmPlayer>(host, "player");
    }

    static frmBrowser Browser { get { return Ui.Get<frmBrowser>(typeof(PluginData), "FootballUI"); } }

    static void Select(string file)
    {
        Browser.updatematchlist();
        ListBox matches = Ui.Get<ListBox>(Browser, "lstMatches");
        // FindIndex gives -1 when no item starts with the path, which leaves nothing selected and
        // makes the click handlers return without acting.
        matches.SelectedIndex = matches.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith(Ui.Data + file));
    }

    /// <summary>
    /// A match played in the host from its browser.
    /// </summary>
    static frmPlayer PlayMatch(string file)
    {
        frmPlayer window = Host();
        AddMatch(file);
        Select(file);
        Ui.Click(Browser, "btnPlay_Click");
        return window;
    }

    [Fact]
    public void TheHostListsFootballAndItsPanelListsTheMatches()
    {
        AddMatch("listed.mp4");
        Host();
        Assert.Equal("Football", Ui.Get<ListBox>(host, "lstPlugins").Text);
        Assert.Same(Ui.Get<Panel>(host, "pnlPlugin"), Browser.Parent);
        // Refreshed here because the browser may have been built by an earlier test, before this
        // match was stored.
        Browser.updatematchlist();
        // The item is describeMatch on one line: the path, the stored date with seconds added,
        // then the teams.
        Assert.Contains(Ui.Data + "listed.mp4 - 2010-05-01 15:00:00 - Arsenal V Chelsea", Ui.Get<ListBox>(Browser, "lstMatches").Items.Cast<string>());
        Assert.Equal("Up", new FootballPlugin().handleKeypress("Up"));
    }

    [Fact]
    public void PlayingAMatchHandsItsEventsToTheHost()
    {
        frmPlayer window = PlayMatch("clip_a.mp4");
        Assert.Equal(new[] { 1000, 3000, 6000 }, window.getWholePlaylist().Select(e => e.start));
        Assert.Equal(Ui.Data + "clip_a.mp4", window.getWholePlaylist()[0].filepath);
        Assert.Same(window.getWholePlaylist(), filter.currentWholePlaylist);
        window.stop();
    }

    [Fact]
    public void DeletingAMatchRemovesItAndItsEvents()
    {
        Host();
        Match match = AddMatch("deleted.mp4");
        Select("deleted.mp4");
        Ui.Click(Browser, "btnDelete_Click");
        Assert.DoesNotContain(Ui.Get<ListBox>(Browser, "lstMatches").Items.Cast<string>(), s => s.StartsWith(Ui.Data + "deleted.mp4"));
        Assert.False(new editdata().fileInDB(Ui.Data + "deleted.mp4"));
        // Counted straight from the events table through editdata.conn, so a deleted match row
        // whose events stayed behind would fail here.
        Assert.Equal(0L, new System.Data.SQLite.SQLiteCommand("select count(*) from events where match = " + match.getID(), editdata.conn).ExecuteScalar());

        // A match without events reads back with none: it plays nothing and is deleted all the same.
        new editdata().addMatch(NewMatch("empty.mp4", "2010-05-02 15:00"));
        Select("empty.mp4");
        Ui.Click(Browser, "btnPlay_Click");
        Assert.Empty(Host().getWholePlaylist());
        Ui.Click(Browser, "btnDelete_Click");
        Assert.False(new editdata().fileInDB(Ui.Data + "empty.mp4"));
    }

    [Fact]
    public void TheIconMenuNarrowsByTypeTeamPlayerAndStarsAndClears()
    {
        frmPlayer window = PlayMatch("clip_b.mp4");
        Panel strip = Ui.Get<Panel>(window, "iconPanel");
        Func<int, string, ToolStripItem> item = (i, name) => strip.Controls["icon-" + i].Controls["icon-" + i].ContextMenuStrip.Items[name];
        Func<int[]> starts = () => window.getCurrentPlaylist().Select(e => e.start).ToArray();
        // Icon 2 is the last goal: its menu lists the event type, the Team id before the Team 2
        // id, the Player id before the Player 2 id, its rating and clear.
        Assert.Equal(new[] { "event-16", "team-T2", "team-T1", "player-P11", "player-P14", "rating-2", "clear-clear" },
            strip.Controls["icon-2"].Controls["icon-2"].ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Name));

        // Traced by starts: team-T1 keeps all three, as each event names T1; player-P14 keeps the
        // two goals naming P14; rating-5 keeps the goal at 3000; clear gives back all three;
        // event-16 keeps both type-16 goals and drops the type-117 kick off.
        item(0, "team-T1").PerformClick();
        Assert.Equal(new[] { 1000, 3000, 6000 }, starts());
        item(2, "player-P14").PerformClick();
        Assert.Equal(new[] { 3000, 6000 }, starts());
        item(0, "rating-5").PerformClick();
        Assert.Equal(new[] { 3000 }, starts());
        item(0, "clear-clear").PerformClick();
        Assert.Equal(new[] { 1000, 3000, 6000 }, starts());
        item(1, "event-16").PerformClick();
        Assert.Equal(new[] { 3000, 6000 }, starts());
        window.stop();
    }

    [Fact]
    public void AMatchReadBackHasItsTeamsEventsAndProperties()
    {
        // A save that fails leaves no transaction open, so the next one is in the file.
        Assert.Throws<FormatException>(() => new editdata().addMatch(NewMatch("unsaved.mp4", "next spring")));
        Match stored = new editdata().getMatch(AddMatch("stored.mp4").getID());
        Assert.Equal("2010-05-01 15:00:00", stored.getDate());
        Assert.Equal(Ui.Data + "stored.mp4", stored.getFilename());
        FootballEvent goal = stored.getEvents()[2];
        // The Team, Team 2, Player and Player 2 properties come back as the team1, team2, player1
        // and player2 fields, ids included.
        Assert.Equal(new object[] { 16, "Goal", 6000, 2, "Chelsea", "T2", "Arsenal", "Drogba", "P14" },
            new object[] { goal.type, goal.name, goal.start, goal.rating, goal.team1, goal.team1id, goal.team2, goal.player1, goal.player2id });
        Assert.Null(stored.getEvents()[0].player1);
        Assert.Equal(-1, stored.get2ndKickOff());
        using (System.Data.SQLite.SQLiteConnection other = new System.Data.SQLite.SQLiteConnection(editdata.conn.ConnectionString))
        {
            other.Open();
            // A second connection sees the row only once the save is committed, not merely inside
            // editdata.conn.
            Assert.Equal(1L, new System.Data.SQLite.SQLiteCommand("select count(*) from matches where id = " + stored.getID(), other).ExecuteScalar());
        }
    }
}
