/*
 * Returns fixed text entries 11229 to 11573, one static accessor per entry. Each accessor reads
 * its slot in the shared StringTable.Cache. Only when that slot is null does it call
 * StringTable.DecodeString with three values: the entry number, a start position and a length. The
 * start positions have no gaps: each is the previous start plus the previous length, from 157021
 * for the first entry to 160114 for the last, whose length of 3 ends at 160117. No accessor writes
 * to Cache itself, so whether a later call skips DecodeString depends on what DecodeString does
 * with the slot.
 */
namespace App.Localization;

internal partial class StringTable
{
  /// <summary>
  /// First entry: when Cache[11229] is null, DecodeString gets start 157021 and length 29. That
  /// span ends at 157050, exactly the start the next accessor passes.
  /// </summary>
  public static string GetString11229() => StringTable.Cache[11229] ?? StringTable.DecodeString(11229, 157021, 29);

  /// <summary>
  /// The entry number appears three times per accessor: in the method name, as the Cache index and
  /// as DecodeString's first argument. Here all three are 11230. Changing one without the others
  /// would pair this cache slot with another entry's span.
  /// </summary>
  public static string GetString11230() => StringTable.Cache[11230] ?? StringTable.DecodeString(11230, 157050, 8);

  public static string GetString11231() => StringTable.Cache[11231] ?? StringTable.DecodeString(11231, 157058, 8);

  public static string GetString11232() => StringTable.Cache[11232] ?? StringTable.DecodeString(11232, 157066, 8);

  public static string GetString11233() => StringTable.Cache[11233] ?? StringTable.DecodeString(11233, 157074, 8);

  public static string GetString11234() => StringTable.Cache[11234] ?? StringTable.DecodeString(11234, 157082, 8);

  /// <summary>
  /// Length 11 from start 157090 reaches 157101, the start used by 11236. Every start in this file
  /// is the previous start plus the previous length, so changing this length alone would make the
  /// next span overlap or leave a gap.
  /// </summary>
  public static string GetString11235() => StringTable.Cache[11235] ?? StringTable.DecodeString(11235, 157090, 11);

  public static string GetString11236() => StringTable.Cache[11236] ?? StringTable.DecodeString(11236, 157101, 8);

  public static string GetString11237() => StringTable.Cache[11237] ?? StringTable.DecodeString(11237, 157109, 8);

  /// <summary>
  /// The `??` operator evaluates the DecodeString call only when Cache[11238] is null. A non-null
  /// slot is returned as it is, and the span at 157117 of length 20 is not passed anywhere.
  /// </summary>
  public static string GetString11238() => StringTable.Cache[11238] ?? StringTable.DecodeString(11238, 157117, 20);

  public static string GetString11239() => StringTable.Cache[11239] ?? StringTable.DecodeString(11239, 157137, 8);

  public static string GetString11240() => StringTable.Cache[11240] ?? StringTable.DecodeString(11240, 157145, 8);

  public static string GetString11241() => StringTable.Cache[11241] ?? StringTable.DecodeString(11241, 157153, 8);

  public static string GetString11242() => StringTable.Cache[11242] ?? StringTable.DecodeString(11242, 157161, 8);

  public static string GetString11243() => StringTable.Cache[11243] ?? StringTable.DecodeString(11243, 157169, 8);

  public static string GetString11244() => StringTable.Cache[11244] ?? StringTable.DecodeString(11244, 157177, 8);

  /// <summary>
  /// 157185 plus 11 gives 157196, matching entry 11246. The run of length-8 entries from 11239 to
  /// 11244 steps the start by 8 each time, through 157137, 157145 and so on up to 157177.
  /// </summary>
  public static string GetString11245() => StringTable.Cache[11245] ?? StringTable.DecodeString(11245, 157185, 11);

  /// <summary>
  /// From here the short entries alternate between lengths 7 and 6. 157196 plus 7 is 157203 for
  /// 11247, and adding 6 gives 157209 for 11248, so each start depends on every length above it.
  /// </summary>
  public static string GetString11246() => StringTable.Cache[11246] ?? StringTable.DecodeString(11246, 157196, 7);

  public static string GetString11247() => StringTable.Cache[11247] ?? StringTable.DecodeString(11247, 157203, 6);

  public static string GetString11248() => StringTable.Cache[11248] ?? StringTable.DecodeString(11248, 157209, 7);

  public static string GetString11249() => StringTable.Cache[11249] ?? StringTable.DecodeString(11249, 157216, 6);

  public static string GetString11250() => StringTable.Cache[11250] ?? StringTable.DecodeString(11250, 157222, 7);

  public static string GetString11251() => StringTable.Cache[11251] ?? StringTable.DecodeString(11251, 157229, 7);

  public static string GetString11252() => StringTable.Cache[11252] ?? StringTable.DecodeString(11252, 157236, 7);

  public static string GetString11253() => StringTable.Cache[11253] ?? StringTable.DecodeString(11253, 157243, 7);

  /// <summary>
  /// Length 9 at 157250 ends at 157259, the start for 11255. A larger length here would make this
  /// span cover positions that 11255 also uses.
  /// </summary>
  public static string GetString11254() => StringTable.Cache[11254] ?? StringTable.DecodeString(11254, 157250, 9);

  public static string GetString11255() => StringTable.Cache[11255] ?? StringTable.DecodeString(11255, 157259, 7);

  public static string GetString11256() => StringTable.Cache[11256] ?? StringTable.DecodeString(11256, 157266, 9);

  public static string GetString11257() => StringTable.Cache[11257] ?? StringTable.DecodeString(11257, 157275, 7);

  /// <summary>
  /// Start 157282 plus length 14 yields 157296, where the next entry 11259 begins. Lengths are not
  /// a fixed size, and nothing in the accessor checks them.
  /// </summary>
  public static string GetString11258() => StringTable.Cache[11258] ?? StringTable.DecodeString(11258, 157282, 14);

  public static string GetString11259() => StringTable.Cache[11259] ?? StringTable.DecodeString(11259, 157296, 7);

  public static string GetString11260() => StringTable.Cache[11260] ?? StringTable.DecodeString(11260, 157303, 14);

  public static string GetString11261() => StringTable.Cache[11261] ?? StringTable.DecodeString(11261, 157317, 7);

  public static string GetString11262() => StringTable.Cache[11262] ?? StringTable.DecodeString(11262, 157324, 7);

  public static string GetString11263() => StringTable.Cache[11263] ?? StringTable.DecodeString(11263, 157331, 14);

