/*
 * Abstract base for an animation bound to one DxElement and an integer ID; subclasses supply the
 * per-tick step and the completion step, while StartTick is plain state that callers set and read.
 */
namespace BELVIVAN.DxToolkit
{
  internal abstract class DxAnimation
  {
    private DxElement _element;
    private long _startTick;
    private int _animationID;

    internal abstract bool ProcessTimerTick(long tick);
    internal abstract void CompleteAnimation();

    internal DxAnimation(DxElement element, int animationID)
    {
      _element = element;
      _animationID = animationID;
    }

    internal DxElement Element
    {
      get
      {
        return _element;
      }
    }

    internal int AnimationID
    {
      get
      {
        return _animationID;
      }
    }

    internal long StartTick
    {
      get
      {
        return _startTick;
      }
      set
      {
        _startTick = value;
      }
    }
  }
}
