/*
 * Serves numbered strings through static accessors on the partial StringTable. Each accessor
 * returns its entry's slot in Cache when that slot is not null, and otherwise passes its own
 * index, an offset and a length to DecodeString. From 11920 through 11930 the blocks lie end to
 * end, so each offset is the previous offset plus the previous length. The earlier entries all
 * carry the -1 pair instead. The accessors share only Cache and DecodeString and never call one
 * another.
 */
namespace App.Localization
{
	internal partial class StringTable
	{
		// Entries 6280 and 11862 to 11919 are read by DormetroStone. Their blocks are not in the
		// repository: 11919 ends at 164634, where 11920 begins, and no other offset or length is
		// known, so each passes -1, -1 and DecodeString throws until the table's own values are set.
		public static string GetString6280()
		{
			// Because of the ??, DecodeString runs only while Cache[6280] is null, and any
			// non-null cached string is returned as it is without a decode.
			return Cache[6280] ?? DecodeString(6280, -1, -1);
		}

		public static string GetString11862()
		{
			// The index appears twice and both copies must agree: if the Cache index differed from
			// DecodeString's first argument, a filled slot belonging to another entry would be
			// returned instead of this one.
			return Cache[11862] ?? DecodeString(11862, -1, -1);
		}

		public static string GetString11863()
		{
			return Cache[11863] ?? DecodeString(11863, -1, -1);
		}

		public static string GetString11864()
		{
			return Cache[11864] ?? DecodeString(11864, -1, -1);
		}

		public static string GetString11865()
		{
			return Cache[11865] ?? DecodeString(11865, -1, -1);
		}

		public static string GetString11866()
		{
			return Cache[11866] ?? DecodeString(11866, -1, -1);
		}

		public static string GetString11867()
		{
			return Cache[11867] ?? DecodeString(11867, -1, -1);
		}

		public static string GetString11868()
		{
			return Cache[11868] ?? DecodeString(11868, -1, -1);
		}

		public static string GetString11869()
		{
			return Cache[11869] ?? DecodeString(11869, -1, -1);
		}

		public static string GetString11870()
		{
			return Cache[11870] ?? DecodeString(11870, -1, -1);
		}

		public static string GetString11871()
		{
			return Cache[11871] ?? DecodeString(11871, -1, -1);
		}

		public static string GetString11872()
		{
			return Cache[11872] ?? DecodeString(11872, -1, -1);
		}

		public static string GetString11873()
		{
			return Cache[11873] ?? DecodeString(11873, -1, -1);
		}

		public static string GetString11874()
		{
			return Cache[11874] ?? DecodeString(11874, -1, -1);
		}

		public static string GetString11875()
		{
			return Cache[11875] ?? DecodeString(11875, -1, -1);
		}

		public static string GetString11876()
		{
			return Cache[11876] ?? DecodeString(11876, -1, -1);
		}

		public static string GetString11877()
		{
			return Cache[11877] ?? DecodeString(11877, -1, -1);
		}

		public static string GetString11878()
		{
			return Cache[11878] ?? DecodeString(11878, -1, -1);
		}

		public static string GetString11879()
		{
			return Cache[11879] ?? DecodeString(11879, -1, -1);
		}

		public static string GetString11880()
		{
			return Cache[11880] ?? DecodeString(11880, -1, -1);
		}

		public static string GetString11881()
		{
			return Cache[11881] ?? DecodeString(11881, -1, -1);
		}

		public static string GetString11882()
		{
			return Cache[11882] ?? DecodeString(11882, -1, -1);
		}

		public static string GetString11883()
		{
			return Cache[11883] ?? DecodeString(11883, -1, -1);
		}

		public static string GetString11884()
		{
			return Cache[11884] ?? DecodeString(11884, -1, -1);
		}

		public static string GetString11885()
		{
			return Cache[11885] ?? DecodeString(11885, -1, -1);
		}

		public static string GetString11886()
		{
			return Cache[11886] ?? DecodeString(11886, -1, -1);
		}

		public static string GetString11887()
		{
			return Cache[11887] ?? DecodeString(11887, -1, -1);
		}

		public static string GetString11888()
		{
			return Cache[11888] ?? DecodeString(11888, -1, -1);
		}

		public static string GetString11889()
		{
			return Cache[11889] ?? DecodeString(11889, -1, -1);
		}

		public static string GetString11890()
		{
			return Cache[11890] ?? DecodeString(11890, -1, -1);
		}

		public static string GetString11891()
		{
			return Cache[11891] ?? DecodeString(11891, -1, -1);
		}

		public static string GetString11892()
		{
			return Cache[11892] ?? DecodeString(11892, -1, -1);
		}

		public static string GetString11893()
		{
			return Cache[11893] ?? DecodeString(11893, -1, -1);
		}

		public static string GetString11894()
		{
			return Cache[11894] ?? DecodeString(11894, -1, -1);
		}

		public static string GetString11895()
		{
			return Cache[11895] ?? DecodeString(11895, -1, -1);
		}

