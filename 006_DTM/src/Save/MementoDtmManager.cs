/*
 * Turns a list of saved DTM objects and the active DTM name into one string in Data, and back
 * again. ConvertToString asks each object to write its own Data and joins them with the array
 * divider. The active name follows after the field divider. ConvertFromString rebuilds new objects
 * from those pieces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DTM.Save
{
    public class MementoDtmManager
    {
        const string _fieldDevider = "@(^)F@(^)";
        const string _arrayDevider = "@$&^A@$&^";

        public string Data;
        StringBuilder _sb;

        public List<MementoDtmObject> MementoObjectList;

        public string ActiveDtmName;

        public void ConvertToString()
        {
            _sb = new StringBuilder();

            foreach (var item in MementoObjectList)
            {
                // Each item rebuilds its Data here, so the text always matches its current state.
                item.ConvertToString();
                _sb.Append(item.Data);
                _sb.Append(_arrayDevider);
            }

            _sb.Append(_fieldDevider);
            _sb.Append(ActiveDtmName);

            Data = _sb.ToString();
        }

        public void ConvertFromString()
        {
            MementoObjectList = new List<MementoDtmObject>();
            // Layout is "obj1<array>obj2<array>...<field>ActiveName". Empty parts are kept so the
            // list and the active name always stay in their own positions.
            var split1 = Data.Split(new string[] { _fieldDevider }, StringSplitOptions.None);
            // RemoveEmptyEntries drops the empty piece after the trailing divider, so an empty
            // list loads as no objects.
            var array = split1[0].Split(new string[] { _arrayDevider }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in array)
            {
                MementoDtmObject dtmObject = new MementoDtmObject();
                dtmObject.Data = item;
                dtmObject.ConvertFromString();
                MementoObjectList.Add(dtmObject);
            }
            // Needs the field divider in Data; without it split1 has one element and this index
            // throws.
            ActiveDtmName = split1[1];
        }
    }
}
