/*
 * Builds, once per process, a table from number to main drawer. Every class under the parent of
 * V_101_01's namespace whose name contains V_101 is instantiated and keyed by the number in its
 * name. GetFactory hands out that shared instance, or null for an unknown number.
 */
using CadPlugin.Inventories.DrawerControllers.MainDrawers.V_101_01s;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.Inventories.DrawerControllers
{
    internal class MainDrawerManager
    {
        static Dictionary<int, MainDrawer> factories = [];
        static MainDrawerManager()
        {
            // Drawers are sorted according to the 'number' in the class name
            var types = typeof(V_101_01).Namespace is string sa ? sa.Remove(sa.LastIndexOf('.')) : string.Empty;
            int TypesLength = types.Length;
            var drawerClassesByNumber = typeof(MainDrawer).Assembly.GetTypes()
                .Where(a =>
                {
                    bool flag = a.IsClass && a.Namespace is not null && a.Namespace.Length > TypesLength;
                    if (flag)
                    {
                        string ss = a.Namespace!.Substring(0, TypesLength);
                        if (!ss.Equals(types) || !a.Name.Contains("V_101"))
                            flag = false;
                    }
                    return flag;
                })
                .OrderBy(x => int.Parse(x.Name.Substring(6)));

            var drawerClassesByNumberList = drawerClassesByNumber.ToList();
            foreach (var d in drawerClassesByNumberList)
            {
                // Substring(6) turns V_101_42 into 42; a matching class with no integer there
                // makes int.Parse throw, and two classes with one number make Add throw, failing
                // the static constructor.
                int n = int.Parse(d.Name.Substring(6));
                factories.Add(n, (MainDrawer)Activator.CreateInstance(d)!);
            }
        }
        static public MainDrawer? GetFactory(int objektArt)
        {
            if (!factories.ContainsKey(objektArt))
                return null;
            return factories[objektArt];
        }
    }

}
