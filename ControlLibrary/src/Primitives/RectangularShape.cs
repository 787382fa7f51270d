/*
 * Computes the drawing data for a rectangle that can have per-corner radii, per-side strokes, and
 * margins given either in units or as percentages of the available size. Each property change runs
 * part of a fixed chain of private steps. Opacity is baked into frozen brush clones, then the
 * stroke pen and half-stroke insets are rebuilt, then percentage margins are resolved, then either
 * RenderRect or Geometry is recomputed, and finally PropertiesChanged is raised. The results live
 * in public fields for whoever listens to that event, and the element itself draws nothing.
 * AvailableSize is read by every layout step, so after it changes SizeHasChanged reruns them.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Interactivity;

namespace ControlLibrary.Primitives
{
    /// <summary>
    /// Acts as a calculator and state holder rather than a visual: layout takes whatever finite
    /// space it is offered, OnRender is empty, and listeners read FillInternal, StrokePen,
    /// RenderRect or Geometry according to IsSimple and ShouldDisplay.
    /// </summary>
    [Description("To be used as a Child of Renderer and gives you a lightweight alternative for custom looks")]
    public class RectangularShape : FrameworkElement
    {
        /// <summary>
        /// Frozen copy of Fill with the element's Opacity applied; it is replaced only when Fill is
        /// non-null.
        /// </summary>
        public Brush FillInternal;
        /// <summary>
        /// Frozen copy of Stroke with Opacity applied; this is also the brush handed to StrokePen.
        /// </summary>
        public Brush StrokeInternal;
        /// <summary>
        /// Frozen pen built from StrokeInternal and StrokeAmount with flat caps, so line ends stop
        /// exactly at their segment points.
        /// </summary>
        public Pen StrokePen;
        /// <summary>
        /// True when RenderRect describes the shape and false when Geometry must be used;
        /// IsItSimple sets it on every RectOrGeometry run.
        /// </summary>
        public bool IsSimple;
        /// <summary>
        /// Margin with each percentage side converted to units against AvailableSize; RenderRect
        /// and Geometry read only this, never Margin itself.
        /// </summary>
        public Thickness MarginInternal;
        /// <summary>
        /// Combined visibility flag derived from On, the presence of any brush, and Opacity;
        /// ShouldItDisplay recomputes it.
        /// </summary>
        public bool ShouldDisplay;
        /// <summary>
        /// Size the shape is laid out in; every percentage margin, RenderRect and Geometry
        /// coordinate is measured against it. The layout overrides here never assign it, so whoever
        /// sets it must follow with SizeHasChanged.
        /// </summary>
        public Size AvailableSize;
        /// <summary>
        /// Half of StrokeAmount for each side whose stroke is enabled and visible, otherwise 0;
        /// these insets keep the centred pen stroke inside AvailableSize.
        /// </summary>
        public double StrokeOffsetLeft;
        public double StrokeOffsetTop;
        public double StrokeOffsetRight;
        public double StrokeOffsetBottom;
        /// <summary>
        /// Inset rectangle used when IsSimple is true.
        /// </summary>
        public Rect RenderRect;
        /// <summary>
        /// Outline path used when IsSimple is false; CalcGeometry replaces it with a new object
        /// each time.
        /// </summary>
        public PathGeometry Geometry;

        #region Dependency Properties
        /// <summary>
        /// Defaults to true; false hides the shape through ShouldDisplay without clearing brushes,
        /// rect or geometry.
        /// </summary>
        public static readonly DependencyProperty OnProperty = DependencyProperty.Register("On", typeof(Boolean), typeof(RectangularShape),
            new PropertyMetadata(true, OnOnChanged));
        [Category("Appearance")]
        public Boolean On
        {
            get { return (Boolean)GetValue(OnProperty); }
            set { SetValue(OnProperty, value); }
        }

        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(RectangularShape),
            new PropertyMetadata(null, OnFillChanged));
        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(RectangularShape),
            new PropertyMetadata(null, OnStrokeChanged));
        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public static readonly DependencyProperty StrokeAmountProperty = DependencyProperty.Register("StrokeAmount", typeof(double), typeof(RectangularShape),
            new PropertyMetadata(0.0, OnStrokeAmountChanged));
        [Category("Appearance")]
        public double StrokeAmount
        {
            get { return (double)GetValue(StrokeAmountProperty); }
            set { SetValue(StrokeAmountProperty, value); }
        }

        public static readonly DependencyProperty StrokeLeftProperty = DependencyProperty.Register("StrokeLeft", typeof(Boolean), typeof(RectangularShape),
            new PropertyMetadata(true, OnStrokeLeftChanged));
        [Category("Appearance")]
        public bool StrokeLeft
        {
            get { return (bool)GetValue(StrokeLeftProperty); }
            set { SetValue(StrokeLeftProperty, value); }
        }

        public static readonly DependencyProperty StrokeTopProperty = DependencyProperty.Register("StrokeTop", typeof(Boolean), typeof(RectangularShape),
            new PropertyMetadata(true, OnStrokeTopChanged));
        [Category("Appearance")]
        public bool StrokeTop
        {
            get { return (bool)GetValue(StrokeTopProperty); }
            set { SetValue(StrokeTopProperty, value); }
        }

        public static readonly DependencyProperty StrokeRightProperty = DependencyProperty.Register("StrokeRight", typeof(Boolean), typeof(RectangularShape),
            new PropertyMetadata(true, OnStrokeRightChanged));
        [Category("Appearance")]
        public bool StrokeRight
        {
            get { return (bool)GetValue(StrokeRightProperty); }
            set { SetValue(StrokeRightProperty, value); }
        }

        public static readonly DependencyProperty StrokeBottomProperty = DependencyProperty.Register("StrokeBottom", typeof(Boolean), typeof(RectangularShape),
            new PropertyMetadata(true, OnStrokeBottomChanged));
        [Category("Appearance")]
        public bool StrokeBottom
        {
            get { return (bool)GetValue(StrokeBottomProperty); }
            set { SetValue(StrokeBottomProperty, value); }
        }

        /// <summary>
        /// Radii are in units and are not scaled by percentage margins; unequal corners force the
        /// Geometry path.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(RectangularShape),
            new PropertyMetadata(new CornerRadius(0.0), OnCornerRadiusChanged));
        [Category("Appearance")]
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// When true, Margin.Left is read as a percentage of AvailableSize.Width instead of in
        /// units.
        /// </summary>
        public static readonly DependencyProperty MarginLeftAsPercentProperty = DependencyProperty.Register("MarginLeftAsPercent", typeof(Boolean), typeof(RectangularShape),
            new PropertyMetadata(false, OnMarginLeftAsPercentageChanged));
        [Category("Layout")]
        public Boolean MarginLeftAsPercent
        {
            get { return (Boolean)GetValue(MarginLeftAsPercentProperty); }
            set { SetValue(MarginLeftAsPercentProperty, value); }
        }

        public static readonly DependencyProperty MarginRightAsPercentProperty = DependencyProperty.Register("MarginRightAsPercent", typeof(Boolean), typeof(RectangularShape),
            new PropertyMetadata(false, OnMarginRightAsPercentageChanged));
        [Category("Layout")]
        public Boolean MarginRightAsPercent
        {
            get { return (Boolean)GetValue(MarginRightAsPercentProperty); }
            set { SetValue(MarginRightAsPercentProperty, value); }
        }

        public static readonly DependencyProperty MarginTopAsPercentProperty = DependencyProperty.Register("MarginTopAsPercent", typeof(Boolean), typeof(RectangularShape),
            new PropertyMetadata(false, OnMarginTopAsPercentageChanged));
        [Category("Layout")]
        public Boolean MarginTopAsPercent
        {
            get { return (Boolean)GetValue(MarginTopAsPercentProperty); }
            set { SetValue(MarginTopAsPercentProperty, value); }
        }

        public static readonly DependencyProperty MarginBottomAsPercentProperty = DependencyProperty.Register("MarginBottomAsPercent", typeof(Boolean), typeof(RectangularShape),
            new PropertyMetadata(false, OnMarginBottomAsPercentageChanged));
        [Category("Layout")]
        public Boolean MarginBottomAsPercent
        {
            get { return (Boolean)GetValue(MarginBottomAsPercentProperty); }
            set { SetValue(MarginBottomAsPercentProperty, value); }
        }

        /// <summary>
        /// Opacity and Margin are inherited from FrameworkElement, so their change callbacks are
        /// attached by overriding metadata for this type rather than by registering new properties.
        /// </summary>
        static RectangularShape()
        {
            OpacityProperty.OverrideMetadata(typeof(RectangularShape), new FrameworkPropertyMetadata(OnOpacityChanged));
            MarginProperty.OverrideMetadata(typeof(RectangularShape), new FrameworkPropertyMetadata(OnMarginChanged));
        }
        #endregion
        #region Inconsequential
        protected static void OnOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            // Switching On only affects visibility; the rect and geometry stay as they were.
            rectangularShape.ShouldItDisplay();
            rectangularShape.Notify();
        }
        #endregion
        #region Components
        protected static void OnFillChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            // The brush clone is made before visibility is checked, so FillInternal is current
            // when listeners are notified.
            rectangularShape.ApplyOpacityToFill();
            rectangularShape.ShouldItDisplay();
            rectangularShape.Notify();
        }
        protected static void OnStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            // The order matters: UpdateStrokePen reads StrokeInternal, so the opacity-adjusted
            // clone must exist first, and CalcStrokeOffsets depends on whether Stroke is null.
            rectangularShape.ApplyOpacityToStroke();
            rectangularShape.UpdateStrokePen();
            rectangularShape.CalcStrokeOffsets();
            rectangularShape.RectOrGeometry();
            rectangularShape.ShouldItDisplay();
            rectangularShape.Notify();
        }
        protected static void OnStrokeAmountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            // A new thickness changes both the pen width and the half-width insets, and those
            // insets move every edge of RenderRect or Geometry.
            rectangularShape.UpdateStrokePen();
            rectangularShape.CalcStrokeOffsets();
            rectangularShape.RectOrGeometry();
            rectangularShape.Notify();
        }
        protected static void OnStrokeLeftChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            // Toggling one side changes that side's inset and can flip IsSimple, because mixed
            // stroked sides force the geometry path.
            rectangularShape.CalcStrokeOffsets();
            rectangularShape.RectOrGeometry();
            rectangularShape.Notify();
        }
        protected static void OnStrokeTopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            rectangularShape.CalcStrokeOffsets();
            rectangularShape.RectOrGeometry();
            rectangularShape.Notify();
        }
        protected static void OnStrokeRightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            rectangularShape.CalcStrokeOffsets();
            rectangularShape.RectOrGeometry();
            rectangularShape.Notify();
        }
        protected static void OnStrokeBottomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            rectangularShape.CalcStrokeOffsets();
            rectangularShape.RectOrGeometry();
            rectangularShape.Notify();
        }
        protected static void OnCornerRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            rectangularShape.RectOrGeometry();
            rectangularShape.Notify();
        }
        protected static void OnMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            // Percentage margins must be resolved before the shape is recomputed, since the rect
            // and geometry read only MarginInternal.
            rectangularShape.CalcPercentageMargins();
            rectangularShape.RectOrGeometry();
            rectangularShape.Notify();
        }
        protected static void OnOpacityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            // Opacity is baked into both brush clones, so both are rebuilt rather than relying on
            // the element's own opacity.
            rectangularShape.ApplyOpacityToFill();
            rectangularShape.ApplyOpacityToStroke();
            rectangularShape.UpdateStrokePen();
            rectangularShape.ShouldItDisplay();
            rectangularShape.Notify();
        }
        protected static void OnMarginLeftAsPercentageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            rectangularShape.CalcPercentageMargins();
            rectangularShape.RectOrGeometry();
            rectangularShape.Notify();
        }
        protected static void OnMarginRightAsPercentageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            rectangularShape.CalcPercentageMargins();
            rectangularShape.RectOrGeometry();
            rectangularShape.Notify();
        }
        protected static void OnMarginTopAsPercentageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            rectangularShape.CalcPercentageMargins();
            rectangularShape.RectOrGeometry();
            rectangularShape.Notify();
        }
        protected static void OnMarginBottomAsPercentageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RectangularShape rectangularShape = (RectangularShape)d;
            rectangularShape.CalcPercentageMargins();
            rectangularShape.RectOrGeometry();
            rectangularShape.Notify();
        }
        /// <summary>
        /// Returns without touching FillInternal when Fill is null. The clone is needed because
        /// Fill may be frozen or shared: setting Opacity on a frozen brush throws, and changing a
        /// shared one would alter its other users.
        /// </summary>
        private void ApplyOpacityToFill()
        {
            if (this.Fill == null)
                return;
            Brush clone = this.Fill.Clone();
            clone.Opacity = this.Opacity;
            clone.Freeze();
            this.FillInternal = clone;
        }
        private void ApplyOpacityToStroke()
        {
            if (this.Stroke == null)
                return;
            Brush clone = this.Stroke.Clone();
            clone.Opacity = this.Opacity;
            clone.Freeze();
            this.StrokeInternal = clone;
        }
        /// <summary>
        /// Starts at true and lets any of three conditions clear it: On is false, neither Fill nor
        /// Stroke is set, or Opacity is exactly 0. For example, Fill set, Stroke null, Opacity 0.5
        /// and On true leaves it true.
        /// </summary>
        private void ShouldItDisplay()
        {
            ShouldDisplay = true;
            if (this.On == false)
                ShouldDisplay = false;
            if (this.Fill == null && this.Stroke == null)
                ShouldDisplay = false;
            if (this.Opacity == 0)
                ShouldDisplay = false;
        }
        /// <summary>
        /// The pen is rebuilt whole because a frozen pen cannot be changed afterwards.
        /// </summary>
        private void UpdateStrokePen()
        {
            this.StrokePen = new Pen(this.StrokeInternal, this.StrokeAmount);
            this.StrokePen.StartLineCap = PenLineCap.Flat;
            this.StrokePen.EndLineCap = PenLineCap.Flat;
            this.StrokePen.DashCap = PenLineCap.Flat;
            this.StrokePen.Freeze();
        }
        private void CalcStrokeOffsets()
        {
            // A WPF pen is centred on the outline, so each stroked side is pulled inward by half
            // the thickness. For example, StrokeAmount 4 with Stroke set gives 2 on every enabled
            // side and 0 on a disabled one, while Stroke null or an amount of 0 gives 0
            // everywhere.
            double halfStrokeAmount = this.StrokeAmount / 2;
            this.StrokeOffsetLeft = this.StrokeLeft && this.StrokeAmount > 0 && this.Stroke != null ? halfStrokeAmount : 0;
            this.StrokeOffsetTop = this.StrokeTop && this.StrokeAmount > 0 && this.Stroke != null ? halfStrokeAmount : 0;
            this.StrokeOffsetRight = this.StrokeRight && this.StrokeAmount > 0 && this.Stroke != null ? halfStrokeAmount : 0;
            this.StrokeOffsetBottom = this.StrokeBottom && this.StrokeAmount > 0 && this.Stroke != null ? halfStrokeAmount : 0;
        }
        #endregion
        /// <summary>
        /// Public entry point after AvailableSize changes: it resolves percentage margins against
        /// the new size, recomputes the rect or geometry and notifies listeners, leaving brushes
        /// and visibility untouched.
        /// </summary>
        public void SizeHasChanged()
        {
            this.CalcPercentageMargins();
            this.RectOrGeometry();
            this.Notify();
        }
        private void CalcPercentageMargins()
        {
            // Starts from the raw Margin so that sides not flagged as percentages keep their unit
            // values. For example, Margin.Left 10 with MarginLeftAsPercent and AvailableSize.Width
            // 250 gives 0.1 × 250 = 25; left and right use width, top and bottom use height, and a
            // zero AvailableSize turns every percentage side into 0.
            Thickness availableMargin = this.Margin;
            if (MarginLeftAsPercent == true)
                availableMargin.Left = (Margin.Left * 0.01) * AvailableSize.Width;
            if (MarginRightAsPercent == true)
                availableMargin.Right = (Margin.Right * 0.01) * AvailableSize.Width;
            if (MarginTopAsPercent == true)
                availableMargin.Top = (Margin.Top * 0.01) * AvailableSize.Height;
            if (MarginBottomAsPercent == true)
                availableMargin.Bottom = (Margin.Bottom * 0.01) * AvailableSize.Height;
            this.MarginInternal = availableMargin;
        }
        /// <summary>
        /// Only the representation chosen by IsSimple is refreshed; the other keeps its previous
        /// value.
        /// </summary>
        private void RectOrGeometry()
        {
            IsItSimple();
            if (IsSimple)
            {
                CalcRenderRect();
                return;
            }
            CalcGeometry();
        }

        /// <summary>
        /// Simple means all four corner radii are equal and, when a stroke is visible, it is on all
        /// four sides or on none. A uniform nonzero radius still counts as simple, and side flags
        /// are ignored when Stroke is null or StrokeAmount is 0.
        /// </summary>
        private void IsItSimple()
        {
            IsSimple = true;
            if (!(CornerRadius.TopLeft == CornerRadius.TopRight && CornerRadius.TopLeft == CornerRadius.BottomRight && CornerRadius.TopLeft == CornerRadius.BottomLeft))
                IsSimple = false;
            if (StrokeAmount != 0 && Stroke != null)
            {
                if (!(StrokeLeft == StrokeRight && StrokeLeft == StrokeTop && StrokeLeft == StrokeBottom))
                    IsSimple = false;
            }
        }

        /// <summary>
        /// Shrinks AvailableSize by the margins and, in the first branch, also by the stroke
        /// insets, then clamps negative sizes to 0 because a WPF Rect rejects a negative width or
        /// height.
        /// </summary>
        private void CalcRenderRect()
        {
            double width;
            double height;
            // Only StrokeLeft picks the branch, but under IsSimple a visible stroke has all four
            // flags equal, and without a visible stroke the insets are all 0. Both branches
            // therefore give the same rect.
            if (StrokeLeft)
            {
                // For example, AvailableSize 200 × 100, margins of 10 all round and StrokeAmount 4
                // on all sides give a width of 200 − 2 − 10 − 2 − 10 = 176 and a height of 76,
                // placed at (12, 12).
                width = AvailableSize.Width - StrokeOffsetRight - MarginInternal.Right - StrokeOffsetLeft - MarginInternal.Left;
                height = AvailableSize.Height - StrokeOffsetBottom - MarginInternal.Bottom - StrokeOffsetTop - MarginInternal.Top;

                width = width < 0 ? 0 : width;
                height = height < 0 ? 0 : height;

                this.RenderRect = new Rect(StrokeOffsetLeft + MarginInternal.Left, StrokeOffsetTop + MarginInternal.Top, width, height);
                return;
            }
            width = AvailableSize.Width - MarginInternal.Right - MarginInternal.Left;
            height = AvailableSize.Height - MarginInternal.Bottom - MarginInternal.Top;

            width = width < 0 ? 0 : width;
            height = height < 0 ? 0 : height;

            this.RenderRect = new Rect(MarginInternal.Left, MarginInternal.Top, width, height);
        }

        /// <summary>
        /// Traces the outline clockwise from the end of the top-left corner through eight points,
        /// two per corner. Each point is inset by margin and half-stroke and pulled along its edge
        /// by that corner's radius. For example, width 200 with a top-right radius of 10 and no
        /// margin or stroke puts the top edge's end at (190, 0) and the arc's end at (200, 10).
        /// </summary>
        private void CalcGeometry()
        {
            Point lefttop, toprighttop, toprightbottom, rightbottomright, rightbottombottom, bottomleftbottom, bottomlefttop, lefttopleft;
            PathFigure pf;

            lefttop = new Point(CornerRadius.TopLeft + StrokeOffsetLeft + MarginInternal.Left, StrokeOffsetTop + MarginInternal.Top);
            toprighttop = new Point(AvailableSize.Width - CornerRadius.TopRight - StrokeOffsetRight - MarginInternal.Right, StrokeOffsetTop + MarginInternal.Top);
            toprightbottom = new Point(AvailableSize.Width - StrokeOffsetRight - MarginInternal.Right, CornerRadius.TopRight + StrokeOffsetTop + MarginInternal.Top);
            rightbottomright = new Point(AvailableSize.Width - StrokeOffsetRight - MarginInternal.Right, AvailableSize.Height - CornerRadius.BottomRight - StrokeOffsetBottom - MarginInternal.Bottom);
            rightbottombottom = new Point(AvailableSize.Width - CornerRadius.BottomRight - StrokeOffsetRight - MarginInternal.Right, AvailableSize.Height - StrokeOffsetBottom - MarginInternal.Bottom);
            bottomleftbottom = new Point(CornerRadius.BottomLeft + StrokeOffsetLeft + MarginInternal.Left, AvailableSize.Height - StrokeOffsetBottom - MarginInternal.Bottom);
            bottomlefttop = new Point(StrokeOffsetLeft + MarginInternal.Left, AvailableSize.Height - CornerRadius.BottomLeft - StrokeOffsetBottom - MarginInternal.Bottom);
            lefttopleft = new Point(StrokeOffsetLeft + MarginInternal.Left, CornerRadius.TopLeft + StrokeOffsetTop + MarginInternal.Top);

            pf = new PathFigure();
            pf.StartPoint = lefttop;
            // The isStroked flag hides a side's line from the pen while keeping it inside the
            // filled area, which is how per-side strokes share a single figure.
            pf.Segments.Add(new LineSegment(toprighttop, this.StrokeTop));
            // A corner with radius 0 gets no arc; its two points then coincide, so the next line
            // continues from the corner itself. The arcs are circular, so the 45-degree rotation
            // has no visible effect, and an arc is stroked only when both of its adjacent sides
            // are.
            if (CornerRadius.TopRight > 0)
                pf.Segments.Add(new ArcSegment(toprightbottom, new Size(CornerRadius.TopRight, CornerRadius.TopRight), 45, false, SweepDirection.Clockwise, this.StrokeTop && this.StrokeRight));
            pf.Segments.Add(new LineSegment(rightbottomright, this.StrokeRight));
            if (CornerRadius.BottomRight > 0)
                pf.Segments.Add(new ArcSegment(rightbottombottom, new Size(CornerRadius.BottomRight, CornerRadius.BottomRight), 45, false, SweepDirection.Clockwise, this.StrokeBottom && this.StrokeRight));
            pf.Segments.Add(new LineSegment(bottomleftbottom, this.StrokeBottom));
            if (CornerRadius.BottomLeft > 0)
                pf.Segments.Add(new ArcSegment(bottomlefttop, new Size(CornerRadius.BottomLeft, CornerRadius.BottomLeft), 45, false, SweepDirection.Clockwise, this.StrokeBottom && this.StrokeLeft));
            pf.Segments.Add(new LineSegment(lefttopleft, this.StrokeLeft));
            // The last arc ends at the start point lefttop, which closes the outline; with a zero
            // top-left radius, lefttopleft already equals lefttop.
            if (CornerRadius.TopLeft > 0)
                pf.Segments.Add(new ArcSegment(lefttop,
                    new Size(CornerRadius.TopLeft, CornerRadius.TopLeft),
                    45,
                    false, SweepDirection.Clockwise,
                    this.StrokeTop && this.StrokeLeft));

            this.Geometry = new PathGeometry();
            this.Geometry.Figures.Add(pf);
        }

        /// <summary>
        /// Starts with an empty handler so Notify can raise the event without a null check; that
        /// anonymous handler cannot be unsubscribed, so the event is never null.
        /// </summary>
        public event EventHandler PropertiesChanged = (object d, EventArgs e) => { return; };

        private void Notify()
        {
            this.PropertiesChanged(this, EventArgs.Empty);
        }
        #region Renderings
        /// <summary>
        /// Asks for all the finite space offered and 0 along an unbounded axis. For example, an
        /// offer of 300 × infinity inside a vertical StackPanel is answered with 300 × 0.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size desiredSizeInternal = new Size(0, 0);
            desiredSizeInternal.Width = !Double.IsInfinity(availableSize.Width) ? availableSize.Width : desiredSizeInternal.Width;
            desiredSizeInternal.Height = !Double.IsInfinity(availableSize.Height) ? availableSize.Height : desiredSizeInternal.Height;
            return desiredSizeInternal;
        }
        /// <summary>
        /// Accepts the final size unchanged; the size is not copied into AvailableSize here.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }
        /// <summary>
        /// Draws nothing; the computed public fields are this element's output.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            return;
        }
        #endregion
    }
}
