/*
 * Persists a DrawingSettings object as individual Xrecord values inside the "DrawingSettings"
 * section dictionary of the drawing, and rebuilds it from them. Save writes the flat flags first,
 * then hands pipe and shaft colors and the network-line switches to helpers that write into the
 * same dictionary, so all keys share one flat namespace. Load reads the same keys back inside one
 * transaction. The keys read with TryGetXrecordValue may be missing, while a throw on any other
 * key discards the whole result.
 */
using System;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using ACRX = Bricscad.Runtime;
using GE = Teigha.Geometry;
using RDB = Teigha.DatabaseServices;
using RXC = Teigha.Colors;
using WND = Bricscad.Windows;
using BrameFen.CADModels.Layouts;
using SewageUtilities.PipeLabels;
using BrameFen.CADModels.SewageColors;
using BrameFen.CADModels.NetworkLines;

namespace BrameFen.CADModels.NamedObjectsDictionary.DwgDataNods
{
    /// <summary>
    /// Section stored in the dictionary named by SectionName; doc and GetDbDictionary come from
    /// SectionNOD.
    /// </summary>
    public class DrawingSettingsNOD : SectionNOD
    {
        public override string SectionName => "DrawingSettings";

        public DrawingSettingsNOD(Document doc) : base(doc)
        {

        }

        /// <summary>
        /// Every key is written on each call, so the stored values follow the current settings
        /// object; key names here must match the ones Load reads exactly.
        /// </summary>
        public void Save(DrawingSettings settings)
        {
            using (var tw = doc.StartTransaction(true))
            {
                DBDictionary settingsDic = GetDbDictionary(tw);

                settingsDic.SetXrecordValue(tw, "DrawSingleLine", settings.DrawSingleLine);
                settingsDic.SetXrecordValue(tw, "PipeDrawMode", settings.PipeDraw);
                settingsDic.SetXrecordValue(tw, "LayoutModes", settings.LayoutDraw);
                settingsDic.SetXrecordValue(tw, "PipeLabel", settings.DrawPipeLabel);
                settingsDic.SetXrecordValue(tw, "ShaftLabel", settings.DrawShaftLabel);
                settingsDic.SetXrecordValue(tw, "PipeConnectionLabel", settings.DrawConnectionPipeLabel);
                settingsDic.SetXrecordValue(tw, "PipeConnectionAPLabel", settings.DrawConnectionAPLabel);
                settingsDic.SetXrecordValue(tw, "PipeConnectionStationLabel", settings.DrawConnectionStationLabel);
                settingsDic.SetXrecordValue(tw, "LabelTextScale", settings.LabelScale);
                settingsDic.SetXrecordValue(tw, "ColorSource", settings.ColorSource);
                settingsDic.SetXrecordValue(tw, "KSNeuBlocks", settings.DrawKSNeuBlocks);
                settingsDic.SetXrecordValue(tw, "ConnStartShaftBlocks", settings.DrawConnStartShaftBlocks);
                settingsDic.SetXrecordValue(tw, "AlignShaftDMPWithRoadAxis", settings.AlignShaftDMPWithRoadAxis);

                // Colors and network-line values go into settingsDic itself, not into
                // subdictionaries, so their key names must not collide with the ones above.
                SaveColors(tw, settingsDic, settings.Colors);
                SaveNetworkLine(tw, settingsDic, settings.NetworkLine);
            }
        }

        /// <summary>
        /// Returns null both when the section dictionary is absent and when reading any of the
        /// values throws, so callers have to treat null as "use defaults".
        /// </summary>
        public DrawingSettings Load()
        {
            DrawingSettings drawingSettings;

            using (var tw = doc.StartTransaction(true))
            {
                DBDictionary settingsDic = GetDbDictionary(tw);
                if (settingsDic == null) return null;

                drawingSettings = new DrawingSettings();
                bool loadStatus = false;
                string valueName = null;
                const int defaultReturnValue = 0;

                try
                {
                    // These reads have no fallback: if any of them throws, the catch below
                    // discards everything read so far.
                    drawingSettings.DrawSingleLine = settingsDic.GetXrecordValue<bool>(tw, "DrawSingleLine");
                    drawingSettings.PipeDraw = settingsDic.GetXrecordValue<PipeDrawMode>(tw, "PipeDrawMode");
                    drawingSettings.LayoutDraw = settingsDic.GetXrecordValue<LayoutModes>(tw, "LayoutModes");
                    drawingSettings.Colors = LoadColors(tw, settingsDic);
                    drawingSettings.DrawPipeLabel = settingsDic.GetXrecordValue<bool>(tw, "PipeLabel");
                    drawingSettings.DrawShaftLabel = settingsDic.GetXrecordValue<bool>(tw, "ShaftLabel");
                    drawingSettings.DrawConnectionPipeLabel = settingsDic.GetXrecordValue<bool>(tw, "PipeConnectionLabel");
                    drawingSettings.DrawConnectionAPLabel = settingsDic.GetXrecordValue<bool>(tw, "PipeConnectionAPLabel");
                    drawingSettings.DrawConnectionStationLabel = settingsDic.GetXrecordValue<bool>(tw, "PipeConnectionStationLabel");
                    drawingSettings.LabelScale = settingsDic.GetXrecordValue<LabelTextScale>(tw, "LabelTextScale");
                    drawingSettings.ColorSource = settingsDic.GetXrecordValue<SewageColorSource>(tw, "ColorSource");
                    // The last three flags use TryGetXrecordValue, so a drawing saved without them
                    // keeps whatever defaults DrawingSettings was constructed with; loadStatus is
                    // only a reused out target.
                    if (settingsDic.TryGetXrecordValue<bool>(tw, "KSNeuBlocks", out loadStatus)) drawingSettings.DrawKSNeuBlocks = loadStatus;
                    if (settingsDic.TryGetXrecordValue<bool>(tw, "ConnStartShaftBlocks", out loadStatus)) drawingSettings.DrawConnStartShaftBlocks = loadStatus;
                    if (settingsDic.TryGetXrecordValue<bool>(tw, "AlignShaftDMPWithRoadAxis", out loadStatus)) drawingSettings.AlignShaftDMPWithRoadAxis = loadStatus;

                    // Fills the NetworkLine object that the new DrawingSettings already holds
                    // instead of replacing it.
                    LoadNetworkLine(tw, settingsDic, drawingSettings.NetworkLine);
                }

                catch (System.Exception)
                {
                    Console.WriteLine("Settings not found in dwg. Using default values");
                    // Partial results are dropped so callers never receive a half-loaded object.
                    drawingSettings = null;
                }
            }

            return drawingSettings;
        }

