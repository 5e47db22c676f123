/*
 * Declares three COM interfaces that the program calls through their IUnknown vtables, so each
 * member's position, not its name, picks the native function it reaches. Placeholder methods fill
 * slots ahead of the used ones so later members land at the right offsets; adding, removing or
 * reordering any member shifts every call after it. Strings cross as BSTRs, and the two section
 * getters return VARIANTs as object.
 */
using System.Runtime.InteropServices;

namespace Interop.C123YardXRXLib
{
    /// <summary>
    /// The GUID must match the native interface ID, because a cast to this interface asks the COM
    /// object for it through QueryInterface.
    /// </summary>
    [ComImport, Guid("BABDEA21-E9E4-4752-85F5-03D78F395E4A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICo123App
    {
        // Vtable slot not used by this program
        void ReservedSlot1();

        void CallHelp([In] short iCommand);

        void BeginEditorCommand();

        // Vtable slots not used by this program
        void ReservedSlot2();
        void ReservedSlot3();

        void BreakCommand();
    }

    [ComImport, Guid("3B12D92F-2F5B-4FED-8FBA-2C000BC2A530")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public partial interface IDrawing
    {
        // Vtable slots not used by this program
        void ReservedSlot1();
        void ReservedSlot2();
        void ReservedSlot3();
        void ReservedSlot4();
        void ReservedSlot5();
        void ReservedSlot6();
        void ReservedSlot7();

        /// <summary>
        /// UnmanagedType.Struct on an object return marshals a VARIANT, so callers must check the
        /// runtime type of what comes back.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetLSects(); // variant

        [return: MarshalAs(UnmanagedType.Struct)]
        object GetQSects(); // variant
    }

    [ComImport, Guid("9020B411-9618-4E28-AB47-4F338C0B3A11")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface I123SectTableRow
    {
        /// <summary>
        /// Calls through an IUnknown-only interface ignore these DispId values; each property
        /// getter and setter takes its own vtable slot in declared order.
        /// </summary>
        [DispId(1610678272)] string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(1610678273)] short RowIndex { get; }
        
        [DispId(1610678274)] string Title
        {
            [return: MarshalAs(UnmanagedType.BStr)] get;
            [param: In, MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(1610678276)] string Description { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1610678277)] short Style
        {
            get;
            [param: In] set;
        }

        [DispId(1610678279)] int Draw { get; }

        void SetTableRow([In, MarshalAs(UnmanagedType.BStr)] string cRowName);

        [DispId(1610678281)] double Height 
        { 
            get; 
            [param: In] set; 
        }
        
        [DispId(1610678283)] short DataPrecision 
        { 
            get; 
            [param: In] set; 
        }

        [DispId(1610678285)] short TypeInt { get; }

        /// <summary>
        /// SetReasons takes the same eight values in the same order, so reading them here and
        /// writing them back keeps each one in its place.
        /// </summary>
        void GetReasons(out short piAllTerrains, out short piOwnTerrain, out short piOtherTerrains,
            out short piRegular, out short piCustom, out short piVisibilityMargins, out short piQSects, out short piGradient);

        void SetReasons([In] short iAllTerrains, [In] short iOwnTerrain, [In] short iOtherTerrains,
            [In] short iRegular, [In] short iCustom, [In] short iVisibilityMargins, [In] short iQSects, [In] short iGradient);

        [DispId(1610678288)] string OtherTerrainForHeightDiff 
        { 
            [return: MarshalAs(UnmanagedType.BStr)] get;
            [param: In, MarshalAs(UnmanagedType.BStr)] set;
        }
        
        [DispId(1610678290)] string BaseTerrain { [return: MarshalAs(UnmanagedType.BStr)] get; }

        void ExportRowData([In, MarshalAs(UnmanagedType.BStr)] string strFilename);

        /// <summary>
        /// SetHeightDiffDetails writes this same pair, sign first, then correction value.
        /// </summary>
        void GetHeightDiffDetails(out short piSign, out double pdCorrectionValue);

        void SetHeightDiffDetails([In] short iSign, [In] double dCorrectionValue);
    }
}
