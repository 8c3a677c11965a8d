/*
 * Design-time designer for C1PdfDocument that, once initialized, adds a designer verb whose
 * handler calls ShowAboutBox on the designed component.
 */
using System;
using System.ComponentModel.Design;

namespace C1.Pdf.Design
{
  class PdfDocumentDesigner : ComponentDesigner
  {
    public override void Initialize(System.ComponentModel.IComponent component)
    {
      base.Initialize(component);
      // add About box
      this.Verbs.Add(new DesignerVerb(DesignStrings.AboutPdfDocument, new EventHandler(ShowAboutBox)));
    }
    private void ShowAboutBox(object sender, EventArgs e)
    {
      ((C1PdfDocument)Component).ShowAboutBox();
    }
  }
}
