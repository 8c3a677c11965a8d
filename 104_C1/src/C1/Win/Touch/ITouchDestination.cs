/*
 * Touch target that takes a TouchManipulation once to start it and again to process it.
 */
using System.Windows.Forms;

namespace C1.Win.Touch
{
  internal interface ITouchDestination
  {
    void StartManipulation(TouchManipulation mp);
    void ProcessManipulation(TouchManipulation mp);
  }
}
