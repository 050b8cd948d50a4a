using System;

namespace Player.data
{
    /// <summary>
    /// A tagged race event: a FootballEvent whose drivers are the values of its "Drivers"
    /// properties, filtered by event name and driver name.
    /// </summary>
    public class Formula1Event : FootballEvent
    {
        public string[] drivers
        {
            get
            {
                string[] output = new string[0];
                if (this.Properties != null)
                {
                    foreach (Property prop in this.Properties)
                    {
                        if (prop.name == "Drivers")
                        {
                            Array.Resize(ref output, output.Length + 1);
                            output[output.Length - 1] = prop.value;
                        }
                    }
                }
                return output;
            }
        }

        /// <summary>
        /// Only this event, each driver, N+ stars, then clear; returndata is "kind-value".
        /// </summary>
        public override EventMenuItem[] eventmenu
        {
            get
            {
                EventMenuItem[] menuitems = { menuItem("Only " + name, "event-" + name) };
                foreach (string driver in drivers)
                {
                    Array.Resize(ref menuitems, menuitems.Length + 1);
                    menuitems[menuitems.Length - 1] = menuItem("Only " + driver, "driver-" + driver);
                }
                Array.Resize(ref menuitems, menuitems.Length + 2);
                menuitems[menuitems.Length - 2] = menuItem("Only " + rating + "+ Stars", "rating-" + rating);
                menuitems[menuitems.Length - 1] = menuItem("Clear Filter", "clear-clear");
                return menuitems;
            }
        }

        private static EventMenuItem menuItem(string text, string returndata)
        {
            EventMenuItem item = new EventMenuItem();
            item.text = text;
            item.returndata = returndata;
            return item;
        }
    }
}
