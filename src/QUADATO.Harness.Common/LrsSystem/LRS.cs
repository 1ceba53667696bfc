namespace QUADATO.Harness.Common.LrsSystem
{
    /// <summary>
    /// Localised resource store. The library loads no translations, so every look-up yields its default text.
    /// </summary>
    public class LRS
    {
        public string this[string section, string key, string defaultText] => defaultText;
    }
}
