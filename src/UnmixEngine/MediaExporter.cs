/*
 * Wraps a native UnmixEngine MediaExporter object so managed code can set tempo, pitch and
 * per-track volume, export a mixed file or separate track files, cancel, and follow progress
 * through an event. The public constructor asks the nested factory, which holds the activation
 * factory for the runtime class name, to create the native object from a source URL. It then
 * stores the reference in _inner and registers this wrapper for that pointer. Every method and
 * event accessor forwards through _objRef_global__UnmixEngine_IMediaExporter to static helpers in
 * ABI.UnmixEngine.IMediaExporterMethods. Equality and hashing compare the native interface
 * pointer, and warning CS0108 about members hiding inherited ones is silenced for the file.
 */
#pragma warning disable 0108

#nullable enable

namespace UnmixEngine
{
    [global::WinRT.WindowsRuntimeType("UnmixEngine")]
    [global::WinRT.ProjectedRuntimeClass(typeof(global::UnmixEngine.IMediaExporter))]
    [global::WinRT.WindowsRuntimeHelperType(typeof(global::ABI.UnmixEngine.MediaExporter))]
    [global::WinRT.ObjectReferenceWrapper("_inner")]
    public sealed partial class MediaExporter : global::System.Runtime.InteropServices.ICustomQueryInterface, global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable    {
        /// <summary>
        /// Reference to the native object, held as IMediaExporter. Each constructor sets it once,
        /// and ThisPtr, equality and every forwarded call read it.
        /// </summary>
        private readonly global::WinRT.IObjectReference? _inner = null;
        /// <summary>
        /// Per-instance cache of interface references keyed by managed type.
        /// MakeQueryInterfaceCache creates it on first use, and IWinRTObject.QueryInterfaceCache
        /// exposes it.
        /// </summary>
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>? _queryInterfaceCache;
        /// <summary>
        /// Per-instance store of extra type data. MakeAdditionalTypeData creates it on first use,
        /// and IWinRTObject.AdditionalTypeData exposes it.
        /// </summary>
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>? _additionalTypeData;
        /// <summary>
        /// Interface ID of IMediaExporter, computed once for the type. The internal constructor
        /// queries incoming references for this interface.
        /// </summary>
        private static readonly global::System.Guid _IID = new(global::ABI.UnmixEngine.InterfaceIds.ForMediaExporter());

        /// <summary>
        /// Falls back to IWinRTObject.NativeObject when _inner is null. In this class that property
        /// also returns _inner, so the pointer always comes from the same reference.
        /// </summary>
        private global::System.IntPtr ThisPtr => _inner is null ? ((global::WinRT.IWinRTObject)this).NativeObject.ThisPtr : _inner.ThisPtr;
        /// <summary>
        /// Object reference passed as the first argument to every IMediaExporterMethods helper
        /// below.
        /// </summary>
        private global::WinRT.IObjectReference _objRef_global__UnmixEngine_IMediaExporter => _inner ?? ((global::WinRT.IWinRTObject)this).NativeObject;
        private global::UnmixEngine.IMediaExporter? _default => null;
        /// <summary>Creates an instance of <see cref="global::UnmixEngine.MediaExporter"/>.</summary>
        public MediaExporter(string sourceUrl)
        {
            // CreateInstance throws on a failing HRESULT, so no field is set if native creation
            // fails. On success the returned pointer belongs to this constructor.
            global::System.IntPtr ptr = _IMediaExporterFactory.Instance.CreateInstance(sourceUrl);
            // The finally block releases the pointer the factory handed over in every case,
            // including when wrapping it throws.
            try
            {
                _inner = global::WinRT.ComWrappersSupport.GetObjectReferenceForInterface(ptr);
            }
            finally
            {
                global::WinRT.MarshalInspectable<object>.DisposeAbi(ptr);
            }
            // Must come after _inner is assigned, because ThisPtr reads _inner. It ties this
            // managed wrapper to the native pointer.
            global::WinRT.ComWrappersSupport.RegisterObjectForInterface(this, ThisPtr);
            // Runs last, with the finished _inner reference.
            global::WinRT.ComWrappersHelper.Init(_inner, false);
        }

        /// <summary>
        /// A zero pointer gives null. Any other pointer is resolved to a MediaExporter wrapper by
        /// MarshalInspectable.
        /// </summary>
        public static global::UnmixEngine.MediaExporter FromAbi(global::System.IntPtr thisPtr) => thisPtr == (global::System.IntPtr)0 ? null : global::WinRT.MarshalInspectable<global::UnmixEngine.MediaExporter>.FromAbi(thisPtr);

