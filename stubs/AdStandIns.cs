// placeholder
internal static class AdStandIns { internal static void Reset () { } }
