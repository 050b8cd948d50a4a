/*
 * Describes one playlist filter rule as three strings (field, operator, value) and tests it
 * against a Formula1Event, while static helpers supply the choices a rule editor can offer.
 * getFields lists the fields and getOperators lists the operators valid for a field. getValues
 * lists the values, with driver and event names gathered from filter.getInitialPlaylist, sorted
 * and de-duplicated. appliesTo reads only the strings set on the instance, so field and op must
 * form one of the listed combinations for a rule to match anything.
 */
using System;
using System.Windows;
using System.Security;
using System.Collections.Generic;

namespace Player.data
{
    public class criteria
    {
        public string field { get; set; }
        public string op { get; set; }
        public string value { get; set; }

        /// <summary>
        /// The parameterless constructor leaves all three strings null; callers such as
        /// playerfilter.manage set the properties afterwards.
        /// </summary>
        public criteria()
        {
        }
        public criteria(string _field, string _op, string _value)
        {
            this.field = _field;
            this.op = _op;
            this.value = _value;
        }

        /// <summary>
        /// Returns true when the event satisfies the rule. Each field block returns directly for
        /// its known operators. An "is" that fails breaks out and falls through to the final false,
        /// as does any unknown field or operator.
        /// </summary>
        public bool appliesTo(Formula1Event thisevent)
        {
            if (this.field == "Rating")
            {
                // The value is parsed with Convert.ToInt32 on every comparison, so a non-numeric
                // value throws FormatException rather than returning false.
                switch (this.op)
                {
                    case "is":
                        if (thisevent.rating == Convert.ToInt32(this.value))
                        {
                            return true;
                        }
                        break;
                    case "is not":
                        if (thisevent.rating == Convert.ToInt32(this.value))
                        {
                            return false;
                        }
                        return true;
                    // Both comparisons are inclusive. With value "3", a rating of 3 passes
                    // "greater than" and "less than" alike, so "greater than 3" keeps ratings 3, 4
                    // and 5.
                    case "greater than":
                        if (thisevent.rating >= Convert.ToInt32(this.value))
                        {
                            return true;
                        }
                        return false;
                    case "less than":
                        if (thisevent.rating <= Convert.ToInt32(this.value))
                        {
                            return true;
                        }
                        return false;
                }
            }
            if (this.field == "Event")                    
            {
                switch (this.op)
                {
                    case "is":
                        // Event names are compared with ordinal, case-sensitive string equality.
                        if (thisevent.name == this.value)
                        {
                            return true;
                        }
                        break;
                    case "is not":
                        if (thisevent.name == this.value)
                        {
                            return false;
                        }
                        return true;
                }
            }
            if (this.field == "Driver")
            {
                switch (this.op)
                {
                    case "is":
                        // Matches when any entry in the event's driver list equals the value
                        // exactly.
                        foreach (string driver in thisevent.drivers)
                        {
                            if (driver == this.value)
                            {
                                return true;
                            }
                        }
                        break;
                    case "is not":
                        // Scans the whole list without stopping early; the result is true only
                        // when no driver equals the value, which includes an empty driver list.
                        bool driverFound = false;
                        foreach (string driver in thisevent.drivers)
                        {
                            if (driver == this.value)
                            {
                                driverFound = true;
                            }
                        }
                        if (driverFound) { return false; }
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// These names must match the strings tested in appliesTo, getOperators and getValues.
        /// </summary>
        public static object[] getFields()
        {
            return new object[]
	        {
                "Driver",
                "Event",
                "Rating"
	        };
        }

        public static object[] getOperators(string _field)
        {
            if (_field == null)
            {
                return new object[0];
            }
            switch (_field)
            {
                case "Driver":
                    return new object[]
	                {
                        "is",
                        "is not"
	                };
                case "Event":
                    return new object[]
	                {
                        "is",
                        "is not"
	                };
                case "Rating":
                    return new object[]
	                {
                        "is",
                        "is not",
                        "greater than",
                        "less than"
	                };
            }
            return new object[0];
        }

        /// <summary>
        /// Rating choices are the fixed strings "1" to "5", which appliesTo later parses; Driver
        /// and Event choices come from the initial playlist.
        /// </summary>
        public static object[] getValues(string _field)
        {
            switch (_field)
            {
                case "Driver":
                    return getDriverValues();
                case "Event":
                    return getEventValues();
                case "Rating":
                    return new object[]
	                {
                        "1",
                        "2",
                        "3",
                        "4",
                        "5"
	                };
            }
            return new object[0];
        }

        public static object[] getDriverValues()
        {
            // The array grows by one element per driver through Array.Resize, copying on each
            // addition; null driver entries are skipped.
            string[] driverValues = new string[0];
            foreach (Formula1Event thisevent in filter.getInitialPlaylist())
            {
                foreach (string driver in thisevent.drivers)
                {
                    if (driver != null)
                    {
                        Array.Resize<string>(ref driverValues, driverValues.Length + 1);
                        driverValues[driverValues.Length - 1] = driver;
                    }
                }
            }
            // Sorting first means RemoveDuplicates, which keeps first occurrences, returns a
            // sorted list of distinct names; e.g. {"B","A","B"} becomes {"A","B"}.
            Array.Sort<string>(driverValues);
            return RemoveDuplicates(driverValues);
        }

        public static object[] getEventValues()
        {
            string[] eventValues = new string[0];
            foreach (Formula1Event thisevent in filter.getInitialPlaylist())
            {
                if (thisevent.name != null)
                {
                    Array.Resize<string>(ref eventValues, eventValues.Length + 1);
                    eventValues[eventValues.Length - 1] = thisevent.name;
                }
            }
            Array.Sort<string>(eventValues);
            return RemoveDuplicates(eventValues);
        }

        /// <summary>
        /// Returns null for null input and the same array instance for fewer than two items.
        /// Otherwise it builds a new array keeping the first occurrence of each string in input
        /// order, using List.Contains, so cost grows with the square of the length.
        /// </summary>
        static string[] RemoveDuplicates(string[] sa)
        {
            if (sa == null) 
                return null;
            if (sa.Length < 2)
                return sa;
            List<string> results = new List<string>();
            foreach (string s in sa)
            {
                if (!results.Contains(s)) 
                    results.Add(s);
            }
            return results.ToArray();
        }
    }
}
