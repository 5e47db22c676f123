/*
 * Holds any object in the Data dependency property, which defaults to null, on a Freezable so it
 * can be declared and bound like a resource.
 */
using System.Windows;

namespace BrameFen.Views.KSoptModels.Infrastructure
{
    public class BindingProxy : Freezable
    {
        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        /// <summary>
        /// Freezable needs this factory for cloning, and it must return the same type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }
    }
}
