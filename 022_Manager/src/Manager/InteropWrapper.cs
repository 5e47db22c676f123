/*
 * Wraps one COM activation module behind a lazily created singleton that generates request codes,
 * processes keys, answers activation queries and builds status messages. ProcesTheKey passes a key
 * to DKey and, when DKey returns nonzero, copies ten per-module expiration dates from the module
 * into expirationDates. GetModuleExpirationDate then reads that array by Modules value. Versions
 * are integers whose last digit is the minor part.
 */
using Manager;

namespace Manager;

using System;
using System.Runtime.InteropServices;

sealed class InteropWrapper
{
    static InteropWrapper __Instance;

    internal static InteropWrapper Instance
    {
        get
        {
            if (__Instance == null)
            {
                __Instance = new InteropWrapper();
            }
            return __Instance;
        }
    }

    private Interop.Module.WELBEBEXCModuleClass comModule;

    /// <summary>
    /// Holds one expiry per module, indexed by (int)Modules. The slots start relative to the moment
    /// the instance is built and are replaced only after a nonzero DKey result.
    /// </summary>
    DateTime[] expirationDates = new DateTime[]
    {
            DateTime.Now.AddDays(2),
            DateTime.Now.AddDays(-6),
            DateTime.Now.AddDays(100),
            DateTime.Now.AddHours(22),
            DateTime.Now.AddHours(-1),
            DateTime.Now.AddDays(5.7),
            DateTime.Now.AddDays(-0.1),
            DateTime.Now.AddDays(569),
            DateTime.Now.AddDays(0),
            DateTime.Now.AddDays(0),
    };

    private InteropWrapper()
    {
        // The coclass is created by new, as in Wrapper: the interop creates the registered
        // component (CLSID 943F0848-C502-456B-95B4-15FEBBC4044F); a CLSID lookup fails under Mono.
        comModule = new Interop.Module.WELBEBEXCModuleClass();
    }

    internal string GetRequestCode()
    {
        // Empty strings and zero fill RKey's other arguments, and its string result is returned as
        // the request code.
        return comModule.RKey("", "", "", 0);
    }

    internal void ProcesTheKey(string key, int version)
    {
        int y = 0, m = 0, d = 0, h = 0, mi = 0;
        // DKey fills the five ref date parts, and its return value decides whether the expiry
        // table is refreshed.
        int resp = comModule.DKey(key, "", "", "", version, ref y, ref m, ref d, ref h, ref mi);

        if (resp != 0)
        {
            // Ten iterations match the array length, and each Expiration call overwrites y, m and
            // d for module i.
            for (int i = 0; i < 10; i++)
            {
                comModule.Expiration(i, ref y, ref m, ref d);

                // A zero year would make the DateTime constructor throw, so a fixed date is put in
                // its place.
                if (y == 0)
                {
                    y = 2018;
                    m = 10;
                    d = 14;
                }

                // Expiry falls at the last second of the given day.
                DateTime dt = new DateTime(y, m, d, 23, 59, 59);

                expirationDates[i] = dt;


            }
        }

    }

    internal bool Activated
    {
        get
        {
            return comModule.Act() != 0;
        }
    }

    internal void Deactivate()
    {
        comModule.Deactivate();
    }

    internal string GetMessage(int version)
    {
        int curVersion = comModule.CurVer();

        string msgModuleVersion, msgActivatedModuleVersion;

        // For example, version 23 becomes "2.3" and 105 becomes "10.5".
        msgModuleVersion =
            (version / 10).ToString() + "." +
            (version % 10).ToString();

        msgActivatedModuleVersion =
            (curVersion / 10).ToString() + "." +
            (curVersion % 10).ToString();

        // Error 0 reports the activation state, 2 and 3 map to fixed texts, and any other code
        // yields an empty string.
        switch (comModule.GetError())
        {
            case 0:
                if (comModule.Act() == 0)
                {
                    return "Not active!";
                }
                else
                {
                    if (comModule.CurVer() == version)
                    {
                        return "Activated for version: " +
                           msgActivatedModuleVersion + " .";
                    }
                    else
                    {
                        return "Activated for version " +
                           msgActivatedModuleVersion + " . Module version: " +
                           msgModuleVersion + " .";
                    }
                }
            case 2:
                return "Invalid key length!";
            case 3:
                return "Unknown error.";
            default:
                return "";
        }

    }

    internal bool IsInErrorState()
    {
        return comModule.GetError() != 0;
    }

    internal bool ModuleActivated(Modules m, int version)
    {
        // The module counts as active only when ActVer returns exactly 2 for this version and MAct
        // is nonzero for the module's index.
        if (comModule.ActVer(version) != 2)
        {
            return false;
        }
        else
        {
            return comModule.MAct(((int)m)) != 0;
        }
    }

    internal DateTime GetModuleExpirationDate(Modules m)
    {
        // Modules values outside 0 to 9 throw IndexOutOfRangeException.
        return expirationDates[(int)m];
    }

    internal int GetActivatedVersion()
    {
        return comModule.CurVer();
    }
}
