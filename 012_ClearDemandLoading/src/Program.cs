/*
 * Deletes two named entries from the Applications subkey under every product or program key found
 * below fixed HKLM paths, but only after confirming that HKLM is writable. Main tests write access
 * by creating and then deleting a test key. If that fails, it prints a prompt and exits. Otherwise
 * it runs clearAutocad, clearAutocadLT and clearBricscad in that order, each inside its own try,
 * so one failure does not stop the rest. Each walker passes every leaf key it finds to
 * removeDemandLoadKeys, which does the actual deletion.
 */
using System;
using Microsoft.Win32;

namespace ClearDemandLoading
{
    class Program
    {
        /// <summary>
        /// These two subkey names are deleted under each Applications key, and each deletion is
        /// attempted separately.
        /// </summary>
        private static string applicationName = "TALNORIO ingenieursoftware";
        private static string applicationNETName = "TALNORIO ingenieursoftware NET";        

        static void Main(string[] args)
        {
            // Creating and deleting this HKLM key serves as the admin check: any exception, such
            // as one caused by missing write rights, sets adminAccess to false.
            var testKey = @"Software\talnorio ingenierusoftware test";
            bool adminAccess = true;
            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey(testKey))
                {
                    Registry.LocalMachine.DeleteSubKey(testKey);
                }
            }
            catch
            {
                adminAccess = false;
            }

            if (!adminAccess)
            {
                Console.WriteLine("Please run as admin!");
                Console.Write("\n Press any key...");
                Console.ReadLine();
                return;
            }

            try
            {
                clearAutocad();
            }
            catch (Exception)
            {
                Console.WriteLine("Unable to clear Autocad");
            }

            // A failure here is swallowed silently, while the other two steps print a message.
            try
            {
                clearAutocadLT();
            }
            catch (Exception)
            {
            }

            try
            {
                clearBricscad();
            }
            catch (Exception)
            {
                Console.WriteLine("Unable to clear Bricscad");
            }



            // This is printed whether or not each clear step succeeded.
            Console.WriteLine("Automatic loading has been disabled!");
            Console.WriteLine("To enable it please run SetupV8.exe\n");
            Console.Write("Press Enter...");
            Console.ReadLine();
        }

        /// <summary>
        /// Opens Applications for writing even when the parent key was opened read-only, and does
        /// nothing if Applications is absent. Because false is passed to DeleteSubKey, a missing
        /// name does not throw, so running the program again is harmless. DeleteSubKey only removes
        /// keys that have no subkeys of their own.
        /// </summary>
        private static void removeDemandLoadKeys(RegistryKey applicationsParent)
        {
            using (var applications = applicationsParent.OpenSubKey("Applications", true))
            {
                if (applications != null)
                {
                    applications.DeleteSubKey(applicationName, false);
                    applications.DeleteSubKey(applicationNETName, false);
                }
            }
        }

        /// <summary>
        /// Walks two levels below the root, first release keys and then product keys, and clears
        /// Applications under each product key.
        /// </summary>
        private static void clearAutocad()
        {
            var root = @"Software\Autodesk\Autocad";

            using (var regAutocad = Registry.LocalMachine.OpenSubKey(root))
            {
                if (regAutocad != null)
                {
                    foreach (var releaseName in regAutocad.GetSubKeyNames())
                    {
                        using (var release = regAutocad.OpenSubKey(releaseName))
                        {
                            if (regAutocad != null)
                            {
                                foreach (var productName in release.GetSubKeyNames())
                                {
                                    using (var product = release.OpenSubKey(productName))
                                    {
                                        removeDemandLoadKeys(product);
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same sweep over a single level of program keys, first in the native registry
        /// view and then, on a 64-bit OS, again under Wow6432Node, where 32-bit registrations are
        /// stored.
        /// </summary>
        private static void clearBricscad()
        {
            var root = @"Software\Bricsys\ObjectDRX";

            using (var programs = Registry.LocalMachine.OpenSubKey(root))
            {
                if (programs != null)
                {
                    foreach (var b in programs.GetSubKeyNames())
                    {
                        using (var program = programs.OpenSubKey(b))
                        {
                            removeDemandLoadKeys(program);
                        }
                    }

                }
            }

            if (System.Environment.Is64BitOperatingSystem)
            {
                root = @"Software\Wow6432Node\Bricsys\ObjectDRX";

                using (var programs = Registry.LocalMachine.OpenSubKey(root))
                {
                    if (programs != null)
                    {
                        foreach (var b in programs.GetSubKeyNames())
                        {
                            using (var program = programs.OpenSubKey(b))
                            {
                                removeDemandLoadKeys(program);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same two-level walk as clearAutocad. OpenSubKey returns null when the root is absent, so
        /// GetSubKeyNames then throws, and Main's empty catch absorbs the exception.
        /// </summary>
        private static void clearAutocadLT()
        {
            var root = @"Software\Autodesk\AutoCAD LT";

            var regAutocad = Registry.LocalMachine.OpenSubKey(root);

            foreach (var releaseName in regAutocad.GetSubKeyNames())
            {
                using (var release = regAutocad.OpenSubKey(releaseName))
                {
                    if (regAutocad != null)
                    {
                        foreach (var productName in release.GetSubKeyNames())
                        {
                            using (var product = release.OpenSubKey(productName))
                            {
                                removeDemandLoadKeys(product);
                            }
                        }
                    }

                }
            }
        }
    }
}
