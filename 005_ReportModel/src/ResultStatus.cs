/*
 * Outcome of an operation; Default (0) is the value before any result is set.
 */
namespace Report.Model
{
    public enum ResultStatus
    {
        Default,
        Success,
        Fail

    }
}
