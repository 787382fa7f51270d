/*
 * Implements a crossfade Transition. After the base setup, the previous screen starts fully opaque
 * and the next one fully transparent, then one storyboard animates both opacities in opposite
 * directions over 600 ms. When the storyboard completes, the final opacities are set by hand and
 * TransitionComplete is called.
 */
using System;
using System.Windows.Media.Animation;
using System.Windows;

namespace ControlLibrary.Primitives.ViewSwitcher
{
    /// <summary>
    /// A visual that will start a crossfade transition between two controls.
    /// </summary>
    public class TransitionCrossfade : Transition
    {
        /// <summary>
        /// Run a crossfade transition forward, applying a change of opacity.
        /// </summary>
        /// <param name="prevBrush"></param>
        /// <param name="nextBrush"></param>
        public override void PlayTransitionForward(System.Windows.Media.VisualBrush prevBrush, System.Windows.Media.VisualBrush nextBrush)
        {
            base.PlayTransitionForward(prevBrush, nextBrush);

            PrevScreen.Opacity = 1;
            NextScreen.Opacity = 0;
            Animate();
        }

        // Cross fade should run the same, forward or backwards
        public override void PlayTransitionBackward(System.Windows.Media.VisualBrush prevBrush, System.Windows.Media.VisualBrush nextBrush)
        {
            // Uses the forward base setup as well, so backward plays exactly the same fade as
            // forward.
            base.PlayTransitionForward(prevBrush, nextBrush);

            PrevScreen.Opacity = 1;
            NextScreen.Opacity = 0;
            Animate();
        }

        private void Animate()
        {
            var storyboard = new Storyboard();

            // Control points (0,0) and (0,1) make the curve rise steeply at first and flatten at
            // the end, so the fade moves fast early and settles slowly.
            var easingSpline = new KeySpline(0, 0, 0, 1);
            var time = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(600));


            var animationPrev = new SplineDoubleKeyFrame(0, time, easingSpline);
            DoubleAnimationUsingKeyFrames daPrev = new DoubleAnimationUsingKeyFrames();
            daPrev.KeyFrames.Add(animationPrev);
            Storyboard.SetTarget(daPrev, PrevScreen);
            Storyboard.SetTargetProperty(daPrev, new PropertyPath(UIElement.OpacityProperty));

            storyboard.Children.Add(daPrev);

            var animationNext = new SplineDoubleKeyFrame(1, time, easingSpline);
            DoubleAnimationUsingKeyFrames daNext = new DoubleAnimationUsingKeyFrames();
            daNext.KeyFrames.Add(animationNext);
            Storyboard.SetTarget(daNext, NextScreen);
            Storyboard.SetTargetProperty(daNext, new PropertyPath(UIElement.OpacityProperty));

            storyboard.Children.Add(daNext);
            // With Stop, the animated opacities revert to their base values once the storyboard
            // ends, which is why Storyboard_Completed assigns the end values 1 and 0 itself.
            storyboard.FillBehavior = FillBehavior.Stop;
            storyboard.Completed += Storyboard_Completed;
            BeginStoryboard(storyboard);
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            NextScreen.Opacity = 1;
            PrevScreen.Opacity = 0;
            // Called after the opacities are set, so anything reacting to completion sees the next
            // screen fully shown.
            TransitionComplete();
        }
    }
}
