/*
 * Stacks its child views on top of one another, shows only the one at SelectedIndex, and animates
 * a change of index through a Transition object. Changing SelectedIndex raises ViewSwitchStart,
 * wraps the outgoing and incoming views in ViewSwitcherChildContainer elements at their own
 * indexes, adds the Transition as the last child, and passes it VisualBrush images of both views.
 * The Transition's TransitionCompleted event is hooked when the Transition is assigned. When it
 * fires, the views are unwrapped back into their slots, only the selected one is left visible, the
 * Transition is taken out of Children and ViewSwitchEnd is raised. _prevIndex carries the outgoing
 * index from the start of a switch to its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.ComponentModel;

namespace ControlLibrary.Primitives.ViewSwitcher
{
    /// <summary>
    /// Shell control that can switch between any content via animation
    /// </summary>
    public class ViewSwitcher : Panel
    {
        /// <summary>
        /// All existing animation types
        /// </summary>
        public enum AnimationTypes
        {
            /// <summary>
            /// Chooses which built-in Transition PlayTransition creates when none is assigned. None
            /// completes at once without animation.
            /// </summary>
            None,
            Crossfade,
            LeftRight,
            LeftRightFade
        }

        /// <summary>
        /// Zero-based index of currenly selected child
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public int SelectedIndex
        {
            // -1 means no view is selected. Any other value is used directly as an index into
            // Children; an index past the end plays no switch, and its view shows once added.
            get
            {
                return (int)GetValue(SelectedIndexProperty);
            }
            set
            {
                SetValue(SelectedIndexProperty, value);
            }
        }

        /// <summary>
        /// Specifies transition animation to use in switch
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public AnimationTypes AnimationType
        {
            get
            {
                return (AnimationTypes)GetValue(AnimationTypeProperty);
            }
            set
            {
                SetValue(AnimationTypeProperty, value);
            }
        }

        /// <summary>
        /// Defines a custom transisiton between scenes
        /// </summary>
        public Transition Transition
        {
            // An assigned Transition takes precedence over AnimationType. When none is assigned,
            // the first switch creates one from AnimationType and keeps it, so later AnimationType
            // changes have no effect until Transition is set back to null.
            get
            {
                return (Transition)GetValue(TransitionProperty);
            }
            set
            {
                SetValue(TransitionProperty, value);
            }
        }

        #region ViewSwitchStart Event

        /// <summary>
        /// Attaches or removes an event handler for ViewSwitchStart event
        /// </summary>
        public static void AddViewSwitchStartHandler(DependencyObject d, RoutedEventHandler handler)
        {
            // Follows the WPF attached-event pattern, so XAML can attach the handler on any
            // UIElement; other DependencyObjects are ignored. Both events are registered with
            // bubble routing, so an ancestor of the switcher can handle them.
            UIElement uie = d as UIElement;
            if (uie != null)
            {
                uie.AddHandler(ViewSwitchStartEvent, handler);
            }
        }

        /// <summary>
        /// Attaches or removes an event handler for ViewSwitchEvent event
        /// </summary>
        public static void RemoveViewSwitchStartHandler(DependencyObject d, RoutedEventHandler handler)
        {
            UIElement uie = d as UIElement;
            if (uie != null)
            {
                uie.RemoveHandler(ViewSwitchStartEvent, handler);
            }
        }

        /// <summary>
        /// ViewSwitchStart event 
        /// Sent after user presses button to switch views and view transition is started.
        /// </summary>
        public event RoutedEventHandler ViewSwitchStart
        {
            add
            {
                AddHandler(ViewSwitchStartEvent, value);
            }
            remove
            {
                RemoveHandler(ViewSwitchStartEvent, value);
            }
        }

        #endregion

        #region ViewSwitchEnd Event

        /// <summary>
        /// Attaches or removes an event handler for ViewSwitchEnd event
        /// </summary>
        public static void AddViewSwitchEndHandler(DependencyObject d, RoutedEventHandler handler)
        {
            // Same pattern as AddViewSwitchStartHandler, for the event raised when the transition
            // finishes.
            UIElement uie = d as UIElement;
            if (uie != null)
            {
                uie.AddHandler(ViewSwitchEndEvent, handler);
            }
        }

        /// <summary>
        /// Attaches or removes an event handler for ViewSwitchEndEvent event
        /// </summary>
        public static void RemoveViewSwitchEndHandler(DependencyObject d, RoutedEventHandler handler)
        {
            UIElement uie = d as UIElement;
            if (uie != null)
            {
                uie.RemoveHandler(ViewSwitchEndEvent, handler);
            }
        }

        /// <summary>
        /// ViewSwitchEnd event 
        /// Sent after transition has finished.
        /// </summary>
        public event RoutedEventHandler ViewSwitchEnd
        {
            add
            {
                AddHandler(ViewSwitchEndEvent, value);
            }
            remove
            {
                RemoveHandler(ViewSwitchEndEvent, value);
            }
        }

        #endregion

        /// <summary>
        /// Unsubscribes from previous transition event. Subscribes to new transition event
        /// </summary>
        protected static void OnTransitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Passes only the old value; ConfigureTransitionCompletedEvent reads the new one from
            // the property itself.
            ViewSwitcher vs = d as ViewSwitcher;
            if (vs != null)
            {
                vs.ConfigureTransitionCompletedEvent((Transition)e.OldValue);
            }
        }

        /// <summary>
        /// Manages transition event hooks
        /// </summary>
        void ConfigureTransitionCompletedEvent(Transition prevTrans)
        {
            // Detaching the replaced transition keeps it from ending a switch it no longer plays.
            // Removal works with a new delegate instance because delegates compare equal by target
            // and method.
            if (prevTrans != null)
            {
                prevTrans.TransitionCompleted -= new EventHandler(Transition_TransitionCompleted);
            }

            if (Transition != null)
            {
                // Assigning a Transition, including the one PlayTransition creates, is what
                // connects the end of the animation to Transition_TransitionCompleted.
                Transition.TransitionCompleted += new EventHandler(Transition_TransitionCompleted);
            }
        }

        /// <summary>
        /// When Selected Index is changed, then transition is played
        /// </summary>
        protected static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Setting -1 after an earlier switch plays no transition and raises no events; it only
            // collapses the child at the old index.
            ViewSwitcher vs = d as ViewSwitcher;
            if (vs != null)
            {
                //ViewSwitcher will not work if no items or if setting selected index to -1
				if (vs.SelectedIndex == -1)
				{
					if ((int)e.OldValue != -1 && (int)e.OldValue < vs.Children.Count)
					{
						vs.Children[(int)e.OldValue].Visibility = Visibility.Collapsed;
					}
				}
				else if (vs.SelectedIndex < vs.Children.Count)
				{
					// Runs the end-of-switch cleanup before starting. This unwraps any
					// ViewSwitcherChildContainer at _prevIndex or at the new SelectedIndex,
					// removes the current transition from Children and raises ViewSwitchEnd, and
					// only then starts the new switch.
					vs.Transition_TransitionCompleted(null, null);
					vs.PlayTransition((int)e.OldValue, (int)e.NewValue);
				}

            }
        }


        /// <summary>
        /// Index the last switch started from, or -1 when it started from no view. Defaults to 0
        /// before any switch.
        /// </summary>
        int _prevIndex;

        /// <summary>
        /// Manages visibility of new children. The last child may cause visibility issue
        /// </summary>
        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            // Every visual added to Children passes through here, including the transition, the
            // wrapping containers and the views put back at the end of a switch, so each arrives
            // hidden.
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);

            //We want each new item to be hidden until transition starts
            if (visualAdded != null)
            {
                ((UIElement)visualAdded).Visibility = Visibility.Hidden;
            }

            //This prevents NullReferenceException when no items exist
            if (SelectedIndex == -1)
            {
                // Without a selection there is no view to reveal, and Children[-1] would throw.
                return;
            }

            //By default, switcher will show SelectedIndex item and hide everything else
            if (SelectedIndex < Children.Count && Children[SelectedIndex] != null)
            {
                // Example: with SelectedIndex 0, adding a third view hides that view while view 0
                // stays visible.
                Children[SelectedIndex].Visibility = Visibility.Visible;
            }

            //A transition that is already a child of the switcher stays visible
            if (Transition != null && Transition.Parent == this)
            {
                // Without this step, adding the transition during PlayTransition would hide it
                // through the rule above, and the animation would not show.
                Transition.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Begins view switch and plays transition
        /// </summary>
        void PlayTransition(int oldIndex, int newIndex)
        {
            //Start animation
            RoutedEventArgs args = new RoutedEventArgs(ViewSwitchStartEvent, this);
            // Raised before any child is moved, so handlers still see the original tree.
            this.RaiseEvent(args);

            // Kept in a field because the end handler runs later, from the transition's event, and
            // must know which slot to unwrap.
            _prevIndex = oldIndex;

            //Get items. Components are removed from ViewSwitcherChildContainers and placed back in the Visual Tree when transition is completed and new index is selected.
            FrameworkElement prevItem;
            FrameworkElement nextItem;

            // An index of -1 gets a fresh empty FrameworkElement, so the brush for that side draws
            // nothing.
            if (oldIndex == -1)
            {
                prevItem = new FrameworkElement();
            }
            else
            {
                prevItem = (FrameworkElement)Children[oldIndex];
            }

            if (newIndex == -1)
            {
                nextItem = new FrameworkElement();
            }
            else
            {
                nextItem = (FrameworkElement)Children[newIndex];
            }


            //If no transition defined, then create one based on AnimationType
            if (Transition == null)
            {
                // Setting Transition here fires OnTransitionChanged, which subscribes to the new
                // transition's completion.
                switch (AnimationType)
                {
                    case AnimationTypes.None:
                        {
                            Transition = new TransitionNone();
                            break;
                        }
                    case AnimationTypes.Crossfade:
                        {
                            Transition = new TransitionCrossfade();
                            break;
                        }
                    case AnimationTypes.LeftRight:
                        {
                            Transition = new TransitionLeftRight();
                            break;
                        }
                    case AnimationTypes.LeftRightFade:
                        {
                            Transition = new TransitionLeftRightFade();
                            break;
                        }
                }


            }

            //Add transition to visual tree
            if (Transition.Parent == null)
            {
                // The transition is removed from Children when each switch ends, so it is re-added
                // here on every switch. As the last child, it is drawn above the views that share
                // its full-size slot.
                Children.Add(Transition);
            }


            //Each item is placed in ViewSwitcherChildContainer during transition, which contains logic for returning item to Visual Tree and setting its visibility
            ViewSwitcherChildContainer prev = new ViewSwitcherChildContainer();

            // Removing the view and inserting its container at the same index leaves every other
            // child's index unchanged, so SelectedIndex and _prevIndex still point at the right
            // slots. Example: switching from 0 to 2 in A, B, C gives container(A), B,
            // container(C).
            if (oldIndex != -1)
            {
                Children.Remove(prevItem);
                prev.Children.Add(prevItem);
                Children.Insert(oldIndex, prev);
            }


            ViewSwitcherChildContainer next = new ViewSwitcherChildContainer();

            if (newIndex != -1)
            {
                Children.Remove(nextItem);
                next.Children.Add(nextItem);
                Children.Insert(newIndex, next);
            }

            //Make sure prev and next items are visible, while they are being translated to Transition
            prevItem.Visibility = Visibility.Visible;
            nextItem.Visibility = Visibility.Visible;


            //Let transition do its job. Pass Square brush for each screen
            if (newIndex > oldIndex)
            {
                Transition.PlayTransitionForward(CreateBrush(prevItem), CreateBrush(nextItem));
            }
            else
            {
                Transition.PlayTransitionBackward(CreateBrush(prevItem), CreateBrush(nextItem));
            }
			
			// Set visibility back to collapsed
			prev.Visibility = Visibility.Collapsed;
            // With a transition that completes synchronously, such as TransitionNone, the end
            // handler has already unwrapped the views, so these containers are detached and the
            // setting has no visible effect.
            next.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// End of transition
        /// </summary>
        private void Transition_TransitionCompleted(object sender, EventArgs e)
        {
            //If ViewSwitcherChildContainer contains components, then remove them, and initialize correctly in the Visual Tree
            if (_prevIndex != -1 && _prevIndex < Children.Count)
            {
                if (Children[_prevIndex] is ViewSwitcherChildContainer)
                {
                    // A container holds exactly the one wrapped view at position 0. The view must
                    // leave the container before it is reinserted, because an element can have
                    // only one parent.
                    UIElement prevItem = ((ViewSwitcherChildContainer)Children[_prevIndex]).Children[0];
                    ((ViewSwitcherChildContainer)Children[_prevIndex]).Children.RemoveAt(0);
                    Children.RemoveAt(_prevIndex);

                    Children.Insert(_prevIndex, prevItem);
                }
            }

            // The incoming view is expected at SelectedIndex, the slot PlayTransition wrapped as
            // newIndex.
            if (Children[SelectedIndex] is ViewSwitcherChildContainer)
            {
                UIElement nextItem = ((ViewSwitcherChildContainer)Children[SelectedIndex]).Children[0];
                ((ViewSwitcherChildContainer)Children[SelectedIndex]).Children.RemoveAt(0);
                Children.RemoveAt(SelectedIndex);

                Children.Insert(SelectedIndex, nextItem);
            }

            //After previous Index was returned to Visual Tree, hide it
            if (_prevIndex != -1 && _prevIndex < Children.Count)
            {
                // Hidden rather than Collapsed, so the previous view still takes part in layout.
                Children[_prevIndex].Visibility = Visibility.Hidden;
            }

            //Make sure that selected index is visible
            Children[SelectedIndex].Visibility = Visibility.Visible;


            //Remove transition
            Children.Remove(Transition);

            //Finish switching animation
            RoutedEventArgs args = new RoutedEventArgs(ViewSwitchEndEvent, this);
            // Raised only after the tree is restored, so handlers see the final arrangement.
            this.RaiseEvent(args);
        }

        /// <summary>
        /// Every child is measured at the full available size, hidden ones included. The result is
        /// the largest child on an unbounded axis and the full available size on a bounded one.
        /// Example: children of 300x200 and 400x100, with unbounded width and a height of 500, give
        /// 400x500.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size desiredSize = new Size(0, 0);    

            foreach (UIElement child in Children)
            {
                child.Measure(availableSize);
                desiredSize.Width = Math.Max(desiredSize.Width, child.DesiredSize.Width);
                desiredSize.Height = Math.Max(desiredSize.Height, child.DesiredSize.Height);
            }                                  

            desiredSize.Width = Double.IsPositiveInfinity(availableSize.Width) ? desiredSize.Width : availableSize.Width;
            desiredSize.Height = Double.IsPositiveInfinity(availableSize.Height) ? desiredSize.Height : availableSize.Height;

            return desiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in Children)
            {
                // All children get the same full rectangle, so the views and the transition
                // overlap exactly.
                child.Arrange(new Rect(0.0, 0.0, finalSize.Width, finalSize.Height));
            }

            return finalSize;
        }

        VisualBrush CreateBrush(FrameworkElement elem)
        {
            // The viewbox is in absolute units sized to the switcher, so the brush shows the
            // region of the view that matches the switcher's size, starting at the view's top-left
            // corner, without scaling it. Example: an 800x600 switcher shows the area from 0,0 to
            // 800,600 of the view.
            return new VisualBrush(elem)
            {
                Viewbox = new Rect(0, 0, this.ActualWidth, this.ActualHeight),
                ViewboxUnits = BrushMappingMode.Absolute
            };
        }

        /// <summary>
        /// Dependency property for <see cref="SelectedIndex"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(
                "SelectedIndex",
                typeof(int),
                typeof(ViewSwitcher),
                new FrameworkPropertyMetadata(0, new PropertyChangedCallback(OnSelectedIndexChanged)));

        /// <summary>
        /// Dependency property for <see cref="AnimationType"/> property.
        /// </summary>
        public static readonly DependencyProperty AnimationTypeProperty =
            DependencyProperty.Register(
                "AnimationType",
                typeof(AnimationTypes),
                typeof(ViewSwitcher),
                new FrameworkPropertyMetadata(AnimationTypes.None));

        /// <summary>
        /// Dependency property for <see cref="Transition"/> property.
        /// </summary>
        public static readonly DependencyProperty TransitionProperty =
            DependencyProperty.Register(
                "Transition",
                typeof(Transition),
                typeof(ViewSwitcher),
                new FrameworkPropertyMetadata(null, new System.Windows.PropertyChangedCallback(OnTransitionChanged)));

        /// <summary>
        /// Represents the ViewSwitchStart event.
        /// </summary>
        public static readonly RoutedEvent ViewSwitchStartEvent =
            EventManager.RegisterRoutedEvent(
            "ViewSwitchStart",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(ViewSwitcher));

        /// <summary>
        /// Represents the ViewSwitchEnd event.
        /// </summary>
        public static readonly RoutedEvent ViewSwitchEndEvent =
            EventManager.RegisterRoutedEvent(
            "ViewSwitchEnd",
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(ViewSwitcher));
    }
}
