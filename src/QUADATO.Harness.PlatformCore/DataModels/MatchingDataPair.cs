/*
 * Pairs an old line with a new line, naming the two tuple items.
 */
using System;

namespace QUADATO.Harness.PlatformCore.DataModels
{
    public class MatchingDataPair : Tuple<BaseLine, BaseLine>
    {
        public MatchingDataPair(BaseLine oldLine, BaseLine newLine) : base(oldLine, newLine)
        {}

        public BaseLine OldLine => Item1;

        public BaseLine NewLine => Item2;
    }
}
