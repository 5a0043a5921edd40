/*
 * Supplies the WinRT marshaling routines for UnmixEngine.StateChangeEventArgs, translating between
 * managed instances and native interface pointers for single values and for arrays. They all use
 * the interface id from InterfaceIds.ForStateChangeEventArgs. Reading native data back into
 * managed objects is delegated to StateChangeEventArgs.FromAbi, including for arrays. Each
 * allocating method is balanced by a Dispose method that must be called when the native data is no
 * longer needed.
 */
using System;
using System.ComponentModel;
using WinRT;
using WinRT.Interop;

namespace ABI.UnmixEngine;

[EditorBrowsable(EditorBrowsableState.Never)]
public struct StateChangeEventArgs
{
    public static IObjectReference CreateMarshaler(global::UnmixEngine.StateChangeEventArgs obj)
    {
        // A null argument short-circuits to null instead of building a marshaler.
        if (obj is null) return null;
        return MarshalInspectable<global::UnmixEngine.StateChangeEventArgs>.CreateMarshaler<IUnknownVftbl>(obj, new Guid(InterfaceIds.ForStateChangeEventArgs()), true);
    }

    public static ObjectReferenceValue CreateMarshaler2(global::UnmixEngine.StateChangeEventArgs obj)
    {
        return MarshalInspectable<object>.CreateMarshaler2(obj, new Guid(InterfaceIds.ForStateChangeEventArgs()), true);
    }

    public static IntPtr GetAbi(IObjectReference value)
    {
        return value is null ? IntPtr.Zero : MarshalInterfaceHelper<object>.GetAbi(value);
    }

    public static global::UnmixEngine.StateChangeEventArgs FromAbi(IntPtr thisPtr)
    {
        return global::UnmixEngine.StateChangeEventArgs.FromAbi(thisPtr);
    }

    public static IntPtr FromManaged(global::UnmixEngine.StateChangeEventArgs obj)
    {
        // Detach transfers the pointer to the caller, so this result must later be freed with
        // DisposeAbi; a null object gives IntPtr.Zero.
        return obj is null ? IntPtr.Zero : CreateMarshaler2(obj).Detach();
    }

    public static MarshalInterfaceHelper<global::UnmixEngine.StateChangeEventArgs>.MarshalerArray CreateMarshalerArray(global::UnmixEngine.StateChangeEventArgs[] array)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.StateChangeEventArgs>.CreateMarshalerArray2(array, o => CreateMarshaler2(o));
    }

    public static (int length, IntPtr data) GetAbiArray(object box)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.StateChangeEventArgs>.GetAbiArray(box);
    }

    public static global::UnmixEngine.StateChangeEventArgs[] FromAbiArray(object box)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.StateChangeEventArgs>.FromAbiArray(box, FromAbi);
    }

    public static (int length, IntPtr data) FromManagedArray(global::UnmixEngine.StateChangeEventArgs[] array)
    {
        // Null elements become IntPtr.Zero through FromManaged; the returned array must be
        // released with DisposeAbiArray.
        return MarshalInterfaceHelper<global::UnmixEngine.StateChangeEventArgs>.FromManagedArray(array, o => FromManaged(o));
    }

    public static void DisposeMarshaler(IObjectReference value)
    {
        // Counterpart to CreateMarshaler for a single IObjectReference.
        MarshalInspectable<object>.DisposeMarshaler(value);
    }

    public static void DisposeMarshalerArray(MarshalInterfaceHelper<global::UnmixEngine.StateChangeEventArgs>.MarshalerArray array)
    {
        MarshalInterfaceHelper<global::UnmixEngine.StateChangeEventArgs>.DisposeMarshalerArray(array);
    }

    public static void DisposeAbi(IntPtr abi)
    {
        // Releases the reference held by a pointer that FromManaged produced.
        MarshalInspectable<object>.DisposeAbi(abi);
    }

    public static void DisposeAbiArray(object box)
    {
        MarshalInspectable<object>.DisposeAbiArray(box);
    }
}
