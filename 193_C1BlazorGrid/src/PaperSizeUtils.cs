/*
 * Converts a System.Drawing.Printing.PaperKind into the GrapeCity Excel PaperSize enum with a
 * single switch in which each case returns at once. Most pairs differ only by the "Paper" prefix,
 * and the comments below mark the pairs whose names diverge further. Custom and every value
 * without a case both become PaperUser, so the method never throws for an unknown kind.
 */
using GrapeCity.Documents.Excel;
using System.Drawing.Printing;
using PaperSize = GrapeCity.Documents.Excel.PaperSize;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Holds no state, so its one method can be called from anywhere in the assembly, in any order.
    /// </summary>
    internal static class PaperSizeUtils
    {
        /// <summary>
        /// Convert a .NET PaperKind to XLSX PaperSize.
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        public static PaperSize PaperKindDotNetToXL(PaperKind kind)
        {
            // Each case returns immediately, so case order has no effect on the result. Listing a
            // kind twice would not compile.
            switch (kind)
            {
                // Custom maps to PaperUser, the same value the default branch returns, so the
                // result alone cannot tell a custom kind from an unlisted one.
                case PaperKind.Custom:
                    return PaperSize.PaperUser;
                case PaperKind.Letter:
                    return PaperSize.PaperLetter;
                case PaperKind.LetterSmall:
                    return PaperSize.PaperLetterSmall;
                case PaperKind.Tabloid:
                    return PaperSize.PaperTabloid;
                case PaperKind.Ledger:
                    return PaperSize.PaperLedger;
                case PaperKind.Legal:
                    return PaperSize.PaperLegal;
                case PaperKind.Statement:
                    return PaperSize.PaperStatement;
                case PaperKind.Executive:
                    return PaperSize.PaperExecutive;
                case PaperKind.A3:
                    return PaperSize.PaperA3;
                case PaperKind.A4:
                    return PaperSize.PaperA4;
                case PaperKind.A4Small:
                    return PaperSize.PaperA4Small;
                case PaperKind.A5:
                    return PaperSize.PaperA5;
                case PaperKind.B4:
                    return PaperSize.PaperB4;
                case PaperKind.B5:
                    return PaperSize.PaperB5;
                case PaperKind.Folio:
                    return PaperSize.PaperFolio;
                case PaperKind.Quarto:
                    return PaperSize.PaperQuarto;
                // The Excel name drops the .NET "Standard" prefix here: Standard10x14 becomes
                // Paper10x14, and Standard11x17 becomes Paper11x17.
                case PaperKind.Standard10x14:
                    return PaperSize.Paper10x14;
                case PaperKind.Standard11x17:
                    return PaperSize.Paper11x17;
                case PaperKind.Note:
                    return PaperSize.PaperNote;
                // .NET puts the number before "Envelope", while Excel puts it after:
                // Number9Envelope becomes PaperEnvelope9. This holds through Number14Envelope.
                case PaperKind.Number9Envelope:
                    return PaperSize.PaperEnvelope9;
                case PaperKind.Number10Envelope:
                    return PaperSize.PaperEnvelope10;
                case PaperKind.Number11Envelope:
                    return PaperSize.PaperEnvelope11;
                case PaperKind.Number12Envelope:
                    return PaperSize.PaperEnvelope12;
                case PaperKind.Number14Envelope:
                    return PaperSize.PaperEnvelope14;
                // Only the letter case differs: CSheet maps to PaperCsheet, and DSheet and ESheet
                // follow the same form.
                case PaperKind.CSheet:
                    return PaperSize.PaperCsheet;
                case PaperKind.DSheet:
                    return PaperSize.PaperDsheet;
                case PaperKind.ESheet:
                    return PaperSize.PaperEsheet;
                // Envelope codes move from the front to the end: DLEnvelope becomes
                // PaperEnvelopeDL. The same applies to C5, C3, C4, C6, C65, B4, B5, B6 and the
                // named Italy, Monarch and Personal envelopes.
                case PaperKind.DLEnvelope:
                    return PaperSize.PaperEnvelopeDL;
                case PaperKind.C5Envelope:
                    return PaperSize.PaperEnvelopeC5;
                case PaperKind.C3Envelope:
                    return PaperSize.PaperEnvelopeC3;
                case PaperKind.C4Envelope:
                    return PaperSize.PaperEnvelopeC4;
                case PaperKind.C6Envelope:
                    return PaperSize.PaperEnvelopeC6;
                case PaperKind.C65Envelope:
                    return PaperSize.PaperEnvelopeC65;
                case PaperKind.B4Envelope:
                    return PaperSize.PaperEnvelopeB4;
                case PaperKind.B5Envelope:
                    return PaperSize.PaperEnvelopeB5;
                case PaperKind.B6Envelope:
                    return PaperSize.PaperEnvelopeB6;
                case PaperKind.ItalyEnvelope:
                    return PaperSize.PaperEnvelopeItaly;
                case PaperKind.MonarchEnvelope:
                    return PaperSize.PaperEnvelopeMonarch;
                case PaperKind.PersonalEnvelope:
                    return PaperSize.PaperEnvelopePersonal;
                // The fanfold names are rearranged. USStandardFanfold becomes PaperFanfoldUS and
                // drops "Standard", while GermanStandardFanfold keeps it as PaperFanfoldStdGerman.
                case PaperKind.USStandardFanfold:
                    return PaperSize.PaperFanfoldUS;
                case PaperKind.GermanStandardFanfold:
                    return PaperSize.PaperFanfoldStdGerman;
                case PaperKind.GermanLegalFanfold:
                    return PaperSize.PaperFanfoldLegalGerman;
                case PaperKind.IsoB4:
                    return PaperSize.PaperISOB4;
                case PaperKind.JapanesePostcard:
                    return PaperSize.PaperJapanesePostcard;
                // Dimension names map onto numbered names here: Standard9x11, Standard10x11 and
                // Standard15x11 become PaperStandardSize3, 4 and 5. Standard12x11 further down
                // becomes PaperStandardSize6.
                case PaperKind.Standard9x11:
                    return PaperSize.PaperStandardSize3;
                case PaperKind.Standard10x11:
                    return PaperSize.PaperStandardSize4;
                case PaperKind.Standard15x11:
                    return PaperSize.PaperStandardSize5;
                // Unlike the envelope pairs above, this one keeps the .NET word order,
                // PaperInviteEnvelope, and does not start with Envelope.
                case PaperKind.InviteEnvelope:
                    return PaperSize.PaperInviteEnvelope;
                case PaperKind.LetterExtra:
                    return PaperSize.PaperLetterExtra;
                case PaperKind.LegalExtra:
                    return PaperSize.PaperLegalExtra;
                case PaperKind.TabloidExtra:
                    return PaperSize.PaperTabloidExtra;
                case PaperKind.A4Extra:
                    return PaperSize.PaperA4Extra;
                // Transverse kinds keep "Transverse" as a suffix on both sides, for example
                // LetterTransverse and PaperLetterTransverse.
                case PaperKind.LetterTransverse:
                    return PaperSize.PaperLetterTransverse;
                case PaperKind.A4Transverse:
                    return PaperSize.PaperA4Transverse;
                case PaperKind.LetterExtraTransverse:
                    return PaperSize.PaperLetterExtraTransverse;
                case PaperKind.APlus:
                    return PaperSize.PaperAPlus;
                case PaperKind.BPlus:
                    return PaperSize.PaperBPlus;
                case PaperKind.LetterPlus:
                    return PaperSize.PaperLetterPlus;
                case PaperKind.A4Plus:
                    return PaperSize.PaperA4Plus;
                case PaperKind.A5Transverse:
                    return PaperSize.PaperA5Transverse;
                // The names diverge here: PaperKind.B5Transverse has no "Jis", but the Excel
                // member it maps to is PaperJISB5Transverse.
                case PaperKind.B5Transverse:
                    return PaperSize.PaperJISB5Transverse;
                case PaperKind.A3Extra:
                    return PaperSize.PaperA3Extra;
                case PaperKind.A5Extra:
                    return PaperSize.PaperA5Extra;
                // B5Extra keeps the plain B5 name, PaperB5Extra, unlike B5Transverse just above.
                case PaperKind.B5Extra:
                    return PaperSize.PaperB5Extra;
                case PaperKind.A2:
                    return PaperSize.PaperA2;
                case PaperKind.A3Transverse:
                    return PaperSize.PaperA3Transverse;
                case PaperKind.A3ExtraTransverse:
                    return PaperSize.PaperA3ExtraTransverse;
                case PaperKind.JapaneseDoublePostcard:
                    return PaperSize.PaperJapaneseDoublePostcard;
                case PaperKind.A6:
                    return PaperSize.PaperA6;
                // Japanese envelopes shorten to the series name and number:
                // JapaneseEnvelopeKakuNumber2 becomes PaperEnvelopeKaku2, and the Chou kinds
                // follow the same form.
                case PaperKind.JapaneseEnvelopeKakuNumber2:
                    return PaperSize.PaperEnvelopeKaku2;
                case PaperKind.JapaneseEnvelopeKakuNumber3:
                    return PaperSize.PaperEnvelopeKaku3;
                case PaperKind.JapaneseEnvelopeChouNumber3:
                    return PaperSize.PaperEnvelopeChou3;
                case PaperKind.JapaneseEnvelopeChouNumber4:
                    return PaperSize.PaperEnvelopeChou4;
                // From here, rotated kinds keep "Rotated" as a suffix on both sides: LetterRotated
                // becomes PaperLetterRotated.
                case PaperKind.LetterRotated:
                    return PaperSize.PaperLetterRotated;
                case PaperKind.A3Rotated:
                    return PaperSize.PaperA3Rotated;
                case PaperKind.A4Rotated:
                    return PaperSize.PaperA4Rotated;
                case PaperKind.A5Rotated:
                    return PaperSize.PaperA5Rotated;
                // .NET writes "Jis" after the size in mixed case, while Excel writes "JIS" before
                // it in capitals: B4JisRotated becomes PaperJISB4Rotated.
                case PaperKind.B4JisRotated:
                    return PaperSize.PaperJISB4Rotated;
                case PaperKind.B5JisRotated:
                    return PaperSize.PaperJISB5Rotated;
                case PaperKind.JapanesePostcardRotated:
                    return PaperSize.PaperJapanesePostcardRotated;
                case PaperKind.JapaneseDoublePostcardRotated:
                    return PaperSize.PaperJapaneseDoublePostcardRotated;
                case PaperKind.A6Rotated:
                    return PaperSize.PaperA6Rotated;
                case PaperKind.JapaneseEnvelopeKakuNumber2Rotated:
                    return PaperSize.PaperEnvelopeKaku2Rotated;
                case PaperKind.JapaneseEnvelopeKakuNumber3Rotated:
                    return PaperSize.PaperEnvelopeKaku3Rotated;
                case PaperKind.JapaneseEnvelopeChouNumber3Rotated:
                    return PaperSize.PaperEnvelopeChou3Rotated;
                case PaperKind.JapaneseEnvelopeChouNumber4Rotated:
                    return PaperSize.PaperEnvelopeChou4Rotated;
                // Here JIS comes after the size on the Excel side, so B6Jis becomes PaperB6JIS,
                // unlike PaperJISB4Rotated above.
                case PaperKind.B6Jis:
                    return PaperSize.PaperB6JIS;
                case PaperKind.B6JisRotated:
                    return PaperSize.PaperB6JISRotated;
                // This completes the numbered series that begins with Standard9x11 mapping to
                // PaperStandardSize3.
                case PaperKind.Standard12x11:
                    return PaperSize.PaperStandardSize6;
                // The You envelope keeps the "Japanese" prefix that the Kaku and Chou mappings
                // drop: PaperJapaneseEnvelopeYou4.
                case PaperKind.JapaneseEnvelopeYouNumber4:
                    return PaperSize.PaperJapaneseEnvelopeYou4;
                case PaperKind.JapaneseEnvelopeYouNumber4Rotated:
                    return PaperSize.PaperJapaneseEnvelopeYou4Rotated;
                // For unrotated PRC sizes, Excel puts "PRC" last: Prc16K becomes Paper16KPRC, and
                // Prc32KBig becomes Paper32KBigPRC.
                case PaperKind.Prc16K:
                    return PaperSize.Paper16KPRC;
                case PaperKind.Prc32K:
                    return PaperSize.Paper32KPRC;
                case PaperKind.Prc32KBig:
                    return PaperSize.Paper32KBigPRC;
                // PRC envelopes drop "Number" and place "PRC" after "Envelope": PrcEnvelopeNumber1
                // becomes PaperEnvelopePRC1, and so on through number 10.
                case PaperKind.PrcEnvelopeNumber1:
                    return PaperSize.PaperEnvelopePRC1;
                case PaperKind.PrcEnvelopeNumber2:
                    return PaperSize.PaperEnvelopePRC2;
                case PaperKind.PrcEnvelopeNumber3:
                    return PaperSize.PaperEnvelopePRC3;
                case PaperKind.PrcEnvelopeNumber4:
                    return PaperSize.PaperEnvelopePRC4;
                case PaperKind.PrcEnvelopeNumber5:
                    return PaperSize.PaperEnvelopePRC5;
                case PaperKind.PrcEnvelopeNumber6:
                    return PaperSize.PaperEnvelopePRC6;
                case PaperKind.PrcEnvelopeNumber7:
                    return PaperSize.PaperEnvelopePRC7;
                case PaperKind.PrcEnvelopeNumber8:
                    return PaperSize.PaperEnvelopePRC8;
                case PaperKind.PrcEnvelopeNumber9:
                    return PaperSize.PaperEnvelopePRC9;
                case PaperKind.PrcEnvelopeNumber10:
                    return PaperSize.PaperEnvelopePRC10;
                // Rotated PRC sizes put "PRC" first instead: Prc16KRotated becomes
                // PaperPRC16KRotated. That name is not Paper16KPRC with "Rotated" appended, so the
                // rotated names cannot be derived from the unrotated ones.
                case PaperKind.Prc16KRotated:
                    return PaperSize.PaperPRC16KRotated;
                case PaperKind.Prc32KRotated:
                    return PaperSize.PaperPRC32KRotated;
                case PaperKind.Prc32KBigRotated:
                    return PaperSize.PaperPRC32KBigRotated;
                // Rotated PRC envelopes do follow the unrotated envelope form with "Rotated"
                // appended: PrcEnvelopeNumber1Rotated becomes PaperEnvelopePRC1Rotated.
                case PaperKind.PrcEnvelopeNumber1Rotated:
                    return PaperSize.PaperEnvelopePRC1Rotated;
                case PaperKind.PrcEnvelopeNumber2Rotated:
                    return PaperSize.PaperEnvelopePRC2Rotated;
                case PaperKind.PrcEnvelopeNumber3Rotated:
                    return PaperSize.PaperEnvelopePRC3Rotated;
                case PaperKind.PrcEnvelopeNumber4Rotated:
                    return PaperSize.PaperEnvelopePRC4Rotated;
                case PaperKind.PrcEnvelopeNumber5Rotated:
                    return PaperSize.PaperEnvelopePRC5Rotated;
                case PaperKind.PrcEnvelopeNumber6Rotated:
                    return PaperSize.PaperEnvelopePRC6Rotated;
                case PaperKind.PrcEnvelopeNumber7Rotated:
                    return PaperSize.PaperEnvelopePRC7Rotated;
                case PaperKind.PrcEnvelopeNumber8Rotated:
                    return PaperSize.PaperEnvelopePRC8Rotated;
                case PaperKind.PrcEnvelopeNumber9Rotated:
                    return PaperSize.PaperEnvelopePRC9Rotated;
                case PaperKind.PrcEnvelopeNumber10Rotated:
                    return PaperSize.PaperEnvelopePRC10Rotated;
                // Any value without a case, including an integer cast to PaperKind that names no
                // member, falls back to PaperUser instead of throwing.
                default:
                    return PaperSize.PaperUser;
            }
        }
    }
}
