/*
 * Exposes build metadata as string constants, which are compiled into any code that reads them.
 */
namespace SRDebugger
{
    public static class BuildInformation
    {
        public const string BundleVersion = "1.8.0";
        /// <summary>
        /// Version code and build number currently carry identical values.
        /// </summary>
        public const string BundleVersionCode = "9121";
        public const string BuildDate = "2016/09/30(金) 14:07:27 +09:00";
        public const string BuildNumber = "9121";
    }
}
