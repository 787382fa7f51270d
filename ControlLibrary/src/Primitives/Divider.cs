/*
 * Draws a divider as two parallel lines of equal thickness, one per brush, laid side by side along
 * the element's left edge when vertical or top edge when horizontal. Every dependency property
 * shares one change callback, which rebuilds both pens through UpdateProperties and then
 * invalidates rendering, so OnRender only draws with pens prepared beforehand. UpdateProperties
 * parses the comma-separated Dashes string and applies thickness, caps and an optional dash style
 * to both pens. It also sets the offset to half the thickness so the line edges fall on
 * whole units. The constructor calls UpdateProperties once, so the pens match the defaults before
 * the first render.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace ControlLibrary.Primitives
{
    /// <summary>
    ///   Draws either a vertical or horizontal divider in hadish lines.
    ///   There are bunch of properties to enable to modify the lines.  
    ///   <see cref="Line1"/>, and <see cref="Line2"/> controls the line colors.  
    /// To enable dashed line, you need to set the <see cref="IsDashedLine"/> 
    ///  to True.
    ///    
    /// </summary>
    /// <example>
    /// The following example shows how to use the divider
    /// <code language="XAML">
    ///
    ///  &lt;torritix:Divider Line2="Black"
    /// Line1="Red" IsDashedLine="True" Dashes="10,10"/&gt;
    ///
    /// </code>
    /// </example>
    public class Divider : FrameworkElement
    {

        #region Fields

        /// <summary>
        /// The line1 property identifier field
        /// </summary>
        public static readonly DependencyProperty Line1Property = DependencyProperty.Register("Line1", typeof(Brush), typeof(Divider), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 80, 80, 80)), new PropertyChangedCallback(OnPropertiesChanged)));
        /// <summary>
        /// The line2 property identifier field
        /// </summary>
        public static readonly DependencyProperty Line2Property = DependencyProperty.Register("Line2", typeof(Brush), typeof(Divider), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)), new PropertyChangedCallback(OnPropertiesChanged)));
        /// <summary>
        /// The line thickness property identifier field
        /// </summary>
        public static readonly DependencyProperty LineThicknessProperty = DependencyProperty.Register("LineThickness", typeof(double), typeof(Divider), new PropertyMetadata(1.0, new PropertyChangedCallback(OnPropertiesChanged)));
        /// <summary>
        /// The end line cap property identifier field
        /// </summary>
        public static readonly DependencyProperty EndLineCapProperty = DependencyProperty.Register("EndLineCap", typeof(PenLineCap), typeof(Divider), new PropertyMetadata(PenLineCap.Flat, new PropertyChangedCallback(OnPropertiesChanged)));
        /// <summary>
        /// The start line cap property identifier field
        /// </summary>
        public static readonly DependencyProperty StartLineCapProperty = DependencyProperty.Register("StartLineCap", typeof(PenLineCap), typeof(Divider), new PropertyMetadata(PenLineCap.Flat, new PropertyChangedCallback(OnPropertiesChanged)));
        /// <summary>
        /// The orientation property identifier field
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(Divider), new PropertyMetadata(Orientation.Vertical, new PropertyChangedCallback(OnPropertiesChanged)));
        /// <summary>
        /// The is dashed property identifier field
        /// </summary>
        public static readonly DependencyProperty IsDashedLineProperty = DependencyProperty.Register("IsDashedLine", typeof(bool), typeof(Divider), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertiesChanged)));
        /// <summary>
        /// The dashes property identifier field
        /// </summary>
        public static readonly DependencyProperty DashesProperty = DependencyProperty.Register("Dashes", typeof(string), typeof(Divider), new PropertyMetadata("0,2", new PropertyChangedCallback(OnPropertiesChanged)));
        /// <summary>
        /// The dash offset property identifier field
        /// </summary>
        public static readonly DependencyProperty DashOffsetProperty = DependencyProperty.Register("DashOffset", typeof(double), typeof(Divider), new PropertyMetadata(0.5, new PropertyChangedCallback(OnPropertiesChanged))); 


        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the pen for Line1.
        /// </summary>
        /// <value>The pen1.</value>
        public Brush Line1
        {
            // Defaults to opaque dark gray (80, 80, 80); pen1 draws with it on the negative side
            // of the axis, left of or above the edge.
            get { return (Brush)GetValue(Line1Property); }
            set { SetValue(Line1Property, value); }
        }
        /// <summary>
        /// Gets or sets the pen for Line 2.
        /// </summary>
        /// <value>The pen2.</value>
        public Brush Line2
        {
            // Defaults to opaque white; pen2 draws with it on the positive side, right of or below
            // the edge, and is drawn after pen1.
            get { return (Brush)GetValue(Line2Property); }
            set { SetValue(Line2Property, value); }
        }

        /// <summary>
        /// Gets or sets the line thickness.
        /// </summary>
        /// <value>The line thickness.</value>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public double LineThickness
        {
            // Sets the width of both pens; half of it becomes _slip, and in
            // dashed mode the dash and gap lengths scale with it.
            get { return (double)GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }
        #region End Line Cap Property

        /// <summary>
        /// Gets or sets the end line cap.
        /// </summary>
        /// <value>The end line cap.</value>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public PenLineCap EndLineCap
        {
            // Applied to the ends of both pens; with the default Flat the lines stop exactly at
            // the far edge, while Round or Square caps extend half a thickness beyond.
            get { return (PenLineCap)GetValue(EndLineCapProperty); }
            set { SetValue(EndLineCapProperty, value); }
        }



        #endregion
        #region Start Line Cap Property

        /// <summary>
        /// Gets or sets the start line cap.
        /// </summary>
        /// <value>The start line cap.</value>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public PenLineCap StartLineCap
        {
            // Applied to the starts of both pens, the points at 0 in OnRender.
            get { return (PenLineCap)GetValue(StartLineCapProperty); }
            set { SetValue(StartLineCapProperty, value); }
        }


        #endregion
        #region Orientation

        /// <summary>
        /// Gets or sets a value indicating the side of where each element
        /// lives and how to align each child element.
        /// </summary>
        /// <value>Orientation value.</value>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public Orientation Orientation
        {
            // Defaults to Vertical; OnRender draws along ActualHeight for Vertical and along
            // ActualWidth for anything else.
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }


        #endregion

        #region Is Dashed Line Property

        /// <summary>
        /// Gets or sets a value indicating whether the line is dashed or not.
        /// If the value is true, then it draws same color dashed lines (Line1 Color).  Otherwise, it draws a solid line.
        /// </summary>
        /// <value><c>true</c> if the line needs to be dashed; otherwise, <c>false</c>.</value>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public bool IsDashedLine
        {
            // Only when this is true does UpdateProperties set a DashStyle, and then on both pens;
            // when false, the freshly created pens stay solid.
            get { return (bool)GetValue(IsDashedLineProperty); }
            set { SetValue(IsDashedLineProperty, value); }
        }


        #endregion

        #region Dashes Property

        /// <summary>
        /// Gets or sets a value indicating the length of alternating dashes and gaps in Dashed Lines.
        /// </summary>
        /// <value>The dashes.</value>
        [Description("Describes the length of alternating dashes and gaps. The values are in terms of multiples of the LineThickness. For example, an array of 1,2 specifies a dash of length (1 * LineThickness) followed by a gap of length (2 * LineThickness). \r\n\r\nNegative values in the array are interpreted as their absolute value. \r\n")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public string Dashes
        {
            // Parsed on every update even when IsDashedLine is false, so an invalid string fails
            // on any property change. The default 0,2 is a zero-length dash followed by a gap of
            // two thicknesses.
            get { return (string)GetValue(DashesProperty); }
            set { SetValue(DashesProperty, value); }
        }


        #endregion

        #region Dash Offset Property

        /// <summary>
        /// Gets or sets a value indicating the offset between each dashes.  Default
        /// value is 0.5.
        /// </summary>
        /// <value>The dash offset.</value>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public double DashOffset
        {
            // Passed unchanged as the offset argument of the DashStyle built for both pens; it has
            // no effect while IsDashedLine is false.
            get { return (double)GetValue(DashOffsetProperty); }
            set { SetValue(DashOffsetProperty, value); }
        }

        #endregion


        /// <summary>
        /// pen1 used to draw Line1.
        /// </summary>
        private Pen _pen1 = new Pen();
        /// <summary>
        /// pen2 used to draw Line2.
        /// </summary>
        private Pen _pen2 = new Pen();

        /// <summary>
        /// _slip is used to draw the lines in odd numbers to get the proper 
        /// position of the lines.
        /// </summary>
        /// <example> I need to draw 10 DIUs wideLine, I should draw 4.5 for first point and 5.5 for ending point.  So the pixels falls properly
        /// on the surface.
        /// </example>
        private double _slip = .5;


        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Divider" /> class.
        /// </summary>
        public Divider()
        {
            // Update the lines and  dashes
            UpdateProperties();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// When overridden in a derived class, participates in rendering
        /// operations that are directed by the layout system.
        /// </summary>
        /// <param name="drawingContext">The drawing instructions for a specific
        /// element. This context is provided to the layout system.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // The remaining code draws the divider.
            if (Orientation == Orientation.Vertical)
            {
                // Example with thickness 1 and _slip 0.5: pen1 is centered at x = -0.5 and covers
                // -1 to 0, and pen2 is centered at 0.5 and covers 0 to 1, giving two adjacent
                // one-unit columns that meet at x = 0.
                drawingContext.DrawLine(_pen1, new Point(-_slip, 0), new Point(-_slip, this.ActualHeight));
                // With a thickness such as 2, _slip is 1, so pen1 covers -2 to 0 and pen2 covers
                // 0 to 2.
                drawingContext.DrawLine(_pen2, new Point(_slip, 0), new Point(_slip, this.ActualHeight));
            }
            else
            {
                // The same layout turned on its side: pen1 sits above y = 0 and pen2 below it,
                // both spanning ActualWidth.
                drawingContext.DrawLine(_pen1, new Point(0, -_slip), new Point(this.ActualWidth, -_slip));
                drawingContext.DrawLine(_pen2, new Point(0, _slip), new Point(this.ActualWidth, _slip));
            }
        }
        #endregion


        #region Dependency Properties

        /// <summary>
        /// Raises the properties changed event when a DependencyProperty
        /// is changed.
        /// </summary>
        /// <param name="d">The Dependency Object.</param>
        /// <param name="e">The EventArgs <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Every property in this class registers Divider as owner, so d is always a Divider
            // here.
            Divider divider = (Divider)d;
            // The pens are rebuilt before InvalidateVisual, so the render it schedules already
            // uses the new values.
            divider.UpdateProperties();
            divider.InvalidateVisual();
        }



        #endregion

        #region Private Members

        /// <summary>
        /// Updates the properties.
        /// </summary>
        private void UpdateProperties()
        {
            List<double> dashes = new List<double>();
            // Splitting on commas gives one entry per length; a null Dashes would throw here, as
            // it is read before any check.
            string[] values = Dashes.Split(',');

            foreach (string value in values)
            {
                dashes.Add(Convert.ToDouble(value));
            }

            // Create all the pens.
            _pen1 = new Pen(Line1, LineThickness);
            // New Pen objects replace the old ones on every update, so nothing from earlier
            // settings, such as a dash style, carries over.
            _pen2 = new Pen(Line2, LineThickness);


            // Set up the line caps.
            _pen1.EndLineCap = EndLineCap;
            _pen2.EndLineCap = EndLineCap;
            _pen1.StartLineCap = StartLineCap;
            _pen2.StartLineCap = StartLineCap;

            //The remaining code examines thickness to determine
            //the positioning of the lines.
            // Examples: a thickness of 2 or 4 gives 1 or 2, while 1, 3 or 2.5 give 0.5, 1.5
            // or 1.25.
            _slip = LineThickness / 2;

            //The remaining code creates the dashed pattern.
            //the above line has to placed before this so the 
            //offsets for proper positioning doesn't overwrite it.
            if (IsDashedLine)
            {
                // Both pens share the same dashes list and offset, so their dashes line up along
                // the divider.
                _pen1.DashStyle = new DashStyle(dashes, DashOffset);
                _pen2.DashStyle = new DashStyle(dashes, DashOffset);
            }
        }

        #endregion
    }
}
