/*
 * Decides whether the application may run by checking a license key kept as one line in spa.dat
 * under the AppData folder, and moves that file from an older local path when needed. AllowRun
 * accepts the stored key if it passes IsKeyValid; otherwise it calls GetUserInput, which reopens a
 * key dialog until a key passes and then stores it. A key has five dot-separated fields, and
 * IsKeyValid checks them in order: format, checksum, a product bit, expiry, release limit, then
 * upgrade eligibility. The static Message field carries the latest rejection reason from
 * IsKeyValid to the dialog prompt.
 */
using System;
using System.Linq;
using SPACommon;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace SPAInternal
{
    public class KeyManager
    {
        /// <summary>
        /// Key type codes, read by getTypePart as the properties field modulo 100; the digits above
        /// the last two form the product mask.
        /// </summary>
        const int PROP_OLD_OVERWRITE_NO = 0;
        const int PROP_OLD_OVERWRITE_YES = 1;
        const int PROP_NEW_EVAL = 2;
        const int PROP_NEW_EVAL_OVER = 3;
        const int PROP_NEW_FULL = 4;
        const int PROP_NEW_UPGRADE = 5;

        const int SPV = 0;
        const int SPA = 1;
        const int THIS_PRODUCT = SPA;

        /// <summary>
        /// Latest rejection reason, shared state: IsKeyValid clears and sets it,
        /// askForProofBeforeUpgrading also writes it, and GetUserInput shows it as the dialog
        /// prompt.
        /// </summary>
        private static string Message;

        public static string GetKeyFilenameOldLocation()
        {
            return Win32Helper.GetLocalPath("spa.dat");
        }

        public static string GetKeyFilename()
        {
            return (Globals.AppDataFolder+"\\spa.dat");
        }

        /// <summary>
        /// Decides whether a newly entered key may replace an existing license file. Types 0 and 2
        /// are refused and types 1, 3 and 4 are allowed; any other type, including 5, falls through
        /// to true.
        /// </summary>
        private static bool canOverwriteDemo(string key)
        {
            int type = getTypePart(key);
            switch (type)
            {
                case PROP_OLD_OVERWRITE_NO:
                    return false;
                case PROP_OLD_OVERWRITE_YES:
                    return true;
                case PROP_NEW_EVAL:
                    return false;
                case PROP_NEW_EVAL_OVER:
                    return true;
                case PROP_NEW_FULL:
                    return true;
            }
            return true;
        }

        /// <summary>
        /// Returns true when spa.dat is in AppData. If it exists only at the old local path, it is
        /// first copied into AppData and counted as present; a failed copy shows an error and
        /// returns false.
        /// </summary>
        private static bool licenseFileExists()
        {
            Globals.Log.WriteLogLine(LogType.Info, "In KeyManager::licenseFileExists().");
            // Has a license file been created previously
            string keyFileName = GetKeyFilename();
            bool exists = File.Exists(keyFileName);

            //  Possibly there's a key at the old location but not the new location..
            if (!exists)
            {
                string keyFileNameOldLocation = GetKeyFilenameOldLocation();
                if (File.Exists(keyFileNameOldLocation))
                {
                    //  Need to copy the key and use it where designed - in the AppData folder..
                    try
                    {
                        File.Copy(keyFileNameOldLocation, keyFileName);
                        exists = true;
                    }
                    catch(Exception e1)
                    {
                        MessageBox.Show("Could not copy license file to the Application Data folder.  Error: " + e1, Globals.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            return exists;
        }

        /// <summary>
        /// Writes the current key to the .dat file
        /// </summary>
        /// <param name="key"></param>
        public static void StoreKey(string key)
        {
            // StreamWriter replaces any existing file, so only the new key remains. A failure is
            // reported in a message box and a trace line, not thrown.
            try
            {
                TextWriter writer = new StreamWriter(GetKeyFilename());
                writer.WriteLine(key);
                writer.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show("SPA failed to save the license key file\n" +
                                GetKeyFilename() + "\n" + e.Message,
                                "Error");
                Trace.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Returns the current key from the .dat file
        /// </summary>
        /// <returns>Returns the current key stored in the .dat file</returns>
        public static string GetStoredKey()
        {
            // Returns only the first line of the file. On any read error it shows the error and
            // returns an empty string, which IsKeyValid then rejects.
            try
            {
                Globals.Log.WriteLogLine(LogType.Verbose, "KeyManager::GetStoredKey()");
                using (TextReader reader = new StreamReader(GetKeyFilename()))
                {
                    return reader.ReadLine();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("SPA failed to load the license key file\n" + 
                                GetKeyFilename() + "\n" + e.Message,
                                "Error");
                Trace.WriteLine(e.Message);
            }
            return "";
        }

        /// <summary>
        /// Returns true only after a key that passes IsKeyValid has been stored; cancelling the
        /// dialog at any point returns false.
        /// </summary>
        public static bool GetUserInput()
        {
            Globals.Log.WriteLogLine(LogType.Info, "Calling KeyManager.GetUserInput().");
            EnterLicenseKeyForm form = new EnterLicenseKeyForm();
            // The first prompt is whatever Message the last IsKeyValid call left, such as the
            // reason the stored key failed in AllowRun.
            form.Prompt = Message;
            while (form.ShowDialog() == DialogResult.OK)
            {
                if (IsKeyValid(form.EnteredKey))
                {
                    // A valid key of type 0 or 2 may not replace an existing license file. The
                    // user is offered the order page, and the method returns false without storing
                    // anything.
                    if (licenseFileExists() && !canOverwriteDemo(form.EnteredKey))
                    {
                        DialogResult result = MessageBox.Show(
                            "You already have an evaluation key.\n\n" +
                            "Would you like to purchase a permanent key?",
                            "Belrovel Project Analyzer",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            EnterLicenseKeyForm.OpenOrderURL();
                        }
                        return false;
                    }
                    StoreKey(form.EnteredKey);
                    return true;
                }
                else
                {
                    // IsKeyValid has just set Message, so the reopened dialog shows why the key
                    // was rejected; an empty key gives an empty prompt.
                    form.Prompt = Message;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if SPA should run
        /// </summary>
        /// <returns></returns>
        public static bool AllowRun()
        {
            Globals.Log.WriteLogLine(LogType.Info, "In KeyManager::AllowRun().");
            // licenseFileExists runs first, so a key at the old location is copied into AppData
            // before GetStoredKey reads it. When no file exists, the read and its error box are
            // skipped.
            if (licenseFileExists() && KeyManager.IsKeyValid(KeyManager.GetStoredKey()))
            {
                return true;
            }
            // Prompt for a valid key each time until one is entered
            return GetUserInput();
        }

        /// <summary>
        /// Field 1 is everything before the first dot. Every field getter returns an empty string
        /// or 0 for keys that parseable rejects, so their Substring calls can rely on the dots
        /// being present.
        /// </summary>
        private static string getCompanyPart(string key)
        {
            if (parseable(key))
            {
                return key.Substring(0, key.IndexOf('.'));
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Field 2, between the first and second dots, holds the reversed hex checksum that
        /// IsKeyValid compares.
        /// </summary>
        private static string getChecksumPart(string key)
        {
            if (parseable(key))
            {
                int start = key.IndexOf('.') + 1;
                return key.Substring(start, key.IndexOf('.', start) - start);
            }
            else
            {
                return "";
            }
        }

        private static string getUsersPart(string key)
        {
            if (parseable(key))
            {
                int start = key.IndexOf('.') + 1;
                start = key.IndexOf('.', start) + 1;
                return key.Substring(start, key.IndexOf('.', start) - start);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Field 4 runs from after the third dot up to the last dot, so any extra dots stay inside
        /// it: "a.b.c.d.e.7" gives "d.e".
        /// </summary>
        private static string getDatePart(string key)
        {
            if (parseable(key))
            {
                int start = key.IndexOf('.') + 1;
                start = key.IndexOf('.', start) + 1;
                start = key.IndexOf('.', start) + 1;
                return key.Substring(start, key.LastIndexOf('.') - start);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Field 5, after the last dot, is read as an int. Text that int.Parse rejects, including
        /// an empty field after a trailing dot, yields 0.
        /// </summary>
        private static int getPropertiesPart(string key)
        {
            if (parseable(key))
            {
                int start = key.LastIndexOf('.');
                string sProp = key.Substring(start + 1);
                int prop;
                try
                {
                    prop = int.Parse(sProp);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                    prop = 0;
                }
                return prop;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Reverses the text, reads it as hexadecimal and subtracts the seed: "0A" reverses to "A0"
        /// = 160, which with seed 131 gives 29. Empty or non-hex text makes long.Parse throw to the
        /// caller.
        /// </summary>
        private static long unobfuscate(int seed, string key)
        {
            return (long.Parse(Reverse(key), System.Globalization.NumberStyles.HexNumber) -
                    seed);
        }

        /// <summary>
        /// The expiry is decoded field 4, taken as seconds after 1 January 1970. The seed is the
        /// sum of the character codes of field 1, so "AB" gives 65 + 66 = 131.
        /// </summary>
        public static DateTime extractExpireDate(string key)
        {
            int seed = getNumeric(getCompanyPart(key));
            string dataToUnObfuscatePart = getDatePart(key);
            long seconds = unobfuscate(seed, dataToUnObfuscatePart);
            DateTime expireDate = new DateTime(1970,1,1);
            return expireDate.AddSeconds(seconds);
        }

        /// <summary>
        /// Requires at least four dots, with the first dot not at position 0 and no two of the
        /// first four dots adjacent, so fields 1 to 4 are non-empty. Text after the last dot may be
        /// empty. "a.b.c.d.5" passes, while "a..c.d.5" and ".b.c.d.5" fail.
        /// </summary>
        private static bool parseable(string key)
        {
            int firstDot, secondDot, thirdDot, fourthDot;
            if (key == null)
            {
                return false;
            }
            firstDot = secondDot = thirdDot = fourthDot = -1;
            
            firstDot = key.IndexOf('.');
            if (firstDot <= 0)
                return false;

            secondDot = key.IndexOf('.', firstDot + 1);
            if (secondDot < 0 || secondDot == firstDot + 1)
                return false;

            thirdDot = key.IndexOf('.', secondDot + 1);
            if (thirdDot < 0 || thirdDot == secondDot + 1)
                return false;

            fourthDot = key.IndexOf('.', thirdDot + 1);
            if (fourthDot < 0 || fourthDot == thirdDot + 1)
                return false;

            return true;
        }

        /// <summary>
        /// The type is the last two decimal digits of field 5: 204 gives 4 (PROP_NEW_FULL).
        /// </summary>
        private static int getTypePart(string key)
        {
            int prop = getPropertiesPart(key);
            return (prop % 100);
        }

        /// <summary>
        /// The mask is field 5 without its last two digits: 204 gives (204 - 4) / 100 = 2. A result
        /// of 0, as for a field of 4, becomes 1.
        /// </summary>
        private static int getMaskPart(string key)
        {
            int prop = getPropertiesPart(key);
            int type = getTypePart(key);
            int mask = (prop - type) / 100;
            if (mask == 0)
            {
                mask = 1;
            }
            return mask;
        }


        // Returns true if the key passed has no expiration
        public static bool neverExpires(string key)
        {
            // True only when the decoded date has zero ticks, that is, equals DateTime.MinValue.
            if (extractExpireDate(key).Ticks == 0)
            {
                return true;
            }
            return false;
        }

        // Returns true if the date part of the key has expired
        public static bool trialHasExpired(string key)
        {
            // Full (4) and upgrade (5) keys never count as expired. Other types expire once the
            // decoded date is earlier than the local current time.
            int type = getTypePart(key);
            if (type == PROP_NEW_FULL || type == PROP_NEW_UPGRADE)
            {
                return false;
            }
            if (neverExpires(key))
            {
                return false;
            }
            DateTime expires = extractExpireDate(key);
            if (expires < DateTime.Now)
            {
                return true;
            }
            return false;
        }

        public static bool versionIsNewerThanKeyAllows(string key)
        {
            Globals.Log.WriteLogLine(LogType.Verbose, "KeyManager::versionIsNewerThanKeyAllows");
            // never expires?
            if (neverExpires(key) || !trialHasExpired(key))
            {
                return false;
            }
            
            DateTime expires = extractExpireDate(key);
            string lastVersion = ReleaseManager.lastVersionAllowed(expires);
            if (lastVersion != "0.8.9.0")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tests the bit with value 2 in the product mask: masks 2 and 3 pass, mask 1 fails.
        /// </summary>
        public static bool enabledForThisProduct(string key)
        {
            Globals.Log.WriteLogLine(LogType.Verbose, "KeyManager::enabledForThisProduct");
            int mask = getMaskPart(key);
            int productId = 2;
            //  Check for Enabling
            if ((mask & productId) == 0)
            {
                return false;  // Not enabled for this product
            }
            return true;
        }

        /// <summary>
        /// Adds up the character codes of the text: "A1" gives 65 + 49 = 114, and an empty string
        /// gives 0.
        /// </summary>
        private static int getNumeric(string s)
        {
            int len = s.Length;
            int sum = 0;
            for (int x = 0; x < len; x++)
            {
                sum += s[x];
            }
            return sum;
        }

        private static string Reverse(string input)
        {
            string retVal = "";
            for (int x = input.Length - 1; x >= 0; x--)
            {
                retVal += input[x];
            }
            return retVal;
        }

        private static bool isUpgradeKey(string key)
        {
            int type = getTypePart(key);
            if (type == PROP_NEW_UPGRADE)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads the stored key and allows an upgrade only when that key is of type 5, 4 or 1. An
        /// empty stored key allows nothing.
        /// </summary>
        private static bool allowedToInstallUpgradeKey()
        {
            string key = GetStoredKey();
            if (key.Length > 0)
            {
                int type = getTypePart(key);
                switch (type)
                {
                    case PROP_NEW_UPGRADE:
                    case PROP_NEW_FULL:
                    case PROP_OLD_OVERWRITE_YES:
                        return true;
                }
            }

            return false;
        }

        // Returns true if the key is not either
        // an upgrade key or an evaluation key
        public static bool keyIsFull(string key)
        {
            // Types 4 and 1 count as full. An old type 0 key, or any unparseable key whose
            // properties read as 0, does not.
            int type = getTypePart(key);
            if (type == PROP_NEW_FULL || type == PROP_OLD_OVERWRITE_YES)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Asks for an earlier full key. Returns true when the dialog is confirmed and keyIsFull
        /// accepts the entered key's type; cancelling returns false.
        /// </summary>
        private static bool askForProofBeforeUpgrading()
        {
            EnterLicenseKeyForm form = new EnterLicenseKeyForm();
            form.Prompt = "The key you entered is an upgrade key and requires proof that a full key was purchased.\n" +
                "Please enter your original (full) license key:";
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (keyIsFull(form.EnteredKey))
                {
                    Message = "The license key you entered is either not a full license key.";
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false at the first failed check, with Message set to the reason. A null or empty
        /// key fails with an empty Message.
        /// </summary>
        public static bool IsKeyValid(string key)
        {
            Globals.Log.WriteLogLine(LogType.Verbose, "IsKeyValid");
            Message = "";
            if (String.IsNullOrEmpty(key))
            {
                return false;
            }

            Globals.Log.WriteLogLine(LogType.Verbose, "Calling parseable");
            if (!parseable(key))  // Not an good key
            {
                Message = "The entered key is not valid";
                return false;
            }
            Globals.Log.WriteLogLine(LogType.Verbose, "getCompanyPart");
            string comp = getCompanyPart(key);
            Globals.Log.WriteLogLine(LogType.Verbose, "getChecksumPart");
            string sumPart = getChecksumPart(key);
            Globals.Log.WriteLogLine(LogType.Verbose, "getUsersPart");
            string sUsers = getUsersPart(key);
            Globals.Log.WriteLogLine(LogType.Verbose, "getDatePart");
            string sDate = getDatePart(key);
            Globals.Log.WriteLogLine(LogType.Verbose, "getPropertiesPart");
            int iPropsPart = getPropertiesPart(key);

            Globals.Log.WriteLogLine(LogType.Verbose, "Reverse");
            // The checksum field is stored reversed, so it is reversed back and read as hex: "8A"
            // becomes "A8" = 168. Non-hex text, or a value too large for an int, marks the key
            // bad.
            string sb = Reverse(sumPart);
            int ci = -1;
            bool bad = false;
            try
            {
                Globals.Log.WriteLogLine(LogType.Verbose, "Trying to parse sb");
                ci = int.Parse(sb, System.Globalization.NumberStyles.HexNumber);
            }
            catch (Exception e1)
            {
                Trace.WriteLine("Failed to parse hex number " + sb + " " + e1.Message);
                bad = true;
            }

            Globals.Log.WriteLogLine(LogType.Verbose, "Bad checksum?");
            if (bad)
            {
                Message += "The entered key is not valid (unable to calculate checksum)";
                return false;
            }

            Globals.Log.WriteLogLine(LogType.Verbose, "Calling getNumeric");
            // The expected checksum is the character-code sums of fields 1, 3 and 4 plus the
            // numeric field 5. For example, "A", "1", "2" and 4 give 65 + 49 + 50 + 4 = 168.
            int usum = getNumeric(comp) + 
                       getNumeric(sUsers) +
                       getNumeric(sDate) +
                       iPropsPart;
            if (ci != usum)  // Checksum didn't work out
            {
                Message += "The entered key is not valid (unexpected checksum)";
                return false;
            }

            Globals.Log.WriteLogLine(LogType.Verbose, "Calling enabledForThisProduct");
            if (!enabledForThisProduct(key))
            {
                Message = "The entered key is not valid for SPA";
                return false;
            }

            Globals.Log.WriteLogLine(LogType.Verbose, "Seeing if trial has expired");
            // For types other than 4 and 5 this decodes field 4; a field 4 that is not hexadecimal
            // throws an exception that leaves this method.
            if (trialHasExpired(key))
            {
                Message = "The entered key is expired";
                return false;
            }

            if (versionIsNewerThanKeyAllows(key))
            {
                Message = "The version is newer than key allows";
                return false;
            }

            // An upgrade key installs over a stored key of type 5, 4 or 1. Otherwise the user must
            // supply a full key in a second dialog.
            if (isUpgradeKey(key) && !allowedToInstallUpgradeKey())
            {
                if (!askForProofBeforeUpgrading())
                {
                    Message += "\nA full key is required before you can enter an upgrade key.";
                    return false;
                }
            }
            return true;
        }
    }
}
