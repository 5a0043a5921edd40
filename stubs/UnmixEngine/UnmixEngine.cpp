// A stand-in for the UnmixEngine native engine, which the project does not hold. It does no
// source separation and plays no sound: it only lets the app's own code run. Written to the
// UnmixEngine ABI contract described in the README (interfaces, IIDs, vtable slots, behaviour).
//
// Plain COM over the Windows SDK headers: each interface is a C++ struct whose pure virtual
// methods follow the contract's slot order (IUnknown 0-2, IInspectable 3-5, own members from 6).
// MediaPlayer opens a file with Media Foundation's source reader to learn its duration and then
// moves a position clock; MediaExporter copies the source file to each destination.

#include <windows.h>
#include <inspectable.h>
#include <activation.h>
#include <roapi.h>
#include <winstring.h>
#include <eventtoken.h>
#include <mfapi.h>
#include <mfidl.h>
#include <mfreadwrite.h>
#include <propidl.h>

#include <new>
#include <string>
#include <utility>
#include <vector>
#include <cstring>
#include <cwchar>

#ifndef E_ILLEGAL_METHOD_CALL  // missing from some MinGW-w64 versions of winerror.h
#define E_ILLEGAL_METHOD_CALL ((HRESULT)0x8000000EL)
#endif

namespace {

// ---------------------------------------------------------------------------------------------
// Contract: enums, interfaces and IIDs
// ---------------------------------------------------------------------------------------------

enum PlayerState : INT32 { Closed = 0, Buffering = 1, Playing = 2, Paused = 3, Stopped = 4 };
enum ExporterState : INT32 { Started = 0, InProgress = 1, Finished = 2, Cancelled = 3, Error = 4 };
constexpr INT32 kTrackCount = 5;  // TrackId: Vocals, Piano, Drums, Bass, Other

struct IMediaPlayer : IInspectable {
    virtual HRESULT STDMETHODCALLTYPE OpenUrl(HSTRING url, boolean* result) = 0;            // 6
    virtual HRESULT STDMETHODCALLTYPE Play() = 0;                                           // 7
    virtual HRESULT STDMETHODCALLTYPE Pause() = 0;                                          // 8
    virtual HRESULT STDMETHODCALLTYPE Stop() = 0;                                           // 9
    virtual HRESULT STDMETHODCALLTYPE Close() = 0;                                          // 10
    virtual HRESULT STDMETHODCALLTYPE SetTrackVolume(INT32 track, INT32 volume) = 0;        // 11
    virtual HRESULT STDMETHODCALLTYPE get_Duration(INT64* ticks) = 0;                       // 12
    virtual HRESULT STDMETHODCALLTYPE get_Pitch(DOUBLE* value) = 0;                         // 13
    virtual HRESULT STDMETHODCALLTYPE put_Pitch(DOUBLE value) = 0;                          // 14
    virtual HRESULT STDMETHODCALLTYPE get_Position(INT64* ticks) = 0;                       // 15
    virtual HRESULT STDMETHODCALLTYPE put_Position(INT64 ticks) = 0;                        // 16
    virtual HRESULT STDMETHODCALLTYPE get_State(INT32* value) = 0;                          // 17
    virtual HRESULT STDMETHODCALLTYPE get_Tempo(DOUBLE* value) = 0;                         // 18
    virtual HRESULT STDMETHODCALLTYPE put_Tempo(DOUBLE value) = 0;                          // 19
    virtual HRESULT STDMETHODCALLTYPE add_PositionChanged(IUnknown* handler, EventRegistrationToken* token) = 0;  // 20
    virtual HRESULT STDMETHODCALLTYPE remove_PositionChanged(EventRegistrationToken token) = 0;                   // 21
    virtual HRESULT STDMETHODCALLTYPE add_StateChanged(IUnknown* handler, EventRegistrationToken* token) = 0;     // 22
    virtual HRESULT STDMETHODCALLTYPE remove_StateChanged(EventRegistrationToken token) = 0;                      // 23
};

struct IMediaExporter : IInspectable {
    virtual HRESULT STDMETHODCALLTYPE SetTempo(DOUBLE tempo) = 0;                           // 6
    virtual HRESULT STDMETHODCALLTYPE SetPitch(DOUBLE pitch) = 0;                           // 7
    virtual HRESULT STDMETHODCALLTYPE SetTrackVolume(INT32 track, INT32 volume) = 0;        // 8
    virtual HRESULT STDMETHODCALLTYPE ExportMix(HSTRING destUrl) = 0;                       // 9
    virtual HRESULT STDMETHODCALLTYPE ExportTracks(UINT32 count, HSTRING* destUrls) = 0;    // 10
    virtual HRESULT STDMETHODCALLTYPE Cancel() = 0;                                         // 11
    virtual HRESULT STDMETHODCALLTYPE add_ProgressChanged(IUnknown* handler, EventRegistrationToken* token) = 0;  // 12
    virtual HRESULT STDMETHODCALLTYPE remove_ProgressChanged(EventRegistrationToken token) = 0;                   // 13
};

struct IMediaExporterFactory : IInspectable {
    virtual HRESULT STDMETHODCALLTYPE CreateInstance(HSTRING sourceUrl, IMediaExporter** value) = 0;  // 6
};

struct IPositionChangeEventArgs : IInspectable {
    virtual HRESULT STDMETHODCALLTYPE get_Position(INT64* ticks) = 0;                       // 6
};

struct IStateChangeEventArgs : IInspectable {
    virtual HRESULT STDMETHODCALLTYPE get_State(INT32* value) = 0;                          // 6
};

struct IProgressChangeEventArgs : IInspectable {
    virtual HRESULT STDMETHODCALLTYPE get_Progress(INT32* value) = 0;                       // 6
    virtual HRESULT STDMETHODCALLTYPE get_State(INT32* value) = 0;                          // 7
};

// An EventHandler<T> delegate as it arrives at add_*: slot 3 is Invoke(sender, args).
struct IEventHandler : IUnknown {
    virtual HRESULT STDMETHODCALLTYPE Invoke(IInspectable* sender, IInspectable* args) = 0;
};

template <class I> struct IidOf;
#define UNMIX_IID(I, l, w1, w2, b0, b1, b2, b3, b4, b5, b6, b7) \
    template <> struct IidOf<I> { static constexpr GUID value = {l, w1, w2, {b0, b1, b2, b3, b4, b5, b6, b7}}; };
UNMIX_IID(IMediaPlayer, 0xEB82E564, 0x0262, 0x4C9C, 0x9A, 0xA4, 0x50, 0x01, 0xE1, 0x61, 0x2A, 0x9D)
UNMIX_IID(IMediaExporter, 0x4FA9771D, 0xE652, 0x4113, 0xA7, 0xB2, 0x5F, 0x8D, 0xF6, 0x10, 0x90, 0x03)
UNMIX_IID(IMediaExporterFactory, 0x3A640334, 0x9E2B, 0x4752, 0x92, 0x6C, 0x15, 0xD3, 0x7A, 0xB7, 0x20, 0x55)
UNMIX_IID(IPositionChangeEventArgs, 0x09C724B4, 0xC45B, 0x4980, 0x91, 0xEE, 0x6B, 0x54, 0x4A, 0xE0, 0xC6, 0x09)
UNMIX_IID(IStateChangeEventArgs, 0x4252D689, 0x3997, 0x4DAD, 0x88, 0xC0, 0x4F, 0xF2, 0x75, 0x38, 0x95, 0x0F)
UNMIX_IID(IProgressChangeEventArgs, 0xC19AE4A7, 0xF06E, 0x4050, 0x96, 0x3B, 0xED, 0x92, 0xEC, 0x26, 0xA3, 0x41)
UNMIX_IID(IActivationFactory, 0x00000035, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46)
UNMIX_IID(IUnknown, 0x00000000, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46)
UNMIX_IID(IInspectable, 0xAF86E2E0, 0xB12D, 0x4C6A, 0x9C, 0x5A, 0xD7, 0xAA, 0x65, 0x10, 0x1E, 0x90)
constexpr GUID kIID_IAgileObject = {0x94EA2B94, 0xE9CC, 0x49E0, {0xC0, 0xFF, 0xEE, 0x64, 0xCA, 0x8F, 0x5B, 0x90}};
#undef UNMIX_IID

// ---------------------------------------------------------------------------------------------
// Helpers
// ---------------------------------------------------------------------------------------------

volatile LONG g_objects = 0;          // live objects, for DllCanUnloadNow
volatile LONG64 g_nextToken = 0;      // event registration tokens

std::wstring ToWString(HSTRING s)
{
    UINT32 length = 0;
    const wchar_t* buffer = WindowsGetStringRawBuffer(s, &length);
    return std::wstring(buffer, length);
}

// Stores a property value through an out pointer.
template <class T>
HRESULT Out(T* out, T value)
{
    if (!out) return E_POINTER;
    *out = value;
    return S_OK;
}

class SrwGuard {
public:
    explicit SrwGuard(SRWLOCK& lock) : lock_(lock) { AcquireSRWLockExclusive(&lock_); }
    ~SrwGuard() { ReleaseSRWLockExclusive(&lock_); }
    SrwGuard(const SrwGuard&) = delete;
    SrwGuard& operator=(const SrwGuard&) = delete;
private:
    SRWLOCK& lock_;
};

// IUnknown and IInspectable for an object whose interfaces are First (its default) and Rest.
// D names the runtime class through D::kName (nullptr for an activation factory).
template <class D, class First, class... Rest>
class ComObject : public First, public Rest... {
public:
    HRESULT STDMETHODCALLTYPE QueryInterface(REFIID riid, void** ppv) override
    {
        if (!ppv) return E_POINTER;
        void* p = nullptr;
        if (riid == IidOf<IUnknown>::value || riid == IidOf<IInspectable>::value ||
            riid == kIID_IAgileObject || riid == IidOf<First>::value)
            p = static_cast<First*>(this);
        else
            (void)((riid == IidOf<Rest>::value && (p = static_cast<Rest*>(this)) != nullptr) || ...);
        *ppv = p;
        if (!p) return E_NOINTERFACE;
        AddRef();
        return S_OK;
    }
    ULONG STDMETHODCALLTYPE AddRef() override { return static_cast<ULONG>(InterlockedIncrement(&refs_)); }
    ULONG STDMETHODCALLTYPE Release() override
    {
        const LONG count = InterlockedDecrement(&refs_);
        if (count == 0) delete this;
        return static_cast<ULONG>(count);
    }
    HRESULT STDMETHODCALLTYPE GetIids(ULONG* count, IID** iids) override
    {
        if (!count || !iids) return E_POINTER;
        const IID list[] = {IidOf<First>::value, IidOf<Rest>::value...};
        *count = 0;
        *iids = static_cast<IID*>(CoTaskMemAlloc(sizeof(list)));
        if (!*iids) return E_OUTOFMEMORY;
        memcpy(*iids, list, sizeof(list));
        *count = static_cast<ULONG>(sizeof(list) / sizeof(list[0]));
        return S_OK;
    }
    HRESULT STDMETHODCALLTYPE GetRuntimeClassName(HSTRING* name) override
    {
        if (!name) return E_POINTER;
        *name = nullptr;
        if constexpr (D::kName == nullptr)
            return E_ILLEGAL_METHOD_CALL;
        else
            return WindowsCreateString(D::kName, static_cast<UINT32>(wcslen(D::kName)), name);
    }
    HRESULT STDMETHODCALLTYPE GetTrustLevel(TrustLevel* level) override { return Out(level, BaseTrust); }

protected:
    ComObject() { InterlockedIncrement(&g_objects); }
    virtual ~ComObject() { InterlockedDecrement(&g_objects); }
    ComObject(const ComObject&) = delete;
    ComObject& operator=(const ComObject&) = delete;

