/*
 * Exposes the generated Android resource constants; also declares a project-wide global using for
 * System.
 */
global using System;
using Android.Runtime;
using Microsoft.Maui.Controls.Xaml;

namespace pha.maui;

public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
{

}
