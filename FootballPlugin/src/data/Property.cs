/*
 * Holds one row of the properties table. getProperty fills id, name, value and typeid but leaves
 * eventid unset.
 */
using System;

namespace Player.data
{
    public class Property
    {
        public String name { get; set; }

        public String value { get; set; }

        public Int32 id { get; set; }

        public Int32 eventid { get; set; }

        public String typeid { get; set; }
    }
}
