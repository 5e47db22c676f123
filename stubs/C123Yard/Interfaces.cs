// Stand-in for the 123 CAD application's type library (C123YardXRXLib): the interfaces that 005,
// 011 and 028 call beyond 011's interop declarations, and the coclass interfaces ("new Co123Sect()").
// Plain .NET declarations; members as the callers use them.
using System.Runtime.InteropServices;

namespace Interop.C123YardXRXLib
{
    public struct C123COMPoint3d { public double dX; public double dY; public double dZ; }

    public enum dsMCSectionRowTypeEnum : short
    {
        ssMCSectionRowFixed = 1, ssMCSectionRowColour, ssMCSectionRowRigidity, ssMCSectionRowDynamic, ssMCSectionRowProfileStd,
        ssMCSectionRowProfile, ssMCSectionRowMarker, ssMCSectionRowSurface, ssMCSectionRowText, ssMCSectionRowLegend, ssMCSectionRowPartSpan
    }

    public partial interface IDrawing
    {
        object GetRoadAxes();
        object GetAreaProofViews();
        object GetSurfaces();
        object GetLayers();
        object GetLinetypes();
        object GetBlockDefs();
        object GetAttributeTagsOfBlock(string bstrBlock);
        int PickRoadAxis();
        int PickSurface();
        void LoadBlockDef(string bstrPath, out string bstrName);
        void LoadBlockDef2(string bstrName);
        short GetCurrentRoadAxisIndex();
        int GetCurrentAreaProofIndex();
        string PickBlockAttribute(string bstrBlock, string bstrAttr, object hWnd);
        int InsertLineOnBlocks(string bstrBlock, string bstrAttr, short iLineObject, string bstrLayer, string bstrLinetype, int bNewAtBreaks, int bNewAtAngle, double dAngleDeg, string bstrRangeBegin, string bstrRangeEnd);
        object GetLinesOverBlocksMessages();
        object GetBlockAttributeMultiples(string bstrBlock, string bstrAttr);
    }

    public interface I123RoadAxis
    {
        void SetActive(short iIndex);
        string Description { get; set; }
        string Name { get; set; }
        int SortIndex { get; set; }
        double CalcEdgeDistance { get; set; }
        short Draw2dEdge { get; set; }
        short Draw3dEdge { get; set; }
        short DrawGradientSpiders { get; set; }
        short CrossSlopeEditMode { get; set; }
        double StartStation { get; set; }
        double EndStation { get; }
        void Update();
        void ZoomExtents();
        void Erase();
        void Remove();
        short RoadWidthVertexCount(short iSide);
        void GetRoadWidthVertex(short iSide, short iIndex, out double dStation, out double dValue, out short iType, out int bError);
        void GetRoadWidthVertexError(short iSide, short iIndex, out int bError, out string bstrError);
        void SetRoadWidthVertex(short iSide, short iIndex, double dStation, double dValue, short iType, out short iNewIndex);
        short InsertRoadWidthVertex(short iSide, double dStation, double dValue, short iType);
        void EraseRoadWidthVertex(short iSide, short iIndex);
        double GetRoadWidthAt(short iSide, double dStation);
        void PickRoadWidthPolyline(object hWnd, short iSide);
        double PickStationSimple();
        void PickStation(object hWnd, out double dStation, out double dValue, out double dZ, out short iOutFlags, short iImportFlags, double dStationOld, double dValueOld);
        short CrossSlopeVertexCount(short iSide);
        void GetCrossSlopeVertex(short iSide, short iIndex, out double dStation, out double dValue);
        void SetCrossSlopeVertex(short iSide, short iIndex, double dStation, double dValue, out short iNewIndex);
        short InsertCrossSlopeVertex(short iSide, double dStation, double dValue);
        void EraseCrossSlopeVertex(short iSide, short iIndex);
        void PickCrossSlopeStation(object hWnd, out double dStation, out double dValue, out double dZ, out short iOutFlags, short iImportFlags, double dStationOld, double dValueOld);
        void SynchronizeCrossSlope(short iSide);
        void AddCrossSlopeWedges();
        void EraseCrossSlopeWedges();
        void MoveGradientSpiders();
        double GetXat(double dStation);
        double GetYat(double dStation);
        double GetZat(double dStation);
        void GetVisibiltyMargins(out double dStart, out double dEnd);
        void SetAppletName(short iApplet, string bstrName);
        void RemoveApplet(short iApplet);
        object GetApplets();
    }

