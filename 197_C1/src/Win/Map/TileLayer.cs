/*
 * A map layer that holds a tile source and a request timeout, and reports whether either differs
 * from its defaults for designer serialization. Assigning a different tile source moves INotifier
 * wiring from the old source to the new one and then notifies. Any call to NotifyChanges on this
 * layer raises the internal TileSourceChanged event before the base layer's own notification.
 * Reset restores the base settings and the timeout, then clears the source.
 */
using System;
using System.ComponentModel;
using C1.FlexMap;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;


namespace C1.Win.Map
{
  /// <summary>
  /// Provides a base class for defining new tile layers.
  /// </summary>
  public class TileLayer : MapLayer
  {
    /// <summary>
    /// Timeout changes raise no notification, unlike TileSource changes.
    /// </summary>
    private int _timeout = DefTimeout;
    private const int DefTimeout = 5000;

    private ITileSource _tileSource;

    internal event EventHandler TileSourceChanged;

    private void OnTileSourceChanged()
    {
      if (TileSourceChanged != null)
      {
        TileSourceChanged(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Gets or sets the length of time, in milliseconds, before the requests times out.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("TileLayer.Timeout", "Gets or sets the length of time, in milliseconds, before the requests times out.")]
    [NotifyParentProperty(true)]
    [DefaultValue(DefTimeout)]
    public int Timeout
    {
      get { return _timeout; }
      set
      {
        // An equal value returns before validation, so reassigning the current value never throws.
        if (_timeout == value)
        {
          return;
        }
        // Zero and negative values are rejected, e.g. 0 throws and 1 is accepted.
        if (value <= 0)
        {
          throw new ArgumentOutOfRangeException("value", Strings.TimeoutShouldBePositive);
        }
        _timeout = value;
      }
    }

    /// <summary>
    /// Gets or sets the tile source for this layer.
    /// </summary>
    [C1Category("Misc")]
    [C1Description("TileLayer.TileSource", "Gets or sets the tile source for this layer.")]
    [NotifyParentProperty(true)]
    [TypeConverter(typeof(TileSourceConverter))]
    public ITileSource TileSource
    {
      get { return _tileSource; }
      set
      {
        if (_tileSource == value)
        {
          return;
        }

        // The outgoing source is detached first so it stops notifying this layer; a source that
        // does not implement INotifier is stored without any hookup.
        var notify = _tileSource as INotifier;
        if (notify != null)
        {
          notify.SetNotify(null);
        }

        _tileSource = value;

        notify = _tileSource as INotifier;
        if (notify != null)
        {
          notify.SetNotify(this);
        }
        // Notification runs even when the new value is null.
        NotifyChanges();
      }
    }

    /// <summary>
    /// Designer serialization writes TileSource only when one is set.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeTileSource()
    {
      return (_tileSource != null);
    }

    [System.Reflection.Obfuscation(Exclude=true)][SmartAssembly.Attributes.DoNotObfuscate]
    private void ResetTileSource()
    {
      _tileSource = null;
      // Raises TileSourceChanged even when the source was already null.
      NotifyChanges();
    }

    internal override bool ShouldSerialize()
    {
      // The layer needs serializing if any base setting, the timeout or the tile source differs
      // from its default.
      return (base.ShouldSerialize() || _timeout != DefTimeout || ShouldSerializeTileSource());
    }

    internal override void Reset()
    {
      base.Reset();
      _timeout = DefTimeout;
      ResetTileSource();
    }

    /// <summary>
    /// TileSourceChanged handlers run before the base notification on every change this layer
    /// reports, not only on tile source swaps.
    /// </summary>
    protected override void NotifyChanges()
    {
      OnTileSourceChanged();
      base.NotifyChanges();
    }
  }
}
