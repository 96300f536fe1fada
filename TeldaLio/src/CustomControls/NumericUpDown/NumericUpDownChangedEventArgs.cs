using System;
using System.Windows;

namespace TeldaLio.CustomControls.NumericUpDown
{
    /// <summary>
    /// NumericUpDownChangedRoutedEventHandler Delegate
    /// </summary>
    public delegate void NumericUpDownChangedRoutedEventHandler(Object sender, NumericUpDownChangedRoutedEventArgs args);
}
