/*
 * Wraps a platform API function that has connection points. It reads the function's connection
 * designation properties as strings, returning empty text when a property is not valid. It then
 * turns the combined designations into pin ids, which are appended when a harness function object
 * is filled.
 */
using System;
using System.Collections.Generic;
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Core.LibEntities;
using QUADATO.Harness.PlatformCore.ImportParser;
using QUADATO.Harness.PlatformCore.P8Objects;
using Function = Quadato.EplApi.DataModel.Function;
using Properties = Quadato.EplApi.DataModel.Properties;

namespace QUADATO.Harness.PlatformCore.PlatformApi
{
    public class P8ApiConnectableFunction : P8ApiFunctionBase
    {
        public P8ApiConnectableFunction(Function function) : base(function)
        {
        }

        protected string AllConnectionPointDesignations
        {
            get
            {
                // When the property is not valid it is never read, and callers such as
                // GetPinIdList and GetMergedFunctionIdentifier get an empty string.
                if(!IsApiPropertyValid(Properties.Function.FUNC_ALLCONNECTIONDESIGNATIONS))
                    return String.Empty;

                return Function.Properties.FUNC_ALLCONNECTIONDESIGNATIONS.ToString();
            }
        }

        protected string TerminalPinDesignation
        {
            get
            {
                if(!IsApiPropertyValid(Properties.Function.FUNC_PINORTERMINALNUMBER))
                    return String.Empty;

                return Function.Properties.FUNC_PINORTERMINALNUMBER.ToString();
            }
        }

        public override void FillProperties(P8Objects.Function function)
        {
            base.FillProperties(function);
            // Base properties are filled first and the pin ids are then appended; EmptyIfNull
            // makes a null list from an override add nothing.
            function.PinProperties.AddRange(GetPinIdList().EmptyIfNull());
        }

        /// <summary>
        /// Two functions with the same FullName but different designations get different keys; with
        /// no valid designations the key is just FullName followed by "$$".
        /// </summary>
        public override string GetMergedFunctionIdentifier() => FullName + "$$" + AllConnectionPointDesignations;

        protected virtual PinIdList GetPinIdList()
        {
            // Only the last argument carries data, the combined connection designations; overrides
            // can read pin ids from elsewhere.
            return P8ImportParser.AssembleListOfPinIds("", "", "", "", AllConnectionPointDesignations);
        }
    }
}
