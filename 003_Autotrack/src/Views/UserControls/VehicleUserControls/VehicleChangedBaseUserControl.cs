/*
 * Base class for the vehicle editor views. Text boxes in these views commit their bindings on
 * Enter or on losing focus, and then announce the edit through a bubbling VehicleChanged routed
 * event that parent elements can handle. A subclass overrides gridBase to name the grid whose view
 * model receives the builder each time the control's DataContext changes.
 */
using Autotrack.Models.VehicleBuilders;
using Autotrack.Views.UserControls.VehicleUserControls.Models;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.TextFormatting;

namespace Autotrack.Views.UserControls.VehicleUserControls
{
  public class VehicleChangedBaseUserControl : UserControl
  {
    public static readonly RoutedEvent VehicleChangedEvent;

    static VehicleChangedBaseUserControl()
    {
      // Bubble routing lets any ancestor element handle the edit without referencing the specific
      // vehicle control.
      VehicleChangedEvent = EventManager.RegisterRoutedEvent("VehicleChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VehicleChangedBaseUserControl));
    }

    public static void AddVehicleChangedHandler(DependencyObject d, RoutedEventHandler handler)
    {
      if (d is UIElement uie)
        uie.AddHandler(VehicleChangedEvent, handler);
    }

    public static void RemoveVehicleChangedHandler(DependencyObject d, RoutedEventHandler handler)
    {
      if (d is UIElement uie)
        uie.RemoveHandler(VehicleChangedEvent, handler);
    }

    public VehicleChangedBaseUserControl()
    {
      // PreviewKeyDown tunnels, so the control sees Enter before the TextBox inside it does.
      this.PreviewKeyDown += VehicleChangedBaseUserControl_PreviewKeyDown;
      this.DataContextChanged += userControl_DataContextChanged;
    }

    protected void RaiseVehicleChangedEvent()
    {
      RoutedEventArgs args = new RoutedEventArgs(VehicleChangedEvent, this);
      RaiseEvent(args);
    }

    private void VehicleChangedBaseUserControl_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Enter)
      {
        if (!(e.OriginalSource is TextBox text)) return;
        textUpdateBinding(text);
        text.CaretIndex = 100;
      }
    }


    private void textUpdateBinding(TextBox text)
    {
      var bindingExpression = text.GetBindingExpression(TextBox.TextProperty);
      if (bindingExpression == null) return;
      // Validation runs first so that invalid text never reaches the source.
      var valid = bindingExpression.ValidateWithoutUpdate();
      // we only want to update the source if there isn't a validation error
      if (valid) bindingExpression.UpdateSource();
      // Reloads the text from the source. After a failed validation, this replaces the invalid
      // entry with the last valid value.
      bindingExpression.UpdateTarget();
      // Raised after every commit attempt, whether or not validation passed.
      RaiseVehicleChangedEvent();
    }

    public virtual void text_LostFocus(object sender, RoutedEventArgs e)
    {
      // Expects to be wired to a TextBox event, since OriginalSource is cast directly.
      TextBox text = (TextBox)e.OriginalSource;

      textUpdateBinding(text);
    }

    public virtual void text_TextChanged(object sender, TextChangedEventArgs e)
    {
      TextBox text = (TextBox)e.OriginalSource;

      var bindingExpression = text.GetBindingExpression(TextBox.TextProperty);
      if (bindingExpression == null) return;
      // Only flags errors while the user types. The source is not updated until Enter or
      // LostFocus.
      bindingExpression.ValidateWithoutUpdate();
    }

    protected virtual Grid gridBase => null;

    protected void userControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // The base class returns null here, so it does nothing unless a subclass supplies a grid.
      if (gridBase == null) return;
      (gridBase.DataContext as IModelBuilder).Builder = e.NewValue as BuilderBase;
    }
  }
}
