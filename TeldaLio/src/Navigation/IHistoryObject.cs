using System.Collections.Generic;
using TeldaLio.Navigation.BreadCrumbs.ViewModels;

namespace TeldaLio.Navigation
{
    /// <summary>
    /// IHistoryObject shoud be implemented in all the objects that stored in the Navigation History
    /// and and used for navigation
    /// </summary>
    public interface IHistoryObject
    {
        /// <summary>
        /// Contract for every object kept in the navigation history.
        /// </summary>
        Navigator Navigator { get; set; }
        bool Deactivated { get; set; }
        object RenderedView { get; set; }
        object ChildViewModel { get; set; }
        /// <summary>
        /// Supplies the breadcrumb trail shown while this object is current.
        /// </summary>
        List<BreadCrumbsMenuItemViewModel> GetBreadCrumbs();

        /// <summary>
        /// Deactivate and Activate are paired with the Deactivated flag as the object leaves or
        /// returns to view.
        /// </summary>
        void Deactivate();
        void Activate();
    }
}
