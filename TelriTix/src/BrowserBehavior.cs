/*
 * Attached property Html lets a binding push an HTML string into a WPF WebBrowser. Each new value
 * is rendered with NavigateToString.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TelriTix
{
	public class BrowserBehavior
	{
		public static readonly DependencyProperty HtmlProperty =
			DependencyProperty.RegisterAttached("Html", typeof(string), typeof(BrowserBehavior), new FrameworkPropertyMetadata(OnHtmlChanged));


		[AttachedPropertyBrowsableForType(typeof(WebBrowser))]
		public static string GetHtml(WebBrowser browser)
		{
			return (string)browser.GetValue(HtmlProperty);
		}

		public static void SetHtml(WebBrowser browser, string value)
		{
			browser.SetValue(HtmlProperty, value);
		}

		/// <summary>
		/// Null values and non-WebBrowser targets are ignored, so clearing the binding leaves the
		/// last page displayed.
		/// </summary>
		private static void OnHtmlChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			WebBrowser browser = dependencyObject as WebBrowser;

			string html = e.NewValue as string;

			if (browser != null && html != null)
			{
				browser.NavigateToString(e.NewValue as string);
			}
		}
	}
}
