/*
 * Xunit theories feed sample inputs straight into the converters and helper methods and compare
 * the text, glyph or visibility each returns.
 */
using App.Converter;
using Microsoft.UI.Xaml;
using Xunit;

namespace App.Tests;

/// <summary>The texts and visibilities that the views show through the converters.</summary>
public class ConverterTests
{
    /// <summary>
    /// 59.9 gives 00:00:59, so fractional seconds are cut off, not rounded; 90061 is 86400 + 3661,
    /// so whole days are dropped.
    /// </summary>
    [Theory]
    [InlineData(0, "00:00:00")]
    [InlineData(3661, "01:01:01")]
    [InlineData(59.9, "00:00:59")]
    [InlineData(36000.0, "10:00:00")]
    [InlineData(90061.0, "01:01:01")] // a day and 1:01:01
    public void PlayerTimeIsHoursMinutesSecondsOfSecondsGiven(object seconds, string expected)
    {
        // The value is passed as object because the cases mix int and double.
        Assert.Equal(expected, new TimeFormatConverter().Convert(seconds, typeof(string), null!, "en-US"));
    }

    /// <summary>
    /// 11, 12 and 13 take "th" even though they end in 1, 2 and 3, while 21, 22, 23 and 31 follow
    /// their last digit.
    /// </summary>
    [Theory]
    [InlineData(1, "1st")]
    [InlineData(2, "2nd")]
    [InlineData(3, "3rd")]
    [InlineData(4, "4th")]
    [InlineData(11, "11th")]
    [InlineData(12, "12th")]
    [InlineData(13, "13th")]
    [InlineData(21, "21st")]
    [InlineData(22, "22nd")]
    [InlineData(23, "23rd")]
    [InlineData(31, "31st")]
    public void PurchaseDatesReadAsOrdinalDayMonthYear(int day, string ordinal)
    {
        var text = new DateTimeToStringConverter().Convert(new DateTime(2024, 3, day), typeof(string), null!, "en-US");

        Assert.Equal($"{ordinal} March 2024", text);
    }

    [Theory]
    [InlineData(true, Visibility.Visible, Visibility.Collapsed)]
    [InlineData(false, Visibility.Collapsed, Visibility.Visible)]
    [InlineData(null, Visibility.Collapsed, Visibility.Visible)]
    public void ShowIfShowsOnTrueAndHideIfIsItsOpposite(bool? value, Visibility shown, Visibility hidden)
    {
        // Both results sit in one tuple, so each case checks ShowIf and HideIf together; null is
        // treated as false.
        Assert.Equal((shown, hidden), (Utility.ShowIf(value), Utility.HideIf(value)));
    }

    /// <summary>
    /// The glyph changes at thirds of 0–100; 0, negatives, values over 100 and NaN all share the
    /// first glyph.
    /// </summary>
    [Theory]
    [InlineData(-1, "\uE992")]
    [InlineData(0, "\uE992")]
    [InlineData(1, "\uE993")]
    [InlineData(33, "\uE993")]
    [InlineData(33.5, "\uE994")]
    [InlineData(66, "\uE994")]
    [InlineData(66.5, "\uE995")]
    [InlineData(100, "\uE995")]
    [InlineData(101, "\uE992")]
    [InlineData(double.NaN, "\uE992")]
    public void VolumeGlyphFollowsTheThirdOfTheVolume(double volume, string glyph)
    {
        Assert.Equal(glyph, VolumeButtonIconify.GlyphForButtonState(volume));
    }

    [Theory]
    [InlineData("Unlimited exports\r\nNo time limit", new[] { "Unlimited exports", "No time limit" })]
    [InlineData("One line\nstill one", new[] { "One line\nstill one" })]
    public void ProductDescriptionIsSplitIntoLinesOnCrLf(string description, string[] lines)
    {
        // Convert returns object, so it is cast to compare element by element; only "\r\n" splits,
        // and a lone "\n" stays inside the line.
        Assert.Equal(lines, (IEnumerable<string>)new StringToListConverter().Convert(description, typeof(object), null!, "en-US"));
    }
}
