/*
 * Builds a fixed font-metrics table for the font named "Symbol" entirely in code, so nothing is
 * read or parsed at run time to get these values. The single factory method creates a fresh
 * AfmInfo, sets its font name, and fills its private glyph table with one entry per glyph name,
 * each carrying that name and an advance width. Other parts of the partial class can then answer
 * width queries for this font by glyph name, exactly as they would for metrics loaded some other
 * way. The table holds names and widths only, with no character codes, bounding boxes or kerning,
 * so a caller must already have a glyph name before it can look up a width here.
 */
using C1.Zip;

namespace C1.Pdf.Reader.Font
{
    partial class AfmInfo
    {
        #region hard code
        /// <summary>
        /// Returns a newly allocated object on every call rather than a shared one, so a caller
        /// that edits the result does not affect later callers. The method takes no input and has
        /// no failure branch of its own; the only way it can fail is if two Add calls below use the
        /// same key.
        /// </summary>
        private static AfmInfo CreateSymbol()
        {
            // The object starts empty, and every field that matters for Symbol is filled in by the
            // lines that follow it.
            AfmInfo afmInfo = new AfmInfo();
            // The name is set before any glyphs are added, but no later line reads it, so the
            // order of these steps does not affect the result.
            afmInfo._fontName = "Symbol";
            // Widths follow the Adobe Font Metrics convention of 1000 units per em, so a glyph's
            // width in points is Width times the font size divided by 1000. For example, a space
            // of 250 at a 12-point size is 250 × 12 / 1000 = 3 points.
            afmInfo._glyphMetrics.Add("space", new GlyphMetrics() { GlyphName = "space", Width = 250 });
            // Each key is repeated as GlyphName inside the value, and the two must stay identical.
            // A lookup by key would otherwise return an entry that reports a different name.
            afmInfo._glyphMetrics.Add("exclam", new GlyphMetrics() { GlyphName = "exclam", Width = 333 });
            // Non-ASCII math glyph names such as this one are mixed in among the punctuation
            // names, so nothing in the table depends on the order in which entries are added. Only
            // the name-to-width pairs matter.
            afmInfo._glyphMetrics.Add("universal", new GlyphMetrics() { GlyphName = "universal", Width = 713 });
            afmInfo._glyphMetrics.Add("numbersign", new GlyphMetrics() { GlyphName = "numbersign", Width = 500 });
            afmInfo._glyphMetrics.Add("existential", new GlyphMetrics() { GlyphName = "existential", Width = 549 });
            afmInfo._glyphMetrics.Add("percent", new GlyphMetrics() { GlyphName = "percent", Width = 833 });
            afmInfo._glyphMetrics.Add("ampersand", new GlyphMetrics() { GlyphName = "ampersand", Width = 778 });
            afmInfo._glyphMetrics.Add("suchthat", new GlyphMetrics() { GlyphName = "suchthat", Width = 439 });
            afmInfo._glyphMetrics.Add("parenleft", new GlyphMetrics() { GlyphName = "parenleft", Width = 333 });
            afmInfo._glyphMetrics.Add("parenright", new GlyphMetrics() { GlyphName = "parenright", Width = 333 });
            afmInfo._glyphMetrics.Add("asteriskmath", new GlyphMetrics() { GlyphName = "asteriskmath", Width = 500 });
            afmInfo._glyphMetrics.Add("plus", new GlyphMetrics() { GlyphName = "plus", Width = 549 });
            // Comma, period and dotmath (added near the end) all have width 250, the same as
            // space.
            afmInfo._glyphMetrics.Add("comma", new GlyphMetrics() { GlyphName = "comma", Width = 250 });
            afmInfo._glyphMetrics.Add("minus", new GlyphMetrics() { GlyphName = "minus", Width = 549 });
            afmInfo._glyphMetrics.Add("period", new GlyphMetrics() { GlyphName = "period", Width = 250 });
            afmInfo._glyphMetrics.Add("slash", new GlyphMetrics() { GlyphName = "slash", Width = 278 });
            // All ten digits share width 500, so any run of digits has a width proportional to its
            // length. For example, "2024" at 10 points is 4 × 500 × 10 / 1000 = 20 points.
            afmInfo._glyphMetrics.Add("zero", new GlyphMetrics() { GlyphName = "zero", Width = 500 });
            afmInfo._glyphMetrics.Add("one", new GlyphMetrics() { GlyphName = "one", Width = 500 });
            afmInfo._glyphMetrics.Add("two", new GlyphMetrics() { GlyphName = "two", Width = 500 });
            afmInfo._glyphMetrics.Add("three", new GlyphMetrics() { GlyphName = "three", Width = 500 });
            afmInfo._glyphMetrics.Add("four", new GlyphMetrics() { GlyphName = "four", Width = 500 });
            afmInfo._glyphMetrics.Add("five", new GlyphMetrics() { GlyphName = "five", Width = 500 });
            afmInfo._glyphMetrics.Add("six", new GlyphMetrics() { GlyphName = "six", Width = 500 });
            afmInfo._glyphMetrics.Add("seven", new GlyphMetrics() { GlyphName = "seven", Width = 500 });
            afmInfo._glyphMetrics.Add("eight", new GlyphMetrics() { GlyphName = "eight", Width = 500 });
            afmInfo._glyphMetrics.Add("nine", new GlyphMetrics() { GlyphName = "nine", Width = 500 });
            // Colon and semicolon both use 278, the same width as slash.
            afmInfo._glyphMetrics.Add("colon", new GlyphMetrics() { GlyphName = "colon", Width = 278 });
            afmInfo._glyphMetrics.Add("semicolon", new GlyphMetrics() { GlyphName = "semicolon", Width = 278 });
            // The comparison and arithmetic operator names here and elsewhere mostly share width
            // 549. For example, "1+1" is 500 + 549 + 500 = 1549 units, which comes to 15.49 points
            // at a 10-point size.
            afmInfo._glyphMetrics.Add("less", new GlyphMetrics() { GlyphName = "less", Width = 549 });
            afmInfo._glyphMetrics.Add("equal", new GlyphMetrics() { GlyphName = "equal", Width = 549 });
            afmInfo._glyphMetrics.Add("greater", new GlyphMetrics() { GlyphName = "greater", Width = 549 });
            afmInfo._glyphMetrics.Add("question", new GlyphMetrics() { GlyphName = "question", Width = 444 });
            afmInfo._glyphMetrics.Add("congruent", new GlyphMetrics() { GlyphName = "congruent", Width = 549 });
            // Capitalized names such as Alpha and their lowercase twins added later, such as
            // alpha, are separate entries with different widths (722 and 631). Lookups must
            // therefore match case exactly, or they will read the wrong glyph's width.
            afmInfo._glyphMetrics.Add("Alpha", new GlyphMetrics() { GlyphName = "Alpha", Width = 722 });
            afmInfo._glyphMetrics.Add("Beta", new GlyphMetrics() { GlyphName = "Beta", Width = 667 });
            afmInfo._glyphMetrics.Add("Chi", new GlyphMetrics() { GlyphName = "Chi", Width = 722 });
            afmInfo._glyphMetrics.Add("Delta", new GlyphMetrics() { GlyphName = "Delta", Width = 612 });
            afmInfo._glyphMetrics.Add("Epsilon", new GlyphMetrics() { GlyphName = "Epsilon", Width = 611 });
            afmInfo._glyphMetrics.Add("Phi", new GlyphMetrics() { GlyphName = "Phi", Width = 763 });
            afmInfo._glyphMetrics.Add("Gamma", new GlyphMetrics() { GlyphName = "Gamma", Width = 603 });
            afmInfo._glyphMetrics.Add("Eta", new GlyphMetrics() { GlyphName = "Eta", Width = 722 });
            afmInfo._glyphMetrics.Add("Iota", new GlyphMetrics() { GlyphName = "Iota", Width = 333 });
            // theta1 sits among the capitalized names with width 631, which differs from both
            // Theta (741) and theta (521). Each of the three names is a distinct key.
            afmInfo._glyphMetrics.Add("theta1", new GlyphMetrics() { GlyphName = "theta1", Width = 631 });
            afmInfo._glyphMetrics.Add("Kappa", new GlyphMetrics() { GlyphName = "Kappa", Width = 722 });
            afmInfo._glyphMetrics.Add("Lambda", new GlyphMetrics() { GlyphName = "Lambda", Width = 686 });
            afmInfo._glyphMetrics.Add("Mu", new GlyphMetrics() { GlyphName = "Mu", Width = 889 });
            afmInfo._glyphMetrics.Add("Nu", new GlyphMetrics() { GlyphName = "Nu", Width = 722 });
            afmInfo._glyphMetrics.Add("Omicron", new GlyphMetrics() { GlyphName = "Omicron", Width = 722 });
            afmInfo._glyphMetrics.Add("Pi", new GlyphMetrics() { GlyphName = "Pi", Width = 768 });
            afmInfo._glyphMetrics.Add("Theta", new GlyphMetrics() { GlyphName = "Theta", Width = 741 });
            afmInfo._glyphMetrics.Add("Rho", new GlyphMetrics() { GlyphName = "Rho", Width = 556 });
            afmInfo._glyphMetrics.Add("Sigma", new GlyphMetrics() { GlyphName = "Sigma", Width = 592 });
            afmInfo._glyphMetrics.Add("Tau", new GlyphMetrics() { GlyphName = "Tau", Width = 611 });
            afmInfo._glyphMetrics.Add("Upsilon", new GlyphMetrics() { GlyphName = "Upsilon", Width = 690 });
            // sigma1 (439) is a separate entry from sigma (603) and Sigma (592), and so is placed
            // with its own width.
            afmInfo._glyphMetrics.Add("sigma1", new GlyphMetrics() { GlyphName = "sigma1", Width = 439 });
            afmInfo._glyphMetrics.Add("Omega", new GlyphMetrics() { GlyphName = "Omega", Width = 768 });
            afmInfo._glyphMetrics.Add("Xi", new GlyphMetrics() { GlyphName = "Xi", Width = 645 });
            afmInfo._glyphMetrics.Add("Psi", new GlyphMetrics() { GlyphName = "Psi", Width = 795 });
            afmInfo._glyphMetrics.Add("Zeta", new GlyphMetrics() { GlyphName = "Zeta", Width = 611 });
            afmInfo._glyphMetrics.Add("bracketleft", new GlyphMetrics() { GlyphName = "bracketleft", Width = 333 });
            afmInfo._glyphMetrics.Add("therefore", new GlyphMetrics() { GlyphName = "therefore", Width = 863 });
            afmInfo._glyphMetrics.Add("bracketright", new GlyphMetrics() { GlyphName = "bracketright", Width = 333 });
            afmInfo._glyphMetrics.Add("perpendicular", new GlyphMetrics() { GlyphName = "perpendicular", Width = 658 });
            afmInfo._glyphMetrics.Add("underscore", new GlyphMetrics() { GlyphName = "underscore", Width = 500 });
            afmInfo._glyphMetrics.Add("radicalex", new GlyphMetrics() { GlyphName = "radicalex", Width = 500 });
            // The lowercase block runs from here to zeta. Widths in it range from 329 for iota to
            // 713 for omega1.
            afmInfo._glyphMetrics.Add("alpha", new GlyphMetrics() { GlyphName = "alpha", Width = 631 });
            afmInfo._glyphMetrics.Add("beta", new GlyphMetrics() { GlyphName = "beta", Width = 549 });
            afmInfo._glyphMetrics.Add("chi", new GlyphMetrics() { GlyphName = "chi", Width = 549 });
            afmInfo._glyphMetrics.Add("delta", new GlyphMetrics() { GlyphName = "delta", Width = 494 });
            afmInfo._glyphMetrics.Add("epsilon", new GlyphMetrics() { GlyphName = "epsilon", Width = 439 });
            afmInfo._glyphMetrics.Add("phi", new GlyphMetrics() { GlyphName = "phi", Width = 521 });
            afmInfo._glyphMetrics.Add("gamma", new GlyphMetrics() { GlyphName = "gamma", Width = 411 });
            afmInfo._glyphMetrics.Add("eta", new GlyphMetrics() { GlyphName = "eta", Width = 603 });
            afmInfo._glyphMetrics.Add("iota", new GlyphMetrics() { GlyphName = "iota", Width = 329 });
            afmInfo._glyphMetrics.Add("phi1", new GlyphMetrics() { GlyphName = "phi1", Width = 603 });
            afmInfo._glyphMetrics.Add("kappa", new GlyphMetrics() { GlyphName = "kappa", Width = 549 });
            afmInfo._glyphMetrics.Add("lambda", new GlyphMetrics() { GlyphName = "lambda", Width = 549 });
            afmInfo._glyphMetrics.Add("mu", new GlyphMetrics() { GlyphName = "mu", Width = 576 });
            afmInfo._glyphMetrics.Add("nu", new GlyphMetrics() { GlyphName = "nu", Width = 521 });
            afmInfo._glyphMetrics.Add("omicron", new GlyphMetrics() { GlyphName = "omicron", Width = 549 });
            afmInfo._glyphMetrics.Add("pi", new GlyphMetrics() { GlyphName = "pi", Width = 549 });
            afmInfo._glyphMetrics.Add("theta", new GlyphMetrics() { GlyphName = "theta", Width = 521 });
            afmInfo._glyphMetrics.Add("rho", new GlyphMetrics() { GlyphName = "rho", Width = 549 });
            afmInfo._glyphMetrics.Add("sigma", new GlyphMetrics() { GlyphName = "sigma", Width = 603 });
            afmInfo._glyphMetrics.Add("tau", new GlyphMetrics() { GlyphName = "tau", Width = 439 });
            afmInfo._glyphMetrics.Add("upsilon", new GlyphMetrics() { GlyphName = "upsilon", Width = 576 });
            // omega1 (713) and omega (686) are distinct keys with different widths, so choosing
            // the wrong name changes the measured advance by 27 units per glyph.
            afmInfo._glyphMetrics.Add("omega1", new GlyphMetrics() { GlyphName = "omega1", Width = 713 });
            afmInfo._glyphMetrics.Add("omega", new GlyphMetrics() { GlyphName = "omega", Width = 686 });
            afmInfo._glyphMetrics.Add("xi", new GlyphMetrics() { GlyphName = "xi", Width = 493 });
            afmInfo._glyphMetrics.Add("psi", new GlyphMetrics() { GlyphName = "psi", Width = 686 });
            afmInfo._glyphMetrics.Add("zeta", new GlyphMetrics() { GlyphName = "zeta", Width = 494 });
            // The two braces have width 480 and bar has 200, the narrowest entry in the table
            // apart from fraction.
            afmInfo._glyphMetrics.Add("braceleft", new GlyphMetrics() { GlyphName = "braceleft", Width = 480 });
            afmInfo._glyphMetrics.Add("bar", new GlyphMetrics() { GlyphName = "bar", Width = 200 });
            afmInfo._glyphMetrics.Add("braceright", new GlyphMetrics() { GlyphName = "braceright", Width = 480 });
            afmInfo._glyphMetrics.Add("similar", new GlyphMetrics() { GlyphName = "similar", Width = 549 });
            // The key is capitalized, so a lookup for a lowercase spelling would not find this
            // entry.
            afmInfo._glyphMetrics.Add("Euro", new GlyphMetrics() { GlyphName = "Euro", Width = 750 });
            afmInfo._glyphMetrics.Add("Upsilon1", new GlyphMetrics() { GlyphName = "Upsilon1", Width = 620 });
            // minute (247) and second (411) are separate entries, so a double mark measures as
            // 411, not as two minutes of 494.
            afmInfo._glyphMetrics.Add("minute", new GlyphMetrics() { GlyphName = "minute", Width = 247 });
            afmInfo._glyphMetrics.Add("lessequal", new GlyphMetrics() { GlyphName = "lessequal", Width = 549 });
            // At 167, fraction is the narrowest width in the table.
            afmInfo._glyphMetrics.Add("fraction", new GlyphMetrics() { GlyphName = "fraction", Width = 167 });
            afmInfo._glyphMetrics.Add("infinity", new GlyphMetrics() { GlyphName = "infinity", Width = 713 });
            afmInfo._glyphMetrics.Add("florin", new GlyphMetrics() { GlyphName = "florin", Width = 500 });
            afmInfo._glyphMetrics.Add("club", new GlyphMetrics() { GlyphName = "club", Width = 753 });
            afmInfo._glyphMetrics.Add("diamond", new GlyphMetrics() { GlyphName = "diamond", Width = 753 });
            afmInfo._glyphMetrics.Add("heart", new GlyphMetrics() { GlyphName = "heart", Width = 753 });
            afmInfo._glyphMetrics.Add("spade", new GlyphMetrics() { GlyphName = "spade", Width = 753 });
            // The horizontal arrows (arrowboth 1042, arrowleft and arrowright 987) are much wider
            // than the vertical ones (603). The arrowdbl names added later repeat the same widths.
            afmInfo._glyphMetrics.Add("arrowboth", new GlyphMetrics() { GlyphName = "arrowboth", Width = 1042 });
            afmInfo._glyphMetrics.Add("arrowleft", new GlyphMetrics() { GlyphName = "arrowleft", Width = 987 });
            afmInfo._glyphMetrics.Add("arrowup", new GlyphMetrics() { GlyphName = "arrowup", Width = 603 });
            afmInfo._glyphMetrics.Add("arrowright", new GlyphMetrics() { GlyphName = "arrowright", Width = 987 });
            afmInfo._glyphMetrics.Add("arrowdown", new GlyphMetrics() { GlyphName = "arrowdown", Width = 603 });
            afmInfo._glyphMetrics.Add("degree", new GlyphMetrics() { GlyphName = "degree", Width = 400 });
            afmInfo._glyphMetrics.Add("plusminus", new GlyphMetrics() { GlyphName = "plusminus", Width = 549 });
            afmInfo._glyphMetrics.Add("second", new GlyphMetrics() { GlyphName = "second", Width = 411 });
            afmInfo._glyphMetrics.Add("greaterequal", new GlyphMetrics() { GlyphName = "greaterequal", Width = 549 });
            afmInfo._glyphMetrics.Add("multiply", new GlyphMetrics() { GlyphName = "multiply", Width = 549 });
            afmInfo._glyphMetrics.Add("proportional", new GlyphMetrics() { GlyphName = "proportional", Width = 713 });
            afmInfo._glyphMetrics.Add("partialdiff", new GlyphMetrics() { GlyphName = "partialdiff", Width = 494 });
            afmInfo._glyphMetrics.Add("bullet", new GlyphMetrics() { GlyphName = "bullet", Width = 460 });
            afmInfo._glyphMetrics.Add("divide", new GlyphMetrics() { GlyphName = "divide", Width = 549 });
            afmInfo._glyphMetrics.Add("notequal", new GlyphMetrics() { GlyphName = "notequal", Width = 549 });
            afmInfo._glyphMetrics.Add("equivalence", new GlyphMetrics() { GlyphName = "equivalence", Width = 549 });
            afmInfo._glyphMetrics.Add("approxequal", new GlyphMetrics() { GlyphName = "approxequal", Width = 549 });
            // ellipsis and arrowhorizex both measure exactly 1000, one full em. At any font size
            // their width in points therefore equals the size itself, for example 9 points at a
            // 9-point size.
            afmInfo._glyphMetrics.Add("ellipsis", new GlyphMetrics() { GlyphName = "ellipsis", Width = 1000 });
            afmInfo._glyphMetrics.Add("arrowvertex", new GlyphMetrics() { GlyphName = "arrowvertex", Width = 603 });
            // arrowhorizex and arrowvertex are kept as ordinary entries, so they are measured like
            // any other glyph.
            afmInfo._glyphMetrics.Add("arrowhorizex", new GlyphMetrics() { GlyphName = "arrowhorizex", Width = 1000 });
            afmInfo._glyphMetrics.Add("carriagereturn", new GlyphMetrics() { GlyphName = "carriagereturn", Width = 658 });
            // aleph, emptyset and product share width 823.
            afmInfo._glyphMetrics.Add("aleph", new GlyphMetrics() { GlyphName = "aleph", Width = 823 });
            afmInfo._glyphMetrics.Add("Ifraktur", new GlyphMetrics() { GlyphName = "Ifraktur", Width = 686 });
            afmInfo._glyphMetrics.Add("Rfraktur", new GlyphMetrics() { GlyphName = "Rfraktur", Width = 795 });
            afmInfo._glyphMetrics.Add("weierstrass", new GlyphMetrics() { GlyphName = "weierstrass", Width = 987 });
            afmInfo._glyphMetrics.Add("circlemultiply", new GlyphMetrics() { GlyphName = "circlemultiply", Width = 768 });
            afmInfo._glyphMetrics.Add("circleplus", new GlyphMetrics() { GlyphName = "circleplus", Width = 768 });
            afmInfo._glyphMetrics.Add("emptyset", new GlyphMetrics() { GlyphName = "emptyset", Width = 823 });
            afmInfo._glyphMetrics.Add("intersection", new GlyphMetrics() { GlyphName = "intersection", Width = 768 });
            afmInfo._glyphMetrics.Add("union", new GlyphMetrics() { GlyphName = "union", Width = 768 });
            // The set-relation names from here through notelement all use 713, so swapping one for
            // another never changes the measured width.
            afmInfo._glyphMetrics.Add("propersuperset", new GlyphMetrics() { GlyphName = "propersuperset", Width = 713 });
            afmInfo._glyphMetrics.Add("reflexsuperset", new GlyphMetrics() { GlyphName = "reflexsuperset", Width = 713 });
            afmInfo._glyphMetrics.Add("notsubset", new GlyphMetrics() { GlyphName = "notsubset", Width = 713 });
            afmInfo._glyphMetrics.Add("propersubset", new GlyphMetrics() { GlyphName = "propersubset", Width = 713 });
            afmInfo._glyphMetrics.Add("reflexsubset", new GlyphMetrics() { GlyphName = "reflexsubset", Width = 713 });
            afmInfo._glyphMetrics.Add("element", new GlyphMetrics() { GlyphName = "element", Width = 713 });
            afmInfo._glyphMetrics.Add("notelement", new GlyphMetrics() { GlyphName = "notelement", Width = 713 });
            afmInfo._glyphMetrics.Add("angle", new GlyphMetrics() { GlyphName = "angle", Width = 768 });
            afmInfo._glyphMetrics.Add("gradient", new GlyphMetrics() { GlyphName = "gradient", Width = 713 });
            afmInfo._glyphMetrics.Add("registerserif", new GlyphMetrics() { GlyphName = "registerserif", Width = 790 });
            afmInfo._glyphMetrics.Add("copyrightserif", new GlyphMetrics() { GlyphName = "copyrightserif", Width = 790 });
            afmInfo._glyphMetrics.Add("trademarkserif", new GlyphMetrics() { GlyphName = "trademarkserif", Width = 890 });
            afmInfo._glyphMetrics.Add("product", new GlyphMetrics() { GlyphName = "product", Width = 823 });
            afmInfo._glyphMetrics.Add("radical", new GlyphMetrics() { GlyphName = "radical", Width = 549 });
            afmInfo._glyphMetrics.Add("dotmath", new GlyphMetrics() { GlyphName = "dotmath", Width = 250 });
            // logicalnot is wider (713) than logicaland and logicalor (603), so these names cannot
            // be treated as one width class.
            afmInfo._glyphMetrics.Add("logicalnot", new GlyphMetrics() { GlyphName = "logicalnot", Width = 713 });
            afmInfo._glyphMetrics.Add("logicaland", new GlyphMetrics() { GlyphName = "logicaland", Width = 603 });
            afmInfo._glyphMetrics.Add("logicalor", new GlyphMetrics() { GlyphName = "logicalor", Width = 603 });
            afmInfo._glyphMetrics.Add("arrowdblboth", new GlyphMetrics() { GlyphName = "arrowdblboth", Width = 1042 });
            afmInfo._glyphMetrics.Add("arrowdblleft", new GlyphMetrics() { GlyphName = "arrowdblleft", Width = 987 });
            afmInfo._glyphMetrics.Add("arrowdblup", new GlyphMetrics() { GlyphName = "arrowdblup", Width = 603 });
            afmInfo._glyphMetrics.Add("arrowdblright", new GlyphMetrics() { GlyphName = "arrowdblright", Width = 987 });
            afmInfo._glyphMetrics.Add("arrowdbldown", new GlyphMetrics() { GlyphName = "arrowdbldown", Width = 603 });
            // lozenge (494) is narrower than the card-suit names above, which all share 753.
            afmInfo._glyphMetrics.Add("lozenge", new GlyphMetrics() { GlyphName = "lozenge", Width = 494 });
            // angleleft and angleright (added later) both use 329, the same width as iota.
            afmInfo._glyphMetrics.Add("angleleft", new GlyphMetrics() { GlyphName = "angleleft", Width = 329 });
            afmInfo._glyphMetrics.Add("registersans", new GlyphMetrics() { GlyphName = "registersans", Width = 790 });
            afmInfo._glyphMetrics.Add("copyrightsans", new GlyphMetrics() { GlyphName = "copyrightsans", Width = 790 });
            afmInfo._glyphMetrics.Add("trademarksans", new GlyphMetrics() { GlyphName = "trademarksans", Width = 786 });
            // summation (713) is an ordinary single entry, unlike the multi-part names that
            // follow.
            afmInfo._glyphMetrics.Add("summation", new GlyphMetrics() { GlyphName = "summation", Width = 713 });
            // The tp, ex and bt parenthesis and bracket names, both left and right, all share
            // width 384. Stacking any of them vertically therefore keeps one column width.
            afmInfo._glyphMetrics.Add("parenlefttp", new GlyphMetrics() { GlyphName = "parenlefttp", Width = 384 });
            afmInfo._glyphMetrics.Add("parenleftex", new GlyphMetrics() { GlyphName = "parenleftex", Width = 384 });
            afmInfo._glyphMetrics.Add("parenleftbt", new GlyphMetrics() { GlyphName = "parenleftbt", Width = 384 });
            afmInfo._glyphMetrics.Add("bracketlefttp", new GlyphMetrics() { GlyphName = "bracketlefttp", Width = 384 });
            afmInfo._glyphMetrics.Add("bracketleftex", new GlyphMetrics() { GlyphName = "bracketleftex", Width = 384 });
            afmInfo._glyphMetrics.Add("bracketleftbt", new GlyphMetrics() { GlyphName = "bracketleftbt", Width = 384 });
            // The brace pieces, including the mid and ex names, all share width 494 on both sides.
            afmInfo._glyphMetrics.Add("bracelefttp", new GlyphMetrics() { GlyphName = "bracelefttp", Width = 494 });
            afmInfo._glyphMetrics.Add("braceleftmid", new GlyphMetrics() { GlyphName = "braceleftmid", Width = 494 });
            afmInfo._glyphMetrics.Add("braceleftbt", new GlyphMetrics() { GlyphName = "braceleftbt", Width = 494 });
            afmInfo._glyphMetrics.Add("braceex", new GlyphMetrics() { GlyphName = "braceex", Width = 494 });
            afmInfo._glyphMetrics.Add("angleright", new GlyphMetrics() { GlyphName = "angleright", Width = 329 });
            // integral (274) is far narrower than integraltp, integralex and integralbt (686
            // each). A width taken from the single glyph does not carry over to those pieces.
            afmInfo._glyphMetrics.Add("integral", new GlyphMetrics() { GlyphName = "integral", Width = 274 });
            afmInfo._glyphMetrics.Add("integraltp", new GlyphMetrics() { GlyphName = "integraltp", Width = 686 });
            afmInfo._glyphMetrics.Add("integralex", new GlyphMetrics() { GlyphName = "integralex", Width = 686 });
            afmInfo._glyphMetrics.Add("integralbt", new GlyphMetrics() { GlyphName = "integralbt", Width = 686 });
            // The right-side tp, ex and bt names mirror the left-side entries above with the same
            // width of 384.
            afmInfo._glyphMetrics.Add("parenrighttp", new GlyphMetrics() { GlyphName = "parenrighttp", Width = 384 });
            afmInfo._glyphMetrics.Add("parenrightex", new GlyphMetrics() { GlyphName = "parenrightex", Width = 384 });
            afmInfo._glyphMetrics.Add("parenrightbt", new GlyphMetrics() { GlyphName = "parenrightbt", Width = 384 });
            afmInfo._glyphMetrics.Add("bracketrighttp", new GlyphMetrics() { GlyphName = "bracketrighttp", Width = 384 });
            afmInfo._glyphMetrics.Add("bracketrightex", new GlyphMetrics() { GlyphName = "bracketrightex", Width = 384 });
            afmInfo._glyphMetrics.Add("bracketrightbt", new GlyphMetrics() { GlyphName = "bracketrightbt", Width = 384 });
            afmInfo._glyphMetrics.Add("bracerighttp", new GlyphMetrics() { GlyphName = "bracerighttp", Width = 494 });
            afmInfo._glyphMetrics.Add("bracerightmid", new GlyphMetrics() { GlyphName = "bracerightmid", Width = 494 });
            afmInfo._glyphMetrics.Add("bracerightbt", new GlyphMetrics() { GlyphName = "bracerightbt", Width = 494 });
            // This is the last entry and has width 790. Its name is used as it stands, like every
            // other key.
            afmInfo._glyphMetrics.Add("apple", new GlyphMetrics() { GlyphName = "apple", Width = 790 });

            // The object is returned fully populated. Any glyph name not added above is simply
            // absent from the table, so callers must handle a failed lookup themselves.
            return afmInfo;
        }
        #endregion
    }
}
