using System.Text;
using PrideRia.Core.Interfaces;
using PrideRia.Core.Resources;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class TrademarksVM : ViewModelBase
    {
        HtmlWebViewSource _source;
        /// <summary>
        /// SetField raises change notification, so a bound WebView picks up the assignment made at
        /// the end of the constructor.
        /// </summary>
        public HtmlWebViewSource Source
        {
            get { return _source; }
            set { SetField(ref _source, value); }
        }
        public TrademarksVM() : base(true)
        {
            // CSS
            var style = new StringBuilder();
            // {0} becomes empty and {1} becomes 12px, which is used for both body-text-size and
            // p-text-size; doubled braces come out as literal CSS braces.
            style.AppendFormat("body {{-webkit-text-size-adjust: none; margin: 20px; background-color: #f3f3f3; {0}font-family: IntelClear; }} .body-text-size{{ font-size:{1}; }} p {{ color: #555555; margin-bottom: 10px; }} .p-text-size{{ font-size:{1}; }} p.disclaimer {{ font-family: IntelClear-LightItalic; font-style: italic; }} p.copyright {{ margin-top: 20px; }} a {{ color: #0071c5; text-decoration: none; }}", "", "12px");
            string css = style.ToString();

            // Copywrite terms
            string summary = "<p class='disclaimer'><span class='p-text-size'>" + Global.PleaseReadTermsTrademarks + "</span></p>";
            string listItems = "<p><span class='p-text-size'>" + Global.TrademarksOfIntel + "</span></p><p><span class='p-text-size'>" + Global.OtherNames + "</span></p><p><span class='p-text-size'>" + Global.Microsoft + "</span></p><p><span class='p-text-size'>" + Global.Java + "</span></p><p><span class='p-text-size'>" + Global.Bluetooth + "</span></p><p><span class='p-text-size'>" + Global.PalmOS + "</span></p><p><span class='p-text-size'>" + Global.OpenCL + "</span></p><p><span class='p-text-size'>" + Global.Radeon + "</span></p><p><span class='p-text-size'>" + Global.SPECInfo + "</span></p>";
            string copyright = "<p class='copyright'><span class='p-text-size'>" + Global.Copyright + "</span></p>";

            string allText = "<html><head><meta name='viewport' content='width=device-width; initial-scale=1.0; maximum-scale=1.0;'></head><body><style>@font-face { font-family: IntelClear; src: url('Fonts/IntelClear_Rg.ttf') } @font-face { font-family: IntelClear-LightItalic; src: url('Fonts/IntelClear_LtIt.ttf') } " + css + "</style><span class='body-text-size'>" + summary + listItems + copyright + "</span></body></html>";
            // The relative font URLs in the style block resolve against the BaseUrl supplied by
            // the platform IBaseUrl service.
            Source = new HtmlWebViewSource { Html = allText, BaseUrl = DependencyService.Get<IBaseUrl>().Get() };
        }
    }
}
