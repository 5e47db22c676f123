/*
 * Routes value-change commands to handler objects. A single shared instance is created with six
 * shaft handlers, each registered under its class name. Apply<T> finds the handler whose class
 * name equals T's and passes it the command; more handlers can be added with AddHandler.
 */
using BrameFen.Calculations.ValueChanges.Commands.Core;
using BrameFen.Calculations.ValueChanges.Handlers.Core;
using BrameFen.Calculations.ValueChanges.Handlers.Pipes;
using BrameFen.Calculations.ValueChanges.Handlers.Shafts;
using System;
using System.Collections.Generic;

namespace BrameFen.Calculations.ValueChanges
{
    public class ChangeManager
    {
        public static ChangeManager Instance { get; private set; } = new ChangeManager();
        private Dictionary<string, IChangeHandler> handlers = new();

        private ChangeManager()
        {
            AddHandler(new ShaftChange_Depth());
            AddHandler(new ShaftChange_Diameter());
            AddHandler(new ShaftChange_DMP_Z());
            AddHandler(new ShaftChange_RAP_In());
            AddHandler(new ShaftChange_RAP_Out());
            AddHandler(new ShaftChange_SMP_Z());
        }
        public void AddHandler(IChangeHandler handler)
        {
            // The key is the class name without namespace, so a later handler with the same simple
            // name replaces the earlier one.
            handlers[handler.GetType().Name] = handler;
        }

        public void Apply<T>(ValueChangedCommand command) where T : IChangeHandler
        {
            // T serves only for its name: Apply<ShaftChange_Diameter> looks up
            // "ShaftChange_Diameter", and an unregistered name throws NotSupportedException.
            var name = typeof(T).Name;
            if (handlers.ContainsKey(name))
            {
                var handler = handlers[name];
                handler.HandleCommand(command);
            }
            else
            {
                throw new NotSupportedException($"No ValueChanged handler for: '{name}'");
            }
        }
    }
}
