/*
 * Fixed license for tests with no expiry and ten exports, counted only in memory.
 */
using App.BusinessModel.Store.Base;

namespace App.BusinessModel.Store.Models;

public class TestLicense : ILicense
{
    public DateTime? ExpiryDate => null;
    /// <summary>
    /// The explicit implementation turns the DateTime-typed ExpiryDate into the DateTimeOffset?
    /// that the interface expects.
    /// </summary>
    DateTimeOffset? ILicense.ExpiryDate => ExpiryDate;
    public bool IsPurchased => false;

    public void ConsumeExport()
    {
        if (RemainingExports > 0)
        {
            RemainingExports--;
        }
    }

    public int RemainingExports { get; private set; } = 10;
}