  public static string GetString11264() => StringTable.Cache[11264] ?? StringTable.DecodeString(11264, 157345, 8);

  public static string GetString11265() => StringTable.Cache[11265] ?? StringTable.DecodeString(11265, 157353, 7);

  public static string GetString11266() => StringTable.Cache[11266] ?? StringTable.DecodeString(11266, 157360, 9);

  public static string GetString11267() => StringTable.Cache[11267] ?? StringTable.DecodeString(11267, 157369, 8);

  public static string GetString11268() => StringTable.Cache[11268] ?? StringTable.DecodeString(11268, 157377, 9);

  public static string GetString11269() => StringTable.Cache[11269] ?? StringTable.DecodeString(11269, 157386, 7);

  /// <summary>
  /// Length 12 from 157393 reaches 157405, the start passed by 11271. The accessor forwards these
  /// constants unchanged, so any check of start or length has to happen inside DecodeString.
  /// </summary>
  public static string GetString11270() => StringTable.Cache[11270] ?? StringTable.DecodeString(11270, 157393, 12);

  public static string GetString11271() => StringTable.Cache[11271] ?? StringTable.DecodeString(11271, 157405, 7);

  public static string GetString11272() => StringTable.Cache[11272] ?? StringTable.DecodeString(11272, 157412, 7);

  public static string GetString11273() => StringTable.Cache[11273] ?? StringTable.DecodeString(11273, 157419, 14);

  public static string GetString11274() => StringTable.Cache[11274] ?? StringTable.DecodeString(11274, 157433, 7);

  public static string GetString11275() => StringTable.Cache[11275] ?? StringTable.DecodeString(11275, 157440, 7);

  public static string GetString11276() => StringTable.Cache[11276] ?? StringTable.DecodeString(11276, 157447, 6);

  public static string GetString11277() => StringTable.Cache[11277] ?? StringTable.DecodeString(11277, 157453, 7);

  public static string GetString11278() => StringTable.Cache[11278] ?? StringTable.DecodeString(11278, 157460, 8);

  public static string GetString11279() => StringTable.Cache[11279] ?? StringTable.DecodeString(11279, 157468, 7);

  public static string GetString11280() => StringTable.Cache[11280] ?? StringTable.DecodeString(11280, 157475, 7);

  public static string GetString11281() => StringTable.Cache[11281] ?? StringTable.DecodeString(11281, 157482, 6);

  public static string GetString11282() => StringTable.Cache[11282] ?? StringTable.DecodeString(11282, 157488, 7);

  /// <summary>
  /// Start 157495 with length 20 ends at 157515, where 11284 begins. On a cache miss the result is
  /// exactly what DecodeString returns, with no trimming or null check added here.
  /// </summary>
  public static string GetString11283() => StringTable.Cache[11283] ?? StringTable.DecodeString(11283, 157495, 20);

  public static string GetString11284() => StringTable.Cache[11284] ?? StringTable.DecodeString(11284, 157515, 7);

  public static string GetString11285() => StringTable.Cache[11285] ?? StringTable.DecodeString(11285, 157522, 7);

  public static string GetString11286() => StringTable.Cache[11286] ?? StringTable.DecodeString(11286, 157529, 8);

  public static string GetString11287() => StringTable.Cache[11287] ?? StringTable.DecodeString(11287, 157537, 7);

  public static string GetString11288() => StringTable.Cache[11288] ?? StringTable.DecodeString(11288, 157544, 11);

  public static string GetString11289() => StringTable.Cache[11289] ?? StringTable.DecodeString(11289, 157555, 7);

  public static string GetString11290() => StringTable.Cache[11290] ?? StringTable.DecodeString(11290, 157562, 14);

  public static string GetString11291() => StringTable.Cache[11291] ?? StringTable.DecodeString(11291, 157576, 7);

  public static string GetString11292() => StringTable.Cache[11292] ?? StringTable.DecodeString(11292, 157583, 7);

  public static string GetString11293() => StringTable.Cache[11293] ?? StringTable.DecodeString(11293, 157590, 14);

  public static string GetString11294() => StringTable.Cache[11294] ?? StringTable.DecodeString(11294, 157604, 7);

  public static string GetString11295() => StringTable.Cache[11295] ?? StringTable.DecodeString(11295, 157611, 7);

  /// <summary>
  /// Length 27 at 157618 ends at 157645, the start of 11297. Between the first entry at 157021 and
  /// this one, the starts have advanced by 597 over the 67 entries before it.
  /// </summary>
  public static string GetString11296() => StringTable.Cache[11296] ?? StringTable.DecodeString(11296, 157618, 27);

  public static string GetString11297() => StringTable.Cache[11297] ?? StringTable.DecodeString(11297, 157645, 7);

  public static string GetString11298() => StringTable.Cache[11298] ?? StringTable.DecodeString(11298, 157652, 14);

  /// <summary>
  /// 157666 plus 6 gives 157672 for 11300. Each accessor is an expression-bodied static method with
  /// no locking, so two threads that both see a null slot can each call DecodeString with the same
  /// three arguments.
  /// </summary>
  public static string GetString11299() => StringTable.Cache[11299] ?? StringTable.DecodeString(11299, 157666, 6);

  public static string GetString11300() => StringTable.Cache[11300] ?? StringTable.DecodeString(11300, 157672, 12);

  public static string GetString11301() => StringTable.Cache[11301] ?? StringTable.DecodeString(11301, 157684, 6);

  /// <summary>
  /// Length 35 from 157690 ends at 157725, the start of 11303. This is among the longest spans
  /// here; lengths in this file run from 3 up to 38.
  /// </summary>
  public static string GetString11302() => StringTable.Cache[11302] ?? StringTable.DecodeString(11302, 157690, 35);

  public static string GetString11303() => StringTable.Cache[11303] ?? StringTable.DecodeString(11303, 157725, 6);

  public static string GetString11304() => StringTable.Cache[11304] ?? StringTable.DecodeString(11304, 157731, 6);

  /// <summary>
  /// Start 157737, length 17, end 157754 for 11306. The slot read and the first DecodeString
  /// argument share the constant 11305, so the cache index names the same entry whose span is
  /// passed.
  /// </summary>
  public static string GetString11305() => StringTable.Cache[11305] ?? StringTable.DecodeString(11305, 157737, 17);

  public static string GetString11306() => StringTable.Cache[11306] ?? StringTable.DecodeString(11306, 157754, 6);

  public static string GetString11307() => StringTable.Cache[11307] ?? StringTable.DecodeString(11307, 157760, 6);

