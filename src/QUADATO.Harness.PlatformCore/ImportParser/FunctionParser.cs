/*
 * Turns function elements of an imported XML document into Function objects. Pin data, terminal
 * properties and flags are read from attributes before ParseBasicProperties fills the shared
 * fields. GetSupportedFunctions selects the "O17" descendants, ParseFunctions maps each one
 * through ParseFunctionElement, and terminal functions then have their FullDt rewritten to include
 * the pin.
 */
namespace QUADATO.Harness.PlatformCore.ImportParser
{
    using Common.Extensions;
    using Enums;
    using P8Objects;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using ProjectProperties;

    public class FunctionParser : P8ObjectsParser
    {
        public List<Function> ParseFunctions(XDocument functionsDocument)
        {
            var functions = new List<Function>();
            // A null document gives no elements, so the result is an empty list.
            GetSupportedFunctions(functionsDocument).ToList().ForEach(e => functions.Add(ParseFunctionElement(e)));
            return functions;
        }

        public Function ParseFunctionElement(XElement e)
        {
            var function = new Function
            {
                PinProperties = P8ImportParser.AssembleListOfPinIds(
                    P8ImportParser.GetAttributeValue(e, P8PropertyIds.TerminalPinDesignation.Name),
                    P8ImportParser.GetAttributeValue(e, P8PropertyIds.PlugDT.Name),
                    P8ImportParser.GetAttributeValue(e, P8PropertyIds.ContactCoilIndex.Name),
                    P8ImportParser.GetAttributeValue(e, P8PropertyIds.Level.Name),
                    P8ImportParser.GetAttributeValue(e, P8PropertyIds.ConnectionPointDesignations.Name)),
                TerminalPinDesignation = P8ImportParser.GetAttributeValue(e, P8PropertyIds.TerminalPinDesignation.Name),
                TerminalDevicePosition = P8ImportParser.GetAttributeValue(e, P8PropertyIds.TerminalDevicePosition.Name),
                IsMainFunction = P8ImportParser.GetBoolAttributeValue(e, P8PropertyIds.IsMainFuncion.Name),
                CanHaveArticleData = P8ImportParser.GetBoolAttributeValue(e, P8PropertyIds.CanHaveArticleData.Name)
            };

            ParseBasicProperties(e, function);

            // FullDtWithDevicePosition has to be computed before FullDt is rewritten, or it would
            // carry the pin as well. Example: FullDt X1, position 2 and pin 5 give X1,
            // BetweenDeviceAndPin, 2, and then FullDt becomes X1, BetweenDeviceAndPin, 5.
            if (function.ImportType == ImportType.Terminal)
            {
                function.FullDtWithDevicePosition = function.TerminalDevicePosition.IsNotNullOrEmpty()
                    ? function.FullDt + P8Separators.BetweenDeviceAndPin + function.TerminalDevicePosition
                    : function.FullDt;
                //upravime FullDt, aby bylo pro identifikaci pouze IdentifyingDt+Informace o svorce (ve spravnem formatu)
                function.FullDt = function.FullDt + P8Separators.BetweenDeviceAndPin + function.TerminalPinDesignation;
            }

            return function;
        }

        public static IEnumerable<XElement> GetSupportedFunctions(XDocument functionXDoc)
        {
            // A null document gives an empty sequence instead of throwing.
            return functionXDoc != null ? functionXDoc.Descendants("O17") : Enumerable.Empty<XElement>();
        }
    }
}
