/*
 * Moves the plug-in's display settings between a Settings object and the stored settings in
 * KHNEU.Default. LoadSettings copies the drawing flags and arrow color in, then rebuilds the pipe
 * and shaft label lists from JSON text. SaveSettings writes the same flags back, serializes both
 * label lists to JSON strings and calls Save to persist everything at once. Labels are stored as
 * LabelPersistence records. On load they are turned back into SingleDisplayedText objects through
 * TextOptionsFactory, keyed by their description text.
 */
using CadPlugin.KHNeu.Models.TextDisplay;
using CadPlugin.Properties;
using System.Collections.Generic;
using System.Drawing;

namespace CadPlugin.KHNeu.Models.Persistence
{
    class SettingsPersistence
    {
        private static KHNEU props { get => KHNEU.Default; }

        public static void LoadSettings(Settings s)
        {
            var p = KHNEU.Default;

            // When no arrow color is stored, the arrow color falls back to black.
            s.ArrowColor = p.PipeArrowColor?.ToColor() ?? Color.Black;
            s.DrawArrowOnPipe = p.DrawArrowOnPipe;
            s.DrawArrowInText = p.DrawArrowDirectionText;
            s.ShowAngle = p.PipeAngleShow;
            s.DrawDMPLine = p.DrawDMPLine;
            s.DrawSMPLine = p.DrawSMPLine;
            s.DrawSMPLine2d = p.DrawSMPLine2d;
            s.DrawRAPSMPRAPLine = p.DrawRAPSMPRAPLine;
            s.EndDrawBlocks = p.EndDrawBlocks;

            // Runs after the flags so a label failure cannot leave the flags unread; stored labels
            // replace the previous ones of their list, not merged.
            LoadLabels(s);

        }

        public static void SaveSettings(Settings s)

        {
            var p = KHNEU.Default;

            // The color is wrapped in ColorPersistence for storage; LoadSettings turns it back
            // with ToColor.
            p.PipeArrowColor = new ColorPersistence(s.ArrowColor);
            p.DrawArrowOnPipe = s.DrawArrowOnPipe;
            p.DrawArrowDirectionText = s.DrawArrowInText; // False/True Checkbox "Fließrichtung mit Schachtnamen ausgeben" 
            p.PipeAngleShow = s.ShowAngle; // False/True Checkbox "Neigung anzeigen
            p.DrawDMPLine = s.DrawDMPLine; // False/True Checkbox "DMP-Kote in Schachtliste setzen" 
            p.DrawSMPLine = s.DrawSMPLine; // False/True Checkbox "SMP / DMP-Linie zeichnen"
            p.DrawSMPLine2d = s.DrawSMPLine2d; // Checkbox "Achsen-SMP-Linie zeichnen"
            p.DrawRAPSMPRAPLine = s.DrawRAPSMPRAPLine;
            p.EndDrawBlocks = s.EndDrawBlocks; // False/True Checkbox "Block am Endschacht zeichnen"

            // Labels are written into the properties before Save, so flags and labels are
            // persisted together.
            SaveLabels(s);

            p.Save();
        }

