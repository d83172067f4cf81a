/*
 * Swaps the Spinner image through numbered frames every 100 ms, in a loop that the constructor
 * starts and that ends once the page holding the spinner has been shown and then closed.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRia.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SpinnerControl : ContentView
	{
		public SpinnerControl()
		{
			InitializeComponent();
			SpinnerCounter();
		}

		async Task SpinnerCounter()
		{
			var shown = false;
			for (var spinnerCount = 0; spinnerCount < 18; spinnerCount++)
			{
				await Task.Delay(100);
				// A closed page no longer leads up to the application: stop, so the control is released.
				Element root = this;
				while (root.Parent != null)
					root = root.Parent;
				if (shown && !(root is Application))
					return;
				shown = root is Application;
				SpinnerAnimation(spinnerCount);
				// Resetting at the last frame, before the loop's increment, starts again at frame zero.
				if (spinnerCount == 17)
					spinnerCount = -1;
			}
		}

		void SpinnerAnimation(int spinnerCount)
		{
			Spinner.Source = $"spinner_{spinnerCount}.png";
		}
	}
}