  public static string GetString11308() => StringTable.Cache[11308] ?? StringTable.DecodeString(11308, 157766, 6);

  public static string GetString11309() => StringTable.Cache[11309] ?? StringTable.DecodeString(11309, 157772, 6);

  public static string GetString11310() => StringTable.Cache[11310] ?? StringTable.DecodeString(11310, 157778, 9);

  public static string GetString11311() => StringTable.Cache[11311] ?? StringTable.DecodeString(11311, 157787, 6);

  public static string GetString11312() => StringTable.Cache[11312] ?? StringTable.DecodeString(11312, 157793, 17);

  public static string GetString11313() => StringTable.Cache[11313] ?? StringTable.DecodeString(11313, 157810, 6);

  /// <summary>
  /// 157816 plus 26 gives 157842, which 11315 uses as its start. The getter reads Cache on every
  /// call, so a hit costs one indexer read and a null test; the span arguments only matter on a
  /// miss.
  /// </summary>
  public static string GetString11314() => StringTable.Cache[11314] ?? StringTable.DecodeString(11314, 157816, 26);

  public static string GetString11315() => StringTable.Cache[11315] ?? StringTable.DecodeString(11315, 157842, 6);

  public static string GetString11316() => StringTable.Cache[11316] ?? StringTable.DecodeString(11316, 157848, 6);

  /// <summary>
  /// Length 30 from 157854 ends at 157884, where 11318 starts. The difference 157884 minus 157854
  /// equals this entry's length, a check that holds for any neighbouring pair here.
  /// </summary>
  public static string GetString11317() => StringTable.Cache[11317] ?? StringTable.DecodeString(11317, 157854, 30);

  public static string GetString11318() => StringTable.Cache[11318] ?? StringTable.DecodeString(11318, 157884, 6);

  public static string GetString11319() => StringTable.Cache[11319] ?? StringTable.DecodeString(11319, 157890, 9);

  public static string GetString11320() => StringTable.Cache[11320] ?? StringTable.DecodeString(11320, 157899, 6);

  public static string GetString11321() => StringTable.Cache[11321] ?? StringTable.DecodeString(11321, 157905, 12);

  public static string GetString11322() => StringTable.Cache[11322] ?? StringTable.DecodeString(11322, 157917, 6);

  public static string GetString11323() => StringTable.Cache[11323] ?? StringTable.DecodeString(11323, 157923, 6);

  public static string GetString11324() => StringTable.Cache[11324] ?? StringTable.DecodeString(11324, 157929, 11);

  public static string GetString11325() => StringTable.Cache[11325] ?? StringTable.DecodeString(11325, 157940, 6);

  public static string GetString11326() => StringTable.Cache[11326] ?? StringTable.DecodeString(11326, 157946, 6);

  public static string GetString11327() => StringTable.Cache[11327] ?? StringTable.DecodeString(11327, 157952, 6);

  public static string GetString11328() => StringTable.Cache[11328] ?? StringTable.DecodeString(11328, 157958, 11);

  public static string GetString11329() => StringTable.Cache[11329] ?? StringTable.DecodeString(11329, 157969, 6);

  public static string GetString11330() => StringTable.Cache[11330] ?? StringTable.DecodeString(11330, 157975, 11);

  public static string GetString11331() => StringTable.Cache[11331] ?? StringTable.DecodeString(11331, 157986, 6);

  public static string GetString11332() => StringTable.Cache[11332] ?? StringTable.DecodeString(11332, 157992, 17);

  public static string GetString11333() => StringTable.Cache[11333] ?? StringTable.DecodeString(11333, 158009, 6);

  public static string GetString11334() => StringTable.Cache[11334] ?? StringTable.DecodeString(11334, 158015, 6);

  public static string GetString11335() => StringTable.Cache[11335] ?? StringTable.DecodeString(11335, 158021, 12);

  public static string GetString11336() => StringTable.Cache[11336] ?? StringTable.DecodeString(11336, 158033, 6);

  public static string GetString11337() => StringTable.Cache[11337] ?? StringTable.DecodeString(11337, 158039, 6);

  /// <summary>
  /// 158045 plus 18 is 158063, the start of 11339. Five entries of length 6 follow, stepping the
  /// start through 158069, 158075, 158081 and 158087 to 158093.
  /// </summary>
  public static string GetString11338() => StringTable.Cache[11338] ?? StringTable.DecodeString(11338, 158045, 18);

  public static string GetString11339() => StringTable.Cache[11339] ?? StringTable.DecodeString(11339, 158063, 6);

  public static string GetString11340() => StringTable.Cache[11340] ?? StringTable.DecodeString(11340, 158069, 6);

  public static string GetString11341() => StringTable.Cache[11341] ?? StringTable.DecodeString(11341, 158075, 6);

  public static string GetString11342() => StringTable.Cache[11342] ?? StringTable.DecodeString(11342, 158081, 6);

  public static string GetString11343() => StringTable.Cache[11343] ?? StringTable.DecodeString(11343, 158087, 6);

  /// <summary>
  /// Start 158093 and length 29 end at 158122 for 11345. This start is the one the run of length-6
  /// entries just above reached, so it depends on all five of those lengths.
  /// </summary>
  public static string GetString11344() => StringTable.Cache[11344] ?? StringTable.DecodeString(11344, 158093, 29);

  public static string GetString11345() => StringTable.Cache[11345] ?? StringTable.DecodeString(11345, 158122, 6);

  public static string GetString11346() => StringTable.Cache[11346] ?? StringTable.DecodeString(11346, 158128, 6);

  public static string GetString11347() => StringTable.Cache[11347] ?? StringTable.DecodeString(11347, 158134, 11);

  public static string GetString11348() => StringTable.Cache[11348] ?? StringTable.DecodeString(11348, 158145, 6);

  public static string GetString11349() => StringTable.Cache[11349] ?? StringTable.DecodeString(11349, 158151, 6);

  public static string GetString11350() => StringTable.Cache[11350] ?? StringTable.DecodeString(11350, 158157, 14);

  public static string GetString11351() => StringTable.Cache[11351] ?? StringTable.DecodeString(11351, 158171, 6);

  public static string GetString11352() => StringTable.Cache[11352] ?? StringTable.DecodeString(11352, 158177, 6);

  public static string GetString11353() => StringTable.Cache[11353] ?? StringTable.DecodeString(11353, 158183, 8);

  public static string GetString11354() => StringTable.Cache[11354] ?? StringTable.DecodeString(11354, 158191, 6);

  public static string GetString11355() => StringTable.Cache[11355] ?? StringTable.DecodeString(11355, 158197, 6);

