/*
 * Draws RectangularShape children itself in one OnRender pass, while measuring and arranging any
 * other children the usual way. Measure ignores shapes and reports the largest desired size among
 * the other children. Arrange gives each shape the arranged size and tells it the size changed.
 * Each shape's PropertiesChanged event is hooked to redraw the panel.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.ComponentModel;

namespace ControlLibrary.Primitives {
    [Description(
         "Renders multiple RectangularShape controls lightening fast.  Add RectangularShapes to this control."
     )]
    public class Renderer : Panel {
        public Renderer() : base() {
            Focusable = false;
        }

        protected override Size MeasureOverride(Size availableSize) {
            Size maxSize = new Size(0, 0);
            double maxWidth = 0;
            double maxHeight = 0;

            foreach (var item in Children) {
                if (!(item is RectangularShape)) {
                    UIElement child = (UIElement) item;
                    child.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                    Size currentMaxSize = child.DesiredSize;
                    maxWidth = Math.Max(currentMaxSize.Width, maxWidth);
                    maxHeight = Math.Max(child.DesiredSize.Height, maxHeight);
                }
            }

            maxSize.Width = maxWidth;
            maxSize.Height = maxHeight;

            return maxSize;
        }

        /// <summary>
        /// The base FrameworkElement arrange returns the size it was given, so every shape receives
        /// the full arranged size as its AvailableSize.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize) {
            Size baseSize = base.ArrangeOverride(arrangeSize);

            foreach (var item in Children) {
                if (item is RectangularShape) {
                    ((RectangularShape) item).AvailableSize = baseSize;
                    ((RectangularShape) item).SizeHasChanged();
                }
                else {
                    UIElement child = (UIElement) item;
                    // Non-shape children all fill the whole panel area and overlap one another.
                    child.Arrange(new Rect(0, 0, arrangeSize.Width, arrangeSize.Height));
                }
            }

            return baseSize;
        }

        /// <summary>
        /// Nothing is drawn when either dimension is below 4. Shapes are drawn in child order, so
        /// later shapes paint over earlier ones.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext) {
            base.OnRender(drawingContext);
            Size size = this.RenderSize;
            if (size.Width < 4 || this.RenderSize.Height < 4)
                return;

            foreach (var item in Children) {
                if (item is RectangularShape) {
                    DrawShape(drawingContext, (RectangularShape) item);
                }
            }
        }

        private void DrawShape(DrawingContext drawingContext, RectangularShape shape) {
            if (!shape.ShouldDisplay)
                return;

            if (shape.IsSimple) {
                // Simple shapes go through the cheaper rounded-rectangle call, with the TopLeft
                // radius used for both radii; other shapes draw their full Geometry.
                drawingContext.DrawRoundedRectangle(shape.FillInternal, shape.StrokePen, shape.RenderRect, shape.CornerRadius.TopLeft, shape.CornerRadius.TopLeft);
            }

            else {
                drawingContext.DrawGeometry(shape.FillInternal, shape.StrokePen, shape.Geometry);
            }


        }

        private void Shapes_Invalidated(object sender, EventArgs e) {
            this.InvalidateVisual();
        }

        /// <summary>
        /// Runs whenever children change; removing the handler before adding it leaves each shape
        /// with exactly one subscription, however often this runs.
        /// </summary>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved) {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);

            if (visualRemoved is RectangularShape)
                ((RectangularShape) visualRemoved).PropertiesChanged -= Shapes_Invalidated;

            foreach (var item in Children) {
                if (item is RectangularShape) {
                    ((RectangularShape) item).PropertiesChanged -= Shapes_Invalidated;
                    ((RectangularShape) item).PropertiesChanged += Shapes_Invalidated;
                }

            }
        }
    }
}
