/*
 * Maintains gradient labels, shown as percent or ratio text, for cross sections whose data is kept
 * in the drawing's named object dictionary. C123_AXIS_DATA holds the label settings of each axis:
 * decimal places, one PROFILER_DATA record per levelline and a crown record. Each C123_QSECT
 * section holds the hex handles of its label MText objects. DisplayLabel reads the settings into a
 * LabelSettingsHolder, passes it to LabelSettings.SetLabels for editing, writes the result back,
 * and creates or erases MText objects to match each display flag. Refresh relies on the handles
 * DisplayLabel stores and gives each displayed label its text, height, rotation and position
 * through SetMTextData. Clear turns every label off and erases its MText; ClearProfilerData runs
 * Clear with the static deleteProfilerData flag set, so that profiler records and polylines are
 * removed as well.
 */
using Bricscad.EditorInput;
using Bricscad.Windows;
using MyUtilities.Helpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static System.Net.Mime.MediaTypeNames;
using Bricscad.Runtime;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using IcadApp = Bricscad.ApplicationServices.Application;
using IcadDb = Teigha.DatabaseServices;
using Teigha.Runtime;
using Bricscad.ApplicationServices;

namespace CadPlugin.Commands
{
    /// <summary>
    /// Holds no state except deleteProfilerData; every method takes the Document and opens its own
    /// transactions, so the methods can be called in any order, though Refresh only finds labels
    /// DisplayLabel has created.
    /// </summary>
    class Labels
    {
        /// <summary>
        /// Switches Clear from only hiding labels to also removing crown records, profiler records
        /// and profiler polylines. Only ClearProfilerData sets it to true, and both Clear and
        /// ClearProfilerData's finally block reset it, so a later plain Clear does not inherit it.
        /// </summary>
        static bool deleteProfilerData = false;

        /// <summary>
        /// Works in two transactions around the settings editor. The first gathers per-axis
        /// settings into the holder, adds default records where they are missing and commits them.
        /// LabelSettings.SetLabels then gets the holder, and only if it returns true does the
        /// second transaction write the edited values back and create or erase the MText objects of
        /// each section. New MText objects get no contents here; Refresh fills in their text,
        /// height and position.
        /// </summary>
        public static void DisplayLabel(Document document)
        {
            LabelSettingsHolder labelSettings = new LabelSettingsHolder();
            var doc = document;
            var db = doc.Database;
            // -1 marks that no LABEL_DECIMAL_PLACES record has been read yet; once a value is set,
            // later axes no longer read their own record, so the holder carries one pair of
            // decimal places for all axes.
            int slopeDecimalPlaces = -1;
            int ratioDecimalPlaces = -1;

            string crownKey = "CROWN_TEXT_SETTINGS";
            string decimalPlacesKey = "LABEL_DECIMAL_PLACES";

            // The crown-of-the-road label is kept in the holder as a levelline with key -1 on each
            // axis, next to the profiler levellines, whose keys are parsed from dictionary keys.
            int levellineKeyCrown = -1;
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                DBDictionary lm = tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead) as DBDictionary;
                // Returning here leaves the using block without Commit, so the transaction is
                // disposed and nothing in the drawing changes.
                if (!lm.Contains("C123_AXIS_DATA"))
                    return;
                DBDictionary axisData = tr.GetObject(lm.GetAt("C123_AXIS_DATA"), OpenMode.ForRead) as DBDictionary;
                if (axisData == null) return;

                foreach (DBDictionaryEntry entry in axisData)
                {
                    int sect_number;
                    // Only integer keys are axis numbers; entries with any other key are skipped.
                    if (!int.TryParse(entry.Key, out sect_number))
                        continue;

                    string name = "";
                    // The axis name is not read from C123_AXIS_DATA but from C123_AXIS: element 2
                    // of the DATA Xrecord stored under the same number. An axis with no entry
                    // there is skipped entirely, so the holder gets no settings for it.
                    DBDictionary axisRootDict = tr.GetObject(lm.GetAt("C123_AXIS"), OpenMode.ForRead) as DBDictionary;
                    if (axisRootDict.Contains(sect_number.ToString()))
                    {
                        ObjectId axisObjID = axisRootDict.GetAt(sect_number.ToString());
                        DBObject axisObj = tr.GetObject(axisObjID, OpenMode.ForRead);
                        DBDictionary axisDict = axisObj as DBDictionary;
                        Xrecord xrec = tr.GetObject(axisDict.GetAt("DATA"), OpenMode.ForRead) as Xrecord;
                        name = (string)xrec.Data.AsArray()[2].Value;

                        // The axis must be in the holder before any of its levellines are added
                        // below.
                        labelSettings.AddAxis(sect_number, name);
                    }
                    else
                    {
                        continue;
                    }

                    // Opened for write because default records may be added to this axis
                    // dictionary below.
                    DBDictionary axis = tr.GetObject(entry.Value, OpenMode.ForWrite) as DBDictionary;

                    // A missing record is created with 2 decimals for both ratio and percent. This
                    // also sets the holder to 2 and marks ratioDecimalPlaces as read, so the
                    // records of later axes are not read in this pass.
                    if (!axis.Contains(decimalPlacesKey))
                    {
                        Xrecord decimalPlacesXrec = new Xrecord();
                        TypedValue[] decimalPlaceValues = new TypedValue[2];
                        decimalPlaceValues[0] = new TypedValue((int)DxfCode.Int32, 2);
                        decimalPlaceValues[1] = new TypedValue((int)DxfCode.Int32, 2);

                        decimalPlacesXrec.Data = new ResultBuffer(decimalPlaceValues);

                        axis.SetAt(decimalPlacesKey, decimalPlacesXrec);
                        tr.AddNewlyCreatedDBObject(decimalPlacesXrec, true);

                        labelSettings.NumberOfDecimalPlacesForRatio = labelSettings.NumberOfDecimalPlacesForPercent = 2;
                        ratioDecimalPlaces = slopeDecimalPlaces = 2;
                    }
                    else
                    {
                        if (ratioDecimalPlaces == -1)
                        {
                            // Element 0 holds the ratio decimals and element 1 the percent
                            // decimals, the same order the second transaction writes them in.
                            Xrecord decimalPlacesXrec = (Xrecord)tr.GetObject(axis.GetAt(decimalPlacesKey), OpenMode.ForRead);
                            TypedValue[] decimalPlaceValues = decimalPlacesXrec.Data.AsArray();

                            ratioDecimalPlaces = (int)decimalPlaceValues[0].Value;
                            slopeDecimalPlaces = (int)decimalPlaceValues[1].Value;

                            labelSettings.NumberOfDecimalPlacesForRatio = ratioDecimalPlaces;
                            labelSettings.NumberOfDecimalPlacesForPercent = slopeDecimalPlaces;
                        }
                    }

#region Profiler Data Auslesen
                    // Each PROFILER_DATA entry is an Xrecord keyed by levelline number with four
                    // values: display flag, type text, text height and name.
                    string profilerKey = "PROFILER_DATA";
                    if (axis.Contains(profilerKey))
                    {
                        DBDictionary profilerDict = (DBDictionary)tr.GetObject(axis.GetAt(profilerKey), OpenMode.ForRead);

                        foreach (DBDictionaryEntry profilerEntry in profilerDict)
                        {
                            int levellineKey = 0;

                            if (!int.TryParse(profilerEntry.Key, out levellineKey)) continue;

                            Xrecord profilerXrecord = tr.GetObject(profilerEntry.Value, OpenMode.ForRead) as Xrecord;
                            TypedValue[] profilerTypedValues = profilerXrecord.Data.AsArray();

                            // Registers the levelline under this axis before its settings are
                            // looked up and filled from the record.
                            labelSettings.AddLevelline(sect_number, levellineKey);
                            
                            LevellineLabelSettings levellineSettings = labelSettings[sect_number, levellineKey];

                            levellineSettings.Display = (bool)profilerTypedValues[0].Value;
                            levellineSettings.Name = (string)profilerTypedValues[3].Value;
                            // The type text is compared with the localized Ratio string; any other
                            // text, including the localized Percent string, maps to PERCENT.
                            levellineSettings.Type = ((string)profilerTypedValues[1].Value == CadPlugin.Common.Language.Ratio ? LabelType.RATIO : LabelType.PERCENT);
                            levellineSettings.TextSize = (double)profilerTypedValues[2].Value;
                        }
                    }
#endregion

                    // An axis without a crown record gets one with display off, ratio type, text
                    // height 0.2 and the localized crown label text, so the read below always
                    // finds a record.
                    if (!axis.Contains(crownKey))
                    {
                        Xrecord crownXrecord = new Xrecord();
                        crownXrecord.Data = new ResultBuffer(
                            new TypedValue((int)DxfCode.Bool, false),
                            new TypedValue((int)DxfCode.Text, CadPlugin.Common.Language.Ratio),
                            new TypedValue((int)DxfCode.Real, 0.2),
                            new TypedValue((int)DxfCode.Text, CadPlugin.Common.Language.CrownOfTheRoadLabel));

                        axis.SetAt(crownKey, crownXrecord);
                        tr.AddNewlyCreatedDBObject(crownXrecord, true);
                    }

                    // The crown record is read back even when it was just created, so new and
                    // existing records take the same path into the holder.
                    Xrecord crownXrecord2 = tr.GetObject(axis.GetAt(crownKey), OpenMode.ForRead) as Xrecord;
                    TypedValue[] crownValues = crownXrecord2.Data.AsArray();

                    // Key -1 registers the crown under this axis; the indexer then returns its
                    // settings object for filling.
                    labelSettings.AddLevelline(sect_number, levellineKeyCrown);

                    LevellineLabelSettings levellineSettings2 = labelSettings[sect_number, levellineKeyCrown];

                    // The crown name in the holder is always this fixed English text, not element
                    // 3 of the record.
                    levellineSettings2.Name = "Crown of the road";
                    levellineSettings2.Display = (bool)crownValues[0].Value;
                    levellineSettings2.Type = ((string)crownValues[1].Value == CadPlugin.Common.Language.Ratio ? LabelType.RATIO : LabelType.PERCENT);
                    levellineSettings2.TextSize = (double)crownValues[2].Value;
                }

