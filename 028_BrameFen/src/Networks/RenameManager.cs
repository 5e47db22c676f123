/*
 * Renames shafts, main pipes and side connection pipes along a network's main path. Rename builds
 * one RenameItem per main-path element with its side pipes sorted by position. It then checks the
 * Z values of the first main-path pipe to decide whether to walk the items forward or backward.
 * Each pass of a walk handles a shaft and its neighbouring pipe: the pipe gets the shaft's new
 * name, and both items' side pipes get that name plus a running suffix. RenameModel flags decide
 * which of the three kinds actually get renamed.
 */
using BrameFen.Networks;
using BrameFen.SewageElements;
using BrameFen.Views.KSoptModels;

namespace BrameFen.Networks
{
    /// <summary>
    /// Maps a shaft's current name to its new one; Rename indexes these by CurrentName, so elements
    /// missing from the list keep their names.
    /// </summary>
    internal class RenamedShaft
    {
        public string CurrentName { get; }
        public string NewName { get; }
        public RenamedShaft(string currentName, string newName)
        {
            CurrentName = currentName;
            NewName = newName;
        }
    }

    internal class RenameManager
    {
        /// <summary>
        /// Holds one main-path element plus the side pipes that are numbered after it, already
        /// sorted by connection distance.
        /// </summary>
        private class RenameItem
        {
            public SewageElement Element { get; }
            public List<SewageElement> Connections { get; } = new List<SewageElement>();
            public RenameItem(SewageElement element)
            {
                Element = element;
            }
        }

        public static void Rename(SewageNetwork network, List<RenamedShaft> orderedShafts, RenameModel renameParams)
        {
            // ToDictionary throws ArgumentException if two entries share a CurrentName.
            var names = orderedShafts.ToDictionary(x => x.CurrentName, y => y);

            var mainPath = network.GetMainPathElements().ToList();
            // Indexes match mainPath; elements that are neither Shaft nor Pipe leave a null slot.
            var renamedItems = new RenameItem[mainPath.Count];

            for (int i = 0; i < mainPath.Count; i++)
            {
                var element = mainPath[i];

                if (element is Shaft shaft)
                {
                    var x = new RenameItem(shaft);
                    var inputPipes = network.GetInputPipes(shaft);
                    // Input pipes are sorted by ascending Distance2d of their connection position,
                    // so nearer ones get lower suffix numbers.
                    x.Connections.AddRange(inputPipes
                        .Select(inPipe => new
                        {
                            Position = network.GetConnectionPosition(inPipe.Id).Distance2d,
                            Item = inPipe
                        })
                        .OrderBy(x => x.Position)
                        .Select(x => x.Item));

                    renamedItems[i] = x;
                }
                else if (element is Pipe pipe)
                {
                    var x = new RenameItem(pipe);
                    var connections = network.GetConnectionPipes(pipe);
                    x.Connections.AddRange(connections
                        .Select(pipe => new
                        {
                            Position = network.GetConnectionPosition(pipe.Id).Distance2d,
                            Item = pipe
                        })
                        .OrderBy(x => x.Position)
                        .Select(x => x.Item));
                    renamedItems[i] = x;
                }
            }


            // Relies on the path alternating shaft, pipe, shaft, with index 1 a pipe; a shorter
            // path or another type there throws.
            var mainPathPipe0 = (Pipe)renamedItems[1].Element;
            //if upstream start increasing shaft names, otherwise reverse
            if (mainPathPipe0.Start.Z < mainPathPipe0.End.Z)
            {
                renameUpstream(renamedItems, names, renameParams);
            }
            else
            {
                renameDownstream(renamedItems, names, renameParams);
            }

        }

        private static void renameDownstream(RenameItem[] items, Dictionary<string, RenamedShaft> names, RenameModel renameParams)
        {
            for (int i = 0; i < items.Length; i++)
            {
                var item = items[i];

                // Numbering restarts at 1 for each shaft-and-pipe pair and runs on through both
                // items' connections: a shaft renamed A with two input pipes gives A_1 and A_2,
                // and the next pipe's one connection becomes A_3.
                var conOrder = 1;

                var curName = item.Element.Name;

                var newName = curName;
                if (names.ContainsKey(curName))
                    newName = names[item.Element.Name].NewName;

                if (renameParams.RenameShafts)
                    item.Element.Name = newName;

                if (renameParams.RenameConnections)
                {
                    foreach (var connection in item.Connections)
                    {
                        connection.Name = $"{newName}_{conOrder++}";
                    }
                }

                // Together with the loop's own increment this steps two items per pass, so the
                // shaft at even index i is paired with the pipe at i + 1, which takes the shaft's
                // new name.
                i++;
                if (i >= items.Length)
                    break;
                item = items[i];


                if (renameParams.RenamePipes)
                    item.Element.Name = newName;

                if (renameParams.RenameConnections)
                {
                    foreach (var connection in item.Connections)
                    {
                        connection.Name = $"{newName}_{conOrder++}";
                    }
                }
            }
        }

        private static void renameUpstream(RenameItem[] items, Dictionary<string, RenamedShaft> names, RenameModel renameParams)
        {
            // Walks from the last item backward, pairing the shaft at index i with the pipe at i -
            // 1.
            for (int i = items.Length - 1; i >= 0; i--)
            {
                var item = items[i];

                var conOrder = 1;

                var curName = item.Element.Name;

                var newName = curName;
                if (names.ContainsKey(curName))
                    newName = names[item.Element.Name].NewName;

                if (renameParams.RenameShafts)
                    item.Element.Name = newName;   // Shaft

                if (renameParams.RenameConnections)
                {
                    foreach (var connection in item.Connections)
                    {
                        connection.Name = $"{newName}_{conOrder++}";
                    }
                }

                i--;
                // On five items (S P S P S) the passes handle 4 and 3, then 2 and 1, then 0, where
                // the decrement to -1 ends the loop.
                if (i <= 0)
                    break;

                item = items[i];
                if (renameParams.RenamePipes)
                    item.Element.Name = newName;   // Pipe

                if (renameParams.RenameConnections)
                {
                    foreach (var connection in item.Connections)
                    {
                        connection.Name = $"{newName}_{conOrder++}";
                    }
                }
            }
        }

    }
}
