/*
 * Code-behind for a reusable view; the constructor only loads its XAML.
 */
using Xamarin.Forms;

namespace ObroZa.Pages.Templates
{
	public partial class ProductItemTemplate : ContentView
	{
		public ProductItemTemplate()
		{
			InitializeComponent();
		}
	}
}
