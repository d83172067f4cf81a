/*
 * Base page that times two spans for each screen: page load, from construction to first
 * appearance, and page ready, from construction until the subclass signals readiness or failure.
 * It reports both spans and screen views to IAnalytics and IFirebaseAnalytics. Both timers start
 * in the constructor. OnAppearing ends the load timer unless automatic timing is off, in which
 * case the subclass calls RecordLoadTime itself. Whichever of load and ready finishes second sends
 * the ready event.
 */
using System;
using System.Collections.Generic;
using PrideRia.Core.Helpers;
using PrideRia.Core.Interfaces;
using Xamarin.Forms;

namespace PrideRia.Core.Views
{
	public class SupportContentPage : ContentPage
	{
		/// <summary>
		/// Last allocated size, kept so that repeated layout passes of the same size are skipped.
		/// </summary>
		double _height;
		double _width;
		private readonly string _analyticsPageName;
		private readonly string _analyticsPageReadyName;
		private readonly string _analyticsPageData;
		private readonly bool _automaticallyRecordTiming;
		private readonly bool _sendPageReadyWithPageLoad;
		private int _pageLoadDuration;
		private int _pageReadyDuration;
		private int _pageReadyErrorDuration;
		/// <summary>
		/// Set by subclasses: row 0 gets the top nav height and, when hasBottomNav is set, the last
		/// row gets the bottom nav height.
		/// </summary>
		protected Grid baseGrid;
		protected List<Layout> basePaddableContent;
		/// <summary>
		/// Guards the three durations so the load path and the ready path agree on which one sends
		/// the ready event.
		/// </summary>
		readonly object _logTimingLock = new object();
		protected bool hasBottomNav = false;

		public SupportContentPage(string analyticsPageName, string analyticsPageData,
			bool sendPageReadyWithPageLoad = true, bool startPageReadyTimer = true,
			bool automaticallyRecordTiming = true)
		{
			_analyticsPageName = analyticsPageName;
			_analyticsPageReadyName = analyticsPageName + "_PageReady";
			_analyticsPageData = analyticsPageData;
			_automaticallyRecordTiming = automaticallyRecordTiming;
			_sendPageReadyWithPageLoad = sendPageReadyWithPageLoad;

			TimingHelper.StartTiming(_analyticsPageName);
			if (startPageReadyTimer)
			{
				TimingHelper.StartTiming(_analyticsPageReadyName);
			}
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			// Layout runs often, so padding is recomputed only when width or height actually
			// changes.
			if (_height.Equals(height) && _width.Equals(width)) return;
			_height = height;
			_width = width;
			ResizePadding();
		}

