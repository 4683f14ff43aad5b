/*
 * Two tags a log entry can carry: informational or error.
 */
namespace Tally
{
    public enum LogTag
    {
        INFO,
        ERROR
    }
}
