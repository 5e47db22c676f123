/*
 * Holds the grouped blocks with their numbering order, and builds successive names from the
 * model's name parts. BlockNameBuilder keeps a running number that Reset sets to the ID part's
 * start index and that each GetNextName advances by the model's step.
 */
using System.Collections.Generic;
using System.Linq;
using SewageCommands.ShaftRename.Views;

namespace SewageCommands.ShaftRename
{
    public class BlocksCollection
    {
        public List<string> OrdererBlockNames { get; set; }
        public Dictionary<string, List<Teigha.DatabaseServices.ObjectId>>? BlocksGroups { get; set; }
    }
    internal class BlockNameBuilder
    {
        int currentId = 0;

        ShaftNameModel source { get; }
        public BlockNameBuilder(ShaftNameModel  source)
        {
            this.source = source;
            Reset();
        }

        public string GetNextName()
        {
            string nextId = currentId.ToString();
            // PadLeft never shortens, so with 2 digits the number 123 stays "123".
            if (source.UsePadding)
            {
                int maxLength = source.DigitsNr;
                nextId = nextId.PadLeft(maxLength, '0');
            }

            var name = "";
            foreach (var p in source.NameParts)
            {
                // The ID part is always inserted, whatever its Include flag; other parts only when
                // included.
                if (p is NamePartId)
                    name += nextId;
                else if(p.Include)
                    name += p.Value;
            }
            // Example with default order, start 0, step 10, padding to 3 digits and empty prefix
            // and suffix: "RSH000", then "RSH010".
            currentId += source.Step;
            return name;
        }

        public void Reset()
        {
            var idPart = source.NameParts.First(x => x is NamePartId) as NamePartId;
            currentId = idPart?.StartIndex ?? 0;
        }
    }
}
