/*
 * Lets a context menu copy one property of the selected main element onto other elements of the
 * same kind in the main list, either all of them or only those after the selection. CommandHelper
 * bundles the shared view-model, controller and drawing objects. CommandsBase turns a subclass's
 * execute and canExecute into a RelayCommand. ContextMenu_CommandCollection exposes four such
 * commands, one per ContextCommand value. When a command runs, the property name comes in as the
 * command parameter, and the list is refreshed after the values are written.
 */
using BrameFen.CADModels;
using BrameFen.SewageElements;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Settings = BrameFen.CADModels.DrawingSettings;
namespace BrameFen.Views.KSoptModels.KsCommands
{
    /// <summary>
    /// Holds the services a command needs, so each command gets one constructor argument instead of
    /// seven; settings, network and manager may be null.
    /// </summary>
    public class CommandHelper
    {
        public BrameFen.CADModels.Views.MainWindow.KSoptModels.ICommandsEnabler Enabler { get; }
        public BrameFen.CADModels.Views.MainWindow.KSoptModels.KSoptModel Model { get; }
        public BrameFen.Controllers.NetworkController Controller { get; }
        public Settings? Settings { get; }
        public Networks.SewageNetwork? Network { get; }
        public CADModels.DwgDataManager? Manager { get; }
        public CADModels.NetworkHighlights.HighlightNetwork HighlightNetwork { get; }

        public CommandHelper(BrameFen.CADModels.Views.MainWindow.KSoptModels.ICommandsEnabler ce, BrameFen.CADModels.Views.MainWindow.KSoptModels.KSoptModel model, BrameFen.Controllers.NetworkController controller, Settings? settings, Networks.SewageNetwork? network, DwgDataManager? manager, CADModels.NetworkHighlights.HighlightNetwork highlightNetwork)
        {
            Enabler = ce;
            Model = model;
            Controller = controller;
            Settings = settings;
            Network = network;
            Manager = manager;
            HighlightNetwork = highlightNetwork;
        }
    }

    /// <summary>
    /// Builds Command in the constructor from the abstract execute and canExecute, so a subclass
    /// only overrides those two methods and binds to Command.
    /// </summary>
    public abstract class CommandsBase<T>
    {
        protected abstract void execute(T t);
        protected abstract bool canExecute(T t);
        public BrameFen.CADModels.Views.MainWindow.KSoptModels.RelayCommand<T> Command { get; }
        protected CommandHelper helper { get; }
        public CommandsBase(CommandHelper h)
        {
            helper = h;
            Command = new BrameFen.CADModels.Views.MainWindow.KSoptModels.RelayCommand<T>(execute, canExecute);
        }
    }

    /// <summary>
    /// Creates one ContextMenu_Command per ContextCommand value; the ICommand properties hand out
    /// each command's RelayCommand for binding.
    /// </summary>
    public class ContextMenu_CommandCollection : Notify
    {
        ContextMenu_Command toAllPipes;
        ContextMenu_Command toNextPipes;
        ContextMenu_Command toAllShafts;
        ContextMenu_Command toNextShafts;

        public ICommand ToAllPipes => toAllPipes.Command;
        public ICommand ToNextPipes => toNextPipes.Command;
        public ICommand ToAllShafts => toAllShafts.Command;
        public ICommand ToNextShafts => toNextShafts.Command;

        public ContextMenu_CommandCollection(CommandHelper helper)
        {
            toAllPipes = new ContextMenu_Command(helper, ContextCommand.ToAllPipes);
            toAllShafts = new ContextMenu_Command(helper, ContextCommand.ToAllShafts);
            toNextPipes = new ContextMenu_Command(helper, ContextCommand.ToNextPipes);
            toNextShafts = new ContextMenu_Command(helper, ContextCommand.ToNextShafts);
        }
    }

