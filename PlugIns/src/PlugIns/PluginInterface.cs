/*
 * Contracts linking host and plug-ins: a plug-in registers with a host, renders into a supplied
 * panel, receives an event player controlling playlist and playback, and answers menu clicks and
 * keypresses.
 */
using System;
using System.Windows.Forms;

namespace PlugIns
{
   public interface IPlugin
   {
      string Name
      {
         get;
      }

      void setPanel( ref Panel pnlUI );
      IEventPlayer Player { set; }
      void EventMenuClick(object sender, EventArgs e);
      void ShowHide();
      string handleKeypress(string keycode);
   }

   public interface IPluginHost
   {
      bool Register( IPlugin ipi );
   }

   public interface IEventPlayer
   {
       void justPlay(string path);
       Player.data.Event[] Playlist { get; set; }
       IPlugin runningPlugin { get; set; }
   }
}
