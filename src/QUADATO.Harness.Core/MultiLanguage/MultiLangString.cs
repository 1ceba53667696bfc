using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace QUADATO.Harness.Core.MultiLanguage
{
    /// <summary>
    /// A text in several languages as P8 stores it: entries "language@text" separated by a separator,
    /// e.g. "de_DE@Klemme;en_US@Terminal;". An entry without '@' is a text without language.
    /// </summary>
    public class MultiLangString
    {
        private const char LanguageSeparator = '@';
        private const string DefaultSeparator = ";";

        private string _value;
        private string _separator;

        public MultiLangString() : this(string.Empty, DefaultSeparator[0])
        {
        }

        public MultiLangString(string value, char separator)
        {
            _value = value ?? string.Empty;
            _separator = separator.ToString();
        }

        public static MultiLangString Empty => new MultiLangString();

        /// <summary>
        /// The text of the current UI language (e.g. en_US), else of the same language in another country (en_GB),
        /// else the first text; empty when there is none.
        /// </summary>
        public string GetCurrent()
        {
            var entries = GetEntries().ToList();
            if (entries.Count == 0)
            {
                return string.Empty;
            }

            var culture = CultureInfo.CurrentUICulture;
            var cultureName = culture.Name.Replace('-', '_');
            var languageName = culture.TwoLetterISOLanguageName;

            var match = entries.FirstOrDefault(entry => string.Equals(entry.Key, cultureName, StringComparison.OrdinalIgnoreCase))
                        ?? entries.FirstOrDefault(entry => string.Equals(GetLanguage(entry.Key), languageName, StringComparison.OrdinalIgnoreCase))
                        ?? entries[0];
            return match.Value;
        }

        public override string ToString()
        {
            return GetCurrent();
        }

        private IEnumerable<LanguageText> GetEntries()
        {
            var separator = string.IsNullOrEmpty(_separator) ? DefaultSeparator : _separator;
            foreach (var entry in (_value ?? string.Empty).Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                var index = entry.IndexOf(LanguageSeparator);
                yield return index < 0
                    ? new LanguageText(string.Empty, entry)
                    : new LanguageText(entry.Substring(0, index), entry.Substring(index + 1));
            }
        }

        private static string GetLanguage(string cultureName)
        {
            var index = cultureName.IndexOfAny(new[] { '_', '-' });
            return index < 0 ? cultureName : cultureName.Substring(0, index);
        }

        private class LanguageText
        {
            public LanguageText(string key, string value)
            {
                Key = key;
                Value = value;
            }

            public string Key { get; }

            public string Value { get; }
        }
    }
}
