// Stand-in for the BricsCAD .NET API (TD_Mgd, Teigha.Runtime): commands, add-in entry, errors, classes.
using System;
using System.Collections.Generic;
using System.Linq;


namespace Teigha.Runtime
{
    [Flags]
    public enum CommandFlags { Modal = 0, Transparent = 1, UsePickSet = 2, Redraw = 4, NoPaperSpace = 8, NoTileMode = 16, NoInternalLock = 32, Session = 64, Interruptible = 128, NoHistory = 256, NoUndoMarker = 512, NoBlockEditor = 1024 }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public CommandMethodAttribute(string globalName, CommandFlags flags) : this(globalName) { Flags = flags; }
        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags) : this(globalName, flags) { GroupName = groupName; }
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags) : this(groupName, globalName, flags) { LocalizedNameId = localizedNameId; }
        public string GlobalName { get; }
        public string GroupName { get; }
        public string LocalizedNameId { get; }
        public CommandFlags Flags { get; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class CommandClassAttribute : Attribute { public CommandClassAttribute(Type t) { Type = t; } public Type Type { get; } }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class ExtensionApplicationAttribute : Attribute { public ExtensionApplicationAttribute(Type t) { Type = t; } public Type Type { get; } }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    public enum ErrorStatus { OK = 0, NotImplementedYet, InvalidInput, KeyNotFound, DuplicateKey, WasErased, NotOpenForWrite, NullObjectId, InvalidOpenState, NoActiveTransactions, FileNotFound, BadDwgFile, NonPlanarEntity, UserBreak, NullHandle, WrongDatabase, NotInDatabase, GeneralModelingFailure, InvalidIndex, HandleInUse, AlreadyInDb, NotApplicable, DegenerateGeometry, WasOpenForWrite }

    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(ErrorStatus status) : base(status.ToString()) { ErrorStatus = status; }
        public Exception(ErrorStatus status, string message) : base(message) { ErrorStatus = status; }
        public ErrorStatus ErrorStatus { get; }
    }

    public class DisposableWrapper : IDisposable
    {
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// This stub always gives IntPtr.Zero; the real wrapper returns the address of its native
        /// object.
        /// </summary>
        public IntPtr UnmanagedObject => IntPtr.Zero;
        public bool AutoDelete { get; set; } = true;
        /// <summary>
        /// Here Dispose only sets IsDisposed and calls OnDispose. No native object is freed and
        /// AutoDelete is never read, whereas the real wrapper deletes its native object when
        /// AutoDelete is set.
        /// </summary>
        public void Dispose() { if (IsDisposed) return; IsDisposed = true; OnDispose(); }
        protected virtual void OnDispose() { }
    }

    public class RXObject : DisposableWrapper
    {
        public virtual RXClass GetRXClass() => RXClass.GetClass(GetType());
        public virtual object Clone() => MemberwiseClone();
        public static RXClass GetClass(Type t) => RXClass.GetClass(t);
    }

    /// <summary>Overrules registered on a class take part for its objects while Overruling is on.</summary>
    public abstract class Overrule : RXObject
    {
        static readonly List<KeyValuePair<RXClass, Overrule>> registered = new List<KeyValuePair<RXClass, Overrule>>();
        public static bool Overruling { get; set; }
        public static void AddOverrule(RXClass targetClass, Overrule overrule, bool addAtLast)
            => registered.Insert(addAtLast ? registered.Count : 0, new KeyValuePair<RXClass, Overrule>(targetClass, overrule));
        public static void RemoveOverrule(RXClass targetClass, Overrule overrule) => registered.RemoveAll(x => x.Key == targetClass && x.Value == overrule);
        /// <summary>The first overrule of type T registered on the object's class or a base class.</summary>
        internal static T Find<T>(object o) where T : Overrule
            => Overruling ? registered.Where(x => x.Value is T && RXClass.GetClass(o.GetType()).IsDerivedFrom(x.Key)).Select(x => (T)x.Value).FirstOrDefault() : null;
    }

    public class RXClass
    {
        readonly Type type;
        RXClass(Type t) { type = t; }
        /// <summary>
        /// This stub builds a new RXClass on every call, where the real API returns the one
        /// registered class object. Here == and Equals compare the managed Type instead.
        /// </summary>
        public static RXClass GetClass(Type t) => new RXClass(t);
        public string Name => "AcDb" + type.Name;
        public string DxfName => Teigha.DatabaseServices.DxfNames.Of(type);
        public RXClass MyParent => type.BaseType == null ? null : new RXClass(type.BaseType);
        public bool IsDerivedFrom(RXClass other) => other.type.IsAssignableFrom(type);
        public Type ManagedType => type;
        public override bool Equals(object o) => o is RXClass c && c.type == type;
        public override int GetHashCode() => type.GetHashCode();
        public static bool operator ==(RXClass a, RXClass b) => Equals(a, b);
        public static bool operator !=(RXClass a, RXClass b) => !Equals(a, b);
    }
}
