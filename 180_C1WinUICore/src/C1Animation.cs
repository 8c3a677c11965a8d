/*
 * Animates over time by attaching a handler to C1RenderThread.Rendering that turns elapsed time
 * into a progress value from 0 to 1, optionally eases it, and passes it to a callback. The
 * instance overload supplies this object's StartDelay, Duration and Easing to the static overload,
 * which does the work. The task completes once progress reaches 1 or cancellation is seen, and the
 * handler then detaches itself. Both TimeSpans default to zero, and a null Easing passes progress
 * through unchanged.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;

namespace C1.WinUI.Core
{
    public class C1Animation : DependencyObject
    {
        public C1Animation()
        {

        }

        static TimeSpan DefaultTimeSpan = TimeSpan.Zero;

        static C1Easing DefaultEasing = null;

        public const string StartDelayPropertyName = "StartDelay";

        public static readonly DependencyProperty StartDelayProperty =
            DependencyPropertyEx.Register<C1Animation, TimeSpan>(
                nameof(StartDelay),
                DefaultTimeSpan);

        public TimeSpan StartDelay
        {
            get { return (TimeSpan)GetValue(StartDelayProperty); }
            set { SetValue(StartDelayProperty, value); }
        }

        public const string DurationPropertyName = "Duration";

        public static readonly DependencyProperty DurationProperty =
            DependencyPropertyEx.Register<C1Animation, TimeSpan>(
                nameof(Duration),
                DefaultTimeSpan);

        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        public const string EasingPropertyName = "Easing";

        public static readonly DependencyProperty EasingProperty =
            DependencyPropertyEx.Register<C1Animation, C1Easing>(
                nameof(Easing),
                DefaultEasing);

        public C1Easing Easing
        {
            get { return (C1Easing)GetValue(EasingProperty); }
            set { SetValue(EasingProperty, value); }
        }

        /// <summary>
        /// Passes no end callback, so callers learn of completion only through the returned task.
        /// </summary>
        internal Task AnimateAsync(Action<double> action, CancellationToken cancellationToken = default(CancellationToken))
        {
            return C1Animation.AnimateAsync(
                this.Duration,
                this.StartDelay,
                this.Easing,
                action,
                null,
                cancellationToken);
        }

        internal async static Task AnimateAsync(TimeSpan duration, TimeSpan startDelay, C1Easing easing, Action<double> action, Action end = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            TaskCompletionSource<bool> tcs = null;

            // Adding the delay to the start makes elapsed time negative during the delay, so
            // progress clamps to 0 and the callback keeps getting the start value.
            var firstTimeStamp = DateTime.Now.Add(startDelay);

            EventHandler rendering = null;
            rendering = async (s, e) =>
            {
                double progress = 0;
                try
                {
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        var timeStamp = DateTime.Now;
                        // Example: with a 200 ms duration, 50 ms after the start gives 0.25. With
                        // a zero duration, 0/0 is NaN and maps to 1, a positive elapsed time gives
                        // +infinity and clamps to 1, and a negative one during a delay clamps to
                        // 0.
                        var ratio = (double)(timeStamp.Ticks - firstTimeStamp.Ticks) / duration.Ticks;
                        progress = double.IsNaN(ratio) ? 1 : Math.Max(0, Math.Min(1, ratio));
                        action(easing != null ? easing.Ease(progress) : progress);
                    }
                }
                finally
                {
                    // This runs in finally, so the handler detaches even if the callback throws.
                    // On cancellation the end action is skipped, but the task still completes with
                    // true and is not cancelled.
                    if (progress == 1 || cancellationToken.IsCancellationRequested)
                    {
                        C1RenderThread.Rendering -= rendering;

                        await Task.Delay(1);

                        if (progress == 1)
                        {
                            end?.Invoke();
                        }

                        if (tcs != null)
                        {
                            tcs.TrySetResult(true);
                        }
                    }
                }
            };

            // If cancellation is already requested, the method returns without calling either
            // callback. The task source exists before subscribing so the handler can complete it,
            // and the direct call produces the first value without waiting for a Rendering event.
            if (!cancellationToken.IsCancellationRequested)
            {
                tcs = new TaskCompletionSource<bool>();
                C1RenderThread.Rendering += rendering;
                rendering(null, null);
                await tcs.Task;
            }
        }

    }
}
