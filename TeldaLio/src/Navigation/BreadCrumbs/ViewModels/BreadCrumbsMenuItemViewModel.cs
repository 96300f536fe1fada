using System;
using TeldaLio.ViewModels;

namespace TeldaLio.Navigation.BreadCrumbs.ViewModels
{
    /// <summary>
    /// One item of the breadcrumb trail. An item without a navigation action is plain
    /// information text.
    /// </summary>
    public class BreadCrumbsMenuItemViewModel : SimpleBaseViewModel
    {
        private readonly Action _navigate;

        public string Title { get; private set; }

        public bool IsNavigable { get { return _navigate != null; } }

        public BreadCrumbsMenuItemViewModel(string title, Action navigate = null)
        {
            Title = title;
            _navigate = navigate;
        }

        public void Navigate()
        {
            _navigate?.Invoke();
        }
    }
}
