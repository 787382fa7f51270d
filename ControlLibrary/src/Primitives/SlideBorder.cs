/*
 * Slides and fades a border in or out whenever IsOpened changes. The constructor installs a
 * TranslateTransform as RenderTransform. SetupAnimationValues turns the direction, the open state
 * and the current size into a target offset, a target opacity and a final visibility, and
 * PlayStoryboard animates the transform and Opacity toward them. On completion the stored
 * visibility is applied, collapsing a closed border, and measure passes refresh the targets as the
 * size changes.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ControlLibrary.Primitives
{
    public class SlideBorder : Border
    {
        #region private members

        /// <summary>
        /// The storyboards reach this transform through the RenderTransform property path and
        /// animate its X or Y.
        /// </summary>
        TranslateTransform _trans = new TranslateTransform();
        /// <summary>
        /// Targets computed by SetupAnimationValues and read by PlayStoryboard and the completion
        /// handler; they hold whatever the latest call computed.
        /// </summary>
        string _animProperty;
        double _amount;
        double _opacity;
        Visibility _visibility;
        #endregion
        #region public DependencyProperties & CLR properties

        [Category("Common Properties")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public bool IsOpened
        {
            get { return (bool)this.GetValue(IsOpenedProperty); }
            set { this.SetValue(IsOpenedProperty, value); }
        }
        public static readonly DependencyProperty IsOpenedProperty =
            DependencyProperty.Register("IsOpened", typeof(bool), typeof(SlideBorder), new PropertyMetadata(false, new PropertyChangedCallback(OnIsOpenedPropertyChanged)));

        [Category("Common Properties")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public bool IsAnimated
        {
            get { return (bool)this.GetValue(IsAnimatedProperty); }
            set { this.SetValue(IsAnimatedProperty, value); }
        }
        public static readonly DependencyProperty IsAnimatedProperty =
            DependencyProperty.Register("IsAnimated", typeof(bool), typeof(SlideBorder), new PropertyMetadata(true));

        /// <summary>
        /// Divides the 800 ms duration: 2.0 gives 400 ms and 0.5 gives 1600 ms. Zero makes the
        /// division infinite, which TimeSpan.FromMilliseconds rejects with an exception.
        /// </summary>
        [Category("Common Properties")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public double SpeedMultiplier
        {
            get { return (double)this.GetValue(SpeedMultiplierProperty); }
            set { this.SetValue(SpeedMultiplierProperty, value); }
        }
        public static readonly DependencyProperty SpeedMultiplierProperty =
            DependencyProperty.Register("SpeedMultiplier", typeof(double), typeof(SlideBorder), new PropertyMetadata(1.0));

        [Category("Common Properties")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public SlideDirections SlideDirection
        {
            get { return (SlideDirections)this.GetValue(SlideDirectionProperty); }
            set { this.SetValue(SlideDirectionProperty, value); }
        }
        public static readonly DependencyProperty SlideDirectionProperty =
            DependencyProperty.Register("SlideDirection", typeof(SlideDirections), typeof(SlideBorder), new PropertyMetadata(SlideDirections.Up));

        #endregion

        public SlideBorder()
        {

            this.RenderTransform = _trans;

            this.Loaded += new RoutedEventHandler(SlideBorder_Loaded);

        }

        /// <summary>
        /// A border that starts closed is hidden at once by zeroing Opacity and is then moved to
        /// its closed offset by the same animation, ending Collapsed; an open one is left as laid
        /// out.
        /// </summary>
        void SlideBorder_Loaded(object sender, RoutedEventArgs e)
        {
            if (!IsOpened)
            {
                this.Opacity = 0.0;
                SetupAnimationValues();
                PlayStoryboard();
            }
        }

        #region private functions

        /// <summary>
        /// Any change of IsOpened recomputes the targets from the new value and starts a new
        /// storyboard, which begins from the current animated values.
        /// </summary>
        private static void OnIsOpenedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SlideBorder border = (SlideBorder)d;
            border.SetupAnimationValues();
            border.PlayStoryboard();
        }

        private void SetupAnimationValues()
        {
            if (SlideDirection == SlideDirections.Up)
            {
                // Up, closed: the offset is minus the height, so a border 120 high ends at Y =
                // -120. Down uses +height, Left +width and Right -width; when opened the offset is
                // 0.
                _animProperty = "(RenderTransform).(TranslateTransform.Y)";
                _amount = (IsOpened) ? 0 : -this.ActualHeight;
            }
            else if (SlideDirection == SlideDirections.Down)
            {
                _animProperty = "(RenderTransform).(TranslateTransform.Y)";
                _amount = (IsOpened) ? 0 : this.ActualHeight;
            }
            else if (SlideDirection == SlideDirections.Left)
            {
                _animProperty = "(RenderTransform).(TranslateTransform.X)";
                _amount = (IsOpened) ? 0 : this.ActualWidth;
            }
            else if (SlideDirection == SlideDirections.Right)
            {
                _animProperty = "(RenderTransform).(TranslateTransform.X)";
                _amount = (IsOpened) ? 0 : -this.ActualWidth;
            }
            // Opening makes the border visible before the animation starts so the slide can be
            // seen; closing only records Collapsed, which is applied when the storyboard finishes.
            if (IsOpened)
            {
                _opacity = 1.0;
                _visibility = Visibility.Visible;
                this.Visibility = _visibility;

            }
            else
            {
                _opacity = 0.0;
                _visibility = Visibility.Collapsed;
            }

        }

        private void PlayStoryboard()
        {
            // With one spline key frame per property, each animation starts from the property's
            // current value and eases toward the target; control points (0,0) and (0.19,1) give a
            // fast start and a slow finish.
            KeySpline keySpline = new KeySpline(0, 0, 0.19, 1);
            KeyTime animTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(800 / this.SpeedMultiplier));

            SplineDoubleKeyFrame keyFrame1 = new SplineDoubleKeyFrame(_amount, animTime, keySpline);
            DoubleAnimationUsingKeyFrames DAUKF1 = new DoubleAnimationUsingKeyFrames();
            DAUKF1.KeyFrames.Add(keyFrame1);
            Storyboard.SetTarget(DAUKF1, this);
            Storyboard.SetTargetProperty(DAUKF1, new PropertyPath(_animProperty));

            DoubleAnimationUsingKeyFrames DAUKF2 = new DoubleAnimationUsingKeyFrames();
            SplineDoubleKeyFrame keyFrame2 = new SplineDoubleKeyFrame(_opacity, animTime, keySpline);
            DAUKF2.KeyFrames.Add(keyFrame2);
            Storyboard.SetTarget(DAUKF2, this);
            Storyboard.SetTargetProperty(DAUKF2, new PropertyPath(Border.OpacityProperty));

            Storyboard scrollStoryboard = new Storyboard();
            scrollStoryboard.Children.Add(DAUKF1);
            scrollStoryboard.Children.Add(DAUKF2);
            // HoldEnd keeps the final offset and opacity after completion instead of reverting to
            // the base values.
            scrollStoryboard.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
            scrollStoryboard.Completed += new EventHandler(scrollStoryboard_Completed);

            scrollStoryboard.Begin(this);
        }

        void scrollStoryboard_Completed(object sender, EventArgs e)
        {
            // Reads _visibility at completion time, so it reflects the most recent
            // SetupAnimationValues call.
            this.Visibility = _visibility;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Recomputes the targets on every measure so a closed offset follows ActualHeight or
            // ActualWidth; it does not start an animation.
            Size s = base.MeasureOverride(constraint);
            SetupAnimationValues();
            return s;
        }

        #endregion


    }
}
