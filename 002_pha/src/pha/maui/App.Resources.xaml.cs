using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using pha.maui.Converters;

namespace pha.maui;

public partial class App : Application
{
	[System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
	private void InitializeComponent()
	{
		var __resources = new global::Microsoft.Maui.Controls.ResourceDictionary();
		this.Resources = __resources;
		__resources.Add("IsNotNullOrEmptyConverter", new global::pha.maui.Converters.IsNotNullOrEmptyConverter());
		__resources.Add("InverseBoolConverter", new global::pha.maui.Converters.InverseBoolConverter());
		var primaryColor = global::Microsoft.Maui.Graphics.Color.FromArgb("#26A69A");
		__resources.Add("PrimaryColor", primaryColor);
		var primaryDarkColor = global::Microsoft.Maui.Graphics.Color.FromArgb("#00897B");
		__resources.Add("PrimaryDarkColor", primaryDarkColor);
		__resources.Add("AccentColor", global::Microsoft.Maui.Graphics.Color.FromArgb("#00ACC1"));
		var backgroundColor = global::Microsoft.Maui.Graphics.Color.FromArgb("#FAFAFA");
		__resources.Add("BackgroundColor", backgroundColor);
		var surfaceColor = global::Microsoft.Maui.Graphics.Color.FromArgb("#FFFFFF");
		__resources.Add("SurfaceColor", surfaceColor);
		var textPrimaryColor = global::Microsoft.Maui.Graphics.Color.FromArgb("#263238");
		__resources.Add("TextPrimaryColor", textPrimaryColor);
		var textSecondaryColor = global::Microsoft.Maui.Graphics.Color.FromArgb("#607D8B");
		__resources.Add("TextSecondaryColor", textSecondaryColor);
		var borderColor = global::Microsoft.Maui.Graphics.Color.FromArgb("#E0E0E0");
		__resources.Add("BorderColor", borderColor);
		__resources.Add("SuccessColor", global::Microsoft.Maui.Graphics.Color.FromArgb("#4CAF50"));
		__resources.Add("WarningColor", global::Microsoft.Maui.Graphics.Color.FromArgb("#FF9800"));
		__resources.Add("ErrorColor", global::Microsoft.Maui.Graphics.Color.FromArgb("#F44336"));
		var style0 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
		var setter1 = new global::Microsoft.Maui.Controls.Setter();

		setter1.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
		setter1.Value = 28d;
		style0.Setters.Add(setter1);
		var setter2 = new global::Microsoft.Maui.Controls.Setter();

		setter2.Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty;
		setter2.Value = global::Microsoft.Maui.Controls.FontAttributes.Bold;
		style0.Setters.Add(setter2);
		var setter3 = new global::Microsoft.Maui.Controls.Setter();

		setter3.Property = global::Microsoft.Maui.Controls.Label.TextColorProperty;
		setter3.Value = primaryDarkColor;
		style0.Setters.Add(setter3);
		var setter5 = new global::Microsoft.Maui.Controls.Setter();

		setter5.Property = global::Microsoft.Maui.Controls.View.MarginProperty;
		setter5.Value = new global::Microsoft.Maui.Thickness(0.0, 10.0, 0.0, 20.0);
		style0.Setters.Add(setter5);
		__resources.Add("PageTitleStyle", style0);
		var style6 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
		var setter7 = new global::Microsoft.Maui.Controls.Setter();

		setter7.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
		setter7.Value = 16d;
		style6.Setters.Add(setter7);
		var setter8 = new global::Microsoft.Maui.Controls.Setter();

		setter8.Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty;
		setter8.Value = global::Microsoft.Maui.Controls.FontAttributes.Bold;
		style6.Setters.Add(setter8);
		var setter9 = new global::Microsoft.Maui.Controls.Setter();

		setter9.Property = global::Microsoft.Maui.Controls.Label.TextColorProperty;
		setter9.Value = textPrimaryColor;
		style6.Setters.Add(setter9);
		var setter11 = new global::Microsoft.Maui.Controls.Setter();

		setter11.Property = global::Microsoft.Maui.Controls.View.MarginProperty;
		setter11.Value = new global::Microsoft.Maui.Thickness(0.0, 10.0, 0.0, 5.0);
		style6.Setters.Add(setter11);
		__resources.Add("SectionHeaderStyle", style6);
		var style12 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Frame));
		var setter13 = new global::Microsoft.Maui.Controls.Setter();

		setter13.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
		setter13.Value = surfaceColor;
		style12.Setters.Add(setter13);
		var setter15 = new global::Microsoft.Maui.Controls.Setter();

