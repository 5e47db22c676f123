/*
 * Loads the built-in vehicle list from a JSON string stored in the assembly resources, and
 * converts vehicle lists to and from indented JSON for import and export. Both resource getters
 * look up the resource set for the current UI culture, creating it if needed and falling back to
 * parent cultures.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace DynamicCurves.DcApplication.Data
{
    public static class DataReader
    {
        public static List<VehicleData> ReadVehicleData()
        {
            string json = GetFromResources("vehiclesJson");
            
            List<VehicleData> data = JsonConvert.DeserializeObject<List<VehicleData>>(json);
            return data;
        }

        public static List<VehicleData> ReadVehicleDataFromJson(string json)
        {
            // JSON text that is just null gives a null list rather than an empty one.
            List<VehicleData> data = JsonConvert.DeserializeObject<List<VehicleData>>(json);
            return data;
        }

        public static string VehicleDataToJson(List<VehicleData> vehicleData)
        {
            string json = JsonConvert.SerializeObject(vehicleData, Newtonsoft.Json.Formatting.Indented);
            return json;
        }

        private static string GetFromResources(string resourceName)
        {
            var resources = new ResourceManager(typeof(Properties.Resources));

            ResourceSet resourceSet = resources.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
            return (string)resourceSet.GetObject(resourceName)!;
        }

        public static Bitmap GetImageFromResources(string resourceName)
        {
            var resources = new ResourceManager(typeof(Properties.Resources));

            ResourceSet resourceSet = resources.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
            // The cast throws InvalidCastException if the named resource exists but is not a
            // bitmap.
            return (Bitmap)resourceSet.GetObject(resourceName)!;
        }
    }
}
