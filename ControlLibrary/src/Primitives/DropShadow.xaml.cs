/*
 * Paints a soft rounded-rectangle shadow behind a Decorator's child by stacking concentric rounded
 * rectangles, each one pixel inset from the last. A change to any shadow property, and the Loaded
 * event, both run SetProperties. SetProperties turns the properties into cached geometry fields
 * and rebuilds one brush per layer from a cosine falloff table filled in the constructor. OnRender
 * only reads those cached fields, so while they are still zero no layer is drawn. The child visual
 * sits above what OnRender draws, so the shadow shows where it extends past the child or through
 * its transparent parts.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ControlLibrary.Primitives {
    public class DropShadow : Decorator {

        /// <summary>
        /// Every property routes to OnPropertiesChanged, so any single change recomputes all cached
        /// layout and brushes. ShadowSoftness doubles as the layer count and as a width in pixels.
        /// </summary>
        public static readonly DependencyProperty ShadowCornerRadiusXProperty = DependencyProperty.Register(
            "ShadowCornerRadiusX", typeof(double), typeof(DropShadow), new PropertyMetadata(default(double), OnPropertiesChanged));
        public static readonly DependencyProperty ShadowCornerRadiusYProperty = DependencyProperty.Register(
            "ShadowCornerRadiusY", typeof(double), typeof(DropShadow), new PropertyMetadata(default(double), OnPropertiesChanged));
        public static readonly DependencyProperty ShadowOffsetXProperty = DependencyProperty.Register(
            "ShadowOffsetX", typeof(double), typeof(DropShadow), new PropertyMetadata(4.0, OnPropertiesChanged));
        public static readonly DependencyProperty ShadowOffsetYProperty = DependencyProperty.Register(
            "ShadowOffsetY", typeof(double), typeof(DropShadow), new PropertyMetadata(4.0, OnPropertiesChanged));
        public static readonly DependencyProperty ShadowColorProperty = DependencyProperty.Register(
            "ShadowColor", typeof(Color), typeof(DropShadow), new PropertyMetadata(Color.FromArgb(50, 0, 0, 0), OnPropertiesChanged));
        public static readonly DependencyProperty ShadowSoftnessProperty = DependencyProperty.Register(
            "ShadowSoftness", typeof(int), typeof(DropShadow), new PropertyMetadata(12, OnPropertiesChanged));
        public static readonly DependencyProperty ShadowGrowProperty = DependencyProperty.Register(
            "ShadowGrow", typeof(int), typeof(DropShadow), new PropertyMetadata(0, OnPropertiesChanged));



        [Category( "Common Properties"), EditorBrowsable( EditorBrowsableState.Always)]
        public double ShadowCornerRadiusX {
            get { return (double)GetValue( ShadowCornerRadiusXProperty); }
            set { SetValue( ShadowCornerRadiusXProperty, value); }
        }
        [Category( "Common Properties"), EditorBrowsable( EditorBrowsableState.Always)]
        public double ShadowCornerRadiusY {
            get { return (double)GetValue( ShadowCornerRadiusYProperty); }
            set { SetValue( ShadowCornerRadiusYProperty, value); }
        }
        [Category( "Common Properties"), EditorBrowsable( EditorBrowsableState.Always)]
        public double ShadowOffsetX {
            get { return (double)GetValue( ShadowOffsetXProperty); }
            set { SetValue( ShadowOffsetXProperty, value); }
        }
        [Category( "Common Properties"), EditorBrowsable( EditorBrowsableState.Always)]
        public double ShadowOffsetY {
            get { return (double)GetValue( ShadowOffsetYProperty); }
            set { SetValue( ShadowOffsetYProperty, value); }
        }
        [Category( "Common Properties"), EditorBrowsable( EditorBrowsableState.Always)]
        public Color ShadowColor {
            get { return (Color)GetValue( ShadowColorProperty); }
            set { SetValue( ShadowColorProperty, value); }
        }
        [Category( "Common Properties"), EditorBrowsable( EditorBrowsableState.Always)]
        public int ShadowSoftness {
            get { return (int)GetValue( ShadowSoftnessProperty); }
            set { SetValue( ShadowSoftnessProperty, value); }
        }
        [Category( "Common Properties"), EditorBrowsable( EditorBrowsableState.Always)]
        public int ShadowGrow {
            get { return (int)GetValue( ShadowGrowProperty); }
            set { SetValue( ShadowGrowProperty, value); }
        }



        /// <summary>
        /// Cosine falloff indexed by whole degrees: entry d holds (cos d + 1)/2, so entry 0 is 1,
        /// entry 90 is 0.5 and values fall toward 0. The constructor fills 0 to 179; entry 180
        /// keeps its default 0, which equals the curve there.
        /// </summary>
        private double[] _lookupTable = new double[181];
        private double _cornerX;
        private double _cornerY;
        /// <summary>
        /// Holds offsets rather than a finished rectangle: X and Y are the outermost layer's
        /// origin, and Width and Height are added to the control's actual size in OnRender.
        /// </summary>
        private Rect _rec = new Rect();
        /// <summary>
        /// Degrees of the falloff curve between adjacent layers.
        /// </summary>
        private double _inc;
        private int _numRects;
        private List<SolidColorBrush> _brushes = new List<SolidColorBrush>();



        public DropShadow() {
            for(int i = 0; i < 180; i++) {
                var rad = DegToRads( i);
                _lookupTable[i] = (System.Math.Cos( rad) + 1) * 0.5;
            }

            // Property callbacks fire only on a change, so a shadow left at its defaults would
            // keep zeroed fields; Loaded forces one SetProperties pass.
            Loaded += DropShadow_Loaded;
        }

        private void DropShadow_Loaded(object sender, RoutedEventArgs e) {
            SetProperties();
        }



        protected override void OnRender( DrawingContext drawingContext) {
            var rec = new Rect();
            rec.X = _rec.X;
            rec.Y = _rec.Y;
            // Pos clamps a negative actual size to zero before the shadow margin is added.
            rec.Width = Pos( ActualWidth) + _rec.Width;
            rec.Height = Pos( ActualHeight) + _rec.Height;
            var cornerX = _cornerX;
            var cornerY = _cornerY;

            // Draws outermost first with brush 0. Each next layer moves in 1 pixel on every side
            // and its radii drop by 1, so softness 12 on a 100x50 control goes from 112x62 down to
            // 90x40. Once the rectangle can no longer shrink, setting i to 0 ends the loop after
            // that layer is drawn.
            for(int i = _numRects; i > 0; i--) {
                drawingContext.DrawRoundedRectangle( _brushes[_numRects-i], null, 
                    rec, cornerX, cornerY);

                rec.X += 1;
                rec.Y += 1;
                if(rec.Width-2 > 0 && rec.Height-2 > 0) {
                    rec.Width -= 2;
                    rec.Height -= 2;
                }
                else {
                    i = 0;
                }

                cornerX -= 1;
                cornerY -= 1;
            }
        }



        private static void OnPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            DropShadow shadow = (DropShadow)d;
            shadow.SetProperties();
        }

        private void SetProperties() {
            _numRects = ShadowSoftness;
            // _numRects / 2 is integer division, so softness 12 and 13 both give a 6-pixel spread
            // per side. The radii grow by the same spread so the outer layers' corners follow the
            // shadow's corner.
            _cornerX = ShadowCornerRadiusX + (_numRects / 2);
            _cornerY = ShadowCornerRadiusY + (_numRects / 2);
            // With softness 12, grow 0 and offset 4, X is -(6 + 0 - 4) = -2 and Width is 12, so
            // the outermost layer spans -2 to ActualWidth + 10. The offset shifts the shadow right
            // and down, while spread and grow widen it on both sides.
            _rec.X = -(_numRects / 2 + ShadowGrow - ShadowOffsetX);
            _rec.Y = -(_numRects / 2 + ShadowGrow - ShadowOffsetY);
            _rec.Width = (_numRects / 2 + ShadowGrow) * 2;
            _rec.Height = (_numRects / 2 + ShadowGrow) * 2;
            // Integer division: softness 12 gives 15 degrees per layer, and softness 7 gives 25,
            // so its outermost layer samples degree 175. Zero softness yields no layers. Softness
            // above 180 gives 0, so every layer samples degree 0.
            _inc = _numRects != 0 ? 180 / _numRects : 0;

            BuildBrushes();

            InvalidateVisual();
        }

        /// <summary>
        /// Brushes are ordered outermost first. Since layers stack, each brush's alpha is the curve
        /// value at its degree minus the alpha already given to all earlier brushes.
        /// </summary>
        private void BuildBrushes() {
            double newAlpha = ShadowColor.A;
            double alpha = 0;
            _brushes = new List<SolidColorBrush>();
            for(int i = _numRects; i > 0; i--) {
                // The outermost layer, i = _numRects, samples the highest degree, where the curve
                // is lowest; with softness 12 the degrees run 180, 165, down to 15.
                int pos = (int)(i * _inc);
                newAlpha = _lookupTable[pos] * ShadowColor.A;
                newAlpha -= alpha;
                _brushes.Add( new SolidColorBrush(
                    Color.FromArgb( (byte)newAlpha, ShadowColor.R, ShadowColor.G, ShadowColor.B)));
                // The running total adds the truncated byte, not the double, so each later layer
                // makes up the fraction lost to earlier truncation and the summed alpha tracks the
                // curve value.
                alpha += (byte)newAlpha;
            }
        }



        private double Pos(double p) { return p < 0 ? 0 : p; }
        private double DegToRads(double p) { return p * System.Math.PI / 180; }
    }
}
