using BrameFen.Networks;
using BrameFen.SewageElements;

namespace BrameFen.Controllers
{
    /// <summary>
    /// 连接管道名称与起始井编号自动刷新器。
    ///
    /// 约定命名格式：MAIN-ART-NN
    ///    - MAIN: 外层排水管/井的完整名字
    ///    - ART:  连接井（ConnectionStartShaft）类型编码
    ///    - NN:   数字编号
    ///
    /// 规则：
    /// 1. 用户手动输入（非严格匹配或数字字段不可解析）的名字保持原样，不做统一。
    /// 2. 自动生成 / 可解析的名字会统一为新格式。
    /// 3. 新编号从 1 开始，取第一个未被占用的编号（填补空缺）。
    /// </summary>
    internal class ConnectionNameManager
    {
        private class ConnectionItem
        {
            public ConnectionStartShaft StartShaft { get; set; }
            public Pipe Pipe { get; set; }
            public NameSegments StartShaftName { get; set; }
            public NameSegments PipeName { get; set; }
        }

        /// <summary>
        /// Holds a main element together with its connection items; the constructor leaves the item
        /// list empty.
        /// </summary>
        private class ElementItem
        {
            public ISewageElement MainElement { get; set; }
            public List<ConnectionItem> Items { get; } = new();

            public ElementItem(ISewageElement mainElement)
            {
                MainElement = mainElement;
            }
        }

        /// <summary>
        /// 名字解析结构。
        /// </summary>
        private class NameSegments
        {

            /// <summary>
            /// -1 means "no number"; IsIndexSet treats any value of 0 or more as set.
            /// </summary>
            private int index = -1;

            /// <summary>
            /// 是否可自动接管（格式与枚举匹配且 index 可解析）。
            /// 不是的话，自动生成名字模式不会修改该名字。
            /// </summary>
            public bool IsAutoGenerate { get; set; }
            public string? MainName { get; set; }
            public string? ShaftArt { get; set; }

            public int Index
            {
                get => index;
                set => index = value;
            }

            public bool IsIndexSet => this.Index >= 0;

            /// <summary>
            /// 解析格式名。
            /// </summary>
            public static NameSegments? TryParse(string? name)
            {
                if (string.IsNullOrEmpty(name))
                {
                    return null;
                }

                // Empty parts are dropped, so "A--B-3" still yields three parts, while a main name
                // that itself contains '-' yields more than three and is kept as manual.
                var seg = name.Split('-')
                              .Select(x => x.Trim())
                              .Where(x => !string.IsNullOrEmpty(x))
                              .ToArray();

                if (seg.Length != 3)
                {
                    // 不是设计的那种格式。
                    return new NameSegments() { IsAutoGenerate = false };
                }

                // The middle part must equal the Code of one of the ConnectionStartShaftOptions
                // entries.
                if (ConnectionStartShaftOptions.Options.All(x => x.Code != seg[1]))
                {
                    // 给定的井编号不是期待的格式。
                    return new NameSegments() { IsAutoGenerate = false };
                }

                if (!int.TryParse(seg[2], out int index))
                {
                    return new NameSegments() { IsAutoGenerate = false };
                }

                return new NameSegments()
                {
                    IsAutoGenerate = true,
                    MainName = seg[0],
                    ShaftArt = seg[1],
                    Index = int.Parse(seg[2]),
                };
            }

            public string FormatName()
            {
                // Example: MainName "W1", ShaftArt "X" and Index 2 give "W1-X-2".
                return $"{this.MainName}-{this.ShaftArt}-{this.Index}";
            }
        }

        /// <summary>
        /// Returns the smallest number from 1 upward that no numbered segment uses; unnumbered
        /// segments are ignored. Example: used {1, 2, 4} gives 3, and nothing used gives 1.
        /// </summary>
        private static int GetNextIndex(IEnumerable<NameSegments> names)
        {
            int index = 1;
            var set = names.Where(x => x.IsIndexSet).Select(x => x.Index).ToHashSet();
            while (true)
            {
                if (set.Contains(index))
                {
                    index += 1;
                    continue;
                }
                break;
            }
            return index;
        }