  public static string GetString11356() => StringTable.Cache[11356] ?? StringTable.DecodeString(11356, 158203, 6);

  public static string GetString11357() => StringTable.Cache[11357] ?? StringTable.DecodeString(11357, 158209, 6);

  public static string GetString11358() => StringTable.Cache[11358] ?? StringTable.DecodeString(11358, 158215, 14);

  public static string GetString11359() => StringTable.Cache[11359] ?? StringTable.DecodeString(11359, 158229, 6);

  public static string GetString11360() => StringTable.Cache[11360] ?? StringTable.DecodeString(11360, 158235, 8);

  public static string GetString11361() => StringTable.Cache[11361] ?? StringTable.DecodeString(11361, 158243, 6);

  public static string GetString11362() => StringTable.Cache[11362] ?? StringTable.DecodeString(11362, 158249, 14);

  public static string GetString11363() => StringTable.Cache[11363] ?? StringTable.DecodeString(11363, 158263, 6);

  public static string GetString11364() => StringTable.Cache[11364] ?? StringTable.DecodeString(11364, 158269, 6);

  /// <summary>
  /// Length 5 first appears here: 158275 plus 5 is 158280, where 11366 begins. The short entries
  /// after this point step by 5 rather than 6.
  /// </summary>
  public static string GetString11365() => StringTable.Cache[11365] ?? StringTable.DecodeString(11365, 158275, 5);

  /// <summary>
  /// 158280 plus 29 gives 158309, the start of 11367. 11369 below repeats length 29 from 158319, so
  /// the same length at different starts gives separate, non-overlapping spans.
  /// </summary>
  public static string GetString11366() => StringTable.Cache[11366] ?? StringTable.DecodeString(11366, 158280, 29);

  public static string GetString11367() => StringTable.Cache[11367] ?? StringTable.DecodeString(11367, 158309, 5);

  public static string GetString11368() => StringTable.Cache[11368] ?? StringTable.DecodeString(11368, 158314, 5);

  public static string GetString11369() => StringTable.Cache[11369] ?? StringTable.DecodeString(11369, 158319, 29);

  public static string GetString11370() => StringTable.Cache[11370] ?? StringTable.DecodeString(11370, 158348, 5);

  public static string GetString11371() => StringTable.Cache[11371] ?? StringTable.DecodeString(11371, 158353, 6);

  public static string GetString11372() => StringTable.Cache[11372] ?? StringTable.DecodeString(11372, 158359, 5);

  public static string GetString11373() => StringTable.Cache[11373] ?? StringTable.DecodeString(11373, 158364, 14);

  public static string GetString11374() => StringTable.Cache[11374] ?? StringTable.DecodeString(11374, 158378, 5);

  public static string GetString11375() => StringTable.Cache[11375] ?? StringTable.DecodeString(11375, 158383, 5);

  public static string GetString11376() => StringTable.Cache[11376] ?? StringTable.DecodeString(11376, 158388, 11);

  public static string GetString11377() => StringTable.Cache[11377] ?? StringTable.DecodeString(11377, 158399, 5);

  public static string GetString11378() => StringTable.Cache[11378] ?? StringTable.DecodeString(11378, 158404, 5);

  public static string GetString11379() => StringTable.Cache[11379] ?? StringTable.DecodeString(11379, 158409, 5);

  /// <summary>
  /// Start 158414, length 23, end 158437 for 11381. Reordering these accessors in the file would
  /// not change any result, because each passes absolute starts rather than positions computed from
  /// its neighbours.
  /// </summary>
  public static string GetString11380() => StringTable.Cache[11380] ?? StringTable.DecodeString(11380, 158414, 23);

  public static string GetString11381() => StringTable.Cache[11381] ?? StringTable.DecodeString(11381, 158437, 5);

  public static string GetString11382() => StringTable.Cache[11382] ?? StringTable.DecodeString(11382, 158442, 5);

  /// <summary>
  /// 158447 plus 21 reaches 158468, which 11384 uses. The entry numbers here run from 11229 to
  /// 11573 without gaps, 345 accessors in all, and their spans follow one another in the same
  /// order.
  /// </summary>
  public static string GetString11383() => StringTable.Cache[11383] ?? StringTable.DecodeString(11383, 158447, 21);

  public static string GetString11384() => StringTable.Cache[11384] ?? StringTable.DecodeString(11384, 158468, 5);

  public static string GetString11385() => StringTable.Cache[11385] ?? StringTable.DecodeString(11385, 158473, 5);

  public static string GetString11386() => StringTable.Cache[11386] ?? StringTable.DecodeString(11386, 158478, 6);

  public static string GetString11387() => StringTable.Cache[11387] ?? StringTable.DecodeString(11387, 158484, 5);

  /// <summary>
  /// Length 33 at 158489 ends at 158522, the start of 11389. Every start and end in this file stays
  /// at or below 160117, far inside the range of a 32-bit int, so the additions traced here cannot
  /// overflow.
  /// </summary>
  public static string GetString11388() => StringTable.Cache[11388] ?? StringTable.DecodeString(11388, 158489, 33);

  public static string GetString11389() => StringTable.Cache[11389] ?? StringTable.DecodeString(11389, 158522, 5);

  public static string GetString11390() => StringTable.Cache[11390] ?? StringTable.DecodeString(11390, 158527, 5);

  /// <summary>
  /// 158532 plus 24 gives 158556 for 11392. 11394 uses the same length 24 from 158566 and ends at
  /// 158590.
  /// </summary>
  public static string GetString11391() => StringTable.Cache[11391] ?? StringTable.DecodeString(11391, 158532, 24);

  public static string GetString11392() => StringTable.Cache[11392] ?? StringTable.DecodeString(11392, 158556, 5);

  public static string GetString11393() => StringTable.Cache[11393] ?? StringTable.DecodeString(11393, 158561, 5);

  public static string GetString11394() => StringTable.Cache[11394] ?? StringTable.DecodeString(11394, 158566, 24);

  public static string GetString11395() => StringTable.Cache[11395] ?? StringTable.DecodeString(11395, 158590, 5);

  public static string GetString11396() => StringTable.Cache[11396] ?? StringTable.DecodeString(11396, 158595, 5);

  public static string GetString11397() => StringTable.Cache[11397] ?? StringTable.DecodeString(11397, 158600, 5);

  public static string GetString11398() => StringTable.Cache[11398] ?? StringTable.DecodeString(11398, 158605, 8);

  public static string GetString11399() => StringTable.Cache[11399] ?? StringTable.DecodeString(11399, 158613, 5);

