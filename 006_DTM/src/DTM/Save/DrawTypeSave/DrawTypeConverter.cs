/*
 * Serializes the set of drawing entities that belong to a DTM memento into one text string, and
 * restores that set from the string. ConvertToString writes one entry per draw type: Isolines
 * always, plus the memento's own draw type. Each entry is a two-digit type code, a '|' and a
 * payload of handles. ConvertFromString splits the entries back apart and passes each payload to
 * the matching parser, which overwrites the memento's fields. The payload layout for each draw
 * type must match between ConvertDrawnHandlesToString and ConvertDrawnHandlesFromString, and None,
 * ConvexHull and Grid write and read nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Teigha.DatabaseServices;

namespace DTM.DTM.Save.DrawTypeSave
{
    internal class DrawTypeConverter
    {
        /// <summary>
        /// DS separates draw-type entries, I2 separates items within one payload, and KV separates
        /// a key from its value inside one dictionary item.
        /// </summary>
        const string _drawTypeTypeSplitter = "&*TS*&";
        const string _drawTypeDataSplitter = "&*DS*&";
        const string _drawTypeSingleItemSplitter = "&*I2*&";
        const string _drawTypeKeyValueSplitter = "&*KV*&";

        public static string ConvertToString(global::DTM.Save.MementoDtmObject memento, StringBuilder sb)
        {
            // Distinct drops the duplicate when the memento's type is itself Isolines, so only one
            // entry is written instead of two.
            var drawTypes = new[] { DrawType.Isolines, memento.DrawTypeValue }.Distinct().ToArray();
            for (int i = 0; i < drawTypes.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(_drawTypeDataSplitter);
                }

                var drawType = drawTypes[i];
                // The code is zero-padded to two digits, so 5 becomes "05|". The reader takes
                // exactly two characters, so codes must stay within 0 to 99.
                sb.Append($"{(int)drawType:00}|");

                ConvertDrawnHandlesToString(drawType, memento, sb);
            }

            // Returns the whole builder, so any text that was already in sb when this was called
            // is part of the result.
            return sb.ToString();
        }

        static void ConvertDrawnHandlesToString(DrawType drawType, global::DTM.Save.MementoDtmObject dtm, StringBuilder sb)
        {
            switch (drawType)
            {
                case DrawType.None:
                    break;
                case DrawType.Lines:
                    // A null collection writes an empty payload, which reads back as an empty
                    // collection rather than null.
                    if (dtm.DrawnEntitiesLines is null) break;
                    DictionaryToString(dtm.DrawnEntitiesLines, sb);
                    break;
                case DrawType.Faces:
                case DrawType.PolyFaceMesh:
                    if (dtm.DrawnEntities is null) break;
                    DictionaryToString(dtm.DrawnEntities, sb);
                    break;
                case DrawType.SubDMesh:
                    // Writes a single handle value with no separators.
                    sb.Append(dtm.DMeshHandle);
                    break;
                case DrawType.ConvexHull:
                    break;
                case DrawType.Grid:
                    break;
                case DrawType.Isolines:
                    if (dtm.IsolinesHandleList is null) break;
                    for (int i = 0; i < dtm.IsolinesHandleList.Count; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append(_drawTypeSingleItemSplitter);
                        }

                        long handle = dtm.IsolinesHandleList[i];
                        sb.Append(handle);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes each item as key, KV marker, value, and joins the items with the I2 marker, in
        /// the dictionary's enumeration order.
        /// </summary>
        private static void DictionaryToString<T, Q> (Dictionary<T, Q> handles, StringBuilder sb)
        {
            for(int i = 0; i < handles.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(_drawTypeSingleItemSplitter);
                }

                var kv = handles.ElementAt(i);
                sb.Append(kv.Key);
                sb.Append(_drawTypeKeyValueSplitter);
                sb.Append(kv.Value);
            }
        }

        public static void ConvertFromString(global::DTM.Save.MementoDtmObject memento, string data)
        {
            var data2 = data.Split(new[] { _drawTypeDataSplitter }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var data3 in data2)
            {
                //XX|yyyy
                DrawType drawType = (DrawType)int.Parse(data3.Substring(0, 2));
                // Skips the two code characters and the '|'; an entry shorter than three
                // characters throws here.
                var handles = data3.Substring(3);

                ConvertDrawnHandlesFromString(drawType, handles, memento);
            }
        }

        static void ConvertDrawnHandlesFromString(DrawType drawType, string s, global::DTM.Save.MementoDtmObject dtm)
        {
            switch (drawType)
            {
                case DrawType.None:
                    break;
                case DrawType.Lines:
                    // Lines uses long keys with int values, while Faces and PolyFaceMesh use int
                    // keys with long values, matching the types they were written from.
                    dtm.DrawnEntitiesLines = DictionaryToString<long, int>(s);
                    break;
                case DrawType.Faces:
                case DrawType.PolyFaceMesh:
                    dtm.DrawnEntities = DictionaryToString<int, long>(s);
                    break;
                case DrawType.SubDMesh:
                    // An empty payload makes long.Parse throw here.
                    dtm.DMeshHandle = long.Parse(s);
                    break;
                case DrawType.ConvexHull:
                    break;
                case DrawType.Grid:
                    break;
                case DrawType.Isolines:
                    // The list is replaced rather than appended to, and an empty payload leaves it
                    // empty.
                    dtm.IsolinesHandleList = new List<long>();
                    var handles = s.Split(new[] { _drawTypeSingleItemSplitter }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var handle in handles)
                    {
                        long handl = long.Parse(handle);
                        dtm.IsolinesHandleList.Add(handl);
                    }
                    break;
            }
        }

        private static Dictionary<T, Q> DictionaryToString<T, Q>(string data)
        {
            var keyValues = data.Split(new[] { _drawTypeSingleItemSplitter }, StringSplitOptions.RemoveEmptyEntries) ;
            var dict = new Dictionary<T, Q>();
            foreach(var keyValue in keyValues)
            {
                // If a key or value text is empty, RemoveEmptyEntries drops that part and kv[1]
                // then throws. A repeated key makes dict.Add throw.
                var kv = keyValue.Split(new[] { _drawTypeKeyValueSplitter }, StringSplitOptions.RemoveEmptyEntries);
                T key = (T)Convert.ChangeType(kv[0], typeof(T));
                Q value = (Q)Convert.ChangeType(kv[1], typeof(Q));
                dict.Add(key, value);
            }

            return dict;
        }
    }
}
