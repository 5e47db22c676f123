/*
 * Reads and writes the XML file that describes a station's construction: a PROFILER root with a
 * version attribute and three sections holding construction objects, conditions and intersection
 * points. Loading keeps the three section nodes in fields. It parses each object element into a
 * data object and applies it through Action.CreateAction(...).Execute(), between
 * Action.StartConstructionLoading and Action.EndConstructionLoading. Conditions and intersection
 * points are taken from the stored sections only when a point or the load step needs them, so
 * those helpers work only after LoadConstruction has set the fields. Saving walks the station's
 * points, lines and polylines, and writes any line a point depends on before that point. It
 * gathers the conditions and intersections the points use and writes them into the later sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using Profiler.Enums;
using Profiler.Select;
using Profiler.Settings;
using Profiler.Actions;
using Profiler.Condition;
using Profiler.IntersectionPoint;
using Format066Holder;
using Action = Profiler.Actions.Action;

namespace Profiler.Construction
{
    /// <summary>
    /// Converts between a station's construction objects and the PROFILER XML format, in both
    /// directions, for the station given at construction.
    /// </summary>
    public class Construction
    {
        /// <summary>
        /// Section nodes of the file being loaded, assigned in LoadConstruction by their position
        /// under the root. addCondition and the intersection helpers read them, so they hold the
        /// last file loaded through this instance.
        /// </summary>
        private XmlNode nodeConstruction;
        private XmlNode nodeConditions;
        private XmlNode nodeIntersection;

        /// <summary>
        /// Names of the files that loaded without error, in load order; a file is added only after
        /// all of its objects have been applied.
        /// </summary>
        private List<string> loadedCnsFiles = new();

        /// <summary>
        /// Internal, so instances are created only inside this assembly, each bound to one station.
        /// </summary>
        internal Construction(Station station)
        {
            MyStation = station;
        }

        /// <summary>
        /// Target of the draw and label updates and of the object lookups; the polyline reader also
        /// uses its axis and station ids to build object IDs.
        /// </summary>
        public virtual Station MyStation { get; protected set; }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by the caller show up in later
        /// calls.
        /// </summary>
        internal List<string> GetLoadedCnsFiles()
        {
            return loadedCnsFiles;
        }

        /// <summary>
        /// XmlDocument's element indexer returns the first child element named PROFILER, or null
        /// when there is none; a null root makes LoadConstruction fail inside its try block and
        /// show the message.
        /// </summary>
        public static XmlNode LoadConstructionFile(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);
            return doc["PROFILER"]; // root node
        }
        
        public void LoadConstruction(string fileName)
        {
            // Errors from reading or parsing the XML happen here, outside the try block of the
            // overload below, so they reach the caller instead of producing the message box.
            XmlNode root = LoadConstructionFile(fileName);

            LoadConstruction(root, fileName);
        }

        public void LoadConstruction(XmlNode root, string fileName)
        {
            // Every failure in the load is reported here. Objects already added stay in place,
            // and the file is not recorded as loaded.
            try
            {
                // Paired with EndConstructionLoading in the finally block, so the loading state is
                // cleared on every exit path, including the early return after a failed
                // validation.
                Action.StartConstructionLoading();

                // The version splits on dots, and missing parts default to 0: "2.1" gives major 2,
                // minor 1, build 0. A missing attribute or a non-numeric part throws and is caught
                // below.
                string version = root.Attributes["version"].Value;
                string[] versionParts = version.Split('.');
                var versionMajor = int.Parse(versionParts[0]);
                var versionMinor = 0;
                if (versionParts.Length > 1) versionMinor = int.Parse(versionParts[1]);
                var versionBuild = 0;
                if (versionParts.Length > 2) versionBuild = int.Parse(versionParts[2]);

                //nodes of construction
                nodeConstruction = root.ChildNodes[0];
                // The sections are taken by position, not by element name. The order must be
                // construction, conditions, intersection, which is the order SaveConstruction
                // writes them in.
                nodeConditions = root.ChildNodes[1];
                nodeIntersection = root.ChildNodes[2];


                //validation
                try
                {
                    // Validation runs before anything is added, so a rejected file leaves the
                    // station untouched; it shows the message and returns without reaching the
                    // outer catch.
                    isConstructionValid();
                }
                catch (Exception)
                {
                    MessageBox.Show("invalid construction");
                    return;
                }

                // Intersection points are added both before and after the objects. The existence
                // check in addIntersectionPoint(XmlNode) stops the second pass from duplicating
                // the points the first pass created.
                addAllIntersectionPoints();


                // Objects are applied in file order, and element names other than the four handled
                // here are skipped without error.
                foreach (XmlNode node in nodeConstruction.ChildNodes)
                {
                    DisplaySide side = DisplaySide.MIDDLE;
                    switch (node.Name)
                    {
                        case "POINT":
                            addPoint(node);
                            break;
                        case "LINE":
                            addLine(node);
                            break;
                        case "ARC":
                            addArc(node);
                            break;
                        case "POLYLINE":
                            addPolyline(node);
                            break;
                    }
                }

                addAllIntersectionPoints();
                

   

                // Reached only if every object and intersection point was applied without
                // throwing.
                loadedCnsFiles.Add(fileName);

                // Refreshes the station held by Selection, not MyStation.
                Selection.SelectedStation.Refresh();
            }
            catch (Exception)
            {
                MessageBox.Show("invalid construction");
            }
            finally
            {
                // Runs after a normal finish, after the caught exception, and after the early
                // return from the failed validation alike.
                Action.EndConstructionLoading();
            }
        }

        /// <summary>
        /// Signals failure only by throwing; when it returns, the result is always true. A name
        /// that the selected stations don't allow for its side and that is not reserved throws
        /// FormatException. A missing basic element or name attribute throws as well.
        /// </summary>
        protected bool CheckNodesOfConstruction()
        {
            foreach (XmlNode node in nodeConstruction.ChildNodes)
            {
                string typ = node.Name;
                string name = node["basic"].Attributes["name"].Value;
                // POLYLINE elements carry no side attribute, so they are checked as MIDDLE.
                var side = typ != "POLYLINE"
                    ? SideFromString(node["basic"].Attributes["side"].Value)
                    : DisplaySide.MIDDLE;

                if (!Provider.Instance.IsNameAllowedInSelectedStations(name, side))
                    if (!Provider.Instance.IsNameReserved(name))
                        throw new FormatException();
            }

            return true;
        }

        /// <summary>
        /// In this class it accepts every file. Being virtual, an override can throw here to reject
        /// a file, and LoadConstruction then shows the invalid construction message.
        /// </summary>
        protected virtual bool CheckConditionsAndIntersection()
        {
            string L1 = "GroundLevel";
            string L2 = "CrownOfTheRoad";
            string LH = "HumusLine";

            return true;
        }

        /// <summary>
        /// The return values are ignored; only an exception from either check stops the load.
        /// </summary>
        private void isConstructionValid()
        {
            CheckNodesOfConstruction();
            CheckConditionsAndIntersection();
        }

        //ADD

        protected void addPoint(XmlNode node)
        {
            // draw and label are overwritten by readPointXml; the initial true values are never
            // used.
            bool draw = true;
            bool label = true;
            // For a non-middle point that has a condition, readPointXml has already added the
            // matching condition from the CONDITIONS section by the time this returns, so the
            // condition exists before the point's ADD action runs.
            PointData data = readPointXml(node, out draw, out label);

            bool alreadyExist = true;
            // The flag ends up true, and the ADD runs, for every other point name. For the two
            // cut-and-fill points it is true only when the selected station has no point with that
            // name and side.
            if (data.Name == BasicObjectsNames.CutAndFillPoint1 || data.Name == BasicObjectsNames.CutAndFillPoint2)
            {
                if (Selection.SelectedStation.GetPointForEdit(data.Name, data.Side) != null) alreadyExist = false;
                else alreadyExist = true;
            }

            if (alreadyExist) Action.CreateAction(ActionType.ADD, ActionCategory.POINT, data).Execute();

            // The non-short-circuit & on two bools is false when either flag is false, so the
            // update runs only when something differs from the default of both true. For example,
            // draw T and label F pushes (true, false) to the point found by name and side.
            if (!(draw & label)) MyStation.PointDrawLabelChanged(MyStation.GetPointForEdit(data.Name,data.Side).MyId, draw, label);
        }
        /// <summary>
        /// Same as addPoint but issues an EDIT action, with no cut-and-fill check.
        /// </summary>
        protected void editPoint(XmlNode node)
        {
            bool draw = true;
            bool label = true;
            PointData data = readPointXml(node, out draw, out label);

            Action.CreateAction(ActionType.EDIT, ActionCategory.POINT, data).Execute();

            if (!(draw & label)) MyStation.PointDrawLabelChanged(MyStation.GetPointForEdit(data.Name, data.Side).MyId, draw, label);
        }
        
        /// <summary>
        /// Builds a PointData from a POINT element and returns its draw and label flags separately.
        /// Middle points read only value and lenght. Other sides also read prefix, parameter type,
        /// delta and an optional condition.
        /// </summary>
        private PointData readPointXml(XmlNode node, out bool draw, out bool label)
        {
            string name;
            string prefix = "" ;
            DisplaySide side;
            string from;

            XmlAttributeCollection xmlBasics = node["basic"].Attributes;
            name = xmlBasics["name"].Value;
            side = SideFromString(xmlBasics["side"].Value);
            from = xmlBasics["fromPoint"].Value;
            draw = BoolFromString(xmlBasics["draw"].Value);
            label = BoolFromString(xmlBasics["label"].Value);
            
            XmlNode xmlParametersNode = node["parameters"];
            XmlAttributeCollection xmlParameters = xmlParametersNode.Attributes;
            PointParameter param = null;
            PointCondition con = null;
                        
            if (side == DisplaySide.MIDDLE)
            {
                // Only the sign of a middle point's value is kept: 2.5 becomes 90 degrees, while 0
                // or -3 becomes -90. The delta is fixed at 0 and no prefix or condition is read.
                double param_value = AppSettings.GetDoubleFromString(xmlParameters["value"].Value);
                if (param_value > 0) param_value = 90;
                else param_value = -90;
                double lenght = AppSettings.GetDoubleFromString(xmlParameters["lenght"].Value);
                param = new PointParameter(PointParameterType.DEGREE, param_value, lenght, 0, false);
            }
            else
            {
                prefix = xmlBasics["prefix"].Value;
                // GetPointParameterType throws on any letter it does not know, which aborts the
                // whole load.
                var parameterType = GetPointParameterType(xmlParameters["type"].Value);
                var delta = AppSettings.GetDoubleFromString(xmlParameters["delta"].Value);
                // Files without this attribute read as false.
                var deltahor = xmlParameters["useDeltaHorizontally"] != null 
                    && BoolFromString(xmlParameters["useDeltaHorizontally"].Value);


                switch (parameterType)
                {
                    case PointParameterType.ONE_N:
                    case PointParameterType.N_ONE:
                    case PointParameterType.DEGREE:
                    case PointParameterType.PERCENT:
                        {
                            var param_value = AppSettings.GetDoubleFromString(xmlParameters["value"].Value);
                            var lenght = AppSettings.GetDoubleFromString(xmlParameters["lenght"].Value);
                            param = new PointParameter(parameterType, param_value, lenght, delta, deltahor);
                            break;
                        }
                    case PointParameterType.SLOPE_POINTS:
                        {
                            var use_slope_lenght = BoolFromString(xmlParameters["useSlopeLenght"].Value);
                            // When the slope length is used, the lenght attribute is not read at
                            // all and 0 is passed. This matches writePoint, which omits it in that
                            // case.
                            var lenght = use_slope_lenght ? 0 : AppSettings.GetDoubleFromString(xmlParameters["lenght"].Value);
                            var slp_start = xmlParameters["startPoint"].Value;
                            var slp_end = xmlParameters["endPoint"].Value;
                            param = new PointParameter(slp_start, slp_end, use_slope_lenght, lenght, delta, deltahor);
                            break;
                        }
                    case PointParameterType.SLOPE_LINE:
                        {
                            var use_slope_lenght = BoolFromString(xmlParameters["useSlopeLenght"].Value);
                            var lenght = use_slope_lenght ? 0 : AppSettings.GetDoubleFromString(xmlParameters["lenght"].Value);
                            var slp_line = xmlParameters["slopeLine"].Value;
                            param = new PointParameter(slp_line, use_slope_lenght, lenght, delta, deltahor);
                            break;
                        }
                        
                }

                //the rest is for condition
                con = null;

                // The condition child is optional; without it the point gets no PointCondition.
                XmlNode xmlCondition = node.SelectSingleNode("condition");
                if (xmlCondition != null)
                {
                    XmlAttributeCollection xmlCons = xmlCondition.Attributes;
                    string nameCons = xmlCons["name"].Value;
                    double valueCons = AppSettings.GetDoubleFromString(xmlCons["value"].Value);
                    double lenghtCons = AppSettings.GetDoubleFromString(xmlCons["lenght"].Value);
                    con = new PointCondition(nameCons, lenghtCons, valueCons, true);

                    // Pulls the full condition definition with this name and side from the stored
                    // CONDITIONS section, so this only works while nodeConditions is set.
                    addCondition(nameCons, side);
                }
            }

            PointData pd = new PointData
            {
                Name = name,
                Prefix = prefix,
                Side = side,
                FromPoint = from,
                Parameter = param,
                MyCondition = con
            };

            return pd;
        }
        
        protected void addLine(XmlNode node)
        {
            bool draw = true;
            bool label = true;
            // Lines carry no prefix or condition, only their two end point names and the display
            // flags.
            LineData data = readLineXml(node, out draw, out label);

            Action.CreateAction(ActionType.ADD, ActionCategory.LINE, data).Execute();

            if (!(draw & label)) MyStation.LineDrawLabelChanged(MyStation.GetLineForEdit(data.Name, data.Side).MyId, draw, label);
        }

        /// <summary>
        /// The start and end attributes are stored as point names; they are passed to the action
        /// as-is, without being resolved here.
        /// </summary>
        private LineData readLineXml(XmlNode node, out bool draw, out bool label)
        {
            string name;
            DisplaySide side;

            XmlAttributeCollection xmlBasics = node["basic"].Attributes;
            name = xmlBasics["name"].Value;
            side = SideFromString(xmlBasics["side"].Value);
            draw = BoolFromString(xmlBasics["draw"].Value);
            label = BoolFromString(xmlBasics["label"].Value);


            XmlAttributeCollection xmlPoints = node["points"].Attributes;
            string start = xmlPoints["start"].Value;
            string end = xmlPoints["end"].Value;
            
            LineData ld = new LineData
            {
                Name = name,
                Side = side,
                StartPoint = start,
                EndPoint = end
            };

            return ld;
        }

        /// <summary>
        /// An arc shares its name and side with a point. When either flag is false, both the arc
        /// and that point receive the same draw and label values.
        /// </summary>
        protected void addArc(XmlNode node)
        {
            bool draw = true;
            bool label = true;
            ArcData data = readArcXml(node, out draw, out label);

            Action.CreateAction(ActionType.ADD, ActionCategory.ARC, data).Execute();

            if (!(draw & label))
            {
                MyStation.ArcDrawLabelChanged(MyStation.GetArcForEdit(data.Name, data.Side).MyId, draw, label);
                MyStation.PointDrawLabelChanged(MyStation.GetPointForEdit(data.Name, data.Side).MyId, draw, label);
            }
        }
        /// <summary>
        /// EDIT counterpart of addArc, applying the flags the same way.
        /// </summary>
        protected void editArc(XmlNode node)
        {
            bool draw = true;
            bool label = true;
            ArcData data = readArcXml(node, out draw, out label);

            Action.CreateAction(ActionType.EDIT, ActionCategory.ARC, data).Execute();

            if (!(draw & label)) 
            {
                MyStation.ArcDrawLabelChanged(MyStation.GetArcForEdit(data.Name, data.Side).MyId, draw, label);
                MyStation.PointDrawLabelChanged(MyStation.GetPointForEdit(data.Name, data.Side).MyId, draw, label);
            }


        }
        
        /// <summary>
        /// numberOfPoints must parse as an integer, while the prefix is optional and becomes empty
        /// when absent. The shape comes from a lenght child if there is one, otherwise from a
        /// required angle child; with neither, the method throws.
        /// </summary>
        private ArcData readArcXml(XmlNode node, out bool draw, out bool label)
        {

            string name;
            string prefix = "";
            DisplaySide side;
            string from;
            int number_of_points;

            
            XmlAttributeCollection xmlBasics = node["basic"].Attributes;
            name = xmlBasics["name"].Value;
            side = SideFromString(xmlBasics["side"].Value);
            from = xmlBasics["fromPoint"].Value;
            draw = BoolFromString(xmlBasics["draw"].Value);
            label = BoolFromString(xmlBasics["label"].Value);
            number_of_points = int.Parse(xmlBasics["numberOfPoints"].Value);
            prefix = xmlBasics["prefix"]?.Value ?? "";


            IArcParameter param = null;
            //lenghtanddepth parameters
            XmlNode xmlLenghtNode = node.SelectSingleNode("lenght");
            if (xmlLenghtNode != null)
            {
                XmlAttributeCollection xmlLenght = xmlLenghtNode.Attributes;
                double lenght = AppSettings.GetDoubleFromString(xmlLenght["lenght"].Value);
                double depth = AppSettings.GetDoubleFromString(xmlLenght["depth"].Value);
                // The length and depth form, which writeArc produces when the arc reports exactly
                // two parameters.
                param = new ArcDepthParameters(lenght, depth, number_of_points);
            }
            else
            {
                //angleparameters
                XmlNode xmlAngleNode = node.SelectSingleNode("angle");
                if (xmlAngleNode == null) throw new Exception();

                XmlAttributeCollection xmlAngle = xmlAngleNode.Attributes;
                double radius = AppSettings.GetDoubleFromString(xmlAngle["radius"].Value);
                double sAngle = AppSettings.GetDoubleFromString(xmlAngle["startAngle"].Value);
                double eAngle = AppSettings.GetDoubleFromString(xmlAngle["endAngle"].Value);
                bool inBool = BoolFromString(xmlAngle["inverted"].Value);
                // Angles are read in degrees and the center is always (0, 0); inverted T gives a
                // CONVEX arc, and anything else gives CONCAVE.
                param = new ArcAngleParameters(radius, Angle.CreateFromDegrees(sAngle), Angle.CreateFromDegrees(eAngle), number_of_points, 
                    new Format066Holder.Point2D(0, 0), inBool ? ArcType.CONVEX : ArcType.CONCAVE);
            }


            ArcData ad = new ArcData
            {
                Name = name,
                Prefix = prefix,
                Side = side,
                FromPoint = from,
                NumberOfPoints = number_of_points,
                Parameter = param
            };

            return ad;
        }

        protected void addPolyline(XmlNode node)
        {
            bool draw = true;
            bool label = true;
            PolylineData data = readPolylineXml(node, out draw, out label);

            Action.CreateAction(ActionType.ADD, ActionCategory.POLYLINE, data).Execute();

            // Polylines are looked up by name alone, because they have no side.
            if (!(draw & label)) MyStation.PolylineDrawLabelChanged(MyStation.GetPolylineForEdit(data.Name).MyId, draw, label);
        }

        /// <summary>
        /// EDIT counterpart of addPolyline.
        /// </summary>
        protected void editPolyline(XmlNode node)
        {
            bool draw = true;
            bool label = true;
            PolylineData data = readPolylineXml(node, out draw, out label);

            Action.CreateAction(ActionType.EDIT, ActionCategory.POLYLINE, data).Execute();

            if (!(draw & label))
                MyStation.PolylineDrawLabelChanged(MyStation.GetPolylineForEdit(data.Name).MyId, draw, label);
        }

        /// <summary>
        /// Each object element becomes an ID in the current station, built from MyStation's axis
        /// and station ids plus the object's name and side. The file order is kept as the
        /// polyline's object order.
        /// </summary>
        private PolylineData readPolylineXml(XmlNode node, out bool draw, out bool label)
        {
            //BASIC
            XmlAttributeCollection xmlBasics = node["basic"].Attributes;
            string name = xmlBasics["name"].Value;
            // The levelline must parse as an integer, or the load fails.
            int levelline = int.Parse(xmlBasics["levelline"].Value);
            draw = BoolFromString(xmlBasics["draw"].Value);
            label = BoolFromString(xmlBasics["label"].Value);

            //OBJECTS
            XmlNodeList xmlObjectsList = node.SelectNodes("object");
            var objects = new List<ID>(xmlObjectsList.Count);

            foreach (XmlNode xmlObject in xmlObjectsList)
            {
                XmlAttributeCollection xmlObj = xmlObject.Attributes;
                string objName = xmlObj["name"].Value;

                DisplaySide objSide = SideFromString(xmlObj["side"].Value);

                // The file stores only name and side; the axis and station come from MyStation, so
                // the same file can be loaded into a different station.
                ID objId = new ID(MyStation.MyID.AxisID, MyStation.MyID.StationId, objName, objSide);
                objects.Add(objId);

            }


            PolylineData pd = new PolylineData
            {
                Name = name,
                LevellineNumber = levelline,
                ListOfObjects = objects
            };

            return pd;
        }

        //TOOLS

        protected DisplaySide SideFromString(string s)
        {
            // "A" and "M" both read as MIDDLE, but SideToString writes only "A". Any other string
            // throws, which LoadConstruction turns into the invalid construction message.
            switch (s)
            {
                case "R": return DisplaySide.RIGHT;
                case "L": return DisplaySide.LEFT;
                case "A":
                case "M":
                    return DisplaySide.MIDDLE;
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Inverse of SideFromString, used for every side attribute that is saved.
        /// </summary>
        protected string SideToString(DisplaySide side)
        {
            switch (side)
            {
                case DisplaySide.LEFT: return "L";
                case DisplaySide.MIDDLE: return "A";
                case DisplaySide.RIGHT: return "R";
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Letters mean something different here than in side attributes: "L" is SLOPE_LINE, not
        /// LEFT.
        /// </summary>
        protected PointParameterType GetPointParameterType(string s)
        {
            switch (s)
            {
                case "1": return PointParameterType.ONE_N;
                case "N": return PointParameterType.N_ONE;
                case "D": return PointParameterType.DEGREE;
                case "%": return PointParameterType.PERCENT;
                case "P": return PointParameterType.SLOPE_POINTS;
                case "L": return PointParameterType.SLOPE_LINE;
                default:
                    throw new Exception();
            }
        }

        /// <summary>
        /// Inverse of GetPointParameterType, so each type survives a save and load unchanged.
        /// </summary>
        protected string SetPointParameterType(PointParameterType type)
        {
            switch (type)
            {
                case PointParameterType.ONE_N: return "1";
                case PointParameterType.N_ONE: return "N";
                case PointParameterType.DEGREE: return "D";
                case PointParameterType.PERCENT: return "%";
                case PointParameterType.SLOPE_POINTS: return "P";
                case PointParameterType.SLOPE_LINE: return "L";
                default:
                    throw new Exception();
            }
        }


        //CONDITION 

        protected virtual void addCondition(string name, DisplaySide side)
        {
            // Scans every CONDITION entry and passes each one whose name and side match. Repeated
            // entries are harmless, because addCondition(XmlNode) skips a condition that already
            // exists.
            foreach (XmlNode node in nodeConditions.ChildNodes)
            {
                XmlAttributeCollection xmlBasics = node["basic"].Attributes;
                string con_name = xmlBasics["name"].Value;

                if (con_name != name) continue;

                DisplaySide con_side = SideFromString(xmlBasics["side"].Value);

                if (con_side != side) continue;

                addCondition(node);
            }
        }

        /// <summary>
        /// Applies a condition element as an EDIT, with no humus line or existence check.
        /// </summary>
        protected void editCondition(XmlNode node)
        {
            ConditionData data = readConditionXml(node);

            Action.CreateAction(ActionType.EDIT, ActionCategory.CONDITION, data).Execute();
        }
        protected void addCondition(XmlNode node)
        {
            ConditionData data = readConditionXml(node);

            //checking if the humusline is used in condition
            if ((data.FirstPoint == "HumusLine" || data.SecondPoint == "HumusLine") && !Level.IsHumusLineSet)
            {
                // Creates the humus line once, with the default offset, before the condition that
                // compares against it is added. This happens only while Level.IsHumusLineSet
                // reports it is not set.
                Action.CreateAction(ActionType.CREATE, ActionCategory.HUMUSLINE, new OtherActionData<double>(DefaultValues.HumusLineOffset)).Execute();
            }

            // A condition shared by several points is added only the first time, because existence
            // is checked by name and side.
            if (!Conditions.Instance.DoesConditionExist(data.Name, data.Side)) Action.CreateAction(ActionType.ADD, ActionCategory.CONDITION, data).Execute();
        }

        /// <summary>
        /// parameter accepts only "HEIGHT" and operation only the six comparison operators;
        /// anything else throws NotSupportedException. point1 and point2 are names, and may be
        /// "HumusLine".
        /// </summary>
        private ConditionData readConditionXml(XmlNode node)
        {
            //BASIC
            XmlAttributeCollection xmlBasics = node["basic"].Attributes;
            string name = xmlBasics["name"].Value;
            DisplaySide side = SideFromString(xmlBasics["side"].Value);

            //CONDITION

            XmlAttributeCollection xmlData = node["data"].Attributes;
            ComparingProperties parameter = ConditionComparingPropertiesFromString(xmlData["parameter"].Value);
            Operations operation = ConditionOperationsFromString(xmlData["operation"].Value);
            string point1 = xmlData["point1"].Value;
            string point2 = xmlData["point2"].Value;

            ConditionData data = new ConditionData
            {
                Name = name,
                Side = side,
                Properties = parameter,
                Operation = operation,
                FirstPoint = point1,
                SecondPoint = point2
            };

            return data;
        }


        //INTERSECTION_POINT
        protected virtual void addAllIntersectionPoints()
        {
            // Every entry in the INTERSECTION section is applied, whether or not any point refers
            // to it.
            foreach (XmlNode node in nodeIntersection.ChildNodes)
                addIntersectionPoint(node);
        }

        /// <summary>
        /// Parses every entry in the section, not only the matching ones, so a malformed entry
        /// anywhere throws even when another name is requested. Each match is added through an ADD
        /// action.
        /// </summary>
        protected void addIntersectionPoint(string name, DisplaySide side)
        {
            foreach (XmlNode node in nodeIntersection.ChildNodes)
            {
                var data = readIntersectionPointXml(node);

                if (name == data.Name && side == data.Side)
                    Action.CreateAction(ActionType.ADD, ActionCategory.INTERSECTION_POINT, data).Execute();
            }
        }

        /// <summary>
        /// Handles the humus line and skips an existing name and side, in the same way as
        /// addCondition(XmlNode).
        /// </summary>
        protected void addIntersectionPoint(XmlNode node)
        {
            var data = readIntersectionPointXml(node);

            //checking if the humusline is used in intersection
            if ((data.FirstLine == "HumusLine" || data.SecondLine == "HumusLine") && !Level.IsHumusLineSet)
            {
                Action.CreateAction(ActionType.CREATE, ActionCategory.HUMUSLINE, new OtherActionData<double>(DefaultValues.HumusLineOffset)).Execute();
            }

            if (!IntersectionPoints.Instance.DoesIntersectionPointExist(data.Name, data.Side)) Action.CreateAction(ActionType.ADD, ActionCategory.INTERSECTION_POINT, data).Execute();
        }

        /// <summary>
        /// Applies an intersection element as an EDIT action.
        /// </summary>
        protected void editIntersectionPoint(XmlNode node)
        {
            var data = readIntersectionPointXml(node);

            Action.CreateAction(ActionType.EDIT, ActionCategory.INTERSECTION_POINT, data).Execute();
        }

        /// <summary>
        /// first and second are the names of the two lines that cross, and may be "HumusLine".
        /// </summary>
        private IntersectionPointData readIntersectionPointXml(XmlNode node)
        {
            //BASIC
            XmlAttributeCollection xmlBasics = node["basic"].Attributes;
            string name = xmlBasics["name"].Value;
            DisplaySide side = SideFromString(xmlBasics["side"].Value);

            XmlAttributeCollection xmlLines = node["lines"].Attributes;
            string line1 = xmlLines["first"].Value;
            string line2 = xmlLines["second"].Value;


            var data = new IntersectionPointData
            {
                Name = name,
                Side = side,
                FirstLine = line1,
                SecondLine = line2
            };

            return data;

        }


        //SAVINGS

        public void SaveConstruction(string fileName)
        {
            // XmlTextWriter writes forward only, and the using block closes the file. This is why
            // conditions and intersections are gathered into lists first and written in their own
            // sections after CONSTRUCTION.
            using (XmlTextWriter writer = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 1;
                writer.IndentChar = '\t';
                writer.WriteStartDocument();
                writer.WriteComment("IMPORTANT Avoid editing this document, especially names of objects, because program can crash! ");
                writer.WriteStartElement("PROFILER");
                string suberVersion = Program.Version;
                // The file is stamped with the running program's version, not with the version of
                // any file loaded earlier.
                writer.WriteAttributeString("version", suberVersion);

                var conditions = new List<ConditionSingle>();
                var ints = new List<IntersectionPointSingle>();

                //construction save
                writer.WriteStartElement("CONSTRUCTION");
                    var points = MyStation.GetAllPoints();
                    // Lines already written ahead of the points that use them, so the line loop
                    // below can avoid writing them again.
                    var linesWrote = new List<ID>();
                    int amount = 0;

                    foreach (var point in points)
                    {
                        // Points with these three names are never written, so reloading a saved
                        // file never adds them through addPoint.
                        if (point.Name == "A" || point.Name == "L" || point.Name == "R") continue;
                        amount++;

                        if (point.ParameterType == PointParameterType.SLOPE_LINE)
                        {
                            // A slope line other than the two default lines is written before the
                            // point that slopes from it. On reload the line is then added before
                            // that point.
                            if (point.SlopeFrom[0] != BasicObjectsNames.DefaultLAName && point.SlopeFrom[0] != BasicObjectsNames.DefaultRAName)
                            {
                                var line = MyStation.GetLineForEdit(point.SlopeFrom[0], point.Side);
                                if (!linesWrote.Contains(line.MyId))
                                {
                                    linesWrote.Add(line.MyId);
                                    writeLine(line, writer);
                                }
                                amount++;
                            }
                        }

                        // Arc points are saved as an ARC element instead of a POINT element; the
                        // arc's own point is handled through the arc when the file is loaded.
                        if (point.IsArc)
                        {
                            var arc = MyStation.GetArcForEdit(point.Name, point.Side);
                            writeArc(arc, writer);
                        }
                        else
                        {
                            if (point.IsIntersectionPoint)
                            {
                                var intersection = IntersectionPoints.Instance.GetIntersectionPoint(point.Name, point.Side);
                                // Each crossing line that is not a main levelline is written ahead
                                // of the intersection point, and only once across all points.
                                if (!intersection.IsFirstLineMainLevelline)
                                {
                                    var line = MyStation.GetLineForEdit(intersection.firstLine, intersection.side).MyId;
                                    if (!linesWrote.Contains(line))
                                    {
                                        linesWrote.Add(line);
                                        writeLine(MyStation.GetLineForEdit(line.ObjectName, line.ObjectSide), writer);
                                    }
                                }
                                if (!intersection.IsSecondLineMainLevelline)
                                {
                                    var line = MyStation.GetLineForEdit(intersection.secondLine, intersection.side).MyId;
                                    if (!linesWrote.Contains(line))
                                    {
                                        linesWrote.Add(line);
                                        writeLine(MyStation.GetLineForEdit(line.ObjectName, line.ObjectSide), writer);
                                    }
                                }

                                // Collected for the INTERSECTION section; on load every collected
                                // entry is added by addAllIntersectionPoints.
                                ints.Add(IntersectionPoints.Instance.GetIntersectionPoint(point.Name, point.Side));
                            }
                            
                            // A condition used by several points is collected once per point; on
                            // load the duplicates are skipped by the existence check.
                            if (point.UseCondition) conditions.Add(Conditions.Instance.GetCondition(point.ConditionName, point.Side));
                                                      
                            writePoint(point, writer);
                        }

                    }


                    // Lines not yet written are written here; the default left and right lines are
                    // skipped.
                    var lines = MyStation.GetAllLines();

                    foreach (var line in lines)
                    {
                        if (line.Name == BasicObjectsNames.DefaultLAName || line.Name == BasicObjectsNames.DefaultRAName) continue;
                        amount++;
                        // A line already written ahead of a point is removed from the list rather
                        // than written again. For example, slope line X written before its point
                        // is found here and skipped.
                        if (linesWrote.Contains(line.MyId)) linesWrote.Remove(line.MyId);
                        else writeLine(line, writer);
                    }

                    // Polylines come last, after every point and line they may list as objects.
                    var plines = MyStation.GetAllPolylines();

                    foreach (var pline in plines)
                    {
                        amount++;
                        writePolyline(pline, writer);
                    }

                    writer.WriteEndElement();


                //conditions save
                writer.WriteStartElement("CONDITIONS");
                    // Written after CONSTRUCTION to match the position LoadConstruction expects
                    // for the conditions section.
                    foreach (var con in conditions)
                        writeCondition(con, writer);

                    writer.WriteEndElement();

                
                //intersection save
                writer.WriteStartElement("INTERSECTION");
                    // Third section, matching the position LoadConstruction reads as the
                    // intersection section.
                    foreach (var inter in ints)
                        writeIntersectionPoint(inter, writer);

                    writer.WriteEndElement();
                



                writer.WriteEndElement();
                writer.WriteEndDocument();

            }
        }

        /// <summary>
        /// Writes the layout that readPointXml parses. A middle point's value is written as it
        /// stands, but only its sign matters when it is read back.
        /// </summary>
        protected void writePoint(IPointData data, XmlTextWriter writer)
        {
            writer.WriteStartElement("POINT");
            
            writer.WriteStartElement("basic");
            writer.WriteAttributeString("name", data.Name);
            writer.WriteAttributeString("side", SideToString(data.Side));
            writer.WriteAttributeString("fromPoint", data.FromPoint);
            // Middle points have no prefix, because readPointXml does not read one for them.
            if (data.Side != DisplaySide.MIDDLE) writer.WriteAttributeString("prefix", data.Prefix);
            writer.WriteAttributeString("draw", BoolToString(data.Drawed));
            writer.WriteAttributeString("label", BoolToString(data.Label));
            writer.WriteEndElement();
            writer.WriteStartElement("parameters");

            if (data.Side == DisplaySide.MIDDLE)
            {
                writer.WriteAttributeString("value", AppSettings.FormatDoubleForDisplay(data.ParameterValue));
                writer.WriteAttributeString("lenght", AppSettings.FormatDoubleForDisplay(data.ParameterLenght));
            }
            else
            {
                writer.WriteAttributeString("type", SetPointParameterType(data.ParameterType));

                switch (data.ParameterType)
                {
                    case PointParameterType.ONE_N:
                    case PointParameterType.N_ONE:
                    case PointParameterType.DEGREE:
                    case PointParameterType.PERCENT:
                        {
                            writer.WriteAttributeString("value", AppSettings.FormatDoubleForDisplay(data.ParameterValue));
                            writer.WriteAttributeString("lenght", AppSettings.FormatDoubleForDisplay(data.ParameterLenght));
                            break;
                        }
                    case PointParameterType.SLOPE_POINTS:
                    case PointParameterType.SLOPE_LINE:
                        {
                            if (data.ParameterType == PointParameterType.SLOPE_POINTS)
                            {
                                writer.WriteAttributeString("startPoint", data.SlopeFrom[0]);
                                writer.WriteAttributeString("endPoint", data.SlopeFrom[1]);
                            }
                            else
                                writer.WriteAttributeString("slopeLine", data.SlopeFrom[0]);

                            // The length is written only when the slope length is not used, since
                            // readPointXml reads it only in that case.
                            if (!data.UseSlopeLenght) writer.WriteAttributeString("lenght", AppSettings.FormatDoubleForDisplay(data.ParameterLenght));
                            writer.WriteAttributeString("useSlopeLenght", BoolToString(data.UseSlopeLenght));
                            break;
                        }

                }

                writer.WriteAttributeString("delta", AppSettings.FormatDoubleForDisplay(data.Delta));
                // Always written for non-middle points, so saved files never rely on the reader's
                // default of false.
                writer.WriteAttributeString("useDeltaHorizontally", BoolToString(data.UseDeltaHorizontaly));
            }
            writer.WriteEndElement();


            // The condition child is written only for points that use one; the definition itself
            // goes to the CONDITIONS section.
            if (data.UseCondition)
            {
                writer.WriteStartElement("condition");
                writer.WriteAttributeString("name", data.ConditionName);
                writer.WriteAttributeString("value", AppSettings.FormatDoubleForDisplay(data.ValueOfCondition));
                writer.WriteAttributeString("lenght", AppSettings.FormatDoubleForDisplay(data.LenghtOfCondition));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the layout that readLineXml parses: a basic element with name, side and flags,
        /// and a points element naming the two end points.
        /// </summary>
        protected void writeLine(ILineData data, XmlTextWriter writer)
        {
            writer.WriteStartElement("LINE");

            writer.WriteStartElement("basic");
            writer.WriteAttributeString("name", data.Name);
            writer.WriteAttributeString("side", SideToString(data.Side));
            writer.WriteAttributeString("draw", BoolToString(data.Drawed));
            writer.WriteAttributeString("label", BoolToString(data.Label));
            writer.WriteEndElement();

            
            writer.WriteStartElement("points");
            writer.WriteAttributeString("start", data.StartPoint);
            writer.WriteAttributeString("end", data.EndPoint);
            writer.WriteEndElement();


            writer.WriteEndElement();
        }
        /// <summary>
        /// Writes the layout that readArcXml parses. Two parameters produce the length and depth
        /// form. Any other count is treated as radius, start angle, end angle and an inverted flag,
        /// so at least four values are expected.
        /// </summary>
        protected void writeArc(IArcData data, XmlTextWriter writer)
        {
            writer.WriteStartElement("ARC");

            writer.WriteStartElement("basic");
            writer.WriteAttributeString("name", data.Name);
            writer.WriteAttributeString("side", SideToString(data.Side));
            writer.WriteAttributeString("fromPoint", data.StartPoint);
            writer.WriteAttributeString("prefix", data.Prefix);
            writer.WriteAttributeString("numberOfPoints", data.NumberOfPoints.ToString());
            writer.WriteAttributeString("draw", BoolToString(data.Drawed));
            writer.WriteAttributeString("label", BoolToString(data.Label));
            writer.WriteEndElement();


            double[] parameters =  data.Parameters;
            if (parameters.Length == 2)
            {
                writer.WriteStartElement("lenght");
                writer.WriteAttributeString("lenght", AppSettings.FormatDoubleForDisplay(parameters[0]));
                writer.WriteAttributeString("depth", AppSettings.FormatDoubleForDisplay(parameters[1]));
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("angle");
                writer.WriteAttributeString("radius", AppSettings.FormatDoubleForDisplay(parameters[0]));
                writer.WriteAttributeString("startAngle", AppSettings.FormatDoubleForDisplay(parameters[1]));
                writer.WriteAttributeString("endAngle", AppSettings.FormatDoubleForDisplay(parameters[2]));
                // A positive fourth parameter is saved as inverted T, which readArcXml turns into
                // a CONVEX arc.
                writer.WriteAttributeString("inverted", BoolToString(parameters[3] > 0));
                writer.WriteEndElement();
            }


            writer.WriteEndElement();

        }

        /// <summary>
        /// Each listed object is saved by name and side only; the axis and station ids are rebuilt
        /// from MyStation when the file is loaded.
        /// </summary>
        protected void writePolyline(IPolylineData data, XmlTextWriter writer)
        {
            writer.WriteStartElement("POLYLINE");

            writer.WriteStartElement("basic");
            writer.WriteAttributeString("name", data.Name);
            writer.WriteAttributeString("levelline", data.Level.ToString());
            writer.WriteAttributeString("draw", BoolToString(data.Drawed));
            writer.WriteAttributeString("label", BoolToString(data.Label));
            writer.WriteEndElement();


            foreach (var obj in data.Objects)
            {
                writer.WriteStartElement("object");
                writer.WriteAttributeString("name", obj.ObjectName);
                writer.WriteAttributeString("side", SideToString(obj.ObjectSide));
                writer.WriteEndElement();
            }


            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the layout that readConditionXml parses, converting the comparison and the
        /// operation to their text forms.
        /// </summary>
        protected void writeCondition(ConditionSingle data, XmlTextWriter writer)
        {
            writer.WriteStartElement("CONDITION");

            writer.WriteStartElement("basic");
            writer.WriteAttributeString("name", data.Name);
            writer.WriteAttributeString("side", SideToString(data.Side));
            writer.WriteEndElement();

            writer.WriteStartElement("data");
            writer.WriteAttributeString("parameter", ConditionComparingPropertiesToString(data.Comparing));
            writer.WriteAttributeString("operation", ConditionOperationsToString(data.Operation));
            writer.WriteAttributeString("point1", data.FirstPoint);
            writer.WriteAttributeString("point2", data.SecondPoint);
            writer.WriteEndElement();


            writer.WriteEndElement();
        }
        /// <summary>
        /// Child elements use the same INTERSECTION name as their section. Loading finds the
        /// section by position, so the shared name does not matter.
        /// </summary>
        protected void writeIntersectionPoint(IntersectionPoint.IntersectionPointSingle data, XmlTextWriter writer)
        {
            writer.WriteStartElement("INTERSECTION");

            writer.WriteStartElement("basic");
            writer.WriteAttributeString("name", data.Name);
            writer.WriteAttributeString("side", SideToString(data.Side));
            writer.WriteEndElement();

            writer.WriteStartElement("lines");
            writer.WriteAttributeString("first", data.firstLine);
            writer.WriteAttributeString("second", data.secondLine);
            writer.WriteEndElement();


            writer.WriteEndElement();
        }


        //OTHER TOOLS

        protected Enums.ComparingProperties ConditionComparingPropertiesFromString(string s)
        {
            // HEIGHT is the only comparing property this format supports; any other value throws.
            switch (s)
            {
                case "HEIGHT":
                    return Enums.ComparingProperties.HEIGHT;
                default:
                    throw new NotSupportedException();
            }
        }

        protected string ConditionComparingPropertiesToString(Enums.ComparingProperties p)
        {
            switch (p)
            {
                case Enums.ComparingProperties.HEIGHT:
                    return "HEIGHT";
                default:
                    throw new NotSupportedException();
            }
        }

        protected Enums.Operations ConditionOperationsFromString(string s)
        {
            // The operators are stored in their textual form, for example "<=" for LESS_EQUAL, and
            // ConditionOperationsToString below maps them back.
            switch (s)
            {
                case ">":
                    return Enums.Operations.GREATER;
                case ">=":
                    return Enums.Operations.GREATER_EQUAL;
                case "==":
                    return Enums.Operations.EQUAL;
                case "!=":
                    return Enums.Operations.NOT_EQUAL;
                case "<=":
                    return Enums.Operations.LESS_EQUAL;
                case "<":
                    return Enums.Operations.LESS;
                default:
                    throw new NotSupportedException();
            }
        }

        protected string ConditionOperationsToString(Enums.Operations o)
        {
            switch (o)
            {
                case Enums.Operations.GREATER:
                    return ">";
                case Enums.Operations.GREATER_EQUAL:
                    return ">=";
                case Enums.Operations.EQUAL:
                    return "==";
                case Enums.Operations.NOT_EQUAL:
                    return "!=";
                case Enums.Operations.LESS_EQUAL:
                    return "<=";
                case Enums.Operations.LESS:
                    return "<";
                default:
                    throw new NotSupportedException();
            }
        }


        /// <summary>
        /// Only exactly "T" is true: "F", "t", "true" and null all read as false.
        /// </summary>
        protected bool BoolFromString(string s) { return s == "T"; }
        /// <summary>
        /// Writes "T" or "F", which BoolFromString reads back unchanged.
        /// </summary>
        protected string BoolToString(bool b) { return b ? "T" : "F"; }



    }
}
