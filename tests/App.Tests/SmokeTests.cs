using App.Converter;
using Xunit;

namespace App.Tests;

public class SmokeTests
{
    [Fact]
    public void Runs() => Assert.Equal("1.5 KB", Utility.FormatFileSize(1536));
}
