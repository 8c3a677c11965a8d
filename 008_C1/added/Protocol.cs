// The banded view's requests between design client (227) and design server (008), protocol classes no part
// holds: the client's band editor asks for the bands (of the view or of a band), adds and removes bands,
// reads and sets a band's image, asks for the editor's model (bands, texts, the grid's columns) and sends
// the edited bands back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using C1.Win.Design.Protocol.Endpoints.Common;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Common
{
    /// <summary>An image as it goes between client and server: its PNG bytes (none for no image).</summary>
    internal sealed class ImageData
    {
        private ImageData(byte[] bytes) => Bytes = bytes;

        public byte[] Bytes { get; }

        public static ImageData From(Image image)
        {
            if (image == null) return new ImageData(null);
            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return new ImageData(stream.ToArray());
            }
        }

        /// <summary>The image; null for no image.</summary>
        public Image ToImage() => Bytes == null ? null : Image.FromStream(new MemoryStream(Bytes));
    }
}

namespace C1.Win.Design.Protocol.Endpoints.FlexGrid
{
    /// <summary>The endpoint names of the banded view's requests.</summary>
    internal static class WellKnownMessageTypes
    {
        public const string GetBands = "FlexGrid/GetBands";
        public const string AddBand = "FlexGrid/AddBand";
        public const string RemoveBand = "FlexGrid/RemoveBand";
        public const string SetBands = "FlexGrid/SetBands";
        public const string BandEditorModel = "FlexGrid/BandEditorModel";
        public const string GetImage = "FlexGrid/GetImage";
        public const string SetImage = "FlexGrid/SetImage";
    }

    /// <summary>A grid column as the band editor lists it: a leaf band, or a grid column under no band.</summary>
    internal sealed class GridColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool IsBand { get; set; }
    }

    /// <summary>The band editor's texts.</summary>
    internal sealed class BandLocalizationStrings
    {
        public string EditBands { get; set; }
        public string AddBand { get; set; }
        public string AddChildBand { get; set; }
        public string AddParentBand { get; set; }
        public string RemoveBand { get; set; }
        public string BandSettings { get; set; }
        public string Fields { get; set; }
        public string OK { get; set; }
        public string Cancel { get; set; }
    }

    /// <summary>A part of the band editor that shows the editor's texts.</summary>
    internal interface IBandLocalization
    {
        void LocalizeBands(BandLocalizationStrings strings);
    }

    internal sealed class GetBandsRequest : Request
    {
        /// <param name="parent">The view (its top bands) or a band (its children).</param>
        public GetBandsRequest(object parent) => Parent = parent;

        public object Parent { get; }
    }

    internal sealed class GetBandsResponse : Response
    {
        public GetBandsResponse(object[] bands) => Bands = bands;

        public object[] Bands { get; }
    }

    internal sealed class AddBandRequest : Request
    {
        /// <param name="parent">The band to add a child to; else a band in no collection is made.</param>
        public AddBandRequest(object parent, string name, string caption)
        {
            Parent = parent;
            Name = name;
            Caption = caption;
        }

        public object Parent { get; }
        public string Name { get; }
        public string Caption { get; }
    }

    internal sealed class AddBandResponse : Response
    {
        public AddBandResponse(object band) => Band = band;

        public object Band { get; }
    }

    internal sealed class RemoveBandRequest : Request
    {
        /// <param name="parent">The view or the band the band is removed from.</param>
        public RemoveBandRequest(object parent, object band)
        {
            Parent = parent;
            Band = band;
        }

        public object Parent { get; }
        public object Band { get; }
    }

    internal sealed class RemoveBandResponse : Response
    {
        public static readonly RemoveBandResponse Empty = new RemoveBandResponse();
    }

    internal sealed class SetBandsRequest : Request
    {
        /// <param name="instance">The view (its top bands) or a band (its children).</param>
        public SetBandsRequest(object instance, object[] bands)
        {
            Instance = instance;
            Bands = bands;
        }

        public object Instance { get; }
        public object[] Bands { get; }
    }

    internal sealed class SetBandsResponse : Response
    {
        public static readonly SetBandsResponse Empty = new SetBandsResponse();
    }

    internal sealed class BandEditorModelRequest : Request
    {
        public BandEditorModelRequest(object instance) => Instance = instance;

        public object Instance { get; }
    }

    internal sealed class BandEditorModelResponse : Response
    {
        public BandEditorModelResponse(object[] bands, BandLocalizationStrings localizationStrings, GridColumn[] gridColumns)
        {
            Bands = bands;
            LocalizationStrings = localizationStrings;
            GridColumns = gridColumns;
        }

        public IEnumerable<object> Bands { get; }
        public BandLocalizationStrings LocalizationStrings { get; }
        public IEnumerable<GridColumn> GridColumns { get; }
    }

    internal sealed class GetImageRequest : Request
    {
        public GetImageRequest(object band) => Band = band;

        public object Band { get; }
    }

    internal sealed class GetImageResponse : Response
    {
        public GetImageResponse(object image) => Image = image;

        /// <summary>The band's image (a copy), or null.</summary>
        public object Image { get; }
    }

    internal sealed class SetImageRequest : Request
    {
        public SetImageRequest(object band, ImageData image)
        {
            Band = band;
            Image = image;
        }

        public object Band { get; }
        public ImageData Image { get; }
    }

    internal sealed class SetImageResponse : Response
    {
        public static readonly SetImageResponse Empty = new SetImageResponse();
    }
}
