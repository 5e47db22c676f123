/*
 * Modal color picker that lays out color swatches by index and keeps recently chosen colors in
 * user settings. Each swatch is a label whose DataContext is its ColorIndex; clicking one sets the
 * model's SelectedColor, and the layer and block handlers select indexes 255 and 0. Start opens
 * the dialog preset to a given index and returns the selection on OK.
 */
using Reggae.Views.ColorPaletteModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Reggae.Views
{
	/// <summary>
	/// Interaction logic for ColorPaletteWindow.xaml
	/// </summary>
	public partial class ColorPaletteWindow:Window
	{
		private ColorPaletteModel model;
		public ColorPaletteWindow()
		{
			InitializeComponent();
			model= (ColorPaletteModel)DataContext;
			generateColorFields();
			setLastColors();
		}
			/// <summary>
			/// Returns null on cancel or close; on OK it can still return the layer or block entry,
			/// and those two are not added to the recent list.
			/// </summary>
			public static ColorIndex? Start(byte colorIndex = 7)
		{
			var window = new ColorPaletteWindow();
			window.model.SelectedColor=ColorManager.Instance[colorIndex];
			var result = window.ShowDialog();
			if(result == true)
			{
				var index = window.model.SelectedColor;
				if(index!=null && index.Index!=0 && index.Index!=255)
				{
					var collection = Properties.Settings.Default.LastColors;
					if(collection==null)
						collection=Properties.Settings.Default.LastColors=new System.Collections.ArrayList();

					// Keeps at most ten entries: with 12 stored, RemoveRange(9, 3) leaves 9 and
					// the insert brings it to 10. An index already in the list is not removed
					// first, so it can appear twice.
					if(collection.Count>=10)
					{
						collection.RemoveRange(9, collection.Count-9);
					}
					collection.Insert(0, index.Index);
					Properties.Settings.Default.Save();
				}
				return index;
			}
			return null;

		}
		private void setLastColors()
		{
			// Cast<byte> requires every stored item to be a byte.
			var collection = Properties.Settings.Default.LastColors?.Cast<byte>().ToList();
			if(collection is null)
				return;
			var tmp = new List<Label>();
			foreach(var c in collection)
			{
				var l = generateColorLabel(c);
				tmp.Add(l);
			}
			lastColorsPanel.BeginInit();
			foreach(var l in tmp)
			{
				lastColorsPanel.Children.Add(l);
			}
			lastColorsPanel.EndInit();
		}
		private Label generateColorLabel(byte index)
		{
			var ci = ColorManager.Instance[index];
			var l = new Label();
			var color = ci.Color;
			// Index 7 gets a fixed tooltip instead of its RGB values.
			if(index!=7)
				l.ToolTip=$"{ci.Index} ({color.R}, {color.G}, {color.B})";
			else
				l.ToolTip="7 (Schwarz/Weiß)";
			l.Background=ColorManager.Instance.GetBrush(index);
			l.DataContext=ci;
			return l;
		}
		private void generateColorFields()
		{
			var colors = new List<Label>();
			var basicColors = new List<Label>();
			var specialColors = new List<Label>();
			//basic colors
			for(byte i = 1; i<10; i++)
			{
				var l = generateColorLabel(i);
				basicColors.Add(l);
			}
			//main block
			for(byte off = 19; off >=10; off--)
			{
				for(byte block = 0; block<24; block++)
				{
					byte index = (byte)(off+block*10);
					var l = generateColorLabel(index);
					colors.Add(l);

				}
			}
			// Indexes 250 through 254; 255 is not shown here because layer_Click selects it.
			for(byte start = 250; start<255; start++)
			{
				var l = generateColorLabel(start);
				specialColors.Add(l);
			}
			colorPanel.BeginInit();
			foreach(var l in colors)
			{
				colorPanel.Children.Add(l);
			}
			colorPanel.EndInit();
			basicColorPanel.BeginInit();
			foreach(var l in basicColors)
			{
				basicColorPanel.Children.Add(l);
			}
			basicColorPanel.EndInit();
			specialColorPanel.BeginInit();
			foreach(var l in specialColors)
			{
				specialColorPanel.Children.Add(l);
			}
			specialColorPanel.EndInit();
		}


		private void color_Click(object sender, MouseButtonEventArgs e)
		{
			var control = (Control)sender;
			model.SelectedColor=control.DataContext as ColorIndex;
		}
		private void layer_Click(object sender, MouseButtonEventArgs e)
		{
			model.SelectedColor=new ColorIndex(255, 0);
		}
		private void block_Down(object sender, MouseButtonEventArgs e)
		{
			model.SelectedColor=new ColorIndex(0, 0);
		}
		private void ok_Click(object sender, RoutedEventArgs e)
		{
			DialogResult=true;
			Close();
		}
		private void cancel_Click(object sender, RoutedEventArgs e)
		{
			DialogResult=false;
			Close();
		}
	}
}
