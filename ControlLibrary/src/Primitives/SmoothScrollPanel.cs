/*
 * Stacks its children in one row or column and scrolls them by moving a TranslateTransform applied
 * to the panel itself, while the children stay arranged at their unshifted positions. A
 * ScrollViewer drives it through IScrollInfo, and the line, page, wheel and end commands each work
 * out a target offset. That target is clamped, stored in _offset, reported to the owner, and then
 * either applied at once or animated on the transform. When an animation completes, the stored
 * offset is written back directly so the content stays put after the animation releases the
 * transform. Measure and arrange keep the extent and viewport current. The vertical offset also
 * feeds the 1-based StartingItem/EndingItem range, computed from TotalItems.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ControlLibrary.Primitives
{
    /// <summary>
    /// A Panel derivate that animates the translate transformation applied to the controls rendered within it.
    /// </summary>
    public class SmoothScrollPanel : Panel, IScrollInfo
    {
        #region Dependency Properties

        /// <summary>
        /// Every layout and scroll method branches on this value: children are laid end to end
        /// horizontally or vertically, and the default is vertical.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(SmoothScrollPanel), new PropertyMetadata(Orientation.Vertical));

        [Category("Common Properties")]
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Assigning a new value scrolls through OnCurrentIndexChanged so that item's trailing edge
        /// meets the viewport's far edge; WPF raises the callback only on a real change, so setting
        /// the same index again does nothing.
        /// </summary>
        public static readonly DependencyProperty CurrentIndexProperty =
            DependencyProperty.Register("CurrentIndex", typeof(int), typeof(SmoothScrollPanel), new FrameworkPropertyMetadata(0, OnCurrentIndexChanged));

        public int CurrentIndex
        {
            get { return (int)GetValue(CurrentIndexProperty); }
            set { SetValue(CurrentIndexProperty, value); }
        }

        /// <summary>
        /// Only ScrollToItem reads this flag; the line, page, wheel and end commands always
        /// animate.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty =
            DependencyProperty.Register("IsAnimated", typeof(bool), typeof(SmoothScrollPanel), new FrameworkPropertyMetadata(true));

        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }
        }

        /// <summary>
        /// StartingItem and EndingItem are written by CalculatePageInfo as a 1-based range of the
        /// items in view.
        /// </summary>
        public static readonly DependencyProperty StartingItemProperty =
            DependencyProperty.Register("StartingItem", typeof(int), typeof(SmoothScrollPanel));

        public int StartingItem
        {
            get { return (int)GetValue(StartingItemProperty); }
            set { SetValue(StartingItemProperty, value); }
        }

        public static readonly DependencyProperty EndingItemProperty =
            DependencyProperty.Register("EndingItem", typeof(int), typeof(SmoothScrollPanel));

        public int EndingItem
        {
            get { return (int)GetValue(EndingItemProperty); }
            set { SetValue(EndingItemProperty, value); }
        }

        /// <summary>
        /// Used as the divisor that turns the total extent height into a per-item height, so the
        /// visible-item range assumes every item has the same height.
        /// </summary>
        public static readonly DependencyProperty TotalItemsProperty =
            DependencyProperty.Register("TotalItems", typeof(int), typeof(SmoothScrollPanel), new FrameworkPropertyMetadata(OnTotalItemsChanged));

        public int TotalItems
        {
            get { return (int)GetValue(TotalItemsProperty); }
            set { SetValue(TotalItemsProperty, value); }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Set by the hosting ScrollViewer; each change to extent, viewport or offset calls
        /// InvalidateScrollInfo on it so its scroll bars follow.
        /// </summary>
        private ScrollViewer _owner;
        private bool _canHScroll;
        private bool _canVScroll;
        /// <summary>
        /// Total size of the stacked children: the sum along the orientation and the largest size
        /// across it, recomputed in both measure and arrange.
        /// </summary>
        private Size _extent = new Size(0, 0);
        /// <summary>
        /// The size handed to the last measure or arrange pass; clamping and page moves use it as
        /// the visible window.
        /// </summary>
        private Size _viewport = new Size(0, 0);
        /// <summary>
        /// Logical offset, never negative after clamping; the animated setters store the target
        /// here before the animation starts, so the offset properties report the destination while
        /// the content is still moving.
        /// </summary>
        private Point _offset;
        /// <summary>
        /// The one transform shared by all scrolling; its X and Y hold the negated offsets, because
        /// moving the panel left or up brings later children into view.
        /// </summary>
        private TranslateTransform _trans = new TranslateTransform();

        #endregion

        #region Constructor

        public SmoothScrollPanel()
        {
            // The panel shifts itself rather than its children, so ArrangeOverride never needs to
            // account for the offset.
            RenderTransform = _trans;
        }

        #endregion

        #region PublicMethods

        public ScrollViewer ScrollOwner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public bool CanHorizontallyScroll
        {
            get { return _canHScroll; }
            set { _canHScroll = value; }
        }

        public bool CanVerticallyScroll
        {
            get { return _canVScroll; }
            set { _canVScroll = value; }
        }

        /// <summary>
        /// Reports the stored target, not the transform's current animated value.
        /// </summary>
        public double HorizontalOffset
        {
            get { return _offset.X; }
        }

        public double VerticalOffset
        {
            get { return _offset.Y; }
        }

        public double ExtentHeight
        {
            get { return _extent.Height; }
        }

        public double ExtentWidth
        {
            get { return _extent.Width; }
        }

        public double ViewportHeight
        {
            get { return _viewport.Height; }
        }

        public double ViewportWidth
        {
            get { return _viewport.Width; }
        }

        /// <summary>
        /// Walks the children, summing sizes to find the leading edge (prevSum) and trailing edge
        /// of the requested visual. An item cut off at or lying beyond the far edge is scrolled until
        /// its trailing edge meets that edge; an item cut off at or lying before the near edge is
        /// scrolled until its leading edge meets it. Example: viewport 300 wide at offset 50 gives a
        /// right bound of 350, so a child spanning 300 to 400 yields a new offset of 400 - 300 = 100.
        /// A child wholly inside the viewport matches neither case, and the rectangle is returned as
        /// given.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            if (Orientation == System.Windows.Controls.Orientation.Horizontal)
            {
                double totalWidths = 0;
                double prevSum = 0;
                double rightViewPortBounds = Math.Abs(HorizontalOffset) + _viewport.Width;
                double leftViewPortBounds = Math.Abs(HorizontalOffset);

                for (var i = 0; i < InternalChildren.Count; i++)
                {
                    totalWidths += ((FrameworkElement)InternalChildren[i]).ActualWidth;
                    if (InternalChildren[i] == visual)
                    {
                        double newOffset = 0;
                        if (totalWidths > rightViewPortBounds)
                        {
                            newOffset = totalWidths - _viewport.Width;
                            this.SetHorizontalOffsetAnimated(newOffset);
                            break;
                        }
                        else if (prevSum < leftViewPortBounds)
                        {
                            newOffset = prevSum;
                            this.SetHorizontalOffsetAnimated(newOffset);
                            break;
                        }
                    }
                    // The running sum now becomes the leading edge of the next child.
                    prevSum = totalWidths;
                }
            }

            if (Orientation == System.Windows.Controls.Orientation.Vertical)
            {
                double totalHeights = 0;
                double prevSum = 0;
                double bottomViewPortBounds = Math.Abs(VerticalOffset) + _viewport.Height;
                double topViewPortBounds = Math.Abs(VerticalOffset);

                for (var i = 0; i < InternalChildren.Count; i++)
                {
                    totalHeights += ((FrameworkElement)InternalChildren[i]).ActualHeight;
                    if (InternalChildren[i] == visual)
                    {
                        double newOffset = 0;
                        if (totalHeights > bottomViewPortBounds)
                        {
                            newOffset = totalHeights - _viewport.Height;
                            this.SetVerticalOffsetAnimated(newOffset);
                            break;
                        }
                        else if (prevSum < topViewPortBounds)
                        {
                            newOffset = prevSum;
                            this.SetVerticalOffsetAnimated(newOffset);
                            break;
                        }
                    }
                    prevSum = totalHeights;
                }
            }


            return rectangle;
        }

        /// <summary>
        /// Moves a fixed 43 units regardless of item size; the animated setter clamps the result to
        /// the scrollable range.
        /// </summary>
        public void MouseWheelUp()
        {
            this.SetVerticalOffsetAnimated(this.VerticalOffset - 43);
        }

        public void MouseWheelDown()
        {
            this.SetVerticalOffsetAnimated(this.VerticalOffset + 43);
        }

        public void MouseWheelLeft()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void MouseWheelRight()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Moves one viewport height; at the top, the clamp in SetVerticalOffsetAnimated stops the
        /// offset at 0.
        /// </summary>
        public void PageUp()
        {
            double newOffset = VerticalOffset - _viewport.Height;
            SetVerticalOffsetAnimated(newOffset);
        }

        public void PageDown()
        {
            double newOffset = VerticalOffset + _viewport.Height;
            SetVerticalOffsetAnimated(newOffset);
        }

        public void ToTop()
        {
            SetVerticalOffsetAnimated(0);
        }

        /// <summary>
        /// Passes the whole extent and relies on clamping to reduce it to extent minus viewport,
        /// the last full page.
        /// </summary>
        public void ToBottom()
        {
            SetVerticalOffsetAnimated(this._extent.Height);
        }

        public void ToLeftEnd()
        {
            SetHorizontalOffsetAnimated(0);
        }

        public void ToRightEnd()
        {
            SetHorizontalOffsetAnimated(this._extent.Width);
        }

        public void PageLeft()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void PageRight()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Line moves snap to child boundaries rather than moving a fixed distance; see
        /// GetNewChildOffset.
        /// </summary>
        public void LineUp()
        {
            double newOffset = GetNewChildOffset(Direction.Up);
            SetVerticalOffsetAnimated(newOffset);
        }

        public void LineDown()
        {
            double newOffset = GetNewChildOffset(Direction.Down);
            SetVerticalOffsetAnimated(newOffset);
        }

        public void LineLeft()
        {
            double newOffset = GetNewChildOffset(Direction.Left);
            SetHorizontalOffsetAnimated(newOffset);
        }

        public void LineRight()
        {
            double newOffset = GetNewChildOffset(Direction.Right);
            SetHorizontalOffsetAnimated(newOffset);
        }

        /// <summary>
        /// CurrentIndex DependencyPropertyChangedCallback
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        protected static void OnCurrentIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = (SmoothScrollPanel)d;
            // Read back from the panel rather than from e.NewValue; inside the callback both hold
            // the same value.
            panel.ScrollToItem(panel.CurrentIndex);
        }

        /// <summary>
        /// TotalItems DependencyPropertyChangedCallback
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnTotalItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = (SmoothScrollPanel)d;
            // Changing the item count changes the per-item height, so the visible range must be
            // recomputed.
            panel.CalculatePageInfo();
        }

        /// <summary>
        /// Sums child sizes up to and including index, then scrolls so that child's trailing edge
        /// sits on the viewport's far edge. Example: children 50 high, viewport 120, index 3 gives
        /// a sum of 200 and an offset of 80. Early items produce a negative offset that clamps to
        /// 0. An index past the last child matches nothing and leaves the offset unchanged.
        /// ActualHeight and ActualWidth are 0 before the first layout, so calls made that early
        /// compute 0 - viewport and scroll to the top or left.
        /// </summary>
        private void ScrollToItem(int index)
        {
            if (Orientation == Orientation.Horizontal)
            {
                double sum = 0;
                for (int i = 0; i < InternalChildren.Count; i++)
                {
                    sum += ((FrameworkElement)InternalChildren[i]).ActualWidth;
                    if (i == index)
                    {
                        double newOffset = 0;
                        newOffset = sum - _viewport.Width;
                        if (IsAnimated)
                            this.SetHorizontalOffsetAnimated(newOffset);
                        else
                            this.SetHorizontalOffset(newOffset);
                        break;
                    }
                }
            }

            if (Orientation == Orientation.Vertical)
            {
                double sum = 0;
                for (int i = 0; i < InternalChildren.Count; i++)
                {
                    sum += ((FrameworkElement)InternalChildren[i]).ActualHeight;
                    if (i == index)
                    {
                        double newOffset = 0;
                        newOffset = sum - _viewport.Height;
                        if (IsAnimated)
                            this.SetVerticalOffsetAnimated(newOffset);
                        else
                            this.SetVerticalOffset(newOffset);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the target offset for a one-line move. Down and right take the first child whose
        /// trailing edge lies more than 20 units past the far edge, and align that edge with the
        /// far edge. Up and left take the first child whose trailing edge lies beyond 20 units
        /// before the near edge, and align its leading edge with the near edge. The 20-unit margin
        /// skips a child that is already almost fully shown.
        /// </summary>
        private double GetNewChildOffset(Direction direction)
        {
            double offset = 0;

            //case of scrolling right
            if (direction == Direction.Right)
            {
                double rightBounds = Math.Abs(HorizontalOffset) + _viewport.Width;
                double prevSum = 0;
                for (int i = 0; i < this.InternalChildren.Count; i++)
                {
                    prevSum += ((FrameworkElement)this.InternalChildren[i]).ActualWidth;
                    if (prevSum > rightBounds + 20)
                        break;
                }
                // Example: children 100 high, viewport 250, offset 0 gives a bound of 250; the
                // sums 100, 200 and 300 pass 270 at 300, giving 300 - 250 = 50. If no child passes
                // the bound, prevSum is the whole extent and clamping turns the result into the
                // last page.
                offset = prevSum - _viewport.Width;
            }

                //case of scrolling left
            else if (direction == Direction.Left)
            {
                double leftBounds = Math.Abs(HorizontalOffset);
                double prevSum = 0;
                for (int i = 0; i < this.InternalChildren.Count; i++)
                {
                    prevSum += ((FrameworkElement)this.InternalChildren[i]).ActualWidth;
                    if (prevSum > leftBounds - 20)
                    {
                        prevSum -= ((FrameworkElement)this.InternalChildren[i]).ActualWidth;

                        if ((i - 1 >= 0) && ((prevSum == leftBounds)))
                            prevSum -= ((FrameworkElement)this.InternalChildren[i - 1]).ActualWidth;

                        break;
                    }
                }
                // Example: children 100 high at offset 150 gives a bound of 150 - 20 = 130; the
                // sum 200 is the first to pass it, so the offset becomes that child's leading
                // edge, 100.
                offset = prevSum;
            }

                //case of scrolling down
            else if (direction == Direction.Down)
            {
                double bottomBounds = Math.Abs(VerticalOffset) + _viewport.Height;
                double prevSum = 0;
                for (int i = 0; i < this.InternalChildren.Count; i++)
                {
                    prevSum += ((FrameworkElement)this.InternalChildren[i]).ActualHeight;
                    if (prevSum > bottomBounds + 20)
                        break;
                }
                offset = prevSum - _viewport.Height;
            }

                //case of scrolling up
            else if (direction == Direction.Up)
            {
                double topBounds = Math.Abs(VerticalOffset);
                double prevSum = 0;
                for (int i = 0; i < this.InternalChildren.Count; i++)
                {
                    prevSum += ((FrameworkElement)this.InternalChildren[i]).ActualHeight;
                    if (prevSum > topBounds - 20)
                    {
                        prevSum -= ((FrameworkElement)this.InternalChildren[i]).ActualHeight;

                        if ((i - 1 >= 0) && (prevSum == topBounds))
                            prevSum -= ((FrameworkElement)this.InternalChildren[i - 1]).ActualHeight;

                        break;
                    }
                }
                offset = prevSum;
            }

            return offset;
        }

        /// <summary>
        /// Clamps the request to the range 0 through extent minus viewport, and forces 0 when the
        /// content fits. Example: extent 1000, viewport 300, request 900 gives 700. The transform
        /// is set immediately with no animation; the owner, measure and the animation-completion
        /// handler all use this path.
        /// </summary>
        public void SetHorizontalOffset(double offset)
        {
            if (offset < 0 || _viewport.Width >= _extent.Width)
            {
                offset = 0;
            }
            else
            {
                if (offset + _viewport.Width >= _extent.Width)
                {
                    offset = _extent.Width - _viewport.Width;
                }
            }

            _offset.X = offset;

            if (_owner != null)
                _owner.InvalidateScrollInfo();

            _trans.X = -offset;
        }

        public void SetVerticalOffset(double offset)
        {
            // Reattaches _trans before moving it, so the vertical shift is applied to this panel's
            // render transform.
            this.RenderTransform = _trans;

            if (offset < 0 || _viewport.Height >= _extent.Height)
            {
                offset = 0;
            }
            else
            {
                if (offset + _viewport.Height >= _extent.Height)
                {
                    offset = _extent.Height - _viewport.Height;
                }
            }

            _offset.Y = offset;

            if (_owner != null)
                _owner.InvalidateScrollInfo();

            _trans.Y = -offset;

            // Only the vertical setter refreshes the item range, because CalculatePageInfo reads
            // only the vertical offset.
            this.CalculatePageInfo();
        }

        /// <summary>
        /// Clamps the offset the same way as SetHorizontalOffset, stores it, and then runs an 800
        /// ms storyboard. The storyboard slides the transform's X to the negated offset and dips
        /// the panel's opacity to 0.6 between 300 and 400 ms before it returns to 1.
        /// </summary>
        private void SetHorizontalOffsetAnimated(double offset)
        {
            if (offset < 0 || _viewport.Width >= _extent.Width)
            {
                offset = 0;
            }
            else
            {
                if (offset + _viewport.Width >= _extent.Width)
                {
                    offset = _extent.Width - _viewport.Width;
                }
            }

            _offset.X = offset;

            if (_owner != null)
                _owner.InvalidateScrollInfo();

            // Control points (0.5, 0) and (0, 1) make each segment start slowly and settle gently
            // at its end value.
            var spliner = new KeySpline(0.5, 0.0, 0.0, 1.0);

            var mainTime = KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 800));
            // With only a target key frame, the slide starts from the transform's current animated
            // value, so a scroll started mid-animation continues from where the content is on
            // screen.
            var mainFrame = new SplineDoubleKeyFrame(-offset, mainTime, spliner);
            var anim = new DoubleAnimationUsingKeyFrames();
            anim.KeyFrames.Add(mainFrame);
            Storyboard.SetTarget(anim, this);
            // The property path resolves through RenderTransform to _trans, because the
            // constructor installs it there.
            Storyboard.SetTargetProperty(anim, new PropertyPath("(RenderTransform).(TranslateTransform.X)"));


            var opacityAnim = new DoubleAnimationUsingKeyFrames();
            var startFrame = new SplineDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 0)), spliner);
            var midPoint1 = new SplineDoubleKeyFrame(0.6, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 300)), spliner);
            var midPoint2 = new SplineDoubleKeyFrame(0.6, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 400)), spliner);
            var endFrame = new SplineDoubleKeyFrame(1.0, KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 800)), spliner);
            opacityAnim.KeyFrames.Add(startFrame);
            opacityAnim.KeyFrames.Add(midPoint1);
            opacityAnim.KeyFrames.Add(midPoint2);
            opacityAnim.KeyFrames.Add(endFrame);
            Storyboard.SetTarget(opacityAnim, this);
            Storyboard.SetTargetProperty(opacityAnim, new PropertyPath(Panel.OpacityProperty));


            Storyboard scrollStoryboard = new Storyboard();

            scrollStoryboard.Children.Add(anim);
            scrollStoryboard.Children.Add(opacityAnim);
            // Stop releases the animated values when the storyboard ends, so the transform would
            // fall back to its unchanged base value unless the completion handler wrote the new
            // one.
            scrollStoryboard.FillBehavior = FillBehavior.Stop;
            scrollStoryboard.Completed += new EventHandler(scrollStoryboard_Completed);
            scrollStoryboard.Begin(this);


        }

        /// <summary>
        /// Same clamp and store as the horizontal version, but it animates _trans.Y directly for
        /// 800 ms with no opacity change. Stop fill behavior and the shared completion handler
        /// again make the stored offset the final resting value.
        /// </summary>
        private void SetVerticalOffsetAnimated(double offset)
        {
            if (offset < 0 || _viewport.Height >= _extent.Height)
            {
                offset = 0;
            }
            else
            {
                if (offset + _viewport.Height >= _extent.Height)
                {
                    offset = _extent.Height - _viewport.Height;
                }
            }

            _offset.Y = offset;

            if (_owner != null)
                _owner.InvalidateScrollInfo();

            var spliner = new KeySpline(0.5, 0.0, 0.0, 1.0);

            var mainTime = KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0, 0, 800));
            var mainFrame = new SplineDoubleKeyFrame(-offset, mainTime, spliner);
            var anim = new DoubleAnimationUsingKeyFrames();
            anim.FillBehavior = FillBehavior.Stop;
            anim.Completed += new EventHandler(scrollStoryboard_Completed);
            anim.KeyFrames.Add(mainFrame);
            this._trans.BeginAnimation(System.Windows.Media.TranslateTransform.YProperty, anim);
        }

        /// <summary>
        /// After an animation releases its values, this writes the stored offsets into the
        /// transform as base values and restores full opacity. Both axes are set because one
        /// handler serves both animated setters.
        /// </summary>
        private void scrollStoryboard_Completed(object sender, EventArgs e)
        {
            this.Opacity = 1.0;
            SetHorizontalOffset(_offset.X);
            SetVerticalOffset(_offset.Y);
            this.CalculatePageInfo();
        }

        /// <summary>
        /// Divides the extent height evenly by TotalItems and maps the viewport's top and bottom to
        /// item numbers. Example: extent 1000 with 20 items gives 50 per item; offset 120 and
        /// viewport 300 give StartingItem round(2.4) + 1 = 3 and EndingItem round(8.4) = 8.
        /// </summary>
        private void CalculatePageInfo()
        {
            double itemHeight = (this._extent.Height / TotalItems);
            double sum = this._viewport.Height;
            this.StartingItem = (int)Math.Round(this.VerticalOffset / itemHeight) + 1;
            this.EndingItem = (int)Math.Round((this.VerticalOffset + sum) / itemHeight);
        }

        #endregion

        /// <summary>
        /// Measures each child with unlimited space and builds the extent by stacking children
        /// along the orientation and taking the largest size across it. The current offset is saved
        /// as a fraction of the old scrollable range and reapplied to the new range, so resizing
        /// keeps the relative scroll position. Example: extent 1000, viewport 200 and offset 400
        /// give 0.5; if the viewport grows to 400, the new offset is 0.5 × 600 = 300.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size childConstraint = new Size(double.PositiveInfinity, double.PositiveInfinity);
            Size extent = new Size(0, 0);
            double cumulativeHeight = 0;
            double cumulativeWidth = 0;

            if (Orientation == Orientation.Horizontal)
            {
                foreach (UIElement element in this.Children)
                {
                    element.Measure(childConstraint);
                    cumulativeWidth += element.DesiredSize.Width;
                    cumulativeHeight = Math.Max(cumulativeHeight, element.DesiredSize.Height);
                }
            }
            else
            {
                foreach (UIElement element in this.Children)
                {
                    element.Measure(childConstraint);
                    cumulativeWidth = Math.Max(cumulativeWidth, element.DesiredSize.Width);
                    cumulativeHeight += element.DesiredSize.Height;
                }
            }

            Point savedPercentage = new Point();
            savedPercentage.X = this._offset.X / (this.ExtentWidth - this.ViewportWidth);
            // When the old range is zero, because the content fits or before the first layout, 0 /
            // 0 gives NaN; the checks below reset that to 0.
            savedPercentage.Y = this._offset.Y / (this.ExtentHeight - this.ViewportHeight);


            Size newExtent = new Size(cumulativeWidth, cumulativeHeight);
            if (newExtent != _extent)
            {
                _extent = newExtent;
                if (_owner != null)
                    _owner.InvalidateScrollInfo();
            }

            if (availableSize != _viewport)
            {
                _viewport = availableSize;
                if (_owner != null)
                    _owner.InvalidateScrollInfo();
            }

            Point newOffsetPct = new Point();

            newOffsetPct.X = savedPercentage.X * (_extent.Width - _viewport.Width);
            newOffsetPct.Y = savedPercentage.Y * (_extent.Height - _viewport.Height);

            var doubleNaN = newOffsetPct.X;
            if (double.IsNaN(doubleNaN))
                newOffsetPct.X = 0;

            doubleNaN = newOffsetPct.Y;
            if (double.IsNaN(doubleNaN))
                newOffsetPct.Y = 0;

            // These calls move the transform and notify the owner during measure, so the restored
            // position takes effect before arrange.
            SetHorizontalOffset(newOffsetPct.X);
            SetVerticalOffset(newOffsetPct.Y);

            // The desired size is the content size when the content is smaller than the space
            // offered, and otherwise the available size. An unbounded dimension first takes the
            // content size, which the later checks then replace with a fixed 500.
            Size returnSize = new Size(availableSize.Width, availableSize.Height);

            if (cumulativeWidth < availableSize.Width || double.IsInfinity(availableSize.Width)) //For sizeToContent
                returnSize.Width = cumulativeWidth;
            if (cumulativeHeight < availableSize.Height || double.IsInfinity(availableSize.Height)) //For sizeToContent
                returnSize.Height = cumulativeHeight;
            if (double.IsInfinity(availableSize.Width)) //For initial measure when htere is no available size
                returnSize.Width = 500;
            if (double.IsInfinity(availableSize.Height)) //For initial measure when htere is no available size
                returnSize.Height = 500;
            return returnSize;
        }

        /// <summary>
        /// Places each child at its desired size end to end along the orientation, stretched to the
        /// full final size across it. No offset is applied here, because scrolling comes only from
        /// the render transform. The extent and viewport are re-recorded from this pass, except
        /// when there are no children and the method returns early.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.Children == null || this.Children.Count == 0)
            {
                return finalSize;
            }

            double cumulativeHeight = 0;
            double cumulativeWidth = 0;

            if (Orientation == Orientation.Horizontal)
            {
                foreach (UIElement element in this.Children)
                {
                    element.Arrange(new Rect(cumulativeWidth, 0, element.DesiredSize.Width, finalSize.Height));
                    cumulativeWidth += element.DesiredSize.Width;
                    cumulativeHeight = Math.Max(cumulativeHeight, element.DesiredSize.Height);
                }
            }
            else
            {
                foreach (UIElement element in this.Children)
                {
                    element.Arrange(new Rect(0, cumulativeHeight, finalSize.Width, element.DesiredSize.Height));
                    cumulativeWidth = Math.Max(cumulativeWidth, element.DesiredSize.Width);
                    cumulativeHeight += element.DesiredSize.Height;
                }
            }

            Size newExtent = new Size(cumulativeWidth, cumulativeHeight);
            if (newExtent != _extent)
            {
                _extent = newExtent;
                if (_owner != null)
                    _owner.InvalidateScrollInfo();
            }

            if (finalSize != _viewport)
            {
                _viewport = finalSize;
                if (_owner != null)
                    _owner.InvalidateScrollInfo();
            }

            return finalSize;
        }
        
        /// <summary>
        /// Selects the branch GetNewChildOffset takes for a line move.
        /// </summary>
        enum Direction
        {
            Left,
            Right,
            Up,
            Down
        }
    }
}
