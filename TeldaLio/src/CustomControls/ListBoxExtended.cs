/*
 * Publishes in RequiredHeight the height all items would need, recalculated whenever the list
 * resizes or its item collection changes.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.CustomControls
{
    public class ListBoxExtended : ListBox
    {
        public static readonly DependencyProperty RequiredHeightProperty =
            DependencyProperty.Register("RequiredHeight", typeof(double), typeof(ListBoxExtended),
                new PropertyMetadata(0.0));

        public double RequiredHeight
        {
            get { return (double)GetValue(RequiredHeightProperty); }
            set { SetValue(RequiredHeightProperty, value); }
        }

        /// <summary>
        /// Multiplies the first item's container height by the item count, which assumes equal
        /// heights: 20 high with 5 items gives 100. While that container is not generated, the old
        /// value stays.
        /// </summary>
        private void CalculateRequiredHeight()
        {
            if (Items.Count > 0)
            {
                ListBoxItem listBoxItem = (ListBoxItem)ItemContainerGenerator.ContainerFromItem(Items[0]);

                if (listBoxItem != null)
                {
                    RequiredHeight = listBoxItem.ActualHeight * Items.Count;
                }
            }
            else
            {
                RequiredHeight = 0;
            }
        }

        public ListBoxExtended()
        {         
            SizeChanged += (s, e) =>
            {
                CalculateRequiredHeight();
            };

            ((INotifyCollectionChanged)Items).CollectionChanged += (s, e) =>
            {
                CalculateRequiredHeight();
            };
        }
    }
}
