namespace QUADATO.Harness.Core.Settings
{
    /// <summary>
    /// The application's settings that this library reads.
    /// </summary>
    public class Settings
    {
        public static CommonSettings Common { get; } = new CommonSettings();

        public static GlobalSettings Global { get; } = new GlobalSettings();
    }

    public class CommonSettings
    {
        public string SeparatorBetweenDeviceAndPin { get; set; } = ":";
    }

    public class GlobalSettings
    {
        public P8ProjectSeparatorsSettings P8ProjectSeparators { get; } = new P8ProjectSeparatorsSettings();
    }

    /// <summary>
    /// The separators that a P8 project uses in names and properties.
    /// </summary>
    public class P8ProjectSeparatorsSettings
    {
        public string BeforeDevice { get; set; } = "-";

        public string SeparatorBetweenDeviceAndPin { get; set; } = ":";

        public string SeparatorInFullPinName { get; set; } = ":";

        public string SeparatorInConnectionDesignationProperty { get; set; } = "¶";
    }
}
