/*
 * Logs a boot, a tap from src to dst, and typed events with string parameters.
 */
namespace Sollevik {
    public interface IActionLogService {
        void SetUserId(string userId);
        void LogBoot();
        void LogTap(string src, string dst);
        void LogEvent(string type, System.Collections.Generic.Dictionary<string, string> parameters);
    }
}