        private static void SaveLabels(Settings settings)
        {
            var p = KHNEU.Default;

            var PipeLabelsList = new List<LabelPersistence>();
            var ShaftLabelsList = new List<LabelPersistence>();

            // Each pipe label becomes a LabelPersistence record; its description text is what
            // LoadLabels later uses to recreate the label's options.
            foreach (var text in settings.PipeTexts)
            {
                LabelPersistence label = new LabelPersistence
                {
                    Color = new ColorPersistence(text.TextColor),
                    LabelName = text.Name,
                    DescriptionText = text.Description,
                    TextSize = text.TextSize,
                    DrawJig = text.DrawInJig,
                    DrawFinal = text.DrawAsFinal,
                    PrefixText = text.Prefix,
                    SuffixText = text.Suffix
                };

                // Digits and Scale are written only when the label's options use them; otherwise
                // the record keeps its default values. Scale is stored as the enum's integer value
                // and cast back to DisplayScale on load.
                if (text.Options.HasDigits)
                    label.Digits = text.Options.Digits;

                if (text.Options.HasScale)
                    label.Scale = (int)text.Options.Scale;

                PipeLabelsList.Add(label);
            }

            // The whole list is stored as one JSON string that replaces the earlier value, so a
            // label removed from the list is gone from storage after the next save.
            string pipes = Newtonsoft.Json.JsonConvert.SerializeObject(PipeLabelsList);
            p.PipeLabels = pipes;

            // Save ShaftTexts
            foreach (var text in settings.ShaftTexts)
            {
                // Shaft labels get the same mapping as pipe labels but are kept in their own list
                // and property.
                LabelPersistence label = new LabelPersistence
                {
                    Color = new ColorPersistence(text.TextColor),
                    LabelName = text.Name,
                    DescriptionText = text.Description,
                    TextSize = text.TextSize,
                    DrawJig = text.DrawInJig,
                    DrawFinal = text.DrawAsFinal,
                    PrefixText = text.Prefix,
                    SuffixText = text.Suffix
                };

                if (text.Options.HasDigits)
                    label.Digits = text.Options.Digits;

                if (text.Options.HasScale)
                    label.Scale = (int)text.Options.Scale;

                ShaftLabelsList.Add(label);
            }

            string shafts = Newtonsoft.Json.JsonConvert.SerializeObject(ShaftLabelsList);
            p.ShaftLabels = shafts;
        }

        private static void LoadLabels(Settings settings)
        {
            var p = KHNEU.Default;

            // A list is replaced only when labels are stored for it; otherwise it keeps the
            // factory's labels. An unreadable stored value leaves that list empty.
            if (string.IsNullOrEmpty(p.PipeLabels) == false)
            {
                // The catch below swallows any exception. A failure part-way through the loop
                // therefore keeps only the labels added before it.
                settings.PipeTexts.Clear();
                try
                {
                    var labels = Newtonsoft.Json.JsonConvert.DeserializeObject<List<LabelPersistence>>(p.PipeLabels);

                    foreach (var label in labels)
                    {
                        // Options are created from the stored description. A description the
                        // factory doesn't recognise yields null, and that label is skipped without
                        // ending the load.
                        TextOptions? opts = TextOptionsFactory.Instance.CreatePipeOptions(label.DescriptionText);
                        if (opts == null)
                            continue;

                        var text = new SingleDisplayedText(TextDisplayType.Pipe, opts)
                        {
                            Prefix = label.PrefixText,
                            Suffix = label.SuffixText,
                            TextColor = label.Color.ToColor(),
                            TextSize = label.TextSize,
                            DrawInJig = label.DrawJig,
                            DrawAsFinal = label.DrawFinal,
                        };

                        // Stored Digits and Scale are applied only when the newly created options
                        // support them; otherwise they are ignored.
                        if (opts.HasDigits)
                            opts.Digits = label.Digits;

                        if (opts.HasScale)
                            opts.Scale = (DisplayScale)label.Scale;

                        settings.PipeTexts.Add(text);
                    }
                }
                catch
                {

                }
            }

            if (string.IsNullOrEmpty(p.ShaftLabels) == false)
            {
                settings.ShaftTexts.Clear();
                try
                {
                    var labels = Newtonsoft.Json.JsonConvert.DeserializeObject<List<LabelPersistence>>(p.ShaftLabels);

                    foreach (var label in labels)
                    {
                        // Shaft labels take their options from CreateShaftOptions and are typed
                        // TextDisplayType.Shaft; apart from that they are handled like pipe
                        // labels.
                        TextOptions? opts = TextOptionsFactory.Instance.CreateShaftOptions(label.DescriptionText);
                        if (opts == null)
                            continue;

                        var text = new SingleDisplayedText(TextDisplayType.Shaft, opts)
                        {
                            Prefix = label.PrefixText,
                            Suffix = label.SuffixText,
                            TextColor = label.Color.ToColor(),
                            TextSize = label.TextSize,
                            DrawInJig = label.DrawJig,
                            DrawAsFinal = label.DrawFinal,
                        };

                        if (opts.HasDigits)
                            opts.Digits = label.Digits;

                        if (opts.HasScale)
                            opts.Scale = (DisplayScale)label.Scale;

                        settings.ShaftTexts.Add(text);
                    }
                }
                catch
                {
                }
            }
        }

    }
}