    // A worker thread takes a reference only while the object is still alive, so that an event
    // never hands out an object whose last reference is already gone.
    bool TryAddRef()
    {
        LONG count = InterlockedCompareExchange(&refs_, 0, 0);
        while (count > 0) {
            const LONG seen = InterlockedCompareExchange(&refs_, count + 1, count);
            if (seen == count) return true;
            count = seen;
        }
        return false;
    }

private:
    volatile LONG refs_ = 1;
};

// The handlers of one event: token -> AddRef'd delegate.
class EventSource {
public:
    EventSource() = default;
    EventSource(const EventSource&) = delete;
    EventSource& operator=(const EventSource&) = delete;
    ~EventSource()
    {
        for (auto& entry : handlers_) entry.second->Release();
    }

    HRESULT Add(IUnknown* handler, EventRegistrationToken* token)
    {
        if (!handler || !token) return E_POINTER;
        token->value = InterlockedIncrement64(&g_nextToken);
        SrwGuard guard(lock_);
        try {
            handlers_.emplace_back(token->value, handler);
        } catch (...) {
            return E_OUTOFMEMORY;
        }
        handler->AddRef();
        return S_OK;
    }

    HRESULT Remove(EventRegistrationToken token)
    {
        IUnknown* removed = nullptr;
        {
            SrwGuard guard(lock_);
            for (auto it = handlers_.begin(); it != handlers_.end(); ++it) {
                if (it->first == token.value) {
                    removed = it->second;
                    handlers_.erase(it);
                    break;
                }
            }
        }
        if (removed) removed->Release();
        return S_OK;
    }

