/*
 * Maps a point given as float coordinates to the touch destination found there.
 */
namespace C1.Win.Touch
{
  internal delegate ITouchDestination HitTestDelegate(float x, float y);
}
