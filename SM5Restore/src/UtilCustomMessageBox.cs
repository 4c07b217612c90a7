/*
 * Extension helpers for WPF UI: one converts a System.Drawing icon's handle into a WPF image
 * source, the other prefixes an underscore, which WPF labels treat as an access-key marker.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SM5Restore
{
	internal static class UtilCustomMessageBox
	{
		internal static ImageSource ToImageSource(this System.Drawing.Icon icon)
		{
			ImageSource imageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
									  icon.Handle,
									  Int32Rect.Empty,
									  System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

			return imageSource;
		}

		internal static string TryAddKeyboardAccellerator(this string input)
		{
			// An underscore anywhere in the text counts as an existing marker, so the text comes
			// back unchanged; otherwise "Save" becomes "_Save", making S the access key.
			if (input.Contains("_"))
			{
				return input;
			}
			else
			{
				return "_" + input;
			}
		}
	}
}