    // Calls every handler outside the lock, so that a handler may add or remove handlers.
    void Raise(IInspectable* sender, IInspectable* args)
    {
        std::vector<IUnknown*> snapshot;
        {
            SrwGuard guard(lock_);
            try {
                snapshot.reserve(handlers_.size());
            } catch (...) {
                return;
            }
            for (auto& entry : handlers_) {
                entry.second->AddRef();
                snapshot.push_back(entry.second);
            }
        }
        for (IUnknown* handler : snapshot) {
            static_cast<IEventHandler*>(handler)->Invoke(sender, args);
            handler->Release();
        }
    }

private:
    SRWLOCK lock_ = SRWLOCK_INIT;
    std::vector<std::pair<INT64, IUnknown*>> handlers_;
};

// ---------------------------------------------------------------------------------------------
// Event arguments
// ---------------------------------------------------------------------------------------------

class PositionChangeEventArgs final : public ComObject<PositionChangeEventArgs, IPositionChangeEventArgs> {
public:
    static constexpr const wchar_t* kName = L"UnmixEngine.PositionChangeEventArgs";
    explicit PositionChangeEventArgs(INT64 position) : position_(position) {}
    HRESULT STDMETHODCALLTYPE get_Position(INT64* ticks) override { return Out(ticks, position_); }
private:
    const INT64 position_;
};

class StateChangeEventArgs final : public ComObject<StateChangeEventArgs, IStateChangeEventArgs> {
public:
    static constexpr const wchar_t* kName = L"UnmixEngine.StateChangeEventArgs";
    explicit StateChangeEventArgs(INT32 state) : state_(state) {}
    HRESULT STDMETHODCALLTYPE get_State(INT32* value) override { return Out(value, state_); }
private:
    const INT32 state_;
};

class ProgressChangeEventArgs final : public ComObject<ProgressChangeEventArgs, IProgressChangeEventArgs> {
public:
    static constexpr const wchar_t* kName = L"UnmixEngine.ProgressChangeEventArgs";
    ProgressChangeEventArgs(INT32 progress, INT32 state) : progress_(progress), state_(state) {}
    HRESULT STDMETHODCALLTYPE get_Progress(INT32* value) override { return Out(value, progress_); }
    HRESULT STDMETHODCALLTYPE get_State(INT32* value) override { return Out(value, state_); }
private:
    const INT32 progress_;
    const INT32 state_;
};

// Creates the arguments, raises the event with them and drops the creator's reference.
template <class Args, class... Values>
void RaiseWith(EventSource& event, IInspectable* sender, Values... values)
{
    Args* args = new (std::nothrow) Args(values...);
    if (!args) return;
    event.Raise(sender, args);
    args->Release();
}

// ---------------------------------------------------------------------------------------------
// Media Foundation: the duration of a readable audio file
// ---------------------------------------------------------------------------------------------

HRESULT g_mfStartup = E_FAIL;

BOOL CALLBACK StartMediaFoundation(PINIT_ONCE, PVOID, PVOID*)
{
    g_mfStartup = MFStartup(MF_VERSION, MFSTARTUP_FULL);
    return TRUE;
}

bool ReadDuration(const std::wstring& path, INT64* duration)
{
    static INIT_ONCE once = INIT_ONCE_STATIC_INIT;
    InitOnceExecuteOnce(&once, StartMediaFoundation, nullptr, nullptr);
    if (FAILED(g_mfStartup) || path.empty()) return false;

    IMFSourceReader* reader = nullptr;
    HRESULT hr = MFCreateSourceReaderFromURL(path.c_str(), nullptr, &reader);
    if (FAILED(hr)) return false;

    IMFMediaType* type = nullptr;  // a file without an audio stream is no use to the player
    hr = reader->GetCurrentMediaType(static_cast<DWORD>(MF_SOURCE_READER_FIRST_AUDIO_STREAM), &type);
    if (SUCCEEDED(hr)) {
        type->Release();
        PROPVARIANT value;
        PropVariantInit(&value);
        hr = reader->GetPresentationAttribute(static_cast<DWORD>(MF_SOURCE_READER_MEDIASOURCE),
                                              MF_PD_DURATION, &value);
        if (SUCCEEDED(hr)) {
            if (value.vt == VT_UI8)
                *duration = static_cast<INT64>(value.uhVal.QuadPart);
            else
                hr = E_UNEXPECTED;
            PropVariantClear(&value);
        }
    }
    reader->Release();
    return SUCCEEDED(hr);
}

// ---------------------------------------------------------------------------------------------
// MediaPlayer: a position clock, no sound
// ---------------------------------------------------------------------------------------------

class MediaPlayer final : public ComObject<MediaPlayer, IMediaPlayer> {
public:
    static constexpr const wchar_t* kName = L"UnmixEngine.MediaPlayer";

