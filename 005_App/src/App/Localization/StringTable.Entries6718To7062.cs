/*
 * Gives each entry from 6718 through 7062 of the partial StringTable class its own static
 * accessor, 345 in all, each with the same one-line shape. Each accessor returns the value held in
 * Cache at its own index, and only when that value is null does it return the result of
 * DecodeString. DecodeString is called with the same index, a start position and a span. The start
 * positions form one unbroken ascending run: each begins exactly where the previous start plus its
 * span ends, so entry 6718 begins at 60757 and entry 7062 ends at 65011. No accessor calls
 * another, so they may be called in any order; the only shared state they read is Cache.
 */
namespace App.Localization
{
    internal partial class StringTable
    {
        /// <summary>
        /// Entry 6718 opens this block's range: a null slot leads to DecodeString(6718, 60757, 7),
        /// and 60757 + 7 = 60764 is exactly the start given to entry 6719, the chaining every later
        /// entry here follows.
        /// </summary>
        public static string CachedString6718() {
            // The ?? operator evaluates its right side only when Cache[6718] is null, so once that
            // slot holds a non-null string the decode call is skipped and the stored value is
            // returned as it is, without any comparison against the range.
            return Cache[6718] ?? DecodeString(6718, 60757, 7);
        }
        public static string CachedString6719() {
            return Cache[6719] ?? DecodeString(6719, 60764, 11);
        }
        public static string CachedString6720() {
            // The first argument repeats the number in the method name and in the Cache subscript;
            // if these three ever disagreed, the accessor would check one slot but pass the
            // decoder another entry's number alongside this entry's range.
            return Cache[6720] ?? DecodeString(6720, 60775, 11);
        }
        public static string CachedString6721() {
            return Cache[6721] ?? DecodeString(6721, 60786, 9);
        }
        public static string CachedString6722() {
            return Cache[6722] ?? DecodeString(6722, 60795, 9);
        }
        public static string CachedString6723() {
            // Entries 6718 through 6724 use spans 7, 11, 11, 9, 9, 8 and 8, which total 63, and
            // 60757 + 63 = 60820 is the start given to entry 6725, so this run has neither gaps
            // nor overlaps.
            return Cache[6723] ?? DecodeString(6723, 60804, 8);
        }
        public static string CachedString6724() {
            return Cache[6724] ?? DecodeString(6724, 60812, 8);
        }
        public static string CachedString6725() {
            // A span of 3 starting at 60820 ends at 60823, where entry 6726 begins; short spans
            // obey the same chaining rule as long ones.
            return Cache[6725] ?? DecodeString(6725, 60820, 3);
        }
        public static string CachedString6726() {
            return Cache[6726] ?? DecodeString(6726, 60823, 6);
        }
        public static string CachedString6727() {
            // Span 20 carries entry 6727 from 60829 to 60849, the start of entry 6728.
            return Cache[6727] ?? DecodeString(6727, 60829, 20);
        }
        public static string CachedString6728() {
            return Cache[6728] ?? DecodeString(6728, 60849, 6);
        }
        public static string CachedString6729() {
            // Span 30 starting at 60855 ends at 60885, the start of entry 6730; a longer span only
            // pushes the following starts further along and does not change the shape of the call.
            return Cache[6729] ?? DecodeString(6729, 60855, 30);
        }
        public static string CachedString6730() {
            return Cache[6730] ?? DecodeString(6730, 60885, 21);
        }
        public static string CachedString6731() {
            return Cache[6731] ?? DecodeString(6731, 60906, 12);
        }
        public static string CachedString6732() {
            return Cache[6732] ?? DecodeString(6732, 60918, 11);
        }
        public static string CachedString6733() {
            return Cache[6733] ?? DecodeString(6733, 60929, 15);
        }
        public static string CachedString6734() {
            return Cache[6734] ?? DecodeString(6734, 60944, 9);
        }
        public static string CachedString6735() {
            // Entries 6731 to 6735 add 12 + 11 + 15 + 9 + 3 = 50 to their first start of 60906,
            // giving 60956, which is where entry 6736 begins.
            return Cache[6735] ?? DecodeString(6735, 60953, 3);
        }
        public static string CachedString6736() {
            return Cache[6736] ?? DecodeString(6736, 60956, 10);
        }
        public static string CachedString6737() {
            return Cache[6737] ?? DecodeString(6737, 60966, 16);
        }
        public static string CachedString6738() {
            // Entries 6736 to 6739 cover 10 + 16 + 20 + 17 = 63 positions from 60956, ending at
            // 61019, the start of entry 6740.
            return Cache[6738] ?? DecodeString(6738, 60982, 20);
        }
        public static string CachedString6739() {
            return Cache[6739] ?? DecodeString(6739, 61002, 17);
        }
        public static string CachedString6740() {
            return Cache[6740] ?? DecodeString(6740, 61019, 13);
        }
        public static string CachedString6741() {
            // Entries 6740 and 6741 share span 13, so equal spans give equally spaced starts:
            // 61019, 61032 and then 61045 for entry 6742.
            return Cache[6741] ?? DecodeString(6741, 61032, 13);
        }
        public static string CachedString6742() {
            return Cache[6742] ?? DecodeString(6742, 61045, 10);
        }
        public static string CachedString6743() {
            return Cache[6743] ?? DecodeString(6743, 61055, 11);
        }
        public static string CachedString6744() {
            return Cache[6744] ?? DecodeString(6744, 61066, 7);
        }
        public static string CachedString6745() {
            // Entries 6744 to 6746 start at 61066 and use spans 7, 8 and 8, a total of 23, so
            // entry 6747 begins at 61089.
            return Cache[6745] ?? DecodeString(6745, 61073, 8);
        }
        public static string CachedString6746() {
            return Cache[6746] ?? DecodeString(6746, 61081, 8);
        }
        public static string CachedString6747() {
            return Cache[6747] ?? DecodeString(6747, 61089, 10);
        }
        public static string CachedString6748() {
            return Cache[6748] ?? DecodeString(6748, 61099, 11);
        }
        public static string CachedString6749() {
            // Nothing in these accessors writes to Cache, so unless the slot is filled elsewhere,
            // each call with a null slot runs DecodeString again with the same three arguments.
            return Cache[6749] ?? DecodeString(6749, 61110, 16);
        }
        public static string CachedString6750() {
            return Cache[6750] ?? DecodeString(6750, 61126, 9);
        }
        public static string CachedString6751() {
            return Cache[6751] ?? DecodeString(6751, 61135, 17);
        }
        public static string CachedString6752() {
            // Span 26 takes entry 6752 from 61152 to 61178, the start of entry 6753.
            return Cache[6752] ?? DecodeString(6752, 61152, 26);
        }
        public static string CachedString6753() {
            return Cache[6753] ?? DecodeString(6753, 61178, 11);
        }
        public static string CachedString6754() {
            // Because each start depends on every earlier span, resizing or inserting one entry in
            // the middle of this list would mean shifting the start of every entry after it, or
            // the ranges would overlap or leave holes.
            return Cache[6754] ?? DecodeString(6754, 61189, 5);
        }
        public static string CachedString6755() {
            return Cache[6755] ?? DecodeString(6755, 61194, 9);
        }
        public static string CachedString6756() {
            return Cache[6756] ?? DecodeString(6756, 61203, 5);
        }
        public static string CachedString6757() {
            // Entries 6754 to 6757 use spans 5, 9, 5 and 5, totalling 24, so from 61189 they reach
            // 61213, the start of entry 6758.
            return Cache[6757] ?? DecodeString(6757, 61208, 5);
        }
        public static string CachedString6758() {
            return Cache[6758] ?? DecodeString(6758, 61213, 11);
        }
        public static string CachedString6759() {
            // Entries 6758 to 6760 each span 11, giving starts 61213, 61224 and 61235; the last
            // one ends at 61246.
            return Cache[6759] ?? DecodeString(6759, 61224, 11);
        }
        public static string CachedString6760() {
            return Cache[6760] ?? DecodeString(6760, 61235, 11);
        }
        public static string CachedString6761() {
            // Entry 6761 starts at 61246 with span 30 and ends at 61276, which entry 6762 takes as
            // its start.
            return Cache[6761] ?? DecodeString(6761, 61246, 30);
        }
        public static string CachedString6762() {
            return Cache[6762] ?? DecodeString(6762, 61276, 5);
        }
        public static string CachedString6763() {
            return Cache[6763] ?? DecodeString(6763, 61281, 8);
        }
        public static string CachedString6764() {
            return Cache[6764] ?? DecodeString(6764, 61289, 14);
        }
        public static string CachedString6765() {
            // Entries 6762 to 6765 add 5 + 8 + 14 + 7 = 34 to 61276, giving 61310 for entry 6766.
            return Cache[6765] ?? DecodeString(6765, 61303, 7);
        }
        public static string CachedString6766() {
            return Cache[6766] ?? DecodeString(6766, 61310, 12);
        }
        public static string CachedString6767() {
            return Cache[6767] ?? DecodeString(6767, 61322, 8);
        }
        public static string CachedString6768() {
            // Entries 6767 and 6768 both span 8, so from 61322 they run to 61338, the start of
            // entry 6769.
            return Cache[6768] ?? DecodeString(6768, 61330, 8);
        }
        public static string CachedString6769() {
            return Cache[6769] ?? DecodeString(6769, 61338, 9);
        }
        public static string CachedString6770() {
            return Cache[6770] ?? DecodeString(6770, 61347, 11);
        }
        public static string CachedString6771() {
            return Cache[6771] ?? DecodeString(6771, 61358, 17);
        }
        public static string CachedString6772() {
            return Cache[6772] ?? DecodeString(6772, 61375, 14);
        }
        public static string CachedString6773() {
            return Cache[6773] ?? DecodeString(6773, 61389, 9);
        }
        public static string CachedString6774() {
            // Entries 6773 to 6775 each span 9, so 3 × 9 = 27 carries the run from 61389 to 61416,
            // the start of entry 6776.
            return Cache[6774] ?? DecodeString(6774, 61398, 9);
        }
        public static string CachedString6775() {
            return Cache[6775] ?? DecodeString(6775, 61407, 9);
        }
        public static string CachedString6776() {
            return Cache[6776] ?? DecodeString(6776, 61416, 10);
        }
        public static string CachedString6777() {
            // A span of 4 from 61426 ends at 61430, where entry 6778 begins.
            return Cache[6777] ?? DecodeString(6777, 61426, 4);
        }
        public static string CachedString6778() {
            return Cache[6778] ?? DecodeString(6778, 61430, 13);
        }
        public static string CachedString6779() {
            return Cache[6779] ?? DecodeString(6779, 61443, 17);
        }
        public static string CachedString6780() {
            return Cache[6780] ?? DecodeString(6780, 61460, 11);
        }
        public static string CachedString6781() {
            return Cache[6781] ?? DecodeString(6781, 61471, 8);
        }
        public static string CachedString6782() {
            return Cache[6782] ?? DecodeString(6782, 61479, 14);
        }
        public static string CachedString6783() {
            return Cache[6783] ?? DecodeString(6783, 61493, 13);
        }
        public static string CachedString6784() {
            // Span 31 takes entry 6784 from 61506 to 61537, the start of entry 6785.
            return Cache[6784] ?? DecodeString(6784, 61506, 31);
        }
        public static string CachedString6785() {
            return Cache[6785] ?? DecodeString(6785, 61537, 18);
        }
        public static string CachedString6786() {
            return Cache[6786] ?? DecodeString(6786, 61555, 16);
        }
        public static string CachedString6787() {
            return Cache[6787] ?? DecodeString(6787, 61571, 18);
        }
        public static string CachedString6788() {
            // Entries 6786 to 6788 use spans 16, 18 and 18, which total 52, so from 61555 they
            // reach 61607, the start of entry 6789.
            return Cache[6788] ?? DecodeString(6788, 61589, 18);
        }
        public static string CachedString6789() {
            return Cache[6789] ?? DecodeString(6789, 61607, 35);
        }
        public static string CachedString6790() {
            // Two long spans in a row: entry 6789 runs 35 positions from 61607 to 61642, and entry
            // 6790 runs 33 more to 61675, where entry 6791 begins.
            return Cache[6790] ?? DecodeString(6790, 61642, 33);
        }
        public static string CachedString6791() {
            return Cache[6791] ?? DecodeString(6791, 61675, 8);
        }
        public static string CachedString6792() {
            return Cache[6792] ?? DecodeString(6792, 61683, 11);
        }
        public static string CachedString6793() {
            return Cache[6793] ?? DecodeString(6793, 61694, 18);
        }
        public static string CachedString6794() {
            return Cache[6794] ?? DecodeString(6794, 61712, 9);
        }
        public static string CachedString6795() {
            // Entries 6791 to 6795 add 8 + 11 + 18 + 9 + 9 = 55 to 61675, giving 61730 for entry
            // 6796.
            return Cache[6795] ?? DecodeString(6795, 61721, 9);
        }
        public static string CachedString6796() {
            return Cache[6796] ?? DecodeString(6796, 61730, 11);
        }
        public static string CachedString6797() {
            return Cache[6797] ?? DecodeString(6797, 61741, 13);
        }
        public static string CachedString6798() {
            // Entry 6798 spans 4 from 61754 and ends at 61758, the start of entry 6799.
            return Cache[6798] ?? DecodeString(6798, 61754, 4);
        }
        public static string CachedString6799() {
            return Cache[6799] ?? DecodeString(6799, 61758, 22);
        }
        public static string CachedString6800() {
            return Cache[6800] ?? DecodeString(6800, 61780, 21);
        }
        public static string CachedString6801() {
            // Entries 6799 to 6801 use spans 22, 21 and 25, totalling 68, so from 61758 they end
            // at 61826, the start of entry 6802.
            return Cache[6801] ?? DecodeString(6801, 61801, 25);
        }
        public static string CachedString6802() {
            return Cache[6802] ?? DecodeString(6802, 61826, 12);
        }
        public static string CachedString6803() {
            return Cache[6803] ?? DecodeString(6803, 61838, 11);
        }
        public static string CachedString6804() {
            return Cache[6804] ?? DecodeString(6804, 61849, 8);
        }
        public static string CachedString6805() {
            return Cache[6805] ?? DecodeString(6805, 61857, 7);
        }
        public static string CachedString6806() {
            return Cache[6806] ?? DecodeString(6806, 61864, 13);
        }
        public static string CachedString6807() {
            // Span 23 carries entry 6807 from 61877 to 61900, the start of entry 6808.
            return Cache[6807] ?? DecodeString(6807, 61877, 23);
        }
        public static string CachedString6808() {
            return Cache[6808] ?? DecodeString(6808, 61900, 14);
        }
        public static string CachedString6809() {
            return Cache[6809] ?? DecodeString(6809, 61914, 17);
        }
        public static string CachedString6810() {
            return Cache[6810] ?? DecodeString(6810, 61931, 9);
        }
        public static string CachedString6811() {
            return Cache[6811] ?? DecodeString(6811, 61940, 6);
        }
        public static string CachedString6812() {
            // Entries 6812 and 6813 both span 9, so from 61946 they run to 61964, where entry 6814
            // starts.
            return Cache[6812] ?? DecodeString(6812, 61946, 9);
        }
        public static string CachedString6813() {
            return Cache[6813] ?? DecodeString(6813, 61955, 9);
        }
        public static string CachedString6814() {
            return Cache[6814] ?? DecodeString(6814, 61964, 16);
        }
        public static string CachedString6815() {
            return Cache[6815] ?? DecodeString(6815, 61980, 6);
        }
        public static string CachedString6816() {
            // A span of 2 from 61986 ends at 61988, which is exactly the start of entry 6817.
            return Cache[6816] ?? DecodeString(6816, 61986, 2);
        }
        public static string CachedString6817() {
            return Cache[6817] ?? DecodeString(6817, 61988, 16);
        }
        public static string CachedString6818() {
            return Cache[6818] ?? DecodeString(6818, 62004, 15);
        }
        public static string CachedString6819() {
            return Cache[6819] ?? DecodeString(6819, 62019, 5);
        }
        public static string CachedString6820() {
            return Cache[6820] ?? DecodeString(6820, 62024, 16);
        }
        public static string CachedString6821() {
            return Cache[6821] ?? DecodeString(6821, 62040, 15);
        }
        public static string CachedString6822() {
            // Entries 6820 to 6822 use spans 16, 15 and 15, totalling 46, so from 62024 they reach
            // 62070, the start of entry 6823.
            return Cache[6822] ?? DecodeString(6822, 62055, 15);
        }
        public static string CachedString6823() {
            return Cache[6823] ?? DecodeString(6823, 62070, 17);
        }
        public static string CachedString6824() {
            return Cache[6824] ?? DecodeString(6824, 62087, 8);
        }
        public static string CachedString6825() {
            return Cache[6825] ?? DecodeString(6825, 62095, 3);
        }
        public static string CachedString6826() {
            return Cache[6826] ?? DecodeString(6826, 62098, 6);
        }
        public static string CachedString6827() {
            return Cache[6827] ?? DecodeString(6827, 62104, 3);
        }
        public static string CachedString6828() {
            // Entries 6825 to 6828 add 3 + 6 + 3 + 4 = 16 to 62095, ending at 62111 where entry
            // 6829 begins.
            return Cache[6828] ?? DecodeString(6828, 62107, 4);
        }
        public static string CachedString6829() {
            return Cache[6829] ?? DecodeString(6829, 62111, 9);
        }
        public static string CachedString6830() {
            return Cache[6830] ?? DecodeString(6830, 62120, 15);
        }
        public static string CachedString6831() {
            return Cache[6831] ?? DecodeString(6831, 62135, 15);
        }
        public static string CachedString6832() {
            // Entries 6830 to 6833 use spans 15, 15, 3 and 3, totalling 36, so from 62120 the run
            // ends at 62156, the start of entry 6834.
            return Cache[6832] ?? DecodeString(6832, 62150, 3);
        }
        public static string CachedString6833() {
            return Cache[6833] ?? DecodeString(6833, 62153, 3);
        }
        public static string CachedString6834() {
            return Cache[6834] ?? DecodeString(6834, 62156, 10);
        }
        public static string CachedString6835() {
            return Cache[6835] ?? DecodeString(6835, 62166, 13);
        }
        public static string CachedString6836() {
            return Cache[6836] ?? DecodeString(6836, 62179, 6);
        }
        public static string CachedString6837() {
            return Cache[6837] ?? DecodeString(6837, 62185, 7);
        }
        public static string CachedString6838() {
            return Cache[6838] ?? DecodeString(6838, 62192, 15);
        }
        public static string CachedString6839() {
            return Cache[6839] ?? DecodeString(6839, 62207, 6);
        }
        public static string CachedString6840() {
            return Cache[6840] ?? DecodeString(6840, 62213, 9);
        }
        public static string CachedString6841() {
            return Cache[6841] ?? DecodeString(6841, 62222, 4);
        }
        public static string CachedString6842() {
            // Entries 6841 and 6842 span 4 and 3, so from 62222 they end at 62229, the start of
            // entry 6843.
            return Cache[6842] ?? DecodeString(6842, 62226, 3);
        }
        public static string CachedString6843() {
            return Cache[6843] ?? DecodeString(6843, 62229, 10);
        }
        public static string CachedString6844() {
            return Cache[6844] ?? DecodeString(6844, 62239, 16);
        }
        public static string CachedString6845() {
            return Cache[6845] ?? DecodeString(6845, 62255, 10);
        }
        public static string CachedString6846() {
            return Cache[6846] ?? DecodeString(6846, 62265, 13);
        }
        public static string CachedString6847() {
            return Cache[6847] ?? DecodeString(6847, 62278, 16);
        }
        public static string CachedString6848() {
            return Cache[6848] ?? DecodeString(6848, 62294, 8);
        }
        public static string CachedString6849() {
            return Cache[6849] ?? DecodeString(6849, 62302, 18);
        }
        public static string CachedString6850() {
            return Cache[6850] ?? DecodeString(6850, 62320, 18);
        }
        public static string CachedString6851() {
            // Entries 6849 to 6851 each span 18, so 3 × 18 = 54 takes the run from 62302 to 62356,
            // the start of entry 6852.
            return Cache[6851] ?? DecodeString(6851, 62338, 18);
        }
        public static string CachedString6852() {
            return Cache[6852] ?? DecodeString(6852, 62356, 10);
        }
        public static string CachedString6853() {
            return Cache[6853] ?? DecodeString(6853, 62366, 16);
        }
        public static string CachedString6854() {
            return Cache[6854] ?? DecodeString(6854, 62382, 15);
        }
        public static string CachedString6855() {
            return Cache[6855] ?? DecodeString(6855, 62397, 10);
        }
        public static string CachedString6856() {
            return Cache[6856] ?? DecodeString(6856, 62407, 6);
        }
        public static string CachedString6857() {
            return Cache[6857] ?? DecodeString(6857, 62413, 9);
        }
        public static string CachedString6858() {
            return Cache[6858] ?? DecodeString(6858, 62422, 8);
        }
        public static string CachedString6859() {
            // Span 23 carries entry 6859 from 62430 to 62453, the start of entry 6860.
            return Cache[6859] ?? DecodeString(6859, 62430, 23);
        }
        public static string CachedString6860() {
            return Cache[6860] ?? DecodeString(6860, 62453, 17);
        }
        public static string CachedString6861() {
            return Cache[6861] ?? DecodeString(6861, 62470, 6);
        }
        public static string CachedString6862() {
            return Cache[6862] ?? DecodeString(6862, 62476, 8);
        }
        public static string CachedString6863() {
            return Cache[6863] ?? DecodeString(6863, 62484, 11);
        }
        public static string CachedString6864() {
            return Cache[6864] ?? DecodeString(6864, 62495, 9);
        }
        public static string CachedString6865() {
            return Cache[6865] ?? DecodeString(6865, 62504, 8);
        }
        public static string CachedString6866() {
            // Entry 6866 spans 3 from 62512 and ends at 62515, the start of entry 6867.
            return Cache[6866] ?? DecodeString(6866, 62512, 3);
        }
        public static string CachedString6867() {
            return Cache[6867] ?? DecodeString(6867, 62515, 9);
        }
        public static string CachedString6868() {
            return Cache[6868] ?? DecodeString(6868, 62524, 14);
        }
        public static string CachedString6869() {
            return Cache[6869] ?? DecodeString(6869, 62538, 9);
        }
        public static string CachedString6870() {
            return Cache[6870] ?? DecodeString(6870, 62547, 13);
        }
        public static string CachedString6871() {
            // Span 25 takes entry 6871 from 62560 to 62585, where entry 6872 begins.
            return Cache[6871] ?? DecodeString(6871, 62560, 25);
        }
        public static string CachedString6872() {
            return Cache[6872] ?? DecodeString(6872, 62585, 7);
        }
        public static string CachedString6873() {
            return Cache[6873] ?? DecodeString(6873, 62592, 15);
        }
        public static string CachedString6874() {
            return Cache[6874] ?? DecodeString(6874, 62607, 7);
        }
        public static string CachedString6875() {
            return Cache[6875] ?? DecodeString(6875, 62614, 20);
        }
        public static string CachedString6876() {
            return Cache[6876] ?? DecodeString(6876, 62634, 6);
        }
        public static string CachedString6877() {
            return Cache[6877] ?? DecodeString(6877, 62640, 9);
        }
        public static string CachedString6878() {
            return Cache[6878] ?? DecodeString(6878, 62649, 5);
        }
        public static string CachedString6879() {
            // Entries 6878 to 6880 use spans 5, 6 and 5, totalling 16, so from 62649 they reach
            // 62665, the start of entry 6881.
            return Cache[6879] ?? DecodeString(6879, 62654, 6);
        }
        public static string CachedString6880() {
            return Cache[6880] ?? DecodeString(6880, 62660, 5);
        }
        public static string CachedString6881() {
            return Cache[6881] ?? DecodeString(6881, 62665, 7);
        }
        public static string CachedString6882() {
            return Cache[6882] ?? DecodeString(6882, 62672, 9);
        }
        public static string CachedString6883() {
            return Cache[6883] ?? DecodeString(6883, 62681, 10);
        }
        public static string CachedString6884() {
            return Cache[6884] ?? DecodeString(6884, 62691, 7);
        }
        public static string CachedString6885() {
            return Cache[6885] ?? DecodeString(6885, 62698, 11);
        }
        public static string CachedString6886() {
            return Cache[6886] ?? DecodeString(6886, 62709, 9);
        }
        public static string CachedString6887() {
            return Cache[6887] ?? DecodeString(6887, 62718, 13);
        }
        public static string CachedString6888() {
            return Cache[6888] ?? DecodeString(6888, 62731, 10);
        }
        public static string CachedString6889() {
            return Cache[6889] ?? DecodeString(6889, 62741, 23);
        }
        public static string CachedString6890() {
            // Entries 6889 and 6890 span 23 and 20, a total of 43, so from 62741 they end at
            // 62784, the start of entry 6891.
            return Cache[6890] ?? DecodeString(6890, 62764, 20);
        }
        public static string CachedString6891() {
            return Cache[6891] ?? DecodeString(6891, 62784, 12);
        }
        public static string CachedString6892() {
            return Cache[6892] ?? DecodeString(6892, 62796, 13);
        }
        public static string CachedString6893() {
            return Cache[6893] ?? DecodeString(6893, 62809, 17);
        }
        public static string CachedString6894() {
            return Cache[6894] ?? DecodeString(6894, 62826, 17);
        }
        public static string CachedString6895() {
            // Entries 6893 to 6895 add 17 + 17 + 18 = 52 to 62809, giving 62861 for entry 6896.
            return Cache[6895] ?? DecodeString(6895, 62843, 18);
        }
        public static string CachedString6896() {
            return Cache[6896] ?? DecodeString(6896, 62861, 12);
        }
        public static string CachedString6897() {
            return Cache[6897] ?? DecodeString(6897, 62873, 10);
        }
        public static string CachedString6898() {
            // Entry 6898 spans 41 positions from 62883 to 62924, which is the start of entry 6899;
            // a span this long still follows the same rule.
            return Cache[6898] ?? DecodeString(6898, 62883, 41);
        }
        public static string CachedString6899() {
            return Cache[6899] ?? DecodeString(6899, 62924, 22);
        }
        public static string CachedString6900() {
            return Cache[6900] ?? DecodeString(6900, 62946, 8);
        }
        public static string CachedString6901() {
            return Cache[6901] ?? DecodeString(6901, 62954, 6);
        }
        public static string CachedString6902() {
            return Cache[6902] ?? DecodeString(6902, 62960, 13);
        }
        public static string CachedString6903() {
            return Cache[6903] ?? DecodeString(6903, 62973, 10);
        }
        public static string CachedString6904() {
            return Cache[6904] ?? DecodeString(6904, 62983, 5);
        }
        public static string CachedString6905() {
            return Cache[6905] ?? DecodeString(6905, 62988, 17);
        }
        public static string CachedString6906() {
            return Cache[6906] ?? DecodeString(6906, 63005, 9);
        }
        public static string CachedString6907() {
            return Cache[6907] ?? DecodeString(6907, 63014, 7);
        }
        public static string CachedString6908() {
            return Cache[6908] ?? DecodeString(6908, 63021, 12);
        }
        public static string CachedString6909() {
            return Cache[6909] ?? DecodeString(6909, 63033, 3);
        }
        public static string CachedString6910() {
            // Entries 6909 and 6910 both span 3, so from 63033 they end at 63039, the start of
            // entry 6911.
            return Cache[6910] ?? DecodeString(6910, 63036, 3);
        }
        public static string CachedString6911() {
            return Cache[6911] ?? DecodeString(6911, 63039, 8);
        }
        public static string CachedString6912() {
            return Cache[6912] ?? DecodeString(6912, 63047, 6);
        }
        public static string CachedString6913() {
            return Cache[6913] ?? DecodeString(6913, 63053, 17);
        }
        public static string CachedString6914() {
            // Entry 6914 spans 3 from 63070 and ends at 63073, where entry 6915 begins.
            return Cache[6914] ?? DecodeString(6914, 63070, 3);
        }
        public static string CachedString6915() {
            return Cache[6915] ?? DecodeString(6915, 63073, 11);
        }
        public static string CachedString6916() {
            return Cache[6916] ?? DecodeString(6916, 63084, 7);
        }
        public static string CachedString6917() {
            return Cache[6917] ?? DecodeString(6917, 63091, 20);
        }
        public static string CachedString6918() {
            return Cache[6918] ?? DecodeString(6918, 63111, 7);
        }
        public static string CachedString6919() {
            // Entries 6918 and 6919 both span 7, so from 63111 they run to 63125, the start of
            // entry 6920.
            return Cache[6919] ?? DecodeString(6919, 63118, 7);
        }
        public static string CachedString6920() {
            return Cache[6920] ?? DecodeString(6920, 63125, 11);
        }
        public static string CachedString6921() {
            return Cache[6921] ?? DecodeString(6921, 63136, 8);
        }
        public static string CachedString6922() {
            return Cache[6922] ?? DecodeString(6922, 63144, 11);
        }
        public static string CachedString6923() {
            return Cache[6923] ?? DecodeString(6923, 63155, 20);
        }
        public static string CachedString6924() {
            return Cache[6924] ?? DecodeString(6924, 63175, 9);
        }
        public static string CachedString6925() {
            return Cache[6925] ?? DecodeString(6925, 63184, 6);
        }
        public static string CachedString6926() {
            // Entry 6926 spans 43 positions from 63190 to 63233, the start of entry 6927.
            return Cache[6926] ?? DecodeString(6926, 63190, 43);
        }
        public static string CachedString6927() {
            return Cache[6927] ?? DecodeString(6927, 63233, 13);
        }
        public static string CachedString6928() {
            return Cache[6928] ?? DecodeString(6928, 63246, 21);
        }
        public static string CachedString6929() {
            return Cache[6929] ?? DecodeString(6929, 63267, 8);
        }
        public static string CachedString6930() {
            return Cache[6930] ?? DecodeString(6930, 63275, 21);
        }
        public static string CachedString6931() {
            return Cache[6931] ?? DecodeString(6931, 63296, 19);
        }
        public static string CachedString6932() {
            return Cache[6932] ?? DecodeString(6932, 63315, 16);
        }
        public static string CachedString6933() {
            return Cache[6933] ?? DecodeString(6933, 63331, 23);
        }
        public static string CachedString6934() {
            return Cache[6934] ?? DecodeString(6934, 63354, 22);
        }
        public static string CachedString6935() {
            return Cache[6935] ?? DecodeString(6935, 63376, 16);
        }
        public static string CachedString6936() {
            return Cache[6936] ?? DecodeString(6936, 63392, 21);
        }
        public static string CachedString6937() {
            // Entries 6930 to 6937 use spans 21, 19, 16, 23, 22, 16, 21 and 17, which total 155,
            // so from 63275 the run ends at 63430, the start of entry 6938.
            return Cache[6937] ?? DecodeString(6937, 63413, 17);
        }
        public static string CachedString6938() {
            return Cache[6938] ?? DecodeString(6938, 63430, 8);
        }
        public static string CachedString6939() {
            return Cache[6939] ?? DecodeString(6939, 63438, 18);
        }
        public static string CachedString6940() {
            return Cache[6940] ?? DecodeString(6940, 63456, 15);
        }
        public static string CachedString6941() {
            // Entries 6940 and 6941 both span 15, so 30 positions take the run from 63456 to
            // 63486, where entry 6942 begins.
            return Cache[6941] ?? DecodeString(6941, 63471, 15);
        }
        public static string CachedString6942() {
            return Cache[6942] ?? DecodeString(6942, 63486, 17);
        }
        public static string CachedString6943() {
            return Cache[6943] ?? DecodeString(6943, 63503, 20);
        }
        public static string CachedString6944() {
            return Cache[6944] ?? DecodeString(6944, 63523, 6);
        }
        public static string CachedString6945() {
            return Cache[6945] ?? DecodeString(6945, 63529, 18);
        }
        public static string CachedString6946() {
            return Cache[6946] ?? DecodeString(6946, 63547, 14);
        }
        public static string CachedString6947() {
            return Cache[6947] ?? DecodeString(6947, 63561, 9);
        }
        public static string CachedString6948() {
            return Cache[6948] ?? DecodeString(6948, 63570, 10);
        }
        public static string CachedString6949() {
            return Cache[6949] ?? DecodeString(6949, 63580, 22);
        }
        public static string CachedString6950() {
            return Cache[6950] ?? DecodeString(6950, 63602, 7);
        }
        public static string CachedString6951() {
            return Cache[6951] ?? DecodeString(6951, 63609, 10);
        }
        public static string CachedString6952() {
            return Cache[6952] ?? DecodeString(6952, 63619, 14);
        }
        public static string CachedString6953() {
            return Cache[6953] ?? DecodeString(6953, 63633, 11);
        }
        public static string CachedString6954() {
            return Cache[6954] ?? DecodeString(6954, 63644, 10);
        }
        public static string CachedString6955() {
            return Cache[6955] ?? DecodeString(6955, 63654, 8);
        }
        public static string CachedString6956() {
            // Entries 6955 and 6956 both span 8, so from 63654 they reach 63670, the start of
            // entry 6957.
            return Cache[6956] ?? DecodeString(6956, 63662, 8);
        }
        public static string CachedString6957() {
            return Cache[6957] ?? DecodeString(6957, 63670, 6);
        }
        public static string CachedString6958() {
            return Cache[6958] ?? DecodeString(6958, 63676, 16);
        }
        public static string CachedString6959() {
            // Span 4 takes entry 6959 from 63692 to 63696, the start of entry 6960.
            return Cache[6959] ?? DecodeString(6959, 63692, 4);
        }
        public static string CachedString6960() {
            return Cache[6960] ?? DecodeString(6960, 63696, 10);
        }
        public static string CachedString6961() {
            return Cache[6961] ?? DecodeString(6961, 63706, 6);
        }
        public static string CachedString6962() {
            return Cache[6962] ?? DecodeString(6962, 63712, 8);
        }
        public static string CachedString6963() {
            return Cache[6963] ?? DecodeString(6963, 63720, 5);
        }
        public static string CachedString6964() {
            return Cache[6964] ?? DecodeString(6964, 63725, 16);
        }
        public static string CachedString6965() {
            return Cache[6965] ?? DecodeString(6965, 63741, 6);
        }
        public static string CachedString6966() {
            // Entry 6966 spans 24 from 63747 and ends at 63771, the start of entry 6967.
            return Cache[6966] ?? DecodeString(6966, 63747, 24);
        }
        public static string CachedString6967() {
            return Cache[6967] ?? DecodeString(6967, 63771, 6);
        }
        public static string CachedString6968() {
            return Cache[6968] ?? DecodeString(6968, 63777, 11);
        }
        public static string CachedString6969() {
            // Entries 6968 and 6969 both span 11, so from 63777 they end at 63799, where entry
            // 6970 starts.
            return Cache[6969] ?? DecodeString(6969, 63788, 11);
        }
        public static string CachedString6970() {
            return Cache[6970] ?? DecodeString(6970, 63799, 6);
        }
        public static string CachedString6971() {
            // Span 30 carries entry 6971 from 63805 to 63835, the start of entry 6972.
            return Cache[6971] ?? DecodeString(6971, 63805, 30);
        }
        public static string CachedString6972() {
            return Cache[6972] ?? DecodeString(6972, 63835, 14);
        }
        public static string CachedString6973() {
            return Cache[6973] ?? DecodeString(6973, 63849, 12);
        }
        public static string CachedString6974() {
            // Entries 6973 and 6974 both span 12, so from 63849 they run to 63873, the start of
            // entry 6975.
            return Cache[6974] ?? DecodeString(6974, 63861, 12);
        }
        public static string CachedString6975() {
            return Cache[6975] ?? DecodeString(6975, 63873, 18);
        }
        public static string CachedString6976() {
            return Cache[6976] ?? DecodeString(6976, 63891, 15);
        }
        public static string CachedString6977() {
            return Cache[6977] ?? DecodeString(6977, 63906, 6);
        }
        public static string CachedString6978() {
            // Entry 6978 spans 29 from 63912 and ends at 63941, where entry 6979 begins.
            return Cache[6978] ?? DecodeString(6978, 63912, 29);
        }
        public static string CachedString6979() {
            return Cache[6979] ?? DecodeString(6979, 63941, 10);
        }
        public static string CachedString6980() {
            return Cache[6980] ?? DecodeString(6980, 63951, 33);
        }
        public static string CachedString6981() {
            return Cache[6981] ?? DecodeString(6981, 63984, 9);
        }
        public static string CachedString6982() {
            // Entries 6980 and 6982 both span 33: the first runs 63951 to 63984, and the second
            // runs 63993 to 64026, each ending at its successor's start.
            return Cache[6982] ?? DecodeString(6982, 63993, 33);
        }
        public static string CachedString6983() {
            return Cache[6983] ?? DecodeString(6983, 64026, 15);
        }
        public static string CachedString6984() {
            // Entries 6983 and 6984 both span 15, so from 64026 they reach 64056, the start of
            // entry 6985.
            return Cache[6984] ?? DecodeString(6984, 64041, 15);
        }
        public static string CachedString6985() {
            return Cache[6985] ?? DecodeString(6985, 64056, 14);
        }
        public static string CachedString6986() {
            return Cache[6986] ?? DecodeString(6986, 64070, 7);
        }
        public static string CachedString6987() {
            // Span 24 takes entry 6987 from 64077 to 64101, the start of entry 6988.
            return Cache[6987] ?? DecodeString(6987, 64077, 24);
        }
        public static string CachedString6988() {
            return Cache[6988] ?? DecodeString(6988, 64101, 15);
        }
        public static string CachedString6989() {
            return Cache[6989] ?? DecodeString(6989, 64116, 12);
        }
        public static string CachedString6990() {
            // Entry 6990 spans 4 from 64128 and ends at 64132, the start of entry 6991.
            return Cache[6990] ?? DecodeString(6990, 64128, 4);
        }
        public static string CachedString6991() {
            return Cache[6991] ?? DecodeString(6991, 64132, 12);
        }
        public static string CachedString6992() {
            return Cache[6992] ?? DecodeString(6992, 64144, 8);
        }
        public static string CachedString6993() {
            return Cache[6993] ?? DecodeString(6993, 64152, 14);
        }
        public static string CachedString6994() {
            // Entries 6993 and 6994 both span 14, so 28 positions carry the run from 64152 to
            // 64180, where entry 6995 starts.
            return Cache[6994] ?? DecodeString(6994, 64166, 14);
        }
        public static string CachedString6995() {
            return Cache[6995] ?? DecodeString(6995, 64180, 5);
        }
        public static string CachedString6996() {
            return Cache[6996] ?? DecodeString(6996, 64185, 13);
        }
        public static string CachedString6997() {
            return Cache[6997] ?? DecodeString(6997, 64198, 9);
        }
        public static string CachedString6998() {
            return Cache[6998] ?? DecodeString(6998, 64207, 20);
        }
        public static string CachedString6999() {
            return Cache[6999] ?? DecodeString(6999, 64227, 11);
        }
        public static string CachedString7000() {
            // Entries 6999 and 7000 both span 11, so from 64227 they end at 64249, the start of
            // entry 7001.
            return Cache[7000] ?? DecodeString(7000, 64238, 11);
        }
        public static string CachedString7001() {
            return Cache[7001] ?? DecodeString(7001, 64249, 14);
        }
        public static string CachedString7002() {
            return Cache[7002] ?? DecodeString(7002, 64263, 7);
        }
        public static string CachedString7003() {
            return Cache[7003] ?? DecodeString(7003, 64270, 9);
        }
        public static string CachedString7004() {
            // Entries 7003 and 7004 both span 9, so from 64270 they reach 64288, the start of
            // entry 7005.
            return Cache[7004] ?? DecodeString(7004, 64279, 9);
        }
        public static string CachedString7005() {
            return Cache[7005] ?? DecodeString(7005, 64288, 11);
        }
        public static string CachedString7006() {
            return Cache[7006] ?? DecodeString(7006, 64299, 21);
        }
        public static string CachedString7007() {
            // Entries 7006 and 7007 span 21 and 27, totalling 48, so from 64299 they end at 64347,
            // the start of entry 7008.
            return Cache[7007] ?? DecodeString(7007, 64320, 27);
        }
        public static string CachedString7008() {
            return Cache[7008] ?? DecodeString(7008, 64347, 16);
        }
        public static string CachedString7009() {
            return Cache[7009] ?? DecodeString(7009, 64363, 13);
        }
        public static string CachedString7010() {
            return Cache[7010] ?? DecodeString(7010, 64376, 15);
        }
        public static string CachedString7011() {
            return Cache[7011] ?? DecodeString(7011, 64391, 26);
        }
        public static string CachedString7012() {
            return Cache[7012] ?? DecodeString(7012, 64417, 13);
        }
        public static string CachedString7013() {
            return Cache[7013] ?? DecodeString(7013, 64430, 6);
        }
        public static string CachedString7014() {
            // Entries 7013 and 7014 span 6 and 4, so from 64430 they reach 64440, the start of
            // entry 7015.
            return Cache[7014] ?? DecodeString(7014, 64436, 4);
        }
        public static string CachedString7015() {
            return Cache[7015] ?? DecodeString(7015, 64440, 17);
        }
        public static string CachedString7016() {
            return Cache[7016] ?? DecodeString(7016, 64457, 8);
        }
        public static string CachedString7017() {
            return Cache[7017] ?? DecodeString(7017, 64465, 12);
        }
        public static string CachedString7018() {
            return Cache[7018] ?? DecodeString(7018, 64477, 21);
        }
        public static string CachedString7019() {
            return Cache[7019] ?? DecodeString(7019, 64498, 7);
        }
        public static string CachedString7020() {
            return Cache[7020] ?? DecodeString(7020, 64505, 13);
        }
        public static string CachedString7021() {
            return Cache[7021] ?? DecodeString(7021, 64518, 12);
        }
        public static string CachedString7022() {
            return Cache[7022] ?? DecodeString(7022, 64530, 14);
        }
        public static string CachedString7023() {
            return Cache[7023] ?? DecodeString(7023, 64544, 13);
        }
        public static string CachedString7024() {
            return Cache[7024] ?? DecodeString(7024, 64557, 15);
        }
        public static string CachedString7025() {
            return Cache[7025] ?? DecodeString(7025, 64572, 6);
        }
        public static string CachedString7026() {
            return Cache[7026] ?? DecodeString(7026, 64578, 15);
        }
        public static string CachedString7027() {
            return Cache[7027] ?? DecodeString(7027, 64593, 8);
        }
        public static string CachedString7028() {
            return Cache[7028] ?? DecodeString(7028, 64601, 14);
        }
        public static string CachedString7029() {
            return Cache[7029] ?? DecodeString(7029, 64615, 6);
        }
        public static string CachedString7030() {
            return Cache[7030] ?? DecodeString(7030, 64621, 13);
        }
        public static string CachedString7031() {
            return Cache[7031] ?? DecodeString(7031, 64634, 11);
        }
        public static string CachedString7032() {
            return Cache[7032] ?? DecodeString(7032, 64645, 17);
        }
        public static string CachedString7033() {
            return Cache[7033] ?? DecodeString(7033, 64662, 20);
        }
        public static string CachedString7034() {
            return Cache[7034] ?? DecodeString(7034, 64682, 17);
        }
        public static string CachedString7035() {
            return Cache[7035] ?? DecodeString(7035, 64699, 20);
        }
        public static string CachedString7036() {
            // Entries 7032 to 7036 add 17 + 20 + 17 + 20 + 23 = 97 to 64645, giving 64742 for
            // entry 7037.
            return Cache[7036] ?? DecodeString(7036, 64719, 23);
        }
        public static string CachedString7037() {
            return Cache[7037] ?? DecodeString(7037, 64742, 9);
        }
        public static string CachedString7038() {
            return Cache[7038] ?? DecodeString(7038, 64751, 6);
        }
        public static string CachedString7039() {
            return Cache[7039] ?? DecodeString(7039, 64757, 22);
        }
        public static string CachedString7040() {
            // Entries 7039 and 7040 both span 22, so from 64757 they run to 64801, the start of
            // entry 7041.
            return Cache[7040] ?? DecodeString(7040, 64779, 22);
        }
        public static string CachedString7041() {
            return Cache[7041] ?? DecodeString(7041, 64801, 17);
        }
        public static string CachedString7042() {
            return Cache[7042] ?? DecodeString(7042, 64818, 5);
        }
        public static string CachedString7043() {
            return Cache[7043] ?? DecodeString(7043, 64823, 6);
        }
        public static string CachedString7044() {
            return Cache[7044] ?? DecodeString(7044, 64829, 9);
        }
        public static string CachedString7045() {
            // Entries 7044 and 7045 both span 9, so from 64829 they end at 64847, where entry 7046
            // begins.
            return Cache[7045] ?? DecodeString(7045, 64838, 9);
        }
        public static string CachedString7046() {
            return Cache[7046] ?? DecodeString(7046, 64847, 6);
        }
        public static string CachedString7047() {
            return Cache[7047] ?? DecodeString(7047, 64853, 7);
        }
        public static string CachedString7048() {
            return Cache[7048] ?? DecodeString(7048, 64860, 15);
        }
        public static string CachedString7049() {
            return Cache[7049] ?? DecodeString(7049, 64875, 16);
        }
        public static string CachedString7050() {
            return Cache[7050] ?? DecodeString(7050, 64891, 11);
        }
        public static string CachedString7051() {
            return Cache[7051] ?? DecodeString(7051, 64902, 5);
        }
        public static string CachedString7052() {
            return Cache[7052] ?? DecodeString(7052, 64907, 20);
        }
        public static string CachedString7053() {
            return Cache[7053] ?? DecodeString(7053, 64927, 10);
        }
        public static string CachedString7054() {
            return Cache[7054] ?? DecodeString(7054, 64937, 7);
        }
        public static string CachedString7055() {
            return Cache[7055] ?? DecodeString(7055, 64944, 5);
        }
        public static string CachedString7056() {
            // Entries 7055 and 7056 span 5 and 3, so from 64944 they reach 64952, the start of
            // entry 7057.
            return Cache[7056] ?? DecodeString(7056, 64949, 3);
        }
        public static string CachedString7057() {
            return Cache[7057] ?? DecodeString(7057, 64952, 15);
        }
        public static string CachedString7058() {
            return Cache[7058] ?? DecodeString(7058, 64967, 8);
        }
        public static string CachedString7059() {
            // Span 4 takes entry 7059 from 64975 to 64979, the start of entry 7060.
            return Cache[7059] ?? DecodeString(7059, 64975, 4);
        }
        public static string CachedString7060() {
            return Cache[7060] ?? DecodeString(7060, 64979, 13);
        }
        public static string CachedString7061() {
            // Entry 7061 spans 4 from 64992 and ends at 64996, the start of entry 7062.
            return Cache[7061] ?? DecodeString(7061, 64992, 4);
        }
        public static string CachedString7062() {
            // This last entry runs from 64996 to 64996 + 15 = 65011, so the 345 entries here
            // together cover 65011 − 60757 = 4254 consecutive positions.
            return Cache[7062] ?? DecodeString(7062, 64996, 15);
        }
    }
}
