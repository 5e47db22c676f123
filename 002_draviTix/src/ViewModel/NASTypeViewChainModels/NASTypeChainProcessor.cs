/*
 * Builds per-type chain rows from loaded connection chains. Chains are grouped by the definition
 * name id of their node. Within a group, input chains and output chains are merged, so a chain
 * that extends an existing row lengthens that row instead of adding one. Input chains are compared
 * and extended from their last element, output chains from their first. Empty rows are dropped.
 * Every input row is then padded with nulls at the front and every output row at the end, so that
 * all input rows, and all output rows, share one length across all groups.
 */
using _draviTix.Models.NAS.Models.Core;
using _draviTix.ViewModel.ConnectionChainModels;
using _draviTix.ViewModel.NASConnectionModels;

namespace _draviTix.ViewModel.NASTypeViewChainModels
{
    internal class NASTypeChainProcessor
    {
        /// <summary>
        /// Input compares chains from their last element, Output from their first.
        /// </summary>
        private enum MatchDirection
        {
            Input,
            Output
        }

        /// <summary>
        /// Outcome of CheckMatch, seen from its source argument: SourceContainsTarget means the
        /// source is longer and the target matches its aligned end; TargetContainsSource means the
        /// reverse.
        /// </summary>
        private enum MatchSequenceResult
        {
            NoMatch,
            Match,
            SourceContainsTarget,
            TargetContainsSource
        }

        public static List<NASTypeGroupChainViewModel> Process(LoadedNASConnectionChains chains)
        {

            // Nodes without a definition share the "[none]" group, as in NASItemConverter.
            var groups = chains.Chains.Values.GroupBy(x => x.Node.Definition?.Name.Id ?? "[none]").ToList();

            var chainModels = new List<NASTypeGroupChainViewModel>();

            foreach (var group in groups)
            {
                var items = ProcessGroup(group.Key, group);
                // Merged rows that ended up empty are left out, and each row is copied into its
                // own list, so the padding below changes only the result.
                chainModels.Add(new NASTypeGroupChainViewModel()
                {
                    GroupName = group.Key, 
                    Inputs = items.InputGroups.Where(x=>x.Any()).Select(x => new GroupItemViewModel() { Items = x.ToList() }).ToList(),
                    Outputs = items.OutputGroups.Where(x => x.Any()).Select(x => new GroupItemViewModel() { Items = x.ToList() }).ToList()
                });
            }
            
            //Find max count for that group (separated by input / output), then append items to each chain, else NULL items.
            int maxInput = chainModels.Select(x => x.Inputs?.Any() == true ? x.Inputs.Max(y => y.Items.Count) : 0).DefaultIfEmpty(0).Max();
            // An empty loaded set gives zero; groups without inputs or outputs count as zero.
            int maxOutput = chainModels.Select(x => x.Outputs?.Any() == true ? x.Outputs.Max(y => y.Items.Count) : 0).DefaultIfEmpty(0).Max();

            //Loop through each chain and insert to balance lists out.
            foreach (var chain in chainModels)
            {
                // Padding inputs at the front keeps them aligned at their last element, and
                // padding outputs at the end keeps them aligned at their first. Example: with
                // maxInput 3, input row [a, b] becomes [null, a, b]; with maxOutput 3, output row
                // [x] becomes [x, null, null].
                if (chain.Inputs != null)
                {
                    foreach (var input in chain.Inputs)
                    {
                        while (input.Items.Count < maxInput)
                            input.Items.Insert(0, null);
                    }
                }
                if (chain.Outputs != null)
                {
                    foreach (var output in chain.Outputs)
                    {
                        while (output.Items.Count < maxOutput)
                            output.Items.Add(null);
                    }
                }
            }
            return chainModels;
        }

        private class GroupResult
        {
            public string GroupName { get; set; }
            public List<List<NASItemNode>> InputGroups { get; set; }
            public List<List<NASItemNode>> OutputGroups { get; set; }
        }

