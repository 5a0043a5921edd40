using App.BusinessModel.Store.Models;
using Xunit;

namespace App.Tests;

/// <summary>
/// The trial's one file, named as TrialPeriodSettings names it ("0,exports,startTicks,lastLaunchTicks").
/// TrialPeriodSettings saves it without awaiting, so Set lets a write still in flight land first and
/// checks that what it set stays.
/// </summary>
static class TrialFile
{
    static readonly string Dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\sonata.mirolin";
    static readonly string FilePath = Dir + "\\.mirolin_admx_db_v1.1.dat";

    public static string? Read()
    {
        try { return File.ReadAllText(FilePath); }
        catch (IOException) { return null; }
    }

    /// <summary>Writes the file, or deletes it for null.</summary>
    public static void Set(string? content)
    {
        for (var attempt = 0; attempt < 40; attempt++)
        {
            Thread.Sleep(50);
            Directory.CreateDirectory(Dir);
            if (content == null) File.Delete(FilePath);
            else File.WriteAllText(FilePath, content);
            Thread.Sleep(50);
            if (Read() == content) return;
        }
        throw new TimeoutException("The trial file kept changing.");
    }

    /// <summary>A trial with 3 exports left, started and last launched this many days from now.</summary>
    public static void Set(double startDaysFromNow, double lastLaunchDaysFromNow)
    {
        var now = DateTimeOffset.UtcNow;
        Set($"0,3,{now.AddDays(startDaysFromNow).UtcTicks},{now.AddDays(lastLaunchDaysFromNow).UtcTicks}");
    }

    /// <summary>Waits until the file holds this export count.</summary>
    public static void WaitForExports(int exports) =>
        SpinWait.SpinUntil(() => Read()?.StartsWith($"0,{exports},") == true, 2000);
}

/// <summary>
/// Every test that makes a FreeLicense (LicenseManager makes one too) starts without a trial file
/// and leaves none behind; they share the file, so they run one at a time in this collection.
/// </summary>
public abstract class TrialFileTests : IDisposable
{
    protected TrialFileTests() => TrialFile.Set(null);
    public void Dispose() => TrialFile.Set(null);
}

[Collection("Trial file")]
public class TrialTests : TrialFileTests
{
    [Fact]
    public void FreshTrialHasSevenDaysAndThreeExportsUsedOneAtATimeDownToZeroAndKept()
    {
        var license = new FreeLicense();
        Assert.Equal((7, false), (license.RemainingDays, license.IsExpired));

        // Exports are minutes apart, so each save lands before the next (saves are not awaited).
        var remaining = new List<int>();
        for (var export = 0; export <= 4; export++)
        {
            if (export > 0) license.ConsumeExport();
            remaining.Add(license.RemainingExports);
            TrialFile.WaitForExports(license.RemainingExports);
        }
        Assert.Equal(new[] { 3, 2, 1, 0, 0 }, remaining);
        Assert.Equal(0, new FreeLicense().RemainingExports); // the next launch
    }

    [Theory]
    [InlineData(0.01, false)]
    [InlineData(6.99, false)]
    [InlineData(7.01, true)]
    [InlineData(30, true)]
    public void TrialEndsSevenDaysAfterItsStart(double startedDaysAgo, bool expired)
    {
        TrialFile.Set(-startedDaysAgo, -startedDaysAgo);

        Assert.Equal(expired, new FreeLicense().IsExpired);
    }

    [Theory]
    [InlineData(-1, 1)] // last launched tomorrow
    [InlineData(1, -1)] // trial starts tomorrow
    public void TrialExpiresWhenTheClockHasGoneBack(double startDaysFromNow, double lastLaunchDaysFromNow)
    {
        TrialFile.Set(startDaysFromNow, lastLaunchDaysFromNow);

        Assert.True(new FreeLicense().IsExpired);
    }
}