  /// <summary>
  /// Length 4 first appears here: 158618 plus 4 is 158622, where 11401 starts. From 11402 onward
  /// most of the short entries step by 4.
  /// </summary>
  public static string GetString11400() => StringTable.Cache[11400] ?? StringTable.DecodeString(11400, 158618, 4);

  /// <summary>
  /// 158622 plus 18 is 158640 for 11402. Five length-4 entries follow at 158640, 158644, 158648,
  /// 158652 and 158656 before 11407 begins at 158660.
  /// </summary>
  public static string GetString11401() => StringTable.Cache[11401] ?? StringTable.DecodeString(11401, 158622, 18);

  public static string GetString11402() => StringTable.Cache[11402] ?? StringTable.DecodeString(11402, 158640, 4);

  public static string GetString11403() => StringTable.Cache[11403] ?? StringTable.DecodeString(11403, 158644, 4);

  public static string GetString11404() => StringTable.Cache[11404] ?? StringTable.DecodeString(11404, 158648, 4);

  public static string GetString11405() => StringTable.Cache[11405] ?? StringTable.DecodeString(11405, 158652, 4);

  public static string GetString11406() => StringTable.Cache[11406] ?? StringTable.DecodeString(11406, 158656, 4);

  /// <summary>
  /// Start 158660, length 32, end 158692 for 11408. That entry's length of 4 then leads to 158696,
  /// where the 35-long span of 11409 starts.
  /// </summary>
  public static string GetString11407() => StringTable.Cache[11407] ?? StringTable.DecodeString(11407, 158660, 32);

  public static string GetString11408() => StringTable.Cache[11408] ?? StringTable.DecodeString(11408, 158692, 4);

  /// <summary>
  /// 158696 plus 35 gives 158731 for 11410. As in every accessor, the only branch is the null test
  /// on the slot, so on a hit this span is not passed anywhere.
  /// </summary>
  public static string GetString11409() => StringTable.Cache[11409] ?? StringTable.DecodeString(11409, 158696, 35);

  public static string GetString11410() => StringTable.Cache[11410] ?? StringTable.DecodeString(11410, 158731, 4);

  public static string GetString11411() => StringTable.Cache[11411] ?? StringTable.DecodeString(11411, 158735, 4);

  public static string GetString11412() => StringTable.Cache[11412] ?? StringTable.DecodeString(11412, 158739, 4);

  public static string GetString11413() => StringTable.Cache[11413] ?? StringTable.DecodeString(11413, 158743, 4);

  /// <summary>
  /// Length 26 from 158747 ends at 158773, the start of 11415. 11420, 11440, 11456 and 11469 use
  /// the same length 26 at their own starts.
  /// </summary>
  public static string GetString11414() => StringTable.Cache[11414] ?? StringTable.DecodeString(11414, 158747, 26);

  public static string GetString11415() => StringTable.Cache[11415] ?? StringTable.DecodeString(11415, 158773, 4);

  public static string GetString11416() => StringTable.Cache[11416] ?? StringTable.DecodeString(11416, 158777, 4);

  public static string GetString11417() => StringTable.Cache[11417] ?? StringTable.DecodeString(11417, 158781, 32);

  public static string GetString11418() => StringTable.Cache[11418] ?? StringTable.DecodeString(11418, 158813, 4);

  public static string GetString11419() => StringTable.Cache[11419] ?? StringTable.DecodeString(11419, 158817, 4);

  public static string GetString11420() => StringTable.Cache[11420] ?? StringTable.DecodeString(11420, 158821, 26);

  public static string GetString11421() => StringTable.Cache[11421] ?? StringTable.DecodeString(11421, 158847, 4);

  public static string GetString11422() => StringTable.Cache[11422] ?? StringTable.DecodeString(11422, 158851, 4);

  public static string GetString11423() => StringTable.Cache[11423] ?? StringTable.DecodeString(11423, 158855, 4);

  public static string GetString11424() => StringTable.Cache[11424] ?? StringTable.DecodeString(11424, 158859, 4);

  /// <summary>
  /// 158863 plus 20 is 158883, the start of 11426. Length 20 recurs later for 11431, 11446, 11453,
  /// 11481 and 11492.
  /// </summary>
  public static string GetString11425() => StringTable.Cache[11425] ?? StringTable.DecodeString(11425, 158863, 20);

  public static string GetString11426() => StringTable.Cache[11426] ?? StringTable.DecodeString(11426, 158883, 4);

  public static string GetString11427() => StringTable.Cache[11427] ?? StringTable.DecodeString(11427, 158887, 4);

  /// <summary>
  /// Start 158891 with length 11 ends at 158902 for 11429. Inserting a new entry before this one
  /// would mean raising this start, and every later start in this file, by the new entry's length.
  /// </summary>
  public static string GetString11428() => StringTable.Cache[11428] ?? StringTable.DecodeString(11428, 158891, 11);

  public static string GetString11429() => StringTable.Cache[11429] ?? StringTable.DecodeString(11429, 158902, 4);

  public static string GetString11430() => StringTable.Cache[11430] ?? StringTable.DecodeString(11430, 158906, 4);

  public static string GetString11431() => StringTable.Cache[11431] ?? StringTable.DecodeString(11431, 158910, 20);

  public static string GetString11432() => StringTable.Cache[11432] ?? StringTable.DecodeString(11432, 158930, 4);

  public static string GetString11433() => StringTable.Cache[11433] ?? StringTable.DecodeString(11433, 158934, 4);

  /// <summary>
  /// 158938 plus 23 reaches 158961, where 11435 starts. Through most of this stretch, a longer span
  /// is followed by two length-4 spans, so starts advance by the long length plus 8 per group.
  /// </summary>
  public static string GetString11434() => StringTable.Cache[11434] ?? StringTable.DecodeString(11434, 158938, 23);

  public static string GetString11435() => StringTable.Cache[11435] ?? StringTable.DecodeString(11435, 158961, 4);

  public static string GetString11436() => StringTable.Cache[11436] ?? StringTable.DecodeString(11436, 158965, 4);

  /// <summary>
  /// Length 35 from 158969 ends at 159004 for 11438. Removing this accessor would leave positions
  /// 158969 to 159004 covered by no other accessor here.
  /// </summary>
  public static string GetString11437() => StringTable.Cache[11437] ?? StringTable.DecodeString(11437, 158969, 35);

  public static string GetString11438() => StringTable.Cache[11438] ?? StringTable.DecodeString(11438, 159004, 4);

