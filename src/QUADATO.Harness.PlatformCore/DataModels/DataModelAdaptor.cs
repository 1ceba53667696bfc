/*
 * Turns a flat sequence of P8 objects into a tree of BaseLine rows. Adapt drops functions that
 * have a parent and sends each remaining object through a TypeSwitch to a handler for functions,
 * cable connections or connections. Each handler builds the object's line and its child lines
 * (main article, accessories, pins, nested functions) and registers them in one shared
 * AdaptedLines store. Because that store also indexes lines by persistent id, later handlers can
 * reuse lines already built, as when a cable connection finds its cable's line. Finally, lines
 * left without a parent are hung under the harness line with the same harness name.
 */
using QUADATO.Harness.Common.Extensions;
using QUADATO.Harness.Common.Utils;
using QUADATO.Harness.Core.Extensions;
using QUADATO.Harness.PlatformCore.Enums;
using QUADATO.Harness.PlatformCore.Extensions;
using QUADATO.Harness.PlatformCore.P8Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUADATO.Harness.PlatformCore.DataModels
{
	public class DataModelAdaptor
	{
		/// <summary>
		/// Registry of every line built so far: Lines is the result set, and LinesWithPersistentId
		/// indexes lines by their data object's persistent id so handlers can find lines that
		/// already exist.
		/// </summary>
		private class AdaptedLines
		{
			private readonly HashSet<BaseLine> _lines = new HashSet<BaseLine>();

			private readonly Dictionary<string, BaseLine> _linesWithPersistentId = new Dictionary<string, BaseLine>();

			public HashSet<BaseLine> Lines => _lines;

			public Dictionary<string, BaseLine> LinesWithPersistentId => _linesWithPersistentId;

			public void Add(BaseLine baseLine)
			{
				if (baseLine != null)
				{
					_lines.Add(baseLine);
					P8Objects.P8Datum dataObject = baseLine.GetDataObject();
					if (dataObject != null)
					{
						// A later line whose data object has the same persistent id replaces the
						// earlier entry in the index, though both lines stay in Lines.
						_linesWithPersistentId[dataObject.PersistentId] = baseLine;
					}
				}
			}

			public void AddRange(IEnumerable<BaseLine> baseLines)
			{
				baseLines.ForEach(Add);
			}

			public bool Contains(BaseLine baseLine)
			{
				return _lines.Contains(baseLine);
			}
		}

		private readonly TypeSwitch _switch;

		private readonly AdaptedLines _lines;

		/// <summary>
		/// Public, assignable hook that maps a function's ImportType to one of four factories.
		/// Cable and FlatCable share the cable factory, and every type not listed falls to the
		/// default factory.
		/// </summary>
		public static Func<P8Objects.Function, Func<P8Objects.Function, BaseLine>, Func<P8Objects.Function, BaseLine>, Func<P8Objects.Function, BaseLine>, Func<P8Objects.Function, BaseLine>, BaseLine> FunctionImportTypeResolver = delegate (P8Objects.Function function, Func<P8Objects.Function, BaseLine> cableHandler, Func<P8Objects.Function, BaseLine> harnessHandler, Func<P8Objects.Function, BaseLine> terminalHandler, Func<P8Objects.Function, BaseLine> defaultHandler)
		{
			switch (function.ImportType)
			{
			case ImportType.Harness:
				return harnessHandler(function);
			case ImportType.Terminal:
				return terminalHandler(function);
			case ImportType.Cable:
			case ImportType.FlatCable:
				return cableHandler(function);
			default:
				return defaultHandler(function);
			}
		};

		public DataModelAdaptor()
		{
			_switch = new TypeSwitch().Case<P8Objects.Function>(FunctionHandler).Case<CableConnection>(CableConnectionHandler)
				.Case<Connection>(ConnectionHandler);
			_lines = new AdaptedLines();
		}

		public IEnumerable<BaseLine> Adapt(IEnumerable<P8ObjectBase> objects)
		{
			// Lines accumulate in this instance's store, so a second call returns the same set
			// with the earlier lines still in it.
			FilterP8Objects(objects).EmptyIfNull().ForEach(Evaluate);
			AssignParentHarnessesToObjectLines();
			return _lines.Lines;
		}

		private void Evaluate(P8ObjectBase baseObject)
		{
			_switch.Evaluate(baseObject);
		}

		private IEnumerable<P8ObjectBase> FilterP8Objects(IEnumerable<P8ObjectBase> objectsToFilter)
		{
			// Functions with a parent are skipped here because ModelFunctionRelatedLines reaches
			// them through their parent's Children.
			return objectsToFilter.WhereNot((P8ObjectBase f) => (f as P8Objects.Function) != null && (f as P8Objects.Function).Parent != null);
		}

		private void FunctionHandler(P8Objects.Function function)
		{
			ModelFunctionRelatedLines(function);
		}

		private void ConnectionHandler(Connection connection)
		{
			ModelConnectionRelatedLines(connection);
		}

		private void CableConnectionHandler(CableConnection cableConnection)
		{
			ModelCableConnectionRelatedLines(cableConnection);
		}

		private BaseLine ModelFunctionRelatedLines(P8Objects.Function function)
		{
			if (function == null)
			{
				return null;
			}
			List<BaseLine> lines = new List<BaseLine>();
			// This is null for top-level functions, because the lookup returns null for a null
			// parent.
			BaseLine parentLine = TryGetExistingLine<ObjectLine>((P8Objects.Function)function.Parent);
			BaseLine baseLine = TryGetExistingLine<FunctionLine>(function);
			// When a line already exists or the function is a child function, the work ends here:
			// lines stays empty, and the method returns the existing line or null.
			if (baseLine == null && !function.IsChildFunction)
			{
				baseLine = FunctionImportTypeResolver(function, (P8Objects.Function f) => new CableLine(parentLine, null, f), (P8Objects.Function f) => new HarnessLine(null, f), (P8Objects.Function f) => new TerminalLine(parentLine, null, f), (P8Objects.Function f) => new FunctionLine(parentLine, null, f));
				// The line is registered before recursing, so each child function modeled below
				// finds it as its parent through the persistent-id index.
				_lines.Add(baseLine);
				lines.AddRange(function.Children.EmptyIfNull().Select(ModelFunctionRelatedLines).WhereNotNull());
				lines.AddRange(GetMainArticleLine(baseLine, function.MainArticle).Enumerate().WhereNotNull());
				// Functions other than terminal strips, harnesses, cables and undefined types get
				// one PinLine per PinID of each child. For example, two children with three pin
				// ids each give six pin lines.
				if (function.ImportType != ImportType.TerminalStrip && function.ImportType != ImportType.Harness && function.ImportType != ImportType.Cable && function.ImportType != ImportType.Undefined)
				{
					List<PinLine> pinLines = new List<PinLine>();
					foreach (P8Objects.Function child in function.Children)
					{
						pinLines.AddRange(GetPinLines(baseLine, child));
					}
					// This runs before the pins are registered, so accessory lines attached to the
					// pins are picked up through GetChildrenLines below.
					AssignAccessories(function, pinLines, lines, baseLine);
					// Pins are grouped under a PinParentLine that joins the function's children.
					// The pins themselves go into the store but not into lines, and their parent
					// moves from the function line to the group.
					PinParentLine pinParentLine = new PinParentLine(baseLine, pinLines);
					lines.Add(pinParentLine);
					pinLines.ForEach(delegate(PinLine p)
					{
						p.SetParentLine(pinParentLine);
					});
					_lines.AddRange(pinLines.Concat(pinLines.SelectMany((PinLine pl) => pl.GetChildrenLines())));
				}
				else
				{
					lines.AddRange(GetAccessoryLines(baseLine, function).WhereNotNull());
				}
				baseLine.SetChildrenLines(lines);
			}
			// Skips lines that are already registered, such as child function lines returned by
			// the recursion.
			_lines.AddRange(lines.Where((BaseLine line) => !_lines.Contains(line)));
			return baseLine;
		}

		private void AssignAccessories(P8Objects.Function parentFunction, List<PinLine> pinLines, List<BaseLine> subordinateLines, BaseLine parentLine)
		{
			// Keyed by article, so Dictionary.Add throws if the same article is reached twice
			// across the children and the function itself.
			Dictionary<P8Objects.Article, P8Objects.Function> functionsByArticle = new Dictionary<P8Objects.Article, P8Objects.Function>();
			foreach (P8Objects.Function childFunction in parentFunction.Children.Concat(parentFunction.Enumerate()))
			{
				foreach (P8Objects.Article article in childFunction.Articles.Where((P8Objects.Article art) => art.PartNumberType != PartAllocation.MainPart))
				{
					functionsByArticle.Add(article, childFunction);
				}
			}
			foreach (KeyValuePair<P8Objects.Article, P8Objects.Function> entry in functionsByArticle)
			{
				P8Objects.Article article = entry.Key;
				P8Objects.Function owningFunction = entry.Value;
				// Pin-specific accessories are attached to the pin line whose pin id string
				// matches the article's. With no match, the article falls through to the next
				// rule.
				if (article.HasPinIdGuid())
				{
					PinLine pinLine = pinLines.FirstOrDefault((PinLine pl) => pl.PinId.ToPinIdString() == article.GetPinId());
					if (pinLine != null)
					{
						AccessoryLineFactory.GetAccessoryLines(pinLine, article, (P8Objects.Function)pinLine.Function, AccessoryLineType.Pin).ForEach(delegate(AccessoryLine al)
						{
							pinLine.AddChildrenLine(al);
						});
						continue;
					}
				}
				// Articles of a pin-like function go under the pin line built for that function,
				// matched by persistent id. Otherwise the article becomes a basic accessory among
				// the parent's children.
				if (owningFunction.IsPinLike)
				{
					PinLine functionPinLine = pinLines.FirstOrDefault((PinLine pl) => (pl.Function.GetReference()?.PersistentId ?? "") == owningFunction.PersistentId);
					if (functionPinLine != null)
					{
						AccessoryLineFactory.GetAccessoryLines(functionPinLine, article, owningFunction, AccessoryLineType.Pin).ForEach(delegate(AccessoryLine al)
						{
							functionPinLine.AddChildrenLine(al);
						});
						continue;
					}
				}
				subordinateLines.AddRange(AccessoryLineFactory.GetAccessoryLines(parentLine, article, owningFunction, AccessoryLineType.Basic));
			}
		}

		private BaseLine ModelConnectionRelatedLines(Connection connection)
		{
			if (connection == null)
			{
				return null;
			}
			List<BaseLine> childrenLines = new List<BaseLine>();
			// An already registered connection line is reused, but its children are rebuilt and
			// added to the store on every call.
			ConnectionLine connectionLine = TryGetExistingLine<ConnectionLine>(connection);
			if (connectionLine == null)
			{
				connectionLine = new ConnectionLine(null, null, connection);
				_lines.Add(connectionLine);
			}
			childrenLines.AddRange(GetMainArticleLine(connectionLine, connection.MainArticle).Enumerate().WhereNotNull());
			childrenLines.AddRange(GetAccessoryLines(connectionLine, connection).WhereNotNull());
			connectionLine.SetChildrenLines(childrenLines);
			_lines.AddRange(childrenLines);
			return connectionLine;
		}

		private BaseLine ModelCableConnectionRelatedLines(CableConnection cableConnection)
		{
			if (cableConnection == null)
			{
				return null;
			}
			List<BaseLine> childrenLines = new List<BaseLine>();
			// If no line exists yet for the cable definition, it is modeled on demand, so a cable
			// connection can be evaluated before its cable. The result can still be null, for
			// example when the definition is a child function.
			P8Objects.Function cableDefinition = cableConnection.CableDefinition?.GetReference();
			BaseLine cableDefinitionLine = TryGetExistingLine<FunctionLine>(cableDefinition) ?? ModelFunctionRelatedLines(cableDefinition);
			ConnectionLine connectionLine = TryGetExistingLine<ConnectionLine>(cableConnection);
			if (connectionLine == null)
			{
				connectionLine = new ConnectionLine(cableDefinitionLine, null, cableConnection);
				_lines.Add(connectionLine);
			}
			// A connection line built earlier without a parent is adopted by the cable line once
			// that line exists.
			if (connectionLine.GetParentLine() == null && cableDefinitionLine != null)
			{
				connectionLine.SetParentLine(cableDefinitionLine);
			}
			// Compared by persistent id, so evaluating the same cable connection again doesn't add
			// it twice to the cable's children.
			if (cableDefinitionLine != null && cableDefinitionLine.GetChildrenLines().OfType<ConnectionLine>().All((ConnectionLine c) => c.PersistentId != connectionLine.PersistentId))
			{
				cableDefinitionLine.AddChildrenLine(connectionLine);
			}
			// Unlike plain connections, no main article line is built here.
			childrenLines.AddRange(GetAccessoryLines(connectionLine, cableConnection).WhereNotNull());
			connectionLine.SetChildrenLines(childrenLines);
			_lines.AddRange(childrenLines);
			return connectionLine;
		}

		private BaseLine GetMainArticleLine(BaseLine parentLine, P8Objects.Article mainArticle)
		{
			// Always returns a new line, even when mainArticle is null.
			return new MainArticleLine(parentLine, mainArticle);
		}

		private IEnumerable<PinLine> GetPinLines(BaseLine parentFunctionLine, P8Objects.Function originalObject)
		{
			if (originalObject == null)
			{
				yield break;
			}
			// Lazy iterator: one PinLine per entry in PinProperties, parented to the function line
			// until ModelFunctionRelatedLines moves it under a PinParentLine.
			for (int i = 0; i < originalObject.PinProperties.Count; i++)
			{
				Core.LibEntities.PinID pin = originalObject.PinProperties[i];
				yield return new PinLine(parentFunctionLine, null, originalObject, pin);
			}
		}

		private IEnumerable<ArticleLine> GetAccessoryLines(BaseLine parentLine, P8ObjectBase originalObject, AccessoryLineType accessoryLineType = AccessoryLineType.Basic)
		{
			if (originalObject.Articles == null)
			{
				return Enumerable.Empty<ArticleLine>();
			}
			// Main-part articles are excluded because the main article gets its own
			// MainArticleLine. Each remaining article can yield several lines from the factory.
			return from article in originalObject.Articles.EmptyIfNull().WhereNot((P8Objects.Article art) => art.PartNumberType == PartAllocation.MainPart)
				   from line in AccessoryLineFactory.GetAccessoryLines(parentLine, article, originalObject, accessoryLineType)
				   select line;
		}

		private T TryGetExistingLine<T>(P8ObjectBase dataObject) where T : ObjectLine
		{
			if (dataObject == null)
			{
				return default(T);
			}
			// Yields null for a null object, or when the line registered under that persistent id
			// isn't a T.
			return _lines.LinesWithPersistentId.GetValueRef(dataObject.PersistentId) as T;
		}

		private void AssignParentHarnessesToObjectLines()
		{
			// Snapshot taken once, so the harness search below doesn't re-run the query for every
			// line.
			IEnumerable<ObjectLine> objectLines = (from o in _lines.Lines.OfType<ObjectLine>()
											  where o.GetDataObject() != null
											  select o).ToList();
			IEnumerable<HarnessLine> harnessLines = objectLines.OfType<HarnessLine>().ToList();
			(from o in objectLines.Except(harnessLines)
			 where o.GetParentLine() == null
			 select new Tuple<ObjectLine, string>(o, (o.GetDataObject() as P8Objects.P8ObjectBase)?.HarnessName) into pair
			 where !pair.Item2.IsNullOrWhiteSpace()
			 select pair).ForEach(delegate (Tuple<ObjectLine, string> pair)
			 {
				 // Only root non-harness lines with a non-blank HarnessName are placed. For
				 // example, a root line whose object has HarnessName H1 goes under the harness
				 // line whose object's HarnessName is also H1, compared case-sensitively. With
				 // several matches the first in the set's order wins; with none, the line stays at
				 // the root.
				 HarnessLine harnessLine = harnessLines.FirstOrDefault((HarnessLine h) => (h.GetDataObject() as P8Objects.P8ObjectBase)?.HarnessName == pair.Item2);
				 if (harnessLine != null)
				 {
					 harnessLine.AddChildrenLine(pair.Item1);
					 pair.Item1.SetParentLine(harnessLine);
				 }
			 });
		}
	}
}
