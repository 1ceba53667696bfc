/*
 * Turns PinIDs into "@"-separated strings and prefixes them with a harness GUID using "#". It also
 * reads those two parts back out of an article's HarnessGuid. The encode and decode methods rely
 * on the same two separators, so changing either constant breaks round-tripping of stored values.
 */
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.P8Objects;
using QUADATO.Harness.Common.Extensions;
using System.Linq;
using System;
using System.Collections.Generic;

namespace QUADATO.Harness.PlatformCore.Extensions
{
    public static class PinIdExtensions
    {
        private const string PIN_ID_SEPARATOR = "@";
        private const string GUID_SEPARATOR = "#";

        /// <summary>
        /// Null yields "" rather than throwing. Fields are joined in fixed order: plug, pin
        /// designation, connection point string, level, with "0" used for the level when
        /// FirstNonEmptyString skips an empty one. Example: plug "X1", pin "3", designation "A",
        /// level "1" gives "X1@3@A@1".
        /// </summary>
        public static string ToPinIdString(this PinID pinId)
        {
            if (pinId == null)
            {
                return "";
            }

            var itemsString = new List<string>
            {
                pinId.PlugDt,
                pinId.TerminalPinDesignation,
                pinId.ConnectionPointDesignationString,
                new[] { pinId.Level, "0" }.FirstNonEmptyString()
            };
            return string.Join(PIN_ID_SEPARATOR, itemsString);
        }

        public static string ToPinIdStringWithGuid(this PinID pinId, string harnessGuid)
        {
            if (pinId == null)
            {
                return "";
            }
            // Example: GUID "g1" with the pin id above gives "g1#X1@3@A@1".
            return string.Join(GUID_SEPARATOR, new[] { harnessGuid, ToPinIdString(pinId) });
        }

        public static bool HasPinIdGuid(this Article article)
        {
            // Only the "@" separator is looked for, so a value holding a pin id counts even
            // without a "#" prefix.
            return article?.HarnessGuid?.Contains(PIN_ID_SEPARATOR) == true;
        }

        public static string GetPinId(this Article article)
        {
            if (article?.HarnessGuid == null)
            {
                return "";
            }
            // Empty entries are dropped, so doubled "#" separators do not shift the index; with
            // fewer than two parts there is no pin id and "" is returned.
            var guidArray = article.HarnessGuid.Split(GUID_SEPARATOR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (guidArray.Length < 2)
            {
                return "";
            }
            return guidArray[1];
        }

        public static string GetHarnessGuid(this Article article)
        {
            if (article?.HarnessGuid == null)
            {
                return "";
            }
            // Returns the text before the first "#", or the whole value when there is none; "" if
            // nothing remains.
            return article.HarnessGuid.Split(GUID_SEPARATOR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).FirstOrDefault() ?? "";
        }
    }
}
