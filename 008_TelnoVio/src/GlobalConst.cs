namespace TelnoVio{public static class GlobalConst{public const string DefaultJsonName="prompt_collection.json";}}
