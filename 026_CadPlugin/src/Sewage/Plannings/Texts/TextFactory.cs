/*
 * Maps stored label names back to new label objects. The two type arrays list the known pipe and
 * shaft labels, and their names give the default order that TextDisplayOrdered falls back to when
 * nothing is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CadPlugin.Sewage.Plannings.Texts.Pipes;
using CadPlugin.Sewage.Plannings.Texts.Shafts;

namespace CadPlugin.Sewage.Plannings.Texts
{
    /// <summary>
    /// Makes a new label by its name (the class name the settings store).
    /// </summary>
    public class TextFactory
    {
        public static TextFactory Instance { get; } = new TextFactory();

        /// <summary>
        /// The array order is the default drawing order of the labels.
        /// </summary>
        readonly Type[] pipes = { typeof(PipeDiameter), typeof(PipeSlope), typeof(PipeLength2d), typeof(PipeLength3d), typeof(PipeOut), typeof(PipeIn) };
        readonly Type[] shafts = { typeof(ShaftCover), typeof(ShaftTerrain), typeof(ShaftPipeOut), typeof(ShaftBottom), typeof(ShaftDepth) };

        public IEnumerable<string> PipeNames => pipes.Select(x => x.Name);
        public IEnumerable<string> ShaftNames => shafts.Select(x => x.Name);

        public TextDisplaySingle GetPipe(string name) => Create(pipes, name);
        public TextDisplaySingle GetShaft(string name) => Create(shafts, name);

        static TextDisplaySingle Create(Type[] types, string name)
        {
            // Names must match Type.Name exactly, including case. An unknown name gives null;
            // otherwise each call returns a fresh instance with its constructor defaults.
            var t = types.FirstOrDefault(x => x.Name == name);
            return t == null ? null : (TextDisplaySingle)Activator.CreateInstance(t);
        }
    }
}
