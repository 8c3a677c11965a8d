// Members of TouchZoomHost, ControlAnimator and AlternativeContentView that their callers (C1Zoom,
// C1ZoomPanel, TouchZoomHost, OverviewForm, TouchInputRouter) use and no part holds: event subscription
// by handler type, the zoom targets and the inertia step.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal partial class TouchZoomHost
    {
        public void AddZoomChanged(EventHandler handler) => ZoomChanged += handler;

        public void RemoveZoomChanged(EventHandler handler) => ZoomChanged -= handler;

        public void AddManipulationStarting(EventHandler<ZoomManipulationStartingEventArgs> handler) => ZoomManipulationStarting += handler;

        public void AddControlAutoShowing(EventHandler<ControlAutoShowingEventArgs> handler) => ControlAutoShowing += handler;

        /// <summary>The view changes once an animation has completed.</summary>
        public void AddAnimationCompleted(EventHandler handler) => ViewChanged += handler;

        public void AddAnimationStarting(EventHandler<AnimationStartingEventArgs> handler) => AnimationStarting += handler;

        public void AddAnimationStarting(EventHandler<ZoomManipulationStartingEventArgs> handler) => ZoomManipulationStarting += handler;

        public void AddAnimationStarting(EventHandler<ControlAutoShowingEventArgs> handler) => ControlAutoShowing += handler;

        public void AddAnimationStarting(EventHandler handler) => ViewChanged += handler;

        public void RemoveAnimationStarting(EventHandler<AnimationStartingEventArgs> handler) => AnimationStarting -= handler;

        public void RemoveAnimationStarting(EventHandler<ZoomManipulationStartingEventArgs> handler) => ZoomManipulationStarting -= handler;

        public void RemoveAnimationStarting(EventHandler<ControlAutoShowingEventArgs> handler) => ControlAutoShowing -= handler;

        public void RemoveAnimationStarting(EventHandler handler) => ViewChanged -= handler;

        /// <summary>The zoom targets: a touch on one of them (or inside one) does not pinch-zoom.</summary>
        public void SetZoomTargets(List<Control> targets) => ExcludedControls = targets;

        public void SetTarget(List<Control> targets) => ExcludedControls = targets;

        /// <summary>The zoom has no inertia of its own; the event is taken so it goes no further.</summary>
        public void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            e.Handled = true;
        }
    }

    internal partial class ControlAnimator
    {
        public void AddAnimationStarting(EventHandler<AnimationStartingEventArgs> handler) => AnimationStarting += handler;

        public void RemoveAnimationStarting(EventHandler<AnimationStartingEventArgs> handler) => AnimationStarting -= handler;

        /// <summary>A plain handler is told when the animation has completed.</summary>
        public void AddAnimationStarting(EventHandler handler) => Completed += handler;

        public void RemoveAnimationStarting(EventHandler handler) => Completed -= handler;
    }

    internal partial class AlternativeContentView
    {
        public void AddBoundsChanged(EventHandler<BoundsChangedEventArgs> handler) => BoundsChanged += handler;

        public void RemoveBoundsChanged(EventHandler<BoundsChangedEventArgs> handler) => BoundsChanged -= handler;
    }
}
