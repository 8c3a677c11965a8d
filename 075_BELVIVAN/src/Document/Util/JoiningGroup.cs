namespace BELVIVAN.Document.Util {
    /// <summary>
    /// Arabic joining groups.
    /// </summary>
    /// <remarks>
    /// Arabic letters are divided into groups of letters which can join together
    /// in compatible common forms. This type is used to represent those groups.
    /// </remarks>
    public enum JoiningGroup : byte {
        /// <summary>
        /// African Feh.
        /// </summary>
        African_Feh,
        /// <summary>
        /// African Noon.
        /// </summary>
        African_Noon,
        /// <summary>
        /// African Qaf.
        /// </summary>
        African_Qaf,
        /// <summary>
        /// Ain.
        /// </summary>
        Ain,
        /// <summary>
        /// Alaph.
        /// </summary>
        Alaph,
        /// <summary>
        /// Alef.
        /// </summary>
        Alef,
        /// <summary>
        /// Beh.
        /// </summary>
        Beh,
        /// <summary>
        /// Beth.
        /// </summary>
        Beth,
        /// <summary>
        /// Burushaski Yeh Barree.
        /// </summary>
        Burushaski_Yeh_Barree,
        /// <summary>
        /// Dal.
        /// </summary>
        Dal,
        /// <summary>
        /// Dalath Rish.
        /// </summary>
        Dalath_Rish,
        /// <summary>
        /// E.
        /// </summary>
        E,
        /// <summary>
        /// Farsi Yeh.
        /// </summary>
        Farsi_Yeh,
        /// <summary>
        /// Fe.
        /// </summary>
        Fe,
        /// <summary>
        /// Feh.
        /// </summary>
        Feh,
        /// <summary>
        /// Final Semkath.
        /// </summary>
        Final_Semkath,
        /// <summary>
        /// Gaf.
        /// </summary>
        Gaf,
        /// <summary>
        /// Gamal.
        /// </summary>
        Gamal,
        /// <summary>
        /// Hah.
        /// </summary>
        Hah,
        /// <summary>
        /// He.
        /// </summary>
        He,
        /// <summary>
        /// Heh.
        /// </summary>
        Heh,
        /// <summary>
        /// Heh Goal.
        /// </summary>
        Heh_Goal,
        /// <summary>
        /// Heth.
        /// </summary>
        Heth,
        /// <summary>
        /// Kaf.
        /// </summary>
        Kaf,
        /// <summary>
        /// Kaph.
        /// </summary>
        Kaph,
        /// <summary>
        /// Khaph.
        /// </summary>
        Khaph,
        /// <summary>
        /// Knotted Heh.
        /// </summary>
        Knotted_Heh,
        /// <summary>
        /// Lam.
        /// </summary>
        Lam,
        /// <summary>
        /// Lamadh.
        /// </summary>
        Lamadh,
        /// <summary>
        /// Malayalam Bha.
        /// </summary>
        Malayalam_Bha,
        /// <summary>
        /// Malayalam Ja.
        /// </summary>
        Malayalam_Ja,
        /// <summary>
        /// Malayalam Lla.
        /// </summary>
        Malayalam_Lla,
        /// <summary>
        /// Malayalam Llla.
        /// </summary>
        Malayalam_Llla,
        /// <summary>
        /// Malayalam Nga.
        /// </summary>
        Malayalam_Nga,
        /// <summary>
        /// Malayalam Nna.
        /// </summary>
        Malayalam_Nna,
        /// <summary>
        /// Malayalam Nnna.
        /// </summary>
        Malayalam_Nnna,
        /// <summary>
        /// Malayalam Nya.
        /// </summary>
        Malayalam_Nya,
        /// <summary>
        /// Malayalam Ra.
        /// </summary>
        Malayalam_Ra,
        /// <summary>
        /// Malayalam Ssa.
        /// </summary>
        Malayalam_Ssa,
        /// <summary>
        /// Malayalam Tta.
        /// </summary>
        Malayalam_Tta,
        /// <summary>
        /// Manichaean Aleph.
        /// </summary>
        Manichaean_Aleph,
        /// <summary>
        /// Manichaean Ayin.
        /// </summary>
        Manichaean_Ayin,
        /// <summary>
        /// Manichaean Beth.
        /// </summary>
        Manichaean_Beth,
        /// <summary>
        /// Manichaean Daleth.
        /// </summary>
        Manichaean_Daleth,
        /// <summary>
        /// Manichaean Dhamedh.
        /// </summary>
        Manichaean_Dhamedh,
        /// <summary>
        /// Manichaean Five.
        /// </summary>
        Manichaean_Five,
        /// <summary>
        /// Manichaean Gimel.
        /// </summary>
        Manichaean_Gimel,
        /// <summary>
        /// Manichaean Heth.
        /// </summary>
        Manichaean_Heth,
        /// <summary>
        /// Manichaean Hundred.
        /// </summary>
        Manichaean_Hundred,
        /// <summary>
        /// Manichaean Kaph.
        /// </summary>
        Manichaean_Kaph,
        /// <summary>
        /// Manichaean Lamedh.
        /// </summary>
        Manichaean_Lamedh,
        /// <summary>
        /// Manichaean Mem.
        /// </summary>
        Manichaean_Mem,
        /// <summary>
        /// Manichaean Nun.
        /// </summary>
        Manichaean_Nun,
        /// <summary>
        /// Manichaean One.
        /// </summary>
        Manichaean_One,
        /// <summary>
        /// Manichaean Pe.
        /// </summary>
        Manichaean_Pe,
        /// <summary>
        /// Manichaean Qoph.
        /// </summary>
        Manichaean_Qoph,
        /// <summary>
        /// Manichaean Resh.
        /// </summary>
        Manichaean_Resh,
        /// <summary>
        /// Manichaean Sadhe.
        /// </summary>
        Manichaean_Sadhe,
        /// <summary>
        /// Manichaean Samekh.
        /// </summary>
        Manichaean_Samekh,
        /// <summary>
        /// Manichaean Taw.
        /// </summary>
        Manichaean_Taw,
        /// <summary>
        /// Manichaean Ten.
        /// </summary>
        Manichaean_Ten,
        /// <summary>
        /// Manichaean Teth.
        /// </summary>
        Manichaean_Teth,
        /// <summary>
        /// Manichaean Thamedh.
        /// </summary>
        Manichaean_Thamedh,
        /// <summary>
        /// Manichaean Twenty.
        /// </summary>
        Manichaean_Twenty,
        /// <summary>
        /// Manichaean Waw.
        /// </summary>
        Manichaean_Waw,
        /// <summary>
        /// Manichaean Yodh.
        /// </summary>
        Manichaean_Yodh,
        /// <summary>
        /// Manichaean Zayin.
        /// </summary>
        Manichaean_Zayin,
        /// <summary>
        /// Meem.
        /// </summary>
        Meem,
        /// <summary>
        /// Mim.
        /// </summary>
        Mim,
        /// <summary>
        /// No Joining Group.
        /// </summary>
        No_Joining_Group,
        /// <summary>
        /// Noon.
        /// </summary>
        Noon,
        /// <summary>
        /// Nun.
        /// </summary>
        Nun,
        /// <summary>
        /// Nya.
        /// </summary>
        Nya,
        /// <summary>
        /// Pe.
        /// </summary>
        Pe,
        /// <summary>
        /// Qaf.
        /// </summary>
        Qaf,
        /// <summary>
        /// Qaph.
        /// </summary>
        Qaph,
        /// <summary>
        /// Reh.
        /// </summary>
        Reh,
        /// <summary>
        /// Reversed Pe.
        /// </summary>
        Reversed_Pe,
        /// <summary>
        /// Rohingya Yeh.
        /// </summary>
        Rohingya_Yeh,
        /// <summary>
        /// Sad.
        /// </summary>
        Sad,
        /// <summary>
        /// Sadhe.
        /// </summary>
        Sadhe,
        /// <summary>
        /// Seen.
        /// </summary>
        Seen,
        /// <summary>
        /// Semkath.
        /// </summary>
        Semkath,
        /// <summary>
        /// Shin.
        /// </summary>
        Shin,
        /// <summary>
        /// Straight Waw.
        /// </summary>
        Straight_Waw,
        /// <summary>
        /// Swash Kaf.
        /// </summary>
        Swash_Kaf,
        /// <summary>
        /// Syriac Waw.
        /// </summary>
        Syriac_Waw,
        /// <summary>
        /// Tah.
        /// </summary>
        Tah,
        /// <summary>
        /// Taw.
        /// </summary>
        Taw,
        /// <summary>
        /// Teh Marbuta.
        /// </summary>
        Teh_Marbuta,
        /// <summary>
        /// Teh Marbuta Goal.
        /// </summary>
        Teh_Marbuta_Goal,
        /// <summary>
        /// Teth.
        /// </summary>
        Teth,
        /// <summary>
        /// Waw.
        /// </summary>
        Waw,
        /// <summary>
        /// Yeh.
        /// </summary>
        Yeh,
        /// <summary>
        /// Yeh Barree.
        /// </summary>
        Yeh_Barree,
        /// <summary>
        /// Yeh With Tail.
        /// </summary>
        Yeh_With_Tail,
        /// <summary>
        /// Yudh.
        /// </summary>
        Yudh,
        /// <summary>
        /// Yudh He.
        /// </summary>
        Yudh_He,
        /// <summary>
        /// Zain.
        /// </summary>
        Zain,
        /// <summary>
        /// Zhain.
        /// </summary>
        Zhain,
    }
}
