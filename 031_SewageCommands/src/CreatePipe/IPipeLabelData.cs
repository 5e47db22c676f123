/*
 * Contract for label data that yields its texts as SingleText items.
 */
using SewageCommands.CreatePipe.PipeLabelDatas;
using System.Collections.Generic;

namespace SewageCommands.CreatePipe;
internal interface IPipeLabelData
{
    IEnumerable<SingleText> GetTexts();
}
