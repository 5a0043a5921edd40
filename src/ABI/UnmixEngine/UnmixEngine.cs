/*
 * Calls the native UnmixEngine objects through their WinRT vtables: a media player, an exporter
 * that renders a mix or separate tracks, and the event-argument objects that carry position, state
 * and progress. Every method takes an IObjectReference, reads its ThisPtr, calls one
 * function-pointer slot by index and turns a failing HRESULT into an exception. Slot 6 is each
 * interface's first own member, since slots 0 to 5 belong to IUnknown and IInspectable. The slot
 * numbers therefore have to follow the native interface layout exactly, and a shifted index calls
 * the wrong function. Events go through one cached EventHandlerEventSource per wrapper object,
 * created on first request.
 */
namespace ABI.UnmixEngine
{
    /// <summary>
    /// IIDs of the runtime classes' default interfaces, as in UNMIXENGINE-ABI.md.
    /// </summary>
    internal static class InterfaceIds
    {
        /// <summary>
        /// Each string is the IID from the Guid attribute on the matching interface in namespace
        /// UnmixEngine, written without braces; an IID changed in one place must be changed in the
        /// other.
        /// </summary>
        internal static string ForMediaPlayer() => "EB82E564-0262-4C9C-9AA4-5001E1612A9D";
        internal static string ForMediaExporter() => "4FA9771D-E652-4113-A7B2-5F8DF6109003";
        internal static string ForPositionChangeEventArgs() => "09C724B4-C45B-4980-91EE-6B544AE0C609";
        internal static string ForStateChangeEventArgs() => "4252D689-3997-4DAD-88C0-4FF27538950F";
        internal static string ForProgressChangeEventArgs() => "C19AE4A7-F06E-4050-963B-ED92EC26A341";
    }

    // Helper type of UnmixEngine.IMediaExporterFactory: GuidGenerator.GetIID reads the IID from it.
    [global::System.Runtime.InteropServices.Guid("3A640334-9E2B-4752-926C-15D37AB72055")]
    internal interface IMediaExporterFactory
    {
    }

    /// <summary>
    /// Call stubs for the player interface: slots 6 to 19 hold its methods and property accessors
    /// in the order below, and slots 20 to 23 the add and remove pairs of its two events.
    /// </summary>
    internal static class IMediaPlayerMethods
    {
        /// <summary>
        /// The table holds the wrapper object weakly, so a wrapper's event source lives only while
        /// the wrapper does and is never shared with another wrapper.
        /// </summary>
        private static readonly global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventHandlerEventSource<global::UnmixEngine.PositionChangeEventArgs>> _PositionChanged = new();
        private static readonly global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventHandlerEventSource<global::UnmixEngine.StateChangeEventArgs>> _StateChanged = new();

