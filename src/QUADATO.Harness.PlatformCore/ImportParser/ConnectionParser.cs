/*
 * Turns connection elements of an imported XML document into Connection objects whose two ends are
 * matched to already parsed functions. ParseConnections builds a cable-definition lookup once and
 * sends each "O18" descendant through ParseConnectionElement. It then drops elements whose ends
 * could not be matched and filters the rest against the valid HPD functions. Each end is matched
 * by TryGetDeviceByConnectionEnd. That method builds candidate end names for each function with
 * TryComposeIndexedConnectionEnds and ComposeConnectionName, and compares them with the end name
 * read from the element. The designation index of the matched candidate then selects the PinID
 * stored on the end.
 */
namespace QUADATO.Harness.PlatformCore.ImportParser
{
    using Core.LibEntities;
    using Common.Extensions;
    using P8Objects;
    using Extensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;
    using ProjectProperties;

    /// <summary>
    /// All helpers below are static, so a result depends only on the element and the lists passed
    /// in.
    /// </summary>
    public class ConnectionParser : P8ObjectsParser
    {
        /// <summary>
        /// A null document gives an empty list rather than an exception; otherwise only elements
        /// that survive the null filter and GetOnlyValidP8Connections are returned.
        /// </summary>
        public List<Connection> ParseConnections(List<Function> functions, XDocument connectionsDocument, List<Function> validHpdFunctions)
        {
            if (connectionsDocument == null)
            {
                return new List<Connection>();
            }

            // Built once per call and passed to every element, so the cable lookup is not rebuilt
            // for each connection.
            var cableDefinitions = functions.GetCableDefintions().CableDefintionsByFullDt();
            
            return connectionsDocument.Descendants("O18").Select(x => ParseConnectionElement(x, functions, cableDefinitions))
                                                         .WhereNotNull()
                                                         .GetOnlyValidP8Connections(validHpdFunctions)
                                                         .ToList();
        }

        /// <summary>
        /// Returns null when either end cannot be matched to a function; ParseConnections removes
        /// those results with WhereNotNull.
        /// </summary>
        public Connection ParseConnectionElement(XElement e, List<Function> functions, IDictionary<string, Function> cableDefinitions)
        {
            var sourceName = P8ImportParser.GetAttributeValue(e, P8PropertyIds.Source.Name);
            var targetName = P8ImportParser.GetAttributeValue(e, P8PropertyIds.Target.Name);
            var sourceFunctionId = P8ImportParser.GetAttributeValue(e, P8PropertyIds.SourceFunction.Name);
            var targetFunctionId = P8ImportParser.GetAttributeValue(e, P8PropertyIds.TargetFunction.Name);

            var sourceDeviceWithPinId = TryGetDeviceByConnectionEnd(sourceName, sourceFunctionId, functions);
            var targetDeviceWithPinId = TryGetDeviceByConnectionEnd(targetName, targetFunctionId, functions);

            if (sourceDeviceWithPinId == null || targetDeviceWithPinId == null)
            {
                return null; // connection has a device at one of its ends, that doesn't exist -> cannot assign it in HPD
            }

            // A missing association attribute defaults to -1, so an element is a cable connection
            // only when the attribute equals the Cable value.
            var isCableConnection = P8ImportParser.GetIntAttributeValue(e, P8PropertyIds.ConnectionAssociation.Name, -1) == (int)Enums.ConnectionAssociation.Cable;
            // The concrete type is chosen before ParseBasicProperties so that the shared
            // properties are written into the CableConnection instance itself.
            var connection = isCableConnection ? new CableConnection() : new Connection();
            ParseBasicProperties(e, connection);
            connection.IsCableConnection = isCableConnection;

            connection.Source = sourceName;
            // Item1 is the matched function and Item2 the PinID chosen for it; the stored
            // designation comes from that PinID, not from the end name text.
            connection.SourceConnectionEnd = new ConnectionEnd
            {
                Function = sourceDeviceWithPinId.Item1,
                StrippingLength = P8ImportParser.GetAttributeValue(e, P8PropertyIds.SourceStrippingLength.Name),
                ConnectionPointDesignation = sourceDeviceWithPinId.Item2.ConnectionPointDesignationString
            };

            connection.Target = targetName;
            connection.TargetConnectionEnd = new ConnectionEnd
            {
                Function = targetDeviceWithPinId.Item1,
                StrippingLength = P8ImportParser.GetAttributeValue(e, P8PropertyIds.TargetStrippingLength.Name),
                ConnectionPointDesignation = targetDeviceWithPinId.Item2.ConnectionPointDesignationString
            };

            connection.ConnectionDesignation = P8ImportParser.GetAttributeValue(e, P8PropertyIds.ConnectionDesignation.Name);
            connection.ConnectionNumber = P8ImportParser.GetAttributeValue(e, P8PropertyIds.ConnectionColorNumber.Name);

            // The lookup uses connection.FullDt as it stands after the parsing above; a cable
            // connection with no matching definition leaves CableDefinition unset.
            if (connection.IsCableConnection && cableDefinitions.TryGetValue(connection.FullDt, out var cableDefinition))
            {
                ((CableConnection)connection).CableDefinition = cableDefinition;
            }

            return connection;
        }

