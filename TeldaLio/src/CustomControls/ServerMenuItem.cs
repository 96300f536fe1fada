using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.CustomControls
{
    /// <summary>
    /// Side menu button of a server page. Id names the section; the item is shown bold while
    /// SelectedId equals its Id.
    /// </summary>
    public class ServerMenuItem : Button
    {
        public int Id { get; set; }

        public static readonly DependencyProperty SelectedIdProperty =
            DependencyProperty.Register("SelectedId", typeof(int), typeof(ServerMenuItem),
                new PropertyMetadata(0, (d, e) => ((ServerMenuItem)d).FontWeight = (int)e.NewValue == ((ServerMenuItem)d).Id ? FontWeights.Bold : FontWeights.Normal));

        public int SelectedId
        {
            get { return (int)GetValue(SelectedIdProperty); }
            set { SetValue(SelectedIdProperty, value); }
        }
    }
}
