/*
 * A single configurable label entry for a pipe or a shaft, raising change notifications through
 * Notify. It keeps prefix, suffix, size, colour and the jig and final flags. A TextOptions object
 * decides whether the text exists and what value it shows. Setting Name or Description swaps in
 * the factory options for that type name. GetText joins the prefix, value and suffix.
 */
using MyUtilities.Geometry;
using System;

namespace CadPlugin.KHNeu.Models.TextDisplay
{
    public class SingleDisplayedText : Notify
    {
        string _prefix;
        string _suffix;
        double _textSize;
        System.Drawing.Color _textColor;
        bool _drawJig;
        bool _drawFinal;
        TextOptions _options;

        /// <summary>
        /// Both setters pass the new value to Update as a type name, which replaces Options, then
        /// notify.
        /// </summary>
        public string Name { get => Options.TypeName; set { Update(value); OnPropertyChanged(); } }
        public string Description { get => Options.Description; set { Update(value); OnPropertyChanged(); } }
        public string Prefix { get => _prefix; set => OnPropertyChanged(() => _prefix = value); }
        public string Suffix { get => _suffix; set => OnPropertyChanged(() => _suffix = value); }
        public double TextSize { get => _textSize; set => OnPropertyChanged(() => _textSize = value); }
        public System.Drawing.Color TextColor { get => _textColor; set => OnPropertyChanged(() => _textColor = value); }
        public bool DrawInJig { get => _drawJig; set => OnPropertyChanged(() => _drawJig = value); }
        public bool DrawAsFinal { get => _drawFinal;  set => OnPropertyChanged(() => _drawFinal = value); }
        public TextDisplayType TextType { get; }
        public TextOptions Options { get => _options; set => OnPropertyChanged(() => _options = value); }

        /// <summary>
        /// Defaults: size 0.3, colour from Settings.DefaultTextColor, both draw flags on, and the
        /// prefix taken from the options.
        /// </summary>
        public SingleDisplayedText(TextDisplayType type, TextOptions options)
        {
            TextType = type;
            TextSize = 0.3;
            TextColor = Models.Settings.DefaultTextColor;
            DrawInJig = true;
            DrawAsFinal = true;
            Options = options;
            Prefix = options.DefaultPrefix;

            if (options == null)
                throw new ArgumentNullException();
        }



        /// <summary>
        /// Copies prefix, suffix, size, flags and the Options reference; TextColor and TextType
        /// stay unchanged.
        /// </summary>
        public void AssignFrom(SingleDisplayedText d)
        {
            Prefix = d.Prefix;
            Suffix = d.Suffix;
            TextSize = d.TextSize;
            DrawInJig = d.DrawInJig;
            DrawAsFinal = d.DrawAsFinal;
            Options = d.Options;
        }

        /// <summary>
        /// The factory is picked by TextType, and an unknown name throws. Digits and Scale carry
        /// over from the old options, while the prefix resets to the new default. Name, Description
        /// and Prefix are re-notified because they derive from Options.
        /// </summary>
        public void Update(string typeName)
        {
            TextOptions options = null;
            switch (TextType)
            {
                case TextDisplayType.Pipe:
                    options = TextOptionsFactory.Instance.CreatePipeOptions(typeName);
                    break;
                case TextDisplayType.Shaft:
                    options = TextOptionsFactory.Instance.CreateShaftOptions(typeName);
                    break;
            }

            if (options == null)
                throw new ArgumentException($"TypeName ({typeName}) is not TextOption!");

            options.AssignFrom(Options);
            Options = options;
            Prefix = options.DefaultPrefix;

            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(Description));
            OnPropertyChanged(nameof(Prefix));
        }

        /// <returns>Text exists according to it's source data</returns>
        public bool TextExists(TextDisplaySourceData d) => Options.TextExists(d);
        public string GetValue(TextDisplaySourceData d) => Options.GetValue(d);
        /// <returns>Empty if no text</returns>
        public string GetText(TextDisplaySourceData data)
        {
            if (TextExists(data) == false)
                return "";

            var value = GetValue(data);
            // A space always follows the prefix: prefix "DN", value "300", suffix " mm" gives "DN
            // 300 mm", and an empty prefix gives " 300 mm".
            return $"{Prefix} {value}{Suffix}";
        }
    }
}
