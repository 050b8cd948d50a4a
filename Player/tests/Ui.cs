using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AddEditor.ui;
using skincrafter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the windows from a test: private members, the message loop and message boxes.
/// Run from the run layout (out/), as the programs are.
/// </summary>
static class Ui
{
    /// <summary>
    /// The checkout, seen from a part's tests/bin/Debug.
    /// </summary>
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../"));
    public static readonly string Data = Root + "Player/tests/data/";

    /// <summary>
    /// The runner starts in the tests' folder; the programs run from out/.
    /// </summary>
    public static void RunFromLayout()
    {
        Directory.SetCurrentDirectory(Root + "out");
    }

    /// <summary>
    /// A field of the object, or a static field of the type given as target.
    /// </summary>
    public static T Get<T>(object target, string name)
    {
        Type type = target as Type ?? target.GetType();
        FieldInfo field = null;
        for (; field == null && type != null; type = type.BaseType)
        {
            field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        }
        return (T)field.GetValue(target is Type ? null : target);
    }

    public static object Call(object target, string name, params object[] args)
    {
        Type type = target as Type ?? target.GetType();
        MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        return method.Invoke(target is Type ? null : target, args);
    }

    /// <summary>
    /// The main window with the plug-in chosen in its list, as a user does.
    /// </summary>
    public static frmLoadTool Choose(PlugIns.IPlugin plugin)
    {
        frmLoadTool host = new frmLoadTool(new skinFile("Skins/default/main.skf"));
        host.Show();
        host.Register(plugin);
        Get<ListBox>(host, "lstPlugins").SelectedIndex = 0;
        return host;
    }

    /// <summary>
    /// Clicks a private button's handler, as the button would.
    /// </summary>
    public static void Click(object form, string handler)
    {
        Call(form, handler, null, EventArgs.Empty);
    }

    public static bool WaitFor(Func<bool> condition, int ms = 8000)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.ElapsedMilliseconds > ms)
            {
                return false;
            }
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return true;
    }

    /// <summary>
    /// Runs the action, answers the first message box it shows and returns that box's text.
    /// </summary>
    public static string Answer(DialogResult answer, Action action)
    {
        string text = null;
        System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
        closer.Interval = 50;
        closer.Tick += delegate
        {
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (text == null && form.GetType().Name == "MessageBoxForm")
                {
                    text = Get<string>(form, "msgbox_text");
                    form.DialogResult = answer;
                }
            }
        };
        closer.Start();
        action();
        WaitFor(() => text != null);
        closer.Stop();
        return text;
    }
}
