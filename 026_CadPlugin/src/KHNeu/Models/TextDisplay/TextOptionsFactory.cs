using CadPlugin.KHNeu.Models.TextDisplay.PipeTexts;
using CadPlugin.KHNeu.Models.TextDisplay.ShaftsTexts;
using CadPlugin.KHNeu.Views.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CadPlugin.KHNeu.Models.TextDisplay
{
    /// <summary>
    /// Generates all supported <see cref="TextOptions"/> classes
    /// </summary>
    class TextOptionsFactory
    {
        /// <summary>
        /// Lazily created on first access to Instance; the getter has no locking, so two threads
        /// reaching it at once could each build a factory.
        /// </summary>
        private static TextOptionsFactory __Instance = null;

        public static TextOptionsFactory Instance
        {
            get
            {
                if (__Instance == null)
                    __Instance = new TextOptionsFactory();
                return __Instance;
            }
        }

        /// <summary>
        /// Filled once by the static constructor; the order of adds here is the order the
        /// description lists come back in.
        /// </summary>
        private static List<Type> pipeClasses;
        private static List<Type> shaftClasses;
        /// <summary>
        /// Keyed by a sample instance only so its Description can be read; lookups scan by
        /// Description rather than by dictionary key.
        /// </summary>
        private Dictionary<TextOptions, Type> allPipes = new Dictionary<TextOptions, Type>();
        private Dictionary<TextOptions, Type> allShafts = new Dictionary<TextOptions, Type>();

        /// <summary>
        /// Initialized lit of available pipe texts
        /// </summary>
        static TextOptionsFactory()
        {
            pipeClasses = new List<Type>();
            shaftClasses = new List<Type>();

            // Pipe and shaft texts both have a class named CustomText, so the full namespace is
            // needed to pick the right one.
            pipeClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.PipeTexts.CustomText));
            pipeClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.PipeTexts.DMPLength));
            pipeClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.PipeTexts.PipeIn));
            pipeClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.PipeTexts.PipeLength2d));
            pipeClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.PipeTexts.PipeLength3d));
            pipeClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.PipeTexts.PipeOut));
            pipeClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.PipeTexts.PipeSlope));
            pipeClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.PipeTexts.SegmentsCount));

            shaftClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.ShaftsTexts.CustomText));
            shaftClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.ShaftsTexts.ShaftCover));
            shaftClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.ShaftsTexts.ShaftDepth));
            shaftClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.ShaftsTexts.ShaftPipeAngle));
            shaftClasses.Add(typeof(CadPlugin.KHNeu.Models.TextDisplay.ShaftsTexts.ShaftPipeOut));
        }

        /// <summary>
        /// Creates initial data
        /// </summary>
        private TextOptionsFactory()
        {
            initialize();
        }

        /// <summary>
        /// Fills data <see cref="allPipes"/> <see cref="allShafts"/>
        /// </summary>
        private void initialize()
        {
            foreach (var item in pipeClasses)
            {
                // Each listed type needs a public parameterless constructor, otherwise Activator
                // throws here and the singleton is never created.
                var instance = (TextOptions)Activator.CreateInstance(item);
                this.allPipes.Add(instance, item);
            }

            foreach (var item in shaftClasses)
            {
                var instance = (TextOptions)Activator.CreateInstance(item);
                this.allShafts.Add(instance, item);
            }
        }

        /// <summary>
        /// Gets a list of all pipe descriptions
        /// </summary>
        public IEnumerable<string> GetAllPipeDescriptions()
        {
            // Enumeration order of a Dictionary that is only added to follows insertion order in
            // practice, so this mirrors pipeClasses.
            var result = allPipes.Select(x => x.Key.Description).ToList();
            return result;
        }

        /// <summary>
        /// Gets a list of all shaft descriptions
        /// </summary>
        public IEnumerable<string> GetAllShaftDescriptions()
        {
            var result = allShafts.Select(x => x.Key.Description).ToList();
            return result;
        }

        /// <summary>
        /// Creates a certain pipe <see cref="TextOptions"/> class
        /// </summary>
        /// <param name="uniqueName">Display name of the required <see cref="TextOptions"/> class</param>
        /// <returns>Created <see cref="TextOptions"/> class</returns>
        public TextOptions CreatePipeOptions(string uniqueName)
        {
            // Returns null for an unknown or null name; callers must check. If two classes share a
            // Description, the first added wins.
            if (!allPipes.Any(x => x.Key.Description == uniqueName))
                return null;

            var type = allPipes.First(x => x.Key.Description == uniqueName).Value;
            // A new instance is made on every call so callers never share or mutate the sample
            // instances held in allPipes.
            return (TextOptions)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Creates a certain shaft <see cref="TextOptions"/> class
        /// </summary>
        /// <param name="uniqueName">Display name of the required <see cref="TextOptions"/> class</param>
        /// <returns>Created <see cref="TextOptions"/> class</returns>
        public TextOptions CreateShaftOptions(string uniqueName)
        {
            if (!allShafts.Any(x => x.Key.Description == uniqueName))
                return null;

            // Same as for pipes: first matching Description wins, and a fresh instance is
            // returned.
            var type = allShafts.First(x => x.Key.Description == uniqueName).Value;
            return (TextOptions)Activator.CreateInstance(type);
        }
    }
}
