/*
 * Moves UnmixEngine.ProgressChangeEventArgs objects between managed code and WinRT native
 * pointers. Single objects go out through CreateMarshaler, CreateMarshaler2 or FromManaged and
 * come back through FromAbi, and the array methods reuse those on each element. The interface id
 * is the one InterfaceIds.ForProgressChangeEventArgs returns. Resources made on the way out are
 * released by the Dispose methods, each paired with one creating method.
 */
using System;
using System.ComponentModel;
using WinRT;
using WinRT.Interop;

namespace ABI.UnmixEngine;

/// <summary>
/// Kept out of editor completion lists; it holds no fields and is used only through its static
/// methods.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public struct ProgressChangeEventArgs
{
    public static IObjectReference CreateMarshaler(global::UnmixEngine.ProgressChangeEventArgs obj)
    {
        if (obj is null) return null;
        // Reached only for a non-null object, since a null object returns early above.
        return MarshalInspectable<global::UnmixEngine.ProgressChangeEventArgs>.CreateMarshaler<IUnknownVftbl>(obj, new Guid(InterfaceIds.ForProgressChangeEventArgs()), true);
    }

    public static ObjectReferenceValue CreateMarshaler2(global::UnmixEngine.ProgressChangeEventArgs obj)
    {
        // There is no null check here; FromManaged tests for null before calling in.
        return MarshalInspectable<object>.CreateMarshaler2(obj, new Guid(InterfaceIds.ForProgressChangeEventArgs()), true);
    }

    public static IntPtr GetAbi(IObjectReference value)
    {
        return value is null ? IntPtr.Zero : MarshalInterfaceHelper<object>.GetAbi(value);
    }

    public static global::UnmixEngine.ProgressChangeEventArgs FromAbi(IntPtr thisPtr)
    {
        return global::UnmixEngine.ProgressChangeEventArgs.FromAbi(thisPtr);
    }

    public static IntPtr FromManaged(global::UnmixEngine.ProgressChangeEventArgs obj)
    {
        // For a null object the result is IntPtr.Zero; otherwise the detached pointer belongs to
        // the caller until it is passed to DisposeAbi.
        return obj is null ? IntPtr.Zero : CreateMarshaler2(obj).Detach();
    }

    public static MarshalInterfaceHelper<global::UnmixEngine.ProgressChangeEventArgs>.MarshalerArray CreateMarshalerArray(global::UnmixEngine.ProgressChangeEventArgs[] array)
    {
        // Each element is marshaled with CreateMarshaler2, and the result must be released with
        // DisposeMarshalerArray.
        return MarshalInterfaceHelper<global::UnmixEngine.ProgressChangeEventArgs>.CreateMarshalerArray2(array, o => CreateMarshaler2(o));
    }

    public static (int length, IntPtr data) GetAbiArray(object box)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.ProgressChangeEventArgs>.GetAbiArray(box);
    }

    public static global::UnmixEngine.ProgressChangeEventArgs[] FromAbiArray(object box)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.ProgressChangeEventArgs>.FromAbiArray(box, FromAbi);
    }

    public static (int length, IntPtr data) FromManagedArray(global::UnmixEngine.ProgressChangeEventArgs[] array)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.ProgressChangeEventArgs>.FromManagedArray(array, o => FromManaged(o));
    }

    public static void DisposeMarshaler(IObjectReference value)
    {
        MarshalInspectable<object>.DisposeMarshaler(value);
    }

    public static void DisposeMarshalerArray(MarshalInterfaceHelper<global::UnmixEngine.ProgressChangeEventArgs>.MarshalerArray array)
    {
        MarshalInterfaceHelper<global::UnmixEngine.ProgressChangeEventArgs>.DisposeMarshalerArray(array);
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
