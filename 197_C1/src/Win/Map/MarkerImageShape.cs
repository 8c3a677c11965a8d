using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Reflection;
using C1.Win.Map.Design;
using C1.Win.Map.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Map
{
  /// <summary>
  /// Defines custom shape which allows users to draw image on a map.
  /// </summary>
  [DesignerSerializer(typeof(C1.Win.Map.Design.MarkerImageShapeCodeDomSerializer), typeof(CodeDomSerializer))]
  public class MarkerImageShape : CustomShape
  {
    /// <summary>
    /// The default pin point is the image centre, so an image drawn at the default has no offset.
    /// </summary>
    private static readonly PointF DefPinPoint = new PointF(0.5f, 0.5f);

    private Image _image;
    /// <summary>
    /// Both coordinates are fractions of the image size, each kept within 0 to 1 by the PinPoint
    /// setter.
    /// </summary>
    private PointF _pinPoint = DefPinPoint;

    /// <summary>
    /// Initializes a new instance of the <see cref="MarkerImageShape"/> class.
    /// </summary>
    public MarkerImageShape()
    {
    }

    /// <summary>
    /// Gets or sets the image of the shape.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("MarkerImageShape.Image", "Gets or sets the image of the shape.")]
    [NotifyParentProperty(true)]
    public Image Image
    {
      get { return _image; }
      set
      {
        // Assigning the same image again returns early, so no change notification is raised.
        if (_image == value) return;
        _image = value;
        NotifyChanges();
      }
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializeImage()
    {
      return Image != null;
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetImage()
    {
      Image = null;
    }

    /// <summary>
    /// Gets or sets a point indicating the pin point of the image.
    /// The image will be adjusted to make the pin point at the pin position of the item to be drawn.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("MarkerImageShape.PinPoint", "Gets or sets a point indicating the pin point of the image.")]
    [NotifyParentProperty(true)]
    [TypeConverter(typeof(C1.Win.Map.Design.PointFConverter))]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PointF PinPoint
    {
      get { return _pinPoint; }
      set
      {
        if (_pinPoint == value) return;
        // The range check runs after the equality test, so assigning the current value never
        // throws.
        if (value.X < 0f || value.X > 1f || value.Y < 0 || value.Y > 1f)
          throw new ArgumentOutOfRangeException("value", Strings.ValidPinPointRange);
        _pinPoint = value;
        NotifyChanges();
      }
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private bool ShouldSerializePinPoint()
    {
      // PinPoint is hidden from the designer serializer, so this is the test the custom CodeDom
      // serializer can use.
      return _pinPoint != DefPinPoint;
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    private void ResetPinPoint()
    {
      PinPoint = DefPinPoint;
    }

    /// <summary>
    /// Gets the bounds for this shape to draw. It's based on the specified bounds.
    /// </summary>
    /// <param name="g">A <see cref="Graphics"/> object used to draw.</param>
    /// <param name="bounds">An object specifying the bounds used to calculate the drawing bounds.</param>
    /// <param name="style">An object specifying the style used to draw this shape.</param>
    /// <returns>An object specifying the drawing bounds.</returns>
    public override RectangleF GetDrawingBounds(Graphics g, RectangleF bounds, Style style)
    {
      // The offset is zero at a pin of 0.5. For a 20 by 40 box with pin (0, 1), deltaX is 20 * 0.5
      // = 10 and deltaY is 40 * -0.5 = -20, so the box moves right and up.
      var deltaX = bounds.Width * (0.5f - _pinPoint.X);
      var deltaY = bounds.Height * (0.5f - _pinPoint.Y);
      // Offsetting a copy keeps the size and shifts only the position, and the caller's rectangle
      // is left unchanged.
      bounds.Offset(deltaX, deltaY);
      return bounds;
    }

    /// <summary>
    /// Draws a representation of this shape using the specified <see cref="Graphics"/>, within the specified bounds, with the specified style.
    /// </summary>
    /// <param name="g">The <see cref="Graphics"/> object used to draw.</param>
    /// <param name="bounds">The bounds of this shape which should not be larger than its area.</param>
    /// <param name="style">The style used to draw this shape.</param>
    public override void Draw(Graphics g, RectangleF bounds, Style style)
    {
      // A marker with no image draws nothing and does not throw.
      if (Image == null) return;

      // Bounds are rounded to whole pixels, so sub-pixel offsets from GetDrawingBounds snap to the
      // nearest pixel.
      g.DrawImage(Image, Rectangle.Round(bounds));
    }

    //serialization
    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    internal bool ShouldSerialize()
    {
      // Used by the serializer to decide whether the shape needs any code at all.
      return ShouldSerializeImage() || ShouldSerializePinPoint();
    }

    [Obfuscation(Exclude = true)]
    [DoNotObfuscate]
    internal void Reset()
    {
      // Each reset goes through a property setter, so each one that changes a value raises its own
      // notification.
      ResetImage();
      ResetPinPoint();
    }
  }
}
