/*
 * Translates a System.Drawing.Printing paper kind into the GrapeCity Excel PaperSize used for page
 * setup. PaperKindDotNetToXL is a single switch with one case per supported kind, and each case
 * returns at once, so there is no fall-through and no shared state. The two enums name many sizes
 * differently, so a case must be paired by meaning rather than spelling, and kinds without a case
 * fall back to one shared value.
 */
namespace BELVIVAN.Grid;

internal static class PaperSizeUtils
{
    /// <summary>
    /// Every path returns a member, so callers always get a size. A kind with no case here loses
    /// its specific size in the result.
    /// </summary>
    public static GrapeCity.Documents.Excel.PaperSize PaperKindDotNetToXL(System.Drawing.Printing.PaperKind kind)
    {
        switch (kind)
        {
            // North American sheet sizes keep their names with a "Paper" prefix added, so Letter
            // becomes PaperLetter and LetterSmall becomes PaperLetterSmall; Tabloid, Ledger and
            // Legal follow the same rule.
            case System.Drawing.Printing.PaperKind.Letter:
                return GrapeCity.Documents.Excel.PaperSize.PaperLetter;
            case System.Drawing.Printing.PaperKind.LetterSmall:
                return GrapeCity.Documents.Excel.PaperSize.PaperLetterSmall;
            case System.Drawing.Printing.PaperKind.Tabloid:
                return GrapeCity.Documents.Excel.PaperSize.PaperTabloid;
            case System.Drawing.Printing.PaperKind.Ledger:
                return GrapeCity.Documents.Excel.PaperSize.PaperLedger;
            case System.Drawing.Printing.PaperKind.Legal:
                return GrapeCity.Documents.Excel.PaperSize.PaperLegal;
            // Statement and Executive map by name as well; only the prefix differs between the two
            // enums.
            case System.Drawing.Printing.PaperKind.Statement:
                return GrapeCity.Documents.Excel.PaperSize.PaperStatement;
            case System.Drawing.Printing.PaperKind.Executive:
                return GrapeCity.Documents.Excel.PaperSize.PaperExecutive;
            // ISO A sizes map one to one here, A3 to PaperA3 and A4Small to PaperA4Small, while A2
            // and A6 have cases much further down rather than next to these.
            case System.Drawing.Printing.PaperKind.A3:
                return GrapeCity.Documents.Excel.PaperSize.PaperA3;
            case System.Drawing.Printing.PaperKind.A4:
                return GrapeCity.Documents.Excel.PaperSize.PaperA4;
            case System.Drawing.Printing.PaperKind.A4Small:
                return GrapeCity.Documents.Excel.PaperSize.PaperA4Small;
            case System.Drawing.Printing.PaperKind.A5:
                return GrapeCity.Documents.Excel.PaperSize.PaperA5;
            // This B4 is the plain sheet kind and maps to PaperB4. IsoB4, B4JisRotated and
            // B4Envelope each have separate cases with their own targets, so they must not be
            // folded onto this one.
            case System.Drawing.Printing.PaperKind.B4:
                return GrapeCity.Documents.Excel.PaperSize.PaperB4;
            case System.Drawing.Printing.PaperKind.B5:
                return GrapeCity.Documents.Excel.PaperSize.PaperB5;
            // Folio and Quarto keep their names unchanged apart from the prefix.
            case System.Drawing.Printing.PaperKind.Folio:
                return GrapeCity.Documents.Excel.PaperSize.PaperFolio;
            case System.Drawing.Printing.PaperKind.Quarto:
                return GrapeCity.Documents.Excel.PaperSize.PaperQuarto;
            // The "x" between the dimensions is dropped on the GrapeCity side: Standard10x14
            // becomes PaperStandard1014 and Standard11x17 becomes PaperStandard1117. The 9x11,
            // 10x11, 15x11 and 12x11 cases below follow the same rule.
            case System.Drawing.Printing.PaperKind.Standard10x14:
                return GrapeCity.Documents.Excel.PaperSize.PaperStandard1014;
            case System.Drawing.Printing.PaperKind.Standard11x17:
                return GrapeCity.Documents.Excel.PaperSize.PaperStandard1117;
            case System.Drawing.Printing.PaperKind.Note:
                return GrapeCity.Documents.Excel.PaperSize.PaperNote;
            // Numbered envelopes swap word order and drop "Number": Number9Envelope becomes
            // PaperEnvelope9. The same holds for 10, 11, 12 and 14, the only numbers with cases.
            case System.Drawing.Printing.PaperKind.Number9Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelope9;
            case System.Drawing.Printing.PaperKind.Number10Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelope10;
            case System.Drawing.Printing.PaperKind.Number11Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelope11;
            case System.Drawing.Printing.PaperKind.Number12Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelope12;
            case System.Drawing.Printing.PaperKind.Number14Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelope14;
            // Engineering sheets lose the "Sheet" suffix: CSheet becomes PaperC, DSheet becomes
            // PaperD and ESheet becomes PaperE.
            case System.Drawing.Printing.PaperKind.CSheet:
                return GrapeCity.Documents.Excel.PaperSize.PaperC;
            case System.Drawing.Printing.PaperKind.DSheet:
                return GrapeCity.Documents.Excel.PaperSize.PaperD;
            case System.Drawing.Printing.PaperKind.ESheet:
                return GrapeCity.Documents.Excel.PaperSize.PaperE;
            // Lettered envelopes move "Envelope" to the front: DLEnvelope becomes PaperEnvelopeDL,
            // and C3, C4, C5, C6 and C65 are converted the same way.
            case System.Drawing.Printing.PaperKind.DLEnvelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeDL;
            case System.Drawing.Printing.PaperKind.C5Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeC5;
            case System.Drawing.Printing.PaperKind.C3Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeC3;
            case System.Drawing.Printing.PaperKind.C4Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeC4;
            case System.Drawing.Printing.PaperKind.C6Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeC6;
            case System.Drawing.Printing.PaperKind.C65Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeC65;
            // B4Envelope, B5Envelope and B6Envelope map to PaperEnvelopeB4, PaperEnvelopeB5 and
            // PaperEnvelopeB6, which are separate from the PaperB4 and PaperB5 sheet values above.
            case System.Drawing.Printing.PaperKind.B4Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeB4;
            case System.Drawing.Printing.PaperKind.B5Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeB5;
            case System.Drawing.Printing.PaperKind.B6Envelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeB6;
            // Named envelopes also move "Envelope" to the front: ItalyEnvelope becomes
            // PaperEnvelopeItaly, and MonarchEnvelope and PersonalEnvelope follow suit.
            case System.Drawing.Printing.PaperKind.ItalyEnvelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeItaly;
            case System.Drawing.Printing.PaperKind.MonarchEnvelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeMonarch;
            case System.Drawing.Printing.PaperKind.PersonalEnvelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePersonal;
            // Fanfold kinds reorder words and shorten one: USStandardFanfold becomes
            // PaperFanfoldUS, GermanStandardFanfold becomes PaperFanfoldStdGerman and
            // GermanLegalFanfold becomes PaperFanfoldLegalGerman.
            case System.Drawing.Printing.PaperKind.USStandardFanfold:
                return GrapeCity.Documents.Excel.PaperSize.PaperFanfoldUS;
            case System.Drawing.Printing.PaperKind.GermanStandardFanfold:
                return GrapeCity.Documents.Excel.PaperSize.PaperFanfoldStdGerman;
            case System.Drawing.Printing.PaperKind.GermanLegalFanfold:
                return GrapeCity.Documents.Excel.PaperSize.PaperFanfoldLegalGerman;
            // Acronyms are upper-cased on the GrapeCity side, so IsoB4 becomes PaperISOB4. The
            // same happens to Jis and Prc in later cases.
            case System.Drawing.Printing.PaperKind.IsoB4:
                return GrapeCity.Documents.Excel.PaperSize.PaperISOB4;
            case System.Drawing.Printing.PaperKind.JapanesePostcard:
                return GrapeCity.Documents.Excel.PaperSize.PaperJapanesePostcard;
            case System.Drawing.Printing.PaperKind.Standard9x11:
                return GrapeCity.Documents.Excel.PaperSize.PaperStandard911;
            case System.Drawing.Printing.PaperKind.Standard10x11:
                return GrapeCity.Documents.Excel.PaperSize.PaperStandard1011;
            case System.Drawing.Printing.PaperKind.Standard15x11:
                return GrapeCity.Documents.Excel.PaperSize.PaperStandard1511;
            // InviteEnvelope follows the envelope rule, giving PaperEnvelopeInvite.
            case System.Drawing.Printing.PaperKind.InviteEnvelope:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeInvite;
            // Extra, Plus and Transverse variants keep their suffix and get their own targets
            // rather than collapsing onto the base size, so LetterExtra stays distinct from Letter
            // and A4Extra from A4.
            case System.Drawing.Printing.PaperKind.LetterExtra:
                return GrapeCity.Documents.Excel.PaperSize.PaperLetterExtra;
            case System.Drawing.Printing.PaperKind.LegalExtra:
                return GrapeCity.Documents.Excel.PaperSize.PaperLegalExtra;
            case System.Drawing.Printing.PaperKind.TabloidExtra:
                return GrapeCity.Documents.Excel.PaperSize.PaperTabloidExtra;
            case System.Drawing.Printing.PaperKind.A4Extra:
                return GrapeCity.Documents.Excel.PaperSize.PaperA4Extra;
            // Transverse kinds map to matching Transverse values. LetterExtraTransverse keeps both
            // suffixes in the same order on both sides, as A3ExtraTransverse does further down.
            case System.Drawing.Printing.PaperKind.LetterTransverse:
                return GrapeCity.Documents.Excel.PaperSize.PaperLetterTransverse;
            case System.Drawing.Printing.PaperKind.A4Transverse:
                return GrapeCity.Documents.Excel.PaperSize.PaperA4Transverse;
            case System.Drawing.Printing.PaperKind.LetterExtraTransverse:
                return GrapeCity.Documents.Excel.PaperSize.PaperLetterExtraTransverse;
            // APlus and BPlus become PaperAPlus and PaperBPlus, and LetterPlus and A4Plus follow
            // the same suffix rule.
            case System.Drawing.Printing.PaperKind.APlus:
                return GrapeCity.Documents.Excel.PaperSize.PaperAPlus;
            case System.Drawing.Printing.PaperKind.BPlus:
                return GrapeCity.Documents.Excel.PaperSize.PaperBPlus;
            case System.Drawing.Printing.PaperKind.LetterPlus:
                return GrapeCity.Documents.Excel.PaperSize.PaperLetterPlus;
            case System.Drawing.Printing.PaperKind.A4Plus:
                return GrapeCity.Documents.Excel.PaperSize.PaperA4Plus;
            case System.Drawing.Printing.PaperKind.A5Transverse:
                return GrapeCity.Documents.Excel.PaperSize.PaperA5Transverse;
            case System.Drawing.Printing.PaperKind.B5Transverse:
                return GrapeCity.Documents.Excel.PaperSize.PaperB5Transverse;
            // A3Extra, A5Extra and B5Extra keep the "Extra" suffix; A5Extra and B5Extra have no
            // Transverse counterpart among these cases.
            case System.Drawing.Printing.PaperKind.A3Extra:
                return GrapeCity.Documents.Excel.PaperSize.PaperA3Extra;
            case System.Drawing.Printing.PaperKind.A5Extra:
                return GrapeCity.Documents.Excel.PaperSize.PaperA5Extra;
            case System.Drawing.Printing.PaperKind.B5Extra:
                return GrapeCity.Documents.Excel.PaperSize.PaperB5Extra;
            case System.Drawing.Printing.PaperKind.A2:
                return GrapeCity.Documents.Excel.PaperSize.PaperA2;
            case System.Drawing.Printing.PaperKind.A3Transverse:
                return GrapeCity.Documents.Excel.PaperSize.PaperA3Transverse;
            case System.Drawing.Printing.PaperKind.A3ExtraTransverse:
                return GrapeCity.Documents.Excel.PaperSize.PaperA3ExtraTransverse;
            // JapaneseDoublePostcard keeps its full name, unlike the Japanese envelopes, which
            // lose the "Japanese" word.
            case System.Drawing.Printing.PaperKind.JapaneseDoublePostcard:
                return GrapeCity.Documents.Excel.PaperSize.PaperJapaneseDoublePostcard;
            case System.Drawing.Printing.PaperKind.A6:
                return GrapeCity.Documents.Excel.PaperSize.PaperA6;
            // Japanese envelopes drop "Japanese" and "Number": JapaneseEnvelopeKakuNumber2 becomes
            // PaperEnvelopeKaku2. The Chou and You cases follow the same rule.
            case System.Drawing.Printing.PaperKind.JapaneseEnvelopeKakuNumber2:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeKaku2;
            case System.Drawing.Printing.PaperKind.JapaneseEnvelopeKakuNumber3:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeKaku3;
            case System.Drawing.Printing.PaperKind.JapaneseEnvelopeChouNumber3:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeChou3;
            case System.Drawing.Printing.PaperKind.JapaneseEnvelopeChouNumber4:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeChou4;
            // Rotated kinds keep "Rotated" as a suffix and each maps to its own Rotated value, so
            // the orientation carried by the kind survives the conversion: A4Rotated gives
            // PaperA4Rotated, not PaperA4.
            case System.Drawing.Printing.PaperKind.LetterRotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperLetterRotated;
            case System.Drawing.Printing.PaperKind.A3Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperA3Rotated;
            case System.Drawing.Printing.PaperKind.A4Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperA4Rotated;
            case System.Drawing.Printing.PaperKind.A5Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperA5Rotated;
            // Jis is upper-cased before the suffix: B4JisRotated becomes PaperB4JISRotated and
            // B5JisRotated becomes PaperB5JISRotated.
            case System.Drawing.Printing.PaperKind.B4JisRotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperB4JISRotated;
            case System.Drawing.Printing.PaperKind.B5JisRotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperB5JISRotated;
            case System.Drawing.Printing.PaperKind.JapanesePostcardRotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperJapanesePostcardRotated;
            case System.Drawing.Printing.PaperKind.JapaneseDoublePostcardRotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperJapaneseDoublePostcardRotated;
            case System.Drawing.Printing.PaperKind.A6Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperA6Rotated;
            // Rotated Japanese envelopes apply both rules at once:
            // JapaneseEnvelopeKakuNumber2Rotated becomes PaperEnvelopeKaku2Rotated, with "Rotated"
            // after the number.
            case System.Drawing.Printing.PaperKind.JapaneseEnvelopeKakuNumber2Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeKaku2Rotated;
            case System.Drawing.Printing.PaperKind.JapaneseEnvelopeKakuNumber3Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeKaku3Rotated;
            case System.Drawing.Printing.PaperKind.JapaneseEnvelopeChouNumber3Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeChou3Rotated;
            case System.Drawing.Printing.PaperKind.JapaneseEnvelopeChouNumber4Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeChou4Rotated;
            // B6Jis has both an unrotated and a rotated case, each upper-casing Jis, giving
            // PaperB6JIS and PaperB6JISRotated.
            case System.Drawing.Printing.PaperKind.B6Jis:
                return GrapeCity.Documents.Excel.PaperSize.PaperB6JIS;
            case System.Drawing.Printing.PaperKind.B6JisRotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperB6JISRotated;
            // Standard12x11 drops the "x" like the other Standard sizes and gives
            // PaperStandard1211.
            case System.Drawing.Printing.PaperKind.Standard12x11:
                return GrapeCity.Documents.Excel.PaperSize.PaperStandard1211;
            case System.Drawing.Printing.PaperKind.JapaneseEnvelopeYouNumber4:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeYou4;
            case System.Drawing.Printing.PaperKind.JapaneseEnvelopeYouNumber4Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopeYou4Rotated;
            // PRC sheet sizes upper-case Prc: Prc16K becomes PaperPRC16K, and Prc32K and Prc32KBig
            // keep their size suffixes unchanged.
            case System.Drawing.Printing.PaperKind.Prc16K:
                return GrapeCity.Documents.Excel.PaperSize.PaperPRC16K;
            case System.Drawing.Printing.PaperKind.Prc32K:
                return GrapeCity.Documents.Excel.PaperSize.PaperPRC32K;
            case System.Drawing.Printing.PaperKind.Prc32KBig:
                return GrapeCity.Documents.Excel.PaperSize.PaperPRC32KBig;
            // PRC envelopes drop "Number" and put Envelope first: PrcEnvelopeNumber1 becomes
            // PaperEnvelopePRC1, with the same pattern for numbers 1 through 10.
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber1:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC1;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber2:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC2;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber3:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC3;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber4:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC4;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber5:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC5;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber6:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC6;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber7:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC7;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber8:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC8;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber9:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC9;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber10:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC10;
            // Rotated PRC sheets add "Rotated" after the size: Prc32KBigRotated becomes
            // PaperPRC32KBigRotated.
            case System.Drawing.Printing.PaperKind.Prc16KRotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperPRC16KRotated;
            case System.Drawing.Printing.PaperKind.Prc32KRotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperPRC32KRotated;
            case System.Drawing.Printing.PaperKind.Prc32KBigRotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperPRC32KBigRotated;
            // Rotated PRC envelopes combine the envelope and rotation rules:
            // PrcEnvelopeNumber10Rotated becomes PaperEnvelopePRC10Rotated, covering numbers 1
            // through 10.
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber1Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC1Rotated;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber2Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC2Rotated;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber3Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC3Rotated;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber4Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC4Rotated;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber5Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC5Rotated;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber6Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC6Rotated;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber7Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC7Rotated;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber8Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC8Rotated;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber9Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC9Rotated;
            case System.Drawing.Printing.PaperKind.PrcEnvelopeNumber10Rotated:
                return GrapeCity.Documents.Excel.PaperSize.PaperEnvelopePRC10Rotated;
            // Reached by PaperKind.Custom, which has no case, and by any integer cast to PaperKind
            // that matches no case above; these return PaperUser instead of throwing.
            default:
                return GrapeCity.Documents.Excel.PaperSize.PaperUser;
        }
    }
}
