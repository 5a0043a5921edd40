/*
 * Formats an import/export audio count for display and clamps any negative count to zero, so -3
 * shows as "0".
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace App.Converter;

public static class TrialPeriodLimitConverter
{
    public static string SetImportExportAudioCountText(int count)
    {
        if(count >= 0)
        {
            return $"{count}";
        }
        else
        {
            count = 0;
            return $"{count}";
        }
    }
}
