using Microsoft.Maui.Controls;
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace Microsoft.Maui.Controls.Generated
{
    /// <summary>
    /// Contains generated helpers for compile-time data binding.
    /// </summary>
    [GeneratedCode("Microsoft.Maui.Controls.BindingSourceGen, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null", "1.0.0.0")]
    internal static class GeneratedBindingInterceptors
    {
        /// <summary>
        /// Returns whether the setter should be used based on the binding mode.
        /// </summary>
        private static bool ShouldUseSetter(BindingMode mode, BindableProperty bindableProperty)
        {
            return mode == BindingMode.OneWayToSource
                || mode == BindingMode.TwoWay
                || (mode == BindingMode.Default && (bindableProperty.DefaultBindingMode == BindingMode.OneWayToSource || bindableProperty.DefaultBindingMode == BindingMode.TwoWay));
        }

        /// <summary>
        /// Returns whether the setter should be used based on the binding mode (overload without BindableProperty).
        /// </summary>
        private static bool ShouldUseSetter(BindingMode mode)
        {
            return mode == BindingMode.OneWayToSource
                || mode == BindingMode.TwoWay
                || mode == BindingMode.Default;
        }
    }
}
