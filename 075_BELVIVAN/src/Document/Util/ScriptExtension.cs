/*
 * Each listed set of writing scripts gets one byte-sized code, named by four-letter script codes
 * joined with underscores. Members run 0 to 47 as one sequence rather than bit flags, so sets
 * cannot be combined with | and an unlisted set has no value.
 */
using System.Diagnostics.CodeAnalysis;

namespace BELVIVAN.Document.Util {
    /// <summary>
    /// Values are ordered by how many scripts they name, then alphabetically; the highest, 47, fits
    /// the byte backing type.
    /// </summary>
    internal enum ScriptExtension : byte {
        /// <summary>
        /// Zero is the default, so an unset field reads as NoExtension.
        /// </summary>
        NoExtension = 0,
        OtherExtension = 1,
        Beng = 2,
        Deva = 3,
        Dupl = 4,
        Grek = 5,
        Hani = 6,
        Latn = 7,
        Arab_Copt = 8,
        Arab_Syrc = 9,
        Arab_Thaa = 10,
        Armn_Geor = 11,
        Beng_Deva = 12,
        Bopo_Hani = 13,
        Bugi_Java = 14,
        Cprt_Linb = 15,
        Cyrl_Glag = 16,
        Cyrl_Latn = 17,
        Cyrl_Perm = 18,
        Deva_Gran = 19,
        Deva_Knda = 20,
        Deva_Shrd = 21,
        Deva_Taml = 22,
        Geor_Latn = 23,
        Gran_Taml = 24,
        Gujr_Khoj = 25,
        Guru_Mult = 26,
        Hira_Kana = 27,
        Mong_Phag = 28,
        Arab_Syrc_Thaa = 29,
        Beng_Cakm_Sylo = 30,
        Cakm_Mymr_Tale = 31,
        Cprt_Lina_Linb = 32,
        Deva_Gran_Latn = 33,
        Deva_Kthi_Mahj = 34,
        Hani_Hira_Kana = 35,
        Kali_Latn_Mymr = 36,
        /// <summary>
        /// From here, each set names four or more scripts.
        /// </summary>
        Buhd_Hano_Tagb_Tglg = 37,
        Bopo_Hang_Hani_Hira_Kana = 38,
        Deva_Knda_Mlym_Taml_Telu = 39,
        Adlm_Arab_Mand_Mani_Phlp_Syrc = 40,
        Bopo_Hang_Hani_Hira_Kana_Yiii = 41,
        Deva_Gujr_Guru_Kthi_Mahj_Modi_Sind_Takr_Tirh = 42,
        Deva_Gujr_Guru_Knda_Kthi_Mahj_Modi_Sind_Takr_Tirh = 43,
        Beng_Deva_Gran_Gujr_Guru_Knda_Latn_Mlym_Orya_Taml_Telu = 44,
        Beng_Deva_Gran_Gujr_Guru_Knda_Latn_Mlym_Orya_Shrd_Taml_Telu = 45,
        Beng_Deva_Gran_Gujr_Guru_Knda_Mahj_Mlym_Orya_Sind_Sinh_Sylo_Takr_Taml_Telu_Tirh = 46,
        Beng_Deva_Gran_Gujr_Guru_Knda_Limb_Mahj_Mlym_Orya_Sind_Sinh_Sylo_Takr_Taml_Telu_Tirh = 47,
    }
}
