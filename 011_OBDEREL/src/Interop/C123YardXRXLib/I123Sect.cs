/*
 * Declares the managed shape of a native COM interface so .NET code can call one of its objects
 * directly through the vtable. No member has a managed body. Each call is forwarded by the
 * runtime's COM interop layer, which turns strings into BSTRs and turns VARIANT results into
 * managed objects. Because the interface derives only from IUnknown, the position of each member
 * decides which native slot is invoked, and that includes the placeholder gap methods. The
 * declaration order is therefore the real contract, and the interface itself keeps no state
 * between calls.
 */
namespace Interop.C123YardXRXLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport together with the Guid tells the runtime that this type describes an existing COM
    /// interface. Casting a COM object to I123Sect makes the runtime issue a QueryInterface for
    /// this IID, and the cast fails with InvalidCastException if the object does not expose it.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("C3211158-4454-46B0-BF6F-345E9E1F54E3")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    
    public interface I123Sect {
        
        /// <summary>
        /// With an IUnknown-only interface the DispIds only label members, and the call itself goes
        /// through the vtable slot. The numbers still follow slot order, with one id per accessor:
        /// Description takes 1610678272 and 1610678273, GetTableRows is counted as 1610678274, and
        /// so VisibleRowCount lands on 1610678275.
        /// </summary>
        [DispIdAttribute(1610678272)]
        string Description {
            // The marshaler converts the BSTR that the getter returns into a managed string, so
            // callers never release native memory themselves.
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The [In] on the setter's value makes the string travel one way only, to the native
            // side.
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// MarshalAs Struct on an object return means the native side hands back a VARIANT. The
        /// marshaler maps it to the matching managed type, and VT_EMPTY becomes null, so callers
        /// must check the runtime type before casting.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object GetTableRows();

        /// <summary>
        /// This is a read-only 16-bit count. Reading it into an int widens it without loss.
        /// </summary>
        [DispIdAttribute(1610678275)]
        short VisibleRowCount {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }


        /// <summary>
        /// This placeholder keeps later members in their native slots, and the runtime reads the
        /// trailing 2 as the number of vtable slots to skip. The DispIds confirm the jump: they go
        /// from 1610678275 here to 1610678278 at SetTableRowDraw. Removing or moving this line
        /// shifts every following call onto a different native function.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void _VtblGap1_2();


        /// <summary>
        /// The second argument is a plain 32-bit int, not a bool, so whatever value the caller
        /// passes reaches the native side unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetTableRowDraw([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string cRowName, [InAttribute()] int bDraw);

        /// <summary>
        /// PreserveSig is not applied anywhere in this interface. A failing HRESULT from Update, or
        /// from any other member, is therefore thrown as an exception (usually COMException)
        /// instead of being returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Update();

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DuplicateRow([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string cRowName);

        /// <summary>
        /// Like GetTableRows, this returns a VARIANT converted to object. A SAFEARRAY inside it
        /// arrives as a managed array.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object GetTerrains();

        /// <summary>
        /// Read-write properties take two consecutive ids, getter first. ScaleValue takes
        /// 1610678282 and 1610678283, which is why RefHeight starts at 1610678284.
        /// </summary>
        [DispIdAttribute(1610678282)]
        double ScaleValue {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        [DispIdAttribute(1610678284)]
        double RefHeight {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// This property and VisibleEndStation expose only getters. Their ids, 1610678286 and
        /// 1610678287, sit back to back for that reason.
        /// </summary>
        [DispIdAttribute(1610678286)]
        double VisibleStartStation {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }

        [DispIdAttribute(1610678287)]
        double VisibleEndStation {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }

        [DispIdAttribute(1610678288)]
        double DescriptionLength {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        [DispIdAttribute(1610678290)]
        double TailLength {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }


        /// <summary>
        /// This gap skips one slot. TailLength ends at 1610678291, the gap takes 1610678292, and
        /// AddNewTerrain2 is counted as 1610678293.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void _VtblGap2_1();

        [return: MarshalAsAttribute(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string AddNewTerrain2();

        /// <summary>
        /// The name is sent as a BSTR; the managed declaration performs no check on it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveTerrain([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string cTerrainName);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetTerrainDescription([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string cTerrName, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string cDescription);

        /// <summary>
        /// Both doubles are passed by value in a single call, and nothing on the managed side
        /// compares dStart with dEnd.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetVisibilityMargins([InAttribute()] double dStart, [InAttribute()] double dEnd);

        [DispIdAttribute(1610678297)]
        string AssociatedAxisDescription {
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }


        /// <summary>
        /// This gap skips a single slot between AssociatedAxisDescription (1610678297) and
        /// AssociatedLSectDescription (1610678299).
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void _VtblGap3_1();

        [DispIdAttribute(1610678299)]
        string AssociatedLSectDescription {
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }

        [DispIdAttribute(1610678300)]
        double QSStation {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }


        /// <summary>
        /// This gap skips two slots. QSStation uses 1610678300 and 1610678301, the gap covers
        /// 1610678302 and 1610678303, and so PropDrawRules ends up at 1610678309 after the five
        /// members that follow.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void _VtblGap4_2();

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void MoveRow([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string cRowName, [InAttribute()] int bUp);

        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object GetCustomProps();

        /// <summary>
        /// The station goes in as a double by value, and the result comes back as a BSTR converted
        /// to a managed string.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string AddCustomProp([InAttribute()] double dStation);

        /// <summary>
        /// The window handle parameter is typed object and sent as a VARIANT, so the caller picks
        /// its variant type through the boxed managed type it passes; a boxed int, for example,
        /// goes out as VT_I4. The double result is the function's return value, separate from
        /// dOldStation, which is only an input.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double SelectStation([InAttribute()] [MarshalAsAttribute(UnmanagedType.Struct)] object HWnd, [InAttribute()] double dOldStation, [InAttribute()] int bShowRubber);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EraseCustomProp([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string bstrPropName);

        [DispIdAttribute(1610678309)]
        short PropDrawRules {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        [DispIdAttribute(1610678311)]
        double PropRegularDistance {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object GetAreas();


        /// <summary>
        /// This gap skips one slot. GetAreas is counted as 1610678313, the gap as 1610678314, and
        /// the numbering reaches Curve at 1610678318.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void _VtblGap5_1();

        [return: MarshalAsAttribute(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string AddNewArea2();

        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object GetAreaTypes();

        /// <summary>
        /// Both the argument and the result are BSTRs. The caller gets a managed string back, or
        /// null if the native side returns a null BSTR.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.BStr)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        string GetAreaOfType([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string cAreaType);

        [DispIdAttribute(1610678318)]
        double Curve {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        [DispIdAttribute(1610678320)]
        double AxisLineHeight {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ZoomExtents();

        /// <summary>
        /// This is declared as a 32-bit int, not a bool, so the native value passes through
        /// untouched in both directions.
        /// </summary>
        [DispIdAttribute(1610678322)]
        int DrawGradientChild {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// All four values come back through out parameters written by the native call, so the
        /// caller must supply variables for them. SetGradientMarginData takes the same four types
        /// in the same order, which allows values read here to be passed straight back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetGradientMarginData(out int bDrawL, out int bDrawR, out double dOffsetL, out double dOffsetR);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateGradientUserPoly();

        [DispIdAttribute(1610678326)]
        int HasGradient {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetGradientMarginData([InAttribute()] int bDrawL, [InAttribute()] int bDrawR, [InAttribute()] double dLeft, [InAttribute()] double dRight);

        /// <summary>
        /// The count is a 16-bit short, matching the short index that GetQSectLSectTerrain and the
        /// other index-taking members accept.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        short GetQSectLSectTerrainCount();

        /// <summary>
        /// A single call returns seven values for the entry chosen by iIndex, and the three strings
        /// arrive as BSTRs converted to managed strings. iIndex is not range-checked on the managed
        /// side, so an out-of-range value reaches the native code as is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetQSectLSectTerrain([InAttribute()] short iIndex, out short iLSect, [MarshalAsAttribute(UnmanagedType.BStr)] out string cTerrName, [MarshalAsAttribute(UnmanagedType.BStr)] out string cLSectDescr, [MarshalAsAttribute(UnmanagedType.BStr)] out string cTerrDescr, out int bDraw, out short iType, out double dParam);

        /// <summary>
        /// This accepts an index plus the terrain name and the last three values read by
        /// GetQSectLSectTerrain, with matching types (int, short, double).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetQSectLSectTerrain([InAttribute()] short iLSectIndex, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string sTerrName, [InAttribute()] int bDraw, [InAttribute()] short iType, [InAttribute()] double dParam);

        /// <summary>
        /// The property name is lower-case as declared. It is read-only and uses id 1610678331.
        /// </summary>
        [DispIdAttribute(1610678331)]
        short index {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Like the other read-write doubles here, this property uses two ids, 1610678332 and
        /// 1610678333, before HeightFactor at 1610678334.
        /// </summary>
        [DispIdAttribute(1610678332)]
        double ScaleFactor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        [DispIdAttribute(1610678334)]
        double HeightFactor {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// This returns a VARIANT converted to object; callers must test its runtime type before
        /// use.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object GetLengthTypes();

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveArea([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string bstrAreaName);

        /// <summary>
        /// The filename is passed as a BSTR exactly as given, without any managed path handling.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CreateAreaTextFile([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string bstrFilename);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int HasBorderlineArea([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string bstrAreaType);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double GetBorderlineArea([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string bstrAreaType);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double GetBorderlineCenter([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string bstrAreaType);

        /// <summary>
        /// IndexerName gives the accessors the names get_BorderlineChecked and
        /// set_BorderlineChecked, while C# callers still write sect[areaType]. Every get and set
        /// sends the key as a BSTR along with the call. The indexer takes ids 1610678342 and
        /// 1610678343.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerNameAttribute("BorderlineChecked")]
        [DispIdAttribute(1610678342)]
        int this[[InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string bstrAreaType] {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// This parameter has no explicit [In], but a string passed by value is still marshaled in
        /// only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RebuildBorderlineArea([MarshalAsAttribute(UnmanagedType.BStr)] string bstrAreaType);

        /// <summary>
        /// SetActiveLSect and SetActiveQSect take a 16-bit index each and return nothing. The state
        /// they change can be read back only through members such as GetCurrentSectInfo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetActiveLSect([InAttribute()] short iIndex);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetActiveQSect([InAttribute()] short iIndex);

        /// <summary>
        /// Both results arrive as out parameters: a 16-bit index and a 32-bit int.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCurrentSectInfo(out short piIndex, out int pbLSect);

        [DispIdAttribute(1610678348)]
        int SortIndex {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// This returns a VARIANT converted to object, the same as the other Get methods that
        /// return object.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object GetCustomPropReferences();

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Erase();


        /// <summary>
        /// This gap skips three slots. Erase is counted as 1610678351, the gap covers 1610678352
        /// through 1610678354, and CanDuplicateRow follows at 1610678355.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void _VtblGap6_3();

        /// <summary>
        /// The result is the raw 32-bit value from the native call, returned as int and not
        /// converted to bool.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int CanDuplicateRow([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string terrainName);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int CanUserChangeRowHeight([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string terrainName);


        /// <summary>
        /// This gap skips fourteen slots. CanUserChangeRowHeight is counted as 1610678356, the gap
        /// covers 1610678357 through 1610678370, and HasAxisDescription lands on 1610678371, which
        /// matches its DispId.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialNameAttribute()]
        void _VtblGap7_14();

        /// <summary>
        /// This is a read-write 32-bit int, not a bool, and it uses ids 1610678371 and 1610678372.
        /// </summary>
        [DispIdAttribute(1610678371)]
        int HasAxisDescription {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// This is the last declared slot, with ids 1610678373 and 1610678374. Members added after
        /// it leave every earlier slot where it is, whereas an insertion anywhere above shifts all
        /// the calls that follow.
        /// </summary>
        [DispIdAttribute(1610678373)]
        double AxisDescriptionTextHeight {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [param: InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
    }
}
