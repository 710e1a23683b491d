namespace AutoUpdaterDotNET { public static class AutoUpdater { public static void Start(string url) { } } }
