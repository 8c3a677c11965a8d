using C1.Win.FlexReport;
using Xunit;

namespace FlexReport.Tests
{
    // Renaming a data field in report expressions (what the report does when a field is renamed).
    public class ExpressionTextTests
    {
        [Fact]
        public void RenamingAFieldLeavesStringConstantsAndOtherNamesAlone()
        {
            string expr = "[Unit Price] * Qty & \" Qty\" & QtyTotal";
            Assert.Equal("[Unit Price] * Quantity & \" Qty\" & QtyTotal",
                StringParser.ReplaceIdent(expr, "qty", "Quantity", StringParser.Params.DefaultIgnoreCase));
            // A bracketed name is replaced with its brackets.
            Assert.Equal("[Price] * Qty & \" Qty\" & QtyTotal",
                StringParser.ReplaceIdent(expr, "Unit Price", "[Price]", StringParser.Params.DefaultIgnoreCase));
            Assert.True(StringParser.ContainsIdent(expr, "QTYTOTAL"));
            Assert.False(StringParser.ContainsIdent("\"Amount\" & Due", "Amount"));
        }

        [Fact]
        public void AQuoteOrBracketRightAfterANameStillOpensAStringOrABracketedName()
        {
            Assert.Equal("Quantity\"Qty\" & Quantity[Unit Qty]",
                StringParser.ReplaceIdent("Qty\"Qty\" & Qty[Unit Qty]", "Qty", "Quantity", StringParser.Params.DefaultIgnoreCase));
            Assert.False(StringParser.ContainsIdent("Total\"Qty\"", "Qty"));
            Assert.False(StringParser.ContainsIdent("Total[Unit Qty]", "Qty"));
        }
    }
}
