/*
 * xUnit tests drive the host form and its embedded player through a fake plug-in that records what
 * it is given. Each test gets a host with the fake plug-in already chosen and reads private fields
 * and calls handlers named as strings. Most tests set a playlist of events built by Ev, then wait
 * until the player's index and VLC's state match. Dispose stops playback and disposes the host
 * after every test, so no playback runs on into the next one.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AddEditor.ui;
using Player;
using Player.data;
using Player.Properties;
using Player.vlc;
using PlugIns;
using skincrafter;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test and disposes it afterwards, so every test starts with
/// its own host, player and fake plug-in.
/// </summary>
public class HostTests : IDisposable
{
    /// <summary>
    /// A plug-in that records what the host hands it.
    /// </summary>
    class FakePlugin : IPlugin
    {
        public IEventPlayer player;
        public Panel panel;
        public object menuSender;
        /// <summary>
        /// Starting empty, each key appends its name plus a space, giving strings such as "Right
        /// Space ".
        /// </summary>
        public string keys = "";

        /// <summary>
        /// Icons are looked up under this name, as the expected path Icons/Fake/none.png shows.
        /// </summary>
        public string Name { get { return "Fake"; } }
        public void setPanel(ref Panel pnlUI) { panel = pnlUI; }
        public IEventPlayer Player { set { player = value; } }
        public void EventMenuClick(object sender, EventArgs e) { menuSender = sender; }
        public void ShowHide() { }
        public string handleKeypress(string keycode) { keys += keycode + " "; return keycode; }
    }

    FakePlugin plugin = new FakePlugin();
    frmLoadTool host;
    frmPlayer window;

    static HostTests()
    {
        // A static constructor runs once, before the first test instance is built.
        Ui.RunFromLayout();
    }

    public HostTests()
    {
        host = Ui.Choose(plugin);
        // The window read from the host's player field is the same object the plug-in was handed,
        // as the second test asserts.
        window = Ui.Get<frmPlayer>(host, "player");
    }

    public void Dispose()
    {
        window.stop();
        host.Dispose();
    }

    static Event Ev(string file, int start, int stop, int rating = 0, int leadin = 0)
    {
        // id and name both come from start: Ev("clip_a.mp4", 1000, 2000, 2) gives id 1000, name
        // "event 1000" and rating 2. start and stop are milliseconds, while VLC's time is read in
        // seconds.
        return new Event { id = start, name = "event " + start, filepath = Ui.Data + file, iconpath = "none.png", start = start, stop = stop, rating = rating, leadin = leadin };
    }

    player Engine { get { return Ui.Get<player>(window, "player"); } }
    VLCPlayer Vlc { get { return Ui.Get<VLCPlayer>(Engine, "vlcPlayer"); } }
    Panel Strip { get { return Ui.Get<Panel>(window, "iconPanel"); } }
    /// <summary>
    /// Each strip entry is a container named icon-i that holds a picture box of the same name.
    /// </summary>
    PictureBox Icon(int i) { return (PictureBox)Strip.Controls["icon-" + i].Controls["icon-" + i]; }

    /// <summary>
    /// Whether the icon shows the playing event's yellow border.
    /// </summary>
    bool Playing(int i)
    {
        return Ui.WaitFor(() =>
        {
            Bitmap border = new Bitmap(80, 68);
            Strip.Controls["icon-" + i].DrawToBitmap(border, new Rectangle(0, 0, 80, 68));
            // The container is drawn at 80x68, and its left-edge pixel at height 30 is compared
            // with yellow.
            return border.GetPixel(0, 30).ToArgb() == Color.Yellow.ToArgb();
        }, 2000);
    }

    /// <summary>
    /// This holds only when both the index is right and VLC is playing, so a stale index alone does
    /// not pass.
    /// </summary>
    bool PlaysEvent(int index) { return Ui.WaitFor(() => Engine.getCurrentEventIndex() == index && Vlc.getIsPlaying()); }

    [Fact]
    public void StartListsThePluginsOfTheFolderByName()
    {
        frmLoadTool start = new frmLoadTool(new skinFile("Skins/default/main.skf"));
        start.setInitialPluginDirectory("PlugInsdir");
        // The names are sorted because the scan's order follows the folder's file listing.
        string[] names = Ui.Get<ListBox>(start, "lstPlugins").Items.Cast<IPlugin>().Select(p => p.Name).OrderBy(n => n).ToArray();
        Assert.Equal(new[] { "Football", "Formula 1" }, names);
    }

    [Fact]
    public void ChoosingAPluginHandsItThePlayerAndThePanel()
    {
        Assert.Same(window, plugin.player);
        Assert.Same(Ui.Get<Panel>(host, "pnlPlugin"), plugin.panel);
        Assert.Same(plugin, window.runningPlugin);
    }

    [Fact]
    public void APlaylistPlaysEventAfterEventAcrossFilesWithItsIconStrip()
    {
        plugin.player.Playlist = new[] { Ev("clip_a.mp4", 1000, 2000, 2), Ev("clip_b.mp4", 3000, 4000, 0) };

        Assert.Equal("2 Events", Ui.Get<Label>(window, "lblNumEvents").Text.Trim());
        // The rating-2 event's container holds three controls against one for the unrated event,
        // so each rating point adds a control beside the picture.
        Assert.Equal(3, Strip.Controls["icon-0"].Controls.Count);
        Assert.Single(Strip.Controls["icon-1"].Controls);
        Assert.Equal("Icons/Fake/none.png", Icon(1).ImageLocation);
        Assert.True(PlaysEvent(0));
        Assert.EndsWith("clip_a.mp4", Vlc.getURL());
        Assert.True(PlaysEvent(1));
        Assert.EndsWith("clip_b.mp4", Vlc.getURL());
        Assert.True(Playing(1));
        // After the last event the player stops rather than wrapping, and the index stays on that
        // event.
        Assert.True(Ui.WaitFor(() => !Vlc.getIsPlaying()));
        Assert.Equal(1, Engine.getCurrentEventIndex());
    }

    [Fact]
    public void AnEventThatFollowsOnPlaysOnAndAnyOtherIsSoughtOut()
    {
        // The second event starts before the first ends: no seek, the time goes on past 3 s.
        plugin.player.Playlist = new[] { Ev("clip_a.mp4", 2000, 3000), Ev("clip_a.mp4", 2500, 5000) };
        Assert.True(PlaysEvent(1));
        Assert.True(Ui.WaitFor(() => Vlc.getTime() >= 3));
        Assert.True(Vlc.getTime() < 6);

        // Here it would go on from 2 s: the seek takes it to 6 s.
        plugin.player.Playlist = new[] { Ev("clip_a.mp4", 1000, 2000), Ev("clip_a.mp4", 6500, 8000, 0, 500) };
        Assert.True(PlaysEvent(1));
        Assert.True(Ui.WaitFor(() => Vlc.getTime() >= 6));
    }

    [Fact]
    public void ButtonsPauseResumeAndStepThroughTheEvents()
    {
        plugin.player.Playlist = new[] { Ev("clip_a.mp4", 0, 4000), Ev("clip_a.mp4", 5000, 9000), Ev("clip_b.mp4", 0, 4000) };
        Assert.True(PlaysEvent(0));
        Ui.Click(window, "btnPause_Click");
        // Pausing swaps the visible button from pause to play, and resuming swaps it back.
        Assert.True(Ui.WaitFor(() => !Vlc.getIsPlaying() && Ui.Get<Button>(window, "btnPlay").Visible));
        Ui.Click(window, "btnPlay_Click");
        Assert.True(Ui.WaitFor(() => Vlc.getIsPlaying() && Ui.Get<Button>(window, "btnPause").Visible));
        Ui.Click(window, "btnNext_Click");
        Assert.True(PlaysEvent(1));
        Ui.Click(window, "btnNext_Click");
        // The second Next crosses from clip_a to clip_b; Prev then returns to the earlier event in
        // clip_a.
        Assert.True(PlaysEvent(2));
        Ui.Click(window, "btnPrev_Click");
        Assert.True(PlaysEvent(1));
    }

    [Fact]
    public void ClickingAnIconPlaysFromThatEvent()
    {
        plugin.player.Playlist = new[] { Ev("clip_a.mp4", 0, 3000), Ev("clip_a.mp4", 4000, 6000), Ev("clip_b.mp4", 1000, 3000) };
        window.playIcon(Icon(2), EventArgs.Empty);
        Assert.True(PlaysEvent(2));
        Assert.EndsWith("clip_b.mp4", Vlc.getURL());
    }

    [Fact]
    public void AnIconsMenuHandsTheChosenItemToTheRunningPlugin()
    {
        Event ev = Ev("clip_a.mp4", 0, 3000);
        // An entry's text becomes the menu item's Text and its returndata the item's Name, which a
        // plug-in can read from the sender.
        ev.eventmenu = new[] { new EventMenuItem { text = "Only Goal", returndata = "event-5" } };
        plugin.player.Playlist = new[] { ev };
        ToolStripItem item = Icon(0).ContextMenuStrip.Items[0];
        Assert.Equal("Only Goal", item.Text);
        Assert.Equal("event-5", item.Name);
        item.PerformClick();
        // The click reaches the running plug-in's EventMenuClick with the menu item itself as
        // sender.
        Assert.Same(item, plugin.menuSender);
    }

    void Key(Keys key)
    {
        // Calls the form's KeyDown handler directly with the host as sender, as a key routed
        // through KeyPreview would arrive.
        Ui.Call(host, "frmLoadTool_KeyDown", host, new KeyEventArgs(key));
    }

    [Fact]
    public void CursorKeysMoveTheCursorAndSpaceOrReturnPlayFromIt()
    {
        plugin.player.Playlist = new[] { Ev("clip_a.mp4", 0, 1000), Ev("clip_a.mp4", 3000, 4000), Ev("clip_a.mp4", 6000, 7000) };
        Assert.True(PlaysEvent(0));
        Key(Keys.Right);
        Key(Keys.Right);
        Assert.Equal(2, Ui.Get<int>(window, "cursorindex"));
        Key(Keys.Left);
        Assert.Equal(1, Ui.Get<int>(window, "cursorindex"));
        Key(Keys.Space);
        // Space clears the cursor to -1 as it starts the cursor's event.
        Assert.Equal(-1, Ui.Get<int>(window, "cursorindex"));
        Assert.True(PlaysEvent(1));
        // Alone: it stops at its end instead of going on to event 2.
        Assert.True(Ui.WaitFor(() => !Vlc.getIsPlaying()));
        Assert.Equal(1, Engine.getCurrentEventIndex());

        Key(Keys.Left);
        Key(Keys.Return);
        Assert.True(PlaysEvent(0));
        Assert.True(PlaysEvent(1));
        // Every key also reaches the plug-in's handleKeypress in order, with Return under its own
        // name.
        Assert.Equal("Right Right Left Space Left Return ", plugin.keys);
    }

    [Fact]
    public void KeysReachThePlayerAloneWhileAButtonHasTheFocus()
    {
        plugin.player.Playlist = new[] { Ev("clip_a.mp4", 0, 3000), Ev("clip_a.mp4", 4000, 6000) };
        Button focused = Ui.Get<Button>(host, "btnLicence");
        // The message comes from the licence button's handle, so ProcessCmdKey treats the key as
        // one a focused button would take.
        Message msg = Message.Create(focused.Handle, 0x100, (IntPtr)Keys.Right, IntPtr.Zero);
        Assert.True((bool)Ui.Call(host, "ProcessCmdKey", msg, Keys.Right));
        // The player took Right, which moves the cursor to event 1 instead of moving the focus.
        Assert.Equal(1, Ui.Get<int>(window, "cursorindex"));

        // Space plays the cursor's event and, coming up, does not click the button too.
        Assert.True((bool)Ui.Call(host, "ProcessCmdKey", msg, Keys.Space));
        // The release goes straight to the button. The licence window staying hidden below shows
        // the button was not clicked.
        Ui.Call(focused, "ProcessKeyMessage", Message.Create(focused.Handle, 0x101, (IntPtr)Keys.Space, IntPtr.Zero));
        Assert.True(PlaysEvent(1));
        Assert.False(Ui.Get<frmLicensing>(host, "licensing").Visible);
        // Only the two keys the host handled reach the plug-in; the swallowed release adds
        // nothing.
        Assert.Equal("Right Space ", plugin.keys);
    }

    [Fact]
    public void JustPlayPlaysAWholeFileWithTheStripCleared()
    {
        plugin.player.Playlist = new[] { Ev("clip_a.mp4", 0, 3000) };
        plugin.player.justPlay(Ui.Data + "clip_b.mp4");
        // justPlay empties the icon strip, so no event icons remain.
        Assert.Empty(Strip.Controls);
        // Playing past 4 s shows the file is not cut at the stop of the earlier 3 s event.
        Assert.True(Ui.WaitFor(() => Vlc.getIsPlaying() && Vlc.getTime() >= 4));
        Assert.EndsWith("clip_b.mp4", Vlc.getURL());
    }

    [Fact]
    public void TheLicenceDialogRefusesASerialAndShowsTheTrialIsOver()
    {
        frmLicensing licensing = Ui.Get<frmLicensing>(host, "licensing");
        Ui.Click(host, "btnLicence_Click");
        Ui.Get<TextBox>(licensing, "txtSerial").Text = "AAAA-BBBB-CCCC";
        // The check's answer is the invalid-licence text. Afterwards the serial box is emptied and
        // the expiry label shows the invalid state.
        Assert.Equal(Resources.TheLicenceYouHaveEnteredIsInvalid, Ui.Answer(DialogResult.OK, () => Ui.Click(licensing, "btnCheckKey_Click")));
        Assert.Equal("", Ui.Get<TextBox>(licensing, "txtSerial").Text);
        Assert.Equal(Resources.LicenceInvalid, Ui.Get<Label>(licensing, "txtExpiry").Text);
    }

    [Fact]
    public void ClearingTheFilterPutsTheWholePlaylistBackOnlyOnOk()
    {
        Event[] whole = { Ev("clip_a.mp4", 0, 3000), Ev("clip_a.mp4", 4000, 6000) };
        plugin.player.Playlist = whole;
        // Filtering to the second event alone rebuilds the strip with that event at icon 0.
        window.updateeventPlaylist(new[] { whole[1] });
        Assert.True(Playing(0));
        // Cancelling the question leaves the one-event filter in place.
        Assert.Equal(Resources.ThisWillResetTheActiveFilterS, Ui.Answer(DialogResult.Cancel, () => Ui.Click(host, "btnClearFilter_Click")));
        Assert.Single(window.getCurrentPlaylist());
        Ui.Answer(DialogResult.OK, () => Ui.Click(host, "btnClearFilter_Click"));
        // OK restores the very events first given, compared element by element.
        Assert.Equal(whole, window.getCurrentPlaylist());
        // The new strip marks its playing icon again, though the index is the one marked before.
        Assert.True(PlaysEvent(0));
        Assert.True(Playing(0));
    }
}
