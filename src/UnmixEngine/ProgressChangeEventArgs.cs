/*
 * Wraps a native object that MediaExporter passes to ProgressChanged handlers, carrying an int
 * progress value and an ExporterState. There is no public constructor. Instances come from FromAbi
 * or the internal constructor, which query an existing native reference for
 * IProgressChangeEventArgs. Both properties read the native object on each access. Equality,
 * hashing and COM interface queries follow the native pointer held in _inner.
 */
#pragma warning disable 0108

#nullable enable

namespace UnmixEngine
{
    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    [global::WinRT.ProjectedRuntimeClass(typeof(global::UnmixEngine.IProgressChangeEventArgs))]
    [global::WinRT.WindowsRuntimeHelperType(typeof(global::ABI.UnmixEngine.ProgressChangeEventArgs))]
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    public sealed partial class ProgressChangeEventArgs : global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable    {
        /// <summary>
        /// Reference to the native object as IProgressChangeEventArgs. It is set once by the
        /// internal constructor.
        /// </summary>
        private readonly global::WinRT.IObjectReference? _inner = null;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>? _queryInterfaceCache;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>? _additionalTypeData;
        /// <summary>
        /// Interface ID that the internal constructor queries for.
        /// </summary>
        private static readonly global::System.Guid _IID = new(global::ABI.UnmixEngine.InterfaceIds.ForProgressChangeEventArgs());

        /// <summary>
        /// Falls back to NativeObject when _inner is null. That property also returns _inner.
        /// </summary>
        private global::System.IntPtr ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        private global::WinRT.IObjectReference _objRef_global__UnmixEngine_IProgressChangeEventArgs => _inner ?? ((global::WinRT.IWinRTObject)this).NativeObject;
        private global::UnmixEngine.IProgressChangeEventArgs? _default => null;
        /// <summary>
        /// A zero pointer gives null. Any other pointer is resolved to a wrapper by
        /// MarshalInspectable.
        /// </summary>
        public static global::UnmixEngine.ProgressChangeEventArgs FromAbi(global::System.IntPtr thisPtr) => thisPtr == (global::System.IntPtr)0 ? null : global::WinRT.MarshalInspectable<global::UnmixEngine.ProgressChangeEventArgs>.FromAbi(thisPtr);

        /// <summary>
        /// The only constructor. It queries an existing reference for IProgressChangeEventArgs and
        /// stores the result, and does not register the wrapper.
        /// </summary>
        internal ProgressChangeEventArgs(global::WinRT.IObjectReference objRef)
        {
            _inner = objRef.As(_IID);
        }

        /// <summary>
        /// Equal when both wrap the same native pointer, with null counted as IntPtr.Zero. Two
        /// different managed wrappers for one native object therefore compare equal.
        /// </summary>
        public static bool operator ==(ProgressChangeEventArgs x, ProgressChangeEventArgs y) => (x?.ThisPtr ?? global::System.IntPtr.Zero) == (y?.ThisPtr ?? global::System.IntPtr.Zero);
        public static bool operator !=(ProgressChangeEventArgs x, ProgressChangeEventArgs y) => !(x == y);
        public bool Equals(ProgressChangeEventArgs other) => this == other;
        public override bool Equals(object obj) => obj is ProgressChangeEventArgs other && this == other;
        /// <summary>
        /// Hashes the same pointer that equality uses.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        /// <summary>
        /// _inner serves as the wrapped default interface and as IWinRTObject.NativeObject.
        /// </summary>
        private protected bool _hasWrappedDefaultInterface => true;
        private protected global::WinRT.IObjectReference _wrappedDefaultInterface => _inner!;
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => _hasWrappedDefaultInterface;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _wrappedDefaultInterface;

        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // Stores a new dictionary only while the field is null, so concurrent first reads
            // receive the same one. AdditionalTypeData below uses the same scheme.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new(), null);
            return _queryInterfaceCache;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new(), null);
            return _additionalTypeData;
        }
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>
        /// Returns false for every IID, so GetInterface never returns at its first check.
        /// </summary>
        private bool IsOverridableInterface(global::System.Guid iid)
        {
            return false;
        }

        /// <summary>
        /// Leaves IInspectable NotHandled and forwards any other IID to the native object. It
        /// returns Handled only when the native object supplies the interface.
        /// </summary>
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref global::System.Guid iid, out global::System.IntPtr ppv)
        {
            ppv = (global::System.IntPtr)0;
            if (IsOverridableInterface(iid))
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }

            if (iid == global::WinRT.Interop.IID.IID_IInspectable)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }

            // An HRESULT of zero or more means TryAs found the interface and set ppv.
            if (((global::WinRT.IWinRTObject)(this)).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }

            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }

        /// <summary>
        /// An int taken straight from the native object. Its scale and range are set on the native
        /// side, not here.
        /// </summary>
        public int Progress
        {
            get => global::ABI.UnmixEngine.IProgressChangeEventArgsMethods.get_Progress(_objRef_global__UnmixEngine_IProgressChangeEventArgs);
        }
        /// <summary>
        /// Native exporter state at the time of the read. Each access queries the native object
        /// again.
        /// </summary>
        public global::UnmixEngine.ExporterState State
        {
            get => global::ABI.UnmixEngine.IProgressChangeEventArgsMethods.get_State(_objRef_global__UnmixEngine_IProgressChangeEventArgs);
        }
    }
}
#pragma warning restore 0108
