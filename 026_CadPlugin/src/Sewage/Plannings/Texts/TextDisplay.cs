using System.Collections.Generic;
using CadPlugin.Sewage.Create.Settings;
using CadPlugin.Sewage.Persistence;
using CadPlugin.Sewage.Plannings.Texts;

namespace CadPlugin.Sewage.Plannings
{
    public enum DisplayScale { Percent, Permille }

    public interface ITextDecimals { int Digits { get; set; } }

    public interface IDisplayScaled { DisplayScale Scale { get; set; } }

    /// <summary>
    /// What a label reads from: the pipe and the shaft it describes.
    /// </summary>
    public class DisplaySelectedData
    {
        public IShaftData ShaftData { get; set; }
        public IPipeData PipeData { get; set; }

        public static DisplaySelectedData CreateWithEndShaft(PipeShaftDataManager mgr) =>
            new DisplaySelectedData { ShaftData = mgr.Data.EndShaft, PipeData = mgr.Data.Pipe };
        public static DisplaySelectedData CreateWithStartShaft(PipeShaftDataManager mgr) =>
            new DisplaySelectedData { ShaftData = mgr.Data.StartShaft, PipeData = mgr.Data.Pipe };
    }

    /// <summary>
    /// One label: description, the value and the suffix ("DN 400 mm").
    /// </summary>
    public abstract class TextDisplaySingle
    {
        public string Name => GetType().Name;
        public string Description { get; set; }
        public string Suffix { get; set; } = "";
        public System.Drawing.Color TextColor { get; set; } = Create.AdditionalSettings.AdditionalSettings.DefaultTextColor;
        public double TextSize { get; set; } = 0.3;
        public bool DrawInJig { get; set; } = true;
        public bool DrawAsFinal { get; set; } = true;

        public abstract bool TextExists(DisplaySelectedData data);
        protected abstract string GetValue(DisplaySelectedData data);
        public string GetText(DisplaySelectedData data) => TextExists(data) ? Description + " " + GetValue(data) + Suffix : "";
    }

    /// <summary>
    /// The labels of pipes and of shafts in the order they are drawn: the saved ones, else all.
    /// They are read on first use (the saved settings also set the shared arrow options).
    /// </summary>
    public class TextDisplayOrdered
    {
        readonly List<TextDisplaySingle> pipes = new List<TextDisplaySingle>(), shafts = new List<TextDisplaySingle>();
        bool loaded;

        public List<TextDisplaySingle> PipeDisplayOrder { get { Load(); return pipes; } }
        public List<TextDisplaySingle> ShaftDisplayOrder { get { Load(); return shafts; } }

        void Load()
        {
            if (loaded) return;
            loaded = true;
            DataPersistence.LoadLabels(this);
            if (pipes.Count == 0)
                foreach (var n in TextFactory.Instance.PipeNames) pipes.Add(TextFactory.Instance.GetPipe(n));
            if (shafts.Count == 0)
                foreach (var n in TextFactory.Instance.ShaftNames) shafts.Add(TextFactory.Instance.GetShaft(n));
        }
    }
}