		public static string GetString11896()
		{
			return Cache[11896] ?? DecodeString(11896, -1, -1);
		}

		public static string GetString11897()
		{
			return Cache[11897] ?? DecodeString(11897, -1, -1);
		}

		public static string GetString11898()
		{
			return Cache[11898] ?? DecodeString(11898, -1, -1);
		}

		public static string GetString11899()
		{
			return Cache[11899] ?? DecodeString(11899, -1, -1);
		}

		public static string GetString11900()
		{
			return Cache[11900] ?? DecodeString(11900, -1, -1);
		}

		public static string GetString11901()
		{
			return Cache[11901] ?? DecodeString(11901, -1, -1);
		}

		public static string GetString11902()
		{
			return Cache[11902] ?? DecodeString(11902, -1, -1);
		}

		public static string GetString11903()
		{
			return Cache[11903] ?? DecodeString(11903, -1, -1);
		}

		public static string GetString11904()
		{
			return Cache[11904] ?? DecodeString(11904, -1, -1);
		}

		public static string GetString11905()
		{
			return Cache[11905] ?? DecodeString(11905, -1, -1);
		}

		public static string GetString11906()
		{
			return Cache[11906] ?? DecodeString(11906, -1, -1);
		}

		public static string GetString11907()
		{
			return Cache[11907] ?? DecodeString(11907, -1, -1);
		}

		public static string GetString11908()
		{
			return Cache[11908] ?? DecodeString(11908, -1, -1);
		}

		public static string GetString11909()
		{
			return Cache[11909] ?? DecodeString(11909, -1, -1);
		}

		public static string GetString11910()
		{
			return Cache[11910] ?? DecodeString(11910, -1, -1);
		}

		public static string GetString11911()
		{
			return Cache[11911] ?? DecodeString(11911, -1, -1);
		}

		public static string GetString11912()
		{
			return Cache[11912] ?? DecodeString(11912, -1, -1);
		}

		public static string GetString11913()
		{
			return Cache[11913] ?? DecodeString(11913, -1, -1);
		}

		public static string GetString11914()
		{
			return Cache[11914] ?? DecodeString(11914, -1, -1);
		}

		public static string GetString11915()
		{
			return Cache[11915] ?? DecodeString(11915, -1, -1);
		}

		public static string GetString11916()
		{
			return Cache[11916] ?? DecodeString(11916, -1, -1);
		}

		public static string GetString11917()
		{
			return Cache[11917] ?? DecodeString(11917, -1, -1);
		}

		public static string GetString11918()
		{
			return Cache[11918] ?? DecodeString(11918, -1, -1);
		}

		public static string GetString11919()
		{
			// This is the last entry with the -1 pair. Once its real offset and length are set,
			// they must add up to 164634, so that its block neither overlaps nor leaves a gap
			// before the block of 11920.
			return Cache[11919] ?? DecodeString(11919, -1, -1);
		}

		public static string GetString11920()
		{
			// This is the first entry with a known block: 164634 plus its length of 44 gives
			// 164678, the offset that 11921 uses. The same sum links every later pair of entries.
			return Cache[11920] ?? DecodeString(11920, 164634, 44);
		}

		public static string GetString11921()
		{
			return Cache[11921] ?? DecodeString(11921, 164678, 48);
		}

		public static string GetString11922()
		{
			// 11922 and 11923 are both 36 long: 164726 + 36 = 164762 for 11923, and 164762 + 36 =
			// 164798, where 11924 starts.
			return Cache[11922] ?? DecodeString(11922, 164726, 36);
		}

		public static string GetString11923()
		{
			return Cache[11923] ?? DecodeString(11923, 164762, 36);
		}

		public static string GetString11924()
		{
			// 11924 to 11926 are the long blocks, 2232 + 2240 + 2232 = 6704 in all, running from
			// 164798 to 171502. Changing any one of these lengths moves every later offset by the
			// same amount.
			return Cache[11924] ?? DecodeString(11924, 164798, 2232);
		}

		public static string GetString11925()
		{
			return Cache[11925] ?? DecodeString(11925, 167030, 2240);
		}

		public static string GetString11926()
		{
			return Cache[11926] ?? DecodeString(11926, 169270, 2232);
		}

		public static string GetString11927()
		{
			// 11927 is 12 long, so 11928 starts at 171502 + 12 = 171514.
			return Cache[11927] ?? DecodeString(11927, 171502, 12);
		}

		public static string GetString11928()
		{
			// The odd length 29 puts 11929 at the odd offset 171543, so the offsets and lengths
			// here are not kept to even values.
			return Cache[11928] ?? DecodeString(11928, 171514, 29);
		}

		public static string GetString11929()
		{
			return Cache[11929] ?? DecodeString(11929, 171543, 48);
		}

		public static string GetString11930()
		{
			// The final block here runs from 171591 to 171591 + 52 = 171643. That is the offset an
			// entry appended after 11930 would need in order to keep the blocks end to end.
			return Cache[11930] ?? DecodeString(11930, 171591, 52);
		}
	}
}