  public static string GetString11439() => StringTable.Cache[11439] ?? StringTable.DecodeString(11439, 159008, 4);

  public static string GetString11440() => StringTable.Cache[11440] ?? StringTable.DecodeString(11440, 159012, 26);

  public static string GetString11441() => StringTable.Cache[11441] ?? StringTable.DecodeString(11441, 159038, 4);

  public static string GetString11442() => StringTable.Cache[11442] ?? StringTable.DecodeString(11442, 159042, 4);

  /// <summary>
  /// The longest span in the file, 38 from 159046, ends at 159084, where 11444 begins. 11503 has
  /// the same length 38 from 159575.
  /// </summary>
  public static string GetString11443() => StringTable.Cache[11443] ?? StringTable.DecodeString(11443, 159046, 38);

  public static string GetString11444() => StringTable.Cache[11444] ?? StringTable.DecodeString(11444, 159084, 4);

  public static string GetString11445() => StringTable.Cache[11445] ?? StringTable.DecodeString(11445, 159088, 4);

  public static string GetString11446() => StringTable.Cache[11446] ?? StringTable.DecodeString(11446, 159092, 20);

  public static string GetString11447() => StringTable.Cache[11447] ?? StringTable.DecodeString(11447, 159112, 4);

  public static string GetString11448() => StringTable.Cache[11448] ?? StringTable.DecodeString(11448, 159116, 4);

  public static string GetString11449() => StringTable.Cache[11449] ?? StringTable.DecodeString(11449, 159120, 4);

  public static string GetString11450() => StringTable.Cache[11450] ?? StringTable.DecodeString(11450, 159124, 4);

  public static string GetString11451() => StringTable.Cache[11451] ?? StringTable.DecodeString(11451, 159128, 4);

  public static string GetString11452() => StringTable.Cache[11452] ?? StringTable.DecodeString(11452, 159132, 4);

  public static string GetString11453() => StringTable.Cache[11453] ?? StringTable.DecodeString(11453, 159136, 20);

  public static string GetString11454() => StringTable.Cache[11454] ?? StringTable.DecodeString(11454, 159156, 4);

  public static string GetString11455() => StringTable.Cache[11455] ?? StringTable.DecodeString(11455, 159160, 4);

  public static string GetString11456() => StringTable.Cache[11456] ?? StringTable.DecodeString(11456, 159164, 26);

  public static string GetString11457() => StringTable.Cache[11457] ?? StringTable.DecodeString(11457, 159190, 4);

  public static string GetString11458() => StringTable.Cache[11458] ?? StringTable.DecodeString(11458, 159194, 4);

  public static string GetString11459() => StringTable.Cache[11459] ?? StringTable.DecodeString(11459, 159198, 23);

  public static string GetString11460() => StringTable.Cache[11460] ?? StringTable.DecodeString(11460, 159221, 4);

  public static string GetString11461() => StringTable.Cache[11461] ?? StringTable.DecodeString(11461, 159225, 4);

  public static string GetString11462() => StringTable.Cache[11462] ?? StringTable.DecodeString(11462, 159229, 32);

  public static string GetString11463() => StringTable.Cache[11463] ?? StringTable.DecodeString(11463, 159261, 4);

  public static string GetString11464() => StringTable.Cache[11464] ?? StringTable.DecodeString(11464, 159265, 4);

  /// <summary>
  /// 159269 plus 6 is 159275 for 11466. This is the only length-6 span after the run of mostly
  /// length-4 entries that starts at 11402.
  /// </summary>
  public static string GetString11465() => StringTable.Cache[11465] ?? StringTable.DecodeString(11465, 159269, 6);

  public static string GetString11466() => StringTable.Cache[11466] ?? StringTable.DecodeString(11466, 159275, 4);

  /// <summary>
  /// Length 8 from 159279 reaches 159287, the start of 11468. 11547, 11559 and 11561 also use
  /// length 8.
  /// </summary>
  public static string GetString11467() => StringTable.Cache[11467] ?? StringTable.DecodeString(11467, 159279, 8);

  public static string GetString11468() => StringTable.Cache[11468] ?? StringTable.DecodeString(11468, 159287, 4);

  public static string GetString11469() => StringTable.Cache[11469] ?? StringTable.DecodeString(11469, 159291, 26);

  public static string GetString11470() => StringTable.Cache[11470] ?? StringTable.DecodeString(11470, 159317, 4);

  public static string GetString11471() => StringTable.Cache[11471] ?? StringTable.DecodeString(11471, 159321, 4);

  public static string GetString11472() => StringTable.Cache[11472] ?? StringTable.DecodeString(11472, 159325, 29);

  public static string GetString11473() => StringTable.Cache[11473] ?? StringTable.DecodeString(11473, 159354, 4);

  public static string GetString11474() => StringTable.Cache[11474] ?? StringTable.DecodeString(11474, 159358, 4);

  public static string GetString11475() => StringTable.Cache[11475] ?? StringTable.DecodeString(11475, 159362, 4);

  /// <summary>
  /// 159366 plus 29 gives 159395 for 11477. Four length-4 entries at 159395, 159399, 159403 and
  /// 159407 then lead to 159411 for 11481.
  /// </summary>
  public static string GetString11476() => StringTable.Cache[11476] ?? StringTable.DecodeString(11476, 159366, 29);

  public static string GetString11477() => StringTable.Cache[11477] ?? StringTable.DecodeString(11477, 159395, 4);

  public static string GetString11478() => StringTable.Cache[11478] ?? StringTable.DecodeString(11478, 159399, 4);

  public static string GetString11479() => StringTable.Cache[11479] ?? StringTable.DecodeString(11479, 159403, 4);

  public static string GetString11480() => StringTable.Cache[11480] ?? StringTable.DecodeString(11480, 159407, 4);

  public static string GetString11481() => StringTable.Cache[11481] ?? StringTable.DecodeString(11481, 159411, 20);

  public static string GetString11482() => StringTable.Cache[11482] ?? StringTable.DecodeString(11482, 159431, 4);

  public static string GetString11483() => StringTable.Cache[11483] ?? StringTable.DecodeString(11483, 159435, 4);

  public static string GetString11484() => StringTable.Cache[11484] ?? StringTable.DecodeString(11484, 159439, 4);

  public static string GetString11485() => StringTable.Cache[11485] ?? StringTable.DecodeString(11485, 159443, 4);

  public static string GetString11486() => StringTable.Cache[11486] ?? StringTable.DecodeString(11486, 159447, 4);

  public static string GetString11487() => StringTable.Cache[11487] ?? StringTable.DecodeString(11487, 159451, 4);

