/*
 * Carries UnmixEngine.MediaPlayer instances across the WinRT boundary, turning managed objects
 * into native pointers and back, one at a time or as arrays. The interface id always comes from
 * InterfaceIds.ForMediaPlayer. The array helpers run the single-item methods on each element:
 * CreateMarshaler2 for marshaler arrays, FromManaged for raw arrays, and FromAbi when reading
 * back.
 */
using System;
using System.ComponentModel;
using WinRT;
using WinRT.Interop;

namespace ABI.UnmixEngine;

[EditorBrowsable(EditorBrowsableState.Never)]
public struct MediaPlayer
{
    public static IObjectReference CreateMarshaler(global::UnmixEngine.MediaPlayer obj)
    {
        if (obj is null) return null;
        // Unlike CreateMarshaler2, this path returns an IObjectReference, which must later be
        // passed to DisposeMarshaler.
        return MarshalInspectable<global::UnmixEngine.MediaPlayer>.CreateMarshaler<IUnknownVftbl>(obj, new Guid(InterfaceIds.ForMediaPlayer()), true);
    }

    public static ObjectReferenceValue CreateMarshaler2(global::UnmixEngine.MediaPlayer obj)
    {
        return MarshalInspectable<object>.CreateMarshaler2(obj, new Guid(InterfaceIds.ForMediaPlayer()), true);
    }

    public static IntPtr GetAbi(IObjectReference value)
    {
        // A null reference yields a null native pointer instead of being passed to the helper.
        return value is null ? IntPtr.Zero : MarshalInterfaceHelper<object>.GetAbi(value);
    }

    public static global::UnmixEngine.MediaPlayer FromAbi(IntPtr thisPtr)
    {
        // Turning a native pointer back into a managed object is left to the projected class's own
        // FromAbi.
        return global::UnmixEngine.MediaPlayer.FromAbi(thisPtr);
    }

    public static IntPtr FromManaged(global::UnmixEngine.MediaPlayer obj)
    {
        // The returned pointer is detached from the marshaler, so it stays alive after this call
        // and must be released through DisposeAbi.
        return obj is null ? IntPtr.Zero : CreateMarshaler2(obj).Detach();
    }

    public static MarshalInterfaceHelper<global::UnmixEngine.MediaPlayer>.MarshalerArray CreateMarshalerArray(global::UnmixEngine.MediaPlayer[] array)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.MediaPlayer>.CreateMarshalerArray2(array, o => CreateMarshaler2(o));
    }

    public static (int length, IntPtr data) GetAbiArray(object box)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.MediaPlayer>.GetAbiArray(box);
    }

    public static global::UnmixEngine.MediaPlayer[] FromAbiArray(object box)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.MediaPlayer>.FromAbiArray(box, FromAbi);
    }

    public static (int length, IntPtr data) FromManagedArray(global::UnmixEngine.MediaPlayer[] array)
    {
        return MarshalInterfaceHelper<global::UnmixEngine.MediaPlayer>.FromManagedArray(array, o => FromManaged(o));
    }

    public static void DisposeMarshaler(IObjectReference value)
    {
        MarshalInspectable<object>.DisposeMarshaler(value);
    }

    public static void DisposeMarshalerArray(MarshalInterfaceHelper<global::UnmixEngine.MediaPlayer>.MarshalerArray array)
    {
        MarshalInterfaceHelper<global::UnmixEngine.MediaPlayer>.DisposeMarshalerArray(array);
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
