/*
 * Collects the KBlock command settings from four prompts in order: SMP polyline, DMP polyline,
 * type (1 for SMP only, 2 for RAP-SMP) and start index. Create returns null on any cancel, on a
 * type other than 1 or 2, or when neither polyline was picked.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using MyLog;
using System;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SewageCommands.KBlock
{
    internal class KBlockConfig
    {
        public ObjectId Poly3dSMP = ObjectId.Null;
        public ObjectId Poly3dDMP = ObjectId.Null;
        public int StartIndex = 0;
        public bool ContainsRAP;

        public static KBlockConfig? Create(Document doc)
        {
            KBlockConfig me = new KBlockConfig();
            if(me.initialize(doc)) return me;
            return null;
        }
        private KBlockConfig() { }
        private bool initialize(Document doc)
        {
            ObjectId oid = ObjectId.Null;

            var message = "Wähle 3D-Poly für SMP – in Fliessrichtung (Enter für Weiter)";
            if (!Helpers.GetPolyline3d(doc, "SMP", message, ref oid)) return false;
            Poly3dSMP = oid;

            message = "Wähle 3D-Poly für DMP (Enter für Weiter)";
            if (!Helpers.GetPolyline3d(doc, "DMP", message, ref oid)) return false;
            Poly3dDMP = oid;

            // At least one polyline is required, or there is nothing to draw.
            if (Poly3dDMP.IsNull && Poly3dSMP.IsNull) return false;

            int val = 0;

            message = "Wähle Typ: 1 – nur SMP, 2 – RAP-SMP <1>";
            if (!Helpers.GetInt(doc, message, ref val) || val != 1 && val != 2)
                return false;
            ContainsRAP = val == 2;

            // Enter here gives GetInt's default of 1.
            message = "Start-Index <1>:";
            if(!Helpers.GetInt(doc, message, ref val))
                return false;
            StartIndex = val;

            return true;

        }
    }
}
