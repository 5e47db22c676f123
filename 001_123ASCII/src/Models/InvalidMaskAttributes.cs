/*
 * Collects invalid attribute names by group name and then by block name, creating each level on
 * first use so callers can add without checking first. Repeated attributes are stored once per
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace _123ASCII.Models;

internal class InvalidMaskAttributes
{
    /// <summary>
    /// A group created by Add(groupName) but given no block entries still counts as valid.
    /// </summary>
    public bool IsAllValid => !Groups.Any(x => x.Value.BlockAttributes.Any());

    public InvalidGroupAttribute Add(string groupName)
    {
        if (!Groups.ContainsKey(groupName))
        {
            Groups[groupName] = new InvalidGroupAttribute();
        }

        return Groups[groupName];
    }

    //Key: group name.
    public Dictionary<string, InvalidGroupAttribute> Groups = new();

    public class InvalidGroupAttribute
    {
        public void Add(string blockName, string attribute)
        {
            if (!BlockAttributes.ContainsKey(blockName))
            {
                BlockAttributes[blockName] = new HashSet<string>();
            }

            var block = BlockAttributes[blockName];
            if(!block.Contains(attribute))
            {
                block.Add(attribute);
            }
        }

        //Value - Key: Block name, Value: invalid attributes name.
        public Dictionary<string, HashSet<string>> BlockAttributes = new();

    }
}
