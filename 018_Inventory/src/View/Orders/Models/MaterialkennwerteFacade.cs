/*
 * Exposes the three material strings of a Materialkennwerte and copies them to another instance.
 * Each getter returns "" while its IsSet flag is false. Each setter stores non-empty text; for
 * null or "" it only clears the flag and keeps the previous text in the field.
 */
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Sanierungs.Massnahmens;
using System;

namespace Inventory.View.Orders.Models
{
    internal class MaterialkennwerteFacade
    {
        public string MaterialPrimaer
        {
            get { 
                if (source.MaterialPrimaerIsSet)
                    return source.MaterialPrimaer;
                else return "";
            }
            set
            {
                // Clearing leaves the old text in MaterialPrimaer, where the getter hides it by
                // checking the flag first.
                if (!String.IsNullOrEmpty(value))
                    source.MaterialPrimaer = value;
                else
                    source.MaterialPrimaerIsSet = false;
            }
        }

        public string MaterialVerbund1
        {
            get { 
                if (source.MaterialVerbund1IsSet)
                    return source.MaterialVerbund1;
                else return "";
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                    source.MaterialVerbund1 = value;
                else
                    source.MaterialVerbund1IsSet = false;
            }
        }

        public string MaterialVerbund2
        {
            get { 
                if (source.MaterialVerbund2IsSet)
                    return source.MaterialVerbund2;
                else return "";
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                    source.MaterialVerbund2 = value;
                else
                    source.MaterialVerbund2IsSet = false;
            }
        }


        /// <summary>
        /// Source instance
        /// </summary>
        public Materialkennwerte source
        {
            get;
            private set;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="src"></param>
        public MaterialkennwerteFacade(Materialkennwerte src)
        {
            source = src;
        }

        public void CopyValuesTo(Materialkennwerte destination)
        {
            // Copies by flag: with only MaterialPrimaer set, the destination keeps its Verbund
            // values. destination must not be null.
            if (source.MaterialPrimaerIsSet) destination.MaterialPrimaer = source.MaterialPrimaer;
            if (source.MaterialVerbund1IsSet) destination.MaterialVerbund1 = source.MaterialVerbund1;
            if (source.MaterialVerbund2IsSet) destination.MaterialVerbund2 = source.MaterialVerbund2;
        }
    }
}
