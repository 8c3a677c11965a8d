/*
 * Builds and drives a bullet graph out of linear gauge parts. One main gauge holds background,
 * good, bad and value ranges, target, value and alternate marks, a value label, and scale marks
 * and labels; a second gauge hosts only the caption, in some layouts. The constructor creates the
 * theme provider and caption, then Init builds the parts and applies the theme through
 * UpdateStyles; afterwards theme and caption change events re-run UpdateStyles and UpdateCaption.
 * UpdateCaption chooses a layout from caption position and orientation. It moves the single
 * caption shape between the two gauges and sets viewports and the shared location offset that
 * SetGraphOffset applies to every part.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.Gauge.BulletGraph
{
    internal class BulletGraphModel :
        IDisposable
    {
        /// <summary>
        /// Theme source: Styles reads its current theme, and its PropertyChanged event re-applies
        /// all styles.
        /// </summary>
        private BulletGraphThemeProvider _provider;

        /// <summary>
        /// Secondary gauge with its pointer hidden; it is added to the container only by
        /// ShowCaptionGauge and then holds the caption shape.
        /// </summary>
        private C1LinearGauge _captionGauge;
        private C1LinearGauge _gauge;
        private BulletGraphRange _rngBack;
        private BulletGraphRange _rngValue;
        private C1GaugeSingleMark _markTarget;
        private C1GaugeSingleMark _markValue;
        /// <summary>
        /// Two angled marks following pointer index 1 that UpdateAltValue shows instead of the
        /// value range.
        /// </summary>
        private C1GaugeSingleMark _altValue1;
        private C1GaugeSingleMark _altValue2;
        private C1GaugeSingleLabel _lblValue;
        /// <summary>
        /// The one caption shape; ShowCaptionGauge and HideCaptionGauge move it so it sits in only
        /// one of the two gauges' FaceShapes.
        /// </summary>
        private C1GaugeCaption _caption;

        private GaugeContainer _container;

        private bool _showValueText;

        /// <summary>
        /// Ranges and marks are placed at 45, scale marks at 81 and labels at 98, all shifted
        /// together by SetGraphOffset. The other constants give the initial limits, range ends and
        /// target, and c_max is also the numerator of the width and height factors.
        /// </summary>
        private const double
            c_rangePos = 45,
            c_scalePos = 81,
            c_labelsPos = 98,
            c_min = 0,
            c_max = 100,
            c_goodValue = 80,
            c_badValue = 25,
            c_targetValue = 75,
            c_interval = 10;

        /// <summary>
        /// Order matters: Init reads Styles from the provider and, through UpdateStyles, calls
        /// UpdateCaption, which reads Caption.Text, so both must exist before Init runs.
        /// </summary>
        public BulletGraphModel(GaugeContainer container)
        {
            _container = container;

            _provider = new BulletGraphThemeProvider((Control)_container.Host);
            Caption = new BulletGraphCaption("", System.Drawing.StringAlignment.Near, BulletGraphCaptionPosition.Top);

            Init();
            // Handlers are attached only after Init has applied the first styles.
            AttachEvents();
        }

        public BulletGraphTheme Styles
        {
            get { return (BulletGraphTheme)_provider.CurrentTheme; }
        }

        public BulletGraphThemeProvider ThemeProvider
        {
            get { return _provider; }
        }

        public Font ControlFont
        {
            get { return _provider.Control.Font; }
            set { _provider.Control.Font = value; }
        }

        public bool IsReversed
        {
            get { return _gauge.IsReversed; }
            set
            {
                _gauge.IsReversed = value;
            }
        }

        /// <summary>
        /// Only a real change re-lays out the caption, because the caption layout depends on
        /// orientation.
        /// </summary>
        public C1GaugeOrientation Orientation
        {
            get { return _gauge.Orientation; }
            set
            {
                if (_gauge.Orientation != value)
                {
                    _gauge.Orientation = value;
                    UpdateCaption();
                }
            }
        }

        /// <summary>
        /// Skips work when unchanged; otherwise it re-checks origin visibility and whether the
        /// alternate marks replace the value range.
        /// </summary>
        public double Minimum
        {
            get { return _gauge.Minimum; }
            set
            {
                if (_gauge.Minimum != value)
                {
                    _gauge.Minimum = value;

                    UpdateOrigin();
                    UpdateAltValue();
                }
            }
        }

        public double Maximum
        {
            get { return _gauge.Maximum; }
            set
            {
                if (_gauge.Maximum != value)
                {
                    _gauge.Maximum = value;

                    UpdateOrigin();
                    UpdateAltValue();
                }
            }
        }

        public BulletGraphScale Scale { get; private set; }

        public BulletGraphRange Good { get; private set; }

        public BulletGraphRange Bad { get; private set; }

        public double Target
        {
            get { return _markTarget.Value; }
            set { _markTarget.Value = value; }
        }

        public double Value
        {
            get { return _gauge.Value; }
            set { _gauge.Value = value; }
        }

        /// <summary>
        /// Keeps the value range start and the scale origin mark equal; Init seeds the mark from
        /// this getter.
        /// </summary>
        public double Origin
        {
            get { return _rngValue.From; }
            set
            {
                if (_rngValue.From != value)
                {
                    _rngValue.From = value;
                    Scale.Origin.Value = value;

                    UpdateOrigin();
                    UpdateAltValue();
                }
            }
        }

        /// <summary>
        /// Value mark and value label are shown or hidden together; both start hidden, which
        /// matches the false default of the field.
        /// </summary>
        public bool ShowValueText
        {
            get { return _showValueText; }
            set
            {
                if (_showValueText != value)
                {
                    _showValueText = value;

                    _markValue.Visible = value;
                    _lblValue.Visible = value;
                }
            }
        }

        public BulletGraphCaption Caption
        {
            get;
            private set;
        }

        /// <summary>
        /// Renders into a new bitmap with caching suppressed; the Graphics is disposed here, but
        /// the returned image belongs to the caller.
        /// </summary>
        public Image GetImage(int width, int height, PixelFormat format, Image bcImage = null, ImageLayout imglayout = ImageLayout.None)
        {
            Bitmap image = new Bitmap(width, height, format);
            Graphics g = Graphics.FromImage(image);

            Render(g, width, height, suppressCaching: true, bcImage, imglayout);

            g.Dispose();
            return image;
        }

        public void Render(Graphics g, int width, int height, bool suppressCaching = false, Image bcImage = null, ImageLayout imglayout = ImageLayout.None)
        {
            Render(g, 0, 0, width, height, suppressCaching, bcImage, imglayout);
        }

        /// <summary>
        /// Every overload ends here; the container does the drawing, and ImageLayout is cast to the
        /// gauge's own layout enum by value.
        /// </summary>
        public void Render(Graphics g, int x, int y, int width, int height, bool suppressCaching = false, Image bcImage = null, ImageLayout imglayout = ImageLayout.None)

        {
            if (g == null)
                throw new ArgumentNullException("g");

            _container.Render(g, x, y, width, height, suppressCaching, bcImage, (C1GaugeImageLayout)imglayout);
        }

        public void ApplyTheme(object newTheme)
        {
            _provider.ApplyTheme(newTheme);
        }

        /// <summary>
        /// Copies theme styles onto every part inside a BeginUpdate/EndUpdate pair, so the
        /// container receives them as one batch. The caption layout is redone first, since it also
        /// re-applies the common GraphOffset.
        /// </summary>
        public void UpdateStyles()
        {
            _container.BeginUpdate();

            UpdateCaption();

            BulletGraphTheme s = Styles;
            BulletGraphRangeStyles rngStyles = s.Ranges;
            BulletGraphMarkStyles marksS = s.Marks;

            rngStyles.Bar.ApplyToStyle(_rngBack.Range);
            rngStyles.Good.ApplyToStyle(Good.Range);
            rngStyles.Bad.ApplyToStyle(Bad.Range);
            rngStyles.Value.ApplyToStyle(_rngValue.Range);

            marksS.Target.ApplyToStyle(_markTarget);
            marksS.Scale.ApplyToStyle(Scale.Marks);
            marksS.Value.ApplyToStyle(_markValue);
            // The alternate marks take the target mark's settings first, and the next lines
            // override their color with the value range color; reversing this order would leave
            // them in the target color.
            marksS.Target.ApplyToStyle(_altValue1);
            marksS.Target.ApplyToStyle(_altValue2);

            _altValue1.Filling.Color = rngStyles.Value.Color;
            _altValue2.Filling.Color = rngStyles.Value.Color;

            // The origin mark borrows the value range color, the scale mark thickness as its width
            // and the bar width as its length.
            Scale.Origin.Filling.Color = rngStyles.Value.Color;
            Scale.Origin.Width = marksS.Scale.Thickness;
            Scale.Origin.Length = rngStyles.Bar.Width;

            BulletGraphLabelStyles lblStyles = s.Labels;

            lblStyles.Caption.ApplyToStyle(_caption);
            lblStyles.Scale.ApplyToStyle(Scale.Labels);
            lblStyles.Value.ApplyToStyle(_lblValue);

            _container.EndUpdate();
        }

        public void UpdateCaption()
        {
            _container.BeginUpdate();

            // With text, a caption beside a horizontal graph, or above or below a vertical one,
            // gets its own caption gauge; the other pairs keep the caption inside the main gauge.
            // For example, Left with Horizontal runs ShowCaptionGauge and then
            // SetLeftCaptionGauge. An unlisted position only updates text and alignment.
            if (!string.IsNullOrEmpty(Caption.Text))
            {
                _caption.Visible = true;
                _caption.Text = Caption.Text;
                _caption.Alignment = Caption.Alignment;

                switch (Caption.Position)
                {
                    case BulletGraphCaptionPosition.Left:
                        if (Orientation == C1GaugeOrientation.Horizontal)
                        {
                            ShowCaptionGauge();
                            SetLeftCaptionGauge();
                        }
                        else
                        {
                            HideCaptionGauge();
                            SetLeftCaption();
                        }
                        break;
                    case BulletGraphCaptionPosition.Right:
                        if (Orientation == C1GaugeOrientation.Horizontal)
                        {
                            ShowCaptionGauge();
                            SetRightCaptionGauge();
                        }
                        else
                        {
                            HideCaptionGauge();
                            SetRightCaption();
                        }
                        break;
                    case BulletGraphCaptionPosition.Top:
                        if (Orientation == C1GaugeOrientation.Horizontal)
                        {
                            HideCaptionGauge();
                            SetTopCaption();
                        }
                        else
                        {
                            ShowCaptionGauge();
                            SetTopCaptionGauge();
                        }
                        break;
                    case BulletGraphCaptionPosition.Bottom:
                        if (Orientation == C1GaugeOrientation.Horizontal)
                        {
                            HideCaptionGauge();
                            SetBottomCaption();
                        }
                        else
                        {
                            ShowCaptionGauge();
                            SetBottomCaptionGauge();
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Hide caption
                _caption.Visible = false;

                // Without text, the caption gauge is removed, the main viewport is zeroed, and
                // locations use the theme's GraphOffset alone.
                HideCaptionGauge();
                SetGraphOffset(0);
            }

            _container.EndUpdate();
        }

        private void Caption_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateCaption();
        }

        private void _provider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateStyles();
        }

        /// <summary>
        /// The origin mark shows only strictly inside the limits: with Minimum 0 and Maximum 100,
        /// an origin of 0 hides it and an origin of 50 shows it.
        /// </summary>
        private void UpdateOrigin()
        {
            double origin = Scale.Origin.Value;
            Scale.Origin.Visible = Minimum < origin && Maximum > origin && origin != double.NaN;
        }

        /// <summary>
        /// Chooses between the value range and the two alternate marks. With Minimum 0 the range is
        /// shown. With Minimum -50, Maximum 50 and Origin 0, every inner test is false, so the
        /// range is shown as well. With Minimum 10, Maximum 100 and Origin 0, !(Minimum &lt; 0) is
        /// true, so the range is hidden and both alternate marks appear.
        /// </summary>
        private void UpdateAltValue()
        {
            if ((Minimum != 0) && (Origin != 0 || !(Minimum < 0) || !(Maximum > 0)))
            {
                _rngValue.Range.Visible = false;

                _altValue1.Visible = true;
                _altValue2.Visible = true;
            }
            else
            {
                _rngValue.Range.Visible = true;

                _altValue1.Visible = false;
                _altValue2.Visible = false;
            }
        }

        private void AttachEvents()
        {
            Caption.PropertyChanged += Caption_PropertyChanged;
            _provider.PropertyChanged += _provider_PropertyChanged;
        }

        /// <summary>
        /// Removes the handlers added by AttachEvents, skipping a source that is null.
        /// </summary>
        private void DetachEvents()
        {
            if (Caption != null)
            {
                Caption.PropertyChanged -= Caption_PropertyChanged;
            }

            if (_provider != null)
            {
                _provider.PropertyChanged -= _provider_PropertyChanged;
            }
        }

        /// <summary>
        /// Registers the main gauge with the container and gives it the caption as a face shape. It
        /// sets the limits to 0 and 100 with the pointer hidden and applies styles last. The
        /// caption gauge is created here but not added to the container.
        /// </summary>
        private void Init()
        {
            BulletGraphTheme s = Styles;
            BulletGraphRangeStyles rngStyles = s.Ranges;
            BulletGraphMarkStyles marksS = s.Marks;

            _gauge = new();
            _captionGauge = new();

            _captionGauge.Pointer.Visible = false;

            _container.Gauges.Add(_gauge);

            // Ranges
            C1GaugeRange rngTemp = new()
            {
                Name = "Background"
            };
            _rngBack = new(rngTemp, double.NaN, double.NaN);

            rngTemp = new()
            {
                Name = "Good"
            };
            Good = new(rngTemp, double.NaN, c_goodValue);

            rngTemp = new()
            {
                Name = "Bad"
            };
            Bad = new(rngTemp, double.NaN, c_badValue);

            // The value range starts at 0 and ends at pointer index 1, the pointer that the value
            // mark, value label and alternate marks also follow.
            rngTemp = new()
            {
                Name = "Value",
                From = 0,
                ToPointerIndex = 1
            };
            _rngValue = new(rngTemp, double.NaN, double.NaN);

            // Marks
            _altValue1 = new()
            {
                Border =
                {
                    LineStyle = C1GaugeBorderStyle.None
                },

                PointerIndex = 1,
                ShapeAngle = c_rangePos,

                Visible = false
            };

            // Mirrors the first alternate mark with the opposite shape angle, -45 against 45.
            _altValue2 = new()
            {
                Border =
                {
                    LineStyle = C1GaugeBorderStyle.None
                },

                PointerIndex = 1,
                ShapeAngle = -45,

                Visible = false
            };

            _markTarget = new()
            {
                Border =
                {
                    LineStyle = C1GaugeBorderStyle.None
                },

                Name = "Terget",
                Value = c_targetValue
            };

            _markValue = new()
            {
                PointerIndex = 1,
                Shape = C1GaugeMarkShape.Round,

                Visible = false
            };

            // Labels
            _lblValue = new()
            {
                PointerIndex = 1,
                AlignmentOffset = 2,

                Visible = false
            };

            // Scale
            Scale = new BulletGraphScale();

            // Origin reads _rngValue.From, so this line needs _rngValue built above.
            Scale.Origin.Value = Origin;

            // Every part joins the main gauge's decorators in this one list; Scale.Origin comes
            // from the scale created just above.
            _gauge.Decorators.AddRange(new C1GaugeDecorator[]
            {
                _rngBack.Range,
                Good.Range,
                Bad.Range,
                _rngValue.Range,
                _altValue1,
                _altValue2,
                Scale.Origin,
                _markTarget,
                _markValue,
                _lblValue,
                Scale.Marks,
                Scale.Labels
            });

            _caption = new()
            {
                Text = "",
                Visible = false
            };

            _gauge.FaceShapes.AddRange(new C1GaugeBaseShape[]
            {
                _caption
            });

            _gauge.Minimum = c_min;
            _gauge.Maximum = c_max;
            _gauge.Pointer.Visible = false;
            _gauge.Value = c_min;
            _gauge.Name = "Bullet";

            // With the initial empty caption, this goes through the hidden-caption path of
            // UpdateCaption, which sets all locations through SetGraphOffset(0).
            UpdateStyles();
        }

        /// <summary>
        /// Zeroes the main gauge viewport, the same state HideCaptionGauge leaves it in.
        /// </summary>
        private void ResetViewPort()
        {
            _gauge.Viewport.X = 0;
            _gauge.Viewport.Y = 0;
            _gauge.Viewport.Width = 0;
            _gauge.Viewport.Height = 0;
        }

        /// <summary>
        /// Centers the caption and undoes any vertical turn from SetCaptionGeneral before a caption
        /// gauge layout sizes it.
        /// </summary>
        private void ResetCaptionLocation()
        {
            _caption.CenterPointY = 0.5;
            _caption.CenterPointX = 0.5;
            _caption.DirectionVertical = false;
            _caption.RotateAngle = 0;
        }

        /// <summary>
        /// SetCaptionGeneral may set CenterPointX, so the edge placement has to come after it.
        /// </summary>
        private void SetLeftCaption()
        {
            SetCaptionGeneral(C1GaugeOrientation.Vertical);

            _caption.CenterPointX = 0;

            SetGraphOffset(0);
        }

        private void SetRightCaption()
        {
            SetCaptionGeneral(C1GaugeOrientation.Vertical);

            _caption.CenterPointX = 1;

            // Right and bottom captions inside the main gauge pull every part 20 units back from
            // the theme offset; left and top captions keep the offset unchanged.
            SetGraphOffset(-20);
        }

        private void SetTopCaption()
        {
            SetCaptionGeneral(C1GaugeOrientation.Horizontal);

            _caption.CenterPointY = 0;

            SetGraphOffset(0);
        }

        private void SetBottomCaption()
        {
            SetCaptionGeneral(C1GaugeOrientation.Horizontal);

            _caption.CenterPointY = 1;

            SetGraphOffset(-20);
        }

        /// <summary>
        /// Sizes the caption inside the main gauge. The viewport is reset first, so the factors
        /// fall back to container size whenever the viewport has no extent. Vertical captions get
        /// DirectionVertical and a 180 degree rotation. With no width set (NaN or 0) the caption
        /// spans the container width and is centered; otherwise SetCaptionOrthographicOffset places
        /// it by alignment. Height falls back to the container height in the same way.
        /// </summary>
        private void SetCaptionGeneral(C1GaugeOrientation orientation)
        {
            ResetViewPort();

            Size s = ContainerSize;

            double wFactor = GetWidthFactor(_gauge);
            double hFactor = GetHeightFactor(_gauge);

            if (orientation == C1GaugeOrientation.Horizontal)
            {
                _caption.DirectionVertical = false;
                _caption.RotateAngle = 0;
            }
            else
            {
                _caption.DirectionVertical = true;
                _caption.RotateAngle = 180;
            }

            if (IsNaN(Caption.Width))
            {
                _caption.Width = s.Width * wFactor;

                _caption.CenterPointX = 0.5;
                _caption.CenterPointY = 0.5;
            }
            else
            {
                _caption.Width = Caption.Width * wFactor;

                SetCaptionOrthographicOffset(orientation);
            }

            _caption.Height = (IsNaN(Caption.Height) ? s.Height : Caption.Height) * hFactor;
        }

        /// <summary>
        /// The caption gauge takes the first width pixels (50 by default, or the caption width
        /// truncated to int), and the main gauge viewport starts at that X. The caption is sized
        /// only after its gauge's viewport is set, because the factors read that viewport.
        /// </summary>
        private void SetLeftCaptionGauge()
        {
            ResetCaptionLocation();

            // Reset Graph Gauge
            int height = IsNaN(Caption.Height) ? ContainerSize.Height : (int)Caption.Height;
            int width = IsNaN(Caption.Width) ? 50 : (int)Caption.Width;

            _gauge.Viewport.X = width;
            _gauge.Viewport.Y = 0;
            _gauge.Viewport.Width = 0;
            _gauge.Viewport.Height = 0;

            _captionGauge.Viewport.X = 0;
            _captionGauge.Viewport.Y = 0;
            _captionGauge.Viewport.Width = width;
            _captionGauge.Viewport.Height = 0;

            _caption.Width = width * GetWidthFactor(_captionGauge);
            _caption.Height = height * GetHeightFactor(_captionGauge);

            SetGraphOffset(0);
        }

        private void SetRightCaptionGauge()
        {
            ResetCaptionLocation();

            // Reset Graph Gauge
            int height = IsNaN(Caption.Height) ? ContainerSize.Height : (int)Caption.Height;
            int width = IsNaN(Caption.Width) ? 50 : (int)Caption.Width;

            // startPos is the pixel margin left after the axis end. Example: a width of 400,
            // AxisStart 0.25, AxisLength 0.5 and a caption of 50 give startPos 100 and
            // captionStart 250. The main gauge is then 250 wide, and the caption gauge sits at X
            // 250.
            int startPos = (int)(ContainerSize.Width * (1 - _captionGauge.AxisStart - _captionGauge.AxisLength));
            int captionStart = ContainerSize.Width - width - startPos;

            _gauge.Viewport.X = 0;
            _gauge.Viewport.Y = 0;
            _gauge.Viewport.Width = captionStart;
            _gauge.Viewport.Height = 0;

            _captionGauge.Viewport.X = captionStart;
            _captionGauge.Viewport.Y = 0;
            _captionGauge.Viewport.Width = width;
            _captionGauge.Viewport.Height = 0;

            _caption.Width = width * GetWidthFactor(_captionGauge);
            _caption.Height = height * GetHeightFactor(_captionGauge);

            SetGraphOffset(0);
        }

        /// <summary>
        /// The caption gauge gets the top height pixels (20 by default), and the main gauge
        /// viewport moves down by the same amount; an explicit width also aligns the caption
        /// horizontally.
        /// </summary>
        private void SetTopCaptionGauge()
        {
            ResetCaptionLocation();

            // Reset Graph Gauge
            int width = IsNaN(Caption.Width) ? ContainerSize.Width : (int)Caption.Width;
            int height = IsNaN(Caption.Height) ? 20 : (int)Caption.Height;

            _gauge.Viewport.X = 0;
            _gauge.Viewport.Y = height;
            _gauge.Viewport.Width = 0;
            _gauge.Viewport.Height = 0;

            _captionGauge.Viewport.X = 0;
            _captionGauge.Viewport.Y = 0;
            _captionGauge.Viewport.Width = 0;
            _captionGauge.Viewport.Height = height;

            double wFactor = GetWidthFactor(_captionGauge);

            _caption.Width = width * wFactor;
            _caption.Height = height * GetHeightFactor(_captionGauge);

            if (!IsNaN(Caption.Width))
            {
                SetCaptionOrthographicOffset(C1GaugeOrientation.Horizontal);
            }
            SetGraphOffset(0);
        }

        private void SetBottomCaptionGauge()
        {
            ResetCaptionLocation();

            // Reset Graph Gauge
            int width = IsNaN(Caption.Width) ? ContainerSize.Width : (int)Caption.Width;
            int height = IsNaN(Caption.Height) ? 20 : (int)Caption.Height;

            int startPos = (int)(ContainerSize.Width * (1 - _captionGauge.AxisStart - _captionGauge.AxisLength));
            // The caption gauge starts height plus startPos above the bottom edge, and the main
            // gauge viewport height is cut to that start.
            int captionStart = ContainerSize.Height - height - startPos;

            _gauge.Viewport.X = 0;
            _gauge.Viewport.Y = 0;
            _gauge.Viewport.Width = 0;
            _gauge.Viewport.Height = captionStart;

            _captionGauge.Viewport.X = 0;
            _captionGauge.Viewport.Y = captionStart;
            _captionGauge.Viewport.Width = 0;
            _captionGauge.Viewport.Height = height;

            _caption.Width = width * GetWidthFactor(_captionGauge);
            _caption.Height = height * GetHeightFactor(_captionGauge);

            if (!IsNaN(Caption.Width))
            {
                SetCaptionOrthographicOffset(C1GaugeOrientation.Horizontal);
            }
            SetGraphOffset(0);
        }

        /// <summary>
        /// Moves the caption from the main gauge to the caption gauge and adds that gauge to the
        /// container; each step checks first, so repeated calls add nothing twice.
        /// </summary>
        private void ShowCaptionGauge()
        {
            if (_gauge.FaceShapes.Contains(_caption))
                _gauge.FaceShapes.Remove(_caption);

            if (!_captionGauge.FaceShapes.Contains(_caption))
                _captionGauge.FaceShapes.Add(_caption);

            if (!_container.Gauges.Contains(_captionGauge))
                _container.Gauges.Add(_captionGauge);
        }

        /// <summary>
        /// Reverse of ShowCaptionGauge, plus a reset of the main gauge viewport to zeros.
        /// </summary>
        private void HideCaptionGauge()
        {
            if (_captionGauge.FaceShapes.Contains(_caption))
                _captionGauge.FaceShapes.Remove(_caption);

            if (!_gauge.FaceShapes.Contains(_caption))
                _gauge.FaceShapes.Add(_caption);

            if (_container.Gauges.Contains(_captionGauge))
                _container.Gauges.Remove(_captionGauge);

            _gauge.Viewport.Y = 0;
            _gauge.Viewport.X = 0;
            _gauge.Viewport.Width = 0;
            _gauge.Viewport.Height = 0;
        }

        /// <summary>
        /// Treats 0 as unset as well as NaN, so a caption width or height of 0 falls back to the
        /// automatic size.
        /// </summary>
        private bool IsNaN(double d)
        {
            return double.IsNaN(d) || d == 0;
        }

        /// <summary>
        /// Falls back to 100 by 100 when the host is not a Control.
        /// </summary>
        private Size ContainerSize
        {
            get
            {
                Control ctl = _container.Host as Control;
                if (ctl != null)
                {
                    return ctl.Size;
                }
                else
                {
                    return new Size(100, 100);
                }
            }
        }

        private void SetCaptionOrthographicOffset(C1GaugeOrientation orientation)
        {
            // Half of the space the caption leaves free, clamped at 0. Example: caption 100 in a
            // container 400 wide gives 0.375, so Near horizontal puts CenterPointX at 0.125 and
            // Far at 0.875. Vertical layouts use the opposite signs on CenterPointY. A container
            // width of 0 makes the ratio infinite, and the clamp then gives 0.
            double offset = (1 - Caption.Width / ContainerSize.Width) / 2;

            if (offset < 0)
            {
                offset = 0;
            }

            switch (Caption.Alignment)
            {
                case StringAlignment.Center:
                    if (orientation == C1GaugeOrientation.Horizontal)
                    {
                        _caption.CenterPointX = 0.5;
                    }
                    else
                    {
                        _caption.CenterPointY = 0.5;
                    }
                    break;
                case StringAlignment.Near:
                    if (orientation == C1GaugeOrientation.Horizontal)
                    {
                        _caption.CenterPointX = 0.5 - offset;
                    }
                    else
                    {
                        _caption.CenterPointY = 0.5 + offset;
                    }
                    break;
                case StringAlignment.Far:
                    if (orientation == C1GaugeOrientation.Horizontal)
                    {
                        _caption.CenterPointX = 0.5 + offset;
                    }
                    else
                    {
                        _caption.CenterPointY = 0.5 - offset;
                    }
                    break;
            }
        }

        /// <summary>
        /// Divides c_max (100) by the gauge's viewport height, or by container height times
        /// AxisLength when that height is 0; caption widths are multiplied by the result. Example:
        /// viewport height 0, container height 40 and AxisLength 0.5 give 100 / 20 = 5.
        /// </summary>
        private double GetWidthFactor(C1LinearGauge gauge)
        {
            double factor, add;

            factor = c_max;
            add = (gauge.Viewport.Height != 0) ? gauge.Viewport.Height : (ContainerSize.Height * gauge.AxisLength);

            return factor / add;
        }

        /// <summary>
        /// Same as GetWidthFactor with the axes swapped; caption heights are multiplied by it.
        /// </summary>
        private double GetHeightFactor(C1LinearGauge gauge)
        {
            double factor, add;

            factor = c_max;
            add = (gauge.Viewport.Width != 0) ? gauge.Viewport.Width : (ContainerSize.Width * gauge.AxisLength);

            return factor / add;
        }

        /// <summary>
        /// Moves every part along the location axis by the theme's GraphOffset plus o. Example:
        /// GraphOffset 0 and o of -20 put ranges and marks at 25, scale marks at 61 and scale
        /// labels at 78.
        /// </summary>
        private void SetGraphOffset(double o)
        {
            double offset = Styles.Common.GraphOffset + o;

            double pos = c_rangePos + offset;

            _rngBack.Range.Location = pos;
            _rngValue.Range.Location = pos;
            Good.Range.Location = pos;
            Bad.Range.Location = pos;
            _markTarget.Location = pos;
            _markValue.Location = pos;
            _altValue1.Location = pos;
            _altValue2.Location = pos;

            Scale.Marks.Location = c_scalePos + offset;
            Scale.Origin.Location = pos;
            _lblValue.Location = pos;
            Scale.Labels.Location = c_labelsPos + offset;
        }

        /// <summary>
        /// Only the disposing path does anything: it removes the handlers and disposes the
        /// provider.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachEvents();
                _provider?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