                #region Display Settings
                // Each cross section in C123_QSECT gets a crown record of two empty strings; these
                // slots later hold the handles of the two crown MText labels that the second
                // transaction creates.
                string qsectKey = "C123_QSECT";
                // The whole block is skipped when the drawing has no C123_QSECT dictionary.
                DBDictionary qsectDict = lm.Contains(qsectKey) ? (DBDictionary)tr.GetObject(lm.GetAt(qsectKey), OpenMode.ForWrite) : null;


                if (qsectDict != null)
                foreach (DBDictionaryEntry qsectEntry in qsectDict)
                {
                    DBDictionary qsectEntryDict = tr.GetObject(qsectEntry.Value, OpenMode.ForWrite) as DBDictionary;


                    // The as cast gives null for an entry that is not a dictionary, and such
                    // entries are skipped.
                    if (qsectEntryDict != null && !qsectEntryDict.Contains(crownKey))
                    {
                        Xrecord crownXrecord = new Xrecord();
                        crownXrecord.Data = new ResultBuffer(
                            new TypedValue((int)DxfCode.Text, ""),
                            new TypedValue((int)DxfCode.Text, ""));


                        qsectEntryDict.SetAt(crownKey, crownXrecord);
                        tr.AddNewlyCreatedDBObject(crownXrecord, true);
                    }
                }

                #endregion
                // Committed before the editor is shown, so the default records persist even if
                // SetLabels returns false.
                tr.Commit();
            }
            
            // SetLabels gets the holder filled above. A false result ends the method: the defaults
            // stay committed, but no edits are written and no labels are created or erased.
            if (!LabelSettings.SetLabels(labelSettings))
                return;


            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                DBDictionary lm = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                DBDictionary axisData = tr.GetObject(lm.GetAt("C123_AXIS_DATA"), OpenMode.ForRead) as DBDictionary;

                if (axisData == null) return;

                // All label MText objects are put on this layer; it is created with color index 7
                // if the drawing lacks it.
                string layerName = "123_QSchnitt_Neigungs_Beschriftung";
                ObjectId layerId;

                #region Get QSection Layer
                // The layer is created and committed in its own nested transaction before the
                // loops below use layerId.
                using (Transaction transaction = doc.TransactionManager.StartTransaction())
                {
                    LayerTable layerTable = transaction.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;
                    if (!layerTable.Has(layerName))
                    {
                        LayerTableRecord layer = new LayerTableRecord();
                        layer.Name = layerName;
                        layer.Color = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByLayer, 7);
                        layerTable.Add(layer);
                        transaction.AddNewlyCreatedDBObject(layer, true);
                    }

                    // Read after the optional Add, so it gives the id of either the existing layer
                    // or the new one.
                    layerId = layerTable[layerName];

