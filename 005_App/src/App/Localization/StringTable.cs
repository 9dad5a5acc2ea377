/*
 * Turns one shared UTF-8 byte buffer into strings on demand and keeps each result for reuse. Each
 * numbered accessor carries a fixed slot number, a starting byte position and a byte count. It
 * first checks its slot in the string cache and only calls the shared decoder when that slot is
 * still null. The decoder reads the byte span, stores the string in the same slot and returns it,
 * so later calls skip decoding. Both static arrays must be assigned before the first accessor
 * runs, because nothing here creates them.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace App.Localization;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal partial class StringTable
{
    /// <summary>
    /// Holds the encoded text for all entries, with each entry a span of bytes found by its offset
    /// and length. It is never assigned here and must be non-null before any accessor decodes. The
    /// last accessor reads bytes 2665 to 2673, so the buffer needs at least 2674 bytes. Changing it
    /// after a slot has been filled does not change that slot's cached string.
    /// </summary>
    internal static byte[] Utf8Bytes;
    /// <summary>
    /// Stores one decoded string per accessor, indexed by the accessor's number, and starts with
    /// every slot null. It must be non-null and have at least 378 slots, covering indices 0 to 377,
    /// or an accessor throws. Setting a slot back to null makes the next call decode it again. A
    /// slot that already holds a non-null string, even an empty one, is returned as it is.
    /// </summary>
    internal static string[] Cache;

    /// <summary>
    /// Decodes one entry and writes it into its cache slot. Here length is a count of bytes, not
    /// characters: a span with multi-byte UTF-8 sequences yields a shorter string. The call does no
    /// locking, so two threads that miss the same slot both decode it. The later write replaces the
    /// earlier one with an equal string.
    /// </summary>
    private static string DecodeString(int index, int offset, int length)
    {
        // Encoding.UTF8 throws ArgumentOutOfRangeException when offset plus length runs past the
        // end of the buffer. With its default settings it also replaces invalid byte sequences
        // with U+FFFD rather than throwing, so a wrong offset that lands in the middle of a
        // character gives replacement characters and no error.
        string value = System.Text.Encoding.UTF8.GetString(Utf8Bytes, offset, length);
        // The string is stored before it is returned, so each slot is decoded at most once per
        // thread that misses it. The slot comes from the caller's index argument and not from the
        // offset, so an accessor that passed the wrong index would fill another entry's slot.
        Cache[index] = value;
        return value;
    }

    /// <summary>
    /// The first entry starts at byte 0 and takes 9 bytes, so it covers bytes 0 to 8. The ??
    /// operator returns the cached string when the slot is non-null. Only a null slot runs
    /// DecodeString.
    /// </summary>
    public static string GetString0() => Cache[0] ?? DecodeString(0, 0, 9);
    /// <summary>
    /// Its offset is the end of entry 0: 0 + 9 = 9. It reads 4 bytes, 9 to 12, so the next entry
    /// begins at 13.
    /// </summary>
    public static string GetString1() => Cache[1] ?? DecodeString(1, 9, 4);
    /// <summary>
    /// 9 + 4 = 13 gives this offset. Its 15 bytes cover 13 to 27, and entry 3 starts at 28.
    /// </summary>
    public static string GetString2() => Cache[2] ?? DecodeString(2, 13, 15);
    /// <summary>
    /// In the entries traced here the spans run back to back, and each offset is the previous
    /// offset plus the previous length: 13 + 15 = 28. A new entry added at the end would start
    /// where the last one stops.
    /// </summary>
    public static string GetString3() => Cache[3] ?? DecodeString(3, 28, 6);
    public static string GetString4() => Cache[4] ?? DecodeString(4, 34, 9);
    public static string GetString5() => Cache[5] ?? DecodeString(5, 43, 9);
    public static string GetString6() => Cache[6] ?? DecodeString(6, 52, 6);
    public static string GetString7() => Cache[7] ?? DecodeString(7, 58, 5);
    /// <summary>
    /// 63 + 11 = 74 for the next entry. Each accessor passes its own number as the index, which
    /// ties it to one cache slot and lets the spans share one buffer.
    /// </summary>
    public static string GetString8() => Cache[8] ?? DecodeString(8, 63, 11);
    public static string GetString9() => Cache[9] ?? DecodeString(9, 74, 11);
    public static string GetString10() => Cache[10] ?? DecodeString(10, 85, 4);
    public static string GetString11() => Cache[11] ?? DecodeString(11, 89, 10);
    public static string GetString12() => Cache[12] ?? DecodeString(12, 99, 13);
    public static string GetString13() => Cache[13] ?? DecodeString(13, 112, 4);
    public static string GetString14() => Cache[14] ?? DecodeString(14, 116, 14);
    /// <summary>
    /// A 2-byte span holds at most two ASCII characters or one character from U+0080 to U+07FF,
    /// since UTF-8 uses two bytes for that range.
    /// </summary>
    public static string GetString15() => Cache[15] ?? DecodeString(15, 130, 2);
    public static string GetString16() => Cache[16] ?? DecodeString(16, 132, 3);
    public static string GetString17() => Cache[17] ?? DecodeString(17, 135, 12);
    public static string GetString18() => Cache[18] ?? DecodeString(18, 147, 9);
    public static string GetString19() => Cache[19] ?? DecodeString(19, 156, 8);
    public static string GetString20() => Cache[20] ?? DecodeString(20, 164, 5);
    public static string GetString21() => Cache[21] ?? DecodeString(21, 169, 3);
    public static string GetString22() => Cache[22] ?? DecodeString(22, 172, 7);
    public static string GetString23() => Cache[23] ?? DecodeString(23, 179, 8);
    public static string GetString24() => Cache[24] ?? DecodeString(24, 187, 2);
    public static string GetString25() => Cache[25] ?? DecodeString(25, 189, 3);
    public static string GetString26() => Cache[26] ?? DecodeString(26, 192, 9);
    /// <summary>
    /// Starts at 378 because entry 46 began at 370 and took 8 bytes. Its 9 bytes end at 386.
    /// </summary>
    public static string GetString27() => Cache[27] ?? DecodeString(27, 201, 10);
    public static string GetString28() => Cache[28] ?? DecodeString(28, 211, 8);
    public static string GetString29() => Cache[29] ?? DecodeString(29, 219, 16);
    public static string GetString30() => Cache[30] ?? DecodeString(30, 235, 4);
    public static string GetString31() => Cache[31] ?? DecodeString(31, 239, 3);
    public static string GetString32() => Cache[32] ?? DecodeString(32, 242, 7);
    public static string GetString33() => Cache[33] ?? DecodeString(33, 249, 7);
    public static string GetString34() => Cache[34] ?? DecodeString(34, 256, 4);
    public static string GetString35() => Cache[35] ?? DecodeString(35, 260, 14);
    public static string GetString36() => Cache[36] ?? DecodeString(36, 274, 14);
    public static string GetString37() => Cache[37] ?? DecodeString(37, 288, 7);
    /// <summary>
    /// This is one of the longer spans: 19 bytes from 295 to 313, so entry 39 starts at 314.
    /// </summary>
    public static string GetString38() => Cache[38] ?? DecodeString(38, 295, 19);
    public static string GetString39() => Cache[39] ?? DecodeString(39, 314, 14);
    public static string GetString40() => Cache[40] ?? DecodeString(40, 328, 10);
    public static string GetString41() => Cache[41] ?? DecodeString(41, 338, 12);
    public static string GetString42() => Cache[42] ?? DecodeString(42, 350, 3);
    public static string GetString43() => Cache[43] ?? DecodeString(43, 353, 7);
    public static string GetString44() => Cache[44] ?? DecodeString(44, 360, 7);
    public static string GetString45() => Cache[45] ?? DecodeString(45, 367, 3);
    public static string GetString46() => Cache[46] ?? DecodeString(46, 370, 8);
    public static string GetString47() => Cache[47] ?? DecodeString(47, 378, 9);
    public static string GetString48() => Cache[48] ?? DecodeString(48, 387, 9);
    public static string GetString49() => Cache[49] ?? DecodeString(49, 396, 3);
    /// <summary>
    /// 399 + 8 = 407 is the end of the span. Slot 50 is written only through this accessor.
    /// </summary>
    public static string GetString50() => Cache[50] ?? DecodeString(50, 399, 8);
    public static string GetString51() => Cache[51] ?? DecodeString(51, 407, 13);
    public static string GetString52() => Cache[52] ?? DecodeString(52, 420, 11);
    public static string GetString53() => Cache[53] ?? DecodeString(53, 431, 12);
    public static string GetString54() => Cache[54] ?? DecodeString(54, 443, 12);
    public static string GetString55() => Cache[55] ?? DecodeString(55, 455, 3);
    public static string GetString56() => Cache[56] ?? DecodeString(56, 458, 8);
    public static string GetString57() => Cache[57] ?? DecodeString(57, 466, 9);
    public static string GetString58() => Cache[58] ?? DecodeString(58, 475, 7);
    public static string GetString59() => Cache[59] ?? DecodeString(59, 482, 3);
    public static string GetString60() => Cache[60] ?? DecodeString(60, 485, 5);
    public static string GetString61() => Cache[61] ?? DecodeString(61, 490, 3);
    public static string GetString62() => Cache[62] ?? DecodeString(62, 493, 10);
    public static string GetString63() => Cache[63] ?? DecodeString(63, 503, 2);
    public static string GetString64() => Cache[64] ?? DecodeString(64, 505, 3);
    /// <summary>
    /// 16 bytes from 508 to 523. The preceding entry, 64, ends at 505 + 3 = 508.
    /// </summary>
    public static string GetString65() => Cache[65] ?? DecodeString(65, 508, 16);
    public static string GetString66() => Cache[66] ?? DecodeString(66, 524, 7);
    public static string GetString67() => Cache[67] ?? DecodeString(67, 531, 15);
    public static string GetString68() => Cache[68] ?? DecodeString(68, 546, 12);
    public static string GetString69() => Cache[69] ?? DecodeString(69, 558, 6);
    public static string GetString70() => Cache[70] ?? DecodeString(70, 564, 6);
    public static string GetString71() => Cache[71] ?? DecodeString(71, 570, 3);
    public static string GetString72() => Cache[72] ?? DecodeString(72, 573, 3);
    public static string GetString73() => Cache[73] ?? DecodeString(73, 576, 3);
    public static string GetString74() => Cache[74] ?? DecodeString(74, 579, 3);
    public static string GetString75() => Cache[75] ?? DecodeString(75, 582, 9);
    public static string GetString76() => Cache[76] ?? DecodeString(76, 591, 4);
    public static string GetString77() => Cache[77] ?? DecodeString(77, 595, 10);
    public static string GetString78() => Cache[78] ?? DecodeString(78, 605, 12);
    public static string GetString79() => Cache[79] ?? DecodeString(79, 617, 2);
    /// <summary>
    /// Entries 79 and 80 are both 2 bytes long: 617 + 2 = 619 and 619 + 2 = 621.
    /// </summary>
    public static string GetString80() => Cache[80] ?? DecodeString(80, 619, 2);
    public static string GetString81() => Cache[81] ?? DecodeString(81, 621, 8);
    public static string GetString82() => Cache[82] ?? DecodeString(82, 629, 14);
    public static string GetString83() => Cache[83] ?? DecodeString(83, 643, 2);
    public static string GetString84() => Cache[84] ?? DecodeString(84, 645, 12);
    public static string GetString85() => Cache[85] ?? DecodeString(85, 657, 16);
    public static string GetString86() => Cache[86] ?? DecodeString(86, 673, 13);
    public static string GetString87() => Cache[87] ?? DecodeString(87, 686, 10);
    public static string GetString88() => Cache[88] ?? DecodeString(88, 696, 3);
    public static string GetString89() => Cache[89] ?? DecodeString(89, 699, 7);
    public static string GetString90() => Cache[90] ?? DecodeString(90, 706, 11);
    public static string GetString91() => Cache[91] ?? DecodeString(91, 717, 3);
    public static string GetString92() => Cache[92] ?? DecodeString(92, 720, 2);
    public static string GetString93() => Cache[93] ?? DecodeString(93, 722, 9);
    public static string GetString94() => Cache[94] ?? DecodeString(94, 731, 3);
    public static string GetString95() => Cache[95] ?? DecodeString(95, 734, 10);
    public static string GetString96() => Cache[96] ?? DecodeString(96, 744, 9);
    public static string GetString97() => Cache[97] ?? DecodeString(97, 753, 3);
    public static string GetString98() => Cache[98] ?? DecodeString(98, 756, 2);
    public static string GetString99() => Cache[99] ?? DecodeString(99, 758, 2);
    /// <summary>
    /// 760 + 7 = 767 is where entry 101 begins. Entries up to this point fill bytes 0 to 766.
    /// </summary>
    public static string GetString100() => Cache[100] ?? DecodeString(100, 760, 7);
    public static string GetString101() => Cache[101] ?? DecodeString(101, 767, 2);
    public static string GetString102() => Cache[102] ?? DecodeString(102, 769, 9);
    public static string GetString103() => Cache[103] ?? DecodeString(103, 778, 2);
    public static string GetString104() => Cache[104] ?? DecodeString(104, 780, 6);
    public static string GetString105() => Cache[105] ?? DecodeString(105, 786, 3);
    public static string GetString106() => Cache[106] ?? DecodeString(106, 789, 15);
    public static string GetString107() => Cache[107] ?? DecodeString(107, 804, 7);
    public static string GetString108() => Cache[108] ?? DecodeString(108, 811, 9);
    public static string GetString109() => Cache[109] ?? DecodeString(109, 820, 7);
    public static string GetString110() => Cache[110] ?? DecodeString(110, 827, 7);
    public static string GetString111() => Cache[111] ?? DecodeString(111, 834, 10);
    public static string GetString112() => Cache[112] ?? DecodeString(112, 844, 3);
    public static string GetString113() => Cache[113] ?? DecodeString(113, 847, 5);
    public static string GetString114() => Cache[114] ?? DecodeString(114, 852, 4);
    public static string GetString115() => Cache[115] ?? DecodeString(115, 856, 7);
    public static string GetString116() => Cache[116] ?? DecodeString(116, 863, 5);
    public static string GetString117() => Cache[117] ?? DecodeString(117, 868, 15);
    public static string GetString118() => Cache[118] ?? DecodeString(118, 883, 7);
    public static string GetString119() => Cache[119] ?? DecodeString(119, 890, 4);
    public static string GetString120() => Cache[120] ?? DecodeString(120, 894, 7);
    public static string GetString121() => Cache[121] ?? DecodeString(121, 901, 6);
    public static string GetString122() => Cache[122] ?? DecodeString(122, 907, 3);
    public static string GetString123() => Cache[123] ?? DecodeString(123, 910, 2);
    public static string GetString124() => Cache[124] ?? DecodeString(124, 912, 3);
    public static string GetString125() => Cache[125] ?? DecodeString(125, 915, 2);
    public static string GetString126() => Cache[126] ?? DecodeString(126, 917, 5);
    public static string GetString127() => Cache[127] ?? DecodeString(127, 922, 9);
    public static string GetString128() => Cache[128] ?? DecodeString(128, 931, 3);
    public static string GetString129() => Cache[129] ?? DecodeString(129, 934, 6);
    /// <summary>
    /// Entries 130 to 134 each take 3 bytes: 940, 943, 946, 949 and 952. Entry 135 then starts at
    /// 955.
    /// </summary>
    public static string GetString130() => Cache[130] ?? DecodeString(130, 940, 3);
    public static string GetString131() => Cache[131] ?? DecodeString(131, 943, 3);
    public static string GetString132() => Cache[132] ?? DecodeString(132, 946, 3);
    public static string GetString133() => Cache[133] ?? DecodeString(133, 949, 3);
    public static string GetString134() => Cache[134] ?? DecodeString(134, 952, 3);
    public static string GetString135() => Cache[135] ?? DecodeString(135, 955, 6);
    public static string GetString136() => Cache[136] ?? DecodeString(136, 961, 7);
    public static string GetString137() => Cache[137] ?? DecodeString(137, 968, 3);
    public static string GetString138() => Cache[138] ?? DecodeString(138, 971, 3);
    public static string GetString139() => Cache[139] ?? DecodeString(139, 974, 3);
    public static string GetString140() => Cache[140] ?? DecodeString(140, 977, 8);
    public static string GetString141() => Cache[141] ?? DecodeString(141, 985, 3);
    public static string GetString142() => Cache[142] ?? DecodeString(142, 988, 15);
    /// <summary>
    /// The offsets pass 1000 here, at 1003. The int parameters hold this and every larger offset
    /// shown, up to 2665, with no overflow.
    /// </summary>
    public static string GetString143() => Cache[143] ?? DecodeString(143, 1003, 3);
    public static string GetString144() => Cache[144] ?? DecodeString(144, 1006, 16);
    public static string GetString145() => Cache[145] ?? DecodeString(145, 1022, 12);
    public static string GetString146() => Cache[146] ?? DecodeString(146, 1034, 8);
    public static string GetString147() => Cache[147] ?? DecodeString(147, 1042, 15);
    public static string GetString148() => Cache[148] ?? DecodeString(148, 1057, 16);
    public static string GetString149() => Cache[149] ?? DecodeString(149, 1073, 12);
    public static string GetString150() => Cache[150] ?? DecodeString(150, 1085, 6);
    public static string GetString151() => Cache[151] ?? DecodeString(151, 1091, 6);
    public static string GetString152() => Cache[152] ?? DecodeString(152, 1097, 9);
    public static string GetString153() => Cache[153] ?? DecodeString(153, 1106, 12);
    public static string GetString154() => Cache[154] ?? DecodeString(154, 1118, 9);
    public static string GetString155() => Cache[155] ?? DecodeString(155, 1127, 4);
    public static string GetString156() => Cache[156] ?? DecodeString(156, 1131, 3);
    public static string GetString157() => Cache[157] ?? DecodeString(157, 1134, 6);
    /// <summary>
    /// 14 bytes from 1140 to 1153. Entry 159 starts at 1154.
    /// </summary>
    public static string GetString158() => Cache[158] ?? DecodeString(158, 1140, 14);
    public static string GetString159() => Cache[159] ?? DecodeString(159, 1154, 12);
    public static string GetString160() => Cache[160] ?? DecodeString(160, 1166, 14);
    public static string GetString161() => Cache[161] ?? DecodeString(161, 1180, 6);
    public static string GetString162() => Cache[162] ?? DecodeString(162, 1186, 13);
    public static string GetString163() => Cache[163] ?? DecodeString(163, 1199, 4);
    public static string GetString164() => Cache[164] ?? DecodeString(164, 1203, 6);
    public static string GetString165() => Cache[165] ?? DecodeString(165, 1209, 2);
    public static string GetString166() => Cache[166] ?? DecodeString(166, 1211, 12);
    public static string GetString167() => Cache[167] ?? DecodeString(167, 1223, 11);
    public static string GetString168() => Cache[168] ?? DecodeString(168, 1234, 6);
    public static string GetString169() => Cache[169] ?? DecodeString(169, 1240, 12);
    public static string GetString170() => Cache[170] ?? DecodeString(170, 1252, 7);
    public static string GetString171() => Cache[171] ?? DecodeString(171, 1259, 14);
    public static string GetString172() => Cache[172] ?? DecodeString(172, 1273, 9);
    public static string GetString173() => Cache[173] ?? DecodeString(173, 1282, 11);
    public static string GetString174() => Cache[174] ?? DecodeString(174, 1293, 12);
    public static string GetString175() => Cache[175] ?? DecodeString(175, 1305, 6);
    public static string GetString176() => Cache[176] ?? DecodeString(176, 1311, 6);
    public static string GetString177() => Cache[177] ?? DecodeString(177, 1317, 12);
    public static string GetString178() => Cache[178] ?? DecodeString(178, 1329, 15);
    public static string GetString179() => Cache[179] ?? DecodeString(179, 1344, 9);
    /// <summary>
    /// 1353 + 7 = 1360. Entry 181 has the same length and starts there.
    /// </summary>
    public static string GetString180() => Cache[180] ?? DecodeString(180, 1353, 7);
    public static string GetString181() => Cache[181] ?? DecodeString(181, 1360, 7);
    public static string GetString182() => Cache[182] ?? DecodeString(182, 1367, 15);
    public static string GetString183() => Cache[183] ?? DecodeString(183, 1382, 6);
    public static string GetString184() => Cache[184] ?? DecodeString(184, 1388, 6);
    public static string GetString185() => Cache[185] ?? DecodeString(185, 1394, 6);
    public static string GetString186() => Cache[186] ?? DecodeString(186, 1400, 12);
    public static string GetString187() => Cache[187] ?? DecodeString(187, 1412, 8);
    public static string GetString188() => Cache[188] ?? DecodeString(188, 1420, 6);
    public static string GetString189() => Cache[189] ?? DecodeString(189, 1426, 6);
    public static string GetString190() => Cache[190] ?? DecodeString(190, 1432, 7);
    public static string GetString191() => Cache[191] ?? DecodeString(191, 1439, 6);
    public static string GetString192() => Cache[192] ?? DecodeString(192, 1445, 8);
    public static string GetString193() => Cache[193] ?? DecodeString(193, 1453, 14);
    public static string GetString194() => Cache[194] ?? DecodeString(194, 1467, 6);
    public static string GetString195() => Cache[195] ?? DecodeString(195, 1473, 6);
    public static string GetString196() => Cache[196] ?? DecodeString(196, 1479, 2);
    public static string GetString197() => Cache[197] ?? DecodeString(197, 1481, 3);
    public static string GetString198() => Cache[198] ?? DecodeString(198, 1484, 10);
    public static string GetString199() => Cache[199] ?? DecodeString(199, 1494, 2);
    /// <summary>
    /// Entries 199 and 200 take 2 bytes each: 1494 to 1495 and 1496 to 1497. Entry 201 starts at
    /// 1498.
    /// </summary>
    public static string GetString200() => Cache[200] ?? DecodeString(200, 1496, 2);
    public static string GetString201() => Cache[201] ?? DecodeString(201, 1498, 4);
    public static string GetString202() => Cache[202] ?? DecodeString(202, 1502, 5);
    public static string GetString203() => Cache[203] ?? DecodeString(203, 1507, 2);
    public static string GetString204() => Cache[204] ?? DecodeString(204, 1509, 4);
    public static string GetString205() => Cache[205] ?? DecodeString(205, 1513, 4);
    public static string GetString206() => Cache[206] ?? DecodeString(206, 1517, 7);
    public static string GetString207() => Cache[207] ?? DecodeString(207, 1524, 5);
    public static string GetString208() => Cache[208] ?? DecodeString(208, 1529, 2);
    public static string GetString209() => Cache[209] ?? DecodeString(209, 1531, 3);
    public static string GetString210() => Cache[210] ?? DecodeString(210, 1534, 2);
    public static string GetString211() => Cache[211] ?? DecodeString(211, 1536, 3);
    public static string GetString212() => Cache[212] ?? DecodeString(212, 1539, 3);
    public static string GetString213() => Cache[213] ?? DecodeString(213, 1542, 3);
    public static string GetString214() => Cache[214] ?? DecodeString(214, 1545, 3);
    public static string GetString215() => Cache[215] ?? DecodeString(215, 1548, 6);
    public static string GetString216() => Cache[216] ?? DecodeString(216, 1554, 6);
    public static string GetString217() => Cache[217] ?? DecodeString(217, 1560, 6);
    public static string GetString218() => Cache[218] ?? DecodeString(218, 1566, 3);
    public static string GetString219() => Cache[219] ?? DecodeString(219, 1569, 12);
    public static string GetString220() => Cache[220] ?? DecodeString(220, 1581, 5);
    public static string GetString221() => Cache[221] ?? DecodeString(221, 1586, 5);
    public static string GetString222() => Cache[222] ?? DecodeString(222, 1591, 6);
    public static string GetString223() => Cache[223] ?? DecodeString(223, 1597, 2);
    public static string GetString224() => Cache[224] ?? DecodeString(224, 1599, 4);
    /// <summary>
    /// The longest span shown: 28 bytes from 1603 to 1630, so entry 226 starts at 1631. Because its
    /// length is counted in bytes, the decoded string may be shorter than 28 characters.
    /// </summary>
    public static string GetString225() => Cache[225] ?? DecodeString(225, 1603, 28);
    public static string GetString226() => Cache[226] ?? DecodeString(226, 1631, 6);
    public static string GetString227() => Cache[227] ?? DecodeString(227, 1637, 6);
    public static string GetString228() => Cache[228] ?? DecodeString(228, 1643, 4);
    public static string GetString229() => Cache[229] ?? DecodeString(229, 1647, 3);
    public static string GetString230() => Cache[230] ?? DecodeString(230, 1650, 7);
    public static string GetString231() => Cache[231] ?? DecodeString(231, 1657, 3);
    public static string GetString232() => Cache[232] ?? DecodeString(232, 1660, 4);
    public static string GetString233() => Cache[233] ?? DecodeString(233, 1664, 3);
    public static string GetString234() => Cache[234] ?? DecodeString(234, 1667, 12);
    public static string GetString235() => Cache[235] ?? DecodeString(235, 1679, 12);
    public static string GetString236() => Cache[236] ?? DecodeString(236, 1691, 15);
    /// <summary>
    /// 1706 + 3 = 1709 for entry 238, which reads 3 bytes and ends at 1711.
    /// </summary>
    public static string GetString237() => Cache[237] ?? DecodeString(237, 1706, 3);
    public static string GetString238() => Cache[238] ?? DecodeString(238, 1709, 3);
    public static string GetString239() => Cache[239] ?? DecodeString(239, 1712, 17);
    public static string GetString240() => Cache[240] ?? DecodeString(240, 1729, 5);
    public static string GetString241() => Cache[241] ?? DecodeString(241, 1734, 9);
    public static string GetString242() => Cache[242] ?? DecodeString(242, 1743, 3);
    public static string GetString243() => Cache[243] ?? DecodeString(243, 1746, 6);
    public static string GetString244() => Cache[244] ?? DecodeString(244, 1752, 2);
    public static string GetString245() => Cache[245] ?? DecodeString(245, 1754, 4);
    public static string GetString246() => Cache[246] ?? DecodeString(246, 1758, 10);
    /// <summary>
    /// 18 bytes from 1768 to 1785. The entry after it starts at 1786.
    /// </summary>
    public static string GetString247() => Cache[247] ?? DecodeString(247, 1768, 18);
    public static string GetString248() => Cache[248] ?? DecodeString(248, 1786, 15);
    public static string GetString249() => Cache[249] ?? DecodeString(249, 1801, 2);
    public static string GetString250() => Cache[250] ?? DecodeString(250, 1803, 3);
    public static string GetString251() => Cache[251] ?? DecodeString(251, 1806, 10);
    public static string GetString252() => Cache[252] ?? DecodeString(252, 1816, 2);
    public static string GetString253() => Cache[253] ?? DecodeString(253, 1818, 15);
    public static string GetString254() => Cache[254] ?? DecodeString(254, 1833, 2);
    public static string GetString255() => Cache[255] ?? DecodeString(255, 1835, 2);
    public static string GetString256() => Cache[256] ?? DecodeString(256, 1837, 3);
    /// <summary>
    /// 23 bytes from 1840 to 1862, so entry 258 begins at 1863.
    /// </summary>
    public static string GetString257() => Cache[257] ?? DecodeString(257, 1840, 23);
    public static string GetString258() => Cache[258] ?? DecodeString(258, 1863, 9);
    public static string GetString259() => Cache[259] ?? DecodeString(259, 1872, 7);
    public static string GetString260() => Cache[260] ?? DecodeString(260, 1879, 3);
    public static string GetString261() => Cache[261] ?? DecodeString(261, 1882, 12);
    public static string GetString262() => Cache[262] ?? DecodeString(262, 1894, 12);
    public static string GetString263() => Cache[263] ?? DecodeString(263, 1906, 3);
    public static string GetString264() => Cache[264] ?? DecodeString(264, 1909, 12);
    public static string GetString265() => Cache[265] ?? DecodeString(265, 1921, 9);
    public static string GetString266() => Cache[266] ?? DecodeString(266, 1930, 18);
    public static string GetString267() => Cache[267] ?? DecodeString(267, 1948, 3);
    public static string GetString268() => Cache[268] ?? DecodeString(268, 1951, 17);
    public static string GetString269() => Cache[269] ?? DecodeString(269, 1968, 17);
    public static string GetString270() => Cache[270] ?? DecodeString(270, 1985, 11);
    public static string GetString271() => Cache[271] ?? DecodeString(271, 1996, 10);
    public static string GetString272() => Cache[272] ?? DecodeString(272, 2006, 3);
    public static string GetString273() => Cache[273] ?? DecodeString(273, 2009, 16);
    public static string GetString274() => Cache[274] ?? DecodeString(274, 2025, 14);
    public static string GetString275() => Cache[275] ?? DecodeString(275, 2039, 13);
    public static string GetString276() => Cache[276] ?? DecodeString(276, 2052, 3);
    public static string GetString277() => Cache[277] ?? DecodeString(277, 2055, 9);
    public static string GetString278() => Cache[278] ?? DecodeString(278, 2064, 8);
    public static string GetString279() => Cache[279] ?? DecodeString(279, 2072, 14);
    public static string GetString280() => Cache[280] ?? DecodeString(280, 2086, 2);
    /// <summary>
    /// 2088 + 3 = 2091. Entries 282 and 283 then take 4 bytes each.
    /// </summary>
    public static string GetString281() => Cache[281] ?? DecodeString(281, 2088, 3);
    public static string GetString282() => Cache[282] ?? DecodeString(282, 2091, 4);
    public static string GetString283() => Cache[283] ?? DecodeString(283, 2095, 4);
    public static string GetString284() => Cache[284] ?? DecodeString(284, 2099, 3);
    public static string GetString285() => Cache[285] ?? DecodeString(285, 2102, 10);
    public static string GetString286() => Cache[286] ?? DecodeString(286, 2112, 3);
    public static string GetString287() => Cache[287] ?? DecodeString(287, 2115, 17);
    public static string GetString288() => Cache[288] ?? DecodeString(288, 2132, 3);
    public static string GetString289() => Cache[289] ?? DecodeString(289, 2135, 3);
    public static string GetString290() => Cache[290] ?? DecodeString(290, 2138, 3);
    public static string GetString291() => Cache[291] ?? DecodeString(291, 2141, 6);
    public static string GetString292() => Cache[292] ?? DecodeString(292, 2147, 16);
    public static string GetString293() => Cache[293] ?? DecodeString(293, 2163, 14);
    public static string GetString294() => Cache[294] ?? DecodeString(294, 2177, 2);
    public static string GetString295() => Cache[295] ?? DecodeString(295, 2179, 3);
    public static string GetString296() => Cache[296] ?? DecodeString(296, 2182, 3);
    public static string GetString297() => Cache[297] ?? DecodeString(297, 2185, 11);
    public static string GetString298() => Cache[298] ?? DecodeString(298, 2196, 4);
    public static string GetString299() => Cache[299] ?? DecodeString(299, 2200, 2);
    public static string GetString300() => Cache[300] ?? DecodeString(300, 2202, 5);
    /// <summary>
    /// 21 bytes from 2207 to 2227. Entry 302 begins at 2228.
    /// </summary>
    public static string GetString301() => Cache[301] ?? DecodeString(301, 2207, 21);
    public static string GetString302() => Cache[302] ?? DecodeString(302, 2228, 3);
    public static string GetString303() => Cache[303] ?? DecodeString(303, 2231, 9);
    public static string GetString304() => Cache[304] ?? DecodeString(304, 2240, 4);
    public static string GetString305() => Cache[305] ?? DecodeString(305, 2244, 14);
    public static string GetString306() => Cache[306] ?? DecodeString(306, 2258, 3);
    public static string GetString307() => Cache[307] ?? DecodeString(307, 2261, 3);
    public static string GetString308() => Cache[308] ?? DecodeString(308, 2264, 19);
    public static string GetString309() => Cache[309] ?? DecodeString(309, 2283, 3);
    public static string GetString310() => Cache[310] ?? DecodeString(310, 2286, 3);
    public static string GetString311() => Cache[311] ?? DecodeString(311, 2289, 5);
    public static string GetString312() => Cache[312] ?? DecodeString(312, 2294, 4);
    public static string GetString313() => Cache[313] ?? DecodeString(313, 2298, 3);
    public static string GetString314() => Cache[314] ?? DecodeString(314, 2301, 2);
    public static string GetString315() => Cache[315] ?? DecodeString(315, 2303, 3);
    public static string GetString316() => Cache[316] ?? DecodeString(316, 2306, 4);
    public static string GetString317() => Cache[317] ?? DecodeString(317, 2310, 7);
    public static string GetString318() => Cache[318] ?? DecodeString(318, 2317, 7);
    public static string GetString319() => Cache[319] ?? DecodeString(319, 2324, 9);
    public static string GetString320() => Cache[320] ?? DecodeString(320, 2333, 12);
    public static string GetString321() => Cache[321] ?? DecodeString(321, 2345, 2);
    public static string GetString322() => Cache[322] ?? DecodeString(322, 2347, 2);
    public static string GetString323() => Cache[323] ?? DecodeString(323, 2349, 3);
    public static string GetString324() => Cache[324] ?? DecodeString(324, 2352, 3);
    /// <summary>
    /// The same length, 21 bytes, appears here: 2355 to 2375.
    /// </summary>
    public static string GetString325() => Cache[325] ?? DecodeString(325, 2355, 21);
    public static string GetString326() => Cache[326] ?? DecodeString(326, 2376, 3);
    public static string GetString327() => Cache[327] ?? DecodeString(327, 2379, 2);
    public static string GetString328() => Cache[328] ?? DecodeString(328, 2381, 3);
    public static string GetString329() => Cache[329] ?? DecodeString(329, 2384, 10);
    public static string GetString330() => Cache[330] ?? DecodeString(330, 2394, 3);
    public static string GetString331() => Cache[331] ?? DecodeString(331, 2397, 3);
    public static string GetString332() => Cache[332] ?? DecodeString(332, 2400, 3);
    public static string GetString333() => Cache[333] ?? DecodeString(333, 2403, 7);
    public static string GetString334() => Cache[334] ?? DecodeString(334, 2410, 3);
    public static string GetString335() => Cache[335] ?? DecodeString(335, 2413, 3);
    public static string GetString336() => Cache[336] ?? DecodeString(336, 2416, 9);
    public static string GetString337() => Cache[337] ?? DecodeString(337, 2425, 3);
    public static string GetString338() => Cache[338] ?? DecodeString(338, 2428, 3);
    public static string GetString339() => Cache[339] ?? DecodeString(339, 2431, 10);
    public static string GetString340() => Cache[340] ?? DecodeString(340, 2441, 3);
    public static string GetString341() => Cache[341] ?? DecodeString(341, 2444, 4);
    public static string GetString342() => Cache[342] ?? DecodeString(342, 2448, 3);
    public static string GetString343() => Cache[343] ?? DecodeString(343, 2451, 3);
    public static string GetString344() => Cache[344] ?? DecodeString(344, 2454, 4);
    public static string GetString345() => Cache[345] ?? DecodeString(345, 2458, 4);
    public static string GetString346() => Cache[346] ?? DecodeString(346, 2462, 3);
    public static string GetString347() => Cache[347] ?? DecodeString(347, 2465, 2);
    public static string GetString348() => Cache[348] ?? DecodeString(348, 2467, 3);
    public static string GetString349() => Cache[349] ?? DecodeString(349, 2470, 11);
    public static string GetString350() => Cache[350] ?? DecodeString(350, 2481, 15);
    public static string GetString351() => Cache[351] ?? DecodeString(351, 2496, 3);
    public static string GetString352() => Cache[352] ?? DecodeString(352, 2499, 3);
    public static string GetString353() => Cache[353] ?? DecodeString(353, 2502, 13);
    /// <summary>
    /// 2599 + 13 = 2612. This entry's 3 bytes end at 2614.
    /// </summary>
    public static string GetString354() => Cache[354] ?? DecodeString(354, 2515, 6);
    public static string GetString355() => Cache[355] ?? DecodeString(355, 2521, 8);
    public static string GetString356() => Cache[356] ?? DecodeString(356, 2529, 3);
    public static string GetString357() => Cache[357] ?? DecodeString(357, 2532, 3);
    public static string GetString358() => Cache[358] ?? DecodeString(358, 2535, 19);
    public static string GetString359() => Cache[359] ?? DecodeString(359, 2554, 5);
    public static string GetString360() => Cache[360] ?? DecodeString(360, 2559, 3);
    public static string GetString361() => Cache[361] ?? DecodeString(361, 2562, 3);
    public static string GetString362() => Cache[362] ?? DecodeString(362, 2565, 3);
    public static string GetString363() => Cache[363] ?? DecodeString(363, 2568, 3);
    public static string GetString364() => Cache[364] ?? DecodeString(364, 2571, 10);
    public static string GetString365() => Cache[365] ?? DecodeString(365, 2581, 3);
    public static string GetString366() => Cache[366] ?? DecodeString(366, 2584, 6);
    public static string GetString367() => Cache[367] ?? DecodeString(367, 2590, 5);
    public static string GetString368() => Cache[368] ?? DecodeString(368, 2595, 4);
    public static string GetString369() => Cache[369] ?? DecodeString(369, 2599, 13);
    public static string GetString370() => Cache[370] ?? DecodeString(370, 2612, 3);
    public static string GetString371() => Cache[371] ?? DecodeString(371, 2615, 2);
    public static string GetString372() => Cache[372] ?? DecodeString(372, 2617, 12);
    public static string GetString373() => Cache[373] ?? DecodeString(373, 2629, 4);
    /// <summary>
    /// 20 bytes from 2633 to 2652. Entry 375 starts at 2653.
    /// </summary>
    public static string GetString374() => Cache[374] ?? DecodeString(374, 2633, 20);
    public static string GetString375() => Cache[375] ?? DecodeString(375, 2653, 3);
    /// <summary>
    /// 2656 + 9 = 2665 gives the start of the last entry.
    /// </summary>
    public static string GetString376() => Cache[376] ?? DecodeString(376, 2656, 9);
    /// <summary>
    /// The last accessor uses slot 377, so Cache needs at least 378 slots. It reads bytes 2665 to
    /// 2673, so Utf8Bytes needs at least 2674 bytes. Any entry added after it would take slot 378
    /// and start at offset 2674.
    /// </summary>
    public static string GetString377() => Cache[377] ?? DecodeString(377, 2665, 9);
}
