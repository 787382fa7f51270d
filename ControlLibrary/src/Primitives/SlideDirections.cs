/*
 * The direction in which a SlideBorder slides its content in and out.
 */
namespace ControlLibrary.Primitives
{
    public enum SlideDirections
    {
        Up,
        Down,
        Left,
        Right
    }
}
