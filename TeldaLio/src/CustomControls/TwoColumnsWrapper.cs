/*
 * Stacks children top to bottom in one column, or places them alternately in left and right halves
 * when twice InOneColumnWidth fits in the offered width. MeasureOverride decides the mode and
 * stores it in TwoColumnsMode, and ArrangeOverride reuses it, so arranging follows the decision of
 * the last measure. Each column's height is the sum of its children's heights, and the panel asks
 * for the taller column.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TeldaLio.CustomControls
{
    public class TwoColumnsWrapper : Panel
    {



        /// <summary>
        /// Shared metadata for InOneColumnWidthProperty, built in the static constructor.
        /// </summary>
        public static FrameworkPropertyMetadata Metadata;

        /// <summary>
        /// Registered in the static constructor. Its default is NaN, which keeps one column.
        /// </summary>
        public static DependencyProperty InOneColumnWidthProperty;

        public double InOneColumnWidth
        {
            get
            {
                return (double)this.GetValue(TwoColumnsWrapper.InOneColumnWidthProperty);
            }
            set
            {
                this.SetValue(TwoColumnsWrapper.InOneColumnWidthProperty, value);
            }
        }

        public bool TwoColumnsMode { get; set; }

        /// <summary>
        /// Two columns need strictly more than twice InOneColumnWidth: with 300, a width of 650
        /// gives two columns and 600 gives one. An infinite width gives two columns whenever the
        /// value is set.
        /// </summary>
        private void SetTwoColumnsMode(Size availableSize)
        {
            if (Double.IsNaN(InOneColumnWidth))
            {
                TwoColumnsMode = false;
            }
            else
            {
                TwoColumnsMode = InOneColumnWidth + InOneColumnWidth < availableSize.Width;
            }

        }
        protected override Size MeasureOverride(Size availableSize)
        {
            SetTwoColumnsMode(availableSize);

            double height1 = 0;
            double height2 = 0;

            double maxWidth = 0;

            bool nextSlotIsSecondColumn = false;

            foreach (UIElement child in Children)
            {
                // Measured with unlimited space so each child reports its natural size.
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                if (TwoColumnsMode)
                {
                    if (!nextSlotIsSecondColumn)
                    {
                        height1 += child.DesiredSize.Height;
                    }
                    else
                    {
                        height2 += child.DesiredSize.Height;
                    }
                    // Children alternate: the first, third, fifth and so on go left; the second,
                    // fourth and so on go right.
                    nextSlotIsSecondColumn = !nextSlotIsSecondColumn;
                }
                else
                {
                    height1 += child.DesiredSize.Height;
                }

                if (maxWidth < child.DesiredSize.Width)
                {
                    maxWidth = child.DesiredSize.Width;
                }
            }
            double totalHeight = height1 >= height2 ? height1 : height2;
            // Takes the whole offered width when it is finite; otherwise asks for the widest
            // child.
            return double.IsPositiveInfinity(availableSize.Width) ? new Size(maxWidth, totalHeight) : new Size(availableSize.Width, totalHeight);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // In two-column mode each column gets half of the final width.
            double width = TwoColumnsMode ? finalSize.Width / 2 : finalSize.Width;

            if (TwoColumnsMode)
            {
                double y1 = 0;
                double y2 = 0;

                bool nextSlotIsSecondColumn = false;

                foreach (UIElement child in Children)
                {
                    Rect rect;
                    if (!nextSlotIsSecondColumn)
                    {
                        // Each child is placed 1 unit below its column's running offset.
                        rect = new Rect(new Point(0, y1 + 1),
                                                new Size(width, child.DesiredSize.Height));
                        y1 += child.DesiredSize.Height;
                    }
                    else
                    {
                        rect = new Rect(new Point(width, y2 + 1),
                                                new Size(width, child.DesiredSize.Height));
                        y2 += child.DesiredSize.Height;
                    }
                    child.Arrange(rect);
                    nextSlotIsSecondColumn = !nextSlotIsSecondColumn;
                }
            }
            else
            {
                double y = 0;

                foreach (UIElement child in Children)
                {
                    Rect rect = new Rect(new Point(0, y + 1),
                                                new Size(width, child.DesiredSize.Height));
                    child.Arrange(rect);
                    y += child.DesiredSize.Height;

                }
            }
            return finalSize;
        }
        /// <summary>
        /// The metadata marks the property as affecting measure, arrange and render, so changing it
        /// redoes layout. It also binds two-way by default and cannot be animated.
        /// </summary>
        static TwoColumnsWrapper()
        {
            TwoColumnsWrapper.Metadata = new FrameworkPropertyMetadata() { DefaultValue = 
                double.NaN, AffectsArrange = true, AffectsMeasure = true, AffectsRender = true 
            ,BindsTwoWayByDefault = true, IsAnimationProhibited = true };

            InOneColumnWidthProperty = DependencyProperty.Register("InOneColumnWidth", typeof(double),
                typeof(TwoColumnsWrapper), TwoColumnsWrapper.Metadata);


        }
    }
}
