/*
 * Holds a set of gauges, the container's own face and cover shapes, and the shared named resource
 * collections (borders, fillings, fonts, gradients, images, shadows, shapes), and paints them all
 * in layers onto a host. The whole definition is written to and read from a "gaugeContainer" XML
 * element; a "gaugeContainerView" element carries only appearance and is applied to existing
 * gauges matched by view tag. Redraw requests are batched: Redraw only sets _waiting when a timer
 * exists, and timer_Elapsed turns a pending request or a running transition into one host
 * Invalidate per tick. BeginUpdate and EndUpdate nest through a counter and suppress redraws until
 * the outermost EndUpdate. DrawGauges builds back and front draw lists, optionally renders the
 * static layers once into cached bitmaps, and records hit-test spots into the HotSpotList for
 * mouse handling and hot-item painting.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Collections.Generic;
using System.Timers;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge
{
	/// <summary>
	/// Represents a container that holds gauges, shapes and protects them from excessive redrawing.
	/// </summary>
	internal class GaugeContainer : IGaugeElementOwner, IFaceCoverOwner
	{
        #region Fields
        /// <summary>
        /// Supplies font, colors and Invalidate. It is also cast to Control for the timer and the
        /// enabled state, and to C1Gauge to raise item events.
        /// </summary>
        private IGaugeHost _host;

        /// <summary>
        /// Generated at construction and replaced by Load. LoadView refuses any view whose tag
        /// differs from this value.
        /// </summary>
        private long _viewTag;

        private GaugeCollection _gauges;
        
        /// <summary>
        /// Face shapes form the lowest layer of a paint and cover shapes the topmost; both are also
        /// searched when a clipping names a shape.
        /// </summary>
        private ShapeCollection _faceShapes;
        private ShapeCollection _coverShapes;

        /// <summary>
        /// Named resources kept in the container. Load and LoadView rebuild each of these
        /// collections from scratch.
        /// </summary>
        private CommonBorderCollection _commonBorders;
        private CommonFillingCollection _commonFillings;
        private CommonFontCollection _commonFonts;
        private CommonGradientCollection _commonGradients;
        private CommonImageCollection _commonImages;
        private CommonShadowCollection _commonShadows;
        private CommonShapeCollection _commonShapes;
        
        private C1GaugeShadow _shadow;
        private C1GaugeViewport _viewport;
        private C1GaugeHotBrush _hotBrush;

        /// <summary>
        /// Created only when the host is a Control. Its presence switches Redraw from invalidating
        /// at once to deferring to the next tick.
        /// </summary>
        private System.Timers.Timer _timer;
        /// <summary>
        /// At the default 30 the timer interval is 1000 / 30 = 33.3 ms.
        /// </summary>
        private double _framesPerSecond = 30;
        /// <summary>
        /// Items whose state-changed event is postponed while a redraw is pending; CheckStateList
        /// fires them once _waiting is false.
        /// </summary>
        private List<WaitingItem> _stateList = new List<WaitingItem>();
        /// <summary>
        /// Gauges that need an enabled-state notification from the HotSpotList; CheckEnabled drains
        /// this list.
        /// </summary>
        private List<C1GaugeBase> _enabledGauges = new List<C1GaugeBase>();
        /// <summary>
        /// Transition length in DateTime ticks (100 ns units), set by EndUpdate(double) from
        /// milliseconds.
        /// </summary>
        private double _duration;
        private double _startTick;

        /// <summary>
        /// Bitmaps holding the rendered background and foreground layers; each is paired with its
        /// own hot-spot list, and the two are always cleared together.
        /// </summary>
        private Image _backCache;
        private Image _foreCache;
        /// <summary>
        /// Images and pixel buffers of a transition effect; ClearTransition drops the pixel
        /// buffers, and switching transitions off also drops the last image.
        /// </summary>
        private Bitmap _lastImage;
        private int[] _pixelsFrom;
        private int[] _pixelsTo;
        private HotSpotList _hotSpotList;
        /// <summary>
        /// Item under the mouse whose spot PaintHotItem fills with the hot brush.
        /// </summary>
        private IGaugeHitTestableItem _hotItem;
        private IGaugeHitTestableItem _hoveredItem;
        private IGaugeHitTestableItem _pressedItem;
        private double _valueBeforeDragging;
        private int _dragPosX;
        private int _dragPosY;

        private BindingContext _bc;
        private ContainerPaintInfo _cpi;
        /// <summary>
        /// Two separate scratch paint infos: GetRegion uses _spi2, so asking for a clipping region
        /// while DrawFaceCover is looping over shapes leaves _spi1 untouched.
        /// </summary>
        private BasePaintInfo _spi1 = new BasePaintInfo();
        private BasePaintInfo _spi2 = new BasePaintInfo();
        /// <summary>
        /// The clip of the Graphics saved before the first SetClip in UpdateClipping; ResetClipping
        /// puts it back.
        /// </summary>
        private Region _storedRegion;

        private TextRenderingHint _textRenderingHint = TextRenderingHint.AntiAlias;
        /// <summary>
        /// Nesting depth of BeginUpdate; any value above zero makes Redraw return without doing
        /// anything.
        /// </summary>
        private int _updating;
        private bool _useAntiAliasing = true;
        private bool _usePixelOffset;
        private bool _supportsTransitionEffect;
        private bool _transitionInProgress;
        private bool _cacheIsValid;
        private bool _cacheBackground = true;
        private bool _cacheForeground = true;
        private bool _lastImageOpaque;
        private bool _nextImageOpaque;
        private bool _innerEnabled;
        private bool _checkDragging;
        private bool _draggingMode;
        private bool _leftButtonPressed;
        private bool _controlEnabled;
        private bool _waiting;
        /// <summary>
        /// Starts true, so no redraw happens until the host sets Initializing to false.
        /// </summary>
        private bool _initializing = true;
		#endregion Fields

        #region Constructor
        /// <summary>
        /// Creates the redraw timer first, then the hot brush, hot-spot list, viewport, shadow and
        /// every collection, each given this container as its owner.
        /// </summary>
        internal GaugeContainer(IGaugeHost host)
        {
            _host = host;
            _viewTag = GaugeUtil.GenerateViewTag();

            Control host2 = host as Control;
            if (host2 != null)
            {
                _timer = new System.Timers.Timer();
                // With the host as SynchronizingObject, Elapsed is marshalled onto the host's UI
                // thread, so timer_Elapsed can touch the container's state and call Invalidate
                // without locking.
                _timer.SynchronizingObject = host2;
                _timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
                _timer.Interval = 1000.0 / _framesPerSecond;
                _timer.Enabled = true;
            }

            _cpi = new ContainerPaintInfo();
            _hotBrush = new C1GaugeHotBrush(this);
            _hotSpotList = new HotSpotList(this);
            _viewport = new C1GaugeViewport(this);
            _shadow = new C1GaugeShadow(this, true);
            _commonBorders = new CommonBorderCollection(this);
            _commonFillings = new CommonFillingCollection(this);
            _commonFonts = new CommonFontCollection(this);
            _commonGradients = new CommonGradientCollection(this);
            _commonImages = new CommonImageCollection(this);
            _commonShadows = new CommonShadowCollection(this);
            _commonShapes = new CommonShapeCollection(this);
            _faceShapes = new ShapeCollection(this);
            _coverShapes = new ShapeCollection(this);
            _gauges = new GaugeCollection(this);
        }
		#endregion Constructor

        #region Disposing
        /// <summary>
        /// Releases the timer, every owned item and every cached image. Afterwards the container
        /// must not be painted or loaded again.
        /// </summary>
        internal void Dispose()
        {
            // Setting the counter this high makes every Redraw raised while the collections are
            // being disposed return at once, and any EndUpdate only decrements it.
            _updating = 100000000;

            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            // Gauges and shapes are disposed before the common resources.
            _gauges.ClearAndDispose();
            _faceShapes.ClearAndDispose();
            _coverShapes.ClearAndDispose();

            _commonBorders.ClearAndDispose();
            _commonFillings.ClearAndDispose();
            _commonFonts.ClearAndDispose();
            _commonGradients.ClearAndDispose();
            _commonImages.ClearAndDispose();
            _commonShadows.ClearAndDispose();
            _commonShapes.ClearAndDispose();

            _cacheIsValid = false;
            _transitionInProgress = false;

            _pixelsFrom = null;
            _pixelsTo = null;
            if (_lastImage != null)
            {
                _lastImage.Dispose();
                _lastImage = null;
            }
            // Each cache's hot spots are cleared together with the bitmap they were recorded for,
            // so no spot outlives its image.
            if (_backCache != null)
            {
                _hotSpotList.ClearSpots(HotSpotListType.BackSpots);
                _backCache.Dispose();
                _backCache = null;
            }
            if (_foreCache != null)
            {
                _hotSpotList.ClearSpots(HotSpotListType.ForeSpots);
                _foreCache.Dispose();
                _foreCache = null;
            }
            _hotSpotList.ClearSpots(HotSpotListType.Spots);
        }
		#endregion Disposing

        #region Load/Save
        /// <summary>
        /// The document's root must be a "gaugeContainer" element, otherwise an XmlException is
        /// thrown before anything is changed.
        /// </summary>
        internal void Load(XmlDocument doc)
        {
            XmlNode node = doc.SelectSingleNode("gaugeContainer");
            if (node == null)
                throw new XmlException(Strings.Common.DefinitionOfContainerNotFound);

            LoadDirect(node);
        }

        /// <summary>
        /// The update bracket turns all property changes made while loading into one Redraw(true)
        /// at the end. The finally block keeps the counter balanced even when parsing throws
        /// partway, leaving the container partly loaded.
        /// </summary>
        private void LoadDirect(XmlNode node) //load for container and own gauges
        {
            BeginUpdate();
            try
            {
                LoadAttributes(node);
                LoadElements(node);
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Writes an indented document in the given encoding; the writer is closed in the finally
        /// block even when Save throws.
        /// </summary>
        internal void Save(string fileName, Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;

                writer = XmlWriter.Create(fileName, settings);
                Save(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }
        /// <summary>
        /// Same as the file overload, but writes to a stream. Closing the writer may also close the
        /// stream, depending on the writer's settings.
        /// </summary>
        internal void Save(Stream stream, Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;

                writer = XmlWriter.Create(stream, settings);
                Save(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }
        /// <summary>
        /// Writes only the element; the caller owns the writer and is responsible for any document
        /// start and for flushing.
        /// </summary>
        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("gaugeContainer");
            SaveAttributes(writer);
            SaveElements(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Each attribute that is missing falls back to the same default that SaveAttributes passes
        /// as its fourth argument, so a saved and reloaded container keeps its values.
        /// </summary>
        private void LoadAttributes(XmlNode node)
        {
            // Replaces the generated tag with the stored one, so views saved for the original
            // definition will match after loading.
            ViewTag = GaugeUtil.ReadViewTag(node);
            CacheBackground = C1.Framework.XmlUtil.Read(node, "cacheBackground", true);
            CacheForeground = C1.Framework.XmlUtil.Read(node, "cacheForeground", true);
            FramesPerSecond = C1.Framework.XmlUtil.Read(node, "framesPerSecond", 30.0);
            SupportsTransitionEffect = C1.Framework.XmlUtil.Read(node, "supportsTransitionEffect", false);
            // An absent attribute yields an empty string and restores AntiAlias. An unknown name
            // makes Enum.Parse throw ArgumentException.
            string sValue = C1.Framework.XmlUtil.Read(node, "textRenderingHint", string.Empty);
            if (sValue.Length > 0)
                TextRenderingHint = (TextRenderingHint)Enum.Parse(typeof(TextRenderingHint), sValue);
            else
                TextRenderingHint = TextRenderingHint.AntiAlias;
            UseAntiAliasing = C1.Framework.XmlUtil.Read(node, "useAntiAliasing", true);
            UsePixelOffset = C1.Framework.XmlUtil.Read(node, "usePixelOffset", false);
        }

        /// <summary>
        /// Each collection is cleared and rebuilt from its child nodes in document order. A missing
        /// section selects no nodes and leaves the collection empty.
        /// </summary>
        private void LoadElements(XmlNode node)
        {
            HotBrush.Load(C1.Framework.XmlUtil.GetSubNode(node, "hotBrush"));
            Viewport.Load(C1.Framework.XmlUtil.GetSubNode(node, "viewport"));
            Shadow.Load(C1.Framework.XmlUtil.GetSubNode(node, "shadow"));

            CommonBorders.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonBorders/commonBorder"))
            {
                // Each new item is added to its collection before its Load runs, so it already
                // belongs to the collection while it reads its settings.
                CommonBorder border = new CommonBorder();
                CommonBorders.Add(border);
                border.Load(sub);
            }

            CommonFillings.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonFillings/commonFilling"))
            {
                CommonFilling filling = new CommonFilling();
                CommonFillings.Add(filling);
                filling.Load(sub);
            }

            CommonFonts.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonFonts/commonFont"))
            {
                CommonFont font = new CommonFont();
                CommonFonts.Add(font);
                font.Load(sub);
            }

            CommonGradients.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonGradients/commonGradient"))
            {
                CommonGradient gradient = new CommonGradient();
                CommonGradients.Add(gradient);
                gradient.Load(sub);
            }

            CommonImages.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonImages/commonImage"))
            {
                CommonImage image = new CommonImage();
                CommonImages.Add(image);
                image.Load(sub);
            }

            CommonShadows.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonShadows/commonShadow"))
            {
                CommonShadow shadow = new CommonShadow();
                CommonShadows.Add(shadow);
                shadow.Load(sub);
            }

            CommonShapes.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonShapes/commonShape"))
            {
                CommonShape shape = new CommonShape();
                CommonShapes.Add(shape);
                shape.Load(sub);
            }

            // Common resources are rebuilt before the face shapes, cover shapes and gauges are
            // loaded.
            FaceShapes.ClearAndDispose();
            GaugeUtil.LoadShapes(node, FaceShapes, "faceShapes");

            CoverShapes.ClearAndDispose();
            GaugeUtil.LoadShapes(node, CoverShapes, "coverShapes");

            Gauges.ClearAndDispose();
            GaugeUtil.LoadGauges(node, Gauges, "gauges");
        }

        /// <summary>
        /// Attribute names and defaults here must stay in step with LoadAttributes and
        /// LoadViewAttributes.
        /// </summary>
        private void SaveAttributes(XmlWriter writer)
        {
            GaugeUtil.WriteViewTag(writer, ViewTag);

            C1.Framework.XmlUtil.Write(writer, "cacheBackground", CacheBackground, true);
            C1.Framework.XmlUtil.Write(writer, "cacheForeground", CacheForeground, true);
            C1.Framework.XmlUtil.Write(writer, "framesPerSecond", FramesPerSecond, 30.0);
            C1.Framework.XmlUtil.Write(writer, "supportsTransitionEffect", SupportsTransitionEffect, false);

            // Written only when it differs from AntiAlias, which mirrors the empty-string fallback
            // used when reading.
            if (TextRenderingHint != TextRenderingHint.AntiAlias)
                writer.WriteAttributeString("textRenderingHint", TextRenderingHint.ToString());

            C1.Framework.XmlUtil.Write(writer, "useAntiAliasing", UseAntiAliasing, true);
            C1.Framework.XmlUtil.Write(writer, "usePixelOffset", UsePixelOffset, false);
        }

        /// <summary>
        /// Each section is emitted only when its ShouldSerialize method returns true. An empty
        /// collection therefore writes no element, and loading that file clears the collection.
        /// </summary>
        private void SaveElements(XmlWriter writer)
        {
            if (ShouldSerializeHotBrush())
                HotBrush.Save(writer, "hotBrush");
            if (ShouldSerializeViewport())
                Viewport.Save(writer, "viewport");
            if (ShouldSerializeShadow())
                Shadow.Save(writer, "shadow");

            if (ShouldSerializeCommonBorders())
            {
                writer.WriteStartElement("commonBorders");
                foreach (CommonBorder shape in CommonBorders)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonFillings())
            {
                writer.WriteStartElement("commonFillings");
                foreach (CommonFilling shape in CommonFillings)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonFonts())
            {
                writer.WriteStartElement("commonFonts");
                foreach (CommonFont shape in CommonFonts)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonGradients())
            {
                writer.WriteStartElement("commonGradients");
                foreach (CommonGradient shape in CommonGradients)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonImages())
            {
                writer.WriteStartElement("commonImages");
                foreach (CommonImage shape in CommonImages)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonShadows())
            {
                writer.WriteStartElement("commonShadows");
                foreach (CommonShadow shape in CommonShadows)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonShapes())
            {
                writer.WriteStartElement("commonShapes");
                foreach (CommonShape shape in CommonShapes)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeFaceShapes())
            {
                writer.WriteStartElement("faceShapes");
                foreach (C1GaugeBaseShape shape in FaceShapes)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCoverShapes())
            {
                writer.WriteStartElement("coverShapes");
                foreach (C1GaugeBaseShape shape in CoverShapes)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeGauges())
            {
                writer.WriteStartElement("gauges");
                foreach (C1GaugeBase gauge in Gauges)
                    gauge.Save(writer);
                writer.WriteEndElement();
            }
        }
        #endregion Load/Save

        #region LoadView/SaveView
        /// <summary>
        /// The root must be a "gaugeContainerView" element whose view tag equals ViewTag; otherwise
        /// an XmlException is thrown and nothing is changed.
        /// </summary>
        internal void LoadView(XmlDocument doc)
        {
            XmlNode node = doc.SelectSingleNode("gaugeContainerView");
            if (node == null)
                throw new XmlException(Strings.Common.ContainerViewNotFound);
            if (GaugeUtil.ReadViewTag(node) != ViewTag)
                throw new XmlException(Strings.Common.ViewCreatedForOtherContainer);

            // When the host is sited, as it is in a designer, the change service is used to
            // announce each gauge that is modified, so the designer records the change.
            IComponentChangeService changeService = null;
            if (Site != null)
                changeService = (IComponentChangeService)Site.GetService(typeof(IComponentChangeService));

            BeginUpdate();
            try
            {
                LoadViewAttributes(node);
                LoadViewElements(node, changeService);
            }
            finally
            {
                EndUpdate();
            }
        }

        internal void SaveView(string fileName, Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;

                writer = XmlWriter.Create(fileName, settings);
                SaveView(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }
        internal void SaveView(Stream stream, Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;

                writer = XmlWriter.Create(stream, settings);
                SaveView(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }
        internal void SaveView(XmlWriter writer)
        {
            writer.WriteStartElement("gaugeContainerView");
            SaveViewAttributes(writer);
            SaveViewElements(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Same attribute set and defaults as LoadAttributes, except the view tag, which LoadView
        /// has already checked.
        /// </summary>
        private void LoadViewAttributes(XmlNode node)
        {
            CacheBackground = C1.Framework.XmlUtil.Read(node, "cacheBackground", true);
            CacheForeground = C1.Framework.XmlUtil.Read(node, "cacheForeground", true);
            FramesPerSecond = C1.Framework.XmlUtil.Read(node, "framesPerSecond", 30.0);
            SupportsTransitionEffect = C1.Framework.XmlUtil.Read(node, "supportsTransitionEffect", false);
            string sValue = C1.Framework.XmlUtil.Read(node, "textRenderingHint", string.Empty);
            if (sValue.Length > 0)
                TextRenderingHint = (TextRenderingHint)Enum.Parse(typeof(TextRenderingHint), sValue);
            else
                TextRenderingHint = TextRenderingHint.AntiAlias;
            UseAntiAliasing = C1.Framework.XmlUtil.Read(node, "useAntiAliasing", true);
            UsePixelOffset = C1.Framework.XmlUtil.Read(node, "usePixelOffset", false);
        }

        /// <summary>
        /// Container-level resources and shapes are replaced entirely. Gauges, however, are neither
        /// created nor removed: each gaugeView node is applied to the existing gauge with the same
        /// view tag.
        /// </summary>
        private void LoadViewElements(XmlNode node, IComponentChangeService changeService)
        {
            HotBrush.Load(C1.Framework.XmlUtil.GetSubNode(node, "hotBrush"));
            Viewport.Load(C1.Framework.XmlUtil.GetSubNode(node, "viewport"));
            Shadow.Load(C1.Framework.XmlUtil.GetSubNode(node, "shadow"));

            CommonBorders.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonBorders/commonBorder"))
            {
                CommonBorder border = new CommonBorder();
                CommonBorders.Add(border);
                border.Load(sub);
            }

            CommonFillings.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonFillings/commonFilling"))
            {
                CommonFilling filling = new CommonFilling();
                CommonFillings.Add(filling);
                filling.Load(sub);
            }

            CommonFonts.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonFonts/commonFont"))
            {
                CommonFont font = new CommonFont();
                CommonFonts.Add(font);
                font.Load(sub);
            }

            CommonGradients.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonGradients/commonGradient"))
            {
                CommonGradient gradient = new CommonGradient();
                CommonGradients.Add(gradient);
                gradient.Load(sub);
            }

            CommonImages.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonImages/commonImage"))
            {
                CommonImage image = new CommonImage();
                CommonImages.Add(image);
                image.Load(sub);
            }

            CommonShadows.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonShadows/commonShadow"))
            {
                CommonShadow shadow = new CommonShadow();
                CommonShadows.Add(shadow);
                shadow.Load(sub);
            }

            CommonShapes.ClearAndDispose();
            foreach (XmlNode sub in node.SelectNodes("commonShapes/commonShape"))
            {
                CommonShape shape = new CommonShape();
                CommonShapes.Add(shape);
                shape.Load(sub);
            }

            FaceShapes.ClearAndDispose();
            GaugeUtil.LoadShapes(node, FaceShapes, "faceShapes");

            CoverShapes.ClearAndDispose();
            GaugeUtil.LoadShapes(node, CoverShapes, "coverShapes");
			
            // A gaugeView whose tag matches no current gauge is skipped without error. Gauges with
            // no matching node keep their current appearance.
            foreach (XmlNode sub in node.SelectNodes("gauges/gaugeView"))
            {
                long viewTag = GaugeUtil.ReadViewTag(sub);
                C1GaugeBase gauge = Gauges.SearchByViewTag(viewTag);
                if (gauge != null)
                {
                    // OnComponentChanging and OnComponentChanged bracket each gauge's view load so
                    // the change service sees exactly one change per gauge.
                    if (changeService != null)
                        changeService.OnComponentChanging(gauge, null);
                    gauge.LoadViewAttributes(sub);
                    gauge.LoadViewElements(sub);
                    if (changeService != null)
                        changeService.OnComponentChanged(gauge, null, null, null);
                }
            }
        }

        /// <summary>
        /// Writes the view tag first, so LoadView can check that the view belongs to this
        /// container.
        /// </summary>
        private void SaveViewAttributes(XmlWriter writer)
        {
            GaugeUtil.WriteViewTag(writer, ViewTag);

            C1.Framework.XmlUtil.Write(writer, "cacheBackground", CacheBackground, true);
            C1.Framework.XmlUtil.Write(writer, "cacheForeground", CacheForeground, true);
            C1.Framework.XmlUtil.Write(writer, "framesPerSecond", FramesPerSecond, 30.0);
            C1.Framework.XmlUtil.Write(writer, "supportsTransitionEffect", SupportsTransitionEffect, false);

            if (TextRenderingHint != TextRenderingHint.AntiAlias)
                writer.WriteAttributeString("textRenderingHint", TextRenderingHint.ToString());

            C1.Framework.XmlUtil.Write(writer, "useAntiAliasing", UseAntiAliasing, true);
            C1.Framework.XmlUtil.Write(writer, "usePixelOffset", UsePixelOffset, false);
        }

        private void SaveViewElements(XmlWriter writer)
        {
            if (ShouldSerializeHotBrush())
                HotBrush.Save(writer, "hotBrush");
            if (ShouldSerializeViewport())
                Viewport.Save(writer, "viewport");
            if (ShouldSerializeShadow())
                Shadow.Save(writer, "shadow");

            if (ShouldSerializeCommonBorders())
            {
                writer.WriteStartElement("commonBorders");
                foreach (CommonBorder shape in CommonBorders)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonFillings())
            {
                writer.WriteStartElement("commonFillings");
                foreach (CommonFilling shape in CommonFillings)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonFonts())
            {
                writer.WriteStartElement("commonFonts");
                foreach (CommonFont shape in CommonFonts)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonGradients())
            {
                writer.WriteStartElement("commonGradients");
                foreach (CommonGradient shape in CommonGradients)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonImages())
            {
                writer.WriteStartElement("commonImages");
                foreach (CommonImage shape in CommonImages)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonShadows())
            {
                writer.WriteStartElement("commonShadows");
                foreach (CommonShadow shape in CommonShadows)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonShapes())
            {
                writer.WriteStartElement("commonShapes");
                foreach (CommonShape shape in CommonShapes)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeFaceShapes())
            {
                writer.WriteStartElement("faceShapes");
                foreach (C1GaugeBaseShape shape in FaceShapes)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            if (ShouldSerializeCoverShapes())
            {
                writer.WriteStartElement("coverShapes");
                foreach (C1GaugeBaseShape shape in CoverShapes)
                    shape.Save(writer);
                writer.WriteEndElement();
            }

            // Gauges write only their view parts here; LoadViewElements matches them back by view
            // tag.
            if (ShouldSerializeGauges())
            {
                writer.WriteStartElement("gauges");
                foreach (C1GaugeBase gauge in Gauges)
                    gauge.SaveView(writer);
                writer.WriteEndElement();
            }
        }
        #endregion LoadView/SaveView

        #region IGaugeElementOwner members
        /// <summary>
        /// The container is the root owner, so there is no gauge to return.
        /// </summary>
        C1GaugeBase IGaugeElementOwner.Gauge
        {
            get { return null; }
        }

        GaugeContainer IGaugeElementOwner.GaugeContainer
        {
            get { return this; }
        }

        void IGaugeElementOwner.Redraw(bool invalidateCache)
        {
            Redraw(invalidateCache);
        }
        #endregion IGaugeElementOwner members

        #region IFaceCoverOwner members
        bool IFaceCoverOwner.IsEnabled()
        {
            return _innerEnabled;
        }

        /// <summary>
        /// For each visible shape, the shape's viewport computes paint info relative to the
        /// container's current paint info (_cpi, updated by DrawGauges). Shapes whose info reports
        /// empty are not drawn.
        /// </summary>
        void IFaceCoverOwner.DrawFaceCover(Graphics g, ShapeCollection shapes)
        {
            // Copied before the loop so every shape's paint info is based on the current value of
            // K.
            _spi1.K = _cpi.K;
            foreach (C1GaugeBaseShape shape in shapes)
                if (shape.Visible)
                {
                    shape.Viewport.UpdatePaintInfo(_cpi, _spi1, shape.CenterPointX, shape.CenterPointY);
                    if (!_spi1.IsEmpty())
                        shape.DrawShape(g, _spi1);
                }
        }

        /// <summary>
        /// Container shapes are resolved against the container's own face and cover collections.
        /// </summary>
        Region IFaceCoverOwner.GetRegion(C1GaugeFilledShape shape, double scaleFactor)
        {
            return GetRegion(shape, scaleFactor);
        }

        C1GaugeFilledShape IFaceCoverOwner.GetShape(string shapeName)
        {
            // Looks in the face shapes and then the cover shapes, using the container's own
            // collections.
            return GaugeUtil.GetShape(shapeName, _faceShapes, _coverShapes);
        }

        /// <summary>
        /// These event forwarders require the host to be a C1Gauge; any other host makes the cast
        /// throw InvalidCastException.
        /// </summary>
        void IFaceCoverOwner.RaiseItemMouseEnter(object item)
        {
            ((C1Gauge)_host).RaiseItemMouseEnter(item);
        }

        void IFaceCoverOwner.RaiseItemMouseLeave(object item)
        {
            ((C1Gauge)_host).RaiseItemMouseLeave(item);
        }

        void IFaceCoverOwner.RaiseItemClick(object item)
        {
            ((C1Gauge)_host).RaiseItemClick(item);
        }

        void IFaceCoverOwner.RaiseItemDoubleClick(object item)
        {
            ((C1Gauge)_host).RaiseItemDoubleClick(item);
        }

        void IFaceCoverOwner.RaiseItemMouseMove(object item, MouseEventArgs e)
        {
            ((C1Gauge)_host).RaiseItemMouseMove(item, e);
        }

        void IFaceCoverOwner.RaiseItemMouseDown(object item, MouseEventArgs e)
        {
            ((C1Gauge)_host).RaiseItemMouseDown(item, e);
        }

        void IFaceCoverOwner.RaiseItemMouseUp(object item, MouseEventArgs e)
        {
            ((C1Gauge)_host).RaiseItemMouseUp(item, e);
        }

        void IFaceCoverOwner.RaiseItemStateChanged(object item)
        {
            ((C1Gauge)_host).RaiseItemStateChanged(item);
        }
        #endregion IFaceCoverOwner members

        #region Miscellaneous
        internal Font Font
        {
            get { return _host.Font; }
        }

        internal Color ForeColor
        {
            get { return _host.ForeColor; }
        }

        internal Color BackColor
        {
            get { return _host.BackColor; }
        }

        /// <summary>
        /// Null when the host is not an IComponent or has not been sited.
        /// </summary>
        internal ISite Site
        {
            get
            {
                IComponent component = _host as IComponent;
                if (component == null)
                    return null;
                return component.Site;
            }
        }

        /// <summary>
        /// Null when the host is not a Component.
        /// </summary>
        internal IContainer Container
        {
            get
            {
                Component component = _host as Component;
                if (component == null)
                    return null;
                return component.Container;
            }
        }

        internal object Host
        {
            get { return _host; }
        }

        internal IGaugeHitTestableItem HoveredItem
        {
            get { return _hoveredItem; }
            set { _hoveredItem = value; }
        }

        internal IGaugeHitTestableItem PressedItem
        {
            get { return _pressedItem; }
            set { _pressedItem = value; }
        }

        internal bool LeftButtonPressed
        {
            get { return _leftButtonPressed; }
            set { _leftButtonPressed = value; }
        }

        internal int DragPosX
        {
            get { return _dragPosX; }
            set { _dragPosX = value; }
        }

        internal int DragPosY
        {
            get { return _dragPosY; }
            set { _dragPosY = value; }
        }

        internal double ValueBeforeDragging
        {
            get { return _valueBeforeDragging; }
            set { _valueBeforeDragging = value; }
        }

        internal bool CheckDragging
        {
            get { return _checkDragging; }
            set { _checkDragging = value; }
        }

        internal bool DraggingMode
        {
            get { return _draggingMode; }
            set { _draggingMode = value; }
        }

        internal bool ControlEnabled
        {
            get { return _controlEnabled; }
            set { _controlEnabled = value; }
        }

        /// <summary>
        /// Only gauges that have no BindingContextInner of their own are notified; gauges with
        /// their own binding context keep it.
        /// </summary>
        internal BindingContext BindingContext
        {
            get { return _bc; }
            set
            {
                _bc = value;
                foreach (C1GaugeBase gauge in _gauges)
                    if (gauge.BindingContextInner == null)
                        gauge.OnBindingContextChanged();
            }
        }

        /// <summary>
        /// Turning initialization on cancels any running transition. Turning it off does not redraw
        /// by itself, so the caller has to request a redraw.
        /// </summary>
        internal bool Initializing
        {
            get { return _initializing; }
            set
            {
                if (_initializing != value)
                {
                    _initializing = value;
                    if (value)
                        ClearTransition();
                }
            }
        }

        /// <summary>
        /// True while initializing or inside BeginUpdate/EndUpdate; in either case Redraw does
        /// nothing.
        /// </summary>
        internal bool UpdatingSuppressed
        {
            get { return (_initializing || _updating > 0); }
        }

        internal ContainerPaintInfo ContainerInfo
        {
            get { return _cpi; }
        }
        #endregion Miscellaneous

        #region Public properties
        internal long ViewTag
        {
            get { return _viewTag; }
            set { _viewTag = value; }
        }

        internal GaugeCollection Gauges
        {
            get { return _gauges; }
        }
        /// <summary>
        /// The ShouldSerialize methods decide which sections SaveElements and SaveViewElements
        /// emit; collections are written only when they hold at least one item.
        /// </summary>
        internal bool ShouldSerializeGauges()
        {
            return _gauges.Count > 0;
        }

        internal ShapeCollection FaceShapes
        {
            get { return _faceShapes; }
        }
        internal bool ShouldSerializeFaceShapes()
        {
            return _faceShapes.Count > 0;
        }

        internal ShapeCollection CoverShapes
        {
            get { return _coverShapes; }
        }
        internal bool ShouldSerializeCoverShapes()
        {
            return _coverShapes.Count > 0;
        }

        internal CommonBorderCollection CommonBorders
        {
            get { return _commonBorders; }
        }
        internal bool ShouldSerializeCommonBorders()
        {
            return _commonBorders.Count > 0;
        }

        internal CommonFillingCollection CommonFillings
        {
            get { return _commonFillings; }
        }
        internal bool ShouldSerializeCommonFillings()
        {
            return _commonFillings.Count > 0;
        }

        internal CommonFontCollection CommonFonts
        {
            get { return _commonFonts; }
        }
        internal bool ShouldSerializeCommonFonts()
        {
            return _commonFonts.Count > 0;
        }

        internal CommonGradientCollection CommonGradients
        {
            get { return _commonGradients; }
        }
        internal bool ShouldSerializeCommonGradients()
        {
            return _commonGradients.Count > 0;
        }

        internal CommonImageCollection CommonImages
        {
            get { return _commonImages; }
        }
        internal bool ShouldSerializeCommonImages()
        {
            return _commonImages.Count > 0;
        }

        internal CommonShadowCollection CommonShadows
        {
            get { return _commonShadows; }
        }
        internal bool ShouldSerializeCommonShadows()
        {
            return _commonShadows.Count > 0;
        }

        internal CommonShapeCollection CommonShapes
        {
            get { return _commonShapes; }
        }
        internal bool ShouldSerializeCommonShapes()
        {
            return _commonShapes.Count > 0;
        }

        internal C1GaugeShadow Shadow
        {
            get { return _shadow; }
        }
        /// <summary>
        /// The single objects are written only when GaugeUtil.ShouldSerializeObject returns true
        /// for them.
        /// </summary>
        internal bool ShouldSerializeShadow()
        {
            return GaugeUtil.ShouldSerializeObject(_shadow);
        }

        internal C1GaugeViewport Viewport
        {
            get { return _viewport; }
        }
        internal bool ShouldSerializeViewport()
        {
            return GaugeUtil.ShouldSerializeObject(_viewport);
        }

        internal C1GaugeHotBrush HotBrush
        {
            get { return _hotBrush; }
        }
        internal bool ShouldSerializeHotBrush()
        {
            return GaugeUtil.ShouldSerializeObject(_hotBrush);
        }

        /// <summary>
        /// Turning caching off disposes the existing bitmap and its back spots at once. Turning it
        /// on builds nothing here; the next DrawGauges creates the cache.
        /// </summary>
        internal bool CacheBackground
        {
            get { return _cacheBackground; }
            set
            {
                _cacheBackground = value;
                if (!value && _backCache != null)
                {
                    _hotSpotList.ClearSpots(HotSpotListType.BackSpots);
                    _backCache.Dispose();
                    _backCache = null;
                }
            }
        }

        /// <summary>
        /// Same as CacheBackground, but for the foreground bitmap and its fore spots.
        /// </summary>
        internal bool CacheForeground
        {
            get { return _cacheForeground; }
            set
            {
                _cacheForeground = value;
                if (!value && _foreCache != null)
                {
                    _hotSpotList.ClearSpots(HotSpotListType.ForeSpots);
                    _foreCache.Dispose();
                    _foreCache = null;
                }
            }
        }

        internal bool InnerEnabled
        {
            get { return _innerEnabled; }
            set { _innerEnabled = true; }
        }

        internal HotSpotList HotSpotList
        {
            get { return _hotSpotList; }
        }

        /// <summary>
        /// A change only invalidates the host; no Redraw is requested, so the cached bitmaps remain
        /// valid. Assigning the same item does nothing.
        /// </summary>
        internal IGaugeHitTestableItem HotItem
        {
            get { return _hotItem; }
            set
            {
                if (_hotItem != value)
                {
                    _hotItem = value;
                    Control ctrl = _host as Control;
                    if (ctrl != null)
                        ctrl.Invalidate();
                }
            }
        }

        /// <summary>
        /// A change repaints with Redraw(true), because the cached bitmaps were drawn with the old
        /// setting. UseAntiAliasing and UsePixelOffset follow the same rule.
        /// </summary>
        internal TextRenderingHint TextRenderingHint
        {
            get { return _textRenderingHint; }
            set
            {
                if (_textRenderingHint != value)
                {
                    _textRenderingHint = value;
                    Redraw(true);
                }
            }
        }

        internal bool UseAntiAliasing
        {
            get { return _useAntiAliasing; }
            set
            {
                if (_useAntiAliasing != value)
                {
                    _useAntiAliasing = value;
                    Redraw(true);
                }
            }
        }

        internal bool UsePixelOffset
        {
            get { return _usePixelOffset; }
            set
            {
                if (_usePixelOffset != value)
                {
                    _usePixelOffset = value;
                    Redraw(true);
                }
            }
        }

        /// <summary>
        /// Only values strictly between 0 and 1000 are accepted; others are ignored silently. For
        /// example, 50 sets the timer interval to 1000 / 50 = 20 ms, while 0 or 1000 leaves the
        /// rate unchanged.
        /// </summary>
        internal double FramesPerSecond
        {
            get { return _framesPerSecond; }
            set
            {
                if (_framesPerSecond != value)
                    if (value > 0 && value < 1000)
                    {
                        _framesPerSecond = value;
                        if (_timer != null)
                            _timer.Interval = 1000.0 / value;
                    }
            }
        }

        /// <summary>
        /// Switching off cancels any transition, drops the last captured image and marks the cache
        /// invalid, so no stale image is used later.
        /// </summary>
        internal bool SupportsTransitionEffect
        {
            get { return _supportsTransitionEffect; }
            set
            {
                if (_supportsTransitionEffect != value)
                {
                    _supportsTransitionEffect = value;
                    if (!value)
                    {
                        ClearTransition();
                        if (_lastImage != null)
                        {
                            _lastImage.Dispose();
                            _lastImage = null;
                        }
                        _cacheIsValid = false;
                    }
                }
            }
        }

        internal bool TransitionInProgress
        {
            get { return _transitionInProgress; }
            set { _transitionInProgress = value; }
        }

        internal bool CacheIsValid
        {
            get { return _cacheIsValid; }
            set { _cacheIsValid = value; }
        }

        /// <summary>
        /// Both values are in DateTime ticks and are valid only while a transition started by
        /// EndUpdate(double) is in progress.
        /// </summary>
        internal double Duration
        {
            get { return _duration; }
        }

        internal double StartTick
        {
            get { return _startTick; }
        }

        internal Bitmap LastImage
        {
            get { return _lastImage; }
            set { _lastImage = value; }
        }

        internal int[] PixelsFrom
        {
            get { return _pixelsFrom; }
            set { _pixelsFrom = value; }
        }

        internal int[] PixelsTo
        {
            get { return _pixelsTo; }
            set { _pixelsTo = value; }
        }

        internal bool LastImageOpaque
        {
            get { return _lastImageOpaque; }
            set { _lastImageOpaque = value; }
        }

        internal bool NextImageOpaque
        {
            get { return _nextImageOpaque; }
            set { _nextImageOpaque = value; }
        }
        #endregion Public properties

        #region Update suppression
        /// <summary>
        /// Every call must be matched by one EndUpdate. Starting an update also cancels any
        /// transition in progress.
        /// </summary>
        internal void BeginUpdate()
        {
            _updating++;
            ClearTransition();
        }

        /// <summary>
        /// Walks the counter down. For example, after two BeginUpdate calls (_updating = 2) the
        /// first EndUpdate leaves 1 and returns, and the second sets 0 and calls Redraw(true). An
        /// extra EndUpdate at 0 does nothing.
        /// </summary>
        internal void EndUpdate()
        {
            if (_updating > 1)
            {
                _updating--;
                return;
            }
            if (_updating == 0)
                return;
            _updating = 0;
            Redraw(true);
        }

        /// <summary>
        /// EndUpdate for animations. Duration is in ms.
        /// </summary>
        internal void EndUpdate(double duration)
        {
            // Same counting as EndUpdate(), but may start an animated transition once the final
            // redraw has been requested.
            if (_updating > 1)
            {
                _updating--;
                return;
            }
            if (_updating == 0)
                return;
            _updating = 0;
            Redraw(true);
            // _waiting is true here only when the timer exists, because Redraw sets it only in
            // that case. The transition starts only if it lasts longer than one frame: at 30 fps
            // the frame is 33.3 ms, so 100 ms starts one and 20 ms does not.
            if (_supportsTransitionEffect && _waiting && 1000.0 / _framesPerSecond < duration)
            {
                _transitionInProgress = true;
                _startTick = Convert.ToDouble(DateTime.UtcNow.Ticks);
                // Converted to ticks to match StartTick: 100 ms becomes 100 × 10,000 = 1,000,000
                // ticks.
                _duration = duration * TimeSpan.TicksPerMillisecond;
            }
        }
        #endregion Update suppression

        #region Changing item state
        /// <summary>
        /// With no redraw pending and no forcing, the state-changed event fires at once. Otherwise
        /// the item is queued once; a second request for the same item is dropped, and the first
        /// owner is kept.
        /// </summary>
        internal void AppendToStateList(IFaceCoverOwner owner, IGaugeHitTestableItem item, bool forced)
        {
            if (!_waiting && !forced)
            {
                owner.RaiseItemStateChanged(item);
                return;
            }
            List<WaitingItem> stateList = _stateList;
            for (int i = 0; i < stateList.Count; i++)
            {
                if (stateList[i].Item == item)
                    return;
            }
            stateList.Add(new WaitingItem(owner, item));
        }

        /// <summary>
        /// Does nothing while a redraw is still pending. The queue is copied and cleared before
        /// firing, so handlers can queue new items without changing the list being iterated.
        /// </summary>
        internal void CheckStateList()
        {
            int cnt = _stateList.Count;
            if (cnt > 0 && !_waiting)
            {
                WaitingItem[] arr = new WaitingItem[cnt];
                _stateList.CopyTo(arr);
                _stateList.Clear();
                for (int i = 0; i < cnt; i++)
                    arr[i].FireEvent(this);
            }
        }
        #endregion Changing item state

        #region Processing of enabled gauges
        /// <summary>
        /// Adds the gauge only if it is not already queued, so each gauge is notified at most once
        /// per CheckEnabled.
        /// </summary>
        internal void AppendToEnabledGauges(C1GaugeBase gauge)
        {
            List<C1GaugeBase> gauges = _enabledGauges;
            for (int i = 0; i < gauges.Count; i++)
                if (gauges[i] == gauge)
                    return;
            gauges.Add(gauge);
        }

        internal void RemoveFromEnabledGauges(C1GaugeBase gauge)
        {
            List<C1GaugeBase> gauges = _enabledGauges;
            for (int i = 0; i < gauges.Count; i++)
                if (gauges[i] == gauge)
                {
                    gauges.RemoveAt(i);
                    return;
                }
        }

        internal void ClearEnabledGauges()
        {
            _enabledGauges.Clear();
        }

        /// <summary>
        /// If the control-wide flag is set, one container-wide notification replaces all per-gauge
        /// ones and the queue is discarded. Otherwise the queued gauges are snapshotted and cleared
        /// before each is notified, so notifications may queue gauges again safely.
        /// </summary>
        internal void CheckEnabled()
        {
            if (_controlEnabled)
            {
                _controlEnabled = false;
                _enabledGauges.Clear();
                _hotSpotList.OnEnabledChanged();
            }
            else
            {
                int cnt = _enabledGauges.Count;
                C1GaugeBase[] arr = new C1GaugeBase[cnt];
                _enabledGauges.CopyTo(arr);
                _enabledGauges.Clear();
                for (int i = 0; i < cnt; i++)
                    _hotSpotList.OnEnabledChanged(arr[i]);
            }
        }
        #endregion Processing of enabled gauges

        /// <summary>
        /// Reloads from XmlUtil.EmptyNode through LoadDirect, so every attribute takes its default
        /// from LoadAttributes and every collection is rebuilt from what that node holds.
        /// </summary>
        internal void Reset()
        {
            LoadDirect(C1.Framework.XmlUtil.EmptyNode);
        }

        #region Clipping support
        /// <summary>
        /// Applies each clipping in order to the Graphics, combining its shape's region with the
        /// current clip. The clip in effect before the first change is saved, and ResetClipping
        /// must run before the next UpdateClipping, because this method overwrites _storedRegion on
        /// entry.
        /// </summary>
        internal void UpdateClipping(Graphics g, IFaceCoverOwner owner, C1GaugeFilledShape item, ClippingCollection clippings)
        {
            _storedRegion = null;
            foreach (C1GaugeClipping clipping in clippings)
            {
                if (clipping.Operation == C1GaugeClipOperation.None)
                    continue;
                C1GaugeFilledShape shape;
                string shapeName = clipping.ShapeName;
                // An empty shape name means the clipping uses the item being drawn; otherwise the
                // owner resolves the name.
                if (shapeName.Length > 0)
                    shape = owner.GetShape(shapeName);
                else
                    shape = item;
                Region rgn = null;
                // If the owner cannot resolve the name and the owner is not the container itself,
                // the container's own face and cover shapes are searched next.
                if (shape != null)
                    rgn = owner.GetRegion(shape, clipping.ScaleFactor);
                else if (this != owner && shapeName.Length > 0)
                {
                    shape = GaugeUtil.GetShape(shapeName, _faceShapes, _coverShapes);
                    if (shape != null)
                        rgn = GetRegion(shape, clipping.ScaleFactor);
                }
                if (rgn != null)
                {
                    // Saved only once per call. Graphics.Clip returns a new Region, so later
                    // SetClip calls do not change the saved copy.
                    if (_storedRegion == null)
                        _storedRegion = g.Clip;
                    // Intersect is also used for the Intersect operation and for any operation not
                    // listed in the switch.
                    CombineMode cm = CombineMode.Intersect;
                    switch (clipping.Operation)
                    {
                        case C1GaugeClipOperation.Exclude:
                            cm = CombineMode.Exclude;
                            break;
                        case C1GaugeClipOperation.Replace:
                            cm = CombineMode.Replace;
                            break;
                        case C1GaugeClipOperation.Union:
                            cm = CombineMode.Union;
                            break;
                        case C1GaugeClipOperation.Xor:
                            cm = CombineMode.Xor;
                            break;
                        case C1GaugeClipOperation.Complement:
                            cm = CombineMode.Complement;
                            break;
                    }
                    g.SetClip(rgn, cm);
                    // SetClip keeps its own copy of the clip, so the region can be disposed right
                    // away.
                    rgn.Dispose();
                }
            }
        }

        /// <summary>
        /// Computes paint info for the shape in the scratch _spi2 and returns null when that info
        /// reports empty, so the caller adds no clip.
        /// </summary>
        private Region GetRegion(C1GaugeFilledShape shape, double scaleFactor)
        {
            _spi2.K = _cpi.K;
            shape.Viewport.UpdatePaintInfo(_cpi, _spi2, shape.CenterPointX, shape.CenterPointY);
            Region rgn = null;
            if (!_spi2.IsEmpty())
                rgn = shape.GetRegion(_spi2, scaleFactor);
            return rgn;
        }

        /// <summary>
        /// Does nothing if UpdateClipping saved no clip, for example when every clipping was None
        /// or produced no region.
        /// </summary>
        internal void ResetClipping(Graphics g)
        {
            if (_storedRegion != null)
            {
                g.SetClip(_storedRegion, CombineMode.Replace);
                _storedRegion.Dispose();
                _storedRegion = null;
            }
        }
        #endregion Clipping support

        #region Rendering support
        /// <summary>
        /// Stops a running transition and drops both pixel buffers; LastImage is kept.
        /// </summary>
        internal void ClearTransition()
        {
            if (_transitionInProgress)
            {
                _transitionInProgress = false;
                _pixelsFrom = null;
                _pixelsTo = null;
            }
        }

        /// <summary>
        /// Redraw(true) only sets _waiting when the timer exists. Here the pending request is
        /// consumed and the host is invalidated now instead of at the next tick. When updates are
        /// suppressed, Redraw has already cleared _waiting, so nothing is invalidated.
        /// </summary>
        internal void RedrawImmediately()
        {
            Redraw(true);
            if (_waiting)
            {
                _waiting = false;
                _cacheIsValid = false;
                _host.Invalidate();
            }
        }

        /// <summary>
        /// _waiting is cleared first, so a call made while updates are suppressed leaves nothing
        /// pending; the closing EndUpdate redraws instead.
        /// </summary>
        internal void Redraw(bool invalidateCache)
        {
            _waiting = false;
            if ((_initializing || _updating > 0))
                return;

            // Dropping the cache bitmaps forces DrawGauges to render them again; each cache's hot
            // spots go with it.
            if (invalidateCache)
            {
                if (_backCache != null)
                {
                    _hotSpotList.ClearSpots(HotSpotListType.BackSpots);
                    _backCache.Dispose();
                    _backCache = null;
                }
                if (_foreCache != null)
                {
                    _hotSpotList.ClearSpots(HotSpotListType.ForeSpots);
                    _foreCache.Dispose();
                    _foreCache = null;
                }
            }
            ClearTransition();

            // With a timer, only the flag is set, so many calls inside one frame produce a single
            // Invalidate on the next tick. For example, ten value changes within 33 ms at 30 fps
            // cause one repaint. Without a timer, the host is invalidated at once.
            if( _timer != null )
            {
                _waiting = true;
                return;
            }
            _cacheIsValid = false;
            _host.Invalidate();
        }

        /// <summary>
        /// Consumes a pending redraw and marks the cache invalid. A running transition is cancelled
        /// only if its target pixels have already been captured; one that has not captured them
        /// keeps running.
        /// </summary>
        internal bool CheckWaiting()
        {
            if (_waiting)
            {
                _cacheIsValid = false;
                if (_transitionInProgress && _pixelsTo != null)
                {
                    _transitionInProgress = false;
                    _pixelsFrom = null;
                    _pixelsTo = null;
                }
                _waiting = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Invalidates when a redraw was pending or a transition is animating. The pending flag is
        /// consumed even while updates are suppressed; the later EndUpdate requests its own redraw.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (CheckWaiting() || _transitionInProgress)
            {
                if (0 == _updating && !_initializing)
                    _host.Invalidate();
            }
        }
        #endregion Rendering support

        #region Drawing
        /// <summary>
        /// This overload starts at the origin and does not clear or paint a background; the other
        /// two clear with BackColor and draw the optional image.
        /// </summary>
        internal void Render(Graphics g,
            int width, int height,
            bool suppressCaching)
        {
            DrawGauges(g, 0, 0, width, height, suppressCaching, false, null, C1GaugeImageLayout.None);
        }

        internal void Render(
            Graphics g,
            int width, int height,
            bool suppressCaching,
            Image backgroundImage, C1GaugeImageLayout imageLayout)
        {
            DrawGauges(g, 0, 0, width, height, suppressCaching, true,
                backgroundImage, imageLayout);
        }

        internal void Render(
            Graphics g,
            int x, int y, int width, int height,
            bool suppressCaching,
            Image backgroundImage, C1GaugeImageLayout imageLayout)
        {
            DrawGauges(g, x, y, width, height, suppressCaching, true,
                backgroundImage, imageLayout);
        }

        /// <summary>
        /// Draws nothing when the hot item has no recorded spot, including when there is no hot
        /// item.
        /// </summary>
        internal void PaintHotItem(Graphics g)
        {
            HitTestSpot spot = _hotSpotList.FindItemSpot(_hotItem);
            if (spot != null)
            {
                #region Draw HotRegion
                C1GaugeHotBrush hotBrush = _hotBrush;
                Color color1 = hotBrush.Color1;
                Color color2 = hotBrush.Color2;
                // Opacity is mapped to an alpha rounded to the nearest integer: 0.5 gives
                // (int)(127.5 + 0.5) = 128. Both hatch colors get the same alpha.
                if (hotBrush.Opacity < 1)
                {
                    int alpha = (int)(hotBrush.Opacity * 255 + 0.5);
                    color1 = Color.FromArgb(alpha, color1);
                    color2 = Color.FromArgb(alpha, color2);
                }

                Brush brush = new HatchBrush((HatchStyle)hotBrush.HatchStyle, color1, color2);
                g.FillRegion(brush, spot.Region);
                brush.Dispose();
                #endregion Draw HotRegion
            }
        }

        /// <summary>
        /// Builds the ordered draw lists, then paints them with the requested caching. Hot spots
        /// are recorded into the live list or into the back and fore lists that belong to each
        /// cache bitmap.
        /// </summary>
        private void DrawGauges(Graphics g,
            int x, int y, int width, int height,
            bool suppressCaching, bool paintBackground,
            Image backgroundImage, C1GaugeImageLayout imageLayout)
        {
            // With suppressCaching, neither cache bitmap is read or written on this call, and
            // everything is drawn straight to g.
            bool cacheBackground = !suppressCaching && CacheBackground;
            bool cacheForeground = !suppressCaching && CacheForeground;

            // The container paint info is recomputed for this size, and the live spots are cleared
            // because they are recorded again during this paint.
            _cpi.Update(width, height, _viewport);
            _hotSpotList.ClearSpots(HotSpotListType.Spots);

            // When the host is not a Control, the container counts as enabled.
            _innerEnabled = true;
            Control host = _host as Control;
            if (host != null)
                _innerEnabled = host.Enabled;

            // backItems feed the background cache, frontItems are drawn on every paint (with a
            // cacheable tail), and tempList collects runs of items that report HasShadow.
            List<C1GaugeBase> enabledGauges = new List<C1GaugeBase>();
            List<IRenderableItem> backItems = new List<IRenderableItem>();
            List<IRenderableItem> frontItems = new List<IRenderableItem>();
            List<IRenderableItem> tempList = new List<IRenderableItem>();

            bool hasShadow = false;
            // items points at the list being filled. It starts at backItems when background
            // caching is on and switches for good to frontItems at the split described below.
            List<IRenderableItem> items = frontItems;
            bool isBackItems = false;
            if (cacheBackground)
            {
                items = backItems;
                isBackItems = true;
            }

            // Container face shapes go first, making them the lowest layer.
            if (HasVisibleShapes(FaceShapes))
                items.Add(FaceShapes);

            #region Build draw list
            // First pass: every gauge's InnerEnabled is reset. Visible gauges with non-empty paint
            // info become the enabled gauges, and those whose face is not FaceAhead add their
            // faces now, beneath every decorator.
            foreach (C1GaugeBase gauge in Gauges)
            {
                gauge.InnerEnabled = false;
                if (gauge.Visible)
                {
                    gauge.PaintInfo.Update();
                    if (!gauge.PaintInfo.IsEmpty())
                    {
                        enabledGauges.Add(gauge);
                        gauge.HasMutable = false;
                        if( !gauge.FaceAhead && HasVisibleShapes(gauge.FaceShapes) )
                            items.Add(gauge.FaceShapes);
                    }
                }
            }

            // Second pass: a FaceAhead face is added right before its own gauge's decorators,
            // above earlier gauges' decorators.
            foreach (C1GaugeBase gauge in enabledGauges)
            {
                gauge.InnerEnabled = gauge.Enabled && _innerEnabled;
                if (gauge.FaceAhead && HasVisibleShapes(gauge.FaceShapes))
                    items.Add(gauge.FaceShapes);

                foreach (C1GaugeDecorator decorator in gauge.Decorators)
                    if (decorator.Visible)
                    {
                        // The first visible decorator of a SlidingScale gauge, or one that reports
                        // IsBound, ends the background part. It and every later item go to
                        // frontItems and are drawn on every paint; hasShadow records that this
                        // split happened.
                        if (isBackItems)
                            if (gauge.SlidingScale || decorator.IsBound())
                            {
                                items = frontItems;
                                hasShadow = true;
                                isBackItems = false;
                            }
                        // After the split, a gauge with a decorator in sequence is marked
                        // HasMutable, which triggers SaveLMs/LoadLMs around the background cache
                        // below.
                        if (hasShadow && decorator.IsInSequence())
                            gauge.HasMutable = true;
                        items.Add(decorator);
                    }
            }
            // If no item ended up before the split, there is nothing to cache, so the background
            // is drawn directly.
            if (backItems.Count == 0)
                cacheBackground = false;

            // The current time in seconds, or NaN without a timer, is passed to each pointer. A
            // pointer that reports true keeps _waiting set, so the timer repaints again next tick
            // and the animation continues.
            double now = double.NaN;
            if (_timer != null)
                now = Convert.ToDouble(DateTime.UtcNow.Ticks) / TimeSpan.TicksPerSecond;

            // Gauges are walked in reverse, so the pointers, caps and covers of later gauges are
            // drawn beneath those of earlier gauges. Within a gauge the order is: cap behind
            // pointers, extra pointers, main pointer, cap in front, cover shapes.
            for (int i = enabledGauges.Count - 1; i >= 0; i--)
            {
                C1GaugeBase gauge = enabledGauges[i];

                C1GaugeCap cap = null;
                if (gauge is C1RadialGauge)
                {
                    cap = ((C1RadialGauge)gauge).Cap;
                    if (cap.Visible && cap.BehindPointers)
                        frontItems.Add(cap);
                }
                C1GaugePointer pointer;
                for (int j = 0; j < gauge.MorePointers.Count; j++)
                {
                    pointer = gauge.MorePointers[j];
                    _waiting |= pointer.UpdateTempValue(now);
                    if (pointer.Visible)
                        frontItems.Add(pointer);
                }
                pointer = gauge.Pointer;
                _waiting |= pointer.UpdateTempValue(now);
                if (pointer.Visible)
                    frontItems.Add(pointer);
                if (cap != null && cap.Visible && !cap.BehindPointers)
                    frontItems.Add(cap);
                if (HasVisibleShapes(gauge.CoverShapes))
                    frontItems.Add(gauge.CoverShapes);
            }
            // Container cover shapes are added last, making them the topmost layer.
            if (HasVisibleShapes(CoverShapes))
                frontItems.Add(CoverShapes);
            #endregion Build draw list

            #region Count foreground items
            // Only the trailing run of ShapeCollections can be cached, and foreItemsCount becomes
            // the start of that run. For [decorator, pointer, gauge covers, container covers], i =
            // 3 and i = 2 are shapes and i = 1 breaks, leaving 2, so items 2 and 3 are cached. If
            // the last item is not a shape, foreground caching is off.
            int foreItemsCount = frontItems.Count;

            if (cacheForeground)
            {
                cacheForeground = false;
                // find index of first shape for caching
                for (int i = foreItemsCount - 1; i >= 0; i--)
                {
                    if (!(frontItems[i] is ShapeCollection))
                        break;
                    foreItemsCount = i;
                    cacheForeground = true;
                }
            }
            #endregion Count foreground items

            // The caller's settings are saved here and restored in the finally block.
            TextRenderingHint trh = g.TextRenderingHint;
            SmoothingMode sm = g.SmoothingMode;
            PixelOffsetMode pom = g.PixelOffsetMode;

            try
            {
                g.TextRenderingHint = TextRenderingHint;
                g.SmoothingMode = UseAntiAliasing ? SmoothingMode.AntiAlias : SmoothingMode.None;
                g.PixelOffsetMode = UsePixelOffset ? PixelOffsetMode.HighQuality : PixelOffsetMode.None;

                #region Draw items
                _hotSpotList.SwitchTo(HotSpotListType.Spots);
                Graphics g2 = g;
                // A cache that already exists is only drawn (g2 becomes null, so nothing is
                // rendered). A new cache is a width × height premultiplied ARGB bitmap that copies
                // g's rendering settings, so it looks the same as direct drawing.
                if (cacheBackground)
                {
                    if (_backCache != null)
                        g2 = null;
                    else
                    {
                        _backCache = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                        g2 = Graphics.FromImage(_backCache);
                        g2.TextRenderingHint = g.TextRenderingHint;
                        g2.SmoothingMode = g.SmoothingMode;
                        g2.PixelOffsetMode = g.PixelOffsetMode;
                    }
                }
                // The background goes into the new cache, or into g when not caching. A reused
                // cache already contains it.
                if (g2 != null)
                {
                    if (paintBackground)
                    {
                        g2.Clear(BackColor);
                        if (backgroundImage != null)
                            DrawBackImage(g2, x, y, width, height, backgroundImage, imageLayout);
                    }
                }

                // Without a container shadow, each list is rendered once per item.
                if (!Shadow.Visible)
                {
                    if (cacheBackground)
                    {
                        if (g2 != null)
                        {
                            _hotSpotList.SwitchTo(HotSpotListType.BackSpots);
                            foreach (IRenderableItem item in backItems)
                                item.Render(g2, false);
                            _hotSpotList.SwitchTo(HotSpotListType.Spots);

                            // While the cache is being built, HasMutable gauges save their state
                            // after the back items are drawn. On every paint, LoadLMs(true)
                            // restores that state, because back items are not rendered again when
                            // the cache is reused.
                            if (hasShadow)
                                foreach (C1GaugeBase gauge in enabledGauges)
                                    if (gauge.HasMutable)
                                        gauge.SaveLMs(true);
                            g2.Dispose();
                        }
                        g.DrawImage(_backCache, x, y);
                        // The cached back spots join the live list so hit testing covers items
                        // drawn from the bitmap.
                        _hotSpotList.AppendBackSpots();
                        if (hasShadow)
                            foreach (C1GaugeBase gauge in enabledGauges)
                                if (gauge.HasMutable)
                                    gauge.LoadLMs(true);
                    }
                    // Only items before the cacheable tail are drawn here; the tail comes from the
                    // foreground cache.
                    for (int i = 0; i < foreItemsCount; i++)
                        frontItems[i].Render(g, false);
                }
                else if (!cacheBackground)
                {
                    // Each run of consecutive items that report HasShadow is rendered with true as
                    // it is met, then again with false through RenderShaded when a plain item or
                    // the end of the list closes the run.
                    bool changed = false;
                    for (int i = 0; i < foreItemsCount; i++)
                    {
                        IRenderableItem item = frontItems[i];
                        if (item.HasShadow())
                        {
                            C1GaugeDecorator decorator = item as C1GaugeDecorator;
                            // The first in-sequence decorator of a gauge in a run sets
                            // ScaleInterim and saves the gauge's state before its first render.
                            // RenderShaded then restores that state before the second pass, so
                            // both passes start from the same state.
                            if (decorator != null)
                                if (!decorator.Owner.ScaleInterim && decorator.IsInSequence())
                                {
                                    decorator.Owner.ScaleInterim = true;
                                    decorator.Owner.SaveLMs(false);
                                    changed = true;
                                }
                            tempList.Add(item);
                            item.Render(g, true);
                        }
                        else
                        {
                            if (tempList.Count > 0)
                            {
                                if (!changed)
                                    RenderShaded(g, tempList);
                                else
                                {
                                    RenderShaded(g, tempList, enabledGauges);
                                    changed = false;
                                }
                            }
                            item.Render(g, false);
                        }
                    }
                    // Flushes a run that reaches the end of the list.
                    if (tempList.Count > 0)
                    {
                        if (!changed)
                            RenderShaded(g, tempList);
                        else
                            RenderShaded(g, tempList, enabledGauges);
                    }
                }
                else
                {
                    bool changed = false;
                    if (g2 != null)
                    {
                        _hotSpotList.SwitchTo(HotSpotListType.BackSpots);
                        foreach (IRenderableItem item in backItems)
                        {
                            if (item.HasShadow())
                            {
                                C1GaugeDecorator decorator = item as C1GaugeDecorator;
                                if (decorator != null)
                                    if (!decorator.Owner.ScaleInterim && decorator.IsInSequence())
                                    {
                                        decorator.Owner.ScaleInterim = true;
                                        decorator.Owner.SaveLMs(false);
                                        changed = true;
                                    }
                                tempList.Add(item);
                                item.Render(g2, true);
                            }
                            else
                            {
                                if (tempList.Count > 0)
                                {
                                    if (!changed)
                                        RenderShaded(g2, tempList);
                                    else
                                    {
                                        RenderShaded(g2, tempList, enabledGauges);
                                        changed = false;
                                    }
                                }
                                item.Render(g2, false);
                            }
                        }
                        if (tempList.Count > 0)
                        {
                            if (!changed)
                                RenderShaded(g2, tempList);
                            else
                            {
                                RenderShaded(g2, tempList, enabledGauges);
                                changed = false;
                            }
                        }

                        _hotSpotList.SwitchTo(HotSpotListType.Spots);
                        // Same save-after-build and restore-every-paint pairing as in the branch
                        // without a shadow.
                        if (hasShadow)
                            foreach (C1GaugeBase gauge in enabledGauges)
                                if (gauge.HasMutable)
                                    gauge.SaveLMs(true);
                        g2.Dispose();
                    }
                    g.DrawImage(_backCache, x, y);
                    _hotSpotList.AppendBackSpots();
                    if (hasShadow)
                        foreach (C1GaugeBase gauge in enabledGauges)
                            if (gauge.HasMutable)
                                gauge.LoadLMs(true);

                    for (int i = 0; i < foreItemsCount; i++)
                    {
                        IRenderableItem item = frontItems[i];
                        if (item.HasShadow())
                        {
                            C1GaugeDecorator decorator = item as C1GaugeDecorator;
                            if (decorator != null)
                                if (!decorator.Owner.ScaleInterim && decorator.IsInSequence())
                                {
                                    decorator.Owner.ScaleInterim = true;
                                    decorator.Owner.SaveLMs(false);
                                    changed = true;
                                }
                            tempList.Add(item);
                            item.Render(g, true);
                        }
                        else
                        {
                            if (tempList.Count > 0)
                            {
                                if (!changed)
                                    RenderShaded(g, tempList);
                                else
                                {
                                    RenderShaded(g, tempList, enabledGauges);
                                    changed = false;
                                }
                            }
                            item.Render(g, false);
                        }
                    }
                    if (tempList.Count > 0)
                    {
                        if (!changed)
                            RenderShaded(g, tempList);
                        else
                            RenderShaded(g, tempList, enabledGauges);
                    }
                }
                #endregion Draw items

                #region Draw foreground items
                // The foreground tail is rendered once into its bitmap, recording fore spots, and
                // the bitmap is drawn on every paint. The cache is rebuilt only after Redraw(true)
                // or CacheForeground has disposed it.
                if (cacheForeground)
                {
                    if (_foreCache == null)
                    {
                        _foreCache = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                        g2 = Graphics.FromImage(_foreCache);
                        g2.TextRenderingHint = g.TextRenderingHint;
                        g2.SmoothingMode = g.SmoothingMode;
                        g2.PixelOffsetMode = g.PixelOffsetMode;

                        _hotSpotList.SwitchTo(HotSpotListType.ForeSpots);
                        for (int i = foreItemsCount; i < frontItems.Count; i++)
                            frontItems[i].Render(g2, false);
                        _hotSpotList.SwitchTo(HotSpotListType.Spots);
                        g2.Dispose();
                    }
                    g.DrawImage(_foreCache, x, y);
                    _hotSpotList.AppendForeSpots();
                }
                #endregion Draw foreground items
            }
            finally
            {
                // Runs even when drawing throws: hot-spot recording is switched off and the
                // caller's Graphics settings are restored.
                _hotSpotList.SwitchTo(HotSpotListType.None);
                g.TextRenderingHint = trh;
                g.SmoothingMode = sm;
                g.PixelOffsetMode = pom;
            }
        }
        #endregion Drawing

        #region Static helpers
        /// <summary>
        /// False for an empty collection or when every shape is hidden.
        /// </summary>
        private static bool HasVisibleShapes(ShapeCollection shapes)
        {
            bool result = false;
            for (int i = 0; i < shapes.Count; i++)
                if (shapes[i].Visible)
                {
                    result = true;
                    break;
                }
            return result;
        }

        /// <summary>
        /// Restores every gauge marked ScaleInterim to the state saved before the first pass and
        /// clears the mark, then does the second pass.
        /// </summary>
        private static void RenderShaded(Graphics g, List<IRenderableItem> shadedItems, List<C1GaugeBase> gauges)
        {
            foreach (C1GaugeBase gauge in gauges)
                if (gauge.ScaleInterim)
                {
                    gauge.ScaleInterim = false;
                    gauge.LoadLMs(false);
                }
            RenderShaded(g, shadedItems);
        }

        /// <summary>
        /// Renders each collected item with false and empties the list so it can gather the next
        /// run.
        /// </summary>
        private static void RenderShaded(Graphics g, List<IRenderableItem> shadedItems)
        {
            foreach (IRenderableItem item in shadedItems)
                item.Render(g, false);
            shadedItems.Clear();
        }

        /// <summary>
        /// Draws the background image into the x, y, w, h rectangle according to the layout.
        /// </summary>
        private static void DrawBackImage(Graphics g, int x, int y, int w, int h, Image backgroundImage, C1GaugeImageLayout imageLayout)
        {
            Rectangle destRect = new Rectangle(x, y, w, h);
            switch (imageLayout)
            {
                // Layout values not listed here draw nothing.
                default:
                    break;

                // None: a part at most the size of the target is drawn, 1:1, from the image's
                // top-left. The source origin used is 0, 0.
                case C1GaugeImageLayout.None:
                    // For example, a 300×200 image in a 250×250 target becomes a 250×200
                    // destination drawn from source (0, 0, 250, 200).
                    w = backgroundImage.Width;
                    h = backgroundImage.Height;
                    if (w < destRect.Width)
                        destRect.Width = w;
                    else
                        w = destRect.Width;
                    if (h < destRect.Height)
                        destRect.Height = h;
                    else
                        h = destRect.Height;
                    g.DrawImage(backgroundImage, destRect, 0, 0, w, h, GraphicsUnit.Pixel);
                    break;

                // On each axis, a smaller image is centred in the target and a larger one is
                // cropped around its middle. For example, a 100×400 image in 300×200 moves the
                // destination right by 100 with width 100, and takes source rows 100 to 300.
                case C1GaugeImageLayout.Center:
                    int x2 = 0;
                    int y2 = 0;
                    w = backgroundImage.Width;
                    h = backgroundImage.Height;
                    if (w < destRect.Width)
                    {
                        destRect.X += (destRect.Width - w) / 2;
                        destRect.Width = w;
                    }
                    else
                    {
                        x2 = (w - destRect.Width) / 2;
                        w = destRect.Width;
                    }
                    if (h < destRect.Height)
                    {
                        destRect.Y += (destRect.Height - h) / 2;
                        destRect.Height = h;
                    }
                    else
                    {
                        y2 = (h - destRect.Height) / 2;
                        h = destRect.Height;
                    }
                    g.DrawImage(backgroundImage, destRect, x2, y2, w, h, GraphicsUnit.Pixel);
                    break;

                case C1GaugeImageLayout.Stretch:
                    g.DrawImage(backgroundImage, destRect);
                    break;

                case C1GaugeImageLayout.Tile:
                    // The brush has no transform, so the tile grid starts at the graphics origin;
                    // only the target rectangle is filled.
                    TextureBrush brush = new TextureBrush(backgroundImage, WrapMode.Tile);
                    g.FillRectangle(brush, x, y, w, h);
                    brush.Dispose();
                    break;

                // Keeps the aspect ratio and centres the image on the axis with room to spare. For
                // example, a 400×200 image in 300×300 gets height 200 × 300 / 400 = 150, moved
                // down by 75. A zero-sized image or zero-width target draws nothing.
                case C1GaugeImageLayout.Zoom:
                    double bmpW = backgroundImage.Width;
                    double bmpH = backgroundImage.Height;
                    if (bmpW > 0 && bmpH > 0 && destRect.Width > 0)
                    {
                        if (bmpH / bmpW < (double)destRect.Height / destRect.Width)
                        {
                            destRect.Height = (int)(bmpH * destRect.Width / bmpW + 0.5);
                            destRect.Y += (h - destRect.Height) / 2;
                        }
                        else
                        {
                            destRect.Width = (int)(bmpW * destRect.Height / bmpH + 0.5);
                            destRect.X += (w - destRect.Width) / 2;
                        }
                        g.DrawImage(backgroundImage, destRect);
                    }
                    break;
            }
        }
        #endregion Static helpers
    }
}
