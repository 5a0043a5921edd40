/*
 * Wraps a native object that carries a playback position to handlers of
 * MediaPlayer.PositionChanged. There is no public constructor. Instances come from FromAbi or the
 * internal constructor, which queries an existing native reference for IPositionChangeEventArgs.
 * Position is read from the native object on each access. Equality, hashing and COM interface
 * queries all follow the native pointer held in _inner.
 */
#pragma warning disable 0108

#nullable enable

namespace UnmixEngine
{
    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    [global::WinRT.ProjectedRuntimeClass(typeof(global::UnmixEngine.IPositionChangeEventArgs))]
    [global::WinRT.WindowsRuntimeHelperType(typeof(global::ABI.UnmixEngine.PositionChangeEventArgs))]
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    public sealed partial class PositionChangeEventArgs : global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable    {
        /// <summary>
        /// Reference to the native object as IPositionChangeEventArgs. It is set once by the
        /// internal constructor.
        /// </summary>
        private readonly global::WinRT.IObjectReference? _inner = null;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>? _queryInterfaceCache;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>? _additionalTypeData;
        /// <summary>
        /// Interface ID that the internal constructor queries for.
        /// </summary>
        private static readonly global::System.Guid _IID = new(global::ABI.UnmixEngine.InterfaceIds.ForPositionChangeEventArgs());

        /// <summary>
        /// Falls back to NativeObject when _inner is null. That property also returns _inner.
        /// </summary>
        private global::System.IntPtr ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        private global::WinRT.IObjectReference _objRef_global__UnmixEngine_IPositionChangeEventArgs => _inner ?? ((global::WinRT.IWinRTObject)this).NativeObject;
        private global::UnmixEngine.IPositionChangeEventArgs? _default => null;
        /// <summary>
        /// A zero pointer gives null. Any other pointer is turned into a wrapper by
        /// MarshalInspectable.
        /// </summary>
        public static global::UnmixEngine.PositionChangeEventArgs FromAbi(global::System.IntPtr thisPtr) => thisPtr == (global::System.IntPtr)0 ? null : global::WinRT.MarshalInspectable<global::UnmixEngine.PositionChangeEventArgs>.FromAbi(thisPtr);

        /// <summary>
        /// The only constructor. It wraps an existing reference after querying it for
        /// IPositionChangeEventArgs, and does not register the wrapper.
        /// </summary>
        internal PositionChangeEventArgs(global::WinRT.IObjectReference objRef)
        {
            _inner = objRef.As(_IID);
        }

        /// <summary>
        /// Equal when both sides wrap the same native pointer, with null counted as IntPtr.Zero.
        /// Two nulls are therefore equal.
        /// </summary>
        public static bool operator ==(PositionChangeEventArgs x, PositionChangeEventArgs y) => (x?.ThisPtr ?? global::System.IntPtr.Zero) == (y?.ThisPtr ?? global::System.IntPtr.Zero);
        public static bool operator !=(PositionChangeEventArgs x, PositionChangeEventArgs y) => !(x == y);
        public bool Equals(PositionChangeEventArgs other) => this == other;
        public override bool Equals(object obj) => obj is PositionChangeEventArgs other && this == other;
        /// <summary>
        /// Hash of the pointer that equality compares.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        /// <summary>
        /// Hands _inner out as IWinRTObject.NativeObject and reports it as unwrappable.
        /// </summary>
        private protected bool _hasWrappedDefaultInterface => true;
        private protected global::WinRT.IObjectReference _wrappedDefaultInterface => _inner!;
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => _hasWrappedDefaultInterface;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _wrappedDefaultInterface;

        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // CompareExchange keeps the first dictionary stored, so racing first reads share it.
            // AdditionalTypeData below uses the same scheme.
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
        /// Returns false for every IID, so the first check in GetInterface never returns.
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

            // Success means an HRESULT of zero or more, with ppv set by TryAs.
            if (((global::WinRT.IWinRTObject)(this)).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }

            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }

        /// <summary>
        /// Read from the native object on every access. The handler sees whatever value the native
        /// side reports at that moment.
        /// </summary>
        public global::System.TimeSpan Position
        {
            get => global::ABI.UnmixEngine.IPositionChangeEventArgsMethods.get_Position(_objRef_global__UnmixEngine_IPositionChangeEventArgs);
        }
    }
}
#pragma warning restore 0108
