/*
 * WPF binding converter that shows a Polarity value as text using
 * ConnectorStringUtilities.PolarityString; the bound value must be a boxed Polarity, or the cast
 * throws.
 */
using Autodesk.ETO.AssemblyConnectors.Connectors;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.C360InventorAddin.Dialogs {
	[ValueConversion(typeof(object), typeof(string))]
	public class PolarityStringConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			return ConnectorStringUtilities.PolarityString((Polarity)value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			return null;
		}
	}
}
