/*
 * Dialog asking whether to add a server to a group. It builds its view model from the
 * ProfileWrapper it is given. The OK and Cancel clicks are passed to that view model together with
 * their sender and event args.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using TeldaLio.Models;
using TeldaLio.ViewModels.Dialogs.Rx300;

namespace TeldaLio.Views.Dialogs.Rx300
{
    public partial class AddServerToGroupDialogView
    {
        public AddServerToGroupDialogViewModel AddServerToGroupDialogViewModel { get; set; }

        private void AddServerToGroup(object sender, RoutedEventArgs e)
        {
            AddServerToGroupDialogViewModel.OnOkClick(sender, e);
        }

        private void DoNotAddServerToGroup(object sender, RoutedEventArgs e)
        {
            AddServerToGroupDialogViewModel.OnCancelClick(sender, e);
        }

        public AddServerToGroupDialogView(ProfileWrapper profileWrapper)
        {
            InitializeComponent();
            // The property is set before DataContext, and both refer to one instance, so handlers
            // and bindings act on the same view model. Replacing the property later does not
            // update DataContext.
            AddServerToGroupDialogViewModel = new AddServerToGroupDialogViewModel(profileWrapper);
            DataContext = AddServerToGroupDialogViewModel;    
        }
    }
}
