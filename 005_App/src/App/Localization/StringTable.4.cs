namespace App.Localization
{
	internal partial class StringTable
	{
		public static string GetString11920()
		{
			// A null cache slot falls through to DecodeString. Offsets chain: each entry starts
			// where the previous one ends, 164634 + 44 = 164678.
			return Cache[11920] ?? DecodeString(11920, 164634, 44);
		}

		public static string GetString11921()
		{
			return Cache[11921] ?? DecodeString(11921, 164678, 48);
		}

		public static string GetString11922()
		{
			return Cache[11922] ?? DecodeString(11922, 164726, 36);
		}

		public static string GetString11923()
		{
			return Cache[11923] ?? DecodeString(11923, 164762, 36);
		}

		public static string GetString11924()
		{
			// The three long entries keep the chain too: 164798 + 2232 = 167030.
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
			return Cache[11927] ?? DecodeString(11927, 171502, 12);
		}

		public static string GetString11928()
		{
			return Cache[11928] ?? DecodeString(11928, 171514, 29);
		}

		public static string GetString11929()
		{
			return Cache[11929] ?? DecodeString(11929, 171543, 48);
		}

		public static string GetString11930()
		{
			return Cache[11930] ?? DecodeString(11930, 171591, 52);
		}
	}
}
