/*
 * Converts UnmixEngine.MediaExporter objects, singly and in arrays, between managed references and
 * native interface pointers for the WinRT interop layer. Each conversion tags the object with the
 * interface id returned by InterfaceIds.ForMediaExporter. Each creating call has a matching
 * disposal call: CreateMarshaler with DisposeMarshaler, CreateMarshalerArray with
 * DisposeMarshalerArray, FromManaged with DisposeAbi, and FromManagedArray with DisposeAbiArray.
 */
using System;
using System.ComponentModel;
using WinRT;
using WinRT.Interop;

namespace ABI.UnmixEngine;

/// <summary>
/// Kept out of editor completion lists; the struct has no fields and is used only through its
/// static conversion helpers.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public struct MediaExporter
{
    public static IObjectReference CreateMarshaler(global::UnmixEngine.MediaExporter obj)
    {
        // A null object maps to a null reference rather than to a marshaler over nothing.
        if (obj is null) return null;
        return MarshalInspectable<global::UnmixEngine.MediaExporter>.CreateMarshaler<IUnknownVftbl>(obj, new Guid(InterfaceIds.ForMediaExporter()), true);
    }

    public static ObjectReferenceValue CreateMarshaler2(global::UnmixEngine.MediaExporter obj)
    {
        return MarshalInspectable<object>.CreateMarshaler2(obj, new Guid(InterfaceIds.ForMediaExporter()), true);
    }

    public static IntPtr GetAbi(IObjectReference value)
    {
        return value is null ? IntPtr.Zero : MarshalInterfaceHelper<object>.GetAbi(value);
    }

    public static global::UnmixEngine.MediaExporter FromAbi(IntPtr thisPtr)
    {
        return global::UnmixEngine.MediaExporter.FromAbi(thisPtr);
    }

    public static IntPtr FromManaged(global::UnmixEngine.MediaExporter obj)
    {
        // Detach takes the pointer out of the temporary value so it is not released here; the
        // caller then owns that reference and frees it with DisposeAbi. A null object gives
        // IntPtr.Zero.
        return obj is null ? IntPtr.Zero : CreateMarshaler2(obj).Detach();
    }

    public static MarshalInterfaceHelper<global::UnmixEngine.MediaExporter>.MarshalerArray CreateMarshalerArray(global::UnmixEngine.MediaExporter[] array)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.MediaExporter>.CreateMarshalerArray2(array, o => CreateMarshaler2(o));
    }

    public static (int length, IntPtr data) GetAbiArray(object box)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.MediaExporter>.GetAbiArray(box);
    }

    public static global::UnmixEngine.MediaExporter[] FromAbiArray(object box)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.MediaExporter>.FromAbiArray(box, FromAbi);
    }

    public static (int length, IntPtr data) FromManagedArray(global::UnmixEngine.MediaExporter[] array)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.MediaExporter>.FromManagedArray(array, o => FromManaged(o));
    }

    public static void DisposeMarshaler(IObjectReference value)
    {
        MarshalInspectable<object>.DisposeMarshaler(value);
    }

    public static void DisposeMarshalerArray(MarshalInterfaceHelper<global::UnmixEngine.MediaExporter>.MarshalerArray array)
    {
        MarshalInterfaceHelper<global::UnmixEngine.MediaExporter>.DisposeMarshalerArray(array);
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