        /// <summary>
        /// Seven booleans written flat into the settings dictionary; IsDrawnSMP also serves as the
        /// marker LoadNetworkLine checks.
        /// </summary>
        void SaveNetworkLine(TransactionWrapper tw, DBDictionary settingsDic,NetworkLineSettings settings)
        {
            settingsDic.SetXrecordValue(tw, "IsDrawnSMP", settings.IsDrawnSMP);
            settingsDic.SetXrecordValue(tw, "IsDrawnDMP", settings.IsDrawnDMP);
            settingsDic.SetXrecordValue(tw, "DrawSMP", settings.DrawSMP);
            settingsDic.SetXrecordValue(tw, "DrawSMP2", settings.DrawSMP2);
            settingsDic.SetXrecordValue(tw, "DrawRAP", settings.DrawRAP);
            settingsDic.SetXrecordValue(tw, "DrawLHP", settings.DrawLHP);
            settingsDic.SetXrecordValue(tw, "DrawKMP", settings.DrawKMP);
        }

        void LoadNetworkLine(TransactionWrapper tw, DBDictionary settingsDic, NetworkLineSettings settings)
        {
            // Only IsDrawnSMP is tested: if it exists the other six keys are read without their
            // own presence check, and if it does not, every network-line value keeps its existing
            // value.
            if (!settingsDic.Contains("IsDrawnSMP")) return;

            settings.IsDrawnSMP = settingsDic.GetXrecordValue<bool>(tw, "IsDrawnSMP");
            settings.IsDrawnDMP = settingsDic.GetXrecordValue<bool>(tw, "IsDrawnDMP");
            settings.DrawSMP = settingsDic.GetXrecordValue<bool>(tw, "DrawSMP");
            settings.DrawSMP2 = settingsDic.GetXrecordValue<bool>(tw, "DrawSMP2");
            settings.DrawKMP = settingsDic.GetXrecordValue<bool>(tw, "DrawKMP");
            settings.DrawLHP = settingsDic.GetXrecordValue<bool>(tw, "DrawLHP");
            settings.DrawRAP = settingsDic.GetXrecordValue<bool>(tw, "DrawRAP");
        }

        /// <summary>
        /// Colors are stored as 32-bit ARGB integers; for example opaque red, 0xFFFF0000, is saved
        /// as the signed int -65536.
        /// </summary>
        void SaveColors(TransactionWrapper tw, DBDictionary settingsDic, IColors colors)
        {
            settingsDic.SetXrecordValue(tw, "PipeColor", colors.PipeColor.ColorValue.ToArgb());
            settingsDic.SetXrecordValue(tw, "ShaftColor", colors.ShaftColor.ColorValue.ToArgb());
        }

        IColors LoadColors(TransactionWrapper tw, DBDictionary settingsDic)
        {
            // Starts from DefaultColor so a drawing without stored colors still yields a full
            // color set.
            IColors colors = new DefaultColor();
            if (settingsDic.Contains("PipeColor"))
            {
                // Reverses SaveColors: int to System.Drawing.Color via FromArgb, then to a Teigha
                // color; ShaftColor has no presence check of its own because SaveColors writes
                // both keys together.
                colors.PipeColor = RXC.Color.FromColor(System.Drawing.Color.FromArgb(settingsDic.GetXrecordValue<int>(tw, "PipeColor")));
                colors.ShaftColor = RXC.Color.FromColor(System.Drawing.Color.FromArgb(settingsDic.GetXrecordValue<int>(tw, "ShaftColor")));
            }

            return colors;
        }
    }
}
