/*
 * Hot-key identifiers grouped by number range: private ones from 0x200, and language groups at
 * 0x10, 0x30, 0x50 and 0x70. PrivateTriggerReconversion and TraditionalChineseTriggerReconversion
 * share 0x203, so they compare equal, and converting either to a string may yield the other's
 * name.
 */
namespace C1.Win.Input.GrapeCity.Framework.Input
{
    public enum ImeHotKeys
    {
        PrivateResendResultString = 0x200,
        PrivatePreviousComposition = 0x201,
        PrivateUIStyleToggle = 0x202,
        PrivateTriggerReconversion = 0x203,
        JanpaneseOpenClose = 0x30,
        KoreanShapeToggle = 0x50,
        KoreanHanjaConvert = 0x51,
        KoreanEnglish = 0x52,
        SimplifiedChineseNonImeToggle = 0x10,
        SimplifiedChineseShapeToggle = 0x11,
        SimplifiedChineseSymbolToggle = 0x12,
        TraditionalChineseNonImeToggle = 0x70,
        TraditionalChineseShapeToggle = 0x71,
        TraditionalChineseSymbolToggle = 0x72,
        TraditionalChineseTriggerReconversion = 0x203
    }
}
