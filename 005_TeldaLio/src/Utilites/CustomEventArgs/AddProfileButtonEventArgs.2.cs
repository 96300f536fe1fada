using System.Windows;

namespace TeldaLio.Utilites.CustomEventArgs {
    /// <summary>
    /// Handler signature for the add-profile button event.
    /// </summary>
    public delegate void AddProfileButtonEventHandler(object sender, AddProfileButtonEventArgs e);
}
