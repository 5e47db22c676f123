/*
 * Models a tree of nested dictionaries in the drawing. Each section names one dictionary, its
 * parent section owns the enclosing dictionary, and a root section takes its container from
 * GetParentDictionary. A section's dictionary is found or created on first use: the walk starts at
 * the root and runs down to the section inside one transaction, and every level caches its id.
 * GetSection searches the subtree for a section of an exact type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Bricscad.ApplicationServices;

namespace BrameFen.CADModels.NamedObjectsDictionary
{
    public abstract class SectionNOD
    {

        protected Bricscad.ApplicationServices.Document doc;
        public abstract string SectionName { get; }

        public SectionNOD? Parent { get; private set; }
        public IEnumerable<SectionNOD> Children => children;
        private ObjectId dbDictionaryId = ObjectId.Null;
        private List<SectionNOD> children = [];
        protected SectionNOD(Bricscad.ApplicationServices.Document doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// Sets the back link used when creating dictionaries, so the child's dictionary is made
        /// inside this section's one.
        /// </summary>
        public void AddChild(SectionNOD child)
        {
            child.Parent = this;
            children.Add(child);
        }

        /// <summary>
        /// Matches the exact runtime type only, not subclasses; the search is depth-first and
        /// returns the first match in child order, or null.
        /// </summary>
        public T? GetSection<T>() where T : SectionNOD
        {
            if (GetType() == typeof(T))
                return (T)this;

            var t = GetSectionRecursive<T>(this);
            return t as T;
        }

        protected ObjectId GetDbDictionaryId()
        {
            EnsureCreated();
            return dbDictionaryId;
        }

        /// <summary>
        /// Opens the dictionary for writing, creating it and any missing ancestors first if needed.
        /// </summary>
        protected DBDictionary GetDbDictionary(TransactionWrapper tw)
        {
            var dbDicId = GetDbDictionaryId();
            var dbDic = tw.GetObjectWrite<DBDictionary>(dbDicId);
            return dbDic;
        }

        /// <summary>
        /// Root sections override this to give the dictionary that holds them; child sections never
        /// call it.
        /// </summary>
        protected virtual ObjectId GetParentDictionary() => ObjectId.Null;

        private void EnsureCreated()
        {
            // Once an id is cached, later calls open no transaction and do not check the drawing
            // again.
            if (!dbDictionaryId.IsNull)
                return;
            using (var tw = doc.StartTransaction(true))
            {

                EnsureCreatedRecursive(tw);
            }
        }

        private DBDictionary EnsureCreatedRecursive(TransactionWrapper tw)
        {
            DBDictionary? parentDic;
            if (Parent == null)
            {
                ObjectId parentDicId = GetParentDictionary();
                parentDic = tw.GetObjectRead<DBDictionary>(parentDicId);
            }
            else
            {
                // Recursing first makes every ancestor exist before this level, so one call builds
                // all missing levels from the root down and caches each level's id.
                parentDic = Parent.EnsureCreatedRecursive(tw);
            }
            DBDictionary? dbDic = null;
                

            
            if (parentDic.Contains(SectionName))
                dbDic = tw.GetObjectRead<DBDictionary>(parentDic[SectionName]);
            else
            {
                // The parent is upgraded to write only when an entry must be added, so existing
                // paths are opened read-only.
                if (!parentDic.IsWriteEnabled)
                    parentDic.UpgradeOpen();
                dbDic = parentDic.OpenOrCreateSubDictionary(tw.Tr, SectionName);
            }
            dbDictionaryId = dbDic.Id;
            return dbDic;
        }

        /// <summary>
        /// Depth-first: each child is tested before its own descendants, and the loop stops at the
        /// first hit.
        /// </summary>
        private SectionNOD? GetSectionRecursive<T>(SectionNOD t) where T : SectionNOD
        {
            SectionNOD? result = null;
            foreach (var child in t.Children)
            {
                if (child.GetType() == typeof(T))
                {
                    result = child;
                    break;
                }
                else
                {
                    SectionNOD? recursiveResult = GetSectionRecursive<T>(child);
                    if (recursiveResult != null)
                    {
                        result = recursiveResult;
                        break;
                    }
                }
            }

            return result;
        }
    }
}
