/*
 * Builds a contact-support page for one product as a self-contained HTML document shown in a web
 * view. The constructor picks a site root from the supported language code and rewrites
 * site-relative links in each description to point at it. It then appends the optional sections,
 * turning phone numbers into tap-to-call links, and adds a ticket button when no contact section
 * text exists. The finished markup is stored in Html and wrapped with a base URL in Source;
 * nothing is recomputed after construction.
 */
using PrideRia.Core.Controllers;
using PrideRia.Core.Helpers;
using PrideRia.Core.Interfaces;
using PrideRia.Core.Models;
using PrideRia.Core.Resources;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PrideRia.Core.ViewModels
{
    public class ContactSupportDetailsVM : ViewModelBase
    {
        #region Public Properties

        /// <summary>
        /// Bound to the web view; set once in the constructor with the same markup as Html plus a
        /// platform base URL.
        /// </summary>
        public HtmlWebViewSource Source
        {
            get
            {
                return _source;
            }
            set
            {
                SetField(ref _source, value);
            }
        }

        public string Html
        {
            get
            {
                return _html;
            }
            set
            {
                SetField(ref _html, value);
            }
        }

        public string ProductName { get; set; }

        #endregion Public Properties

        #region Private Properties

        HtmlWebViewSource _source;
        string _html;

        #endregion Private Properties

        #region Constructors

        public ContactSupportDetailsVM(ContactSupportProductList product)
        {
            ProductName = product.ProductName;

            string intelUrl;

            // Any language code not listed, including null, falls to the default branch, which
            // uses the same root as "en".
            switch (SettingsController.GetSupportedLanguageCode())
            {
                case "en":
                    intelUrl = "https://www.intel.com/content/";
                    break;
                case "es":
                    intelUrl = "https://www.intel.la/content/";
                    break;
                case "zh-cn":
                    intelUrl = "https://www.intel.cn/content/";
                    break;
                case "zh-tw":
                    intelUrl = "https://www.intel.com.tw/content/";
                    break;
                case "de":
                    intelUrl = "https://www.intel.de/content/";
                    break;
                case "fr":
                    intelUrl = "https://www.intel.fr/content/";
                    break;
                case "it":
                    intelUrl = "https://www.intel.it/content/";
                    break;
                case "ja":
                    intelUrl = "https://www.intel.co.jp/content/";
                    break;
                case "ko":
                    intelUrl = "https://www.intel.co.kr/content/";
                    break;
                case "pt":
                    intelUrl = "https://www.intel.com.br/content/";
                    break;
                case "ru":
                    intelUrl = "https://www.intel.ru/content/";
                    break;
                default:
                    intelUrl = "https://www.intel.com/content/";
                    break;
            }

            // A quote followed by a site-relative path becomes a quote followed by the chosen
            // root, so href="/content/a.html" turns into the root followed by a.html. Every
            // backslash is then removed. A null description becomes an empty string, which later
            // counts as absent.
            var description = product.Description == null ? "" : product.Description.Replace("\"/content/", $"\"{intelUrl}").Replace(@"\", "");

            var supportDescription = product.SupportDescription == null ? "" : product.SupportDescription.Replace("\"/content/", $"\"{intelUrl}").Replace(@"\", "");

            var twitterDescription = product.TwitterDescription == null ? "" : product.TwitterDescription.Replace("\"/content/", $"\"{intelUrl}").Replace(@"\", "");

            var phoneDescription = product.PhoneDescription == null ? "" : product.PhoneDescription.Replace("\"/content/", $"\"{intelUrl}").Replace(@"\", "");

            var html = "";

            // Matches phone-like text that ends in three digits, a dash, dot or whitespace, and
            // four digits, with optional parenthesised or plain digit groups before it; for
            // example "(800) 555-1234" matches as a whole.
            var regex = new Regex(@"\d?(\s?|-?|\+?|\.?)((\(\d{1,4}\))|(\d{1,3})|\s?)(\s?|-?|\.?)((\(\d{1,3}\))|(\d{1,3})|\s?)(\s?|-?|\.?)((\(\d{1,3}\))|(\d{1,3})|\s?)(\s?|-?|\.?)\d{3}(-|\.|\s)\d{4}");

            var fontFamily = "@font-face { font-family: IntelClear; src: url('Fonts/IntelClear_Rg.ttf') } ";

            // Doubled braces are literal CSS braces inside the interpolated string.
            var css = $"{fontFamily}body {{margin:20px 0; font-size:14px; font-family: IntelClear; color: #555555; background-color:#f3f3f3; }} h1 {{color:#0071c5; font-weight:100; font-size:22px; margin: 10px 0; padding: 12px 20px 0 20px;}} h2 {{ color: #555555; font-size:18px; font-weight: bold; margin: 10px 0; padding: 12px 20px 0 20px; }} p {{ margin-top: 0; padding: 0 20px 10px 20px; }} div {{background-color:#fff;}} a {{ text-decoration: none; color: #0071c5; }} table {{ margin: 0 20px }} td {{ padding: 10px 0; font-size: 14px; }} img {{height: 25px; vertical-align: text-bottom; padding-right: 10px; }}";

            if (!string.IsNullOrEmpty(description))
            {
                html += description;
            }

            // A section is added only when both its title and its rewritten description are
            // non-empty; the icon path is appended to a fixed host whatever the language.
            if (!string.IsNullOrEmpty(product.SupportCommunityTitle) && !string.IsNullOrEmpty(supportDescription))
            {
                html += $"<div><h1><a href=\"{product.SupportLinkUrl}\"><img src=\"https://www.intel.com{product.SupportIcon}\" alt=\"{product.SupportIconAltText}\">{product.SupportCommunityTitle}</a></h1>{supportDescription}</div>";
            }

            if (!string.IsNullOrEmpty(product.TwitterTitle) && !string.IsNullOrEmpty(twitterDescription))
            {
                html += $"<div><h1><a href=\"{product.TwitterUrl}\"><img src=\"https://www.intel.com{product.TwitterIcon}\" alt=\"{product.TwitterIconAltText}\">{product.TwitterTitle}</a></h1>{twitterDescription}</div>";
            }

            if (!string.IsNullOrEmpty(product.PhoneTitle) && !string.IsNullOrEmpty(phoneDescription))
            {
                html += $"<div><h2>{product.PhoneTitle}</h2>";

                var matches = regex.Matches(phoneDescription);

                // Each number once: Replace links all its occurrences
                foreach (var match in matches.Cast<Match>().Select(m => m.Value.Trim()).Distinct())
                {
                    var phoneNumber = match.ToString().Trim();

                    if (!string.IsNullOrEmpty(phoneNumber))
                    {
                        // Only dashes, parentheses and spaces are stripped for the tel: target, so
                        // "(800) 555-1234" links to tel:8005551234, while any dots or plus sign
                        // stay in it.
                        var urlNumber = phoneNumber.Replace("-", "").Replace("(", "").Replace(")", "").Replace(" ", "");
                        urlNumber = $"<a href=\"tel:{urlNumber}\">{phoneNumber}</a>";
                        phoneDescription = phoneDescription.Replace(phoneNumber, urlNumber);
                    }
                }

                html += $"{phoneDescription}</div>";
            }

            // Decided from the descriptions alone, so a non-empty description whose title is empty
            // still suppresses the button even though its section was not rendered.
            if (string.IsNullOrEmpty(supportDescription) && string.IsNullOrEmpty(twitterDescription) && string.IsNullOrEmpty(phoneDescription))
            {
                css += ".createTicket {background-color: #00acee; color: #fff; margin: 20px 0 10px 0; padding: 10px; border-radius: 4px; height: 28px; }";
                html += $"<div style=\"text-align:center; background-color:transparent;\"><a href=\"request-support\" class=\"createTicket\">{Global.CreateATicket}</a></p></div>";
            }

            html = $"<html><body><style>{css}</style>{html}</body></html>";

            // Assigns the backing field directly, skipping SetField for Html.
            _html = html;

            // The base URL lets relative references, such as the font file named in the CSS,
            // resolve inside the web view.
            Source = new HtmlWebViewSource
            {
                Html = html,
                BaseUrl = DependencyService.Get<IBaseUrl>().Get()
            };
        }

        #endregion Constructors
    }
}
