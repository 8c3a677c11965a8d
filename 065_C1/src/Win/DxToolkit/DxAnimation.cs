/*
 * Base for animations tied to one DxElement and an ID; subclasses handle each timer tick and
 * completion, and the start tick is set through StartTick, not by the constructor.
 */
namespace C1.Win.DxToolkit
{
	/// <summary>
	/// The animation control.
	/// </summary>
	internal abstract class DxAnimation
	{
		DxElement _element;
		long _startTick;
		int _animationID;

		internal abstract bool ProcessTimerTick(long tick);
		internal abstract void CompleteAnimation();

		internal DxAnimation(DxElement element, int animationID)
		{
			_element = element;
			_animationID = animationID;
		}

		internal DxElement Element
		{
			get { return _element; }
		}

		internal int AnimationID
		{
			get { return _animationID; }
		}

		internal long StartTick
		{
			get { return _startTick; }
			set { _startTick = value; }
		}
	}
}
