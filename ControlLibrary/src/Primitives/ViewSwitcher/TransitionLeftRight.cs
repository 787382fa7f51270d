/*
 * Slides the previous screen out and the next screen in horizontally. The constructor gives each
 * screen its own TranslateTransform and registers both in a NameScope on this element, so
 * storyboards can target them by name. Each Play method sets the starting offsets from the
 * parent's width and runs a 600 ms storyboard. Its Completed handler then writes the end offsets
 * as base values before calling TransitionComplete.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Markup;

namespace ControlLibrary.Primitives.ViewSwitcher
{
    public class TransitionLeftRight : Transition
    {
        /// <summary>
        /// Parent width captured when a transition starts and reused by the completion handler, so
        /// a resize during the animation does not change the end positions.
        /// </summary>
        double _width;

        TranslateTransform _prevTrans = new TranslateTransform();
        TranslateTransform _nextTrans = new TranslateTransform();

        public TransitionLeftRight()
        {
            this.PrevScreen.RenderTransform = _prevTrans;
            this.NextScreen.RenderTransform = _nextTrans;

            // BeginStoryboard resolves the target names PrevTrans and NextTrans in this scope;
            // without the registration the SetTargetName lookups would find nothing.
            NameScope.SetNameScope(this, new NameScope());
            this.RegisterName("PrevTrans", _prevTrans);
            this.RegisterName("NextTrans", _nextTrans);
        }

        #region transition methods

        /// <summary>
        /// Forward: with a width of 800, the previous screen moves from 0 to -800 and the next from
        /// 800 to 0, so the new content enters from the right. The Parent must be a
        /// FrameworkElement, or the cast throws.
        /// </summary>
        public override void PlayTransitionForward(VisualBrush prevBrush, VisualBrush nextBrush)
        {
            base.PlayTransitionForward(prevBrush, nextBrush);

            //get width
            _width = ((FrameworkElement)this.Parent).ActualWidth;
            
            //setup the transforms
            _prevTrans.X = 0;
            _nextTrans.X = _width;

            AnimateForward();
        }

        private void AnimateForward()
        {
            Storyboard sb = new Storyboard();

            // Control points (0.5,0) and (0,1) start gently, accelerate, and settle slowly at the
            // end.
            KeySpline keySpline = new KeySpline(0.5, 0, 0, 1);
            KeyTime animTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(600));

            SplineDoubleKeyFrame prevSKF = new SplineDoubleKeyFrame(-_width, animTime, keySpline);
            DoubleAnimationUsingKeyFrames prevDAUKF = new DoubleAnimationUsingKeyFrames();
            prevDAUKF.KeyFrames.Add(prevSKF);
            Storyboard.SetTargetName(prevDAUKF, "PrevTrans");
            Storyboard.SetTargetProperty(prevDAUKF, new PropertyPath(TranslateTransform.XProperty));
            sb.Children.Add(prevDAUKF);

            SplineDoubleKeyFrame nextSKF = new SplineDoubleKeyFrame(0, animTime, keySpline);
            DoubleAnimationUsingKeyFrames nextDAUKF = new DoubleAnimationUsingKeyFrames();
            nextDAUKF.KeyFrames.Add(nextSKF);
            Storyboard.SetTargetName(nextDAUKF, "NextTrans");
            Storyboard.SetTargetProperty(nextDAUKF, new PropertyPath(TranslateTransform.XProperty));
            sb.Children.Add(nextDAUKF);

            // Stop releases the animated values at the end, so the transforms would fall back to
            // their starting offsets; the Completed handler sets the end offsets as base values to
            // prevent that jump.
            sb.FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop;

            sb.Completed += new EventHandler(StoryboardForward_Completed);

            this.BeginStoryboard(sb);
        }

        void StoryboardForward_Completed(object sender, EventArgs e)
        {
            _prevTrans.X = -_width;
            _nextTrans.X = 0;

            this.TransitionComplete();
        }

        /// <summary>
        /// Backward mirrors forward: with a width of 800, the previous screen moves from 0 to 800
        /// and the next from -800 to 0, entering from the left.
        /// </summary>
        public override void PlayTransitionBackward(VisualBrush prevBrush, VisualBrush nextBrush)
        {
            base.PlayTransitionBackward(prevBrush, nextBrush);

            //get width
            _width = ((FrameworkElement)this.Parent).ActualWidth;

            //setup the transforms
            _prevTrans.X = 0;
            _nextTrans.X = -_width;

            AnimateBackward();
        }

        private void AnimateBackward()
        {
            Storyboard sb = new Storyboard();

            KeySpline keySpline = new KeySpline(0.5, 0, 0, 1);
            KeyTime animTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(600));

            SplineDoubleKeyFrame prevSKF = new SplineDoubleKeyFrame(_width, animTime, keySpline);
            DoubleAnimationUsingKeyFrames prevDAUKF = new DoubleAnimationUsingKeyFrames();
            prevDAUKF.KeyFrames.Add(prevSKF);
            Storyboard.SetTargetName(prevDAUKF, "PrevTrans");
            Storyboard.SetTargetProperty(prevDAUKF, new PropertyPath(TranslateTransform.XProperty));
            sb.Children.Add(prevDAUKF);

            SplineDoubleKeyFrame nextSKF = new SplineDoubleKeyFrame(0, animTime, keySpline);
            DoubleAnimationUsingKeyFrames nextDAUKF = new DoubleAnimationUsingKeyFrames();
            nextDAUKF.KeyFrames.Add(nextSKF);
            Storyboard.SetTargetName(nextDAUKF, "NextTrans");
            Storyboard.SetTargetProperty(nextDAUKF, new PropertyPath(TranslateTransform.XProperty));
            sb.Children.Add(nextDAUKF);

            sb.FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop;

            sb.Completed += new EventHandler(StoryboardBackward_Completed);

            this.BeginStoryboard(sb);
        }

        void StoryboardBackward_Completed(object sender, EventArgs e)
        {
            _prevTrans.X = _width;
            _nextTrans.X = 0;

            this.TransitionComplete();
        }

        #endregion
    }
}
