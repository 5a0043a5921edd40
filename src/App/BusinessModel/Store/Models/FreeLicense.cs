/*
 * Trial license whose export allowance and start date come from TrialPeriodSettings, giving a
 * seven-day period counted from the recorded start date.
 */
using App.BusinessModel.Store.Base;
using Windows.Services.Store;
using App.Common.Settings.Models;

namespace App.BusinessModel.Store.Models;

public class FreeLicense : ILicense
{
    private const int FreePeriodDurationDays = 7;

    /// <summary>
    /// Each FreeLicense builds its own TrialPeriodSettings, which starts reading the trial file as
    /// soon as it is constructed.
    /// </summary>
    private TrialPeriodSettings TrialPeriodSettings { get; } = new();

    public int RemainingExports
    {
        get => TrialPeriodSettings.ExportAudioCount;
        set => TrialPeriodSettings.ExportAudioCount = value;
    }

    public bool IsPurchased => false;

    public DateTimeOffset? ExpiryDate
    {
        get
        {
            var now = DateTimeOffset.UtcNow;
            // If the clock reads earlier than the recorded start or last launch date, ExpiryDate
            // returns now, so IsExpired is true.
            if (now >= TrialPeriodSettings.StartDate && now >= TrialPeriodSettings.LastLaunchDate)
            {
                return TrialPeriodSettings.StartDate.AddDays(FreePeriodDurationDays);
            }

            return now;
        }
    }

    public bool IsExpired => ExpiryDate <= DateTimeOffset.UtcNow;

    /// <summary>
    /// TimeSpan.Days truncates toward zero, so 2.5 days left gives 3 and 0.5 days left gives 1.
    /// </summary>
    public int RemainingDays => (ExpiryDate - DateTimeOffset.UtcNow)?.Days + 1 ?? 0;

    /// <summary>
    /// The count stops at zero, and each decrement is written through to the trial file.
    /// </summary>
    public void ConsumeExport()
    {
        if (RemainingExports > 0)
        {
            RemainingExports--;
        }
    }
}
