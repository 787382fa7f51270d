/*
 * Plays a view switch in which the outgoing screen slides and fades out while the incoming screen
 * slides in from half the parent's width and fades in, over 600 ms on one ease curve. Each
 * PlayTransition call runs the base setup, fixes start positions and opacities, then builds one
 * storyboard of four keyframe animations. Because the storyboard stops at its end, the completion
 * handler writes the end values itself and then calls TransitionComplete. Forward moves content
 * right to left, backward left to right.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ControlLibrary.Primitives.ViewSwitcher
{
  public class TransitionLeftRightFade : Transition
  {
    private TranslateTransform _prevTrans;
    private TranslateTransform _nextTrans;
    /// <summary>
    /// Half of the parent's actual width, recomputed on each play so a resized parent gets matching
    /// slide distances; the completion handlers reuse it for the final positions.
    /// </summary>
    double _width;

    public TransitionLeftRightFade()
    {
      this._prevTrans = new TranslateTransform();
      this._nextTrans = new TranslateTransform();

      this.PrevScreen.RenderTransform = this._prevTrans;
      this.NextScreen.RenderTransform = this._nextTrans;

      //Register Our Names
      System.Windows.NameScope.SetNameScope(this, new System.Windows.NameScope());
      // TranslateTransform is not a framework element, so the storyboards can only reach it
      // through SetTargetName; the names must live in a name scope on this element, which
      // BeginStoryboard uses to resolve them.
      this.RegisterName("PrevTrans", this._prevTrans);
      this.RegisterName("NextTrans", this._nextTrans);
    }

    public override void PlayTransitionForward(VisualBrush prevBrush, VisualBrush nextBrush)
    {
      base.PlayTransitionForward(prevBrush, nextBrush);

      // Parent must be a FrameworkElement or this line throws. Example: a parent 800 wide gives
      // 400, so the next screen starts 400 to the right and the previous one ends at -400.
      this._width = (this.Parent as System.Windows.FrameworkElement).ActualWidth / 2;
      this._prevTrans.X = 0;
      this._nextTrans.X = this._width;

      this.PrevScreen.Opacity = 1;
      this.NextScreen.Opacity = 0;

      AnimateForward();
    }

    private void AnimateForward()
    {
      Storyboard sb = new Storyboard();

      // Control points (0.5,0) and (0,1) give an ease-in-out curve; every animation shares this
      // spline and the single 600 ms key time so all four stay in step.
      KeySpline keySpline = new KeySpline(0.5, 0, 0, 1);
      KeyTime k1 = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(600));

      //animate previous screen
      SplineDoubleKeyFrame prevKeyFrame = new SplineDoubleKeyFrame(-this._width, k1, keySpline);
      // With a single keyframe the animation starts from the property's current value, which is
      // why the caller sets X and Opacity beforehand.
      DoubleAnimationUsingKeyFrames prevAnim = new DoubleAnimationUsingKeyFrames();
      prevAnim.KeyFrames.Add(prevKeyFrame);
      Storyboard.SetTargetName(prevAnim, "PrevTrans");
      Storyboard.SetTargetProperty(prevAnim, new System.Windows.PropertyPath(TranslateTransform.XProperty));
      sb.Children.Add(prevAnim);


      //fade previous animation
      SplineDoubleKeyFrame prevKeyFrame2 = new SplineDoubleKeyFrame(0, k1, keySpline);
      DoubleAnimationUsingKeyFrames prevAnim2 = new DoubleAnimationUsingKeyFrames();
      prevAnim2.KeyFrames.Add(prevKeyFrame2);
      Storyboard.SetTarget(prevAnim2, this.PrevScreen);
      Storyboard.SetTargetProperty(prevAnim2, new System.Windows.PropertyPath(System.Windows.UIElement.OpacityProperty));
      sb.Children.Add(prevAnim2);

      //animate next screen
      SplineDoubleKeyFrame nextKeyFrame = new SplineDoubleKeyFrame(0, k1, keySpline);
      DoubleAnimationUsingKeyFrames nextAnim = new DoubleAnimationUsingKeyFrames();
      nextAnim.KeyFrames.Add(nextKeyFrame);
      Storyboard.SetTargetName(nextAnim, "NextTrans");
      Storyboard.SetTargetProperty(nextAnim, new System.Windows.PropertyPath(TranslateTransform.XProperty));
      sb.Children.Add(nextAnim);

      //animate next to fade in
      SplineDoubleKeyFrame nextKeyFrame2 = new SplineDoubleKeyFrame(1, k1, keySpline);
      DoubleAnimationUsingKeyFrames nextAnim2 = new DoubleAnimationUsingKeyFrames();
      nextAnim2.KeyFrames.Add(nextKeyFrame2);
      Storyboard.SetTarget(nextAnim2, NextScreen);
      Storyboard.SetTargetProperty(nextAnim2, new System.Windows.PropertyPath(System.Windows.UIElement.OpacityProperty));
      sb.Children.Add(nextAnim2);


      //finish storyboard
      sb.FillBehavior = FillBehavior.Stop;
      // FillBehavior.Stop drops the animated values once the storyboard ends, so the handler must
      // write the end state itself, or both screens would snap back to their start positions and
      // opacities.
      sb.Completed += new EventHandler(StoryboardForward_Completed);
      this.BeginStoryboard(sb);
    }

    void StoryboardForward_Completed(object sender, EventArgs e)
    {
      // Matches the animation end values, so no jump is visible when the storyboard releases the
      // properties.
      this._prevTrans.X = -this._width;
      this._nextTrans.X = 0;

      NextScreen.Opacity = 1;
      PrevScreen.Opacity = 0;

      //Transition Complete
      this.TransitionComplete();
    }

    public override void PlayTransitionBackward(VisualBrush prevBrush, VisualBrush nextBrush)
    {
      base.PlayTransitionBackward(prevBrush, nextBrush);
      // Mirror of the forward setup: the next screen starts half a width to the left, e.g. -400
      // for an 800-wide parent, and the previous screen will leave toward +400.
      this._width = (this.Parent as System.Windows.FrameworkElement).ActualWidth / 2;
      this._prevTrans.X = 0;
      this._nextTrans.X = -this._width;

      this.PrevScreen.Opacity = 1;
      this.NextScreen.Opacity = 0;

      AnimateBackward();
    }

    private void AnimateBackward()
    {
      Storyboard sb = new Storyboard();

      KeySpline keySpline = new KeySpline(0.5, 0, 0, 1);
      KeyTime k1 = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(600));

      //animate prev
      SplineDoubleKeyFrame prevKeyFrame = new SplineDoubleKeyFrame(this._width, k1, keySpline);
      DoubleAnimationUsingKeyFrames prevAnim = new DoubleAnimationUsingKeyFrames();
      prevAnim.KeyFrames.Add(prevKeyFrame);
      Storyboard.SetTargetName(prevAnim, "PrevTrans");
      Storyboard.SetTargetProperty(prevAnim, new System.Windows.PropertyPath(TranslateTransform.XProperty));
      sb.Children.Add(prevAnim);

      //fade out prev
      SplineDoubleKeyFrame prevKeyFrame2 = new SplineDoubleKeyFrame(0, k1, keySpline);
      DoubleAnimationUsingKeyFrames prevAnim2 = new DoubleAnimationUsingKeyFrames();
      prevAnim2.KeyFrames.Add(prevKeyFrame2);
      Storyboard.SetTarget(prevAnim2, this.PrevScreen);
      Storyboard.SetTargetProperty(prevAnim2, new System.Windows.PropertyPath(System.Windows.UIElement.OpacityProperty));
      sb.Children.Add(prevAnim2);

      //animate next screen
      SplineDoubleKeyFrame nextKeyFrame = new SplineDoubleKeyFrame(0, k1, keySpline);
      DoubleAnimationUsingKeyFrames nextAnim = new DoubleAnimationUsingKeyFrames();
      nextAnim.KeyFrames.Add(nextKeyFrame);
      Storyboard.SetTargetName(nextAnim, "NextTrans");
      Storyboard.SetTargetProperty(nextAnim, new System.Windows.PropertyPath(TranslateTransform.XProperty));
      sb.Children.Add(nextAnim);

      //animate next to fade in
      SplineDoubleKeyFrame nextKeyFrame2 = new SplineDoubleKeyFrame(1, k1, keySpline);
      DoubleAnimationUsingKeyFrames nextAnim2 = new DoubleAnimationUsingKeyFrames();
      nextAnim2.KeyFrames.Add(nextKeyFrame2);
      Storyboard.SetTarget(nextAnim2, NextScreen);
      Storyboard.SetTargetProperty(nextAnim2, new System.Windows.PropertyPath(System.Windows.UIElement.OpacityProperty));
      sb.Children.Add(nextAnim2);


      //finish storyboard
      sb.FillBehavior = FillBehavior.Stop;
      sb.Completed += new EventHandler(StoryboardBackward_Completed);
      this.BeginStoryboard(sb);
    }

    void StoryboardBackward_Completed(object sender, EventArgs e)
    {
      this._prevTrans.X = this._width;
      this._nextTrans.X = 0;

      NextScreen.Opacity = 1;
      PrevScreen.Opacity = 0;

      //Transition Complete
      this.TransitionComplete();
    }
  }
}
