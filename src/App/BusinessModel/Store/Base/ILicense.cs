namespace App.BusinessModel.Store.Base;

public interface ILicense
{
    int RemainingExports { get; }
    bool IsPurchased { get; }
    DateTimeOffset? ExpiryDate { get; }

    /// <summary>
    /// A license that does not count days never expires.
    /// </summary>
    bool IsExpired => false;
    int RemainingDays => 0;

    void ConsumeExport();
}