        /// <summary>
        /// The string stays pinned by the fixed block for the whole native call; the result comes
        /// back as a single byte, and any nonzero value reads as true.
        /// </summary>
        public static unsafe bool OpenUrl(global::WinRT.IObjectReference _obj, string url)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.MarshalString.Pinnable __url = new(url);
            fixed (void* ___url = __url)
            {
                byte __retval = default;
                global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, byte*, int>**)ThisPtr)[6](ThisPtr, global::WinRT.MarshalString.GetAbi(ref __url), &__retval));
                // KeepAlive holds _obj until the native call has returned, so it cannot be
                // collected and its reference released while ThisPtr is still in use; every method
                // here ends its call this way.
                global::System.GC.KeepAlive(_obj);
                return __retval != 0;
            }
        }

        /// <summary>
        /// Play, Pause, Stop and Close take no arguments and differ only in their slot, 7 to 10.
        /// </summary>
        public static unsafe void Play(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int>**)ThisPtr)[7](ThisPtr));
            global::System.GC.KeepAlive(_obj);
        }

        public static unsafe void Pause(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int>**)ThisPtr)[8](ThisPtr));
            global::System.GC.KeepAlive(_obj);
        }

        public static unsafe void Stop(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int>**)ThisPtr)[9](ThisPtr));
            global::System.GC.KeepAlive(_obj);
        }

        public static unsafe void Close(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int>**)ThisPtr)[10](ThisPtr));
            global::System.GC.KeepAlive(_obj);
        }

        /// <summary>
        /// The track goes over as its int value, for example TrackId.Drums as 2; volume is passed
        /// on with no range check on this side, so its limits are the native object's to enforce.
        /// </summary>
        public static unsafe void SetTrackVolume(global::WinRT.IObjectReference _obj, global::UnmixEngine.TrackId track, int volume)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int, int, int>**)ThisPtr)[11](ThisPtr, (int)track, volume));
            global::System.GC.KeepAlive(_obj);
        }

        /// <summary>
        /// Durations and positions cross the boundary as a 64-bit count of 100-nanosecond units,
        /// the same unit as TimeSpan ticks, so 30 seconds travels as 300,000,000.
        /// </summary>
        public static unsafe global::System.TimeSpan get_Duration(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            long __retval = default;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, long*, int>**)ThisPtr)[12](ThisPtr, &__retval));
            global::System.GC.KeepAlive(_obj);
            return global::System.TimeSpan.FromTicks(__retval);
        }

        /// <summary>
        /// Pitch and tempo are plain doubles, read through an out pointer and written by value,
        /// with no range check here.
        /// </summary>
        public static unsafe double get_Pitch(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            double __retval = default;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, double*, int>**)ThisPtr)[13](ThisPtr, &__retval));
            global::System.GC.KeepAlive(_obj);
            return __retval;
        }

        public static unsafe void set_Pitch(global::WinRT.IObjectReference _obj, double value)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, double, int>**)ThisPtr)[14](ThisPtr, value));
            global::System.GC.KeepAlive(_obj);
        }

        public static unsafe global::System.TimeSpan get_Position(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            long __retval = default;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, long*, int>**)ThisPtr)[15](ThisPtr, &__retval));
            global::System.GC.KeepAlive(_obj);
            return global::System.TimeSpan.FromTicks(__retval);
        }

        /// <summary>
        /// value.Ticks is written as it is, so a negative TimeSpan reaches the native player as a
        /// negative count.
        /// </summary>
        public static unsafe void set_Position(global::WinRT.IObjectReference _obj, global::System.TimeSpan value)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, long, int>**)ThisPtr)[16](ThisPtr, value.Ticks));
            global::System.GC.KeepAlive(_obj);
        }

        /// <summary>
        /// The int is cast without a check, so a number outside PlayerState's five members comes
        /// back as an unnamed enum value rather than an error.
        /// </summary>
        public static unsafe global::UnmixEngine.PlayerState get_State(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            int __retval = default;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int*, int>**)ThisPtr)[17](ThisPtr, &__retval));
            global::System.GC.KeepAlive(_obj);
            return (global::UnmixEngine.PlayerState)__retval;
        }

        public static unsafe double get_Tempo(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            double __retval = default;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, double*, int>**)ThisPtr)[18](ThisPtr, &__retval));
            global::System.GC.KeepAlive(_obj);
            return __retval;
        }

        public static unsafe void set_Tempo(global::WinRT.IObjectReference _obj, double value)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, double, int>**)ThisPtr)[19](ThisPtr, value));
            global::System.GC.KeepAlive(_obj);
        }

        /// <summary>
        /// Returns the source's Subscribe and Unsubscribe as a pair of delegates that add and
        /// remove handlers; _obj supplies the interface pointer, while _thisObj only keys the
        /// cache.
        /// </summary>
        public static unsafe (global::System.Action<global::System.EventHandler<global::UnmixEngine.PositionChangeEventArgs>>, global::System.Action<global::System.EventHandler<global::UnmixEngine.PositionChangeEventArgs>>) Get_PositionChanged(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            // One event source per wrapper object; the last argument is the event's index in
            // the interface (PositionChanged 0, StateChanged 1), which keys its native registration.
            var eventSource = _PositionChanged.GetValue(_thisObj, (key) =>
            {
                // ThisPtr is read inside the factory, so the add and remove pointers in slots 20
                // and 21 are taken once, when the source is first created for this wrapper.
                var ThisPtr = _obj.ThisPtr;
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<global::UnmixEngine.PositionChangeEventArgs>(_obj,
                    (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, global::WinRT.EventRegistrationToken*, int>**)ThisPtr)[20],
                    (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::WinRT.EventRegistrationToken, int>**)ThisPtr)[21],
                    0);
            });
            return (eventSource.Subscribe, eventSource.Unsubscribe);
        }

        public static unsafe (global::System.Action<global::System.EventHandler<global::UnmixEngine.StateChangeEventArgs>>, global::System.Action<global::System.EventHandler<global::UnmixEngine.StateChangeEventArgs>>) Get_StateChanged(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            // Same pattern as PositionChanged, with the add and remove pointers in slots 22 and 23
            // and event index 1.
            var eventSource = _StateChanged.GetValue(_thisObj, (key) =>
            {
                var ThisPtr = _obj.ThisPtr;
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<global::UnmixEngine.StateChangeEventArgs>(_obj,
                    (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, global::WinRT.EventRegistrationToken*, int>**)ThisPtr)[22],
                    (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::WinRT.EventRegistrationToken, int>**)ThisPtr)[23],
                    1);
            });
            return (eventSource.Subscribe, eventSource.Unsubscribe);
        }
    }

    /// <summary>
    /// Call stubs for the exporter interface, whose own slots again start at 6: the three setters
    /// at 6 to 8, the two exports at 9 and 10, Cancel at 11, and the ProgressChanged add and remove
    /// at 12 and 13.
    /// </summary>
    internal static class IMediaExporterMethods
    {
        private static readonly global::System.Runtime.CompilerServices.ConditionalWeakTable<object, global::ABI.WinRT.Interop.EventHandlerEventSource<global::UnmixEngine.ProgressChangeEventArgs>> _ProgressChanged = new();

        /// <summary>
        /// On the exporter, tempo and pitch are set through methods and can't be read back through
        /// this class.
        /// </summary>
        public static unsafe void SetTempo(global::WinRT.IObjectReference _obj, double tempo)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, double, int>**)ThisPtr)[6](ThisPtr, tempo));
            global::System.GC.KeepAlive(_obj);
        }

        public static unsafe void SetPitch(global::WinRT.IObjectReference _obj, double pitch)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, double, int>**)ThisPtr)[7](ThisPtr, pitch));
            global::System.GC.KeepAlive(_obj);
        }

        public static unsafe void SetTrackVolume(global::WinRT.IObjectReference _obj, global::UnmixEngine.TrackId track, int volume)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int, int, int>**)ThisPtr)[8](ThisPtr, (int)track, volume));
            global::System.GC.KeepAlive(_obj);
        }

        /// <summary>
        /// The one destination string is pinned for the call as in OpenUrl; nothing is returned, so
        /// a failure shows only as the exception raised from the HRESULT.
        /// </summary>
        public static unsafe void ExportMix(global::WinRT.IObjectReference _obj, string destUrl)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.MarshalString.Pinnable __destUrl = new(destUrl);
            fixed (void* ___destUrl = __destUrl)
            {
                global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, int>**)ThisPtr)[9](ThisPtr, global::WinRT.MarshalString.GetAbi(ref __destUrl)));
                global::System.GC.KeepAlive(_obj);
            }
        }

        /// <summary>
        /// The whole array is marshaled into native strings and passed as an unsigned element count
        /// followed by the data pointer, the form WinRT uses for an array handed in to a method.
        /// </summary>
        public static unsafe void ExportTracks(global::WinRT.IObjectReference _obj, string[] destUrls)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.MarshalString.MarshalerArray __destUrls = default;
            try
            {
                // Created inside the try block so that the finally block frees the marshaled
                // strings even when the native call throws.
                __destUrls = global::WinRT.MarshalString.CreateMarshalerArray(destUrls);
                (int __destUrls_length, global::System.IntPtr __destUrls_data) = global::WinRT.MarshalString.GetAbiArray(__destUrls);
                global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, uint, global::System.IntPtr, int>**)ThisPtr)[10](ThisPtr, (uint)__destUrls_length, __destUrls_data));
                global::System.GC.KeepAlive(_obj);
            }
            finally
            {
                global::WinRT.MarshalString.DisposeMarshalerArray(__destUrls);
            }
        }

        public static unsafe void Cancel(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int>**)ThisPtr)[11](ThisPtr));
            global::System.GC.KeepAlive(_obj);
        }

        /// <summary>
        /// The last argument is 0 because ProgressChanged is the first and only event on this
        /// interface.
        /// </summary>
        public static unsafe (global::System.Action<global::System.EventHandler<global::UnmixEngine.ProgressChangeEventArgs>>, global::System.Action<global::System.EventHandler<global::UnmixEngine.ProgressChangeEventArgs>>) Get_ProgressChanged(global::WinRT.IObjectReference _obj, object _thisObj)
        {
            var eventSource = _ProgressChanged.GetValue(_thisObj, (key) =>
            {
                var ThisPtr = _obj.ThisPtr;
                return new global::ABI.WinRT.Interop.EventHandlerEventSource<global::UnmixEngine.ProgressChangeEventArgs>(_obj,
                    (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, global::WinRT.EventRegistrationToken*, int>**)ThisPtr)[12],
                    (*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::WinRT.EventRegistrationToken, int>**)ThisPtr)[13],
                    0);
            });
            return (eventSource.Subscribe, eventSource.Unsubscribe);
        }
    }

    /// <summary>
    /// Each event-argument interface has its getters from slot 6 on; this one carries a single
    /// position in ticks, converted the same way as the player's Position.
    /// </summary>
    internal static class IPositionChangeEventArgsMethods
    {
        public static unsafe global::System.TimeSpan get_Position(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            long __retval = default;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, long*, int>**)ThisPtr)[6](ThisPtr, &__retval));
            global::System.GC.KeepAlive(_obj);
            return global::System.TimeSpan.FromTicks(__retval);
        }
    }

    internal static class IStateChangeEventArgsMethods
    {
        /// <summary>
        /// The state arrives as an int and is cast unchecked, as in the player's get_State.
        /// </summary>
        public static unsafe global::UnmixEngine.PlayerState get_State(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            int __retval = default;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int*, int>**)ThisPtr)[6](ThisPtr, &__retval));
            global::System.GC.KeepAlive(_obj);
            return (global::UnmixEngine.PlayerState)__retval;
        }
    }

    /// <summary>
    /// Two getters: the int progress in slot 6 and the exporter state in slot 7.
    /// </summary>
    internal static class IProgressChangeEventArgsMethods
    {
        public static unsafe int get_Progress(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            int __retval = default;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int*, int>**)ThisPtr)[6](ThisPtr, &__retval));
            global::System.GC.KeepAlive(_obj);
            return __retval;
        }

        /// <summary>
        /// A number outside ExporterState's five members passes through as an unnamed enum value.
        /// </summary>
        public static unsafe global::UnmixEngine.ExporterState get_State(global::WinRT.IObjectReference _obj)
        {
            var ThisPtr = _obj.ThisPtr;
            int __retval = default;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, int*, int>**)ThisPtr)[7](ThisPtr, &__retval));
            global::System.GC.KeepAlive(_obj);
            return (global::UnmixEngine.ExporterState)__retval;
        }
    }
}
