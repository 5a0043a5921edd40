/*
 * Wraps UnmixEngine.PositionChangeEventArgs for native interop: it builds object references or raw
 * pointers from managed instances, reads them back, and frees what it built. Every conversion
 * names the interface id from InterfaceIds.ForPositionChangeEventArgs. Outputs that hold a native
 * reference must go to the matching Dispose method once the native side is done: marshalers to
 * DisposeMarshaler or DisposeMarshalerArray, and raw pointers to DisposeAbi or DisposeAbiArray.
 */
using System;
using System.ComponentModel;
using WinRT;
using WinRT.Interop;

namespace ABI.UnmixEngine;

[EditorBrowsable(EditorBrowsableState.Never)]
public struct PositionChangeEventArgs
{
    public static IObjectReference CreateMarshaler(global::UnmixEngine.PositionChangeEventArgs obj)
    {
        // Null in, null out, so callers must accept a null IObjectReference.
        if (obj is null) return null;
        return MarshalInspectable<global::UnmixEngine.PositionChangeEventArgs>.CreateMarshaler<IUnknownVftbl>(obj, new Guid(InterfaceIds.ForPositionChangeEventArgs()), true);
    }

    public static ObjectReferenceValue CreateMarshaler2(global::UnmixEngine.PositionChangeEventArgs obj)
    {
        return MarshalInspectable<object>.CreateMarshaler2(obj, new Guid(InterfaceIds.ForPositionChangeEventArgs()), true);
    }

    public static IntPtr GetAbi(IObjectReference value)
    {
        // Gives IntPtr.Zero for a null reference, which matches the null that CreateMarshaler
        // returns for a null object.
        return value is null ? IntPtr.Zero : MarshalInterfaceHelper<object>.GetAbi(value);
    }

    public static global::UnmixEngine.PositionChangeEventArgs FromAbi(IntPtr thisPtr)
    {
        return global::UnmixEngine.PositionChangeEventArgs.FromAbi(thisPtr);
    }

    public static IntPtr FromManaged(global::UnmixEngine.PositionChangeEventArgs obj)
    {
        // Detach hands out the raw pointer and leaves the caller owning it, so each result must be
        // paired with DisposeAbi.
        return obj is null ? IntPtr.Zero : CreateMarshaler2(obj).Detach();
    }

    public static MarshalInterfaceHelper<global::UnmixEngine.PositionChangeEventArgs>.MarshalerArray CreateMarshalerArray(global::UnmixEngine.PositionChangeEventArgs[] array)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.PositionChangeEventArgs>.CreateMarshalerArray2(array, o => CreateMarshaler2(o));
    }

    public static (int length, IntPtr data) GetAbiArray(object box)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.PositionChangeEventArgs>.GetAbiArray(box);
    }

    public static global::UnmixEngine.PositionChangeEventArgs[] FromAbiArray(object box)
    {
        // Each native element is converted with FromAbi above.
        return MarshalInterfaceHelper<global::UnmixEngine.PositionChangeEventArgs>.FromAbiArray(box, FromAbi);
    }

    public static (int length, IntPtr data) FromManagedArray(global::UnmixEngine.PositionChangeEventArgs[] array)
    {
        // Each element goes through FromManaged, so a null element becomes IntPtr.Zero and every
        // other element becomes a detached pointer.
        return MarshalInterfaceHelper<global::UnmixEngine.PositionChangeEventArgs>.FromManagedArray(array, o => FromManaged(o));
    }

    public static void DisposeMarshaler(IObjectReference value)
    {
        MarshalInspectable<object>.DisposeMarshaler(value);
    }

    public static void DisposeMarshalerArray(MarshalInterfaceHelper<global::UnmixEngine.PositionChangeEventArgs>.MarshalerArray array)
    {
        MarshalInterfaceHelper<global::UnmixEngine.PositionChangeEventArgs>.DisposeMarshalerArray(array);
    }

    public static void DisposeAbi(IntPtr abi)
    {
        MarshalInspectable<object>.DisposeAbi(abi);
    }

    public static void DisposeAbiArray(object box)
    {
        MarshalInspectable<object>.DisposeAbiArray(box);
    }
}