        /// <summary>
        /// Wraps a reference that already exists by querying it for IMediaExporter and storing the
        /// result. Unlike the public constructor, it neither registers the wrapper nor calls Init.
        /// </summary>
        internal MediaExporter(global::WinRT.IObjectReference objRef)
        {
            _inner = objRef.As(_IID);
        }

        /// <summary>
        /// Compares native pointers and treats a null wrapper as IntPtr.Zero. For example, two null
        /// wrappers are equal, and two distinct managed wrappers over the same native pointer are
        /// also equal.
        /// </summary>
        public static bool operator ==(MediaExporter x, MediaExporter y) => (x?.ThisPtr ?? global::System.IntPtr.Zero) == (y?.ThisPtr ?? global::System.IntPtr.Zero);
        public static bool operator !=(MediaExporter x, MediaExporter y) => !(x == y);
        public bool Equals(MediaExporter other) => this == other;
        public override bool Equals(object obj) => obj is MediaExporter other && this == other;
        /// <summary>
        /// Hashes the same pointer that equality compares, so equal wrappers produce equal hashes.
        /// </summary>
        public override int GetHashCode() => ThisPtr.GetHashCode();

        /// <summary>
        /// The wrapped default interface is _inner, and IWinRTObject.NativeObject hands it out.
        /// HasUnwrappableNativeObject reports true.
        /// </summary>
        private protected bool _hasWrappedDefaultInterface => true;
        private protected global::WinRT.IObjectReference _wrappedDefaultInterface => _inner!;
        bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => _hasWrappedDefaultInterface;
        global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _wrappedDefaultInterface;

        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
        {
            // CompareExchange installs the new dictionary only while the field is still null.
            // Threads racing on first access therefore all get one instance, and any extra
            // dictionary is dropped.
            global::System.Threading.Interlocked.CompareExchange(ref _queryInterfaceCache, new(), null);
            return _queryInterfaceCache;
        }
        /// <summary>
        /// Builds the cache lazily on first read; later reads return the stored field.
        /// </summary>
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> global::WinRT.IWinRTObject.QueryInterfaceCache => _queryInterfaceCache ?? MakeQueryInterfaceCache();
        private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> MakeAdditionalTypeData()
        {
            global::System.Threading.Interlocked.CompareExchange(ref _additionalTypeData, new(), null);
            return _additionalTypeData;
        }
        /// <summary>
        /// Uses the same lazy, race-tolerant creation as QueryInterfaceCache.
        /// </summary>
        global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object> global::WinRT.IWinRTObject.AdditionalTypeData => _additionalTypeData ?? MakeAdditionalTypeData();

        /// <summary>
        /// These setters and export calls pass their arguments unchanged to the native object. This
        /// class checks no range for tempo, pitch or volume.
        /// </summary>
        public void SetTempo(double tempo)
        {
            global::ABI.UnmixEngine.IMediaExporterMethods.SetTempo(_objRef_global__UnmixEngine_IMediaExporter, tempo);
        }
        public void SetPitch(double pitch)
        {
            global::ABI.UnmixEngine.IMediaExporterMethods.SetPitch(_objRef_global__UnmixEngine_IMediaExporter, pitch);
        }
        public void SetTrackVolume(global::UnmixEngine.TrackId track, int volume)
        {
            global::ABI.UnmixEngine.IMediaExporterMethods.SetTrackVolume(_objRef_global__UnmixEngine_IMediaExporter, track, volume);
        }
        public void ExportMix(string destUrl)
        {
            global::ABI.UnmixEngine.IMediaExporterMethods.ExportMix(_objRef_global__UnmixEngine_IMediaExporter, destUrl);
        }
        /// <summary>
        /// The whole destUrls array is handed to the native helper as-is.
        /// </summary>
        public void ExportTracks(string[] destUrls)
        {
            global::ABI.UnmixEngine.IMediaExporterMethods.ExportTracks(_objRef_global__UnmixEngine_IMediaExporter, destUrls);
        }
        /// <summary>
        /// Forwards to the native object, which decides what an export in progress does.
        /// </summary>
        public void Cancel()
        {
            global::ABI.UnmixEngine.IMediaExporterMethods.Cancel(_objRef_global__UnmixEngine_IMediaExporter);
        }
        /// <summary>
        /// Each add or remove asks Get_ProgressChanged for a pair of delegates bound to this
        /// wrapper. Item1 subscribes a handler and Item2 unsubscribes it, and handlers receive
        /// ProgressChangeEventArgs.
        /// </summary>
        public event global::System.EventHandler<global::UnmixEngine.ProgressChangeEventArgs> ProgressChanged
        {
            add => global::ABI.UnmixEngine.IMediaExporterMethods.Get_ProgressChanged(_objRef_global__UnmixEngine_IMediaExporter, this).Item1(value);
            remove => global::ABI.UnmixEngine.IMediaExporterMethods.Get_ProgressChanged(_objRef_global__UnmixEngine_IMediaExporter, this).Item2(value);
        }