		setter15.Property = global::Microsoft.Maui.Controls.Frame.BorderColorProperty;
		setter15.Value = borderColor;
		style12.Setters.Add(setter15);
		var setter17 = new global::Microsoft.Maui.Controls.Setter();

		setter17.Property = global::Microsoft.Maui.Controls.Frame.HasShadowProperty;
		setter17.Value = false;
		style12.Setters.Add(setter17);
		var setter18 = new global::Microsoft.Maui.Controls.Setter();

		setter18.Property = global::Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty;
		setter18.Value = new global::Microsoft.Maui.Thickness(15.0);
		style12.Setters.Add(setter18);
		var setter19 = new global::Microsoft.Maui.Controls.Setter();

		setter19.Property = global::Microsoft.Maui.Controls.View.MarginProperty;
		setter19.Value = new global::Microsoft.Maui.Thickness(10.0, 5.0);
		style12.Setters.Add(setter19);
		var setter20 = new global::Microsoft.Maui.Controls.Setter();

		setter20.Property = global::Microsoft.Maui.Controls.Frame.CornerRadiusProperty;
		setter20.Value = 4f;
		style12.Setters.Add(setter20);
		__resources.Add("CardStyle", style12);
		var style21 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));
		var setter22 = new global::Microsoft.Maui.Controls.Setter();

		setter22.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
		setter22.Value = primaryColor;
		style21.Setters.Add(setter22);
		var setter24 = new global::Microsoft.Maui.Controls.Setter();

		setter24.Property = global::Microsoft.Maui.Controls.Button.TextColorProperty;
		setter24.Value = global::Microsoft.Maui.Graphics.Colors.White;
		style21.Setters.Add(setter24);
		var setter25 = new global::Microsoft.Maui.Controls.Setter();

		setter25.Property = global::Microsoft.Maui.Controls.Button.CornerRadiusProperty;
		setter25.Value = 4;
		style21.Setters.Add(setter25);
		var setter26 = new global::Microsoft.Maui.Controls.Setter();

		setter26.Property = global::Microsoft.Maui.Controls.Button.PaddingProperty;
		setter26.Value = new global::Microsoft.Maui.Thickness(12.0, 8.0);
		style21.Setters.Add(setter26);
		var setter27 = new global::Microsoft.Maui.Controls.Setter();

		setter27.Property = global::Microsoft.Maui.Controls.View.MarginProperty;
		setter27.Value = new global::Microsoft.Maui.Thickness(5.0);
		style21.Setters.Add(setter27);
		var setter28 = new global::Microsoft.Maui.Controls.Setter();

		setter28.Property = global::Microsoft.Maui.Controls.Button.TextTransformProperty;
		setter28.Value = global::Microsoft.Maui.TextTransform.Uppercase;
		style21.Setters.Add(setter28);
		var setter29 = new global::Microsoft.Maui.Controls.Setter();

		setter29.Property = global::Microsoft.Maui.Controls.Button.FontSizeProperty;
		setter29.Value = 14d;
		style21.Setters.Add(setter29);
		__resources.Add("PrimaryButtonStyle", style21);
		var style30 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Button));
		var setter31 = new global::Microsoft.Maui.Controls.Setter();

		setter31.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
		setter31.Value = global::Microsoft.Maui.Graphics.Colors.Transparent;
		style30.Setters.Add(setter31);
		var setter32 = new global::Microsoft.Maui.Controls.Setter();

		setter32.Property = global::Microsoft.Maui.Controls.Button.TextColorProperty;
		setter32.Value = primaryColor;
		style30.Setters.Add(setter32);
		var setter34 = new global::Microsoft.Maui.Controls.Setter();

		setter34.Property = global::Microsoft.Maui.Controls.Button.BorderColorProperty;
		setter34.Value = primaryColor;
		style30.Setters.Add(setter34);
		var setter36 = new global::Microsoft.Maui.Controls.Setter();

		setter36.Property = global::Microsoft.Maui.Controls.Button.BorderWidthProperty;
		setter36.Value = 1d;
		style30.Setters.Add(setter36);
		var setter37 = new global::Microsoft.Maui.Controls.Setter();

		setter37.Property = global::Microsoft.Maui.Controls.Button.CornerRadiusProperty;
		setter37.Value = 4;
		style30.Setters.Add(setter37);
		var setter38 = new global::Microsoft.Maui.Controls.Setter();

		setter38.Property = global::Microsoft.Maui.Controls.Button.PaddingProperty;
		setter38.Value = new global::Microsoft.Maui.Thickness(12.0, 8.0);
		style30.Setters.Add(setter38);
		var setter39 = new global::Microsoft.Maui.Controls.Setter();

		setter39.Property = global::Microsoft.Maui.Controls.View.MarginProperty;
		setter39.Value = new global::Microsoft.Maui.Thickness(5.0);
		style30.Setters.Add(setter39);
		var setter40 = new global::Microsoft.Maui.Controls.Setter();

		setter40.Property = global::Microsoft.Maui.Controls.Button.TextTransformProperty;
		setter40.Value = global::Microsoft.Maui.TextTransform.Uppercase;
		style30.Setters.Add(setter40);
		var setter41 = new global::Microsoft.Maui.Controls.Setter();

		setter41.Property = global::Microsoft.Maui.Controls.Button.FontSizeProperty;
		setter41.Value = 14d;
		style30.Setters.Add(setter41);
		__resources.Add("SecondaryButtonStyle", style30);
		var style42 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Entry));
		var setter43 = new global::Microsoft.Maui.Controls.Setter();

		setter43.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
		setter43.Value = surfaceColor;
		style42.Setters.Add(setter43);
		var setter45 = new global::Microsoft.Maui.Controls.Setter();

		setter45.Property = global::Microsoft.Maui.Controls.Entry.TextColorProperty;
		setter45.Value = textPrimaryColor;
		style42.Setters.Add(setter45);
		var setter47 = new global::Microsoft.Maui.Controls.Setter();

		setter47.Property = global::Microsoft.Maui.Controls.Entry.PlaceholderColorProperty;
		setter47.Value = textSecondaryColor;
		style42.Setters.Add(setter47);
		var setter49 = new global::Microsoft.Maui.Controls.Setter();

		setter49.Property = global::Microsoft.Maui.Controls.Entry.FontSizeProperty;
		setter49.Value = 16d;
		style42.Setters.Add(setter49);
		var setter50 = new global::Microsoft.Maui.Controls.Setter();

		setter50.Property = global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty;
		setter50.Value = 45d;
		style42.Setters.Add(setter50);
		var setter51 = new global::Microsoft.Maui.Controls.Setter();

		setter51.Property = global::Microsoft.Maui.Controls.View.MarginProperty;
		setter51.Value = new global::Microsoft.Maui.Thickness(0.0, 5.0, 0.0, 10.0);
		style42.Setters.Add(setter51);
		__resources.Add("InputStyle", style42);
		var style52 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.DatePicker));
		var setter53 = new global::Microsoft.Maui.Controls.Setter();

		setter53.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
		setter53.Value = surfaceColor;
		style52.Setters.Add(setter53);
		var setter55 = new global::Microsoft.Maui.Controls.Setter();

		setter55.Property = global::Microsoft.Maui.Controls.DatePicker.TextColorProperty;
		setter55.Value = textPrimaryColor;
		style52.Setters.Add(setter55);
		var setter57 = new global::Microsoft.Maui.Controls.Setter();

		setter57.Property = global::Microsoft.Maui.Controls.DatePicker.FontSizeProperty;
		setter57.Value = 16d;
		style52.Setters.Add(setter57);
		__resources.Add("DatePickerStyle", style52);
		var style58 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.TimePicker));
		var setter59 = new global::Microsoft.Maui.Controls.Setter();

		setter59.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
		setter59.Value = surfaceColor;
		style58.Setters.Add(setter59);
		var setter61 = new global::Microsoft.Maui.Controls.Setter();

		setter61.Property = global::Microsoft.Maui.Controls.TimePicker.TextColorProperty;
		setter61.Value = textPrimaryColor;
		style58.Setters.Add(setter61);
		var setter63 = new global::Microsoft.Maui.Controls.Setter();

		setter63.Property = global::Microsoft.Maui.Controls.TimePicker.FontSizeProperty;
		setter63.Value = 16d;
		style58.Setters.Add(setter63);
		__resources.Add("TimePickerStyle", style58);
		var style64 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.CollectionView));
		var setter65 = new global::Microsoft.Maui.Controls.Setter();

		setter65.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
		setter65.Value = surfaceColor;
		style64.Setters.Add(setter65);
		__resources.Add("CollectionViewStyle", style64);
		var style67 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.ContentPage));
		var setter68 = new global::Microsoft.Maui.Controls.Setter();

		setter68.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
		setter68.Value = backgroundColor;
		style67.Setters.Add(setter68);
		__resources.Add("ContentPageStyle", style67);
		var style70 = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.ScrollView));
		var setter71 = new global::Microsoft.Maui.Controls.Setter();

		setter71.Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty;
		setter71.Value = backgroundColor;
		style70.Setters.Add(setter71);
		__resources.Add("ScrollViewStyle", style70);
	}
}
