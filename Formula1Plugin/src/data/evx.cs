/*
 * Reads an event XML file into a Match. Each "event" element not named "Blank" becomes a
 * Formula1Event, filled from its attributes, its leadIn/leadOut children and its "property"
 * children. Two properties, Date and RaceName, are set on the match instead of the event. Kept
 * events are collected into a growing array that is handed to the match with setEvents once the
 * whole document is read.
 */
using System;
using System.Windows;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Security;
using System.Xml;

namespace Player.data
{
    class evx
    {
        /// <summary>
        /// Loads the file at filepath; errors from XmlDocument.Load and from Convert.ToInt32 on
        /// non-numeric text propagate to the caller.
        /// </summary>
        public Match readevx(string filepath)
        {
            Match thismatch = new Match();
            // Stays null until the first kept event, since Array.Resize allocates on a null
            // reference; a file with no kept events passes null to setEvents.
            Formula1Event[] formula1events = null;
            // Counts kept events only, so it is both the array length so far and the index of the
            // event being filled.
            int cnt = 0;
            var doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(filepath);
            // GetElementsByTagName matches "event" elements at any depth, in document order.
            var xmlEvents = doc.GetElementsByTagName("event");
            foreach (XmlNode eventNode in xmlEvents)
            {
                XmlAttributeCollection eventAttribs = eventNode.Attributes;
                // Every event element must carry a name attribute, since the indexer returns null
                // otherwise and reading Value would throw.
                if (eventAttribs["name"].Value != "Blank")
                {
                    Array.Resize<Formula1Event>(ref formula1events, cnt + 1);
                    formula1events[cnt] = new Formula1Event();
                    if (eventNode["leadIn"] != null)
                    {
                        // leadIn and leadOut are child elements, not attributes; their integer
                        // text is multiplied by 5, so a leadIn of 3 stores 15.
                        formula1events[cnt].leadin = Convert.ToInt32(eventNode["leadIn"].InnerText) * 5;
                    }
                    if (eventNode["leadOut"] != null)
                    {
                        formula1events[cnt].leadout = Convert.ToInt32(eventNode["leadOut"].InnerText) * 5;
                    }
                    foreach (XmlAttribute eventAttribute in eventAttribs)
                    {
                        switch (eventAttribute.Name)
                        {
                            case "name":
                                formula1events[cnt].name = eventAttribute.Value;
                                // Requiring a length above 5 keeps Substring(0, 6) in range; names
                                // such as "Goal (Home)" collapse to "Goal", so an Event criterion
                                // of "Goal" matches them all.
                                if (formula1events[cnt].name.Length > 5)
                                {
                                    if (formula1events[cnt].name.Substring(0, 6) == "Goal (")
                                    {
                                        formula1events[cnt].name = "Goal";
                                    }
                                }
                                break;
                            case "start":
                                formula1events[cnt].start = Convert.ToInt32(eventAttribute.Value);
                                break;
                            case "stop":
                                formula1events[cnt].stop = Convert.ToInt32(eventAttribute.Value);
                                break;
                            case "eventTypeId":
                                formula1events[cnt].type = Convert.ToInt32(eventAttribute.Value);
                                // The type id is kept both as an integer and as its raw text.
                                formula1events[cnt].typefull = eventAttribute.Value;
                                break;
                            case "iconfile":
                                // Only the file name after the last backslash or slash is kept,
                                // e.g. "icons\x/goal.png" gives "goal.png".
                                char[] delimiterChars = { '\\', '/' };
                                string[] filepathparts = eventAttribute.Value.Split(delimiterChars);
                                formula1events[cnt].iconpath = filepathparts[filepathparts.Length - 1];
                                break;
                            case "rating":
                                formula1events[cnt].rating = Convert.ToInt32(eventAttribute.Value);
                                break;
                        }
                    }
                    foreach (XmlNode childNode in eventNode.ChildNodes)
                    {
                        if (childNode.Name == "property")
                        {
                            Property thisprop = new Property();
                            XmlAttributeCollection eventpropertyAttribs = childNode.Attributes;
                            foreach (XmlAttribute propertyAttribute in eventpropertyAttribs)
                            {
                                switch (propertyAttribute.Name)
                                {
                                    case "name":
                                        // Names longer than seven characters that start with
                                        // "Drivers", such as "Drivers2", are normalised to
                                        // "Drivers"; "Drivers" itself has length 7 and is kept as
                                        // is.
                                        if (propertyAttribute.Value.Length > 7 && propertyAttribute.Value.Substring(0, 7) == "Drivers")
                                        {
                                            thisprop.name = "Drivers";
                                        }
                                        else
                                        {
                                            thisprop.name = propertyAttribute.Value;
                                        }
                                        break;
                                    case "id":
                                        thisprop.typeid = propertyAttribute.Value;
                                        break;
                                    case "value":
                                        thisprop.value = propertyAttribute.Value;
                                        break;
                                }
                            }
                            // A property is used only when none of name, value and id equals the
                            // empty string; Date and RaceName then go to the match, and any other
                            // name goes to the current event.
                            if (thisprop.name != "" && thisprop.value != "" && thisprop.typeid != "")
                            {
                                if (thisprop.name == "Date")
                                {
                                    thismatch.setDate(thisprop.value);
                                }
                                else if (thisprop.name == "RaceName")
                                {
                                    thismatch.setRaceName(thisprop.value);
                                }
                                else
                                {
                                    formula1events[cnt].addProperty(thisprop);
                                }
                            }
                        }
                    }
                    // Incremented only after a kept event is fully filled, so skipped Blank events
                    // leave no gap in the array.
                    cnt++;
                }
            }
            thismatch.setEvents(formula1events);

            return thismatch;
        }
    }
}
