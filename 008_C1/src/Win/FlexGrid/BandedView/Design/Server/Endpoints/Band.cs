/*
 * Request handlers for the band editor protocol, each exported for one message type. Each handler
 * resolves the request's objects through the Ex helpers into a banded view or a band and returns a
 * response. Getting, adding, removing and replacing bands work on either the view's top-level
 * collection or a band's child collection. The editor-model handler packages the bands, localized
 * captions and available columns, and two handlers read and write a band's image.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using C1.Win.Design.Protocol.Endpoints.FlexGrid;
using C1.Win.FlexGrid.BandedView.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using static C1.Win.FlexGrid.BandedView.Design.Server.Util.Ex;

namespace C1.Win.FlexGrid.BandedView.Design.Server.Endpoints
{
    #region -- 밴드 --

    /// <summary>
    /// 밴드(그룹/컬럼) 반환하는 핸들러
    /// </summary>
    [Shared]
    [ExportRequestHandler(WellKnownMessageTypes.GetBands)]
    class GetBandsHandler : RequestHandler<GetBandsRequest, GetBandsResponse>
    {
        public override GetBandsResponse HandleRequest(GetBandsRequest request)
        {
            // A parent that is a band yields its own children; otherwise a view or action list
            // yields clones of the top-level bands, and anything else yields an empty array.
            IBand band = request.Parent.ToBand();
            if (band != null)
            {
                return new GetBandsResponse(band.Children.ToArray());
            }
            var view = request.Parent.ToBandedView();
            if (view != null)
            {
                // Only this branch clones; the child bands returned by the first branch are passed
                // as they are.
                return new GetBandsResponse(view.Bands.Select(item => (IBand)((ICloneable)item).Clone()).ToArray());
            }
            return new GetBandsResponse(new object[]{});
        }
    }


    /// <summary>
    /// 밴드(그룹/컬럼) 추가 핸들러
    /// </summary>
    [Shared]
    [ExportRequestHandler(WellKnownMessageTypes.AddBand)]
    class AddBandHandler : RequestHandler<AddBandRequest, AddBandResponse>
    {
        public override AddBandResponse HandleRequest(AddBandRequest request)
        {
            // Empty strings are normalized to null, so an unset name or caption is passed on as
            // null.
            string name = string.IsNullOrEmpty(request.Name) ? null : request.Name;
            string caption = string.IsNullOrEmpty(request.Caption) ? null : request.Caption;
            IBand parent = request.Parent.ToBand();
            if(parent == null)
            {
                // With no parent band the new band is only created and returned, not added to any
                // collection; with a parent it is created through, and kept in, that parent's
                // children.
                return new AddBandResponse(new Band(name, caption));
            }
            else 
            {
                return new AddBandResponse(parent.Children.Add(name, caption));
            }
            
        }
    }

    /// <summary>
    /// 밴드 제거 핸들러
    /// </summary>
    [Shared]
    [ExportRequestHandler(WellKnownMessageTypes.RemoveBand)]
    class RemoveBandHandler : RequestHandler<RemoveBandRequest, RemoveBandResponse>
    {
        public override RemoveBandResponse HandleRequest(RemoveBandRequest request)
        {
            var view = request.Parent.ToBandedView();
            // When the parent resolves to a view, its top-level collection is used; otherwise the
            // parent band's children are used.
            var collection = view != null ? view.Bands : request.Parent.ToBand()?.Children;

            IBand band = request.Band.ToBand();
            // A request band that is not a band is ignored, and the empty response is still
            // returned.
            if (band != null)
            {
                collection.Remove(band);
            }
            return RemoveBandResponse.Empty;
        }
    }

    /// <summary>
    /// 밴드를 세팅하는 핸들러
    /// </summary>
    [Shared]
    [ExportRequestHandler(WellKnownMessageTypes.SetBands)]
    class SetBandsHandler : RequestHandler<SetBandsRequest, SetBandsResponse>
    {
        public override SetBandsResponse HandleRequest(SetBandsRequest request)
        {
            var view = request.Instance.ToBandedView();
            var collection = view != null ? view.Bands : request.Instance.ToBand().Children;

            if(collection != null)
            {
                // Clearing first makes this a full replacement: afterwards the collection holds
                // only the bands sent in the request.
                collection.Clear();
                collection.AddRange(request.Bands.Cast<IBand>());
            }
            
            return SetBandsResponse.Empty;
        }
    }

    /// <summary>
    /// 밴드 편집기 핸들러
    /// </summary>
    [Shared]
    [ExportRequestHandler(WellKnownMessageTypes.BandEditorModel)]
    class BandEditorModelHandler : RequestHandler<BandEditorModelRequest, BandEditorModelResponse>
    {
        public override BandEditorModelResponse HandleRequest(BandEditorModelRequest request)
        {
            var view = request.Instance.ToBandedView();

            // 다국어 지원
            var localization = new BandLocalizationStrings
            {
                EditBands = Localization.DesignStrings.EditBands,
                AddBand = Localization.DesignStrings.AddBand,
                AddChildBand = Localization.DesignStrings.AddChildBand,
                AddParentBand = Localization.DesignStrings.AddParentBand,
                RemoveBand = Localization.DesignStrings.RemoveBand,
                BandSettings = Localization.DesignStrings.BandSettings,
                Fields = Localization.DesignStrings.Fiels,
                OK = Localization.DesignStrings.OK,
                Cancel = Localization.DesignStrings.Cancel
            };
            // The model carries a snapshot array of the top-level bands plus the column list from
            // GetGridColumns, which marks which names come from leaf bands and which only from
            // grid columns.
            object[] bands = view.Bands.ToArray();

            return new BandEditorModelResponse(bands, localization, view.GetGridColumns());
        }
    }

    #endregion -- 밴드 --


    #region -- 밴드 이미지 --

    /// <summary>
    /// 밴드 이미지 반환
    /// </summary>
    [Shared]
    [ExportRequestHandler(WellKnownMessageTypes.GetImage)]
    class GetImageHandler : RequestHandler<GetImageRequest, GetImageResponse>
    {
        public override GetImageResponse HandleRequest(GetImageRequest request)
        {
            IBand band =  request.Band.ToBand();
            // The image is cloned so the response does not hold the band's own image object; a
            // missing band or image gives a null image.
            return new GetImageResponse((System.Drawing.Image)band?.Image?.Clone());
        }
    }

    /// <summary>
    /// 밴드 이미지 설정 핸들러
    /// </summary>
    [Shared]
    [ExportRequestHandler(WellKnownMessageTypes.SetImage)]
    class SetImageHandler : RequestHandler<SetImageRequest, SetImageResponse>
    { 
        public override SetImageResponse HandleRequest(SetImageRequest request)
        {
            IBand band = request.Band.ToBand();
            if(band != null)
            {
                // Only a resolved band is changed; the response is the same empty value either
                // way.
                band.Image = request.Image.ToImage();
            }
            return C1.Win.Design.Protocol.Endpoints.FlexGrid.SetImageResponse.Empty;
        }
    }

    #endregion -- 밴드 이미지 --
}
