/*
 * Builds the accessory lines for one article under a parent line. The accessory line type decides
 * between plain lines and pin lines, and pin lines copy the pin properties of the originating
 * Function. Each line gets its own clone of the article. Its index and a flag set for every index
 * except 0 go to the constructor. A missing parent line or article yields an empty sequence.
 */
using System;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.P8Objects;
using System.Collections.Generic;
using System.Linq;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    public static class AccessoryLineFactory
    {
        public static IEnumerable<AccessoryLine> GetAccessoryLines(BaseLine parentLine, Article article, P8ObjectBase originalObject,
            AccessoryLineType accessoryLineType)
        {
            // Both inputs are required; returning an empty sequence rather than null lets callers
            // enumerate without a check.
            if (parentLine == null || article == null)
            {
                return Enumerable.Empty<AccessoryLine>();
            }
            // Clone keeps each line from sharing the caller's Article instance; the third argument
            // is false only for index 0.
            Func<int, AccessoryLine> createBasicLine = i => new AccessoryLine(parentLine, article.Clone(), i != 0, i);
            Func<int, PinAccessoryLine> createPinLine = i => new PinAccessoryLine(parentLine, article.Clone(), i != 0, i);

            // Pin properties exist only when the original object is a Function; any other type or
            // null leaves pinIds null.
            var pinIds = (originalObject as Function)?.PinProperties;
            // A negative quantity is treated as 1, e.g. -3 becomes 1; zero stays 0 and is passed
            // through unchanged.
            var quantity = article.Quantity < 0 ? 1 : article.Quantity;
            switch (accessoryLineType)
            {
                case AccessoryLineType.Basic:
                    return createBasicLine.RepeatCall(quantity);
                case AccessoryLineType.Pin:
                    if (pinIds != null)
                    {
                        // Select is lazy, so PinIds is assigned as the sequence is enumerated;
                        // every line receives the same pinIds reference.
                        var pinAccessoryLines = createPinLine.RepeatCall(quantity).Select(line =>
                            {
                                line.PinIds = pinIds;
                                return line;
                            });
                        return pinAccessoryLines;
                    }

                    return Enumerable.Empty<AccessoryLine>();
            }

            // Any AccessoryLineType other than Basic or Pin reaches here, so callers get null
            // rather than an empty sequence.
            return null;
        }
    }
}
