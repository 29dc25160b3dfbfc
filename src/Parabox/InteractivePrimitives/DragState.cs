/*
 * Names three drag states: none, base or height.
 */
namespace Parabox.InteractivePrimitives
{
    public enum DragState
    {
        None,
        Base,
        Height
    }
}
