/*
 * Marks a station on the axis with a short tick line and three texts: the station length and the
 * parameter values on either side. The constructor only stores position, direction and number.
 * Draw is empty, so nothing appears until DrawFull places the objects and records each handle
 * value in lineId and the text ids. Delete erases the four objects whose handles DrawFull stored.
 * Each draw helper opens its own transaction on model space.
 */
using System;
using System.ComponentModel.Design;
using Utility;
using Teigha.DatabaseServices;
using Teigha.Geometry;


namespace Klotoida.Axis
{
    [Serializable]
    public class Node
    {
        public bool inverseDirection = false;

        public Point2d _point;
        public Vector2d direction;
        public int number;



        private Vector2d drawDir;

        public long lineId;
        public long textId;
        public long textIdAfter;
        public long textIdBefore;

        public double lastLenght = 0;

        public double length;
        public double leftVal;
        public double rightVal;

        public string leftPar;
        public string rightPar;

        public Node(Point2d endPoint2D, Vector2d vector2d , int num)
        {

            _point = endPoint2D;
            direction = vector2d;
            number = num;
            Draw();
        }

        public void Draw()
        {



        }

        public void DrawFull()
        {

            // Both vectors are normalised so the offsets are in drawing units. The tick runs 8
            // along the direction from the point. The station text starts 1 back along the
            // perpendicular and 10.5 along the direction. The two parameter texts sit 3.5 along
            // and 3 to either side of that start.
            drawDir = direction.GetPerpendicularVector();
            drawDir = drawDir.GetNormal();
            // This overwrites the direction field itself, so it stays unit length after the call.
            direction = direction.GetNormal();

            var lineStartPoint = _point - drawDir;
            var lineEndPoint = lineStartPoint + direction * 10.5;

            var lineEnd = _point + direction * 8;

            var pointAfter = lineStartPoint + direction * 3.5 + (drawDir) * 3;
            var pointBefore = lineStartPoint + direction * 3.5 + (-drawDir) * 3;

            // A value of zero prints as ∞ and any other value with three decimals: rightVal = 250
            // gives "= 250.000" after the name.
            String rightString = rightPar + " = " + (rightVal == 0 ? "∞" : rightVal.ToString("0.000"));
            String leftString = leftPar + " = " + (leftVal == 0 ? "∞" : leftVal.ToString("0.000"));

            // An empty parameter name blanks the whole string, though a text object is still
            // created for it below.
            if (leftPar == "") leftString = "";
            if (rightPar == "") rightString = "";

            lineId = drawLine(Helper.ToPoint3d_Em(_point), Helper.ToPoint3d_Em(lineEnd));
            // Numbers are formatted with the current culture, so commas are replaced to always
            // show a dot as the decimal separator.
            textId = drawText(length.ToString("0.000").Replace(",","."), Helper.ToPoint3d_Em(lineEndPoint), direction, "123_AX_Stationierung_Text_2", Teigha.Colors.Color.FromRgb(255, 0, 0));
            textIdAfter = drawText(rightString.Replace(",", "."), Helper.ToPoint3d_Em(pointAfter), direction, "123_AX_Radien_Text_2", Teigha.Colors.Color.FromRgb(0, 0, 255));
            textIdBefore = drawText(leftString.Replace(",", "."),Helper.ToPoint3d_Em(pointBefore), direction, "123_AX_Radien_Text_2", Teigha.Colors.Color.FromRgb(0, 0, 255));

        }

        public void Delete()
        {
            Helper.EraseObject(lineId);
            Helper.EraseObject(textId);
            Helper.EraseObject(textIdAfter);
            Helper.EraseObject(textIdBefore);
        }

        private long drawText(string text, Point3d textPoint, Vector2d direVector2D, string layerName, Teigha.Colors.Color color)
        {
            Database db = Helper.database;

            using (var tr = db.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl;
                acBlkTbl = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);


                BlockTableRecord acBlkTblRec;
                acBlkTblRec = (BlockTableRecord)tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                     OpenMode.ForWrite);


                var acText = new DBText();
                acText.Position = textPoint;
                acText.Height = 2;
                acText.TextString = text;
                // Rotating by the direction's angle makes the text run along the axis direction.
                acText.Rotation = direVector2D.Angle;
                acBlkTblRec.AppendEntity(acText);
                tr.AddNewlyCreatedDBObject(acText, true);
                Helper.CreateAndAssignALayer(layerName, color);
                acText.Layer = layerName;
                var acObjId = acText.ObjectId;

                tr.Commit();              
                // The ObjectId was captured before Commit, and its handle value is what callers
                // store for Delete.
                return  acObjId.Handle.Value;
            }
        }

        /// <summary>
        /// Always places the line on the same fixed layer, passing black to the layer call.
        /// </summary>
        private long drawLine(Point3d startPoint, Point3d endPoint)
        {
            Database acCurDb = Helper.database;
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {
                BlockTable acBlkTbl = (BlockTable)tr.GetObject(acCurDb.BlockTableId, OpenMode.ForRead);
                BlockTableRecord acBlkTblRec = (BlockTableRecord)tr.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                Line acLine = new Line(startPoint, endPoint);
                acBlkTblRec.AppendEntity(acLine);
                tr.AddNewlyCreatedDBObject(acLine, true);
                Helper.CreateAndAssignALayer("123_AX_Achse_2", Teigha.Colors.Color.FromRgb(0, 0, 0));
                acLine.Layer = "123_AX_Achse_2";

                var acObjId = acLine.ObjectId;
                tr.Commit();           
                return acObjId.Handle.Value;
            }
        }
    }
}
