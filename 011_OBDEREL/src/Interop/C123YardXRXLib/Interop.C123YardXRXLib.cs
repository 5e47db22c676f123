/*
 * Declares, for the runtime, the layout of a native COM library so that managed code can call it
 * directly: two IUnknown-based interfaces and one value type. Both interfaces are ComImport with
 * InterfaceIsIUnknown, so each call is bound by vtable slot position, and member order here must
 * match the native layout exactly. The gap members exist only to keep that order. Strings cross as
 * BSTRs and object returns arrive as VARIANTs. Counts and indices are 16-bit shorts, so callers
 * read a count and then address items by short index.
 */
namespace Interop.C123YardXRXLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Each member maps to one native vtable slot in declaration order, so inserting, removing or
    /// reordering a member moves every later call onto the wrong native method.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport, Guid("88E9B9E1-20DC-4D75-9422-38EC1E1CC317")]
    public interface I123QSectArea
    {
        /// <summary>
        /// For these vtable-bound calls the DispId is not used; the getter and setter take two
        /// consecutive slots, in the order the accessors are written.
        /// </summary>
        [DispId(0x60010000)]
        string AreaType { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x60010002)]
        double Area { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60010003)]
        double CenterX { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60010004)]
        double CenterY { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetActiveArea([In, MarshalAs(UnmanagedType.BStr)] string cAreaName);
        /// <summary>
        /// Comes back as a raw int, not a bool, so callers test it numerically, for example against
        /// zero.
        /// </summary>
        [DispId(0x60010006)]
        int IsClosed { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// The count is a short, so no more than 32767 vertices can be reported or addressed
        /// through this interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        short GetVertexCount();
        /// <summary>
        /// Maps an order index to coordinates plus the vertex's named index; InsertVertex,
        /// MoveVertexPosition and DeleteVertex take a named index, not an order index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetVertex([In] short iOrderIndex, out double pX, out double pY, out short pNamedIndex);
        [DispId(0x60010009)]
        double Length { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InsertVertex([In, MarshalAs(UnmanagedType.Struct)] object HWnd, [In] short iAfterNamedIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void MoveVertexPosition([In, MarshalAs(UnmanagedType.Struct)] object HWnd, [In] short iNamedIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteVertex([In] short iNamedVertex);
        [DispId(0x6001000D)]
        int Checked { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        /// <summary>
        /// A raw int result, read numerically like IsClosed and Checked.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int CanUpdateFromDwg();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateFromDwg();
    }

    /// <summary>
    /// Sequential layout with Pack=8 has to mirror the native struct. Five doubles fill offsets 0
    /// to 39, and the two ints take 40 to 47. The BSTR pointer sits at 48, giving a total size of
    /// 56 in both 32-bit and 64-bit processes. Changing field order or types breaks the match.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8), Guid("898321C3-CE06-4998-A98A-0E3B28BD389E")]
    public struct C123COMTerrainVertex
    {
        public double dX;
        public double dY;
        public double dZ;
        public double dStation;
        public double dOwnStation;
        /// <summary>
        /// Stored as 32-bit ints, so no bool conversion is applied; read and write them as numbers.
        /// </summary>
        public int bReal;
        public int bValid;
        /// <summary>
        /// The BSTR field makes the struct non-blittable, so the marshaller converts it on each
        /// transfer.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string cDescription;
    }

    /// <summary>
    /// The same slot-order rule as I123QSectArea applies here, including the three gap members that
    /// hold slots with no declared method.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport, Guid("63C043F9-46BE-4950-9F58-741D485044A5")]
    public interface I123AxisData
    {
        /// <summary>
        /// Returns a VARIANT as object whose runtime type is set by the native side, so callers
        /// must inspect or cast it; GetAssocQSects, GetAreaTypes, GetLengthTypes and the two
        /// borderline getters behave the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object GetValidObjects();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetActive([In] short iIndex);
        [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object GetAssocQSects();
        /// <summary>
        /// Reserves one vtable slot; removing it would shift GroupDescription and every later
        /// member onto the wrong native entry.
        /// </summary>
        void _VtblGap1_1();
        [DispId(0x60010004)]
        string GroupDescription { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object GetAreaTypes();
        /// <summary>
        /// Reserves one slot so that AddNullQSect keeps its native position.
        /// </summary>
        void _VtblGap2_1();
        [MethodImpl(MethodImplOptions.InternalCall)]
        short AddNullQSect([In] double dStation, [In, MarshalAs(UnmanagedType.BStr)] string bstrAreaType);
        /// <summary>
        /// Reserves one slot ahead of GetNullQSect2.
        /// </summary>
        void _VtblGap3_1();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNullQSect2([In] short iIndex, out double pStation, [MarshalAs(UnmanagedType.BStr)] out string bstrAreaType, out int pChecked, out double pCurve, out double pCenterX);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNullQSect([In] short iIndex, [In] double dStation, [In, MarshalAs(UnmanagedType.BStr)] string bstrAreaType, [In] int bChecked);
        [DispId(0x6001000B)]
        short NullQSectCount { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object GetLengthTypes();
        [DispId(0x6001000D)]
        short AccountPositionCount { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        short AddAccountPosition([In, MarshalAs(UnmanagedType.BStr)] string bstrPosition, [In, MarshalAs(UnmanagedType.BStr)] string bstrDescription);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAccountPosition([In] short iIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrPosition, [In, MarshalAs(UnmanagedType.BStr)] string bstrDescription);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAccountPosition([In] short iIndex, [MarshalAs(UnmanagedType.BStr)] out string bstrPosNr, [MarshalAs(UnmanagedType.BStr)] out string bstrDescr, out short pAreaTypeCount);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAccountPositionAreaType([In] short iIndex, [In] short iAreaIndex, [MarshalAs(UnmanagedType.BStr)] out string bstrAeraType, out short pSign, out double pWidth);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAccountPositionAreaType([In] short iIndex, [In] short iAreaIndex, [In] short iSign, [In] double dWidth);
        [MethodImpl(MethodImplOptions.InternalCall)]
        short AddAccountPositionAreaType([In] short iIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrAreaType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveAccountPositionAreaType([In] short iIndex, [In] short iAreaIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        double GetAreaTypeSum([In, MarshalAs(UnmanagedType.BStr)] string bstrAreaType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNullQSectStation([In] short iIndex, [In] double dStation);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNullQSectAreaType([In] short iIndex, [In, MarshalAs(UnmanagedType.BStr)] string bstrAreaType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNullQSectCurveData([In] short iIndex, [In] double dCurve, [In] double dCenterX);
        [DispId(0x60010019)]
        int Has2dData { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteNullQSect([In] short iIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteAccountPosition([In] short iIndex);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateREB21003([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateREB23003([In, MarshalAs(UnmanagedType.BStr)] string bstrFilename);
        [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object GetBorderlineAreaTypes();
        [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
        object GetBorderlineNumbers();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddBorderlineAreaType([In, MarshalAs(UnmanagedType.BStr)] string bstrAreaType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RenameBorderlineAreaType([In, MarshalAs(UnmanagedType.BStr)] string bstrOldType, [In, MarshalAs(UnmanagedType.BStr)] string bstrNew);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetBorderlineAreaTypeNumbers([In, MarshalAs(UnmanagedType.BStr)] string bstrAreaType, [MarshalAs(UnmanagedType.BStr)] out string bstrUpper, [MarshalAs(UnmanagedType.BStr)] out string bstrLower, [MarshalAs(UnmanagedType.BStr)] out string bstrLeft, [MarshalAs(UnmanagedType.BStr)] out string bstrRight);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetBorderlineAreaTypeNumbers([In, MarshalAs(UnmanagedType.BStr)] string bstrAreaType, [In, MarshalAs(UnmanagedType.BStr)] string bstrUpper, [In, MarshalAs(UnmanagedType.BStr)] string bstrLower, [In, MarshalAs(UnmanagedType.BStr)] string bstrLeft, [In, MarshalAs(UnmanagedType.BStr)] string bstrRight);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CheckAllQSectsWithBorderline([MarshalAs(UnmanagedType.BStr)] string bstrAreaType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveBorderlineAreaType([In, MarshalAs(UnmanagedType.BStr)] string bstrAreaType);
    }
}