        /// <summary>
        /// Returns the first function and PinID whose composed end name equals connectionEnd
        /// exactly, or null when connectionEnd is null or nothing matches.
        /// </summary>
        private static Tuple<Function, PinID> TryGetDeviceByConnectionEnd(string connectionEnd, string connectionFunctionEndId, IEnumerable<Function> devices)
        {
            if (connectionEnd == null)
            {
                return null;
            }

            var resultDevices = new List<Tuple<Function, string, int?>>();
            // Materialised once because the device list may be scanned twice below.
            var deviceArray = devices as Function[] ?? devices.ToArray();

            // if the device has full object id set from the source, object id part of the connection end name must equal 
            // (neplati pro zdroj cable, protoze muze mit jiny object id, nez skutecne zdrojove zarizeni)
            if (connectionFunctionEndId.IsNotNullOrEmpty())
            {
                // Narrows candidates by object id first, but the composed names must still match
                // exactly; if none matches, the name-based search below runs anyway.
                var sourceDevicesWithTheSameObjId = deviceArray.Where(f => (string)f.FullObjectId == connectionFunctionEndId).ToList();
                if (sourceDevicesWithTheSameObjId.Any())
                {
                    resultDevices = sourceDevicesWithTheSameObjId.EmptyIfNull()
                                                                 .WhereNotNull()
                                                                 .SelectMany(TryComposeIndexedConnectionEnds)
                                                                 .Where(indexedEndDevice => indexedEndDevice.Item2 == connectionEnd)
                                                                 .ToList();
                }
            }

            // The Contains test is only a prefilter: any function whose FullName occurs anywhere
            // in the end name is kept, and the exact comparison on the composed name decides.
            if (!resultDevices.Any()) // the source device could be a cable, which doesn't have the object id property
            {
                // if the device doesn't have full object id set from the source, find it by its name contained in the connection end
                resultDevices = deviceArray.EmptyIfNull()
                                           .WhereNotNull()
                                           .Where(device => !device.FullName.IsNullOrEmpty() && connectionEnd.Contains(device.FullName))
                                           .SelectMany(TryComposeIndexedConnectionEnds)
                                           .Where(indexedEndDevice => indexedEndDevice.Item2 == connectionEnd)
                                           .ToList();
            }

            if (resultDevices.Any())
            {
                // When several candidates match, only the first in device order and then
                // designation order is used.
                var resultDevice = resultDevices.First().Item1;
                var resultPinId = TranslateConnectionDesignationIndexIntoPinId(resultDevices.First().Item1, resultDevices.First().Item3);
                return new Tuple<Function, PinID>(resultDevice, resultPinId);
            }

            return null;
        }

