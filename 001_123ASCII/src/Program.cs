/*
 * Runs the ASCII import from a host application. ShowDialog stores the block manager, layers and
 * line types in static fields, then calls Main. Main runs file preparation, lets the user choose a
 * mask and applies decimal rounding to the columns. Success means both ASCIIController and
 * MyMaskController are set. Any exception is shown in a message box, and settings are saved in
 * every case.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using _123ASCII.Views.FilePreparationModels;
using MyBlocks;
using _123ASCII.Models;

namespace _123ASCII
{
    public static class Program
    {
        public static BlockManager MyManager;

        /// <summary>
        /// The current mask.
        /// </summary>
        public static MaskController MyMaskController;

        public static _123ASCIIController ASCIIController;

        /// <summary>
        /// Start the dialogue.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="layers">The layers.</param>
        /// <param name="lineTypes">The line types.</param>
        public static bool ShowDialog(BlockManager manager, List<string> layers, List<string> lineTypes)
        {
            try
            {
                LineTypes = lineTypes;
                MyManager = manager;
                Layers = layers;

                // Main returns early when a step yields null, and that null field makes this call
                // return false.
                Main();

                if (MyMaskController != null && ASCIIController != null)
                    return true;
            }
            catch (Exception ex)
            {
                string message = ex.Message + '\n';
                if (ex.InnerException != null)
                    message += ex.InnerException.Message;

                MessageBox.Show("ASCII error:\n" + message);
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Runs on success, cancel and error alike, so the last used file paths set through
                // FileHandler are kept.
                Properties.Settings.Default.Save();
            }
            return false;
        }

        [STAThread]
        static void Main()
        {
            //set culture
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;


            Application.EnableVisualStyles();

            ASCIIController = new FilePreparationController().Start();
            if (ASCIIController == null)
                return;

            //choose the mask
            MyMaskController = MainWindow.ChooseMask();
            if (MyMaskController == null)
                return;

           // Runs only after both the prepared file and the mask are available.
           ColumnDecimalRounding.ApplyDecimalPlaces(ASCIIController, MyMaskController);

        }

        public static List<string> LineTypes = new List<string>();
        /// <summary>
        /// Holds placeholder names until ShowDialog replaces the list with the host's layers.
        /// </summary>
        public static List<string> Layers = new List<string>() { "l0", "l1" };
    }
}