    public interface I123AreaProof
    {
        void SetActive(short iIndex);
        string Description { get; set; }
        void Update();
        void Erase();
        void ZoomExtents();
        double AreaValue { get; }
        double PerimeterValue { get; }
        short AreaValueDecimals { get; set; }
        short PerimeterValueDecimals { get; set; }
        short VertexDecimals { get; set; }
        string AreaValuePrefix { get; set; }
        string AreaValueSuffix { get; set; }
        string PerimeterValuePrefix { get; set; }
        string PerimeterValueSuffix { get; set; }
        short Closed { get; set; }
        short DrawDescription { get; set; }
        short DrawAreaValue { get; set; }
        short DrawPerimeterValue { get; set; }
        short DrawCenterOfGravity { get; set; }
        short DrawOrigin { get; set; }
        short DrawFrame { get; set; }
        short DrawTable { get; set; }
        short DrawVertices { get; set; }
        double FrameWidth { get; set; }
        int SortIndex { get; set; }
        int StartIndex { get; set; }
        int StartIndexOffset { get; }
        int VertexCount { get; }
        void GetVertex(int iIndex, out double dX, out double dY);
        void AddVertex(int iIndex);
        void RemoveVertex(int iIndex);
        void PickVertexPosition(int iIndex);
        void PickStartIndexVertex();
        void PickOrigin();
        void PickOriginMultiple(string bstrIndices);
        void PickPolyline();
        void MoveFrame();
        void WriteToFile(string bstrFile);
        void WriteToFileMultiple(string bstrIndices, string bstrFile);
    }

    public interface IQSectMultiInsert
    {
        int AxisIndex { get; set; }
        int Surface0Index { get; set; }
        int Surface1Index { get; set; }
        short UseSurface1 { get; set; }
        short Surface0Paralell { get; set; }
        short Surface1Paralell { get; set; }
        short FillRowsFirst { get; set; }
        short RowColSize { get; set; }
        double RowDistance { get; set; }
        double ColumnDistance { get; set; }
        double LeftWidth { get; set; }
        double RightWidth { get; set; }
        double Surface0ParalellDistance { get; set; }
        double Surface1ParalellDistance { get; set; }
        string Surface0BorderlineCode { get; set; }
        string Surface1BorderlineCode { get; set; }
        string Surface0ParalellBorderlineCode { get; set; }
        string Surface1ParalellBorderlineCode { get; set; }
        void ResetQSects();
        void AddQSect(string bstrDescription, double dStation);
        int GetQSectInsertCount();
        void GetQSect(int iIndex, out double dStation, out string bstrDescription);
    }

    public interface IAxisKote
    {
        void Reset();
        void SetAxisIndex(int iIndex);
        void SetGeometry(double[] arCoords);
        void SetBlock(string bstrBlock);
        void SetNumericAttr(int iType, string bstrAttr, string bstrPrefix, string bstrSuffix, int iPrecision);
        void SetDescr(string bstrAttr, string bstrValue);
        void SetDescrAttribute(string bstrAttr, string bstrPrefix, string bstrSuffix, int iStart);
        void SetActiveSpan(double dStart, double dEnd);
        void SetAlignToRoadHeight(int bAlign);
        void SetOffset(int iType, double d1, double d2, double d3);
        void SetRotation(double dRotation);
        void UseGeometryVertices();
        void UseGeometryInterval(double dInterval);
        void UseAxisInterval(double dInterval);
        void UseAxisPoints();
        void UseQSects();
        void UseGradientPoints();
        void UseAxisStations();
        int Go();
    }

