using System.Globalization;

namespace pha.maui.Converters;

/// <summary>
/// True when the bound text holds something, so a label shows only when it has text.
/// </summary>
public class IsNotNullOrEmptyConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => !string.IsNullOrEmpty(value as string);

    // Only bound one way: the visibility never writes back to the text.
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