        /// <summary>
        /// Returns false for every IID, so GetInterface never returns at its first check.
        /// </summary>
        private bool IsOverridableInterface(global::System.Guid iid)
        {
            return false;
        }

        /// <summary>
        /// Answers COM interface queries on this wrapper. IInspectable is left NotHandled so the
        /// runtime's default handling applies, and any other IID is forwarded to the native object,
        /// returning Handled only when that object supplies it.
        /// </summary>
        global::System.Runtime.InteropServices.CustomQueryInterfaceResult global::System.Runtime.InteropServices.ICustomQueryInterface.GetInterface(ref global::System.Guid iid, out global::System.IntPtr ppv)
        {
            // Zeroed first, so the early returns leave ppv empty.
            ppv = (global::System.IntPtr)0;
            if (IsOverridableInterface(iid))
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }

            if (iid == global::WinRT.Interop.IID.IID_IInspectable)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
            }

            // TryAs returns an HRESULT, and any value of zero or more counts as success. On
            // success, ppv holds the native object's pointer for that interface.
            if (((global::WinRT.IWinRTObject)(this)).NativeObject.TryAs(iid, out ppv) >= 0)
            {
                return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.Handled;
            }

            return global::System.Runtime.InteropServices.CustomQueryInterfaceResult.NotHandled;
        }

        internal sealed partial class _IMediaExporterFactory : global::WinRT.IWinRTObject, global::System.Runtime.InteropServices.IDynamicInterfaceCastable
        {
            /// <summary>
            /// Activation factory for UnmixEngine.MediaExporter, queried for IMediaExporterFactory.
            /// Every CreateInstance call goes through it.
            /// </summary>
            private readonly global::WinRT.IObjectReference _obj;
            private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference>? _queryInterfaceCache;
            private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, object>? _additionalTypeData;

            private global::System.IntPtr ThisPtr => _obj.ThisPtr;

            public _IMediaExporterFactory()
            {
                // Looks up the factory by runtime class name, using the IID derived from the
                // helper type of IMediaExporterFactory.
                _obj = global::WinRT.ActivationFactory.Get("UnmixEngine.MediaExporter", global::WinRT.GuidGenerator.GetIID(global::WinRT.TypeExtensions.GetHelperType(typeof(global::UnmixEngine.IMediaExporterFactory))));
            }

            /// <summary>
            /// One shared factory, created during type initialization, so the lookup happens once
            /// per process.
            /// </summary>
            internal static _IMediaExporterFactory Instance { get; } = new _IMediaExporterFactory();

            global::WinRT.IObjectReference global::WinRT.IWinRTObject.NativeObject => _obj;
            /// <summary>
            /// Reports false, unlike the outer wrapper, so IWinRTObject is not told that _obj is an
            /// unwrappable native object.
            /// </summary>
            private protected bool _hasWrappedDefaultInterface => false;
            bool global::WinRT.IWinRTObject.HasUnwrappableNativeObject => _hasWrappedDefaultInterface;
            private global::System.Collections.Concurrent.ConcurrentDictionary<global::System.RuntimeTypeHandle, global::WinRT.IObjectReference> MakeQueryInterfaceCache()
            {
                // Same race-tolerant lazy creation as in the outer class.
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
            /// IMediaExporterFactory slot 6; the returned IMediaExporter pointer is owned by the caller.
            /// </summary>
            public unsafe global::System.IntPtr CreateInstance(string sourceUrl)
            {
                // The fixed block keeps the string pinned for the whole native call. GetAbi passes
                // it as the URL argument.
                global::WinRT.MarshalString.Pinnable __sourceUrl = new(sourceUrl);
                fixed (void* ___sourceUrl = __sourceUrl)
                {
                    global::System.IntPtr __retval = default;
                    // Reads the vtable through ThisPtr and calls entry 6 with the factory pointer,
                    // the marshaled URL and the address of __retval. A failing HRESULT becomes a
                    // managed exception before anything is returned.
                    global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr*, int>**)ThisPtr)[6](ThisPtr, global::WinRT.MarshalString.GetAbi(ref __sourceUrl), &__retval));
                    // Keeps _obj reachable until the native call has returned, because only its
                    // raw ThisPtr was passed.
                    global::System.GC.KeepAlive(_obj);
                    return __retval;
                }
            }
        }
    }
}
#pragma warning restore 0108
