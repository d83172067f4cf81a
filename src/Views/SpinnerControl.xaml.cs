/*
 * Swaps the Spinner image through numbered frames every 100 ms, in a loop that the constructor
 * starts and that never ends.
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
			for (var spinnerCount = 0; spinnerCount < 18; spinnerCount++)
			{
				await Task.Delay(100);
				SpinnerAnimation(spinnerCount);
				// Resetting at the last frame keeps the loop running indefinitely.
				if (spinnerCount == 17)
					spinnerCount = 0;
			}
		}

		void SpinnerAnimation(int spinnerCount)
		{
			Spinner.Source = $"spinner_{spinnerCount}.png";
		}
	}
}
