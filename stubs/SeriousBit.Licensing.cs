// Stand-in for the SeriousBit licence-key checker: it refuses every serial, and nothing here
// makes a key.
using System;

namespace SeriousBit.Licensing
{
    public class LicenseVerifier
    {
        /// <summary>
        /// Always false; expires is left at DateTime.MinValue.
        /// </summary>
        public bool Verify(string serial, out DateTime expires)
        {
            expires = DateTime.MinValue;
            return false;
        }
    }
}
