using System;
using System.Windows;
using System.Windows.Threading;

namespace BELVIVAN.Schedule
{
  /// <summary>
  /// Represents a DateTime object that updates itself on specific time intervals.
  /// </summary>
  public sealed class ActiveDateTime : DependencyObject, IDisposable
  {
    /// <summary>
    /// One millisecond in ticks, the floor for any aligned timer interval so the timer never gets a
    /// zero or negative wait.
    /// </summary>
    private static readonly long MinTicks = TimeSpan.FromMilliseconds(1).Ticks;

    #region DependencyProperties

    /// <summary>
    /// The default value is read once, when the type is first used, so Now is stale until the first
    /// tick.
    /// </summary>
    private static readonly DependencyPropertyKey NowPropertyKey = DependencyProperty.RegisterReadOnly(
      "Now", typeof(DateTime), typeof(ActiveDateTime), new PropertyMetadata(DateTime.Now));

    /// <summary>
    /// Identifies the read-only <see cref="Now"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty NowProperty = NowPropertyKey.DependencyProperty;

    /// <summary>
    /// Gets the current date and time.
    /// </summary>
    public DateTime Now
    {
      get
      {
        return (DateTime) GetValue(NowProperty);
      }
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="ActiveDateTime"/> class.
    /// </summary>
    public ActiveDateTime()
      : this(TimeSpan.FromSeconds(1))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ActiveDateTime"/> class with the specified
    /// update interval.
    /// </summary>
    /// <param name="interval">Specifies the update interval.</param>
    public ActiveDateTime(TimeSpan interval)
    {
      _interval = interval;

      _timer = new DispatcherTimer();
      _timer.Tick += Timer_Tick;

      // Starts ticking at once, so Now begins refreshing from construction until Dispose is
      // called.
      UpdateTimer();
    }

    #region IDisposable

    /// <summary>
    /// Releases all resources used by this <see cref="ActiveDateTime"/>.
    /// </summary>
    public void Dispose()
    {
      // Unhooks the handler before stopping, so a tick already queued cannot update Now after
      // disposal.
      _timer.Tick -= Timer_Tick;
      _timer.Stop();
    }

    #endregion

    #region Public

    /// <summary>
    /// Gets or sets the update interval.
    /// </summary>
    /// <remarks>
    /// It is good to remember
    /// that each update sets a dependency property and therefore causes an update of all of its
    /// bindings. Updates should also not be reported too frequently since your application
    /// will waste resources updating non-visible UI.
    /// </remarks>
    public TimeSpan Interval
    {
      get
      {
        return _interval;
      }
      set
      {
        if (_interval != value)
        {
          _interval = value;
          UpdateTimer();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the point of time (<see cref="Now"/>) should be aligned
    /// on interval boundaries.
    /// </summary>
    public bool Aligned
    {
      get
      {
        return _aligned;
      }
      set
      {
        if (_aligned != value)
        {
          _aligned = value;
          UpdateTimer();
        }
      }
    }

    #endregion

    #region Private

    private TimeSpan _interval;
    private bool _aligned = true;
    private readonly DispatcherTimer _timer;

    private DispatcherTimer Timer
    {
      get
      {
        return _timer;
      }
    }

    private void UpdateTimer()
    {
      Timer.Stop();

      // The part of the current time past the last interval boundary is taken off the interval,
      // and the result is kept at least MinTicks. For a 1 s interval the tick lands on a whole second.
      var timeout = _aligned
        // Here, we want to align the next timer tick based on the requested interval.
        ? TimeSpan.FromTicks(Math.Max(_interval.Ticks - (DateTime.Now.Ticks % Math.Max(_interval.Ticks, MinTicks)), MinTicks))
        : _interval;

      Timer.Interval = timeout;

      Timer.Start();
    }

    private void UpdateNow()
    {
      SetValue(NowPropertyKey, DateTime.Now);
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
      // Stops the timer before reading the clock, so one wait does not run on while the next
      // interval is worked out.
      Timer.Stop();

      UpdateNow();
      // Works the interval out again on every tick, because with alignment on the remainder
      // changes each time.
      UpdateTimer();
    }

    #endregion
  }
}
