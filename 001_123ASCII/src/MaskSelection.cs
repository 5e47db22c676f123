/*
 * Models a mask: which columns give X, Y and Z, which block and layer to use, and which block
 * attributes take their values from columns or fixed text. MaskController holds either one
 * SingleGroup or, when rows are grouped by a column's values, a list of Group objects, each with
 * its own block, layer and attributes; GroupBlock decides which one GetCurrentGroup returns.
 * Multiple groups are built as copies of SingleGroup, and each rebuild also resets the layer map
 * in LineConnectionSettings. Most editing methods act on the current group and its current
 * attribute, so callers must select those first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace _123ASCII
{
    public class DecimalItem
    {
        public string Name { get; set; }
        public int Value { get; set; }

        public DecimalItem(string name, int val)
        {
            Name = name;
            Value = val;
        }
    }

    public class MaskController
    {
        #region Top Level Mask Properties

        public string BlockPath;
        public MaskType Type;
        public BlockGoup GroupBlock;

        public Group SingleGroup;
        /// <summary>
        /// Stays null until SetToMultipleGroups first builds the list.
        /// </summary>
        public List<Group> Groups;

        /// <summary>
        /// SelectedGroup indexes Groups; SelectedGroupingColumn is the table column whose values
        /// define the groups, and -1 means none.
        /// </summary>
        public int SelectedGroup;
        public int SelectedGroupingColumn;

        #endregion

        public virtual int XCoordinate { get; set;  }
        public virtual bool XIs0 { get; set; }
        public virtual int YCoordinate { get; set; }
        public virtual bool YIs0 { get; set; }
        public virtual int ZCoordinate { get; set; }
        public virtual bool ZIs0 { get; set; }

        /// <summary>
        /// Does a linear search by name and returns the first match or null; Groups must already be
        /// built, since a null list throws.
        /// </summary>
        public Group GetGroup(string name)
        {
            foreach (Group g in Groups)
                if (g.GroupName == name) return g;
            return null;
        }

        public virtual LineConnectionSettings LineConnectionSettings { get; set; }

        /// <summary>
        /// Gives every group the default layer from MaskManager, dropping earlier choices; a
        /// repeated group name makes Dictionary.Add throw.
        /// </summary>
        private void refreshLineGroups(System.Collections.Generic.ICollection<string> groups)
        {
            LineConnectionSettings.GroupsLayers.Clear();

            string defaultLayer = MaskManager.DefaultLayer;

            foreach (string group in groups)
                LineConnectionSettings.GroupsLayers.Add(group, defaultLayer);
        }


        #region Other Methods

        public MaskController()
        {
            Type = MaskType.POINT;
            GroupBlock = BlockGoup.SINGLE;
            Groups = null;
            SingleGroup = new Group("single");
            SelectedGroup = -1; SelectedGroupingColumn = -1;
            BlockPath = "C:\\Program Files (x86)\\Common Files\\TALNORIO Blöcke\\";
            LineConnectionSettings = new LineConnectionSettings();
        }

        public void SaveCurrentGroup(string blockName, string layerName)
        {
            if(GetCurrentGroup() == null) return;
            GetCurrentGroup().BlockName = blockName;
            GetCurrentGroup().Layer = layerName;
        }

        /// <summary>
        /// Needs a current attribute. For a column source the text goes through int.Parse, which
        /// throws on non-numeric text, and Value is left as it is; for a fixed value Column is left
        /// as it is.
        /// </summary>
        public void SaveCurrentAttributeData(bool draw, bool isColumn, string colOrValueText, string prefix, string sufix)
        {
            MyAttribute att = GetCurrentGroup().GetCurrentAttribute();
            att.DrawAttribute = draw;
            att.FixedValue = !isColumn;
            if (isColumn) att.Column = int.Parse(colOrValueText);
            else att.Value = colOrValueText;
            att.Prefix = prefix; att.Sufix = sufix;
        }

        public void SetCurrentAttribute(int index)
        {
            GetCurrentGroup().SetCurrentAttribute(index);
        }

        public void SetAttributesToCurrentGroup(System.Collections.Generic.List<MyAttribute> atts)
        {
            GetCurrentGroup().SetAttributes(atts);
        }

        public void AddAttributeToCurrentroup(MyAttribute att)
        {
            GetCurrentGroup().AddAttribute(att);
        }

        public void ClearCurrentGroupAttributes()
        {
            GetCurrentGroup().ClearAttributes();
        }

        public void SetToBlock()
        {
            Type = MaskType.BLOCK;
        }

        public void SetToPoint()
        {
            Type = MaskType.POINT;
        }

        /// <summary>
        /// -1 selects the single group and leaves SelectedGroup unchanged; any other value must be
        /// a valid index into Groups.
        /// </summary>
        public Group SetCurrentGroup(int currentGroup)
        {
            if (currentGroup == -1)
            {
                GroupBlock = BlockGoup.SINGLE;
                return SingleGroup;
            }
            else
            {
                GroupBlock = BlockGoup.MULTIPLE;
                SelectedGroup = currentGroup;
                return Groups[SelectedGroup];
            }
        }

        /// <summary>
        /// The selection has to come after the rebuild, because the rebuild replaces the Group
        /// objects that SelectedGroup indexes.
        /// </summary>
        public void SetToMultipleGroups(List<string> groups, int columnIndex, int currentGroup)
        {
            SetToMultipleGroups(groups, columnIndex);
            //for loaded mask
            SetCurrentGroup(currentGroup);
        }

        /// <summary>
        /// Resetting the column to -1 forces a rebuild even when columnIndex equals the previous
        /// grouping column.
        /// </summary>
        public void SetNewMultipleGroups(List<string> groups, int columnIndex)
        {
            SelectedGroupingColumn = -1;
            SetToMultipleGroups(groups, columnIndex);
        }

        /// <summary>
        /// With SelectedGroupingColumn at 3, a call with 3 returns at once and keeps the groups,
        /// while a call with 5, or one after a reset to -1, rebuilds them. Each new Group copies
        /// SingleGroup's block, layer and attributes, so settings made before grouping carry over.
        /// </summary>
        private void SetToMultipleGroups(List<string> groups, int columnIndex)
        {
            GroupBlock = BlockGoup.MULTIPLE;
            if (SelectedGroupingColumn == -1) SelectedGroupingColumn = columnIndex;
            else if (SelectedGroupingColumn == columnIndex) return;
            SelectedGroupingColumn = columnIndex;
            if (Groups == null) Groups = new List<Group>();
            else Groups.Clear();
            foreach (string s in groups)
            {
                Groups.Add(new Group(SingleGroup, s));
            }
            refreshLineGroups(groups);
        }

        /// <summary>
        /// In multiple mode SelectedGroup must be a valid index, or the list access throws.
        /// </summary>
        public Group GetCurrentGroup()
        {
            if (GroupBlock == BlockGoup.SINGLE)
                return SingleGroup;
            return Groups[SelectedGroup];
        }

        public Group GetSingleGroup()
        {
            return SingleGroup;
        }
        /// <summary>
        /// Makes the first attribute current, or -1 when the group has none.
        /// </summary>
        public void SetSingleGroup(Group g)
        {
            SingleGroup = g;
            SingleGroup.CurrentAttribute = -1;
            if (g.GetAttributes() != null && g.GetAttributes().Count > 0) g.CurrentAttribute = 0;
        }

        public System.Collections.Generic.List<string> GetCurrentAttributes()
        {
            List<MyAttribute> l = GetCurrentGroup().GetAttributes();
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>(l.Count);
            if (l != null)
            {
                foreach (MyAttribute a in l)
                    names.Add(a.Name);
            }
            return names;
        }

        public int GetCurrentAttributeIndex()
        {
            return GetCurrentGroup().CurrentAttribute;
        }

        public void RemoveBlockFromAllGroups()
        {
            SingleGroup.ClearBlock();
            if (Groups != null)
            {
                foreach (Group g in Groups)
                    g.ClearBlock();
            }
        }

        /// <summary>
        /// Copies block, attributes and layer from ctrl's groups onto this controller's groups that
        /// have the same name, and returns the names of ctrl's groups with no match here. Both
        /// Groups lists must be non-null. current is reset after each pass, so an unmatched group
        /// is never written into the previous match.
        /// </summary>
        internal System.Collections.Generic.List<string> ApplyGroups(MaskController ctrl)
        {
            System.Collections.Generic.List<string> newGroups = new System.Collections.Generic.List<string>();

            Group current = null;

            foreach (Group g in ctrl.Groups)
            {
                foreach (Group cg in Groups)
                    if (g.GroupName == cg.GroupName) { current = cg; break; }
                if (current != null) { 
                    current.BlockName = g.BlockName; 
                    current.SetAttributes(g.GetAttributes());
                    // The attribute list is copied, but its MyAttribute objects are shared with
                    // ctrl.
                    current.CurrentAttribute = current.GetAttributes().Count > 0 ? 0 : -1;
                    current.Layer = g.Layer;
                }
                else newGroups.Add(g.GroupName);
                current = null;
            }
            SelectedGroup = 0;
            return newGroups;
        }

        
        #endregion
    }

    /// <summary>
    /// AttributeIndexes maps each attribute name to its position in Attributes and is rebuilt
    /// whenever the list is replaced, so names must be unique within a group. CurrentAttribute is
    /// -1 when no attribute is selected.
    /// </summary>
    public class Group
    {
        public string GroupName;
        public string BlockName;
        public string Layer;
        private System.Collections.Generic.List<MyAttribute> Attributes;
        private System.Collections.Generic.Dictionary<string, int> AttributeIndexes;

        public int CurrentAttribute;

        public Group(string name)
        {
            GroupName = name;
            BlockName = "";
            Attributes = new System.Collections.Generic.List<MyAttribute>();
            AttributeIndexes = new System.Collections.Generic.Dictionary<string, int>();
            Layer = MaskManager.DefaultLayer;
            CurrentAttribute = -1;
        }

        /// <summary>
        /// Works as a template copy: each MyAttribute is cloned, so editing one group's attributes
        /// does not affect the source group.
        /// </summary>
        public Group(Group grupa, string name)
        {
            GroupName = name;
            BlockName = grupa.BlockName;
            Attributes = new System.Collections.Generic.List<MyAttribute>(grupa.Attributes.Count);
            foreach (MyAttribute a in grupa.Attributes) { Attributes.Add(new MyAttribute(a)); }
            AttributeIndexes = new System.Collections.Generic.Dictionary<string, int>();
            for (int i = 0; i < Attributes.Count; i++) AttributeIndexes.Add(Attributes[i].Name, i);
            Layer = grupa.Layer;
            CurrentAttribute = Attributes.Count > 0 ? 0 : -1;
        }

        /// <summary>
        /// Names must be unique, because a repeated name makes AttributeIndexes.Add throw.
        /// </summary>
        public void AddAttribute(MyAttribute at) { Attributes.Add(at); AttributeIndexes.Add(at.Name, Attributes.IndexOf(at)); }
        public void ClearAttributes() { Attributes.Clear(); AttributeIndexes.Clear(); CurrentAttribute = -1; }

        /// <summary>
        /// The index is stored unchecked; an invalid one throws at the list access in
        /// GetCurrentAttribute.
        /// </summary>
        public MyAttribute SetCurrentAttribute(int index)
        {
            CurrentAttribute = index;
            return GetCurrentAttribute();
        }

        public MyAttribute GetCurrentAttribute()
        {
            if (CurrentAttribute < 0) return null;
            else return Attributes[CurrentAttribute];
        }

        public void ClearBlock() 
        { 
            BlockName = ""; 
            ClearAttributes(); 
        }

        public MyAttribute GetAttribute(string name)
        {
            if (!AttributeIndexes.ContainsKey(name))
            {
                throw new System.Collections.Generic.KeyNotFoundException($"Attribute '{name}' not found in block: '{BlockName}'");
            }
            return Attributes[AttributeIndexes[name]];
        }

        public System.Collections.Generic.List<MyAttribute> GetAttributes() { return Attributes; }

        /// <summary>
        /// GetRange copies the list but not the MyAttribute objects in it, so later changes to the
        /// atts list do not reach this group, while edits to the attributes do. CurrentAttribute is
        /// left unchanged.
        /// </summary>
        public void SetAttributes(System.Collections.Generic.List<MyAttribute> atts)
        {
            System.Collections.Generic.List<MyAttribute> nl = atts.GetRange(0, atts.Count);
            Attributes = nl;
            AttributeIndexes.Clear();
            for (int i = 0; i < Attributes.Count; i++)
                AttributeIndexes.Add(Attributes[i].Name, i);
        }
    }

    /// <summary>
    /// Column is used when FixedValue is false and Value when it is true, as
    /// SaveCurrentAttributeData sets them.
    /// </summary>
    public class MyAttribute
    {
        public const int DecimalNotSet = -1;

        public string Name;
        public int Column;
        public string Value;
        public bool FixedValue;
        public string Prefix, Sufix;
        public bool DrawAttribute;
        /// <summary>
        /// DecimalNotSet (-1) marks that no decimal place count has been chosen.
        /// </summary>
        public int DecimalPlaces { get; set; } = DecimalNotSet;

        public MyAttribute(string name)
        {
            Name = name; Column = 0; Value = "";
            Prefix = Sufix = "";
            DrawAttribute = true; FixedValue = false;
        }

        /// <summary>
        /// Copies every field; the Group copy constructor uses it to clone attributes.
        /// </summary>
        public MyAttribute(MyAttribute source)
        {
            Name = source.Name;
            Column = source.Column;
            Value = source.Value;
            Prefix = source.Prefix;
            Sufix = source.Sufix;
            FixedValue = source.FixedValue;
            DrawAttribute = source.DrawAttribute;
            DecimalPlaces = source.DecimalPlaces;
        }
    }
}
