/*
 * Copies labels and values from the properties of a Data object into private fields, parsing
 * doubles with the invariant culture.
 */
using Reggae.Models;
using System;
using System.Globalization;

namespace Reggae.Views.Templates
{
	public class TemplateModel : Notify
	{
		#region Labels

		private string _label1;
		private string _label2;
		private string _label3;

		private int _inputInt1;
		private int _inputInt2;
		private int _inputInt3;
		private double _inputDouble1;
		private double _inputDouble2;
		private double _inputDouble3;
		private string _inputString1;
		private string _inputString2;
		private string _inputString3;
		#endregion

		public Data Context { get; private set; }

		public void UpdateData(Data data)
		{
			// Every item overwrites the same fields, so after the loop they hold the last item's
			// label and the last Double or Char value seen.
			foreach (var item in data.Properties)
			{				
				_label1 = item.Label;
				switch (item.Type)
				{
					case SupportedType.Double:
						// The invariant culture reads "2.5" as 2.5 under any system locale;
						// malformed text throws FormatException.
						_inputDouble1 = double.Parse(item.Value, CultureInfo.InvariantCulture);
						break;
					case SupportedType.Char:
						_inputString1 = item.Value;
						break;
				}

			}
		}
	}
}
