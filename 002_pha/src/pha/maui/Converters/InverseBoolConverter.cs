using System.Globalization;

namespace pha.maui.Converters;

/// <summary>
/// Negates a bool, so a view can show while a flag such as HasAttachment is off.
/// </summary>
public class InverseBoolConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        => value is bool flag && !flag;

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        => value is bool flag && !flag;
}
