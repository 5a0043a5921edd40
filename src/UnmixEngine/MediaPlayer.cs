/*
 * Wraps a native UnmixEngine MediaPlayer so managed code can open a URL, control playback and set
 * per-track volume. It can also read and write pitch, tempo and position, and observe position and
 * state changes. The parameterless constructor activates the runtime class by name and chains to
 * the internal constructor, which queries the result for IMediaPlayer. It then registers this
 * wrapper for that pointer. Every member forwards through _objRef_global__UnmixEngine_IMediaPlayer
 * to static helpers in ABI.UnmixEngine.IMediaPlayerMethods, so this wrapper holds no playback
 * state of its own.
 */
#pragma warning disable 0108

#nullable enable

namespace UnmixEngine
{
    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    [global::WinRT.ProjectedRuntimeClass(typeof(global::UnmixEngine.IMediaPlayer))]
    [global::WinRT.WindowsRuntimeHelperType(typeof(global::ABI.UnmixEngine.MediaPlayer))]
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    public sealed partial class MediaPlayer : global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable    {
        /// <summary>
        /// Reference to the native object, held as IMediaPlayer. The internal constructor sets it
        /// on both construction paths.
        /// </summary>
        private readonly global::WinRT.IObjectReference? _inner = null;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>? _queryInterfaceCache;
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>? _additionalTypeData;
        /// <summary>
        /// Interface ID of IMediaPlayer. It is used both for activation and for the query in the
        /// internal constructor.
        /// </summary>
        private static readonly global::System.Guid _IID = new(global::ABI.UnmixEngine.InterfaceIds.ForMediaPlayer());

        /// <summary>
        /// Falls back to NativeObject when _inner is null. That property also returns _inner here.
        /// </summary>
        private global::System.IntPtr ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        private global::WinRT.IObjectReference _objRef_global__UnmixEngine_IMediaPlayer => _inner ?? ((global::WinRT.IWinRTObject)this).NativeObject;
        private global::UnmixEngine.IMediaPlayer? _default => null;
        /// <summary>Creates an instance of <see cref="global::UnmixEngine.MediaPlayer"/>.</summary>
        public MediaPlayer() : this(global::ABI.WinRT.Interop.IActivationFactoryMethods.ActivateInstanceUnsafe(global::WinRT.ActivationFactory.Get("UnmixEngine.MediaPlayer"), _IID))        {
            // Relies on _inner already being set by the chained constructor, because ThisPtr reads
            // it.
            global::WinRT.ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
            global::WinRT.ComWrappersHelper.Init(_inner, false);
        }

        /// <summary>
        /// A zero pointer gives null. Otherwise MarshalInspectable resolves the pointer to a
        /// MediaPlayer wrapper.
        /// </summary>
        public static global::UnmixEngine.MediaPlayer FromAbi(global::System.IntPtr thisPtr) => thisPtr == (global::System.IntPtr)0 ? null : global::WinRT.MarshalInspectable<global::UnmixEngine.MediaPlayer>.FromAbi(thisPtr);

        /// <summary>
        /// Reached directly when wrapping an existing reference, and also by the public
        /// constructor. Only the public path goes on to register and call Init.
        /// </summary>
        internal MediaPlayer(global::WinRT.IObjectReference objRef)
        {
            _inner = objRef.As(_IID);
        }

        /// <summary>
        /// Compares native pointers, with null treated as IntPtr.Zero. For example, two MediaPlayer
        /// wrappers over one native player are equal, and two nulls are equal.
        /// </summary>
        public static bool operator ==(MediaPlayer x, MediaPlayer y) => (x?.ThisPtr ?? global::System.IntPtr.Zero) == (y?.ThisPtr ?? global::System.IntPtr.Zero);
        public static bool operator !=(MediaPlayer x, MediaPlayer y) => !(x == y);
        public bool Equals(MediaPlayer other) => this == other;
        public override bool Equals(object obj) => obj is MediaPlayer other && this == other;
        /// <summary>
        /// Hashes the pointer that equality uses.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        /// <summary>
        /// _inner is the wrapped default interface handed out as IWinRTObject.NativeObject.
        /// </summary>
        private protected bool _hasWrappedDefaultInterface => true;
        private protected global::WinRT.IObjectReference _wrappedDefaultInterface => _inner!;
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => _hasWrappedDefaultInterface;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _wrappedDefaultInterface;

        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // Installs the dictionary only while the field is null, so concurrent first reads
            // share one instance.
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
        /// Returns false for every IID, so GetInterface never leaves at its first check.
        /// </summary>
        private bool IsOverridableInterface(global::System.Guid iid)
        {
            return false;
        }

        /// <summary>
        /// Leaves IInspectable NotHandled for default handling. Any other IID is forwarded to the
        /// native object and returns Handled only when that object supplies it.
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

            // An HRESULT of zero or more counts as success, and ppv then holds the native pointer.
            if (((global::WinRT.IWinRTObject)(this)).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }

            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }

