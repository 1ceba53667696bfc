/*
 * String type ids and their integer twins; each string is O plus the integer, so change both
 * together.
 */
namespace QUADATO.Harness.PlatformCore
{
    public static class P8TypeId
    {
        public const string Device = "O17";
        public const string Connection = "O18";
        public const string ConnectionDefinitionPoint = "O59";

        public const int DeviceInt = 17;
        public const int ConnectionInt = 18;
        public const int ConnectionDefinitionPointInt = 59;
    }
}