        public void RefreshName(ISewageNetwork network, ISewageElement? element)
        {
            if (element == null)
            {
                return;
            }

            List<Pipe>? pipes = null;
            // Element types other than Pipe and Shaft leave pipes null, and the method returns
            // without renaming anything.
            if (element is Pipe pipe)
            {
                pipes = network.GetConnectionPipes(pipe).ToList();
            }
            else if (element is Shaft shaft)
            {
                pipes = network.GetInputPipes(shaft).ToList();
            }

            if (pipes is null or { Count: 0 })
            {
                return;
            }

            var list = pipes.Select(x => new ConnectionItem()
            {
                Pipe = x,
                StartShaft = network.GetConnectionStartShaft(x),
            })
            .Select(x =>
            {
                x.PipeName = NameSegments.TryParse(x.Pipe.Name) ?? new NameSegments() { IsAutoGenerate = true };
                x.StartShaftName = NameSegments.TryParse(x.StartShaft.Name) ?? new NameSegments() { IsAutoGenerate = true };
                return x;
            })
            .ToList();

            // Refers to the same segment objects as list, so numbers assigned while looping are
            // seen by idxTest and GetNextIndex for the pairs that follow.
            var allNames = list.SelectMany(x => new NameSegments[] { x.PipeName, x.StartShaftName }).ToList();

            var idxTest = (int index) =>
            {
                return allNames.Where(x => x.IsAutoGenerate && x.IsIndexSet).All(x => x.Index == index);
            };

            foreach (var item in list)
            {
                // A pair whose two names are both manual is skipped and keeps both names
                // unchanged.
                if (!item.PipeName.IsAutoGenerate && !item.StartShaftName.IsAutoGenerate)
                {
                    continue;
                }

                // If any existing number of this pair fails idxTest, the old numbers are kept;
                // only the main name and type code are refreshed below.
                bool isSucceed = true;
                if (item.PipeName.IsIndexSet)
                {
                    if (!idxTest(item.PipeName.Index))
                    {
                        isSucceed = false;
                    }
                }
                if (item.StartShaftName.IsIndexSet)
                {
                    if (!idxTest(item.StartShaftName.Index))
                    {
                        isSucceed = false;
                    }
                }

                // Example: one pipe with an empty name whose shaft is "M1-X-3", X being a valid
                // code. The 3 passes idxTest, no other segments remain, so GetNextIndex gives 1
                // and both names become the element's name, then "-X-1".
                if (isSucceed)
                {
                    // The new number is computed against all names except the item's own
                    // current numbers.
                    int newIndex = GetNextIndex(allNames.Where(x => x != item.PipeName && x != item.StartShaftName));

                    // Manual segments of the pair are not renumbered.
                    if (item.PipeName.IsAutoGenerate)
                    {
                        item.PipeName.Index = newIndex;
                    }
                    if (item.StartShaftName.IsAutoGenerate)
                    {
                        item.StartShaftName.Index = newIndex;
                    }
                }

                item.PipeName.MainName = element.Name;
                item.PipeName.ShaftArt = item.StartShaft.ShaftKind.Code;
                item.StartShaftName.MainName = element.Name;
                item.StartShaftName.ShaftArt = item.StartShaft.ShaftKind.Code;

                if (item.PipeName.IsAutoGenerate)
                {
                    var name = item.PipeName.FormatName();
                    if (item.Pipe.Name != name) item.Pipe.Name = name;
                }
                if (item.StartShaftName.IsAutoGenerate)
                {
                    var name = item.StartShaftName.FormatName();
                    if (item.StartShaft.Name != name)
                    {
                        item.StartShaft.Name = name;
                    }
                }
            }
        }

        public void RefreshNames(ISewageNetwork network)
        {
            // Any null element, or one that is neither Pipe nor Shaft, is passed over by
            // RefreshName without changes.
            var elements = network.GetMainPathElements();
            foreach (var element in elements)
            {
                RefreshName(network, element);
            }
        }
    }
}
