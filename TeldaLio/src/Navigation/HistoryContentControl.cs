/*
 * After each content change, finds the element the content presenter rendered and, when that
 * element's data context is an IHistoryObject, stores the element in its RenderedView so the view
 * model holds its view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TeldaLio.Navigation
{
    public class HistoryContentControl : ContentControl
    {
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);

            Visual child = GetVisualChild(0);
            if (child is ContentPresenter)
            {
                int childCount = VisualTreeHelper.GetChildrenCount(child);
                // Only a single rendered child is handled; zero or several children leave
                // RenderedView unchanged.
                if (childCount == 1)
                {
                    DependencyObject element = VisualTreeHelper.GetChild(child, 0);
                    if (element is FrameworkElement)
                    {
                        IHistoryObject historyObject = ((FrameworkElement)element).DataContext as IHistoryObject;
                        if (historyObject != null)
                        {
                            historyObject.RenderedView = element;
                        }
                    }
                }
            }
        }
    }
}
