 /*
  * Creates WinForms bindings that write to the data source on every property change and store null
  * in the source when the control's value is null or empty.
  */
 using System.Windows.Forms;

namespace System.Windows.Forms
{
    public static class BindingHelper
    {
        public static Binding Create(string propertyName, object dataSource, string dataMember)
        {
            Binding b = new Binding(propertyName, dataSource, dataMember);
            b.Initialize();
            return b;
        }
    }

    public static class BindingExtension
    {
        public static void Initialize(this Binding bd)
        {
            bd.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            bd.DataSourceNullValue = null;
        }
    }
}