  public static string GetString11488() => StringTable.Cache[11488] ?? StringTable.DecodeString(11488, 159455, 4);

  public static string GetString11489() => StringTable.Cache[11489] ?? StringTable.DecodeString(11489, 159459, 4);

  public static string GetString11490() => StringTable.Cache[11490] ?? StringTable.DecodeString(11490, 159463, 4);

  public static string GetString11491() => StringTable.Cache[11491] ?? StringTable.DecodeString(11491, 159467, 4);

  /// <summary>
  /// Start 159471, length 20, end 159491 for 11493. It follows ten length-4 entries, 11482 to
  /// 11491, that advance the start by 40, from 159431 to 159471.
  /// </summary>
  public static string GetString11492() => StringTable.Cache[11492] ?? StringTable.DecodeString(11492, 159471, 20);

  public static string GetString11493() => StringTable.Cache[11493] ?? StringTable.DecodeString(11493, 159491, 4);

  public static string GetString11494() => StringTable.Cache[11494] ?? StringTable.DecodeString(11494, 159495, 4);

  public static string GetString11495() => StringTable.Cache[11495] ?? StringTable.DecodeString(11495, 159499, 4);

  public static string GetString11496() => StringTable.Cache[11496] ?? StringTable.DecodeString(11496, 159503, 4);

  public static string GetString11497() => StringTable.Cache[11497] ?? StringTable.DecodeString(11497, 159507, 26);

  public static string GetString11498() => StringTable.Cache[11498] ?? StringTable.DecodeString(11498, 159533, 4);

  public static string GetString11499() => StringTable.Cache[11499] ?? StringTable.DecodeString(11499, 159537, 4);

  public static string GetString11500() => StringTable.Cache[11500] ?? StringTable.DecodeString(11500, 159541, 26);

  public static string GetString11501() => StringTable.Cache[11501] ?? StringTable.DecodeString(11501, 159567, 4);

  public static string GetString11502() => StringTable.Cache[11502] ?? StringTable.DecodeString(11502, 159571, 4);

  /// <summary>
  /// 159575 plus 38 is 159613, the start of 11504. The length is a literal in every accessor, so
  /// span positions and sizes never change at run time.
  /// </summary>
  public static string GetString11503() => StringTable.Cache[11503] ?? StringTable.DecodeString(11503, 159575, 38);

  public static string GetString11504() => StringTable.Cache[11504] ?? StringTable.DecodeString(11504, 159613, 4);

  public static string GetString11505() => StringTable.Cache[11505] ?? StringTable.DecodeString(11505, 159617, 4);

  /// <summary>
  /// Length 33 from 159621 ends at 159654, where 11507 starts. Six length-4 entries, 11507 to
  /// 11512, then add 24 to reach 159678 for 11513.
  /// </summary>
  public static string GetString11506() => StringTable.Cache[11506] ?? StringTable.DecodeString(11506, 159621, 33);

  public static string GetString11507() => StringTable.Cache[11507] ?? StringTable.DecodeString(11507, 159654, 4);

  public static string GetString11508() => StringTable.Cache[11508] ?? StringTable.DecodeString(11508, 159658, 4);

  public static string GetString11509() => StringTable.Cache[11509] ?? StringTable.DecodeString(11509, 159662, 4);

  public static string GetString11510() => StringTable.Cache[11510] ?? StringTable.DecodeString(11510, 159666, 4);

  public static string GetString11511() => StringTable.Cache[11511] ?? StringTable.DecodeString(11511, 159670, 4);

  public static string GetString11512() => StringTable.Cache[11512] ?? StringTable.DecodeString(11512, 159674, 4);

  public static string GetString11513() => StringTable.Cache[11513] ?? StringTable.DecodeString(11513, 159678, 23);

  public static string GetString11514() => StringTable.Cache[11514] ?? StringTable.DecodeString(11514, 159701, 4);

  public static string GetString11515() => StringTable.Cache[11515] ?? StringTable.DecodeString(11515, 159705, 4);

  /// <summary>
  /// 159709 plus 18 gives 159727 for 11517. Four length-4 entries then bring the start to 159743
  /// for the 14-long entry 11521.
  /// </summary>
  public static string GetString11516() => StringTable.Cache[11516] ?? StringTable.DecodeString(11516, 159709, 18);

  public static string GetString11517() => StringTable.Cache[11517] ?? StringTable.DecodeString(11517, 159727, 4);

  public static string GetString11518() => StringTable.Cache[11518] ?? StringTable.DecodeString(11518, 159731, 4);

  public static string GetString11519() => StringTable.Cache[11519] ?? StringTable.DecodeString(11519, 159735, 4);

  public static string GetString11520() => StringTable.Cache[11520] ?? StringTable.DecodeString(11520, 159739, 4);

  /// <summary>
  /// Start 159743, length 14, end 159757 for 11522. The same length 14 is used earlier by 11258,
  /// 11260 and others at much lower starts.
  /// </summary>
  public static string GetString11521() => StringTable.Cache[11521] ?? StringTable.DecodeString(11521, 159743, 14);

  public static string GetString11522() => StringTable.Cache[11522] ?? StringTable.DecodeString(11522, 159757, 4);

  public static string GetString11523() => StringTable.Cache[11523] ?? StringTable.DecodeString(11523, 159761, 4);

  public static string GetString11524() => StringTable.Cache[11524] ?? StringTable.DecodeString(11524, 159765, 4);

  public static string GetString11525() => StringTable.Cache[11525] ?? StringTable.DecodeString(11525, 159769, 4);

  /// <summary>
  /// 159773 plus 32 reaches 159805, the start of 11527. 11407, 11417 and 11462 share this length of
  /// 32.
  /// </summary>
  public static string GetString11526() => StringTable.Cache[11526] ?? StringTable.DecodeString(11526, 159773, 32);

  public static string GetString11527() => StringTable.Cache[11527] ?? StringTable.DecodeString(11527, 159805, 4);

  public static string GetString11528() => StringTable.Cache[11528] ?? StringTable.DecodeString(11528, 159809, 4);

  public static string GetString11529() => StringTable.Cache[11529] ?? StringTable.DecodeString(11529, 159813, 4);

  public static string GetString11530() => StringTable.Cache[11530] ?? StringTable.DecodeString(11530, 159817, 4);

  public static string GetString11531() => StringTable.Cache[11531] ?? StringTable.DecodeString(11531, 159821, 26);

  public static string GetString11532() => StringTable.Cache[11532] ?? StringTable.DecodeString(11532, 159847, 4);

