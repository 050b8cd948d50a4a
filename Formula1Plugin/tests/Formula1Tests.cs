/*
 * Tests the Formula 1 browser alone and inside the host, reading .evx files, the database round
 * trip, criteria and filters, adding races through frmMatchData against a local provider, syncing,
 * and key and icon-menu filtering. Races come from one .evx template filled by string.Format and
 * written to a fresh temporary folder, then saved with editdata under a per-test race name, since
 * all tests share one database. The host, its player and the provider process are made once and
 * kept in static fields.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using AddEditor.ui;
using Player;
using Player.data;
using Player.ui;
using Xunit;

public class Formula1Tests
{
    /// <summary>
    /// {0} and {1} take the race name and the date. Events start at 1000, 4000, 6000 and 8000 ms
    /// with ratings 2, 4, 1 and 5; the third has no icon and no properties and is the blank readevx
    /// leaves out.
    /// </summary>
    const string Evx = @"<events>
<event name=""Start"" start=""1000"" stop=""2000"" eventTypeId=""1"" iconfile=""icons\start.png"" rating=""2""><leadIn>100</leadIn><leadOut>40</leadOut>
  <property name=""RaceName"" id=""1"" value=""{0}""/><property name=""Date"" id=""2"" value=""{1}""/><property name=""Drivers 1"" id=""3"" value=""Alonso""/></event>
<event name=""Goal (own)"" start=""4000"" stop=""5000"" eventTypeId=""2"" iconfile=""pass.png"" rating=""4"">
  <property name=""Drivers 1"" id=""3"" value=""Alonso""/><property name=""Drivers 2"" id=""4"" value=""Button""/></event>
<event name=""Blank"" start=""6000"" stop=""7000"" eventTypeId=""3"" rating=""1""/>
<event name=""Crash"" start=""8000"" stop=""9000"" eventTypeId=""4"" iconfile=""crash.png"" rating=""5""><property name=""Drivers 1"" id=""4"" value=""Button""/></event>
</events>";

    /// <summary>
    /// A new folder under the temp path for each run, so .evx files of earlier runs never show up
    /// in the provider's list.
    /// </summary>
    static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evx" + Guid.NewGuid())).FullName;
    /// <summary>
    /// Zero until StartProvider has launched the provider in this process.
    /// </summary>
    static int providerPort;
    static frmLoadTool host;

    static Formula1Tests()
    {
        Ui.RunFromLayout();
    }

    static string WriteEvx(string name, string race, string date)
    {
        string path = Path.Combine(Folder, name);
        File.WriteAllText(path, string.Format(Evx, race, date));
        return path;
    }

    /// <summary>
    /// A race in the database, read from an .evx as the browser adds it.
    /// </summary>
    static Match AddRace(string race, int syncoffset = 0, string video = "clip_a.mp4")
    {
        // Every event gets the same syncoffset before the save, which PlayRace's playlist shows as
        // shifted starts.
        Match match = new evx().readevx(WriteEvx(race + ".evx", race, "2011-04-10 09:00"));
        match.setFilename(Ui.Data + video);
        foreach (Formula1Event ev in match.getEvents())
        {
            ev.syncoffset = syncoffset;
        }
        new editdata().addMatch(match);
        return match;
    }

    static bool InDatabase(string race)
    {
        // A null from getMatches counts as no races.
        return (new editdata().getMatches() ?? new Match[0]).Any(m => m.getRaceName() == race);
    }

    static void Select(frmBrowser browser, string race)
    {
        browser.updatematchlist();
        ListBox races = Ui.Get<ListBox>(browser, "lstRaces");
        // Matching on the name plus ' - ' keeps one race name from selecting another that only
        // starts with it.
        races.SelectedIndex = races.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith(race + " - "));
    }

    static void StartProvider()
    {
        if (providerPort == 0)
        {
            // Port 0 makes the system pick a free port; the listener is stopped at once so the
            // provider can take it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            providerPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // python3 runs the provider script with the folder of .evx files and the port.
            ProcessStartInfo start = new ProcessStartInfo("python3", string.Format("\"{0}stubs/f1provider.py\" \"{1}\" {2}", Ui.Root, Folder, providerPort));
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            Process provider = Process.Start(start);
            // Killed when the app domain unloads, so the provider does not outlive the test run.
            AppDomain.CurrentDomain.DomainUnload += delegate { provider.Kill(); };
            Ui.WaitFor(() =>
            {
                try
                {
                    // The check connects and closes at once; a SocketException means the provider
                    // is not listening yet.
                    new TcpClient("127.0.0.1", providerPort).Close();
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            });
        }
        // Set on every call, since AddingAVideoReportsABadFileAndAnUnreachableProvider points the
        // proxy elsewhere at its end.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + providerPort);
    }

    // The plug-in chosen in the host, as a user does; its browser lives as long as the process.
    static frmPlayer Host()
    {
        if (host == null)
        {
            host = Ui.Choose(new AmericanFootballPlugin());
        }
        // The browser's lone run clears it.
        PluginData.Player = Ui.Get<frmPlayer>(host, "player");
        return Ui.Get<frmPlayer>(host, "player");
    }

    static frmBrowser HostBrowser { get { return Ui.Get<frmBrowser>(typeof(PluginData), "Formula1UI"); } }

    /// <summary>
    /// A race played in the host from its browser, as a user starts it.
    /// </summary>
    static frmPlayer PlayRace(string race, int syncoffset = 0)
    {
        frmPlayer window = Host();
        AddRace(race, syncoffset);
        Select(HostBrowser, race);
        Ui.Click(HostBrowser, "btnPlay_Click");
        return window;
    }

    static string[] Names(Player.data.Event[] playlist)
    {
        return playlist.Select(e => e.name).ToArray();
    }

    [Fact]
    public void AloneTheBrowserListsTheRacesWithoutTheHostsControls()
    {
        // Cleared first because Host sets PluginData.Player in other tests and the browser reads
        // it only when constructed.
        PluginData.Player = null;
        AddRace("Alone GP");
        frmBrowser browser = new frmBrowser();
        // With syncoffset 0 the race lists as not synced, and the date comes back with seconds.
        Assert.Contains("Alone GP - 2011-04-10 09:00:00 (not synced)", Ui.Get<ListBox>(browser, "lstRaces").Items.Cast<string>());
        Assert.False(Ui.Get<Button>(browser, "btnPlay").Enabled);
        Assert.False(Ui.Get<Button>(browser, "btnWatch").Enabled);
        Assert.False(Ui.Get<Button>(browser, "btnSearch").Enabled);
        // Adding needs no player, so it stays enabled.
        Assert.True(Ui.Get<Button>(browser, "btnAdd").Enabled);
    }

    [Fact]
    public void SelectingARaceShowsItsPreview()
    {
        // A name whose Base64 form holds a '/'.
        Match race = AddRace("Preview GP", 0, "鈴鹿サーキット.mp4");
        screencapper.Capture(new Rectangle(0, 0, 40, 30), race.getFilename());
        frmBrowser browser = new frmBrowser();
        Select(browser, "Preview GP");
        // The 40 by 30 capture stored under the file name is the preview shown on selection.
        Assert.Equal(new Size(40, 30), Ui.Get<PictureBox>(browser, "picPreview").Image.Size);
        // A name never captured still gives an image, 1 by 1.
        Assert.Equal(new Size(1, 1), screencapper.Retrieve("never captured").Size);
    }

    [Fact]
    public void AddingAVideoDownloadsTheChosenRaceNewestFirst()
    {
        StartProvider();
        // Two .evx files for the provider to list; the newer race must come first, with its date
        // written month/day/year.
        WriteEvx("old.evx", "Old GP", "2009-03-29 07:00");
        WriteEvx("new.evx", "New GP", "2012-03-18 06:00");
        frmBrowser browser = new frmBrowser();
        frmMatchData matchData = new frmMatchData();
        matchData.setMediaPath(Ui.Data + "clip_b.mp4");
        matchData.setBrowser(browser);
        matchData.Show();
        ListBox races = Ui.Get<ListBox>(matchData, "racelist");
        Assert.StartsWith("03/18/2012", races.Items[0].ToString());
        // With no race chosen the form answers with a message and stays open.
        Assert.Equal("Please select a match to download", Ui.Answer(DialogResult.OK, () => Ui.Click(matchData, "btnSelectMatch_Click")));
        races.SelectedIndex = races.Items.Cast<string>().ToList().FindIndex(s => s.EndsWith(" - New GP"));
        Ui.Click(matchData, "btnSelectMatch_Click");
        // The form closes itself after saving, and the browser's list shows the race without a
        // refresh here, so saving updates the browser passed to setBrowser.
        Assert.True(Ui.WaitFor(() => matchData.IsDisposed));
        Assert.True(new editdata().fileInDB(Ui.Data + "clip_b.mp4"));
        Assert.Contains(Ui.Get<ListBox>(browser, "lstRaces").Items.Cast<string>(), s => s.StartsWith("New GP - 2012-03-18 06:00:00"));
    }

    [Fact]
    public void AddingAVideoReportsABadFileAndAnUnreachableProvider()
    {
        StartProvider();
        // Only the first event's start is replaced, so it is no longer a number.
        File.WriteAllText(Path.Combine(Folder, "bad.evx"), string.Format(Evx, "Bad GP", "2010-01-01").Replace("1000", "soon"));
        // Only blank events, whose properties are skipped too: without a date the save fails once
        // its transaction has begun.
        File.WriteAllText(Path.Combine(Folder, "blank.evx"), @"<events><event name=""Blank"" start=""0"" stop=""1"">
  <property name=""RaceName"" id=""1"" value=""Blank GP""/><property name=""Date"" id=""2"" value=""2010-01-02""/></event></events>");
        foreach (string race in new[] { "Bad GP", "Blank GP" })
        {
            frmMatchData matchData = new frmMatchData();
            matchData.setMediaPath(Ui.Data + "bad.mp4");
            matchData.setBrowser(new frmBrowser());
            matchData.Show();
            ListBox races = Ui.Get<ListBox>(matchData, "racelist");
            races.SelectedIndex = races.Items.Cast<string>().ToList().FindIndex(s => s.EndsWith(" - " + race));
            // Both files end in the same message and leave no race in the database.
            Assert.Equal("There was an error downloading the event file", Ui.Answer(DialogResult.OK, () => Ui.Click(matchData, "btnSelectMatch_Click")));
            Assert.False(InDatabase(race));
        }
        // No transaction was left open: a later race is in the file.
        AddRace("Kept GP");
        using (System.Data.SQLite.SQLiteConnection other = new System.Data.SQLite.SQLiteConnection(editdata.conn.ConnectionString))
        {
            other.Open();
            Assert.Equal(1L, new System.Data.SQLite.SQLiteCommand("select count(*) from matches where racename = 'Kept GP'", other).ExecuteScalar());
        }

        // With the proxy pointed away from the provider, merely showing frmMatchData reports the
        // connection message.
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
        Assert.Equal("A connection to the internet was Unavailable", Ui.Answer(DialogResult.OK, () => new frmMatchData().Show()));
    }

    [Fact]
    public void SyncStoresTheMarkedStartAsEveryEventsOffset()
    {
        AddRace("Sync GP");
        frmBrowser browser = new frmBrowser();
        Select(browser, "Sync GP");
        Ui.Click(browser, "btnSync_Click");
        frmSync sync = Ui.Get<frmSync>(browser, "sync");
        // Done before the start is marked only answers with a message; the form stays open.
        Assert.Equal("You Havn't Synced the start of the game.", Ui.Answer(DialogResult.OK, () => Ui.Click(sync, "btnDone_Click")));
        object player = Ui.Get<object>(sync, "syncPlayer");
        // A getTime of at least 2 is required before marking, so the mark is not zero.
        Assert.True(Ui.WaitFor(() => (int)Ui.Call(player, "getTime") >= 2));
        Ui.Click(sync, "btn1stkick_Click");
        // offset1st is a double, truncated to an int here.
        int mark = (int)Ui.Get<double>(sync, "offset1st");
        Assert.Equal("Synced", Ui.Get<Label>(sync, "lblStatus1st").Text);
        Ui.Click(sync, "btnDone_Click");
        Assert.True(sync.IsDisposed);
        Match synced = new editdata().getMatches().First(m => m.getRaceName() == "Sync GP");
        // Every event must hold the mark times 1000 minus 1000: a mark of 3 gives 2000.
        Assert.All(synced.getEvents(), ev => Assert.Equal(mark * 1000 - 1000, ev.syncoffset));
        // Done also refreshes this browser's list, which now shows the race as synced.
        Assert.Contains("Sync GP - 2011-04-10 09:00:00 (synced)", Ui.Get<ListBox>(browser, "lstRaces").Items.Cast<string>());
    }

    [Fact]
    public void DeletingARaceRemovesItFromTheDatabaseAndTheList()
    {
        AddRace("Delete GP");
        frmBrowser browser = new frmBrowser();
        Select(browser, "Delete GP");
        Ui.Click(browser, "btnDelete_Click");
        Assert.False(InDatabase("Delete GP"));
        Assert.DoesNotContain(Ui.Get<ListBox>(browser, "lstRaces").Items.Cast<string>(), s => s.StartsWith("Delete GP"));
    }

    [Fact]
    public void PlayingARaceHandsTheHostItsEventsWithTheSyncOffset()
    {
        frmPlayer window = PlayRace("Play GP", 500);
        // The offset of 500 is added to every start: 1000, 4000 and 8000 become 1500, 4500 and
        // 8500, and the blank at 6000 never appears.
        Assert.Equal(new[] { 1500, 4500, 8500 }, window.getWholePlaylist().Select(e => e.start));
        // The filter's whole playlist holds the same three events, with 'Goal (own)' named 'Goal'.
        Assert.Equal(new[] { "Start", "Goal", "Crash" }, Names(filter.currentWholePlaylist));
        window.stop();
    }

    [Fact]
    public void TheIconMenuNarrowsByDriverStarsAndEventAndClears()
    {
        frmPlayer window = PlayRace("Menu GP");
        Panel strip = Ui.Get<Panel>(window, "iconPanel");
        Func<int, string, ToolStripItem> item = (i, name) => strip.Controls["icon-" + i].Controls["icon-" + i].ContextMenuStrip.Items[name];
        // Icon 0 is the start event: its menu offers its event name, its one driver, its rating 2
        // and clear.
        Assert.Equal(new[] { "event-Start", "driver-Alonso", "rating-2", "clear-clear" },
            strip.Controls["icon-0"].Controls["icon-0"].ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Name));

        // driver-Button keeps the goal and the crash, which both name that driver; rating-5 then
        // leaves only the crash; clear restores all three; event-Goal keeps the goal alone.
        item(1, "driver-Button").PerformClick();
        Assert.Equal(new[] { "Goal", "Crash" }, Names(window.getCurrentPlaylist()));
        item(1, "rating-5").PerformClick();
        Assert.Equal(new[] { "Crash" }, Names(window.getCurrentPlaylist()));
        item(0, "clear-clear").PerformClick();
        Assert.Equal(new[] { "Start", "Goal", "Crash" }, Names(window.getCurrentPlaylist()));
        item(1, "event-Goal").PerformClick();
        Assert.Equal(new[] { "Goal" }, Names(window.getCurrentPlaylist()));
        window.stop();
    }

    [Fact]
    public void UpAndDownKeysRaiseAndLowerTheRatingFilter()
    {
        frmPlayer window = PlayRace("Keys GP");
        Action<Keys> key = k => Ui.Call(host, "frmLoadTool_KeyDown", host, new KeyEventArgs(k));
        key(Keys.Up);
        key(Keys.Up);
        key(Keys.Up);
        // Three Up presses drop the start, rated 2, but keep the events rated 4 and 5; two more
        // leave only the crash; five Down presses bring all three back.
        Assert.Equal(new[] { "Goal", "Crash" }, Names(window.getCurrentPlaylist()));
        key(Keys.Up);
        key(Keys.Up);
        Assert.Equal(new[] { "Crash" }, Names(window.getCurrentPlaylist()));
        for (int i = 0; i < 5; i++)
        {
            key(Keys.Down);
        }
        Assert.Equal(new[] { "Start", "Goal", "Crash" }, Names(window.getCurrentPlaylist()));
        window.stop();
    }

    [Fact]
    public void SearchPlaysTheEventsThatMatchAnyOrAllCriteria()
    {
        frmPlayer window = Host();
        AddRace("Search GP");
        Select(HostBrowser, "Search GP");
        Action<string, string, string> criterion = (field, op, value) =>
        {
            Ui.Get<ComboBox>(HostBrowser, "cboField").SelectedItem = field;
            Ui.Get<ComboBox>(HostBrowser, "cboOperator").SelectedItem = op;
            Ui.Get<ComboBox>(HostBrowser, "cboValue").SelectedItem = value;
            Ui.Click(HostBrowser, "btnAddCriteria_Click");
        };
        // Criteria live in the filter across tests, so they are cleared first and again at the
        // end.
        Ui.Click(HostBrowser, "btnClearCriteria_Click");
        criterion("Driver", "is", "Alonso");
        criterion("Rating", "greater than", "5");
        Ui.Get<RadioButton>(HostBrowser, "rbAny").Checked = true;
        Ui.Click(HostBrowser, "btnSearch_Click");
        // Any: the driver criterion holds for the start and the goal, and ratings compare
        // inclusively, so the crash, rated 5, passes 'greater than 5'.
        Assert.Equal(new[] { "Start", "Goal", "Crash" }, Names(window.getCurrentPlaylist()));

        Ui.Get<RadioButton>(HostBrowser, "rbAll").Checked = true;
        criterion("Driver", "is not", "Alonso");
        Ui.Click(HostBrowser, "btnSearch_Click");
        // All now joins 'is' and 'is not' for the same driver, which no event can meet, so nothing
        // plays.
        Assert.Empty(window.getCurrentPlaylist());
        Ui.Click(HostBrowser, "btnClearCriteria_Click");
        window.stop();
    }

    [Fact]
    public void WatchingTheVideoPlaysTheWholeFileInTheHost()
    {
        frmPlayer window = PlayRace("Watch GP");
        Ui.Click(HostBrowser, "btnWatch_Click");
        // Watching the whole file leaves the icon strip empty.
        Assert.Empty(Ui.Get<Panel>(window, "iconPanel").Controls);
        object vlc = Ui.Get<object>(typeof(Player.data.player), "vlcPlayer");
        // The condition needs playback running and a getTime of at least 3.
        Assert.True(Ui.WaitFor(() => (bool)Ui.Call(vlc, "getIsPlaying") && (int)Ui.Call(vlc, "getTime") >= 3));
        Assert.Equal(Ui.Data + "clip_a.mp4", Ui.Call(vlc, "getURL"));
        window.stop();
    }

    [Fact]
    public void AnEvxFileGivesTheRaceAndItsEventsButNotTheBlanks()
    {
        Match race = new evx().readevx(WriteEvx("read.evx", "Driver's Cup", "2010-11-14 14:00"));
        Assert.Equal("Driver's Cup", race.getRaceName());
        Assert.Equal("2010-11-14 14:00", race.getDate());
        Formula1Event[] events = race.getEvents();
        Assert.Equal(new[] { "Start", "Goal", "Crash" }, events.Select(e => e.name));
        // The icon keeps only its file name without the folder, and typefull is the eventTypeId
        // text.
        Assert.Equal(new object[] { 500, 200, "start.png", "1" }, new object[] { events[0].leadin, events[0].leadout, events[0].iconpath, events[0].typefull });
        Assert.Equal(new[] { "Alonso", "Button" }, events[1].drivers);
        // 'Drivers 1' and 'Drivers 2' both come back named 'Drivers'.
        Assert.Equal(new[] { "Drivers", "Drivers" }, events[1].Properties.Select(p => p.name));

        // The round trip through the database keeps names with quotes, the order and the drivers.
        race.setFilename(Ui.Data + "clip_b.mp4");
        // addMatch's result goes straight to getMatch, so it is the new race's id.
        Match stored = new editdata().getMatch(new editdata().addMatch(race));
        Assert.Equal("Driver's Cup", stored.getRaceName());
        Assert.Equal("2010-11-14 14:00:00", stored.getDate());
        Assert.Equal(Ui.Data + "clip_b.mp4", stored.getFilename());
        // Starts keep their order and the blank stays left out.
        Assert.Equal(new[] { 1000, 4000, 8000 }, stored.getEvents().Select(e => e.start));
        Assert.Equal(new[] { "Alonso", "Button" }, stored.getEvents()[1].drivers);
        Assert.False(stored.isSynced());
    }

    [Fact]
    public void CriteriaCompareRatingsInclusivelyAndDriversByAnyOfThem()
    {
        Formula1Event ev = new Formula1Event { name = "Crash", rating = 3 };
        ev.addProperty(new Property { name = "Drivers", value = "Button" });
        Func<string, string, string, bool> applies = (f, o, v) => new criteria(f, o, v).appliesTo(ev);
        // Rating 3 counts as both greater and less than 3, but not as greater than 4.
        Assert.True(applies("Rating", "greater than", "3"));
        Assert.True(applies("Rating", "less than", "3"));
        Assert.False(applies("Rating", "greater than", "4"));
        Assert.True(applies("Rating", "is not", "4"));
        Assert.True(applies("Driver", "is", "Button"));
        Assert.False(applies("Driver", "is not", "Button"));
        // 'is not' holds for an event without drivers.
        Assert.True(new criteria("Driver", "is not", "Button").appliesTo(new Formula1Event()));
        // Event names compare case-sensitively, and Team has no operators and does not apply here.
        Assert.False(applies("Event", "is", "crash"));
        Assert.False(applies("Team", "is", "Crash"));
        Assert.Empty(criteria.getOperators("Team"));
    }

    [Fact]
    public void TheRatingFilterNarrowsTheCurrentListAndClearGivesTheWholeOne()
    {
        Formula1Event[] whole = new evx().readevx(WriteEvx("filter.evx", "Filter GP", "2010-11-14 14:00")).getEvents();
        Formula1Event[] current = { whole[0], whole[2] };
        // manage filters current, not whole: rating 4 keeps only the crash although whole's goal
        // is rated 4 too, and the driver filter likewise skips the goal.
        Assert.Equal(new[] { "Crash" }, Names(playerfilter.manage(whole, current, "rating", "4")));
        Assert.Equal(new[] { "Crash" }, Names(playerfilter.manage(whole, current, "driver", "Button")));
        Assert.Empty(playerfilter.manage(whole, current, "team", "Button"));
        // clear hands back the whole array itself, not a copy.
        Assert.Same(whole, playerfilter.manage(whole, current, "clear", "clear"));
    }
}
