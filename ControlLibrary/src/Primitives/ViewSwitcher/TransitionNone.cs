/*
 * Completes a switch instantly. Both overrides skip the base brush assignment and raise
 * TransitionCompleted synchronously, so the switcher's end-of-switch handler runs before
 * PlayTransitionForward or PlayTransitionBackward returns.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ControlLibrary.Primitives.ViewSwitcher
{
    /// <summary>
    /// Simple transition without animation
    /// </summary>
    public class TransitionNone : Transition
    {

        /// <summary>
        /// Raise transition completed
        /// </summary>
        public override void PlayTransitionForward(VisualBrush prevBrush, VisualBrush nextBrush)
        {
            this.TransitionComplete();
        }

        /// <summary>
        /// Raise transition completed
        /// </summary>
        public override void PlayTransitionBackward(VisualBrush prevBrush, VisualBrush nextBrush)
        {
            this.TransitionComplete();
        }
    }
}