        /// <summary>
        /// Merges chains one by one into a growing list of rows per direction, so the result
        /// depends on arrival order: a chain only merges into rows already present.
        /// </summary>
        private static GroupResult ProcessGroup(string groupName, IEnumerable<NASItemChain> items)
        {
            var groupedInputChains = new List<List<NASItemNode>>();
            var groupedOutputChains = new List<List<NASItemNode>>();

            foreach (var item in items)
            {
                foreach (var inputChain in item.InputChains)
                {
                    bool noMatch = true;
                    foreach (var groupedChain in groupedInputChains)
                    {
                        // The new chain is the source and the existing row is the target, aligned
                        // at their last element. A new chain that equals or is shorter than a
                        // row's matching end is absorbed without change.
                        var compareInput = CheckMatch(inputChain.Elements, groupedChain, MatchDirection.Input,
                            x => x.Definition?.Name.Id);

                        if (compareInput == MatchSequenceResult.NoMatch)
                            continue;

                        noMatch = false;

                        switch (compareInput)
                        {
                            // The new chain is longer and ends with the whole row, so its missing
                            // leading elements go in at the front. Example: row [c, d] and chain
                            // [a, b, c, d]; j starts at 2 and inserts b, then a, giving [a, b, c,
                            // d]. j starts from the row's length before any insert, so growing the
                            // row does not shift the range.
                            case MatchSequenceResult.SourceContainsTarget:
                                //INSERT FRONT IF IS INPUT
                                for (int j = groupedChain.Count; j < inputChain.Elements.Count; j++)
                                    groupedChain.Insert(0, inputChain.Elements[inputChain.Elements.Count - 1 - j]);
                                break;
                            case MatchSequenceResult.TargetContainsSource:
                                break;
                            case MatchSequenceResult.Match:
                                break;
                        }
                        // Only the first matching row takes the chain.
                        break;
                    }

                    if (noMatch)
                    {
                        // A copy is stored so that later front inserts do not alter the chain's
                        // own Elements list.
                        groupedInputChains.Add(inputChain.Elements.ToList());
                    }

                    
                }

                foreach (var outputChain in item.OutputChains)
                {
                    bool noMatch = true;
                    // Here the row is the source and the new chain the target, aligned at their
                    // first element. This loop has no break, so each matching row is examined and
                    // extended, not only the first.
                    foreach (var groupedChain in groupedOutputChains)
                    {
                        var compareOutput = CheckMatch(groupedChain, outputChain.Elements, MatchDirection.Output,
                            x => x.Definition?.Name.Id);
                        if (compareOutput == MatchSequenceResult.NoMatch)
                            continue;

                        noMatch = false;

                        switch (compareOutput)
                        {
                            case MatchSequenceResult.SourceContainsTarget:
                                break;
                            // The new chain starts with the whole row, so its remaining elements
                            // are appended. Example: row [x, y] and chain [x, y, z] appends z.
                            case MatchSequenceResult.TargetContainsSource:
                                for (int j = groupedChain.Count; j < outputChain.Elements.Count; j++)
                                    groupedChain.Add(outputChain.Elements[j]);
                                break;
                            case MatchSequenceResult.Match:
                                break;
                        }
                    }

                    if (noMatch)
                    {
                        groupedOutputChains.Add(outputChain.Elements.ToList());
                    }
                }
            }

            return new GroupResult()
            {
                GroupName = groupName,
                InputGroups = groupedInputChains,
                OutputGroups = groupedOutputChains
            };

        }

        /// <summary>
        /// Walks target positions from the aligned end and returns at the first differing name id.
        /// It returns TargetContainsSource when the source runs out first and Match when both end
        /// together; outlasting the whole target means the source is longer. Nodes without a
        /// definition yield null and so match each other, and an empty target returns
        /// SourceContainsTarget at once. Example with Input: source [a, b, c] and target [b, c]
        /// compare c with c, then b with b, and end as SourceContainsTarget.
        /// </summary>
        private static MatchSequenceResult CheckMatch(List<NASItemNode> sourceChain, List<NASItemNode> targetChain, MatchDirection direction, Func<NASItemNode, string?> compareValue)
        {
            for (int i = 0; i < targetChain.Count; i++)
            {
                int sourceIndex = i;
                int targetIndex = i;

                if (direction == MatchDirection.Input)
                {
                    sourceIndex = sourceChain.Count - i - 1;
                    targetIndex = targetChain.Count - i - 1;
                }
                //Count of target is larger than count of source.
                if (i >= sourceChain.Count)
                    return MatchSequenceResult.TargetContainsSource;

                var source = sourceChain[sourceIndex];
                var target = targetChain[targetIndex];

                //Direct comparison
                if (compareValue.Invoke(source) != compareValue.Invoke(target))
                    return MatchSequenceResult.NoMatch;

                //All ends match
                if (i + 1 == targetChain.Count && i + 1 == sourceChain.Count)
                    return MatchSequenceResult.Match;
            }

            return MatchSequenceResult.SourceContainsTarget;
        }
    }
}
