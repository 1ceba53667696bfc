/*
 * Reports a broken expectation as a "RED PILL" log line prefixed with the owner in parentheses.
 * Assert reports only when its condition is false.
 */
namespace QUADATO.Harness.Common
{
    public static class RedPillMod
    {
        public static void Fail(string owner, string message)
        {
            Log.WriteLine("RED PILL", "(" + owner + ") " + message);
        }

        public static void Assert(bool condition, string owner, string message)
        {
            if (!condition)
            {
                Fail(owner, message);
            }
        }
    }
}
