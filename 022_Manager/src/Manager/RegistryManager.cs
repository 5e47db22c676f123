/*
 * Stores connection settings under one per-user registry key and reads them back in two modes.
 * Online mode keeps a username and a password, while offline mode keeps an activation key in
 * Password1. A Type value records the mode, and GetData branches on it, returning false when the
 * key or Type is absent. The class also keeps a yes/no autoconnect flag and the last run's day of
 * year, and it encrypts or decrypts strings through Encryption with a fixed RSA key pair.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System;

namespace Manager;

class RegistryManager
{
    static RegistryManager _this;

    public static RegistryManager Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new RegistryManager();
            }
            return _this;
        }
    }

    private RegistryManager()
    {

    }

    const string publicK = "<RSAKeyValue><Modulus>0FpQBzHHoldQakoPP0y0kvwWNLoYR3ygT/soQTRoZt/C4tgWpjWhhDTbvgIvYfAGUNhAkPKWFGdIxYkonyumuXdBPB1G8NqYxM36fM4RTyGWuh1RxP5OmqWC+PDovUIahdinyB5yW4G1hphG3FyXEH/LMtlfTHn7emxAWMAImw0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    const string privateK = "<RSAKeyValue>PRIVATE_KEY_PLACEHOLDER</RSAKeyValue>";

    public void SaveCurrentData(Dictionary<string, string> data, bool online)
    {
        // The key is opened writable, and when it is missing CreateSubKey makes it.
        RegistryKey rk = Registry.CurrentUser.OpenSubKey(
            @"Software\talnorio\Connect", true);

        if (rk == null)
        {
            rk = Registry.CurrentUser.CreateSubKey(
            @"Software\talnorio\Connect");
        }

        if (rk == null)
        {
            throw new NullReferenceException("Unable to write to current user registry");
        }

        if (online)
        {
            rk.SetValue("Type", "online");
        }
        else
        {
            rk.SetValue("Type", "offline");
        }

        // Entries are written after Type, so an entry named "Type" in data would overwrite the
        // recorded mode.
        foreach (KeyValuePair<string, string> item in data)
        {
            rk.SetValue(item.Key, item.Value);
        }

        rk.Close();
    }

    public bool GetData(out Dictionary<string, string> ret, ref bool online)
    {
        ret = new Dictionary<string, string>();

        using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(
            @"Software\talnorio\Connect"))
        {
            if (rk != null)
            {
                object type = rk.GetValue("Type");

                if (type != null)
                {
                    // Any other Type, including a non-string value that "as string" turns into
                    // null, is treated as online.
                    if ((type as string) == "offline")
                    {
                        // The offline key is read from Password1 but returned under "Activation",
                        // and a missing value adds a null entry.
                        string act = rk.GetValue("Password1") as string;
                        ret.Add("Activation", act);

                        online = false;
                    }
                    else
                    {
                        string use = rk.GetValue("Username") as string;
                        ret.Add("Username", use);

                        string p1 = rk.GetValue("Password1") as string;
                        ret.Add("Password1", p1);

                        online = true;
                    }

                    return true;
                }

            }
            return false;
        }
    }

    public void SaveOnlineAutoconnect(bool autoconnect)
    {

        RegistryKey rk = Registry.CurrentUser.OpenSubKey(
           @"Software\talnorio\Connect", true);

        if (rk == null)
        {
            rk = Registry.CurrentUser.CreateSubKey(
            @"Software\talnorio\Connect");
        }

        if (rk == null)
        {
            throw new NullReferenceException("Unable to write to current user registry");
        }

        string value = autoconnect ? "yes" : "no";
        rk.SetValue("Autoconnect", value);

        rk.Close();
    }

    public bool IsOnlineAutoconnect()
    {
        RegistryKey rk = Registry.CurrentUser.OpenSubKey(
           @"Software\talnorio\Connect", false);
        if (rk == null)
        {
            return false;
        }

        // A missing value gives null and so false, while a non-string value makes the cast throw
        // InvalidCastException.
        string val = (string)rk.GetValue("Autoconnect");
        return val == "yes";
    }

    internal string EncodeString(string s)
    {
        // Null or empty input returns null without calling Encryption.
        if (string.IsNullOrEmpty(s))
        {
            return null;
        }

        return Encryption.Encrypt(s, publicK);
    }

    internal string DecodeString(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return null;
        }

        return Encryption.Decrypt(s, privateK);
    }

    internal bool IsFirstRunToday()
    {
        bool res = true;
        string ValueName = "LastRunDay";
        // Only the day of year is compared, so the same calendar day in two different years counts
        // as already run. A missing or unparseable stored value leaves the result true.
        int currentOA = DateTime.Now.DayOfYear;

        using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(
            @"Software\talnorio\Connect", true))
        {
            // When the key does not exist nothing is stored, so every call returns true until the
            // key is created elsewhere.
            if (rk != null)
            {
                object lastRun = rk.GetValue(ValueName);

                int lrOA;
                if (lastRun != null)
                {
                    if (int.TryParse((string)lastRun, out lrOA))
                    {
                        res = lrOA != currentOA;
                    }
                }
                // The value is rewritten on each call, so a second call on the same day returns
                // false.
                rk.SetValue(ValueName, currentOA.ToString());
            }
        }

        return res;
    }
}
