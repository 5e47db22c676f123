/*
 * Records user actions as an XML step script and replays such a script to rebuild a construction.
 * StartCapturingSteps opens a writer with PROFILER and STEPS elements. Each AddAction call appends
 * one step element built from the action's type, category and ID, or from the current selection.
 * StopCapturingSteps closes both elements and the file. LoadProject walks the STEPS children of a
 * saved script in order and turns each one back into an action that it creates and executes, all
 * between StartConstructionLoading and EndConstructionLoading. The element names and attribute
 * formats written by AddAction are the ones LoadProject parses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

namespace Profiler.Construction
{
    /// <summary>
    /// Project-level construction that is not tied to one station, so it passes null to the base
    /// constructor and always resolves its station from the current selection.
    /// </summary>
    public class Project : Construction
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the first access.
        /// </summary>
        static Project _this;
        /// <summary>
        /// Returns the single shared Project, creating it on the first access so every caller
        /// records into and replays from the same object.
        /// </summary>
        internal static Project Instance
        {
            get
            {
                if (_this == null)
                    _this = new Project();
                return _this;
            }
        }

		/// <summary>
		/// True only between StartCapturingSteps and StopCapturingSteps; it guards
		/// StopCapturingSteps against closing the writer twice.
		/// </summary>
		private bool capturing = false;

        internal Project()
            : base(null)
        {
        }

		/// <summary>
		/// Resolved on each access, so the station follows whatever is selected at that moment
		/// rather than one fixed when the object was built.
		/// </summary>
		public override Station MyStation
		{
			get { return Select.Selection.SelectedStation; }
		}

		protected override bool CheckConditionsAndIntersection()
		{
			return true;
		}

		protected override void addAllIntersectionPoints()
		{
		}

		protected override void addCondition(string name, Enums.DisplaySide side)
		{
		}

        /// <summary>
        /// Replays a saved step script in document order, executing one action per step, so a later
        /// step sees the state that earlier steps produced.
        /// </summary>
        internal void LoadProject(string fileName)
        {
            // Brackets the whole replay; the finally block pairs this with EndConstructionLoading
            // even when parsing fails.
            Actions.Action.StartConstructionLoading();

            // Any exception, such as a missing attribute or an unparsable number, ends the replay
            // silently; steps already executed stay applied.
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(fileName);

                // The root must be PROFILER; a different root makes projectNode null and the next
                // line throws into the catch.
                System.Xml.XmlNode projectNode = doc["PROFILER"];

                string version = projectNode.Attributes["version"].Value;
                // Splits the version into major, minor and patch parts, treating any missing part
                // as zero; for example "2.0" gives 2, 0 and 0.
                var ver = version.Split('.');

                int vmaj = int.Parse(ver[0]);
                int vmin = 0;
                if (ver.Length > 1)
                    vmin = int.Parse(ver[1]);
                int vst = 0;
                if (ver.Length > 2)
                    vst = int.Parse(ver[2]);

                // Only the children of STEPS are steps.
                System.Xml.XmlNode stepNode = projectNode["STEPS"];
                // These two values live outside the loop, so they keep whatever an earlier DELETE
                // or APPLY step set until a step overwrites them.
                string name = "";
                Enums.DisplaySide side = Enums.DisplaySide.MIDDLE;

                // Each child is cast to XmlElement, and its tag selects the kind of action.
                foreach (System.Xml.XmlElement element in stepNode.ChildNodes)
                {
                    // Tags that match no case are skipped without error.
                    switch (element.Name)
                    {
                        case "ADD":
                            // The first child names the object type, and the matching add handler
                            // reads the object's data from that child node.
                            switch (element.ChildNodes[0].Name)
                            {
                                case "POINT":
                                    addPoint(element.ChildNodes[0]);
                                    break;
                                case "LINE":
                                    addLine(element.ChildNodes[0]);
                                    break;
                                case "ARC":
                                    addArc(element.ChildNodes[0]);
                                    break;
                                case "POLYLINE":
                                    addPolyline(element.ChildNodes[0]);
                                    break;
                                case "CONDITION":
                                    addCondition(element.ChildNodes[0]);
                                    break;
                                case "INTERSECTION":
                                    addIntersectionPoint(element.ChildNodes[0]);
                                    break;
                            }

                            break;
                        case "EDIT":
                            // Same dispatch as ADD, but to the edit handlers; EDIT has no LINE
                            // case, so such a step is skipped.
                            switch (element.ChildNodes[0].Name)
                            {
                                case "POINT":
                                    editPoint(element.ChildNodes[0]);
                                    break;
                                case "ARC":
                                    editArc(element.ChildNodes[0]);
                                    break;
                                case "POLYLINE":
                                    editPolyline(element.ChildNodes[0]);
                                    break;
                                case "CONDITION":
                                    editCondition(element.ChildNodes[0]);
                                    break;
                                case "INTERSECTION":
                                    editIntersectionPoint(element.ChildNodes[0]);
                                    break;
                            }

                            break;
                        // The name attribute is read before the switch, so every DELETE child must
                        // carry one.
                        case "DELETE":
                            name = element.ChildNodes[0].Attributes["name"].Value;
                            // Reset to MIDDLE on each DELETE because polylines carry no side
                            // attribute; AddAction writes none for them either.
                            side = Enums.DisplaySide.MIDDLE;

                            switch (element.ChildNodes[0].Name)
                            {
                                case "POINT":
                                case "LINE":
                                case "ARC":
                                    side = SideFromString(element.ChildNodes[0].Attributes["side"].Value);
                                    deleteConstructionObject(name, side, element.ChildNodes[0].Name);
                                    break;
                                // Polylines are deleted by name alone with side MIDDLE.
                                case "POLYLINE":
                                    deleteConstructionObject(name, side, "POLYLINE");
                                    break;
                                case "CONDITION":
                                    side = SideFromString(element.ChildNodes[0].Attributes["side"].Value);
                                    deleteCondition(name, side);
                                    break;
                                case "INTERSECTION":
                                    side = SideFromString(element.ChildNodes[0].Attributes["side"].Value);
                                    deleteIntersectionPoint(name, side);
                                    break;
                            }

                            break;
                        // APPLY replays a user's apply command on a single object or on all
                        // objects of a kind.
                        case "APPLY":
                            switch (element.ChildNodes[0].Name)
                            {
                                case "INTERSECTION":
                                    name = element.ChildNodes[0].Attributes["name"].Value;
                                    side = SideFromString(element.ChildNodes[0].Attributes["side"].Value);

                                    Actions.Action.CreateAction(Enums.ActionType.APPLY, Enums.ActionCategory.INTERSECTION_POINT, new ID(0, 0, name, side)).Execute();
                                    break;
                                // The ID uses the name and side left over from an earlier step,
                                // because this element carries no attributes.
                                case "ALL_INTERSECTION_POINTS":
                                    Actions.Action.CreateAction(Enums.ActionType.APPLY, Enums.ActionCategory.ALL_INTERSECTION_POINTS, new ID(0, 0, name, side)).Execute();
                                    break;

                                case "POLYLINE":
                                    name = element.ChildNodes[0].Attributes["name"].Value;
                                    Actions.Action.CreateAction(Enums.ActionType.APPLY, Enums.ActionCategory.POLYLINE, new ID(0, 0, name, Enums.DisplaySide.MIDDLE)).Execute();
                                    break;
                                // Like ALL_INTERSECTION_POINTS, the name comes from an earlier
                                // step; only the side is fixed to MIDDLE.
                                case "ALL_POLYLINES":
                                    Actions.Action.CreateAction(Enums.ActionType.APPLY, Enums.ActionCategory.ALL_POLYLINES, new ID(0, 0, name, Enums.DisplaySide.MIDDLE)).Execute();
                                    break;
                            }

                            break;

                        // Loads the file at the recorded path; LOAD066 sits directly under STEPS
                        // with no wrapper element.
                        case "LOAD066":
                            string path = element.Attributes["path"].Value;
                            Actions.Action.CreateAction(Enums.ActionType.LOAD, Enums.ActionCategory.FILE_066, new OtherActionData<string>(path)).Execute();
                            break;

                        case "SELECT":
                            // AddAction writes an empty SELECT for selection categories it does
                            // not record, so an empty SELECT is skipped here.
                            if (element.ChildNodes.Count == 0)
                                break;
                            switch (element.ChildNodes[0].Name)
                            {
                                case "SINGLE":
                                    // The axis and station integers rebuild the ID of the single
                                    // station that was selected.
                                    int axis = int.Parse(element.ChildNodes[0].Attributes["axis"].Value);
                                    int station = int.Parse(element.ChildNodes[0].Attributes["station"].Value);
                                    Actions.Action.CreateAction(Enums.ActionType.SELECT, Enums.ActionCategory.SINGLE, new ID(axis, station, "", Enums.DisplaySide.MIDDLE)).Execute();
                                    break;
                                case "MASTER":
                                    Actions.Action.CreateAction(Enums.ActionType.SELECT, Enums.ActionCategory.MASTER, null).Execute();
                                    break;
                                case "MULTIPLE":
                                    // The full multi-station selection is rebuilt from the nested
                                    // STATIONS, CONDITIONS and INTERSECTIONS elements.
                                    Select.SingleSelection sel = createSingleSelection(element.ChildNodes[0]);
                                    Actions.Action.CreateAction(Enums.ActionType.SELECT, Enums.ActionCategory.MULTIPLE, new OtherActionData<Select.SingleSelection>(sel)).Execute();
                                    break;
                                case "GL":
                                    // GL, HL and COTR all carry one integer level, which AddAction
                                    // took from the ID's AxisID.
                                    int level = int.Parse(element.ChildNodes[0].Attributes["level"].Value);
                                    Actions.Action.CreateAction(Enums.ActionType.SELECT, Enums.ActionCategory.GROUNDLEVEL, new OtherActionData<int>(level)).Execute();
                                    break;
                                case "HL":
                                    level = int.Parse(element.ChildNodes[0].Attributes["level"].Value);
									Actions.Action.CreateAction(Enums.ActionType.SELECT, Enums.ActionCategory.HUMUSLINE, new OtherActionData<int>(level)).Execute();
                                    break;
                                case "COTR":
                                    level = int.Parse(element.ChildNodes[0].Attributes["level"].Value);
                                    Actions.Action.CreateAction(Enums.ActionType.SELECT, Enums.ActionCategory.CROWN_OF_THE_ROAD, new OtherActionData<int>(level)).Execute();
                                    break;
                            }
                            break;

						case "CREATE":
							switch (element.ChildNodes[0].Name)
							{
								case "HL":
									// The offset was recorded as text, and it is parsed back
									// through the application's own number parser.
									double offset = Settings.AppSettings.GetDoubleFromString(element.ChildNodes[0].Attributes["offset"].Value);
									Actions.Action.CreateAction(Enums.ActionType.CREATE, Enums.ActionCategory.HUMUSLINE, new OtherActionData<double>(offset)).Execute();
									break;
							}
							break;

                        // An empty CLEAR element replays as clearing the station.
                        case "CLEAR":
                            Actions.Action.CreateAction(Enums.ActionType.CLEAR, Enums.ActionCategory.CLEAR_STATION, null).Execute();
							break;
                    }
                }

            }

            catch (System.Exception)
            {
            }
            finally
            {
                // Runs whether the loop finished or threw, so the loading state is always ended.
                Actions.Action.EndConstructionLoading();
            }
        }

        /// <summary>
        /// Rebuilds a selection from a MULTIPLE node, either a regular selection or, when an
        /// alternative attribute is present, an alternative-points selection.
        /// </summary>
        Select.SingleSelection createSingleSelection(System.Xml.XmlNode node)
        {
            // STATIONS is expected as the first child because AddAction writes it before
            // CONDITIONS and INTERSECTIONS.
            System.Xml.XmlNode stationsNode = node.ChildNodes[0];
            string name = node.Attributes["name"].Value;

            bool isAlternative = false;
            bool alternativeStationExists = false;
            // The presence of the attribute marks the alternative kind; its value only decides the
            // flag, where "true" (first letter 't') gives true and "false" gives false.
            if (node.Attributes.GetNamedItem("alternative") != null)
            {
                isAlternative = true;
                alternativeStationExists = (node.Attributes.GetNamedItem("alternative").Value[0] == 't');
            }

            // "true" yields a null station list, which AddAction writes when the selection covers
            // all stations.
            bool all = (stationsNode.Attributes["all"].Value[0] == 't');

            List<ID> stations = null;


            // The inner text holds comma-separated axis|station pairs; for example "3|12,3|14"
            // gives the IDs (3,12) and (3,14). Empty text splits into one empty string, int.Parse
            // throws on it, and LoadProject's catch ends the replay.
            if (!all)
            {
                stations = new List<ID>();

                string str = stationsNode.InnerText;
                var spl = str.Split(',');

                foreach (var s in spl)
                {
                    var ps = s.Split('|');
                    ID id = new ID(int.Parse(ps[0]), int.Parse(ps[1]), "", Enums.DisplaySide.MIDDLE);
                    stations.Add(id);
                }
            }

            List<StringBoolPair> conditions = new List<StringBoolPair>();
            List<StringBoolPair> objects = new List<StringBoolPair>();

            // Starts at 1 to skip STATIONS; children other than CONDITIONS and INTERSECTIONS are
            // ignored, and either one may be absent.
            for (int i = 1; i < node.ChildNodes.Count; i++)
            {
                System.Xml.XmlNode childNode = node.ChildNodes[i];
                if (childNode.Name == "CONDITIONS")
                {
                    foreach (System.Xml.XmlNode condNode in childNode.ChildNodes)
                    {
                        string cname = condNode.Attributes["name"].Value;
                        // Any side whose first letter is not 'L' reads as RIGHT; AddAction writes
                        // the enum name, such as "LEFT".
                        Enums.DisplaySide side = condNode.Attributes["side"].Value[0] == 'L' ? Enums.DisplaySide.LEFT : Enums.DisplaySide.RIGHT;
                        // The value is lower-cased before the check because AddAction writes
                        // bool.ToString(), so "True" becomes 't' and gives true.
                        bool val = (char.ToLowerInvariant(condNode.Attributes["value"].Value[0]) == 't');

                        var pair = new StringBoolPair(cname, val, side);
                        conditions.Add(pair);
                    }
                }
                else if (childNode.Name == "INTERSECTIONS")
                {
                    foreach (System.Xml.XmlNode objNode in childNode.ChildNodes)
                    {
                        string oname = objNode.Attributes["name"].Value;
                        Enums.DisplaySide side = objNode.Attributes["side"].Value[0] == 'L' ? Enums.DisplaySide.LEFT : Enums.DisplaySide.RIGHT;
                        bool exists = (char.ToLowerInvariant(objNode.Attributes["exists"].Value[0]) == 't');

                        var pair = new StringBoolPair(oname, exists, side);
                        objects.Add(pair);
                    }
                }
            }

            // The alternative kind uses only the first intersection entry and drops the stations
            // and conditions; without any INTERSECTION entry, objects[0] throws.
            if (isAlternative)
				return new Select.SingleSelectionAlternativePoints(name, objects[0], alternativeStationExists);
            else
				return new Select.SingleSelection(name, stations, conditions, objects);
        }

        /// <summary>
        /// Maps the element name to an action category; POLYLINE is the starting value, so any name
        /// other than POINT, LINE or ARC deletes a polyline.
        /// </summary>
        void deleteConstructionObject(string name, Enums.DisplaySide side, string type)
        {
            Enums.ActionCategory cat = Enums.ActionCategory.POLYLINE;
            switch (type)
            {
                case "POINT":
                    cat = Enums.ActionCategory.POINT;
                    break;
                case "LINE":
                    cat = Enums.ActionCategory.LINE;
                    break;
                case "ARC":
                    cat = Enums.ActionCategory.ARC;
                    break;
            }

            Actions.Action.CreateAction(Enums.ActionType.DELETE, cat, new ID(0, 0, name, side)).Execute();
        }

        void deleteCondition(string name, Enums.DisplaySide side)
        {
            Actions.Action.CreateAction(Enums.ActionType.DELETE, Enums.ActionCategory.CONDITION, new ID(0, 0, name, side)).Execute();
        }

        void deleteIntersectionPoint(string name, Enums.DisplaySide side)
        {
            Actions.Action.CreateAction(Enums.ActionType.DELETE, Enums.ActionCategory.INTERSECTION_POINT, new ID(0, 0, name, side)).Execute();
        }

        void applyIntersection(string name, Enums.DisplaySide side)
        {
            Actions.Action.CreateAction(Enums.ActionType.APPLY, Enums.ActionCategory.INTERSECTION_POINT, new ID(0, 0, name, side)).Execute();
        }

        /// <summary>
        /// Open only between StartCapturingSteps and StopCapturingSteps; AddAction writes to it
        /// directly.
        /// </summary>
        System.Xml.XmlTextWriter writer = null;

		/// <summary>
		/// Creates or overwrites the file and leaves PROFILER and STEPS open, so later AddAction
		/// calls append steps inside STEPS.
		/// </summary>
		internal void StartCapturingSteps(string fileName)
		{
			writer = new System.Xml.XmlTextWriter(fileName, Encoding.UTF8);

			// One tab per nesting level keeps each recorded step on its own indented line.
			writer.Indentation = 1;
			writer.IndentChar = '\t';
			writer.Formatting = System.Xml.Formatting.Indented;

			writer.WriteStartDocument();
			writer.WriteStartElement("PROFILER");

			// LoadProject reads this attribute back as major, minor and patch numbers.
			string version = "2.0.0";
			writer.WriteAttributeString("version", version);

			writer.WriteStartElement("STEPS");
			capturing = true;

		}

        /// <summary>
        /// Only the first call after StartCapturingSteps does anything; later calls return at once.
        /// </summary>
        internal void StopCapturingSteps()
        {
			if (capturing)
				capturing = false;
			else
				return;

            if (Debugger.IsAttached)
            {
                System.Diagnostics.Trace.WriteLine("project file closed");
            }

            // The first end call closes STEPS and the second closes PROFILER, matching the two
            // elements opened in StartCapturingSteps.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        
        /// <summary>
        /// Appends one step for an action, in the format LoadProject parses; StartCapturingSteps
        /// must have run first because the writer is used without checks.
        /// </summary>
        internal void AddAction(Actions.Action action, ID id = null)
        {
            // Recording happens only when Program.TEST_PROJECT is true; otherwise every action is
            // ignored.
            if (!Program.TEST_PROJECT)
                return;

            if (Debugger.IsAttached)
            {
                if (id != null)
                    System.Diagnostics.Trace.WriteLine("Add prj object " + id.AxisID.ToString() + " station= " + id.StationId.ToString() + "  name= " + id.ObjectName + "   side = " + id.ObjectSide.ToString());
            }


			// The object lookups below read from the currently selected station, so the recorded
			// data is the object's state at the time of this call.
			Station station = Select.Selection.SelectedStation;

            switch (action.Type)
            {
                case Enums.ActionType.ADD:
                case Enums.ActionType.EDIT:
                case Enums.ActionType.DUPLICATE:
                    // DUPLICATE is written as ADD, so a replay creates the copy as an ordinary new
                    // object.
                    if (action.Type == Enums.ActionType.EDIT)
                        writer.WriteStartElement("EDIT");
                    else
                        writer.WriteStartElement("ADD");

                    switch (action.Category)
                    {
                        case Enums.ActionCategory.POINT:
                        case Enums.ActionCategory.POINT_MOVE:
                            // POINT_MOVE is written like a point, so a replayed move becomes an
                            // add or edit of the point with its current data.
                            writePoint(station.GetPointForEdit(id.ObjectName, id.ObjectSide), writer);
                            break;

                        case Enums.ActionCategory.LINE:
                            writeLine(station.GetLineForEdit(id.ObjectName, id.ObjectSide), writer);
                            break;

                        case Enums.ActionCategory.ARC:
							writeArc(station.GetArcForEdit(id.ObjectName, id.ObjectSide), writer);
                            break;

                        case Enums.ActionCategory.POLYLINE:
							writePolyline(station.GetPolylineForEdit(id.ObjectName), writer);
                            break;

                        case Enums.ActionCategory.CONDITION:
                            // Conditions and intersection points come from global collections, not
                            // from the station.
                            writeCondition(Condition.Conditions.Instance.GetCondition(id.ObjectName, id.ObjectSide), writer);
                            break;

                        case Enums.ActionCategory.INTERSECTION_POINT:
                            writeIntersectionPoint(IntersectionPoint.IntersectionPoints.Instance.GetIntersectionPoint(id.ObjectName, id.ObjectSide), writer);
                            break;
                    }
                    writer.WriteEndElement();
                    break;

                // Each case opens the child element and writes the attributes that LoadProject's
                // DELETE branch reads back.
                case Enums.ActionType.DELETE:
                    writer.WriteStartElement("DELETE");

                    switch (action.Category)
                    {
                        case Enums.ActionCategory.POINT:
                            writer.WriteStartElement("POINT");
                            writer.WriteAttributeString("name", id.ObjectName);
                            writer.WriteAttributeString("side", SideToString(id.ObjectSide));
                            break;

                        case Enums.ActionCategory.LINE:
                            writer.WriteStartElement("LINE");
                            writer.WriteAttributeString("name", id.ObjectName);
                            writer.WriteAttributeString("side", SideToString(id.ObjectSide));
                            break;

                        case Enums.ActionCategory.ARC:
                            writer.WriteStartElement("ARC");
                            writer.WriteAttributeString("name", id.ObjectName);
                            writer.WriteAttributeString("side", SideToString(id.ObjectSide));
                            break;

                        // Polylines get no side attribute; on replay their side is MIDDLE.
                        case Enums.ActionCategory.POLYLINE:
                            writer.WriteStartElement("POLYLINE");
                            writer.WriteAttributeString("name", id.ObjectName);
                            break;

                        case Enums.ActionCategory.CONDITION:
                            writer.WriteStartElement("CONDITION");
                            writer.WriteAttributeString("name", id.ObjectName);
                            writer.WriteAttributeString("side", SideToString(id.ObjectSide));
                            break;

                        case Enums.ActionCategory.INTERSECTION_POINT:
                            writer.WriteStartElement("INTERSECTION");
                            writer.WriteAttributeString("name", id.ObjectName);
                            writer.WriteAttributeString("side", SideToString(id.ObjectSide));
                            break;
                    }

                    // The first end call closes the child element opened in the case, and the
                    // second closes DELETE.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    break;

                // Unlike DELETE, each APPLY child closes itself inside its case, so the single end
                // call after the switch closes APPLY.
                case Enums.ActionType.APPLY:
                    writer.WriteStartElement("APPLY");
                    switch (action.Category)
                    {
                        case Enums.ActionCategory.INTERSECTION_POINT:
                            writer.WriteStartElement("INTERSECTION");
                            writer.WriteAttributeString("name", id.ObjectName);
                            writer.WriteAttributeString("side", SideToString(id.ObjectSide));
                            writer.WriteEndElement();
                            break;
                        case Enums.ActionCategory.ALL_INTERSECTION_POINTS:
                            writer.WriteStartElement("ALL_INTERSECTION_POINTS");
                            writer.WriteEndElement();
                            break;
                        case Enums.ActionCategory.POLYLINE:
                            writer.WriteStartElement("POLYLINE");
                            writer.WriteAttributeString("name", id.ObjectName);
                            writer.WriteEndElement();
                            break;
                        case Enums.ActionCategory.ALL_POLYLINES:
                            writer.WriteStartElement("ALL_POLYLINES");
                            writer.WriteEndElement();
                            break;
                    }
                    writer.WriteEndElement();
                    break;

                // The file path travels in the ID's ObjectName.
                case Enums.ActionType.LOAD:
                    switch (action.Category)
                    {
                        case Enums.ActionCategory.FILE_066:
                            writer.WriteStartElement("LOAD066");
                            writer.WriteAttributeString("path", id.ObjectName);
                            writer.WriteEndElement();
                            break;
                    }
                    break;

                // Selection steps mostly describe the new selection; MULTIPLE takes its data from
                // the last selection instead of from the ID.
                case Enums.ActionType.SELECT:
                    writer.WriteStartElement("SELECT");
                    switch (action.Category)
                    {
                        case Enums.ActionCategory.SINGLE:
                            writer.WriteStartElement("SINGLE");
                            writer.WriteAttributeString("axis", id.AxisID.ToString());
                            writer.WriteAttributeString("station", id.StationId.ToString());
                            writer.WriteEndElement();
                            break;
                        case Enums.ActionCategory.MASTER:
                            writer.WriteStartElement("MASTER");
                            writer.WriteEndElement();
                            break;
                        case Enums.ActionCategory.MULTIPLE:
                            writer.WriteStartElement("MULTIPLE");
                            var sel = Select.Selection.LastSelection;
                            writer.WriteAttributeString("name", sel.Name);
                            // The alternative attribute is written only for the alternative-points
                            // kind, because its mere presence switches createSingleSelection to
                            // that kind.
                            if (sel is Select.SingleSelectionAlternativePoints)
                            {
                                writer.WriteAttributeString("alternative", (sel as Select.SingleSelectionAlternativePoints).IsAlternative ? "true" : "false");
                            }

                            writer.WriteStartElement("STATIONS");
                            // A null station list stands for all stations and is written as
                            // all="true".
                            if (sel.Stations == null)
                                writer.WriteAttributeString("all", "true");
                            else
                            {
                                writer.WriteAttributeString("all", "false");
                                // Builds "axis|station" pairs joined by commas, such as
                                // "3|12,3|14", without a trailing comma.
                                StringBuilder sb = new StringBuilder();
                                foreach (var s in sel.Stations)
                                {
                                    if (sb.Length != 0)
                                        sb.Append(',');
                                    sb.Append(s.AxisID.ToString()  +  '|'  +  s.StationId.ToString());
                                }
                                writer.WriteValue(sb.ToString());
                            }
                            writer.WriteEndElement();

                            // CONDITIONS and INTERSECTIONS are written only when non-empty; the
                            // reader accepts either one being absent.
                            if (sel.Conditions.Count > 0)
                            {
                                writer.WriteStartElement("CONDITIONS");

                                foreach (var c in sel.Conditions)
                                {
                                    writer.WriteStartElement("CONDITION");
                                    writer.WriteAttributeString("name", c.TextValue);
                                    // The side is written as the enum name, and the reader looks
                                    // only at its first letter.
                                    writer.WriteAttributeString("side", ((Enums.DisplaySide)c.Tag).ToString());
                                    writer.WriteAttributeString("value", c.BoolValue.ToString());
                                    writer.WriteEndElement();
                                }

                                writer.WriteEndElement();
                            }

                            if (sel.IntersectionPoints.Count > 0)
                            {
                                writer.WriteStartElement("INTERSECTIONS");

                                foreach (var e in sel.IntersectionPoints)
                                {
                                    writer.WriteStartElement("INTERSECTION");
                                    writer.WriteAttributeString("name", e.TextValue);
                                    writer.WriteAttributeString("side", ((Enums.DisplaySide)e.Tag).ToString());
                                    writer.WriteAttributeString("exists", e.BoolValue.ToString());
                                    writer.WriteEndElement();
                                }

                                writer.WriteEndElement();
                            }

                            writer.WriteEndElement();
                            break;
                        // The level value is carried in the ID's AxisID.
                        case Enums.ActionCategory.GROUNDLEVEL:
                            writer.WriteStartElement("GL");
                            writer.WriteAttributeString("level", id.AxisID.ToString());
                            writer.WriteEndElement();
                            break;
                        case Enums.ActionCategory.HUMUSLINE:
                            writer.WriteStartElement("HL");
                            writer.WriteAttributeString("level", id.AxisID.ToString());
                            writer.WriteEndElement();
                            break;
                        case Enums.ActionCategory.CROWN_OF_THE_ROAD:
                            writer.WriteStartElement("COTR");
                            writer.WriteAttributeString("level", id.AxisID.ToString());
                            writer.WriteEndElement();
                            break;
                        // These categories write no child, which leaves an empty SELECT that
                        // LoadProject skips.
                        case Enums.ActionCategory.CONDITIONS_SELECTION:
                            break;
                        case Enums.ActionCategory.INTERSECTION_POINT_SELECTION:
                            break;
                        case Enums.ActionCategory.LEVELLINES:
                            break;
                        case Enums.ActionCategory.CONSTRUCTION:
                            break;
                    }
                    writer.WriteEndElement();
                    break;

				// The humus-line offset arrives as text in the ID's ObjectName and is written
				// unchanged.
				case Enums.ActionType.CREATE:
					writer.WriteStartElement("CREATE");
					switch (action.Category)
					{
						case Enums.ActionCategory.HUMUSLINE:
							writer.WriteStartElement("HL");
							writer.WriteAttributeString("offset", id.ObjectName);
							writer.WriteEndElement();
							break;
					}
					writer.WriteEndElement();
					break;

				// Takes no data; the replay clears the station.
				case Enums.ActionType.CLEAR:
                    writer.WriteStartElement("CLEAR");
                    writer.WriteEndElement();
					break;
            }

        }


    }
}
