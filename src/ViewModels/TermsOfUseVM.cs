using System.Text;
using PrideRia.Core.Interfaces;
using Xamarin.Forms;
using PrideRia.Core.Resources;

namespace PrideRia.Core.ViewModels
{
    public class TermsOfUseVM : ViewModelBase
    {
        /// <summary>
        /// Assigned only in the constructor and raises no change notification, unlike
        /// TrademarksVM.Source.
        /// </summary>
        public HtmlWebViewSource Source { get; set; }
        public TermsOfUseVM(): base(true)
        {
            //CSS and top matter
            string cssBlock = "@font-face { font-family: IntelClear; src: url('Fonts/IntelClear_Rg.ttf') } @font-face { font-family: IntelClear-Light; src: url('Fonts/IntelClear_Lt.ttf') } @font-face { font-family: IntelClear-LightItalic; src: url('Fonts/IntelClear_LtIt.ttf') } ";
            var style = new StringBuilder();
            style.AppendFormat("body {{-webkit-text-size-adjust: none; margin: 20px; background-color: #f3f3f3; color: #555555; {0}font-family: IntelClear; }} .body-text-size{{ font-size:{1}; }} p {{ margin-bottom: 10px; }} p.disclaimer {{ font-family: IntelClear-LightItalic; font-style: italic; }} p.copyright {{ margin-top: 20px; }} a {{ color: #0071c5; text-decoration: none; }} h1 {{ {0}font-family: IntelClear-Light; font-weight: 100; margin-top: 20px; margin-bottom: 10px; }} .h1-text-size{{ font-size:{2}; }} ul {{ list-style:none; }} li {{ margin-bottom: 5px; }} ul li:before {{content: '\u203A'; position: absolute; margin-left: -10px; }}", "", "12px", "20px");
            string css = style.ToString();

            // Resource strings are joined into the markup without HTML encoding, so any tags they
            // contain are rendered as HTML.
            string summary = "<p class='disclaimer'>" + Global.PleaseReadTerms + "</p>";

            //General, Security & Privacy, Use of Intel Interactive Sites
            string listItems = "<h1><span class='h1-text-size'>" + Global.ScopeOfTerms + "</span></h1><p>" + Global.TheseTerms + "</p><p>" + Global.IntelMayProvide + "</p>";
            // Each section is an h1 whose text sits in an h1-text-size span, followed by
            // paragraphs that often open with a bold run-in label.
            listItems = listItems + "<h1><span class='h1-text-size'>" + Global.SecurityAndPrivacy + "</span></h1><p><b>" + Global.PersonalInformation + ":</b> " + Global.InformationSubmitted + "</p><p><b>" + Global.MemberAccount + "</b> " + Global.IntelRequireMemberAccount + "</p>";
            listItems = listItems + "<h1><span class='h1-text-size'>" + Global.UseTerms + "</span></h1><p><b>" + Global.PersonalNonCommercial + "</b> " + Global.ThisWebSite + "</p><p>" + Global.YouMayNot + "</p><p><b>" + Global.NoUnlawful + "</b> " + Global.YouAgree + "</p>";
            // These twelve items render as a numbered list through type='1'; the custom marker
            // rule in the CSS targets only ul items, so this ol keeps its numbers.
            listItems = listItems + "<ol type='1'><li>" + Global.UploadUnlawful + "</li><li>" + Global.UseTheWebSites + "</li><li>" + Global.Impersonate + "</li><li>" + Global.ForgeHeaders + "</li><li>" + Global.UploadNotHaveRight + "</li><li>" + Global.UploadInfringes + "</li><li>" + Global.UploadUnsolicited + "</li><li>" + Global.UploadViruses + "</li><li>" + Global.NotUseInManner + "</li><li>" + Global.NotAttempt + "</li><li>" + Global.ViolateLaw + "</li><li>" + Global.ProvideMaterial + "</li></ol>";
            listItems = listItems + "<p><b>" + Global.USGovernment + "</b> " + Global.TheMaterials + "</p><p><b>" + Global.CopyrightPermissions + "</b> " + Global.TheCopyright + "</p>";

            //Notices & Disclosures
            listItems = listItems + "<h1><span class='h1-text-size'>" + Global.NoticesAndDisclosures + "</span></h1><p><b>" + Global.ExclulsionsOfWarranty + "</b> " + Global.TheMaterialsAndIntelWebSites + "</p>";
            // The CSS sets list-style:none on ul, and each li instead gets the marker character
            // placed absolutely 10px to its left.
            listItems = listItems + "<ul><li>" + Global.UseOfWeb + "</li><li>" + Global.AnyMaterial + "</li><li>" + Global.InNoEventDamages + "</li></ul>";
            listItems = listItems + "<p><b>" + Global.Limitation + "</b> " + Global.YouExpressly + "</p><ul><li>" + Global.InNoEventLiable + "</li><li>" + Global.AnyLoss + "</li><li>" + Global.TheseLimitations + "</li></ul>";
            listItems = listItems + "<p><b>" + Global.Indemnification + "</b> " + Global.YouAgreeToIndemnify + "</p><p><b>" + Global.AccuracyAndCompleteness + "</b> " + Global.IntelDoesNotWarrant + "</p><p><b>" + Global.ChangesAndUpdates + "</b> " + Global.IntelReservesTheRight + "</p><p><b>" + Global.ForwardLooking + "</b> " + Global.SomeOfTheInformation + "</p>";

            //INTEL NOTICES
            listItems = listItems + "<h1><span class='h1-text-size'>" + Global.ContentRelatedNotices + "</span></h1><p><b>" + Global.Ownership + "</b> " + Global.YouAcknowledge + "</p><p><b>" + Global.Translations + "</b> " + Global.WhereIntelHasProvided + "</p><p><b>" + Global.ThirdParty + "</b> " + Global.MayContainThirdParty + " <b>" + Global.AnyMaterialDownloaded + "</b> " + Global.ByYourUse + "</p>";
            listItems = listItems + "<h1><span class='h1-text-size'>" + Global.IntelProductNotices + "</span></h1><p><b>" + Global.Limitations + "</b> " + Global.WithRegardToInformation + "</p><p><b>" + Global.UseOfIntelProducts + "</b> " + Global.IntelProductsAreNotIntended + "</p><p><b>" + Global.ChangesToSpecifications + "</b> " + Global.IntelMayMakeChanges + "</p><p><b>" + Global.ProcessorNumbers + "</b> " + Global.IntelProcessorNumbers + "</p>";
            listItems = listItems + "<p><b>" + Global.DefectsAndErrata + "</b> " + Global.TheProductsDescribed + "</p><p><b>" + Global.BenchmarksAndPerformanceClaims + "</b> " + Global.AnyPerformanceTests + "</p><p>" + Global.SoftwareAndWorkloads + "</p><p><b>" + Global.NonIntelBenchmarks + "</b> " + Global.IntelDoesNotControl + "</p><p><b>" + Global.SimulatedBenchmarks + "</b> " + Global.ResultsSimulated + "</p>";

            //NOTICE INTEL SOFTWARE
            listItems = listItems + "<h1><span class='h1-text-size'>" + Global.NoticeIntelSoftware + "</span></h1><p>" + Global.AnyIntelSoftware + "</p><p>" + Global.WithoutLimitingForegoing + "</p><p>" + Global.ForYourConvenience + "</p>";

            //INTEL DOCUMENTS
            listItems = listItems + "<h1><span class='h1-text-size'>" + Global.NoticeIntelDocuments + "</span></h1><p>" + Global.PermissionToUse + "</p><p>" + Global.DocumentsSpecified + "</p><p>" + Global.NoRepresentations + "</p><p>" + Global.DocumentsRelatedGraphics + "</p>";

            //DMCA Copyright
            listItems = listItems + "<h1><span class='h1-text-size'>" + Global.DMCACopyright + "</span></h1><p>" + Global.PursuantToTitle + "</p><p>" + Global.NoticeAndProcedure + "</p><p>" + Global.IntelMayTerminate + "</p>";

            //USER-GENERATED CONTENT
            listItems = listItems + "<h1><span class='h1-text-size'>" + Global.UserContent + "</span></h1><p><b>" + Global.Definition + "</b> " + Global.UserContentSubmissions + "</p><p><b>" + Global.NonEndorsement + "</b> " + Global.IntelDoesNotEndorse + "</p><p><b>" + Global.Ownership + "</b> " + Global.IntelDoesNotClaimOwnership + "</p>";
            listItems = listItems + "<p><b>" + Global.License + "</b> " + Global.UnlessOtherwiseSpecified + "</p><p><b>" + Global.UserSubmittedCode + "</b> " + Global.AnyUserSubmittedCode + "</p><p><b>" + Global.WarrantiesAndRepresentations + "</b> " + Global.ByPosting + "</p><p><b>" + Global.ModerationOrPreScreening + "</b> " + Global.IntelMayModerate + "</p>";

            //Links to Other Sites
            listItems = listItems + "<h1><span class='h1-text-size'>" + Global.LinksToOtherSites + "</span></h1><p>" + Global.TheLinkedSites + "</p><h1><span class='h1-text-size'>" + Global.Unsolicited + "</span></h1><p>" + Global.IntelOrItsEmployees + "</p>";

            //General
            listItems = listItems + "<h1><span class='h1-text-size'>" + Global.General + "</span></h1><p>" + Global.UserAccess + "</p><p>" + Global.IntelMakesNoRepresentation + "</p><p>" + Global.TheseTermsConstitute + "</p><p>" + Global.InCaseOfViolation + "</p><p>" + Global.IntelMayReviseTerms + "</p>";
            // Copywrite term
            string copyright = "<p class='copyright'>" + Global.CopyrightTerms + "</p>";

            // The style block sits inside body, after the head, and all content is wrapped in a
            // body-text-size span so text inherits 12px; headings override this with their own
            // 20px h1-text-size span. The viewport meta tag fixes the width to the device width at
            // a scale of 1.0.
            string allText = "<html><head><meta name='viewport' content='width=device-width; initial-scale=1.0; maximum-scale=1.0;'></head><body><style>" + cssBlock + css + "</style><span class='body-text-size'>" + summary + listItems + copyright + "</span></body></html>";
            // Relative 'Fonts/...' URLs resolve against this BaseUrl; DependencyService.Get
            // returns null when no IBaseUrl implementation is registered, and the Get() call then
            // throws.
            Source = new HtmlWebViewSource { Html = allText, BaseUrl = DependencyService.Get<IBaseUrl>().Get() };

        }

    }
}