  public static string GetString11533() => StringTable.Cache[11533] ?? StringTable.DecodeString(11533, 159851, 4);

  /// <summary>
  /// Length 21 from 159855 ends at 159876 for 11535. Apart from 11383, this is the only length-21
  /// entry in the file.
  /// </summary>
  public static string GetString11534() => StringTable.Cache[11534] ?? StringTable.DecodeString(11534, 159855, 21);

  public static string GetString11535() => StringTable.Cache[11535] ?? StringTable.DecodeString(11535, 159876, 4);

  public static string GetString11536() => StringTable.Cache[11536] ?? StringTable.DecodeString(11536, 159880, 4);

  public static string GetString11537() => StringTable.Cache[11537] ?? StringTable.DecodeString(11537, 159884, 18);

  public static string GetString11538() => StringTable.Cache[11538] ?? StringTable.DecodeString(11538, 159902, 4);

  public static string GetString11539() => StringTable.Cache[11539] ?? StringTable.DecodeString(11539, 159906, 4);

  public static string GetString11540() => StringTable.Cache[11540] ?? StringTable.DecodeString(11540, 159910, 4);

  public static string GetString11541() => StringTable.Cache[11541] ?? StringTable.DecodeString(11541, 159914, 4);

  public static string GetString11542() => StringTable.Cache[11542] ?? StringTable.DecodeString(11542, 159918, 4);

  public static string GetString11543() => StringTable.Cache[11543] ?? StringTable.DecodeString(11543, 159922, 4);

  /// <summary>
  /// 159926 plus 12 gives 159938 for 11545. Before it, six length-4 entries from 11538 to 11543
  /// move the start from 159902 to 159926.
  /// </summary>
  public static string GetString11544() => StringTable.Cache[11544] ?? StringTable.DecodeString(11544, 159926, 12);

  public static string GetString11545() => StringTable.Cache[11545] ?? StringTable.DecodeString(11545, 159938, 4);

  public static string GetString11546() => StringTable.Cache[11546] ?? StringTable.DecodeString(11546, 159942, 4);

  /// <summary>
  /// Start 159946, length 8, end 159954 for 11548. That begins a run of eight length-4 entries,
  /// 11548 to 11555, ending at 159986.
  /// </summary>
  public static string GetString11547() => StringTable.Cache[11547] ?? StringTable.DecodeString(11547, 159946, 8);

  public static string GetString11548() => StringTable.Cache[11548] ?? StringTable.DecodeString(11548, 159954, 4);

  public static string GetString11549() => StringTable.Cache[11549] ?? StringTable.DecodeString(11549, 159958, 4);

  public static string GetString11550() => StringTable.Cache[11550] ?? StringTable.DecodeString(11550, 159962, 4);

  public static string GetString11551() => StringTable.Cache[11551] ?? StringTable.DecodeString(11551, 159966, 4);

  public static string GetString11552() => StringTable.Cache[11552] ?? StringTable.DecodeString(11552, 159970, 4);

  public static string GetString11553() => StringTable.Cache[11553] ?? StringTable.DecodeString(11553, 159974, 4);

  public static string GetString11554() => StringTable.Cache[11554] ?? StringTable.DecodeString(11554, 159978, 4);

  public static string GetString11555() => StringTable.Cache[11555] ?? StringTable.DecodeString(11555, 159982, 4);

  /// <summary>
  /// 159986 plus 29 is 160015, the start of 11557 and the first start in this file above 160000.
  /// </summary>
  public static string GetString11556() => StringTable.Cache[11556] ?? StringTable.DecodeString(11556, 159986, 29);

  public static string GetString11557() => StringTable.Cache[11557] ?? StringTable.DecodeString(11557, 160015, 4);

  public static string GetString11558() => StringTable.Cache[11558] ?? StringTable.DecodeString(11558, 160019, 4);

  /// <summary>
  /// Length 8 at 160023 reaches 160031 for 11560. 11561 repeats length 8 from 160035, with one
  /// length-4 entry in between.
  /// </summary>
  public static string GetString11559() => StringTable.Cache[11559] ?? StringTable.DecodeString(11559, 160023, 8);

  public static string GetString11560() => StringTable.Cache[11560] ?? StringTable.DecodeString(11560, 160031, 4);

  public static string GetString11561() => StringTable.Cache[11561] ?? StringTable.DecodeString(11561, 160035, 8);

  public static string GetString11562() => StringTable.Cache[11562] ?? StringTable.DecodeString(11562, 160043, 4);

  public static string GetString11563() => StringTable.Cache[11563] ?? StringTable.DecodeString(11563, 160047, 4);

  public static string GetString11564() => StringTable.Cache[11564] ?? StringTable.DecodeString(11564, 160051, 4);

  public static string GetString11565() => StringTable.Cache[11565] ?? StringTable.DecodeString(11565, 160055, 4);

  /// <summary>
  /// Length 3 first appears here: 160059 plus 3 is 160062, the start of 11567. The remaining short
  /// entries step by 3.
  /// </summary>
  public static string GetString11566() => StringTable.Cache[11566] ?? StringTable.DecodeString(11566, 160059, 3);

  /// <summary>
  /// 160062 plus 20 gives 160082, where 11568 begins. Two length-3 entries then reach 160088 for
  /// 11570.
  /// </summary>
  public static string GetString11567() => StringTable.Cache[11567] ?? StringTable.DecodeString(11567, 160062, 20);

  public static string GetString11568() => StringTable.Cache[11568] ?? StringTable.DecodeString(11568, 160082, 3);

  public static string GetString11569() => StringTable.Cache[11569] ?? StringTable.DecodeString(11569, 160085, 3);

  /// <summary>
  /// Start 160088, length 20, end 160108 for 11571. That leaves three length-3 entries at 160108,
  /// 160111 and 160114.
  /// </summary>
  public static string GetString11570() => StringTable.Cache[11570] ?? StringTable.DecodeString(11570, 160088, 20);

  public static string GetString11571() => StringTable.Cache[11571] ?? StringTable.DecodeString(11571, 160108, 3);

  public static string GetString11572() => StringTable.Cache[11572] ?? StringTable.DecodeString(11572, 160111, 3);

  /// <summary>
  /// Last accessor: start 160114 with length 3 ends at 160117. The 345 entries here cover 3096
  /// positions from 157021 to 160117, which equals the sum of every length in the file.
  /// </summary>
  public static string GetString11573() => StringTable.Cache[11573] ?? StringTable.DecodeString(11573, 160114, 3);
}