    MediaPlayer()
    {
        LARGE_INTEGER frequency;
        QueryPerformanceFrequency(&frequency);
        frequency_ = static_cast<double>(frequency.QuadPart);
        for (INT32& volume : volumes_) volume = 100;
    }

    ~MediaPlayer() override { StopWorker(); }

    HRESULT STDMETHODCALLTYPE OpenUrl(HSTRING url, boolean* result) override
    {
        if (!result) return E_POINTER;
        *result = false;
        INT64 duration = 0;
        try {
            if (!ReadDuration(ToWString(url), &duration)) return S_OK;
        } catch (...) {
            return E_OUTOFMEMORY;
        }
        INT32 previous;
        {
            SrwGuard guard(lock_);
            previous = state_;
            state_ = Stopped;
            duration_ = duration;
            position_ = 0;
        }
        if (previous != Stopped) RaiseState(Stopped);
        *result = true;
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE Play() override
    {
        {
            SrwGuard guard(lock_);
            if (state_ == Closed || state_ == Playing) return S_OK;
            if (!thread_) {
                // Each worker has its own wake event. The lock is held, so the new worker sees
                // wake_ and workerId_ set before it looks at them.
                wake_ = CreateEventW(nullptr, FALSE, FALSE, nullptr);
                if (wake_) thread_ = CreateThread(nullptr, 0, &MediaPlayer::ThreadProc, this, 0, &workerId_);
                if (!thread_) {
                    const HRESULT hr = HRESULT_FROM_WIN32(GetLastError());
                    if (wake_) CloseHandle(wake_);
                    wake_ = nullptr;
                    workerId_ = 0;
                    return hr;
                }
            }
            state_ = Playing;
            last_ = Now();
            SetEvent(wake_);
        }
        RaiseState(Playing);
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE Pause() override
    {
        {
            SrwGuard guard(lock_);
            if (state_ != Playing) return S_OK;
            AdvanceLocked();
            state_ = Paused;
        }
        RaiseState(Paused);
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE Stop() override
    {
        {
            SrwGuard guard(lock_);
            if (state_ != Playing && state_ != Paused) return S_OK;
            state_ = Stopped;
            position_ = 0;
        }
        RaiseState(Stopped);
        RaisePosition(0);
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE Close() override
    {
        StopWorker();
        INT32 previous;
        {
            SrwGuard guard(lock_);
            previous = state_;
            state_ = Closed;
            duration_ = 0;
            position_ = 0;
        }
        if (previous != Closed) RaiseState(Closed);
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE SetTrackVolume(INT32 track, INT32 volume) override
    {
        if (track < 0 || track >= kTrackCount) return E_INVALIDARG;
        SrwGuard guard(lock_);
        volumes_[track] = volume;
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE get_Duration(INT64* ticks) override
    {
        SrwGuard guard(lock_);
        return Out(ticks, duration_);
    }

    HRESULT STDMETHODCALLTYPE get_Pitch(DOUBLE* value) override
    {
        SrwGuard guard(lock_);
        return Out(value, pitch_);
    }

    HRESULT STDMETHODCALLTYPE put_Pitch(DOUBLE value) override
    {
        SrwGuard guard(lock_);
        pitch_ = value;
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE get_Position(INT64* ticks) override
    {
        SrwGuard guard(lock_);
        AdvanceLocked();
        return Out(ticks, position_);
    }

    HRESULT STDMETHODCALLTYPE put_Position(INT64 ticks) override
    {
        {
            SrwGuard guard(lock_);
            AdvanceLocked();
            if (ticks > duration_) ticks = duration_;
            if (ticks < 0) ticks = 0;
            position_ = ticks;
        }
        RaisePosition(ticks);
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE get_State(INT32* value) override
    {
        SrwGuard guard(lock_);
        return Out(value, state_);
    }

    HRESULT STDMETHODCALLTYPE get_Tempo(DOUBLE* value) override
    {
        SrwGuard guard(lock_);
        return Out(value, tempo_);
    }

    HRESULT STDMETHODCALLTYPE put_Tempo(DOUBLE value) override
    {
        SrwGuard guard(lock_);
        AdvanceLocked();  // the time played so far counts at the old tempo
        tempo_ = value;
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE add_PositionChanged(IUnknown* handler, EventRegistrationToken* token) override
    {
        return positionChanged_.Add(handler, token);
    }
    HRESULT STDMETHODCALLTYPE remove_PositionChanged(EventRegistrationToken token) override
    {
        return positionChanged_.Remove(token);
    }
    HRESULT STDMETHODCALLTYPE add_StateChanged(IUnknown* handler, EventRegistrationToken* token) override
    {
        return stateChanged_.Add(handler, token);
    }
    HRESULT STDMETHODCALLTYPE remove_StateChanged(EventRegistrationToken token) override
    {
        return stateChanged_.Remove(token);
    }

private:
    static constexpr DWORD kTickMs = 200;

    static INT64 Now()
    {
        LARGE_INTEGER now;
        QueryPerformanceCounter(&now);
        return now.QuadPart;
    }

    // Moves the position on by the time since the last call, times Tempo (lock held).
    void AdvanceLocked()
    {
        const INT64 now = Now();
        if (state_ == Playing) {
            double speed = tempo_ > 0 ? tempo_ : 0;  // NaN and negative tempos stand still
            if (speed > 1000) speed = 1000;
            const double step = static_cast<double>(now - last_) * 1e7 / frequency_ * speed;  // 100 ns
            position_ = step >= static_cast<double>(duration_ - position_) ? duration_
                                                                           : position_ + static_cast<INT64>(step);
        }
        last_ = now;
    }

    void RaiseState(INT32 state) { RaiseWith<StateChangeEventArgs>(stateChanged_, this, state); }
    void RaisePosition(INT64 position) { RaiseWith<PositionChangeEventArgs>(positionChanged_, this, position); }

    static DWORD WINAPI ThreadProc(LPVOID self) { return static_cast<MediaPlayer*>(self)->Run(); }

    // Lives from the first Play to Close or the last Release; idles while not Playing.
    DWORD Run()
    {
        HANDLE wake;
        {
            SrwGuard guard(lock_);
            wake = wake_;
        }
        for (;;) {
            bool playing;
            {
                SrwGuard guard(lock_);
                if (workerId_ != GetCurrentThreadId()) return 0;  // stopped: wake is closed or closing
                playing = state_ == Playing;
            }
            WaitForSingleObject(wake, playing ? kTickMs : INFINITE);
            if (!TryAddRef()) return 0;  // the object is being destroyed
            Tick();
            if (Release() == 0) return 0;  // that was the last reference: the object is gone
        }
    }

    void Tick()
    {
        INT64 position;
        bool ended;
        {
            SrwGuard guard(lock_);
            if (workerId_ != GetCurrentThreadId() || state_ != Playing) return;
            AdvanceLocked();
            ended = position_ >= duration_;
            if (ended) {
                state_ = Stopped;
                position_ = 0;
            }
            position = position_;
        }
        if (ended) RaiseState(Stopped);
        RaisePosition(position);
    }

    // Ends the worker and waits for it, unless the worker itself is the caller (an event handler
    // calling Close, or the last Release happening on the worker).
    void StopWorker()
    {
        HANDLE thread, wake;
        DWORD id;
        {
            SrwGuard guard(lock_);
            thread = thread_;
            wake = wake_;
            id = workerId_;
            thread_ = wake_ = nullptr;
            workerId_ = 0;
        }
        if (!thread) return;
        SetEvent(wake);
        if (id != GetCurrentThreadId()) WaitForSingleObject(thread, INFINITE);
        CloseHandle(thread);
        CloseHandle(wake);  // a worker that stops itself does not wait on it again
    }

    SRWLOCK lock_ = SRWLOCK_INIT;
    INT32 state_ = Closed;
    INT64 duration_ = 0;
    INT64 position_ = 0;
    INT64 last_ = 0;  // performance counter at the last AdvanceLocked
    double frequency_ = 1;
    double pitch_ = 0;
    double tempo_ = 1;
    INT32 volumes_[kTrackCount];
    HANDLE thread_ = nullptr;
    HANDLE wake_ = nullptr;  // the current worker's wake event
    DWORD workerId_ = 0;
    EventSource positionChanged_;
    EventSource stateChanged_;
};

// ---------------------------------------------------------------------------------------------
// MediaExporter: copies the source file to each destination
// ---------------------------------------------------------------------------------------------

class MediaExporter final : public ComObject<MediaExporter, IMediaExporter> {
public:
    static constexpr const wchar_t* kName = L"UnmixEngine.MediaExporter";

    explicit MediaExporter(std::wstring source) : source_(std::move(source))
    {
        for (INT32& volume : volumes_) volume = 100;
    }

    ~MediaExporter() override
    {
        InterlockedExchange(&cancel_, 1);
        HANDLE thread;
        {
            SrwGuard guard(lock_);
            thread = thread_;
        }
        if (thread) {  // the worker itself may hold the last reference: then it is not waited for
            if (GetThreadId(thread) != GetCurrentThreadId()) WaitForSingleObject(thread, INFINITE);
            CloseHandle(thread);
        }
    }

    HRESULT STDMETHODCALLTYPE SetTempo(DOUBLE tempo) override
    {
        SrwGuard guard(lock_);
        tempo_ = tempo;
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE SetPitch(DOUBLE pitch) override
    {
        SrwGuard guard(lock_);
        pitch_ = pitch;
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE SetTrackVolume(INT32 track, INT32 volume) override
    {
        if (track < 0 || track >= kTrackCount) return E_INVALIDARG;
        SrwGuard guard(lock_);
        volumes_[track] = volume;
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE ExportMix(HSTRING destUrl) override
    {
        return ExportTracks(1, &destUrl);
    }

    // destUrls[i] is the track whose TrackId is i; the stand-in writes the source to each.
    HRESULT STDMETHODCALLTYPE ExportTracks(UINT32 count, HSTRING* destUrls) override
    {
        if (count && !destUrls) return E_POINTER;
        if (count > static_cast<UINT32>(kTrackCount)) return E_INVALIDARG;
        std::vector<std::wstring> destinations;
        try {
            for (UINT32 i = 0; i < count; ++i) destinations.push_back(ToWString(destUrls[i]));
        } catch (...) {
            return E_OUTOFMEMORY;
        }
        SrwGuard guard(lock_);
        if (thread_) {
            if (WaitForSingleObject(thread_, 0) != WAIT_OBJECT_0) return E_ILLEGAL_METHOD_CALL;
            CloseHandle(thread_);
            thread_ = nullptr;
        }
        destinations_ = std::move(destinations);
        InterlockedExchange(&cancel_, 0);
        thread_ = CreateThread(nullptr, 0, &MediaExporter::ThreadProc, this, 0, nullptr);
        return thread_ ? S_OK : HRESULT_FROM_WIN32(GetLastError());
    }

    HRESULT STDMETHODCALLTYPE Cancel() override
    {
        InterlockedExchange(&cancel_, 1);
        return S_OK;
    }

    HRESULT STDMETHODCALLTYPE add_ProgressChanged(IUnknown* handler, EventRegistrationToken* token) override
    {
        return progressChanged_.Add(handler, token);
    }
    HRESULT STDMETHODCALLTYPE remove_ProgressChanged(EventRegistrationToken token) override
    {
        return progressChanged_.Remove(token);
    }

private:
    static constexpr DWORD kChunk = 64 * 1024;

    static DWORD WINAPI ThreadProc(LPVOID self) { return static_cast<MediaExporter*>(self)->Run(); }

    // Raises ProgressChanged from the worker. False means the object is gone or going: the worker
    // must then return at once and touch no member.
    bool Report(INT32 progress, INT32 state)
    {
        if (!TryAddRef()) return false;
        RaiseWith<ProgressChangeEventArgs>(progressChanged_, this, progress, state);
        return Release() != 0;
    }

    DWORD Run()
    {
        std::vector<std::wstring> destinations;  // local: a partial file is removed even if the
        {                                        // object goes away in the middle
            SrwGuard guard(lock_);
            destinations.swap(destinations_);
        }
        if (!Report(0, Started)) return 0;

        HANDLE source = CreateFileW(source_.c_str(), GENERIC_READ, FILE_SHARE_READ, nullptr, OPEN_EXISTING,
                                    FILE_FLAG_SEQUENTIAL_SCAN, nullptr);
        LARGE_INTEGER size = {};
        INT32 outcome = Finished;
        if (source == INVALID_HANDLE_VALUE || !GetFileSizeEx(source, &size)) outcome = Error;

        const ULONGLONG total = static_cast<ULONGLONG>(size.QuadPart) * destinations.size();
        ULONGLONG done = 0;
        INT32 percent = 0;
        BYTE buffer[kChunk];

        for (size_t i = 0; outcome == Finished && i < destinations.size(); ++i) {
            const LARGE_INTEGER start = {};
            HANDLE target = INVALID_HANDLE_VALUE;
            if (SetFilePointerEx(source, start, nullptr, FILE_BEGIN))
                target = CreateFileW(destinations[i].c_str(), GENERIC_WRITE, 0, nullptr, CREATE_ALWAYS,
                                     FILE_ATTRIBUTE_NORMAL, nullptr);
            if (target == INVALID_HANDLE_VALUE) {
                outcome = Error;
                break;
            }
            bool alive = true;
            for (;;) {
                if (InterlockedCompareExchange(&cancel_, 0, 0)) {
                    outcome = Cancelled;
                    break;
                }
                DWORD got = 0, put = 0;
                if (!ReadFile(source, buffer, kChunk, &got, nullptr)) {
                    outcome = Error;
                    break;
                }
                if (got == 0) break;
                if (!WriteFile(target, buffer, got, &put, nullptr) || put != got) {
                    outcome = Error;
                    break;
                }
                done += got;
                const INT32 now = static_cast<INT32>(total ? done * 100 / total : 100);
                if (now != percent) {
                    percent = now;
                    if (!Report(percent, InProgress)) {
                        alive = false;
                        break;
                    }
                }
            }
            CloseHandle(target);
            if (outcome != Finished || !alive) DeleteFileW(destinations[i].c_str());  // no half-written file
            if (!alive) {
                CloseHandle(source);
                return 0;
            }
        }
        if (source != INVALID_HANDLE_VALUE) CloseHandle(source);

        Report(outcome == Finished ? 100 : percent, outcome);
        return 0;
    }

    const std::wstring source_;
    SRWLOCK lock_ = SRWLOCK_INIT;
    double tempo_ = 1;
    double pitch_ = 0;
    INT32 volumes_[kTrackCount];
    std::vector<std::wstring> destinations_;
    HANDLE thread_ = nullptr;
    volatile LONG cancel_ = 0;
    EventSource progressChanged_;
};

// ---------------------------------------------------------------------------------------------
// Activation factories
// ---------------------------------------------------------------------------------------------

class MediaPlayerFactory final : public ComObject<MediaPlayerFactory, IActivationFactory> {
public:
    static constexpr const wchar_t* kName = nullptr;
    HRESULT STDMETHODCALLTYPE ActivateInstance(IInspectable** instance) override
    {
        if (!instance) return E_POINTER;
        *instance = new (std::nothrow) MediaPlayer();
        return *instance ? S_OK : E_OUTOFMEMORY;
    }
};

class MediaExporterFactory final
    : public ComObject<MediaExporterFactory, IActivationFactory, IMediaExporterFactory> {
public:
    static constexpr const wchar_t* kName = nullptr;
    HRESULT STDMETHODCALLTYPE ActivateInstance(IInspectable** instance) override
    {
        if (!instance) return E_POINTER;
        *instance = nullptr;
        return E_NOTIMPL;  // a MediaExporter needs its source: IMediaExporterFactory::CreateInstance
    }
    HRESULT STDMETHODCALLTYPE CreateInstance(HSTRING sourceUrl, IMediaExporter** value) override
    {
        if (!value) return E_POINTER;
        *value = nullptr;
        try {
            *value = new (std::nothrow) MediaExporter(ToWString(sourceUrl));
        } catch (...) {
        }
        return *value ? S_OK : E_OUTOFMEMORY;
    }
};

}  // namespace

// ---------------------------------------------------------------------------------------------
// Exports (undecorated names through UnmixEngine.def)
// ---------------------------------------------------------------------------------------------

extern "C" HRESULT STDAPICALLTYPE DllGetActivationFactory(HSTRING activatableClassId,
                                                        IActivationFactory** factory)
{
    if (!factory) return E_POINTER;
    *factory = nullptr;
    UINT32 length = 0;
    const wchar_t* id = WindowsGetStringRawBuffer(activatableClassId, &length);
    const auto is = [&](const wchar_t* name) {
        return length == wcslen(name) && wmemcmp(id, name, length) == 0;
    };
    if (is(L"UnmixEngine.MediaPlayer"))
        *factory = new (std::nothrow) MediaPlayerFactory();
    else if (is(L"UnmixEngine.MediaExporter"))
        *factory = static_cast<IActivationFactory*>(new (std::nothrow) MediaExporterFactory());
    else
        return CLASS_E_CLASSNOTAVAILABLE;
    return *factory ? S_OK : E_OUTOFMEMORY;
}

extern "C" HRESULT STDAPICALLTYPE DllCanUnloadNow()
{
    return InterlockedCompareExchange(&g_objects, 0, 0) == 0 ? S_OK : S_FALSE;
}
