/*
 * Persists the free trial's export allowance, start date and last launch date as one
 * comma-separated file under the common application data folder. The constructor starts an
 * asynchronous read, and each getter blocks on that read until it completes. The load merges the
 * file's values into the in-memory defaults and writes the merged values back. Setting
 * ExportAudioCount saves the file again. Dates are stored as UTC tick counts.
 */
namespace App.Common.Settings.Models;

public class TrialPeriodSettings
{
    /// <summary>
    /// Indexes start at 1 because field 0 is a leading placeholder that Save writes as 0.
    /// </summary>
    private const int ExportCountIndex = 1;
    private const int StartDateIndex = 2;
    private const int LastLaunchDateIndex = 3;
    /// <summary>
    /// Used when the file is missing or its count field cannot be parsed.
    /// </summary>
    private const int DefaultExportCount = 3;
    private const string SettingsDirectory = "\\sonata.mirolin";
    private const string SettingsFileName = "\\.mirolin_admx_db_v1.1.dat";

    private Task? _fileLoadTask;
    private int _exportCount = DefaultExportCount;
    /// <summary>
    /// Defaults to construction time, so with no file the trial starts now, and that start date is
    /// then saved.
    /// </summary>
    private DateTimeOffset _startDate = DateTimeOffset.UtcNow;
    private DateTimeOffset _lastLaunchDate = DateTimeOffset.UtcNow;
    private string _settingsDirectory;
    private string _settingsPath;

    public TrialPeriodSettings()
    {
        // CommonApplicationData is shared by all users of the machine. The constants begin with a
        // backslash, so plain concatenation yields the full path.
        var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        _settingsDirectory = appDataPath + SettingsDirectory;
        _settingsPath = _settingsDirectory + SettingsFileName;

        Load();
    }

    public int ExportAudioCount
    {
        get
        {
            // Waiting here means a read after construction returns the file's values rather than
            // the defaults.
            if (_fileLoadTask is { IsCompleted: false })
            {
                _fileLoadTask.Wait();
            }

            return _exportCount;
        }
        set
        {
            // Save rewrites the whole file, not just the count.
            _exportCount = value;
            Save();
        }
    }

    public DateTimeOffset StartDate
    {
        get
        {
            if (_fileLoadTask is { IsCompleted: false })
            {
                _fileLoadTask.Wait();
            }

            return _startDate;
        }
    }

    public DateTimeOffset LastLaunchDate
    {
        get
        {
            if (_fileLoadTask is { IsCompleted: false })
            {
                _fileLoadTask.Wait();
            }

            return _lastLaunchDate;
        }
    }


    private void Load()
    {
        // A missing or unreadable file faults the read; the continuation then skips parsing, and
        // Save writes the defaults, creating the file.
        _fileLoadTask = File.ReadAllTextAsync(_settingsPath).ContinueWith(task =>
        {
            if (!task.IsFaulted)
            {
                lock (this)
                {
                    // Example: "0,2,X,Y" splits into four parts, giving two exports left, start
                    // ticks X and last launch ticks Y. A file holding only "0,2" sets the count
                    // and keeps the default dates.
                    var split = task.Result.Split(",");
                    // We'll know that there are already tracked values if there are at least 2 elements in our array
                    if (split.Length > ExportCountIndex)
                    {
                        if (int.TryParse(split[ExportCountIndex], out int exportCount))
                        {
                            _exportCount = exportCount;
                        }
                    }
                    if (split.Length > StartDateIndex)
                    {
                        if (long.TryParse(split[StartDateIndex], out long startDateTicks))
                        {
                            _startDate = new DateTimeOffset(startDateTicks, TimeSpan.Zero);
                        }
                    }
                    if (split.Length > LastLaunchDateIndex)
                    {
                        if (long.TryParse(split[LastLaunchDateIndex], out long lastLaunchDateTicks))
                        {
                            var lastLaunchDate = new DateTimeOffset(lastLaunchDateTicks, TimeSpan.Zero);
                            // The later of the stored date and now wins. If the clock is set back
                            // below a stored date, that stored date is kept, and FreeLicense then
                            // reports the trial as expired.
                            if (lastLaunchDate > _lastLaunchDate)
                            {
                                _lastLaunchDate = lastLaunchDate;
                            }
                        }
                    }
                }
            }

            // Runs even after a failed read, so the current time is recorded as last launch date
            // whenever it is later than the stored one.
            Save();
        }, TaskScheduler.Default); // off the UI thread, whose getters wait for it
    }

    private void Save()
    {
        if (!Directory.Exists(_settingsDirectory))
        {
            Directory.CreateDirectory(_settingsDirectory);
        }

        // Field order must match the index constants: placeholder, count, start ticks, last launch
        // ticks.
        var ticks = $"0,{_exportCount},{_startDate.Ticks},{_lastLaunchDate.Ticks}";
        // The write is not awaited, so Save returns before the file is written.
        File.WriteAllTextAsync(_settingsPath, ticks);
    }
}
