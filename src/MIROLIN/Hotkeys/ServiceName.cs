namespace MIROLIN.Hotkeys;

/// <summary>
/// The part of the song that a hotkey switches on and off.
/// </summary>
public enum ServiceName
{
    None,
    Drums,
    Vocals,
    Piano,
    Bass,
    Instruments
}
