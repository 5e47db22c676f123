/*
 * Validates user-chosen names: exact matches of built-in or reserved names are rejected, as is any
 * text containing a listed character. Matching is case-sensitive, so "a" passes while "A" and
 * "x-1" fail. IsStringReserved checks only the cut/fill names x1, x2, BANKETTE and CUT/FILL.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Profiler.Settings
{
    public class ForbiddenCharactersAndStrings
    {
        /// <summary>
        /// The literals mirror the BasicObjectsNames constants for points and base levellines.
        /// </summary>
        private static List<string> forbiddenStrings = new List<string>()
        { "A", "R", "L", "GroundLevel", "CrownOfTheRoad", "HumusLine", BasicObjectsNames.DefaultLAName, BasicObjectsNames.DefaultRAName, BasicObjectsNames.Default };

        /// <summary>
        /// Includes the side prefix characters '-', '+' and '#'.
        /// </summary>
        private static List<char> forbiddenCharacters = new List<char>()
        { '<', '>', '&', '-', '+', '#', '"', '|' };

        private static List<string> reservedStrings = new List<string>()
        { BasicObjectsNames.CutAndFillPoint1, BasicObjectsNames.CutAndFillPoint2, 
        BasicObjectsNames.CutAndFillConditionForP1, BasicObjectsNames.CutAndFillCondition,
        };

        public static bool IsStringForbidden(string text)
        {
            foreach (string s in forbiddenStrings)
                if(s == text)
                    return true;
            foreach(char c in forbiddenCharacters)
            {
                if(text.Contains(c))
                    return true;
            }

            foreach (string s in reservedStrings)
                if (s == text)
                    return true;
            return false;
        }

        public static bool IsStringReserved(string text)
        {
            foreach (string s in reservedStrings)
                if (s == text)
                    return true;
            return false;
        }
    }
}
