/*
 * Builds a small sewer network in memory, shows it in the geometry-assignment MainForm and draws a
 * few entities in the active drawing. Pipes and shafts wrap Isybau2015 AbwassertechnischeAnlagen
 * records, filled only with names, upstream and downstream node names and a profile width. The
 * form is shown modeless over the CAD main window and kept in a static field until it is closed.
 * After that, Start adds two circles and a 3D polyline in one transaction.
 */
using Bricscad.ApplicationServices;
using CadPlugin.Common;
using CadPlugin.Inventories;
using CadPlugin.Inventories.GeometryAssignment;
using CadPlugin.Inventories.GeometryAssignment.View;
using Inventory.CAD.GeometryAssignment;
using Inventory.CAD.GeometryAssignment.Data;
using Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs;
using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace CadPlugin.Tests.Inventories
{
    //at this moment this Test class is based on hard-coded data like diameter, shaft names etc.
    class GeometryAssign_MainForm_Test
    {
        /// <summary>
        /// Holds the open form between calls; the FormClosed handler sets it back to null.
        /// </summary>
        static MainForm form;
        internal static void Start()
        {
            // Showing an existing form does not end the method: a new MainForm is still built
            // below and replaces the one held in the field.
            if (form != null)
                form.Visible = true;
            List<Pipe> pipes = new List<Pipe>();
            List<Shaft> shafts = new List<Shaft>();
            // The counter yields Shaft0, Shaft1 and Shaft2. The pipes run from Shaft0 to Shaft1
            // and from Shaft1 to Shaft2, while only Shaft0 and Shaft1 are added to the shaft list.
            int c = 0;

            string shaftNamePrefix = "Shaft";
            var firstShaftName = shaftNamePrefix + c++;
            var secondShaftName = shaftNamePrefix + c++;
            pipes.Add(CreatePipe(firstShaftName, secondShaftName));
            shafts.Add(Createshaft(firstShaftName));
            shafts.Add(Createshaft(secondShaftName));

            firstShaftName = secondShaftName;
            secondShaftName = shaftNamePrefix + c++;
            pipes.Add(CreatePipe(firstShaftName, secondShaftName));

            DataManagerEventArgs args = new DataManagerEventArgs();
            args.Pipes = pipes;
            args.Shafts = shafts;

            var smth = new CadManager(Application.DocumentManager.MdiActiveDocument);
            form = new MainForm(smth);
            
            form.Initialize(args);
            form.Show(Bricscad.ApplicationServices.Application.MainWindow);
            form.FormClosed += (_, __) => form = null;

            var doc = Application.DocumentManager.MdiActiveDocument;
            using (var transact = doc.Database.TransactionManager.StartTransaction())
            {
                TransactionData td = new TransactionData(doc, transact);
                var circle1 = transact.CreateEntity<Teigha.DatabaseServices.Circle>(td.Btr, null);
                var P1 = new Teigha.Geometry.Point3d(10, 0, 0);
                circle1.Center = P1;
                circle1.Diameter = 3;

                var circle2 = transact.CreateEntity<Teigha.DatabaseServices.Circle>(td.Btr, null);
                var P2 = new Teigha.Geometry.Point3d(0, 10, 0);
                circle2.Center = P2;
                circle2.Diameter = 4;
                // The view is zoomed to both circles, diameter 3 at (10, 0, 0) and diameter 4 at
                // (0, 10, 0), before the transaction commits.
                doc.Editor.ZoomToEntities(new List<Teigha.DatabaseServices.Entity>() { circle1, circle2}, 100);

                Teigha.DatabaseServices.Polyline3d poly = transact.CreateEntity<Teigha.DatabaseServices.Polyline3d>(td.Btr, null);
                poly.AppendPoint(new Teigha.Geometry.Point3d(0, 0, 0));
                poly.AppendPoint(new Teigha.Geometry.Point3d(1, 1, 1));
                // P3 is the start point (0, 0, 0) before ReverseCurve; reversing swaps the ends,
                // so P4 reads the former end point (1, 1, 1).
                var P3 = poly.GetPointAtParameter(0);
                poly.ReverseCurve();
                var P4 = poly.GetPointAtParameter(0);

                transact.Commit();
            }
        }

        private static Pipe CreatePipe(string name, string toShaft)
        {
            // The record has no parent, and its Objektbezeichnung is the upstream node name, so
            // each pipe carries the same name as the shaft it starts from.
            AbwassertechnischeAnlagen abwassertechnischeAnlagen = new AbwassertechnischeAnlagen(null);
            abwassertechnischeAnlagen.Objektbezeichnung = name;
            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante kante = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kante(abwassertechnischeAnlagen);
            abwassertechnischeAnlagen.Auswahlelement = kante;
            kante.Material = "";

            kante.KnotenZulauf = name;
            kante.KnotenAblauf = toShaft;

            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Profil profil = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Kantes.Profil(kante);
            kante.Profil = profil;
            // Every pipe gets the same fixed profile width of 150.
            profil.Profilbreite = 150;

            Pipe result = new Pipe(abwassertechnischeAnlagen);
            return result;
        }

        private static Shaft Createshaft(string name)
        {
            AbwassertechnischeAnlagen abwassertechnischeAnlagen = new AbwassertechnischeAnlagen(null);
            abwassertechnischeAnlagen.Objektbezeichnung = name;
            // A shaft is a record whose Auswahlelement is a Knoten; only its name is set.
            Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten knoten = new Isybau2015.Identifikations.Datenkollektives.Stammdatenkollektivs.AbwassertechnischeAnlagens.Objektarts.Knoten(abwassertechnischeAnlagen);
            abwassertechnischeAnlagen.Auswahlelement = knoten;

            Shaft result = new Shaft(abwassertechnischeAnlagen);
            return result;
        }
    }
}
