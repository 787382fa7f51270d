/*
 * Holds two full-size Border screens in a Grid, painted with images of the outgoing and incoming
 * views, for a subclass to animate. ViewSwitcher calls the forward or backward method with one
 * brush per view. The subclass calls TransitionComplete when it is done, which raises
 * TransitionCompleted so the switcher can finish the switch.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ControlLibrary.Primitives.ViewSwitcher
{
    /// <summary>
    /// Defines a transition between two arbitrary states. 
    /// </summary>
    public abstract class Transition : Grid
    {
        /// <summary>
        /// Prev screen is specified in PlayTransition method
        /// </summary>
        public Border PrevScreen = new Border();


        /// <summary>
        /// Next screen is specified in PlayTransition method
        /// </summary>
        public Border NextScreen = new Border();

        /// <summary>
        /// Default constructor creates 2 screens
        /// </summary>
        public Transition()
        {
            // Keeps screens that are moved or scaled past the grid's edges from drawing outside
            // it.
            this.ClipToBounds = true;
            // NextScreen is added second, so it is drawn above PrevScreen in the grid.
            this.Children.Add(PrevScreen);
            this.Children.Add(NextScreen);
        }


        /// <summary>
        /// Override for forward animation
        /// </summary>
        public virtual void PlayTransitionForward(VisualBrush prevBrush, VisualBrush nextBrush)
        {
			// Subclasses that override these methods must call base or set the backgrounds
			// themselves, or the screens stay blank.
			PrevScreen.Background = prevBrush;
            NextScreen.Background = nextBrush;
        }

        /// <summary>
        /// Override for back animation
        /// </summary>
        public virtual void PlayTransitionBackward(VisualBrush prevBrush, VisualBrush nextBrush)
        {
            PrevScreen.Background = prevBrush;
            NextScreen.Background = nextBrush;
        }

        /// <summary>
        /// Subscribe this event to know when transition ends
        /// </summary>
        public event EventHandler TransitionCompleted = delegate { };

        /// <summary>
        /// Raises TransitionCompleted event
        /// </summary>
        internal void TransitionComplete()
        {
            // The event starts with an empty delegate, so it is never null and needs no check
            // before it is raised.
            this.TransitionCompleted(this, EventArgs.Empty);
        }
    }
}