        /// <summary>
        /// Yields one candidate per connection point designation together with its position in the
        /// list, plus a bare candidate with no designation and a null index. Example: designations
        /// [A, B] give name:A with 0, name:B with 1 and the bare name with null. Designations [""]
        /// give only the bare name with 0, because the empty entry already composes to that name.
        /// </summary>
        private static IEnumerable<Tuple<Function, string, int?>> TryComposeIndexedConnectionEnds(Function function)
        {
            if (function == null)
            {
                yield break;
            }

            var plugDt = function.PlugDT;
            var terminalPinDesignation = function.TerminalPinDesignation;
            var connectionPointDesignations = function.ConnectionPointDesignations.ToList();
            var level = function.Level;

            var usedEmptyCpd = false;
            foreach (var connectionPointDesignation in connectionPointDesignations)
            {
                // Function.ConnectionPointDesignations contains empty token for functions without CPD -> 
                // do not treat each individual connection end as a separate candidate, but merge them into a single one
                if (connectionPointDesignation.IsNullOrEmpty())
                {
                    usedEmptyCpd = true;
                }
                yield return new Tuple<Function, string, int?>(
                    function,
                    ComposeConnectionName(function.IdentifyingDt, plugDt, terminalPinDesignation, connectionPointDesignation, level),
                    connectionPointDesignations.IndexOf(connectionPointDesignation));
            }

            // Skipped when an empty designation was seen, since that entry already produced the
            // same bare name with a real index.
            if (!usedEmptyCpd)
            {
                yield return new Tuple<Function, string, int?>(function, ComposeConnectionName(function.IdentifyingDt, plugDt, terminalPinDesignation, null, level), null);
            }
        }

        /// <summary>
        /// A null index, which comes from the bare candidate, or empty PinProperties falls back to
        /// a PinID built from the function's own terminal, plug, contact-coil index and level
        /// values, with an empty last argument.
        /// </summary>
        private static PinID TranslateConnectionDesignationIndexIntoPinId(Function function, int? connectionPointDesignationIndex)
        {
            // item2 should be the index of the connectionPointDesignation in the list of function.ConnectionPointDesignations, if the parser didnt fail somewhere
            // and in our list of connection PIDs from function there should be a PID with this index
            if (!function.PinProperties.IsEmpty() && connectionPointDesignationIndex.HasValue)
            {
                return ((List<PinID>)function.PinProperties)[connectionPointDesignationIndex.Value];
            }

            return new PinID(function.TerminalPinDesignation, function.PlugDT, function.ContactCoilIndex, function.Level, string.Empty);
        }

        /// <summary>
        /// Starts with identifyingDt and appends plugDt after BetweenDeviceAndPin. The pin follows
        /// after InFullPinName if a plug was written, otherwise after BetweenDeviceAndPin, and the
        /// designation follows after InFullPinName; blank parts are skipped. Example: K1, plug X1,
        /// pin 3 and designation A give K1, BetweenDeviceAndPin, X1, InFullPinName, 3,
        /// InFullPinName, A.
        /// </summary>
        private static string ComposeConnectionName(string identifyingDt, string plugDt, string terminalPinDesignation,
                                                    string connectionPointDesignation, string level)
        {
            var name = new StringBuilder();
            name.Append(identifyingDt);

            if (!plugDt.IsNullOrWhiteSpace())
            {
                name.Append(P8Separators.BetweenDeviceAndPin);
                name.Append(plugDt);
            }
            if (!terminalPinDesignation.IsNullOrWhiteSpace())
            {
                name.Append(plugDt.IsNullOrWhiteSpace() ? P8Separators.BetweenDeviceAndPin : P8Separators.InFullPinName);
                name.Append(terminalPinDesignation);
            }
            if (!connectionPointDesignation.IsNullOrWhiteSpace())
            {
                name.Append(P8Separators.InFullPinName);
                name.Append(connectionPointDesignation);
            }

            return name.ToString();
        }
    }
}
