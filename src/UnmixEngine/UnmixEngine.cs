/*
 * Declares the public enums shared with the native UnmixEngine, plus empty interfaces that only
 * carry each native interface's IID in a Guid attribute. The enums cross the boundary as their int
 * values, so each member's number must match the native definition. The Guids must also match the
 * strings in ABI.UnmixEngine.InterfaceIds. Warning 0108, about members that hide inherited ones,
 * is off for this file and restored at its end.
 */
#pragma warning disable 0108

#nullable enable

namespace UnmixEngine
{
    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    public enum TrackId : int
    {
        /// <summary>
        /// SetTrackVolume sends these numbers as they stand, so Drums goes over as 2; renumbering a
        /// member changes which track the native side adjusts.
        /// </summary>
        Vocals = unchecked((int)0),
        Piano = unchecked((int)1),
        Drums = unchecked((int)2),
        Bass = unchecked((int)3),
        Other = unchecked((int)4),
    }

    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    public enum PlayerState : int
    {
        /// <summary>
        /// get_State casts the native int straight to this enum; Closed, 0, is also the default
        /// value.
        /// </summary>
        Closed = unchecked((int)0),
        Buffering = unchecked((int)1),
        Playing = unchecked((int)2),
        Paused = unchecked((int)3),
        Stopped = unchecked((int)4),
    }

    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    public enum ExporterState : int
    {
        Started = unchecked((int)0),
        InProgress = unchecked((int)1),
        Finished = unchecked((int)2),
        Cancelled = unchecked((int)3),
        Error = unchecked((int)4),
    }

    // The interfaces below only name the IIDs (the runtime classes' ProjectedRuntimeClass and
    // GuidGenerator read them); their members are called through ABI.UnmixEngine.I*Methods.

    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    [global::System.Runtime.InteropServices.Guid("EB82E564-0262-4C9C-9AA4-5001E1612A9D")]
    internal interface IMediaPlayer
    {
    }

    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    [global::System.Runtime.InteropServices.Guid("4FA9771D-E652-4113-A7B2-5F8DF6109003")]
    internal interface IMediaExporter
    {
    }

    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    [global::System.Runtime.InteropServices.Guid("3A640334-9E2B-4752-926C-15D37AB72055")]
    [global::WinRT.WindowsRuntimeHelperType(typeof(global::ABI.UnmixEngine.IMediaExporterFactory))]
    internal interface IMediaExporterFactory
    {
    }

    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    [global::System.Runtime.InteropServices.Guid("09C724B4-C45B-4980-91EE-6B544AE0C609")]
    internal interface IPositionChangeEventArgs
    {
    }

    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    [global::System.Runtime.InteropServices.Guid("4252D689-3997-4DAD-88C0-4FF27538950F")]
    internal interface IStateChangeEventArgs
    {
    }

    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    [global::System.Runtime.InteropServices.Guid("C19AE4A7-F06E-4050-963B-ED92EC26A341")]
    internal interface IProgressChangeEventArgs
    {
    }
}
#pragma warning restore 0108
