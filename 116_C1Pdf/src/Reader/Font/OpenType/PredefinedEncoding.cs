/*
 * Holds two fixed 256-entry tables, which the static constructor fills once, and wraps one of them
 * in a new CFFEncoding when asked by ID. Each table is indexed by a code from 0 to 255, and every
 * slot is assigned explicitly, many of them to 0. TryCreateCFFEncodingWithPredefined accepts only
 * IDs 0 and 1 and returns null for any other value, so callers must check the result.
 */
namespace C1.Pdf.Reader.Font.OpenType
{
    /// <summary>
    /// Predefined encodings.
    /// </summary>
    internal class PredefinedEncoding
	{
		/// <summary>
		/// Static tables set once in the static constructor and handed to each CFFEncoding created
		/// from them.
		/// </summary>
		static ushort[] StandardEncodingData;
		static ushort[] ExpertEncodingData;

		#region Constractor

		/// <summary>
		/// Static initializer for the class PredefindedEncoding
		/// </summary>
		static PredefinedEncoding()
		{
			// The static constructor runs once before the class is first used, so both tables are
			// filled before TryCreateCFFEncodingWithPredefined reads them.
			PrepareStandardEncodingData();
			PrepareExpertEncodingData();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Creates CFFEncoding with predefined encoding.
		/// </summary>
		public static CFFEncoding TryCreateCFFEncodingWithPredefined(StringIndex stringIndex, int charSetID, FontSourceReader reader)
		{
			CFFEncoding encoding = null;
			if (charSetID == 0)     //  Standard encoding
			{
				// Each call constructs a new CFFEncoding from the same static array plus the
				// caller's string index and reader.
				encoding = new CFFEncoding(stringIndex, StandardEncodingData, reader);
			}
			else if (charSetID == 1)     //  Expert encoding
			{
				encoding = new CFFEncoding(stringIndex, ExpertEncodingData, reader);
			}
			return encoding;
		}
		#endregion

		/// <summary>
		/// Prepare Standard encoding data.
		/// </summary>
		static void PrepareStandardEncodingData()
		{
			// A new ushort[256] already holds zero in every slot, so the zero assignments below
			// leave values unchanged and only the nonzero ones matter.
			StandardEncodingData = new ushort[256];

			// Codes 0 to 31 all map to 0.
			StandardEncodingData[0] = 0; StandardEncodingData[1] = 0; StandardEncodingData[2] = 0; StandardEncodingData[3] = 0; StandardEncodingData[4] = 0; StandardEncodingData[5] = 0; StandardEncodingData[6] = 0; StandardEncodingData[7] = 0; StandardEncodingData[8] = 0; StandardEncodingData[9] = 0;
			StandardEncodingData[10] = 0; StandardEncodingData[11] = 0; StandardEncodingData[12] = 0; StandardEncodingData[13] = 0; StandardEncodingData[14] = 0; StandardEncodingData[15] = 0; StandardEncodingData[16] = 0; StandardEncodingData[17] = 0; StandardEncodingData[18] = 0; StandardEncodingData[19] = 0;
			StandardEncodingData[20] = 0; StandardEncodingData[21] = 0; StandardEncodingData[22] = 0; StandardEncodingData[23] = 0; StandardEncodingData[24] = 0; StandardEncodingData[25] = 0; StandardEncodingData[26] = 0; StandardEncodingData[27] = 0; StandardEncodingData[28] = 0; StandardEncodingData[29] = 0;
			// From code 32 the values rise by one per code: code 32 gets 1, code 33 gets 2, and so
			// on.
			StandardEncodingData[30] = 0; StandardEncodingData[31] = 0; StandardEncodingData[32] = 1; StandardEncodingData[33] = 2; StandardEncodingData[34] = 3; StandardEncodingData[35] = 4; StandardEncodingData[36] = 5; StandardEncodingData[37] = 6; StandardEncodingData[38] = 7; StandardEncodingData[39] = 8;
			StandardEncodingData[40] = 9; StandardEncodingData[41] = 10; StandardEncodingData[42] = 11; StandardEncodingData[43] = 12; StandardEncodingData[44] = 13; StandardEncodingData[45] = 14; StandardEncodingData[46] = 15; StandardEncodingData[47] = 16; StandardEncodingData[48] = 17; StandardEncodingData[49] = 18;
			StandardEncodingData[50] = 19; StandardEncodingData[51] = 20; StandardEncodingData[52] = 21; StandardEncodingData[53] = 22; StandardEncodingData[54] = 23; StandardEncodingData[55] = 24; StandardEncodingData[56] = 25; StandardEncodingData[57] = 26; StandardEncodingData[58] = 27; StandardEncodingData[59] = 28;
			StandardEncodingData[60] = 29; StandardEncodingData[61] = 30; StandardEncodingData[62] = 31; StandardEncodingData[63] = 32; StandardEncodingData[64] = 33; StandardEncodingData[65] = 34; StandardEncodingData[66] = 35; StandardEncodingData[67] = 36; StandardEncodingData[68] = 37; StandardEncodingData[69] = 38;
			StandardEncodingData[70] = 39; StandardEncodingData[71] = 40; StandardEncodingData[72] = 41; StandardEncodingData[73] = 42; StandardEncodingData[74] = 43; StandardEncodingData[75] = 44; StandardEncodingData[76] = 45; StandardEncodingData[77] = 46; StandardEncodingData[78] = 47; StandardEncodingData[79] = 48;
			// Within this run a value is the code minus 31; for example, code 85 gets 54.
			StandardEncodingData[80] = 49; StandardEncodingData[81] = 50; StandardEncodingData[82] = 51; StandardEncodingData[83] = 52; StandardEncodingData[84] = 53; StandardEncodingData[85] = 54; StandardEncodingData[86] = 55; StandardEncodingData[87] = 56; StandardEncodingData[88] = 57; StandardEncodingData[89] = 58;
			StandardEncodingData[90] = 59; StandardEncodingData[91] = 60; StandardEncodingData[92] = 61; StandardEncodingData[93] = 62; StandardEncodingData[94] = 63; StandardEncodingData[95] = 64; StandardEncodingData[96] = 65; StandardEncodingData[97] = 66; StandardEncodingData[98] = 67; StandardEncodingData[99] = 68;
			StandardEncodingData[100] = 69; StandardEncodingData[101] = 70; StandardEncodingData[102] = 71; StandardEncodingData[103] = 72; StandardEncodingData[104] = 73; StandardEncodingData[105] = 74; StandardEncodingData[106] = 75; StandardEncodingData[107] = 76; StandardEncodingData[108] = 77; StandardEncodingData[109] = 78;
			StandardEncodingData[110] = 79; StandardEncodingData[111] = 80; StandardEncodingData[112] = 81; StandardEncodingData[113] = 82; StandardEncodingData[114] = 83; StandardEncodingData[115] = 84; StandardEncodingData[116] = 85; StandardEncodingData[117] = 86; StandardEncodingData[118] = 87; StandardEncodingData[119] = 88;
			// The run ends at code 126 with 95, and code 127 drops back to 0.
			StandardEncodingData[120] = 89; StandardEncodingData[121] = 90; StandardEncodingData[122] = 91; StandardEncodingData[123] = 92; StandardEncodingData[124] = 93; StandardEncodingData[125] = 94; StandardEncodingData[126] = 95; StandardEncodingData[127] = 0; StandardEncodingData[128] = 0; StandardEncodingData[129] = 0;
			// Codes 127 to 160 all map to 0.
			StandardEncodingData[130] = 0; StandardEncodingData[131] = 0; StandardEncodingData[132] = 0; StandardEncodingData[133] = 0; StandardEncodingData[134] = 0; StandardEncodingData[135] = 0; StandardEncodingData[136] = 0; StandardEncodingData[137] = 0; StandardEncodingData[138] = 0; StandardEncodingData[139] = 0;
			StandardEncodingData[140] = 0; StandardEncodingData[141] = 0; StandardEncodingData[142] = 0; StandardEncodingData[143] = 0; StandardEncodingData[144] = 0; StandardEncodingData[145] = 0; StandardEncodingData[146] = 0; StandardEncodingData[147] = 0; StandardEncodingData[148] = 0; StandardEncodingData[149] = 0;
			StandardEncodingData[150] = 0; StandardEncodingData[151] = 0; StandardEncodingData[152] = 0; StandardEncodingData[153] = 0; StandardEncodingData[154] = 0; StandardEncodingData[155] = 0; StandardEncodingData[156] = 0; StandardEncodingData[157] = 0; StandardEncodingData[158] = 0; StandardEncodingData[159] = 0;
			// From code 161 the values go on from 96 and keep rising, but some codes such as 176,
			// 181 and 190 are set to 0, so the value no longer follows from the code by a fixed
			// offset.
			StandardEncodingData[160] = 0; StandardEncodingData[161] = 96; StandardEncodingData[162] = 97; StandardEncodingData[163] = 98; StandardEncodingData[164] = 99; StandardEncodingData[165] = 100; StandardEncodingData[166] = 101; StandardEncodingData[167] = 102; StandardEncodingData[168] = 103; StandardEncodingData[169] = 104;
			StandardEncodingData[170] = 105; StandardEncodingData[171] = 106; StandardEncodingData[172] = 107; StandardEncodingData[173] = 108; StandardEncodingData[174] = 109; StandardEncodingData[175] = 110; StandardEncodingData[176] = 0; StandardEncodingData[177] = 111; StandardEncodingData[178] = 112; StandardEncodingData[179] = 113;
			StandardEncodingData[180] = 114; StandardEncodingData[181] = 0; StandardEncodingData[182] = 115; StandardEncodingData[183] = 116; StandardEncodingData[184] = 117; StandardEncodingData[185] = 118; StandardEncodingData[186] = 119; StandardEncodingData[187] = 120; StandardEncodingData[188] = 121; StandardEncodingData[189] = 122;
			StandardEncodingData[190] = 0; StandardEncodingData[191] = 123; StandardEncodingData[192] = 0; StandardEncodingData[193] = 124; StandardEncodingData[194] = 125; StandardEncodingData[195] = 126; StandardEncodingData[196] = 127; StandardEncodingData[197] = 128; StandardEncodingData[198] = 129; StandardEncodingData[199] = 130;
			StandardEncodingData[200] = 131; StandardEncodingData[201] = 0; StandardEncodingData[202] = 132; StandardEncodingData[203] = 133; StandardEncodingData[204] = 0; StandardEncodingData[205] = 134; StandardEncodingData[206] = 135; StandardEncodingData[207] = 136; StandardEncodingData[208] = 137; StandardEncodingData[209] = 0;
			// Codes 209 to 224 all map to 0.
			StandardEncodingData[210] = 0; StandardEncodingData[211] = 0; StandardEncodingData[212] = 0; StandardEncodingData[213] = 0; StandardEncodingData[214] = 0; StandardEncodingData[215] = 0; StandardEncodingData[216] = 0; StandardEncodingData[217] = 0; StandardEncodingData[218] = 0; StandardEncodingData[219] = 0;
			// Above 224 only scattered codes are nonzero, and they continue the count from 138.
			StandardEncodingData[220] = 0; StandardEncodingData[221] = 0; StandardEncodingData[222] = 0; StandardEncodingData[223] = 0; StandardEncodingData[224] = 0; StandardEncodingData[225] = 138; StandardEncodingData[226] = 0; StandardEncodingData[227] = 139; StandardEncodingData[228] = 0; StandardEncodingData[229] = 0;
			StandardEncodingData[230] = 0; StandardEncodingData[231] = 0; StandardEncodingData[232] = 140; StandardEncodingData[233] = 141; StandardEncodingData[234] = 142; StandardEncodingData[235] = 143; StandardEncodingData[236] = 0; StandardEncodingData[237] = 0; StandardEncodingData[238] = 0; StandardEncodingData[239] = 0;
			StandardEncodingData[240] = 0; StandardEncodingData[241] = 144; StandardEncodingData[242] = 0; StandardEncodingData[243] = 0; StandardEncodingData[244] = 0; StandardEncodingData[245] = 145; StandardEncodingData[246] = 0; StandardEncodingData[247] = 0; StandardEncodingData[248] = 146; StandardEncodingData[249] = 147;
			// The last nonzero value is 149 at code 251; codes 252 to 255 map to 0.
			StandardEncodingData[250] = 148; StandardEncodingData[251] = 149; StandardEncodingData[252] = 0; StandardEncodingData[253] = 0; StandardEncodingData[254] = 0; StandardEncodingData[255] = 0;
		}
		

		/// <summary>
		/// Parepare expert encoding data.
		/// </summary>
		static void PrepareExpertEncodingData()
		{
			// Same layout as the standard table: 256 slots indexed by code, zero-filled when
			// allocated.
			ExpertEncodingData = new ushort[256];
			// Codes 0 to 31 map to 0, as in the standard table.
			ExpertEncodingData[0] = 0;
			ExpertEncodingData[1] = 0;
			ExpertEncodingData[2] = 0;
			ExpertEncodingData[3] = 0;
			ExpertEncodingData[4] = 0;
			ExpertEncodingData[5] = 0;
			ExpertEncodingData[6] = 0;
			ExpertEncodingData[7] = 0;
			ExpertEncodingData[8] = 0;
			ExpertEncodingData[9] = 0;
			ExpertEncodingData[10] = 0;
			ExpertEncodingData[11] = 0;
			ExpertEncodingData[12] = 0;
			ExpertEncodingData[13] = 0;
			ExpertEncodingData[14] = 0;
			ExpertEncodingData[15] = 0;
			ExpertEncodingData[16] = 0;
			ExpertEncodingData[17] = 0;
			ExpertEncodingData[18] = 0;
			ExpertEncodingData[19] = 0;
			ExpertEncodingData[20] = 0;
			ExpertEncodingData[21] = 0;
			ExpertEncodingData[22] = 0;
			ExpertEncodingData[23] = 0;
			ExpertEncodingData[24] = 0;
			ExpertEncodingData[25] = 0;
			ExpertEncodingData[26] = 0;
			ExpertEncodingData[27] = 0;
			ExpertEncodingData[28] = 0;
			ExpertEncodingData[29] = 0;
			ExpertEncodingData[30] = 0;
			ExpertEncodingData[31] = 0;
			// Code 32 gets 1, as in the standard table, but from code 33 the values jump to a
			// separate run that starts at 229.
			ExpertEncodingData[32] = 1;
			ExpertEncodingData[33] = 229;
			ExpertEncodingData[34] = 230;
			ExpertEncodingData[35] = 0;
			ExpertEncodingData[36] = 231;
			ExpertEncodingData[37] = 232;
			ExpertEncodingData[38] = 233;
			ExpertEncodingData[39] = 234;
			ExpertEncodingData[40] = 235;
			ExpertEncodingData[41] = 236;
			ExpertEncodingData[42] = 237;
			ExpertEncodingData[43] = 238;
			// Codes 44 to 46 give 13, 14 and 15, the same values these codes have in the standard
			// table.
			ExpertEncodingData[44] = 13;
			ExpertEncodingData[45] = 14;
			ExpertEncodingData[46] = 15;
			// Code 47 gets 99, out of order, and the running count picks up again at 239 on code
			// 48.
			ExpertEncodingData[47] = 99;
			ExpertEncodingData[48] = 239;
			ExpertEncodingData[49] = 240;
			ExpertEncodingData[50] = 241;
			ExpertEncodingData[51] = 242;
			ExpertEncodingData[52] = 243;
			ExpertEncodingData[53] = 244;
			ExpertEncodingData[54] = 245;
			ExpertEncodingData[55] = 246;
			ExpertEncodingData[56] = 247;
			ExpertEncodingData[57] = 248;
			// Codes 58 and 59 give 27 and 28, matching the standard table for these codes.
			ExpertEncodingData[58] = 27;
			ExpertEncodingData[59] = 28;
			ExpertEncodingData[60] = 249;
			ExpertEncodingData[61] = 250;
			ExpertEncodingData[62] = 251;
			ExpertEncodingData[63] = 252;
			// Zero slots at codes 64, 70 to 72, 74 to 75 and 80 to 81 break the run, and the
			// values after each gap continue the count where it left off, e.g. 63 gets 252 and 65
			// gets 253.
			ExpertEncodingData[64] = 0;
			ExpertEncodingData[65] = 253;
			ExpertEncodingData[66] = 254;
			ExpertEncodingData[67] = 255;
			ExpertEncodingData[68] = 256;
			ExpertEncodingData[69] = 257;
			ExpertEncodingData[70] = 0;
			ExpertEncodingData[71] = 0;
			ExpertEncodingData[72] = 0;
			ExpertEncodingData[73] = 258;
			ExpertEncodingData[74] = 0;
			ExpertEncodingData[75] = 0;
			ExpertEncodingData[76] = 259;
			ExpertEncodingData[77] = 260;
			ExpertEncodingData[78] = 261;
			ExpertEncodingData[79] = 262;
			ExpertEncodingData[80] = 0;
			ExpertEncodingData[81] = 0;
			ExpertEncodingData[82] = 263;
			ExpertEncodingData[83] = 264;
			ExpertEncodingData[84] = 265;
			ExpertEncodingData[85] = 0;
			ExpertEncodingData[86] = 266;
			// Codes 87 and 88 give 109 and 110, outside the running count, which resumes at 267 on
			// code 89.
			ExpertEncodingData[87] = 109;
			ExpertEncodingData[88] = 110;
			ExpertEncodingData[89] = 267;
			ExpertEncodingData[90] = 268;
			ExpertEncodingData[91] = 269;
			ExpertEncodingData[92] = 0;
			ExpertEncodingData[93] = 270;
			ExpertEncodingData[94] = 271;
			// From code 93 to 126 the values rise by one with no gaps, from 270 to 303.
			ExpertEncodingData[95] = 272;
			ExpertEncodingData[96] = 273;
			ExpertEncodingData[97] = 274;
			ExpertEncodingData[98] = 275;
			ExpertEncodingData[99] = 276;
			ExpertEncodingData[100] = 277;
			ExpertEncodingData[101] = 278;
			ExpertEncodingData[102] = 279;
			ExpertEncodingData[103] = 280;
			ExpertEncodingData[104] = 281;
			ExpertEncodingData[105] = 282;
			ExpertEncodingData[106] = 283;
			ExpertEncodingData[107] = 284;
			ExpertEncodingData[108] = 285;
			ExpertEncodingData[109] = 286;
			ExpertEncodingData[110] = 287;
			ExpertEncodingData[111] = 288;
			ExpertEncodingData[112] = 289;
			ExpertEncodingData[113] = 290;
			ExpertEncodingData[114] = 291;
			ExpertEncodingData[115] = 292;
			ExpertEncodingData[116] = 293;
			ExpertEncodingData[117] = 294;
			ExpertEncodingData[118] = 295;
			ExpertEncodingData[119] = 296;
			ExpertEncodingData[120] = 297;
			ExpertEncodingData[121] = 298;
			ExpertEncodingData[122] = 299;
			ExpertEncodingData[123] = 300;
			ExpertEncodingData[124] = 301;
			ExpertEncodingData[125] = 302;
			ExpertEncodingData[126] = 303;
			// Codes 127 to 160 map to 0, as in the standard table.
			ExpertEncodingData[127] = 0;
			ExpertEncodingData[128] = 0;
			ExpertEncodingData[129] = 0;
			ExpertEncodingData[130] = 0;
			ExpertEncodingData[131] = 0;
			ExpertEncodingData[132] = 0;
			ExpertEncodingData[133] = 0;
			ExpertEncodingData[134] = 0;
			ExpertEncodingData[135] = 0;
			ExpertEncodingData[136] = 0;
			ExpertEncodingData[137] = 0;
			ExpertEncodingData[138] = 0;
			ExpertEncodingData[139] = 0;
			ExpertEncodingData[140] = 0;
			ExpertEncodingData[141] = 0;
			ExpertEncodingData[142] = 0;
			ExpertEncodingData[143] = 0;
			ExpertEncodingData[144] = 0;
			ExpertEncodingData[145] = 0;
			ExpertEncodingData[146] = 0;
			ExpertEncodingData[147] = 0;
			ExpertEncodingData[148] = 0;
			ExpertEncodingData[149] = 0;
			ExpertEncodingData[150] = 0;
			ExpertEncodingData[151] = 0;
			ExpertEncodingData[152] = 0;
			ExpertEncodingData[153] = 0;
			ExpertEncodingData[154] = 0;
			ExpertEncodingData[155] = 0;
			ExpertEncodingData[156] = 0;
			ExpertEncodingData[157] = 0;
			ExpertEncodingData[158] = 0;
			ExpertEncodingData[159] = 0;
			ExpertEncodingData[160] = 0;
			// Code 161 resumes the count at 304, with scattered zero slots from there up to code
			// 187.
			ExpertEncodingData[161] = 304;
			ExpertEncodingData[162] = 305;
			ExpertEncodingData[163] = 306;
			ExpertEncodingData[164] = 0;
			ExpertEncodingData[165] = 0;
			ExpertEncodingData[166] = 307;
			ExpertEncodingData[167] = 308;
			ExpertEncodingData[168] = 309;
			ExpertEncodingData[169] = 310;
			ExpertEncodingData[170] = 311;
			ExpertEncodingData[171] = 0;
			ExpertEncodingData[172] = 312;
			ExpertEncodingData[173] = 0;
			ExpertEncodingData[174] = 0;
			ExpertEncodingData[175] = 313;
			ExpertEncodingData[176] = 0;
			ExpertEncodingData[177] = 0;
			ExpertEncodingData[178] = 314;
			ExpertEncodingData[179] = 315;
			ExpertEncodingData[180] = 0;
			ExpertEncodingData[181] = 0;
			ExpertEncodingData[182] = 316;
			ExpertEncodingData[183] = 317;
			ExpertEncodingData[184] = 318;
			ExpertEncodingData[185] = 0;
			ExpertEncodingData[186] = 0;
			ExpertEncodingData[187] = 0;
			// Codes 188 to 190 give 158, 155 and 163, out of order with the count around them.
			ExpertEncodingData[188] = 158;
			ExpertEncodingData[189] = 155;
			ExpertEncodingData[190] = 163;
			// The running count resumes at 319 on code 191.
			ExpertEncodingData[191] = 319;
			ExpertEncodingData[192] = 320;
			ExpertEncodingData[193] = 321;
			ExpertEncodingData[194] = 322;
			ExpertEncodingData[195] = 323;
			ExpertEncodingData[196] = 324;
			ExpertEncodingData[197] = 325;
			ExpertEncodingData[198] = 0;
			ExpertEncodingData[199] = 0;
			ExpertEncodingData[200] = 326;
			// Codes 201 to 203 again take values outside the running count: 150, 164 and 169.
			ExpertEncodingData[201] = 150;
			ExpertEncodingData[202] = 164;
			ExpertEncodingData[203] = 169;
			// From code 204 to 255 every slot is nonzero and the values rise by one from 327 to
			// 378, so here a code maps to itself plus 123; for example, code 230 gets 353.
			ExpertEncodingData[204] = 327;
			ExpertEncodingData[205] = 328;
			ExpertEncodingData[206] = 329;
			ExpertEncodingData[207] = 330;
			ExpertEncodingData[208] = 331;
			ExpertEncodingData[209] = 332;
			ExpertEncodingData[210] = 333;
			ExpertEncodingData[211] = 334;
			ExpertEncodingData[212] = 335;
			ExpertEncodingData[213] = 336;
			ExpertEncodingData[214] = 337;
			ExpertEncodingData[215] = 338;
			ExpertEncodingData[216] = 339;
			ExpertEncodingData[217] = 340;
			ExpertEncodingData[218] = 341;
			ExpertEncodingData[219] = 342;
			ExpertEncodingData[220] = 343;
			ExpertEncodingData[221] = 344;
			ExpertEncodingData[222] = 345;
			ExpertEncodingData[223] = 346;
			ExpertEncodingData[224] = 347;
			ExpertEncodingData[225] = 348;
			ExpertEncodingData[226] = 349;
			ExpertEncodingData[227] = 350;
			ExpertEncodingData[228] = 351;
			ExpertEncodingData[229] = 352;
			ExpertEncodingData[230] = 353;
			ExpertEncodingData[231] = 354;
			ExpertEncodingData[232] = 355;
			ExpertEncodingData[233] = 356;
			ExpertEncodingData[234] = 357;
			ExpertEncodingData[235] = 358;
			ExpertEncodingData[236] = 359;
			ExpertEncodingData[237] = 360;
			ExpertEncodingData[238] = 361;
			ExpertEncodingData[239] = 362;
			ExpertEncodingData[240] = 363;
			ExpertEncodingData[241] = 364;
			ExpertEncodingData[242] = 365;
			ExpertEncodingData[243] = 366;
			ExpertEncodingData[244] = 367;
			ExpertEncodingData[245] = 368;
			ExpertEncodingData[246] = 369;
			ExpertEncodingData[247] = 370;
			ExpertEncodingData[248] = 371;
			ExpertEncodingData[249] = 372;
			ExpertEncodingData[250] = 373;
			ExpertEncodingData[251] = 374;
			ExpertEncodingData[252] = 375;
			ExpertEncodingData[253] = 376;
			ExpertEncodingData[254] = 377;
			ExpertEncodingData[255] = 378;
		}
	}
}