    public interface IPolySeg
    {
        void Reset();
        void SetSource(int iPart, int iElement, int iTurn);
        void SetBlock(string bstrBlock);
        void SetNumericAttr(int iType, string bstrAttr, string bstrPrefix, string bstrSuffix, int iPrecision, int iSign, double dScale, double dCorrection);
        void SetDescr(string bstrAttr, string bstrValue);
        void SetNumberingAttribute(string bstrAttr, string bstrPrefix, string bstrSuffix, int iStart);
        void SetSpecialAttribute(string bstrAttr, string bstrText);
        void SetOffset(int iType, double d1, double d2, double d3);
        void SetRotation(double dRotation);
        int Go();
    }

    public interface I123SectTerrain
    {
        void SetTerrain(string bstrName);
        string Name { get; }
        string Description { get; set; }
        string BorderlineNumber { get; set; }
        string ParallelBorderlineNumber { get; set; }
        int OwnStation { get; set; }
        int Backwards { get; set; }
        int HasParallel { get; set; }
        int DrawPropsAtVertices { get; set; }
        int Sect2dBase { get; }
        int ThirdDimension { get; }
        double OwnStartStation { get; set; }
        double ParallelDistance { get; set; }
        short VertexCount { get; }
        C123COMTerrainVertex this[short iIndex] { get; }
        C123COMTerrainVertex get_Vertex(short iIndex);
        void UpdateVertex3d(short iIndex, double dX, double dY, double dZ);
        void InsertVertex(object HWnd, short iAfterIndex);
        void MoveVertexPosition(object HWnd, short iIndex);
        void DeleteVertex(short iIndex);
        double GetStationAt3d(ref C123COMPoint3d pt);
        double GetStationAsLSStation(double dStation);
    }

    public interface I123SectProp
    {
        void SetProp(string bstrName);
        double Station { get; set; }
        string Description { get; set; }
        string HeightReference { get; set; }
        double Height { get; set; }
        int DrawAtAxis { get; set; }
    }

    [ComImport, Guid("BABDEA21-E9E4-4752-85F5-03D78F395E4A"), CoClass(typeof(Co123AppClass))] public interface Co123App : ICo123App { }
    [ComImport, Guid("3B12D92F-2F5B-4FED-8FBA-2C000BC2A530"), CoClass(typeof(CoDwgClass))] public interface CoDwg : IDrawing { }
    [ComImport, Guid("C3211158-4454-46B0-BF6F-345E9E1F54E3"), CoClass(typeof(Co123SectClass))] public interface Co123Sect : I123Sect { }
    [ComImport, Guid("6F0C8E52-3C39-4E0B-9E55-0B9C3C6C1A01"), CoClass(typeof(Co123SectTerrainClass))] public interface Co123SectTerrain : I123SectTerrain { }
    [ComImport, Guid("9020B411-9618-4E28-AB47-4F338C0B3A11"), CoClass(typeof(Co123SectTableRowClass))] public interface Co123SectTableRow : I123SectTableRow { }
    [ComImport, Guid("6F0C8E52-3C39-4E0B-9E55-0B9C3C6C1A02"), CoClass(typeof(Co123SectPropClass))] public interface Co123SectProp : I123SectProp { }
    [ComImport, Guid("88E9B9E1-20DC-4D75-9422-38EC1E1CC317"), CoClass(typeof(Co123QSectAreaClass))] public interface Co123QSectArea : I123QSectArea { }
    [ComImport, Guid("63C043F9-46BE-4950-9F58-741D485044A5"), CoClass(typeof(Co123AxisDataClass))] public interface Co123AxisData : I123AxisData { }
}

namespace C123YardXRXLib
{
    /// <summary>Numeric attribute codes of polyline segment labels (IPolySeg.SetNumericAttr).</summary>
    public enum numAtType { Length = 2, LenXy = 2, LenXyz = 3, Slope = 4, DeltaZ = 5, Special = 6 }
}
