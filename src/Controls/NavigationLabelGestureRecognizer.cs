/*
 * A tap recognizer for labels in list rows. TapGestureRecognizer is sealed in Xamarin.Forms 5, so
 * this one has its own Tapped event. Whoever handles the tap (a platform renderer) calls
 * SendTapped with the tapped view, which raises Tapped with that view as sender.
 */
using System;
using Xamarin.Forms;

namespace PrideRia.Core.Controls
{
    public class NavigationLabelGestureRecognizer : GestureRecognizer
    {
        public event EventHandler Tapped;

        public void SendTapped(View sender)
        {
            Tapped?.Invoke(sender, EventArgs.Empty);
        }
    }
}