                    transaction.Commit();
                }
                #endregion

                foreach (DBDictionaryEntry entry in axisData)
                {

                    int sect_number;
                    if (!int.TryParse(entry.Key, out sect_number))
                        continue;
                    DBDictionary axis = tr.GetObject(entry.Value, OpenMode.ForRead) as DBDictionary;

                    // Only existing records are updated. The holder's single pair of decimal
                    // places is written to every axis, so all axes end up with the same values.
                    if (axis.Contains(decimalPlacesKey))
                    {

                        Xrecord decimalPlaces = tr.GetObject(axis.GetAt(decimalPlacesKey), OpenMode.ForWrite) as Xrecord;
                        TypedValue[] decimalPlacesValues = decimalPlaces.Data.AsArray();

                        decimalPlacesValues[0] = new TypedValue((int)DxfCode.Int32, labelSettings.NumberOfDecimalPlacesForRatio);
                        decimalPlacesValues[1] = new TypedValue((int)DxfCode.Int32, labelSettings.NumberOfDecimalPlacesForPercent);

                        decimalPlaces.Data = new ResultBuffer(decimalPlacesValues);

                    }

                    string profilerKey = "PROFILER_DATA";
                    // Every integer-keyed profiler record is rewritten whole, with the four values
                    // in the order the first transaction read them; the type is stored as the
                    // localized Percent or Ratio text.
                    if (axis.Contains(profilerKey))
                    {
                        DBDictionary profilerDict = tr.GetObject(axis.GetAt(profilerKey), OpenMode.ForRead) as DBDictionary;

                        foreach (DBDictionaryEntry profilerEntry in profilerDict)
                        {

                            int settingsKey = 0;

                            if (!int.TryParse(profilerEntry.Key, out settingsKey)) continue;


                            Xrecord profilerXrecord = tr.GetObject(profilerEntry.Value, OpenMode.ForWrite) as Xrecord;

                            // The holder is indexed by the same axis number and levelline key that
                            // the first transaction registered from this dictionary.
                            LevellineLabelSettings settings = labelSettings[sect_number, settingsKey];

                            profilerXrecord.Data = new ResultBuffer(
                                new TypedValue((int)DxfCode.Bool, settings.Display),
                                new TypedValue((int)DxfCode.Text, (settings.Type == LabelType.PERCENT ? CadPlugin.Common.Language.Percent : CadPlugin.Common.Language.Ratio)),
                                new TypedValue((int)DxfCode.Real, settings.TextSize),
                                new TypedValue((int)DxfCode.Text, labelSettings[sect_number, settingsKey].Name));


                        }

                        // Elements 0 to 2 of the crown record are replaced, and element 3, the
                        // label text, is kept.
                        LevellineLabelSettings crownSettings = labelSettings[sect_number, levellineKeyCrown];
                        Xrecord crownSettingsRec = tr.GetObject(axis.GetAt(crownKey), OpenMode.ForWrite) as Xrecord;
                        TypedValue[] profilerCrownTypedValues = crownSettingsRec.Data.AsArray();

                        profilerCrownTypedValues[0] = new TypedValue((int)DxfCode.Bool, crownSettings.Display);
                        profilerCrownTypedValues[1] = new TypedValue((int)DxfCode.Text, (crownSettings.Type == LabelType.PERCENT ? CadPlugin.Common.Language.Percent : CadPlugin.Common.Language.Ratio));
                        profilerCrownTypedValues[2] = new TypedValue((int)DxfCode.Real, crownSettings.TextSize);



                        crownSettingsRec.Data = new ResultBuffer(profilerCrownTypedValues);
                    }

                    // The crown record is also written here so that axes without PROFILER_DATA get
                    // their crown settings saved; a null crown setting skips the rest of this
                    // axis.
                    LevellineLabelSettings settingsCrown = labelSettings[sect_number, levellineKeyCrown];

                    if (settingsCrown == null)
                    {
                        continue;
                    }

                    Xrecord oXrecord = tr.GetObject(axis.GetAt(crownKey), OpenMode.ForWrite) as Xrecord;
                    TypedValue[] valuesOfXrecord = oXrecord.Data.AsArray();

                    valuesOfXrecord[0] = new TypedValue((int)DxfCode.Bool, settingsCrown.Display);
                    valuesOfXrecord[1] = new TypedValue((int)DxfCode.Text, (settingsCrown.Type == LabelType.PERCENT ? CadPlugin.Common.Language.Percent : CadPlugin.Common.Language.Ratio));
                    valuesOfXrecord[2] = new TypedValue((int)DxfCode.Real, settingsCrown.TextSize);

                    oXrecord.Data = new ResultBuffer(valuesOfXrecord);
                }

                // Second pass, over the cross sections: for each levelline of the section's axis,
                // the MText is created or erased to match the display flag, and its handle is
                // stored back in the section record.
                if (lm.Contains("C123_QSECT"))
                {
                    DBDictionary qsectDict = tr.GetObject(lm.GetAt("C123_QSECT"), OpenMode.ForWrite) as DBDictionary;
                    // New labels are appended to the space currently active in the drawing.
                    BlockTableRecord currentSpace = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);

                    foreach (DBDictionaryEntry qsectEntry in qsectDict)
                    {
                        int qsect_number = 0;
                        if (!int.TryParse(qsectEntry.Key, out qsect_number)) continue;

                        // Opened for write because the crown and levelline records under it get
                        // new handles.
                        DBDictionary entryDict = tr.GetObject(qsectEntry.Value, OpenMode.ForWrite) as DBDictionary;

                        Xrecord sectDataXrecord = tr.GetObject(entryDict.GetAt("SECT_DATA"), OpenMode.ForRead) as Xrecord;

                        TypedValue[] profSectDataValues = sectDataXrecord.Data.AsArray();

                        // Element 0 of SECT_DATA links the section to its axis number in the
                        // holder. The value must be stored as a 16-bit integer, because unboxing
                        // another integer type to short throws.
                        int axisID = (short)profSectDataValues[0].Value;

                        DBDictionary profLevellineDict = null;
                        // Stays null when the section has no profiler polylines; profiler
                        // levellines of such a section are then skipped.
                        if (entryDict.Contains("PROFILER_POLYLINES"))
                            profLevellineDict = tr.GetObject(entryDict.GetAt("PROFILER_POLYLINES"), OpenMode.ForWrite) as DBDictionary;

                        // The levellines come from the holder, so keys that exist there but not in
                        // this section's PROFILER_POLYLINES are skipped below.
                        foreach (int levellineID in labelSettings.GetAllLevellines(axisID))
                        {
                            LevellineLabelSettings currentSettings = labelSettings[axisID, levellineID];
                            if (levellineID == levellineKeyCrown)
                            {// Crown of the road Label


                                // The section's crown record holds two MText handles as hex
                                // strings, one per crown label; both are always set or cleared
                                // together.
                                Xrecord crownofTheRoadXrecord = tr.GetObject(entryDict.GetAt(crownKey), OpenMode.ForWrite) as Xrecord;
                                profSectDataValues = crownofTheRoadXrecord.Data.AsArray();

                                string mTextHandle = (string)profSectDataValues[0].Value;
                                string mtext2Handle = (string)profSectDataValues[1].Value;

                                MText crownMText = null;
                                MText crownMText2 = null;

                                //Existierende MText Objekte finden
                                if (mTextHandle != "")
                                {
                                    // Only the first handle is tested, because the pair is written
                                    // together; an empty first string means no crown labels exist
                                    // yet. Handles are parsed as hex, e.g. "2a5" gives 677.
                                    long mTextHandleLong = long.Parse(mTextHandle, System.Globalization.NumberStyles.AllowHexSpecifier);
                                    // The as cast gives null when the object behind the handle is
                                    // not an MText.
                                    crownMText = tr.GetObject(db.GetObjectId(false, new Handle(mTextHandleLong), 0), OpenMode.ForWrite) as MText;

                                    mTextHandleLong = long.Parse(mtext2Handle, System.Globalization.NumberStyles.AllowHexSpecifier);
                                    crownMText2 = tr.GetObject(db.GetObjectId(false, new Handle(mTextHandleLong), 0), OpenMode.ForWrite) as MText;
                                }

                                // Display off: both labels are erased and both handles cleared, so
                                // later runs and Clear find no labels for this section.
                                if (!currentSettings.Display)
                                {
                                    //MText Objekte löschen (ggf.)
                                    if (crownMText != null)
                                    {
                                        // The second label is erased together with the first,
                                        // relying on the pair rule above.
                                        crownMText.Erase(true);
                                        crownMText2.Erase(true);

                                        profSectDataValues[0] = new TypedValue((int)DxfCode.Text, "");
                                        profSectDataValues[1] = new TypedValue((int)DxfCode.Text, "");
                                        crownofTheRoadXrecord.Data = new ResultBuffer(profSectDataValues);
                                    }
                                }
                                else
                                {
                                    //MText Objekt erstellen (ggf.)
                                    if (crownMText == null)
                                    {
                                        // Display on and no labels yet: two empty MText objects
                                        // are created on the label layer.
                                        crownMText = new MText();
                                        crownMText2 = new MText();

                                        crownMText.SetLayerId(layerId, false);
                                        crownMText2.SetLayerId(layerId, false);

                                        // The new MText objects must be appended to a block table
                                        // record and added to the transaction before they have a
                                        // handle to store.
                                        currentSpace.AppendEntity(crownMText);
                                        currentSpace.AppendEntity(crownMText2);

                                        tr.AddNewlyCreatedDBObject(crownMText, true);
                                        tr.AddNewlyCreatedDBObject(crownMText2, true);
                                    }

                                    // Handles are written as lowercase hex without a prefix, the
                                    // form the hex parsing reads back; e.g. handle value 677 is
                                    // stored as "2a5".
                                    profSectDataValues[0] = new TypedValue((int)DxfCode.Text, crownMText.Handle.Value.ToString("x"));
                                    profSectDataValues[1] = new TypedValue((int)DxfCode.Text, crownMText2.Handle.Value.ToString("x"));
                                    crownofTheRoadXrecord.Data = new ResultBuffer(profSectDataValues);
                                }
                            }
                            else
                            { //ProFiler Levellines (or points)

                                // A profiler levelline needs a matching Xrecord in this section's
                                // PROFILER_POLYLINES. In that record, element 2 holds the MText
                                // handle and, as Refresh reads it, element 0 holds the polyline
                                // handle.
                                if (profLevellineDict == null ||
                                    !profLevellineDict.Contains(levellineID.ToString()))
                                    continue;

                                Xrecord proflinerLevellineXrecord = tr.GetObject(profLevellineDict.GetAt(levellineID.ToString()), OpenMode.ForWrite) as Xrecord;
                                profSectDataValues = proflinerLevellineXrecord.Data.AsArray();

                                MText proflinerMText = null;
                                // An empty string means this levelline has no label in the section
                                // yet.
                                string proflinerMTextHandle = (string)profSectDataValues[2].Value;
                                if (proflinerMTextHandle != "")
                                {
                                    long proflinerMTextHandleLong = long.Parse(proflinerMTextHandle, System.Globalization.NumberStyles.AllowHexSpecifier);
                                    proflinerMText = tr.GetObject(db.GetObjectId(false, new Handle(proflinerMTextHandleLong), 0), OpenMode.ForWrite) as MText;
                                }



                                // The same create-or-erase rule as for the crown is applied here
                                // to a single MText.
                                if (!currentSettings.Display)
                                {
                                    //MText Objekte löschen (ggf.)
                                    if (proflinerMText != null)
                                    {
                                        proflinerMText.Erase(true);

                                        profSectDataValues[2] = new TypedValue((int)DxfCode.Text, "");
                                        proflinerLevellineXrecord.Data = new ResultBuffer(profSectDataValues);
                                    }
                                }
                                else
                                {
                                    //MText Objekt erstellen (ggf.)
                                    if (proflinerMText == null)
                                    {
                                        proflinerMText = new MText();
                                        proflinerMText.SetLayerId(layerId, false);

                                        currentSpace.AppendEntity(proflinerMText);

                                        tr.AddNewlyCreatedDBObject(proflinerMText, true);
                                    }

                                    // The handle is stored again even when the MText already
                                    // existed; the value is unchanged then.
                                    profSectDataValues[2] = new TypedValue((int)DxfCode.Text, proflinerMText.Handle.Value.ToString("x"));
                                    proflinerLevellineXrecord.Data = new ResultBuffer(profSectDataValues);
                                }
                            }
                        }
                    }


                }
                // Commits the written settings and every label created or erased in the second
                // pass at once.
                tr.Commit();
            }

        }

        /// <summary>
        /// Recomputes the text, height, rotation and position of existing labels. It first collects
        /// the display-on settings of each axis from C123_AXIS_DATA into displaySettings. Then, for
        /// each cross section, it reads the polylines and MText whose handles DisplayLabel stored
        /// and calls SetMTextData. Labels that are off are not touched.
        /// </summary>
        public static void Refresh(Document document)
        {
            var doc = document;
            var db = doc.Database;

            // value: AXIS my Dict, (int levelline id, Type gradient type, double text size)
            Dictionary<int, Dictionary<int, System.Tuple<LabelType, double, string>>> displaySettings = new Dictionary<int, Dictionary<int, System.Tuple<LabelType, double, string>>>();

            string crownKey = "CROWN_TEXT_SETTINGS";
            int levellineKeyCrown = -1;
            // Decimal places are taken from the first axis that has a LABEL_DECIMAL_PLACES record;
            // if no axis has one, they stay -1 and are passed on unchanged.
            int ratioDecimalPlaces = -1;
            int slopeDecimalPlaces = -1;
            string decimalPlacesKey = "LABEL_DECIMAL_PLACES";


            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary lm = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (!lm.Contains("C123_AXIS_DATA"))
                {
                    tr.Dispose();
                    return;
                }

                DBDictionary axisData = (DBDictionary)tr.GetObject(lm.GetAt("C123_AXIS_DATA"), OpenMode.ForRead);

                foreach (DBDictionaryEntry entry in axisData)
                {
                    int sect_number;
                    if (!int.TryParse(entry.Key, out sect_number))
                        continue;

                    DBDictionary axis = (DBDictionary)tr.GetObject(entry.Value, OpenMode.ForRead);

                    if (ratioDecimalPlaces == -1)
                    {
                        if (axis.Contains(decimalPlacesKey))
                        {
                            Xrecord decimalPlaces = (Xrecord)tr.GetObject(axis.GetAt(decimalPlacesKey), OpenMode.ForRead);
                            TypedValue[] decimalPlacesValues = decimalPlaces.Data.AsArray();

                            ratioDecimalPlaces = (int)decimalPlacesValues[0].Value;
                            slopeDecimalPlaces = (int)decimalPlacesValues[1].Value;
                        }
                    }

                    string profilerKey = "PROFILER_DATA";
                    if (axis.Contains(profilerKey))
                    {
                        DBDictionary profilerDict = (DBDictionary)tr.GetObject(axis.GetAt(profilerKey), OpenMode.ForRead);

                        foreach (DBDictionaryEntry profilerEntry in profilerDict)
                        {
                            int levellineKey = 0;

                            if (!int.TryParse(profilerEntry.Key, out levellineKey)) continue;

                            Xrecord profilerXrecord = (Xrecord)tr.GetObject(profilerEntry.Value, OpenMode.ForRead);
                            TypedValue[] profilerTypedValues = profilerXrecord.Data.AsArray();

                            // Display-off levellines are left out, so the label loop below never
                            // reaches their labels.
                            if (!(bool)profilerTypedValues[0].Value) continue;

                            if (!displaySettings.ContainsKey(sect_number))
                                displaySettings.Add(sect_number, new Dictionary<int, Tuple<LabelType, double, string>>());

                            // On a duplicate key the first entry found is kept.
                            if (!displaySettings[sect_number].ContainsKey(levellineKey))
                            {
                                // Here the type text is compared with the localized Percent
                                // string, so any other text maps to RATIO.
                                LabelType type = ((string)profilerTypedValues[1].Value == CadPlugin.Common.Language.Percent ? LabelType.PERCENT : LabelType.RATIO);
                                double textSize = (double)profilerTypedValues[2].Value;
                                string name = (string)profilerTypedValues[3].Value;
                                displaySettings[sect_number].Add(levellineKey, new Tuple<LabelType, double, string>(type, textSize, name));
                            }

                        }

                    }

                    if (axis.Contains(crownKey))
                    {
                        Xrecord crownXrecord = (Xrecord)tr.GetObject(axis.GetAt(crownKey), OpenMode.ForWrite);
                        TypedValue[] crownTypedValues = crownXrecord.Data.AsArray();

                        // The crown enters displaySettings only when its display flag is set.
                        if ((bool)crownTypedValues[0].Value)
                        {
                            if (!displaySettings.ContainsKey(sect_number))
                                displaySettings.Add(sect_number, new Dictionary<int, Tuple<LabelType, double, string>>());

                            if (!displaySettings[sect_number].ContainsKey(levellineKeyCrown))
                            {
                                LabelType type = ((string)crownTypedValues[1].Value == CadPlugin.Common.Language.Percent ? LabelType.PERCENT : LabelType.RATIO);
                                double textSize = (double)crownTypedValues[2].Value;
                                displaySettings[sect_number].Add(levellineKeyCrown, new Tuple<LabelType, double, string>(type, textSize, ""));
                            }

                        }
                    }
                }

                if (lm.Contains("C123_QSECT"))
                {
                    DBDictionary qsectDict = (DBDictionary)tr.GetObject(lm.GetAt("C123_QSECT"), OpenMode.ForWrite);
                    // An empty section dictionary returns without Commit; nothing has been changed
                    // by that point.
                    if (qsectDict.Count == 0) return;

                    // An exception skips only the current section and is reported in the command
                    // line. Labels already updated are still committed below.
                    foreach (DBDictionaryEntry qsectEntry in qsectDict)
                    {
                        try
                        {
                            DBDictionary qsectEntryDict = tr.GetObject(qsectEntry.Value, OpenMode.ForWrite) as DBDictionary;
                            if (qsectEntryDict == null) continue;

                            Xrecord sectDataXrecord = tr.GetObject(qsectEntryDict.GetAt("SECT_DATA"), OpenMode.ForRead) as Xrecord;
                            // Same rule as in DisplayLabel: element 0 is the axis number, stored
                            // as a 16-bit integer.
                            int axisID = (short)sectDataXrecord.Data.AsArray()[0].Value;

                            // Element 0 of the MORE record is an offset subtracted from the X of
                            // the section's start marker circle. E.g. a center of (100, 50, 0) and
                            // an offset of 12.5 give a position of (87.5, 50, 0), which
                            // SetMTextData uses to tell the left side from the right for percent
                            // arrows.
                            Xrecord markerLXrecord = tr.GetObject(qsectEntryDict.GetAt("MORE"), OpenMode.ForRead) as Xrecord;
                            TypedValue[] markerLXrecordValues = markerLXrecord.Data.AsArray();
                            double markerLeft = (double)markerLXrecordValues[0].Value;

                            markerLXrecord = tr.GetObject(qsectEntryDict.GetAt("START_POS_MARKER"), OpenMode.ForRead) as Xrecord;
                            string markerHandle = (string)markerLXrecord.Data.AsArray()[0].Value;
                            // An empty or non-hex handle makes long.Parse throw; the catch below
                            // reports it and the rest of this section is skipped.
                            long markerHandleLong = long.Parse(markerHandle, System.Globalization.NumberStyles.AllowHexSpecifier);

                            Circle q_section_marker = tr.GetObject(db.GetObjectId(false, new Handle(markerHandleLong), 0), OpenMode.ForRead) as Circle;
                            Point3d position = new Point3d(q_section_marker.Center.X - markerLeft, q_section_marker.Center.Y, q_section_marker.Center.Z);

                            // Sections whose axis has no displayed levelline get no updates.
                            if (displaySettings.ContainsKey(axisID))
                            {
                                if (qsectEntryDict.Contains("PROFILER_POLYLINES"))
                                {
                                    DBDictionary profilerPolylineDict = tr.GetObject(qsectEntryDict.GetAt("PROFILER_POLYLINES"), OpenMode.ForRead) as DBDictionary;
                                    if (profilerPolylineDict == null)
                                    {
                                        continue;
                                    }

                                    foreach (DBDictionaryEntry profilerEntry in profilerPolylineDict)
                                    {
                                        // int.Parse throws on a non-integer key, which ends this
                                        // section through the catch.
                                        int profilerKey = int.Parse(profilerEntry.Key);

                                        if (!displaySettings[axisID].ContainsKey(profilerKey))
                                            continue;

                                        Xrecord polyIDxrec = tr.GetObject(profilerEntry.Value, OpenMode.ForRead) as Xrecord;
                                        TypedValue[] polyIdValues = polyIDxrec.Data.AsArray();

                                        string polyHandle = (string)polyIdValues[0].Value;
                                        Handle polyHandleObject = new Handle(long.Parse(polyHandle, System.Globalization.NumberStyles.AllowHexSpecifier));

                                        // Becomes null when the handle refers to an object other
                                        // than a Polyline, and the levelline is skipped.
                                        Polyline poly = tr.GetObject(db.GetObjectId(false, polyHandleObject, 0), OpenMode.ForRead) as Polyline;

                                        if (poly == null)
                                        {
                                            continue;
                                        }

                                        // The label of a profiler polyline always uses the
                                        // polyline's first segment, from vertex 0 to vertex 1.
                                        Point3d p1 = poly.GetPoint3dAt(0);
                                        Point3d p2 = poly.GetPoint3dAt(1);

                                        bool reverse = false;
                                        LabelType type = displaySettings[axisID][profilerKey].Item1;
                                        

                                        string mtextHandle = (string)polyIdValues[2].Value;
                                        Handle mtextHandleObject = new Handle(long.Parse(mtextHandle, System.Globalization.NumberStyles.AllowHexSpecifier));
                                        // Element 2 holds the label handle DisplayLabel stored. An
                                        // empty string here makes the parse throw instead of
                                        // skipping the levelline, which ends the section through
                                        // the catch.
                                        MText label1 = tr.GetObject(db.GetObjectId(false, mtextHandleObject, 0), OpenMode.ForWrite) as MText;

                                        if (label1 == null)
                                        {
                                            continue;
                                        }

                                        double textSize = displaySettings[axisID][profilerKey].Item2;
                                        // TextHeight is set before SetMTextData because that
                                        // method measures the text through ActualHeight and
                                        // ActualWidth to place it.
                                        label1.TextHeight = textSize;

                                        SetMTextData(tr, doc, p1, p2, position, label1, type, ratioDecimalPlaces, slopeDecimalPlaces);
                                    }

                                }

                                // The crown uses two labels on the GRAD_0_ROAD_POLY polyline:
                                // label1 for the segment from vertex 0 to 1 and label2 for the
                                // segment from vertex 1 to 2, so the polyline needs at least three
                                // vertices.
                                if (displaySettings[axisID].ContainsKey(levellineKeyCrown))
                                {
                                    Xrecord crownXrecord = tr.GetObject(qsectEntryDict.GetAt(crownKey), OpenMode.ForRead) as Xrecord;
                                    TypedValue[] crownXrecValues = crownXrecord.Data.AsArray();

                                    // Crown handles are read with the same hex rule; empty
                                    // handles, as Clear leaves them, make the parse throw and end
                                    // the section through the catch.
                                    string markerSplitHandle = (string)crownXrecValues[0].Value;
                                    Handle markerSplitObject = new Handle(long.Parse(markerSplitHandle, System.Globalization.NumberStyles.AllowHexSpecifier));

                                    MText label1 = tr.GetObject(db.GetObjectId(false, markerSplitObject, 0), OpenMode.ForWrite) as MText;

                                    string markerDummyHandle = (string)crownXrecValues[1].Value;
                                    Handle markerDummyObject = new Handle(long.Parse(markerDummyHandle, System.Globalization.NumberStyles.AllowHexSpecifier));
                                    MText label2 = tr.GetObject(db.GetObjectId(false, markerDummyObject, 0), OpenMode.ForWrite) as MText;

                                    // Without a GRAD_0_ROAD_POLY entry the crown labels are found
                                    // but left unchanged.
                                    if (qsectEntryDict.Contains("GRAD_0_ROAD_POLY"))
                                    {
                                        markerLXrecord = tr.GetObject(qsectEntryDict.GetAt("GRAD_0_ROAD_POLY"), OpenMode.ForRead) as Xrecord;
                                        markerHandle = (string)markerLXrecord.Data.AsArray()[0].Value;

                                        markerHandleLong = long.Parse(markerHandle, System.Globalization.NumberStyles.AllowHexSpecifier);

                                        Polyline q_crown_road_polyline = tr.GetObject(db.GetObjectId(false, new Handle(markerHandleLong), 0), OpenMode.ForRead) as Polyline;

                                        LabelType type = displaySettings[axisID][levellineKeyCrown].Item1;
                                        double textSize = displaySettings[axisID][levellineKeyCrown].Item2;

                                        // Each label is updated only if its handle still resolves
                                        // to an MText, so one missing label does not stop the
                                        // other.
                                        if (label1 != null)
                                            label1.TextHeight = textSize;
                                        if (label2 != null)
                                            label2.TextHeight = textSize;

                                        Point3d p1 = q_crown_road_polyline.GetPoint3dAt(0);
                                        Point3d p2 = q_crown_road_polyline.GetPoint3dAt(1);
                                        if (label1 != null)
                                        SetMTextData(tr, doc, p1, p2, position, label1, type, ratioDecimalPlaces, slopeDecimalPlaces);

                                        p1 = q_crown_road_polyline.GetPoint3dAt(1);
                                        p2 = q_crown_road_polyline.GetPoint3dAt(2);
                                        if (label2 != null)
                                            SetMTextData(tr, doc, p1, p2, position, label2, type, ratioDecimalPlaces, slopeDecimalPlaces);
                                    }
                                }
                            }

                        }
                        catch (System.Exception ex)
                        {
                            // The message names the section key before the exception text, e.g.
                            // "Section 4: ...", on a new command-line line.
                            doc.Editor.WriteMessage("\nSection " + qsectEntry.Key + ": " + ex.Message);
                        }
                    }
                }

                tr.Commit();
            }
        }

        /// <summary>
        /// Hides all labels. It turns off the display flag of every crown and profiler record in
        /// C123_AXIS_DATA, erases every label MText whose handle a cross-section record holds and
        /// blanks those handles. With deleteProfilerData set, it also removes each axis's crown and
        /// PROFILER_DATA entries, erases the profiler polylines, and removes each section's crown
        /// record and PROFILER_POLYLINES dictionary.
        /// </summary>
        public static void Clear(Document document)
        {
            var doc = document;
            var db = doc.Database;
            var ed = doc.Editor;
            using (Transaction tr = doc.TransactionManager.StartTransaction())
            {
                DBDictionary nameObjectDictionary = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (nameObjectDictionary.Contains("C123_AXIS_DATA"))
                {
                    DBDictionary axisData = (DBDictionary)tr.GetObject(nameObjectDictionary.GetAt("C123_AXIS_DATA"), OpenMode.ForWrite);
                    foreach (DBDictionaryEntry entry in axisData)
                    {
                        int key;
                        if (!int.TryParse(entry.Key, out key))
                            continue;

                        DBDictionary axis = (DBDictionary)tr.GetObject(entry.Value, OpenMode.ForWrite);
                        string crownKey = "CROWN_TEXT_SETTINGS";
                        if (axis.Contains(crownKey))
                        {
                            // The display flag is cleared first, even when the record is removed
                            // right after in delete mode.
                            Xrecord crownXrecord = (Xrecord)tr.GetObject(axis.GetAt(crownKey), OpenMode.ForWrite);
                            TypedValue[] values = crownXrecord.Data.AsArray();
                            values[0] = new TypedValue((int)DxfCode.Bool, false);
                            crownXrecord.Data = new ResultBuffer(values);

                            if (deleteProfilerData)
                                axis.Remove(crownKey);
                        }

                        string profilerKey = "PROFILER_DATA";
                        if (axis.Contains(profilerKey))
                        {
                            // Removing PROFILER_DATA drops all levelline settings of the axis at
                            // once; otherwise each record keeps its type, height and name, and
                            // only the display flag is set to false.
                            if (deleteProfilerData)
                                axis.Remove(profilerKey);
                            else
                            {
                                DBDictionary profilerDict = (DBDictionary)tr.GetObject(axis.GetAt(profilerKey), OpenMode.ForRead);

                                foreach (DBDictionaryEntry profilerEntry in profilerDict)
                                {

                                    // Int32.Parse throws on a non-integer key, unlike the TryParse
                                    // used for axis keys; the exception leaves the using block
                                    // uncommitted, so nothing of this Clear is saved.
                                    int id = Int32.Parse(profilerEntry.Key);
                                    Xrecord profilerXrecord = (Xrecord)tr.GetObject(profilerEntry.Value, OpenMode.ForWrite);
                                    TypedValue[] values = profilerXrecord.Data.AsArray();
                                    values[0] = new TypedValue((int)DxfCode.Bool, false);
                                    profilerXrecord.Data = new ResultBuffer(values);

                                }
                            }
                        }
                    }
                }

                if (nameObjectDictionary.Contains("C123_QSECT"))
                {
                    DBDictionary qsectDict = (DBDictionary)tr.GetObject(nameObjectDictionary.GetAt("C123_QSECT"), OpenMode.ForWrite);

                    foreach (DBDictionaryEntry qsectEntry in qsectDict)
                    {
                        int key;
                        if (!int.TryParse(qsectEntry.Key, out key))
                            continue;

                        DBDictionary qsectEntryDict = (DBDictionary)tr.GetObject(qsectEntry.Value, OpenMode.ForWrite);

                        string crownKey = "CROWN_TEXT_SETTINGS";
                        if (qsectEntryDict.Contains(crownKey))
                        {
                            // The section's crown record holds the two crown label handles written
                            // by DisplayLabel.
                            Xrecord ctxrec = (Xrecord)tr.GetObject(qsectEntryDict.GetAt(crownKey), OpenMode.ForWrite);
                            TypedValue[] ctxrecvals = ctxrec.Data.AsArray();
                            string handle = (string)ctxrecvals[0].Value;
                            if (handle != "")
                            {
                                // Convert.ToInt64 with base 16 reads the same lowercase hex that
                                // DisplayLabel writes. The direct cast to MText throws if the
                                // handle now refers to an object of another type.
                                long handleLong = Convert.ToInt64(handle, 16);
                                DBObject newObj = tr.GetObject(db.GetObjectId(false, new Handle(handleLong), 0), OpenMode.ForWrite);
                                MText text = (MText)newObj;
                                text.Erase(true);
                            }

                            handle = (string)ctxrecvals[1].Value;
                            if (handle != "")
                            {
                                long handleLong = Convert.ToInt64(handle, 16);
                                DBObject newObj = tr.GetObject(db.GetObjectId(false, new Handle(handleLong), 0), OpenMode.ForWrite);
                                MText text = (MText)newObj;
                                text.Erase(true);
                            }

                            // Both handles are blanked so that DisplayLabel creates new labels the
                            // next time display is turned on.
                            ctxrecvals[0] = new TypedValue((int)DxfCode.Text, "");
                            ctxrecvals[1] = new TypedValue((int)DxfCode.Text, "");
                            ctxrec.Data = new ResultBuffer(ctxrecvals);

                            if (deleteProfilerData)
                            {
                                qsectEntryDict.Remove(crownKey);
                            }
                        }

                        string txtNameProfilerKey = "PROFILER_POLYLINES";
                        // A section without profiler polylines has nothing more to clear.
                        if (!qsectEntryDict.Contains(txtNameProfilerKey))
                            continue;

                        DBDictionary profilerDict = (DBDictionary)tr.GetObject(qsectEntryDict.GetAt(txtNameProfilerKey), OpenMode.ForWrite);

                        foreach (DBDictionaryEntry profilerEntry in profilerDict)
                        {
                            // As above, a non-integer key throws and nothing of this Clear is
                            // committed.
                            int levellineKey = Int32.Parse(profilerEntry.Key);
                            Xrecord profilerRecord = (Xrecord)tr.GetObject(profilerEntry.Value, OpenMode.ForWrite);
                            TypedValue[] values = profilerRecord.Data.AsArray();

                            // Element 2 is the label MText, which is erased and blanked in both
                            // modes.
                            string handle = (string)values[2].Value;
                            if (handle != "")
                            {
                                long handleLong = Convert.ToInt64(handle, 16);
                                DBObject newObj = tr.GetObject(db.GetObjectId(false, new Handle(handleLong), 0), OpenMode.ForWrite);
                                MText text = (MText)newObj;
                                text.Erase(true);
                            }

                            values[2] = new TypedValue((int)DxfCode.Text, "");
                            profilerRecord.Data = new ResultBuffer(values);


                            // Element 0 holds the profiler polyline handle; the polyline is erased
                            // only when profiler data is being deleted.
                            if (deleteProfilerData)
                            {
                                handle = (string)values[0].Value;
                                if (handle != "")
                                {
                                    long handleLong = Convert.ToInt64(handle, 16);
                                    DBObject newObj = tr.GetObject(db.GetObjectId(false, new Handle(handleLong), 0), OpenMode.ForWrite);
                                    Polyline text = (Polyline)newObj;
                                    text.Erase(true);
                                }

                                values[0] = new TypedValue((int)DxfCode.Text, "");
                            }
                        }

                        // The PROFILER_POLYLINES entry is removed only after all its records have
                        // been visited and their objects erased.
                        if (deleteProfilerData)
                            qsectEntryDict.Remove(txtNameProfilerKey);

                    }
                }

                tr.Commit();

            }
            // Reset after the commit; if Clear throws, ClearProfilerData's finally block resets
            // the flag instead.
            deleteProfilerData = false;
        }

        /// <summary>
        /// Guards the destructive mode: the user must type exactly 123 at the integer prompt, and
        /// cancelling or entering any other number returns without changing anything.
        /// </summary>
        public static void ClearProfilerData(Document doc)
        {
            PromptIntegerOptions pio = new PromptIntegerOptions("Bitte Code 123 eingeben und mit <Enter> bestätigen, um alle ProFiler Objekte zu löschen:");
            PromptIntegerResult result = doc.Editor.GetInteger(pio);
            if (result.Status != Bricscad.EditorInput.PromptStatus.OK)
                return;

            if (result.Value != 123)
                return;

            // The flag is static, so it is set only around this call and reset in finally even if
            // Clear throws.
            deleteProfilerData = true;
            try
            {
                Clear(doc);
            }
            finally
            {
                deleteProfilerData = false;
            }
        }

        /// <summary>
        /// Writes a gradient text for the segment from p1 to p2 into textControl, rotates the text
        /// to the segment's angle and places it offset from the segment midpoint along its normal.
        /// Only center.X is used, for the percent arrow. ratioDecimals and slopeDecimals become F
        /// format strings, e.g. 2 gives "F2", formatted with invariant culture so the decimal
        /// separator is always a point.
        /// </summary>
        private static void SetMTextData(Transaction tr, Document doc, Point3d p1, Point3d p2, Point3d center, MText textControl, LabelType type, int ratioDecimals, int slopeDecimals)
        {
            //Grad berechnen (Neigung oder Regelung)
            double grad = MyUtilities.Helpers.Calculations.AngleBetweenPointsRAD(p1.X, p2.X, p1.Y, p2.Y);

            // Stays empty for a type other than PERCENT or RATIO.
            string text = "";


            if (type == LabelType.PERCENT)
            {
                // A segment counts as left of the reference point when both ends have an X at or
                // below center.X; the first difference is rounded to 2 decimals, the second to a
                // whole number.
                bool isLeft = (Math.Round(p1.X - center.X, 2) <= 0 && Math.Round(p2.X - center.X) <= 0);
                // The arrow depends on the sign of the angle and the side: up for a non-negative
                // angle on the right or a non-positive angle on the left. grad 0 gives up on both
                // sides; e.g. grad 0.05 on the left gives down.
                bool changeDir = (grad >= 0 && !isLeft || grad <= 0 && isLeft);

                if (changeDir)
                    text = "↑  ";
                else
                    text = "↓  ";

                double rise = grad * 180 / Math.PI;

                // Percent is tan(grad)·100 shown without a sign, with the arrow carrying the
                // direction; e.g. grad 0.02 gives about 2.0003, shown as "↑  2.00 % " with 2
                // decimals.
                rise = Math.Tan(grad) * 100;

                rise = Math.Abs(rise);
                text += rise.ToString($"F{slopeDecimals}", NumberFormatInfo.InvariantInfo) + " % ";
            }
            else if (type == LabelType.RATIO)
            {
                // The segment length is split again into a vertical and a horizontal part by the
                // angle, and both parts are made positive.
                double m_dDelta_straight = p1.X - p2.X;
                double m_dRotated_delta_y = p1.Y - p2.Y;

                double m_dDist = Math.Sqrt(m_dDelta_straight * m_dDelta_straight + m_dRotated_delta_y * m_dRotated_delta_y);

                double Rotated_delta_y = Math.Sin(grad) * m_dDist;
                double delta_straight = Math.Cos(grad) * m_dDist;

                Rotated_delta_y = Math.Abs(Rotated_delta_y);
                delta_straight = Math.Abs(delta_straight);

                double multiplay = 0;
                // The smaller part is scaled to 1, so flatter segments give "1:n" and steeper ones
                // "n:1". E.g. a vertical part of 1 and a horizontal part of 10 give "1:10.00" with
                // 2 decimals; 3 and 1 give "3.00:1".
                if (Rotated_delta_y <= delta_straight)
                {
                    // With grad 0 the vertical part is exactly 0, the multiplier becomes positive
                    // infinity and the text reads "1:Infinity"; a zero-length segment gives 0·∞,
                    // and the text reads "1:NaN".
                    multiplay = 1 / Rotated_delta_y;

                    delta_straight *= multiplay;
                    text = "1:" + delta_straight.ToString($"F{ratioDecimals}", NumberFormatInfo.InvariantInfo);
                }
                else
                {
                    multiplay = 1 / delta_straight;

                    Rotated_delta_y *= multiplay;
                    text = Rotated_delta_y.ToString($"F{ratioDecimals}", NumberFormatInfo.InvariantInfo) + ":1";
                }
            }

            TextStyleTable tst = (TextStyleTable)tr.GetObject(doc.Database.TextStyleTableId, OpenMode.ForRead);

            // Use the STANDARD text style by default
            string tsname = "Standard";

            // Open the text style using its name from the text
            // style table
            TextStyleTableRecord tstr =
                tr.GetObject(tst[tsname],
                                                    OpenMode.ForRead) as TextStyleTableRecord;
            Teigha.GraphicsInterface.TextStyle ts = new Teigha.GraphicsInterface.TextStyle();
            ts.BigFontFileName = tstr.BigFontFileName;
            ts.FileName = tstr.FileName;
            ts.TextSize = textControl.TextHeight;
            ts.ObliquingAngle = tstr.ObliquingAngle;
            ts.XScale = tstr.XScale;
            byte flags = ts.LoadStyleRec;


            double sizeX = 0;
            double sizeY = 0;
            // Contents are set before ActualHeight and ActualWidth are read, so the measured size
            // is that of the new text.
            textControl.Contents = text;
            sizeY = textControl.ActualHeight;
            sizeX = textControl.ActualWidth;
            
            var ucs = doc.Editor.CurrentUserCoordinateSystem;

#region drehen
            // Rotation is reset to 0 first, so the transform below sets the angle to grad instead
            // of adding it to the rotation left by an earlier run.
            textControl.Rotation = 0;

            double alpha = grad;
            // The rotation turns about the UCS Z axis through the origin, which also moves the
            // insertion point; Location is overwritten at the end, so only the angle of this
            // transform lasts.
            var ucsMat = Matrix3d.Rotation(alpha, ucs.CoordinateSystem3d.Zaxis, new Point3d(0,0,0));
            
            textControl.TransformBy(ucsMat);

#endregion
            // The text is offset 1.1 times its height along the segment normal and moved back half
            // its width along the segment, so it sits centred beside the midpoint. E.g. alpha 0,
            // endpoints (0,0) and (10,0), height 0.2 and width 1.0 give midpoint (5, 0), sizeY
            // 0.22, sizeX 0.5 and Location (4.5, 0.22).
            sizeY = sizeY * 1.1;

            sizeX = sizeX / 2;

            double newX, newY;
            {
                newX = p2.X + p1.X;
                newY = p2.Y + p1.Y;

                newX = newX / 2;
                newY = newY / 2;

                newX = newX - sizeY * Math.Sin(alpha) - sizeX * Math.Cos(alpha);
                newY = newY + sizeY * Math.Cos(alpha) - sizeX * Math.Sin(alpha);
            }

            // Z is fixed at 0, whatever the Z of the segment points.
            textControl.Location = new Point3d(newX , newY , 0);

        }
    }
}
