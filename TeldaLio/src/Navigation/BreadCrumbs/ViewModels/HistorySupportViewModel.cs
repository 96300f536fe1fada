/*
 * Base for page view models that can be switched off and on and can navigate to child pages. The
 * ChildViewModel setter raises change notification first and then a virtual hook, so subclasses
 * react after bindings have been told.
 */
using System.Collections.Generic;
using TeldaLio.ViewModels;

namespace TeldaLio.Navigation.BreadCrumbs.ViewModels
{
    /// <summary>
    /// Base of every page view model: owns the navigator for its child pages and shows the
    /// current child page as ChildViewModel.
    /// </summary>
    public class HistorySupportViewModel : DisposableBaseViewModel, IHistoryObject
    {
        protected object _childViewModel;

        public Navigator Navigator { get; set; }

        public bool Deactivated { get; set; }

        public object RenderedView { get; set; }

        public object ChildViewModel
        {
            get { return _childViewModel; }
            set
            {
                _childViewModel = value;
                OnPropertyChanged("ChildViewModel");
                OnChildModelChanged();
            }
        }

        public HistorySupportViewModel()
        {
            // Each instance builds its own Navigator and hands it this page.
            Navigator = new Navigator(this);
        }

        /// <summary>
        /// The default trail is empty; pages that override this supply their own items.
        /// </summary>
        public virtual List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs()
        {
            return new List<BreadCrumbsMenuItemViewModel>();
        }

        public virtual void Deactivate()
        {
            Deactivated = true;
        }

        public virtual void Activate()
        {
            Deactivated = false;
        }

        /// <summary>
        /// Runs on every set, after the notification, even when the same value is assigned again.
        /// </summary>
        public virtual void OnChildModelChanged()
        {
        }
    }
}
