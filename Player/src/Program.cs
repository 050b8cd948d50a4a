/*
 * Starts the application by reading an optional skin name and plugin folder name from the command
 * line. It builds the main load form with that skin's main.skf file and wraps the form in a
 * skinner kept in a static field. It then runs the message loop on that form. The static applySkin
 * and SkinOb are also read by frmPlayer, which excludes each icon panel from skinning when a skin
 * argument was given.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using AddEditor.ui;
using skincrafter;
using SeriousBit.Licensing;

namespace Player
{
    static class Program
    {
        /// <summary>
        /// True only when at least one command-line argument was passed; frmPlayer checks it before
        /// touching SkinOb.
        /// </summary>
        public static bool applySkin = false;
        public static String pluginDirName = "PlugInsdir";
        public static skinner SkinOb;

        public static void Main(string[] ignoredArgs)
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.DoEvents();

                //Get the Skin's name from commandline argument
                String[] args = System.Environment.GetCommandLineArgs();
                // GetCommandLineArgs puts the program path at index 0, so a length above 1 means
                // the user passed a skin name.
                applySkin = args.Length > 1;
                String skinName;

                if (applySkin)
                {
                    skinName = args[1];
                    // For "Player.exe dark Plugs" the skin is "dark" and the plugin folder is
                    // "Plugs"; with only "dark", the default folder name is kept.
                    pluginDirName = args.Length > 2 ? args[2].Trim() : pluginDirName.Trim();
                    Console.WriteLine("Skinname " + skinName);
                    Console.WriteLine("pluginDirName " + pluginDirName);
                }
                else
                {
                    skinName = "default";
                    pluginDirName = pluginDirName.Trim();
                }

                //now apply skin for the main form
                skinFile mainSkin = new skinFile("Skins/" + skinName + "/main.skf");

                // The plugin directory is set before Application.Run, so it is in place before the
                // form's message loop starts.
                frmLoadTool theload = new frmLoadTool(mainSkin);
                SkinOb = new skinner(theload, mainSkin);
                theload.setInitialPluginDirectory(pluginDirName);
                Application.Run(theload);
            }
            catch (Exception e)
            {
                // Any exception thrown during startup or while the form runs ends up here and is
                // shown in an error box; Main then returns.
                Console.WriteLine(e.StackTrace);
                System.Windows.Forms.MessageBox.Show(Properties.Resources.TheFollowingEr + "\n" + e.ToString(),
                                                     Properties.Resources.Error,
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        public static string getPluginPath()
        {
            // Path.GetFullPath resolves this relative name against the process's current working
            // directory.
            return Path.GetFullPath("PlugInsdir");
        }
    }
}
