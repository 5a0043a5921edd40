/*
 * Wraps a native Windows Runtime object that reports a player state change, and exposes its state
 * to .NET code. The constructor narrows the given object reference to the IStateChangeEventArgs
 * interface, and State reads through that same reference. Equality and hashing compare the native
 * interface pointer rather than the managed wrapper. The two lookup caches are created lazily in a
 * thread-safe way, and COM interface queries are passed to the native object.
 */
namespace UnmixEngine;

/// <summary>
/// Event data for events relating to a change in the Player's internal state.
/// </summary>
[global::WinRT.WindowsRuntimeType("UnmixEngine")]
[global::WinRT.WindowsRuntimeHelperType(typeof(global::ABI.UnmixEngine.StateChangeEventArgs))]
[global::WinRT.ProjectedRuntimeClass(typeof(IStateChangeEventArgs))]
[global::WinRT.ObjectReferenceWrapper(nameof(_inner))]
public sealed partial class StateChangeEventArgs : global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable
{
    private readonly global::WinRT.IObjectReference _inner;
    private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>? _queryInterfaceCache;
    private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>? _additionalTypeData;

    /// <summary>
    /// This pointer is the identity used by the equality operators and GetHashCode.
    /// </summary>
    private nint ThisPtr => _inner is not null
        ? _inner.ThisPtr
        : ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr;

    private global::WinRT.IObjectReference _objRef_global__UnmixEngine_IStateChangeEventArgs => _inner;

    private IStateChangeEventArgs _default => null;

    public static StateChangeEventArgs FromAbi(nint thisPtr)
    {
        // A zero pointer yields null rather than a wrapper around nothing.
        if (thisPtr == global::System.IntPtr.Zero)
        {
            return null;
        }
        return global::WinRT.MarshalInspectable<StateChangeEventArgs>.FromAbi(thisPtr);
    }

    internal StateChangeEventArgs(global::WinRT.IObjectReference objRef)
    {
        // The wrapper keeps only the reference cast to the IStateChangeEventArgs IID, and the
        // State getter reads through it.
        _inner = objRef.As(typeof(IStateChangeEventArgs).GUID);
    }

    public static bool operator ==(StateChangeEventArgs x, StateChangeEventArgs y)
    {
        // A null operand counts as a zero pointer, so two nulls compare equal, while null differs
        // from any wrapper whose pointer is nonzero.
        nint left = x is not null ? x.ThisPtr : global::System.IntPtr.Zero;
        nint right = y is not null ? y.ThisPtr : global::System.IntPtr.Zero;
        return left == right;
    }

    public static bool operator !=(StateChangeEventArgs x, StateChangeEventArgs y) => !(x == y);

    public bool Equals(StateChangeEventArgs other) => this == other;

    public override bool Equals(object obj) => obj is StateChangeEventArgs other && this == other;

    /// <summary>
    /// Hashing the same pointer that == compares keeps equal wrappers in the same hash bucket.
    /// </summary>
    public override int GetHashCode() => ThisPtr.GetHashCode();

    bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => true;

    global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _inner;

    private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
    {
        // The new dictionary is stored only if the field is still null. When two threads race, the
        // losing thread's dictionary is dropped and both return the one that was stored.
        global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>(), null);
        return _queryInterfaceCache;
    }

    global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache
        => _queryInterfaceCache ?? MakeQueryInterfaceCache();

    private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
    {
        // This uses the same one-time lazy creation as MakeQueryInterfaceCache.
        global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>(), null);
        return _additionalTypeData;
    }

    global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData
        => _additionalTypeData ?? MakeAdditionalTypeData();

    public PlayerState State
    {
        get
        {
            return global::ABI.UnmixEngine.IStateChangeEventArgsMethods.get_State(_objRef_global__UnmixEngine_IStateChangeEventArgs);
        }
    }

    private bool IsOverridableInterface(global::System.Guid iid) => false;

    global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref global::System.Guid iid, out nint ppv)
    {
        ppv = global::System.IntPtr.Zero;
        // IInspectable, plus any interface IsOverridableInterface accepts (currently none), is
        // returned as NotHandled so the runtime's default handling answers it.
        if (IsOverridableInterface(iid) || global::WinRT.Interop.IID.IID_IInspectable == iid)
        {
            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }
        // A nonnegative HRESULT from TryAs means the native object supports iid, and ppv then
        // holds its interface pointer.
        if (((global::WinRT.IWinRTObject)this).NativeObject.TryAs(iid, out ppv) >= 0)
        {
            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
        }
        return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
    }
}
