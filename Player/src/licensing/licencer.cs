/*
 * Keeps one serial as the "Serial" value of a per-user registry key. A single verifier answers
 * both whether a serial is valid and when it expires.
 */
using System;
using Microsoft.Win32;
using SeriousBit.Licensing;

namespace Player.licensing.ellipter
{
    /// <summary>
    /// Keeps the serial in the user's registry and asks the licence checker about it.
    /// </summary>
    public class licencer
    {
        private const string keyPath = @"Software\PriveLor\Edit Media Player";
        /// <summary>
        /// The trial's fixed end.
        /// </summary>
        private static readonly DateTime timeBombEnd = new DateTime(2011, 6, 30);
        private LicenseVerifier verifier = new LicenseVerifier();

        public string loadSerial()
        {
            // A missing key and a missing value both give an empty string, never null.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath);
            if (key == null || key.GetValue("Serial") == null)
            {
                return "";
            }
            return key.GetValue("Serial").ToString();
        }

        public void saveSerial(string serial)
        {
            // CreateSubKey opens the key or creates it, so saving overwrites any earlier serial.
            Registry.CurrentUser.CreateSubKey(keyPath).SetValue("Serial", serial);
        }

        public bool serialValid(string serial)
        {
            DateTime expires;
            return verifier.Verify(serial, out expires);
        }

        public DateTime getExpiry(string serial)
        {
            DateTime expires;
            // The Verify result is ignored here; testing validity is left to serialValid.
            verifier.Verify(serial, out expires);
            return expires;
        }

        public DateTime getTimeBombEndDate()
        {
            // The fixed end is only returned, never compared with the clock here.
            return timeBombEnd;
        }
    }
}
