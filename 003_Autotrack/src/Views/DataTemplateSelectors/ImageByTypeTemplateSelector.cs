using Autotrack.Models.VehicleBuilders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Autotrack.Views.DataTemplateSelectors
{
    public class ImageTemplate
    { 
        public string ImageName { get; set; }
        public DataTemplate Template { get; set; }
    }

    /// <summary>
    /// Lookup list of templates keyed by image name.
    /// </summary>
    public class ImageTemplateCollection : List<ImageTemplate>
    {
        /// <summary>
        /// Get the <see cref="ImageTemplate"/> which is associated with the string, if it does not exist return the first
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ImageTemplate GetImageWithNameOrDefault(string name) 
        { 
            var temp = this.FirstOrDefault(x => x.ImageName == name);
            // Unknown names fall back to the first entry. The collection must hold at least one
            // template, because First throws on an empty list.
            if (temp == null) temp = this.First();
            return temp;
        }
    }

    /// <summary>
    /// Find the correct template, accounting for front axle and rear axle types
    /// </summary>
    public class ImageByTypeTemplateSelector : DataTemplateSelector
    {
        public string VehicleName { get; set; }
        public ImageTemplateCollection Images { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var builder = item as BuilderBase;

            // Items that are not builders look up an empty name, which normally resolves to the
            // first template.
            string imageName = "";

            if(builder != null) imageName = ImageNameGenerator.GenerateNameForBuilder(VehicleName, builder);

            var t = Images.GetImageWithNameOrDefault(imageName);
            return t.Template;
        }
    }

    public class ImageNameGenerator
    {
        /// <summary>
        /// Turn the builder into an image name
        /// for example: "Car 1_11"
        /// </summary>
        /// <returns></returns>
        public static string GenerateNameForBuilder(string name, BuilderBase builder)
        {
            // get the switch stuff for front and back axles
            string frontTypeNumber = "";
            string rearTypeNumber = "";

            // check the steerable
            if ((builder.FrontAxlesCount == 1) && (builder.RearAxles.Count <= 1))
            { 
                if(builder.RearAxles.Count == 1 && builder.RearAxles.First() == RearAxleType.SingleWheelSteerable) frontTypeNumber = builder.FrontAxlesCount.ToString();
            }
            else 
            {
                frontTypeNumber = builder.FrontAxlesCount.ToString();
            }
            frontTypeNumber = builder.FrontAxlesCount.ToString();

            rearTypeNumber = $"{builder.RearAxles.Count}{builder.RearAxles.Where(x => x == RearAxleType.SingleWheelSteerable).Count()}";

            string postfix = "";
            if(!string.IsNullOrEmpty(frontTypeNumber + rearTypeNumber)) postfix = " " + frontTypeNumber + "_" + rearTypeNumber;
           
            var name2 = name + postfix;
            return name2;
        }

    }
}