		public void ResizePadding()
		{
			if (baseGrid != null)
			{
				baseGrid.RowDefinitions[0].Height = HelperMethods.GetTopLevelNavHeight();
				if (hasBottomNav)
				{
					baseGrid.RowDefinitions[baseGrid.RowDefinitions.Count - 1].Height = HelperMethods.GetBottomLevelNavHeight();
				}
			}

			// The content padding is applied only on iOS.
			if (basePaddableContent == null || Device.RuntimePlatform != Device.iOS) return;
			foreach (var vStack in basePaddableContent)
			{
				vStack.Padding = HelperMethods.GetPaddingThickness();
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (_automaticallyRecordTiming)
			{
				RecordLoadTime();
			}
			RecordAppLoad();
			DependencyService.Get<IAnalytics>().LogScreenView(_analyticsPageName);
			DependencyService.Get<IFirebaseAnalytics>().LogScreenView(_analyticsPageName);
			DependencyService.Get<IFirebaseAnalytics>().SendEvent("active_screen", "screen_name", _analyticsPageName);

			// Re-logs the screen view when the app resumes; OnDisappearing unsubscribes, so only a
			// visible page reports.
			MessagingCenter.Subscribe<App>(this, "OnResume",
				(sender) =>
				{
					DependencyService.Get<IFirebaseAnalytics>().LogScreenView(_analyticsPageName);
					DependencyService.Get<IFirebaseAnalytics>().SendEvent("active_screen", "screen_name", _analyticsPageName);
				});
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			MessagingCenter.Unsubscribe<App>(this, "OnResume");
		}

		public void RecordPageReady()
		{
			var sendEvent = false;
			lock (_logTimingLock)
			{
				// A MinValue span means there was no timer to end, so nothing is stored or sent.
				var timeSpan = TimingHelper.EndTiming(_analyticsPageReadyName);
				if (timeSpan != TimeSpan.MinValue)
				{
					_pageReadyDuration = Convert.ToInt32(timeSpan.TotalMilliseconds);
					// If the load duration is still zero, RecordLoadTime sends this ready event
					// later instead.
					if (_pageLoadDuration != 0) sendEvent = true;
				}
			}
			if (sendEvent)
			{
				// We're recording the same thing, so we only want to do it once
				DependencyService.Get<IAnalytics>().LogTiming("page-ready", _pageReadyDuration, _analyticsPageName, _analyticsPageData);
				DependencyService.Get<IFirebaseAnalytics>().SendEvent("page-ready", _analyticsPageName + " : " + _analyticsPageData, _pageReadyDuration.ToString());
			}
		}

		public void RecordPageReadyError()
		{
			var sendEvent = false;
			lock (_logTimingLock)
			{
				// Same flow as RecordPageReady, but stores the error duration, which
				// RecordLoadTime checks only when there is no ready duration.
				var timeSpan = TimingHelper.EndTiming(_analyticsPageReadyName);
				if (timeSpan != TimeSpan.MinValue)
				{
					_pageReadyErrorDuration = Convert.ToInt32(timeSpan.TotalMilliseconds);
					if (_pageLoadDuration != 0) sendEvent = true;
				}
			}
			if (sendEvent)
			{
				// We're recording the same thing, so we only want to do it once
				DependencyService.Get<IAnalytics>().LogTiming("page-ready-error", _pageReadyErrorDuration, _analyticsPageName, _analyticsPageData);
				DependencyService.Get<IFirebaseAnalytics>().SendEvent("page-ready-error", _analyticsPageName + " : " + _analyticsPageData, _pageReadyErrorDuration.ToString());
			}
		}

		protected void RecordLoadTime()
		{
			var sendPageLoadEvent = false;
			var sendPageReadyEvent = false;
			var sendPageReadyErrorEvent = false;
			lock (_logTimingLock)
			{
				var timeSpan = TimingHelper.EndTiming(_analyticsPageName);
				if (timeSpan != TimeSpan.MinValue)
				{
					_pageLoadDuration = Convert.ToInt32(timeSpan.TotalMilliseconds);
					sendPageLoadEvent = true;
					// RecordPageReady takes the same lock again; Monitor locks are reentrant on
					// one thread, so this does not deadlock, and because the load duration is now
					// set, it sends the ready event itself.
					if (_sendPageReadyWithPageLoad)
					{
						RecordPageReady();
					}
					else
					{
						// Ready finished before load, so its deferred event goes out here; a ready
						// duration takes priority over an error duration.
						if (_pageReadyDuration > 0) sendPageReadyEvent = true;
						else if (_pageReadyErrorDuration > 0) sendPageReadyErrorEvent = true;
					}
				}
			}

			// Events are sent outside the lock, so the lock is never held during analytics calls.
			if (sendPageLoadEvent)
			{
				DependencyService.Get<IAnalytics>().LogTiming("page-load", _pageLoadDuration, _analyticsPageName, _analyticsPageData);
				DependencyService.Get<IFirebaseAnalytics>().SendEvent("page-load", _analyticsPageName + " : " + _analyticsPageData, _pageLoadDuration.ToString());
			}
			if (sendPageReadyEvent)
			{
				DependencyService.Get<IAnalytics>().LogTiming("page-ready", _pageLoadDuration, _analyticsPageName, _analyticsPageData);
				DependencyService.Get<IFirebaseAnalytics>().SendEvent("page-ready", _analyticsPageName + " : " + _analyticsPageData, _pageLoadDuration.ToString());
			}
			if (sendPageReadyErrorEvent)
			{
				DependencyService.Get<IAnalytics>().LogTiming("page-ready-error", _pageLoadDuration, _analyticsPageName, _analyticsPageData);
				DependencyService.Get<IFirebaseAnalytics>().SendEvent("page-ready-error", _analyticsPageName + " : " + _analyticsPageData, _pageLoadDuration.ToString());
			}
		}

		void RecordAppLoad()
		{
			// Reports only when TimingHelper has an app-load span to end, logged against whichever
			// page is appearing at that point.
			var timeSpan = TimingHelper.EndTiming("app-load");
			if (timeSpan != TimeSpan.MinValue)
			{
                DependencyService.Get<IAnalytics>().LogTiming("app-load", Convert.ToInt32(timeSpan.TotalMilliseconds), _analyticsPageName, _analyticsPageData);

                DependencyService.Get<IFirebaseAnalytics>().SendEvent("app-load", _analyticsPageName + " : " + _analyticsPageData, Convert.ToInt32(timeSpan.TotalMilliseconds).ToString());
			}
		}
	}
}