        /// <summary>
        /// Returns whatever bool the native OpenUrl reports. Nothing about the URL is checked here.
        /// </summary>
        public bool OpenUrl(string url)
        {
            return global::ABI.UnmixEngine.IMediaPlayerMethods.OpenUrl(_objRef_global__UnmixEngine_IMediaPlayer, url);
        }
        /// <summary>
        /// Play, Pause, Stop and Close take no arguments and return nothing. The resulting state
        /// can be read back through State.
        /// </summary>
        public void Play()
        {
            global::ABI.UnmixEngine.IMediaPlayerMethods.Play(_objRef_global__UnmixEngine_IMediaPlayer);
        }
        public void Pause()
        {
            global::ABI.UnmixEngine.IMediaPlayerMethods.Pause(_objRef_global__UnmixEngine_IMediaPlayer);
        }
        public void Stop()
        {
            global::ABI.UnmixEngine.IMediaPlayerMethods.Stop(_objRef_global__UnmixEngine_IMediaPlayer);
        }
        public void Close()
        {
            global::ABI.UnmixEngine.IMediaPlayerMethods.Close(_objRef_global__UnmixEngine_IMediaPlayer);
        }
        /// <summary>
        /// Forwards the int volume and the TrackId unchanged. No range is enforced on the managed
        /// side.
        /// </summary>
        public void SetTrackVolume(global::UnmixEngine.TrackId track, int volume)
        {
            global::ABI.UnmixEngine.IMediaPlayerMethods.SetTrackVolume(_objRef_global__UnmixEngine_IMediaPlayer, track, volume);
        }
        /// <summary>
        /// Each add or remove fetches a delegate pair bound to this wrapper, with Item1 to
        /// subscribe and Item2 to unsubscribe. StateChanged below works the same way.
        /// </summary>
        public event global::System.EventHandler<global::UnmixEngine.PositionChangeEventArgs> PositionChanged
        {
            add => global::ABI.UnmixEngine.IMediaPlayerMethods.Get_PositionChanged(_objRef_global__UnmixEngine_IMediaPlayer, this).Item1(value);
            remove => global::ABI.UnmixEngine.IMediaPlayerMethods.Get_PositionChanged(_objRef_global__UnmixEngine_IMediaPlayer, this).Item2(value);
        }
        public event global::System.EventHandler<global::UnmixEngine.StateChangeEventArgs> StateChanged
        {
            add => global::ABI.UnmixEngine.IMediaPlayerMethods.Get_StateChanged(_objRef_global__UnmixEngine_IMediaPlayer, this).Item1(value);
            remove => global::ABI.UnmixEngine.IMediaPlayerMethods.Get_StateChanged(_objRef_global__UnmixEngine_IMediaPlayer, this).Item2(value);
        }
        /// <summary>
        /// Read-only. Each access asks the native object again.
        /// </summary>
        public global::System.TimeSpan Duration
        {
            get => global::ABI.UnmixEngine.IMediaPlayerMethods.get_Duration(_objRef_global__UnmixEngine_IMediaPlayer);
        }
        /// <summary>
        /// Each get reads from the native object and each set writes to it, so a read after a set
        /// returns whatever the native side kept. Position and Tempo behave the same way.
        /// </summary>
        public double Pitch
        {
            get => global::ABI.UnmixEngine.IMediaPlayerMethods.get_Pitch(_objRef_global__UnmixEngine_IMediaPlayer);
            set => global::ABI.UnmixEngine.IMediaPlayerMethods.set_Pitch(_objRef_global__UnmixEngine_IMediaPlayer, value);
        }
        public global::System.TimeSpan Position
        {
            get => global::ABI.UnmixEngine.IMediaPlayerMethods.get_Position(_objRef_global__UnmixEngine_IMediaPlayer);
            set => global::ABI.UnmixEngine.IMediaPlayerMethods.set_Position(_objRef_global__UnmixEngine_IMediaPlayer, value);
        }
        /// <summary>
        /// Read-only, fetched from the native object on every access.
        /// </summary>
        public global::UnmixEngine.PlayerState State
        {
            get => global::ABI.UnmixEngine.IMediaPlayerMethods.get_State(_objRef_global__UnmixEngine_IMediaPlayer);
        }
        public double Tempo
        {
            get => global::ABI.UnmixEngine.IMediaPlayerMethods.get_Tempo(_objRef_global__UnmixEngine_IMediaPlayer);
            set => global::ABI.UnmixEngine.IMediaPlayerMethods.set_Tempo(_objRef_global__UnmixEngine_IMediaPlayer, value);
        }
    }
}
#pragma warning restore 0108
