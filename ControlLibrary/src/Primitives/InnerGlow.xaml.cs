/*
 * Paints a glow along the inside edges of a Decorator, strongest at the border and fading to
 * transparent toward the middle, and clips the element to a rounded outline. The constructor
 * builds eight gradient brushes and fixes their geometry once: radial ones for the four corner
 * squares, linear ones for the four edge strips. UpdateGradients fills only their color stops, so
 * a color change rebuilds stops while a softness change just repaints with new rectangle sizes.
 * Clipping is recomputed by CalculateClippingRectangle whenever size or CornerRadius changes,
 * because the clip depends on ActualWidth and ActualHeight.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ControlLibrary.Primitives {
    public class InnerGlow : Decorator {

        public static readonly DependencyProperty GlowCornerRadiusXProperty = DependencyProperty.Register(
            "GlowCornerRadiusX", typeof(double), typeof(InnerGlow), new PropertyMetadata(default(double), OnGlowPropertyChanged));
        public static readonly DependencyProperty GlowCornerRadiusYProperty = DependencyProperty.Register(
            "GlowCornerRadiusY", typeof(double), typeof(InnerGlow), new PropertyMetadata(default(double), OnGlowPropertyChanged));
        public static readonly DependencyProperty GlowColorProperty = DependencyProperty.Register(
            "GlowColor", typeof(Color), typeof(InnerGlow), new PropertyMetadata(Color.FromArgb(50, 255, 255, 255), OnGlowColorChanged));
        public static readonly DependencyProperty GlowSoftnessProperty = DependencyProperty.Register(
            "GlowSoftness", typeof(int), typeof(InnerGlow), new PropertyMetadata(12, OnGlowPropertyChanged));
        /// <summary>
        /// CornerRadius drives only the clip, not the glow brushes, so its callback recomputes Clip
        /// instead of repainting.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius", typeof(CornerRadius), typeof(InnerGlow), new FrameworkPropertyMetadata(new CornerRadius(0), OnCornerRadiusChanged));



        [Category( "Common Properties"), EditorBrowsable( EditorBrowsableState.Always)]
        public double GlowCornerRadiusX {
            get { return (double)GetValue( GlowCornerRadiusXProperty); }
            set { SetValue( GlowCornerRadiusXProperty, value); }
        }
        [Category( "Common Properties"), EditorBrowsable( EditorBrowsableState.Always)]
        public double GlowCornerRadiusY {
            get { return (double)GetValue( GlowCornerRadiusYProperty); }
            set { SetValue( GlowCornerRadiusYProperty, value); }
        }
        [Category( "Common Properties"), EditorBrowsable( EditorBrowsableState.Always)]
        public Color GlowColor {
            get { return (Color)GetValue( GlowColorProperty); }
            set { SetValue( GlowColorProperty, value); }
        }
        [Category( "Common Properties"), EditorBrowsable( EditorBrowsableState.Always)]
        public int GlowSoftness {
            get { return (int)GetValue( GlowSoftnessProperty); }
            set { SetValue( GlowSoftnessProperty, value); }
        }
        public CornerRadius CornerRadius {
            get { return (CornerRadius)GetValue( CornerRadiusProperty); }
            set { SetValue( CornerRadiusProperty, value); }
        }



        /// <summary>
        /// Corner brushes are radial, centered on the cell's inner corner with radius 1 in the
        /// brush's default bounding-box units. That puts the transparent stop at the inner corner
        /// and the full color at the cell's two outer edges.
        /// </summary>
        private RadialGradientBrush _topLeftGrad;
        /// <summary>
        /// Edge brushes run from the control's border toward its interior: top goes down, right
        /// goes left, bottom goes up and left goes right.
        /// </summary>
        private LinearGradientBrush _topCenterGrad;
        private RadialGradientBrush _topRightGrad;
        private LinearGradientBrush _rightCenterGrad;
        private RadialGradientBrush _bottomRightGrad;
        private LinearGradientBrush _bottomCenterGrad;
        private RadialGradientBrush _bottomLeftGrad;
        private LinearGradientBrush _leftCenterGrad;



        public InnerGlow() {
            _topLeftGrad = new RadialGradientBrush();
            _topCenterGrad = new LinearGradientBrush();
            _topRightGrad = new RadialGradientBrush();
            _rightCenterGrad = new LinearGradientBrush();
            _bottomRightGrad = new RadialGradientBrush();
            _bottomCenterGrad = new LinearGradientBrush();
            _bottomLeftGrad = new RadialGradientBrush();
            _leftCenterGrad = new LinearGradientBrush();

            _topLeftGrad.GradientOrigin = new Point( 1, 1);
            _topCenterGrad.StartPoint = new Point( 0, 0);
            _topRightGrad.GradientOrigin = new Point( 0, 1);
            _rightCenterGrad.StartPoint = new Point( 0, 0);
            _bottomRightGrad.GradientOrigin = new Point( 0, 0);
            _bottomCenterGrad.StartPoint = new Point( 0, 0);
            _bottomLeftGrad.GradientOrigin = new Point( 1, 0);
            _leftCenterGrad.StartPoint = new Point( 0, 0);

            _topLeftGrad.RadiusX = 1;
            _topLeftGrad.RadiusY = 1;
            _topRightGrad.RadiusX = 1;
            _topRightGrad.RadiusY = 1;
            _bottomRightGrad.RadiusX = 1;
            _bottomRightGrad.RadiusY = 1;
            _bottomLeftGrad.RadiusX = 1;
            _bottomLeftGrad.RadiusY = 1;

            // Each corner brush shares one point for Center and GradientOrigin, so its rings are
            // concentric about the inner corner; top-left uses (1,1), the bottom-right of its own
            // square.
            _topLeftGrad.Center = new Point( 1, 1);
            _topRightGrad.Center = new Point( 0, 1);
            _bottomRightGrad.Center = new Point( 0, 0);
            _bottomLeftGrad.Center = new Point( 1, 0);

            _topCenterGrad.StartPoint = new Point( 0.5, 0);
            _topCenterGrad.EndPoint = new Point( 0.5, 1);
            _rightCenterGrad.StartPoint = new Point( 1, 0);
            _rightCenterGrad.EndPoint = new Point( 0, 0);
            _bottomCenterGrad.StartPoint = new Point( 1, 1);
            _bottomCenterGrad.EndPoint = new Point( 1, 0);
            _leftCenterGrad.StartPoint = new Point( 0, 0);
            _leftCenterGrad.EndPoint = new Point( 1, 0);

            // The color callback does not run for the default value, so the stops are built here
            // once before any render.
            UpdateGradients();

            Loaded += InnerGlow_Loaded;
        }

        private void InnerGlow_Loaded(object sender, RoutedEventArgs e) {
            // ActualWidth and ActualHeight are known once layout has run, so the clip is computed
            // again here.
            CalculateClippingRectangle();
        }



        protected override Size ArrangeOverride(Size arrangeSize) {
            // Clip reads ActualWidth and ActualHeight, which during ArrangeOverride may still hold
            // the previous size; OnRenderSizeChanged repeats the calculation with the new size.
            CalculateClippingRectangle();
            return base.ArrangeOverride(arrangeSize);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
            base.OnRenderSizeChanged(sizeInfo);
            CalculateClippingRectangle();
        }

        private void CalculateClippingRectangle() {
            // CornerRadius.Equals compares all four corners, so the clip is removed only when
            // every radius is zero.
            if(CornerRadius.Equals( new CornerRadius( 0))) {
                Clip = null;
                return;
            }

            // When all four corners are equal, a rounded RectangleGeometry gives the outline
            // directly; for example, radius 8 on a 100x40 element clips to that rectangle with
            // 8-pixel arcs.
            if(CornerRadius.TopLeft == CornerRadius.TopRight
                && CornerRadius.BottomRight == CornerRadius.TopRight
                && CornerRadius.BottomLeft == CornerRadius.TopRight) {
                Clip = new RectangleGeometry(
                    new Rect( 0, 0, ActualWidth, ActualHeight), 
                    CornerRadius.TopRight, CornerRadius.TopRight);
                return;
            }

            // Corners that differ need a path built from the current size.
            Clip = CalcGeometry();
        }

        /// <summary>
        /// Traces the outline clockwise from the top edge. Each side is a line between the points
        /// where neighboring corner arcs end, and each nonzero corner adds an arc. A zero corner
        /// adds no arc because its two points coincide; TopRight 0 puts topRight and rightTop both
        /// at (ActualWidth, 0). Segments are unstroked because the geometry serves only as a fill
        /// area for Clip, and the last arc ends back at the start point.
        /// </summary>
        private PathGeometry CalcGeometry() {
            var topLeft = new Point( CornerRadius.TopLeft, 0);
            var topRight = new Point( ActualWidth - CornerRadius.TopRight, 0);
            var rightTop = new Point( ActualWidth, CornerRadius.TopRight);
            var rightBottom = new Point( ActualWidth, ActualHeight - CornerRadius.BottomRight);
            var bottomRight = new Point( ActualWidth - CornerRadius.BottomRight, ActualHeight);
            var bottomLeft = new Point( CornerRadius.BottomLeft, ActualHeight);
            var leftBottom = new Point( 0, ActualHeight - CornerRadius.BottomLeft);
            var leftTop = new Point( 0, CornerRadius.TopLeft);

            var figure = new PathFigure();
            figure.StartPoint = topLeft;
            figure.Segments.Add( new LineSegment( topRight, false));
            // The 45-degree rotation has no visible effect because each arc's Size has equal width
            // and height, making it circular. A small arc swept clockwise bulges outward, giving a
            // convex corner.
            if(CornerRadius.TopRight > 0) { figure.Segments.Add( new ArcSegment( rightTop, new Size( CornerRadius.TopRight, CornerRadius.TopRight), 45, false, SweepDirection.Clockwise, false)); }
            figure.Segments.Add( new LineSegment( rightBottom, false));
            if(CornerRadius.BottomRight > 0) { figure.Segments.Add( new ArcSegment( bottomRight, new Size( CornerRadius.BottomRight, CornerRadius.BottomRight), 45, false, SweepDirection.Clockwise, false)); }
            figure.Segments.Add( new LineSegment( bottomLeft, false));
            if(CornerRadius.BottomLeft > 0) { figure.Segments.Add( new ArcSegment( leftBottom, new Size( CornerRadius.BottomLeft, CornerRadius.BottomLeft), 45, false, SweepDirection.Clockwise, false)); }
            figure.Segments.Add( new LineSegment( leftTop, false));
            if(CornerRadius.TopLeft > 0) { figure.Segments.Add( new ArcSegment( topLeft, new Size( CornerRadius.TopLeft, CornerRadius.TopLeft), 45, false, SweepDirection.Clockwise, false)); }

            var geo = new PathGeometry() {
                Figures = { figure }
            };

            return geo;
        }



        protected override void OnRender( DrawingContext dc) {
            // Returns early when either dimension is zero or negative, so nothing is drawn for a
            // collapsed element.
            if(ActualWidth <= 0 || ActualHeight <= 0) {
                return;
            }

            // Eight cells form a frame GlowSoftness wide, with corner squares at the corners and
            // strips between them, leaving the center empty. For a 100x60 element with softness
            // 12, the top strip starts at x 12 and is 76 wide, the top-right square starts at x
            // 88, and the side strips are 36 tall.
            dc.DrawRectangle( _topLeftGrad, null,
                new Rect( 0, 0, GlowSoftness, GlowSoftness));

            // Pos clamps strip lengths to zero when the element is narrower or shorter than twice
            // the softness; the corner squares keep their full size and then overlap.
            dc.DrawRectangle( _topCenterGrad, null, 
                new Rect( GlowSoftness, 0, Pos( ActualWidth - 2 * GlowSoftness), GlowSoftness));

            dc.DrawRectangle( _topRightGrad, null, 
                new Rect( ActualWidth - GlowSoftness, 0, GlowSoftness, GlowSoftness));

            dc.DrawRectangle( _rightCenterGrad, null, 
                new Rect( ActualWidth - GlowSoftness, GlowSoftness, GlowSoftness, Pos( ActualHeight - 2 * GlowSoftness)));

            dc.DrawRectangle( _bottomRightGrad, null, 
                new Rect( ActualWidth - GlowSoftness, ActualHeight - GlowSoftness, GlowSoftness, GlowSoftness));

            dc.DrawRectangle( _bottomCenterGrad, null, 
                new Rect( GlowSoftness, ActualHeight - GlowSoftness, Pos( ActualWidth - 2 * GlowSoftness), GlowSoftness));

            dc.DrawRectangle( _bottomLeftGrad, null, 
                new Rect( 0, ActualHeight - GlowSoftness, GlowSoftness, GlowSoftness));

            dc.DrawRectangle( _leftCenterGrad, null, 
                new Rect( 0, GlowSoftness, GlowSoftness, Pos( ActualHeight - 2 * GlowSoftness)));
        }



        private double Pos(double p) { return p < 0 ? 0 : p; }
        private double DegToRads(double p) { return p * System.Math.PI / 180; }



        /// <summary>
        /// Softness and the glow corner radii only change values read in OnRender, so a repaint is
        /// enough.
        /// </summary>
        private static void OnGlowPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            ((UIElement)d).InvalidateVisual();
        }
        /// <summary>
        /// The brushes hold the color as stop values, so a color change must rebuild the stops
        /// before the repaint.
        /// </summary>
        private static void OnGlowColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            InnerGlow glow = (InnerGlow)d;
            glow.UpdateGradients();
            ((UIElement)d).InvalidateVisual();
        }

        private void UpdateGradients() {
            var col = GlowColor;
            // Color is a struct, so col is a copy. Zeroing its alpha leaves GlowColor intact and
            // gives a transparent stop with the same RGB, so the fade changes only opacity rather
            // than blending toward another hue.
            col.A = 0;

            // Radial corner brushes put the transparent copy at offset 0, their inner-corner
            // center, and the full color at offset 1. The linear edge brushes reverse this, with
            // full color at offset 0 on the border side.
            _topLeftGrad.GradientStops = new GradientStopCollection( new[] {
                new GradientStop(col, 0), 
                new GradientStop(GlowColor, 1)});

            _topCenterGrad.GradientStops = new GradientStopCollection( new[] {
                new GradientStop(GlowColor, 0), 
                new GradientStop(col, 1)});

            _topRightGrad.GradientStops = new GradientStopCollection( new[] {
                new GradientStop(col, 0), 
                new GradientStop(GlowColor, 1)});

            _rightCenterGrad.GradientStops = new GradientStopCollection( new[] {
                new GradientStop(GlowColor, 0), 
                new GradientStop(col, 1)});

            _bottomRightGrad.GradientStops = new GradientStopCollection( new[] {
                new GradientStop(col, 0), 
                new GradientStop(GlowColor, 1)});

            _bottomCenterGrad.GradientStops = new GradientStopCollection( new[] {
                new GradientStop(GlowColor, 0), 
                new GradientStop(col, 1)});

            _bottomLeftGrad.GradientStops = new GradientStopCollection( new[] {
                new GradientStop(col, 0), 
                new GradientStop(GlowColor, 1)});

            _leftCenterGrad.GradientStops = new GradientStopCollection( new[] {
                new GradientStop(GlowColor, 0), 
                new GradientStop(col, 1)});
        }

        /// <summary>
        /// Only the clip depends on CornerRadius; recalculating here applies a new radius without
        /// waiting for the next arrange.
        /// </summary>
        private static void OnCornerRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            InnerGlow glow = (InnerGlow)d;
            glow.CalculateClippingRectangle();
        }
    }
}
