/*
 * Exposes two design-tools request endpoints, "Editor/StartEditingOptions" and
 * "Editor/EndEditingOptions", that forward to the ribbon designer's matching methods. A handler
 * acts only when the request instance is a C1EditorRibbon whose designer is a
 * C1EditorRibbonDesigner. Otherwise it does nothing. Both always return an empty response, so the
 * caller cannot tell whether the call took effect.
 */
using C1.Win.Design.Protocol.Endpoints.Editor;
using C1.Win.Editor;
using C1.Win.Editor.Design.Server.Designers;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace C1.Win.Editor.Design.Server.Endpoints
{
	[Shared]
	[ExportRequestHandler("Editor/EndEditingOptions")]
	internal class EndEditingOptionsHandler : RequestHandler<EndEditingOptionsRequest, EndEditingOptionsResponse>
	{
		public override EndEditingOptionsResponse HandleRequest(EndEditingOptionsRequest request)
		{
			if (request.Instance is C1EditorRibbon r && GetDesigner(r) is C1EditorRibbonDesigner designer)
			{
				// Cancel chooses between restoring the ToolInfo snapshot taken at start and
				// keeping the current value.
				designer.EndEditingOptions(request.Cancel);
			}

			return EndEditingOptionsResponse.Empty;
		}
	}

	[Shared]
	[ExportRequestHandler("Editor/StartEditingOptions")]
	internal class StartEditingOptionsHandler : RequestHandler<StartEditingOptionsRequest, StartEditingOptionsResponse>
	{
		public override StartEditingOptionsResponse HandleRequest(StartEditingOptionsRequest request)
		{
			if (request.Instance is C1EditorRibbon r && GetDesigner(r) is C1EditorRibbonDesigner designer)
			{
				designer.StartEditingOptions();
			}

			return StartEditingOptionsResponse.Empty;
		}
	}
}
