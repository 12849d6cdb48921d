/*
 * Checks two value converters by calling Convert directly with the invariant culture: one gives
 * false for null or empty text and true for any other text, and the other negates a bool.
 */
using System.Globalization;
using pha.maui.Converters;

namespace pha.tests;

public class ConverterTests
{
    [Fact]
    public void IsNotNullOrEmptyConverter_IsTrueOnlyForText()
    {
        var converter = new IsNotNullOrEmptyConverter();

        Assert.Equal(false, converter.Convert(null, typeof(bool), null, CultureInfo.InvariantCulture));
        Assert.Equal(false, converter.Convert("", typeof(bool), null, CultureInfo.InvariantCulture));
        // A coordinate string as the entry form shows it counts as text.
        Assert.Equal(true, converter.Convert("(46.948000 / 7.447400)", typeof(bool), null, CultureInfo.InvariantCulture));
    }

    [Fact]
    public void InverseBoolConverter_Negates()
    {
        var converter = new InverseBoolConverter();

        Assert.Equal(false, converter.Convert(true, typeof(bool), null, CultureInfo.InvariantCulture));
        Assert.Equal(true, converter.Convert(false, typeof(bool), null, CultureInfo.InvariantCulture));
    }
}