    /// <summary>
    /// The command parameter is the name of the property to copy, and ctx fixes both the target
    /// element type and the range.
    /// </summary>
    public class ContextMenu_Command : CommandsBase<string>
    {
        ContextCommand ctx;
        public ContextMenu_Command(CommandHelper h, ContextCommand ctx) : base(h)
        {
            this.ctx = ctx;
        }
        protected override bool canExecute(string s)
        {
            return true;
        }
        /// <summary>
        /// Pipe commands target Pipe elements and shaft commands target Shaft elements; any other
        /// ContextCommand value throws NotSupportedException.
        /// </summary>
        protected override void execute(string s)
        {
            var element = helper.Model.MainElements?.SelectedElement?.Element;
            if (element == null)
                return;

            Type t;
            Func<object, object, object>? converter = null;

            switch (ctx)
            {
                case ContextCommand.ToAllPipes:
                case ContextCommand.ToNextPipes:
                    t = typeof(Pipe);
                    break;
                case ContextCommand.ToAllShafts:
                case ContextCommand.ToNextShafts:
                    t = typeof(Shaft);
                    // For CenterSMP the source point is not copied as is: each target keeps its
                    // own CenterSMP, and GetOnZ is called on it with the source's Z, so only the
                    // height is carried over.
                    if (s == nameof(Shaft.CenterSMP))
                        converter = (object src, object curr) =>
                        {
                            var srcShaft = (Shaft)src;
                            var currentShaft = (Shaft)curr;
                            return currentShaft.CenterSMP.GetOnZ((srcShaft).CenterSMP.Z);
                        };
                    break;
                default:
                    throw new NotSupportedException();
            }

            // The All commands cover every other element, and the Next commands cover only
            // elements after the selection in list order.
            Range r = Range.All;
            switch (ctx)
            {
                case ContextCommand.ToAllPipes:
                case ContextCommand.ToAllShafts:
                    r = Range.All;
                    break;
                case ContextCommand.ToNextPipes:
                case ContextCommand.ToNextShafts:
                    r = Range.Next;
                    break;
            }
            setCurrentToAllMain(new[] { t }, s, r, converter);
            helper.Model.RefreshMainElements();
        }
        private enum Range
        {
            All,
            Previous,
            Next
        }
        /// <summary>
        /// Reads propertyName from the selected element by reflection and writes that value, or the
        /// converter's result, to every other element in range whose runtime type is exactly one of
        /// targetTypes. With 5 items and the selection at index 2, Range.Next writes indexes 3 and
        /// 4, and Range.All writes 0, 1, 3 and 4.
        /// </summary>
        void setCurrentToAllMain(Type[] targetTypes, string propertyName, Range r, Func<object, object, object>? converter = null)
        {
            var selectedItem = helper.Model.MainElements?.SelectedElement;
            var element = selectedItem?.Element;
            if (element == null)
                return;

            var currentType = element.GetType();
            var sourcePropertyInfo = element.GetType().GetProperty(propertyName);
            var sourceValue = sourcePropertyInfo.GetValue(element);
            var data = helper.Model.MainElements?.Elements;
            // Caches PropertyInfo per runtime type, seeded with the source type, so each target
            // type is looked up by reflection once.
            Dictionary<Type, PropertyInfo> properties = new Dictionary<Type, PropertyInfo>() { { currentType, sourcePropertyInfo } };

            if (data == null)
                return;
            var list = data.ToList();
            int idx = list.IndexOf(selectedItem);
            for (int i = 0; i < list.Count; i++)
            {
                // The selected element itself is never overwritten.
                if (idx == i)
                    continue;
                switch (r)
                {
                    case Range.Previous:
                        if (idx < i)
                            continue;
                        break;
                    case Range.Next:
                        if (i < idx)
                            continue;
                        break;
                }
                var destinationElement = list[i];
                var destinationType = destinationElement.Element.GetType();
                // Contains compares exact types, so a subclass of Pipe or Shaft is not matched.
                if (targetTypes.Contains(destinationType))
                {
                    if (!properties.ContainsKey(destinationType))
                    {
                        PropertyInfo p = destinationType.GetProperty(propertyName);
                        properties[destinationType] = p;
                    }
                    var destinationPropertyInfo = properties[destinationType];
                    var destinationValue = sourceValue;
                    // The converter receives the source element and the target element and returns
                    // the value for the target.
                    if (converter != null)
                        destinationValue = converter?.Invoke(element, destinationElement.Element);
                    destinationPropertyInfo.SetValue(destinationElement.Element, destinationValue);
                }
            }
            // The selection is assigned again after the writes.
            helper.Model.MainElements.SelectedElement = selectedItem;
        }

    }
}
