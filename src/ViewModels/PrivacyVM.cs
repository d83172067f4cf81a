/*
 * Builds the privacy notice screen as one HTML page held in Source for a web view. The constructor
 * assembles three pieces in order: @font-face rules for two bundled font files, a CSS block from a
 * format string, and body markup built from Global resource strings. It then wraps them in a page
 * whose base URL comes from the IBaseUrl service, so the relative font paths can load. The page is
 * built only once per instance, when the view model is created.
 */
namespace PrideRia.Core.ViewModels
{
    using System.Text;
    using PrideRia.Core.Interfaces;
    using Xamarin.Forms;
    using PrideRia.Core.Resources;

	public class PrivacyVM : ViewModelBase
	{
		private HtmlWebViewSource _source;
        /// <summary>
        /// SetField raises a change notification, so a web view bound to Source is told of the new
        /// page.
        /// </summary>
        public HtmlWebViewSource Source
		{
			get { return _source; }
            set {
                SetField(ref _source, value); 
            }
		}


		public PrivacyVM() : base(true)
        {
            // The url() paths are relative, so they resolve against the BaseUrl given to the
            // HtmlWebViewSource below. IntelClear is the regular face used for body and headings;
            // IntelClear-Light is used only by h1.light.
            string Fontstyle = "@font-face { font-family: IntelClear; src: url('Fonts/IntelClear_Rg.ttf') } " +
                               "@font-face { font-family: IntelClear-Light; src: url('Fonts/IntelClear_Lt.ttf') } ";

            // The CSS goes through AppendFormat so that the text sizes can be supplied as
            // arguments instead of written into the rules.
            var bodystyle = new StringBuilder();
            // Literal CSS braces are doubled as {{ and }} so that AppendFormat does not read them
            // as placeholders. {0} is an empty string, so it adds nothing to the body and h1
            // rules; {1} gives body-text-size 14px, and {2} gives h1-text-size 20px.
            // -webkit-text-size-adjust: none keeps WebKit from enlarging text on its own. The list
            // rules drop the default bullets and place a › character 10px to the left of each
            // item.
            bodystyle.AppendFormat("body {{-webkit-text-size-adjust: none; margin: 20px; background-color: #f3f3f3; color: #555555; {0}" +
                                   "font-family: IntelClear; }} " +
                                   ".body-text-size{{ font-size:{1}; }} " +
                                   "p {{ margin-bottom: 10px; }} " +
                             @"p.copyright {{ margin-top: 20px; }} " +
                              "a {{ color: #0071c5; text-decoration: none; }} " +
                   @"h1 {{ {0}font-family: IntelClear; margin-top: 20px; margin-bottom: 10px; }} " +
                           ".h1-text-size{{ font-size:{2}; }} " +
                   @"h1.light {{ font-family: IntelClear-Light; font-weight: 100; }} " +
                            "ul {{ list-style:none; }} " +
                            "li {{ margin-bottom: 5px; }} " +
                 @"ul li:before {{content: '›'; position: absolute; margin-left: -10px; }}",
               "",
               "14px",
               "20px"
              );


            // This formatted CSS is later placed after the @font-face rules inside one style
            // element.
            var styleBlock = bodystyle.ToString();

            // The page opens with the last-revised line, then alternates h1 sections with h2
            // subsections, each heading wrapped in a size-class span and followed by one
            // paragraph. Every text comes from a Global resource property and is inserted as is,
            // so markup inside a resource string renders as HTML and its < or & characters are not
            // escaped. The NewLine values only separate sections in the source and do not change
            // the rendered layout.
            var htmlBody = @"<p>" + Global.PrivacyLastRevised + "</p>"+
                           @"<h1><span class='h1-text-size'>" + Global.PrivacyYourInfo + "</span></h1><p>" + Global.PrivacyYourInfoPara1 + "</p>" + System.Environment.NewLine +
                           "<h1><span class='h1-text-size'>" + Global.PrivacyAddNoticeSupp + "</span></h1><p>" + Global.PrivacyAddNoticeSuppPara1 + "</p>" + System.Environment.NewLine +
                           "<h1><span class='h1-text-size'>" + Global.PrivacyInfoCollect + "</span></h1><p>" + Global.PrivacyInfoCollectPara1 + "</p> " + System.Environment.NewLine +
                            @"<h2><span class='h2-text-size'>" + Global.PrivacyInfoVoluntarily + "</span></h2><p>" + Global.PrivacyInfoVoluntarilyPara1 + "</p>" + System.Environment.NewLine +
                           "<h2><span class='h2-text-size'>" + Global.PrivacyDeviceProductOp + "</span></h2><p>" + Global.PrivacyDeviceProductOpPara1 + "</p>" + System.Environment.NewLine +
                           "<h2><span class='h2-text-size'>" + Global.PrivacyInfoThirdParty + "</span></h2><p>" + Global.PrivacyInfoThirdPartyPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyThruWebServ + "</span></h2><p>" + Global.PrivacyThruWebServPara1 + "</p>     " + System.Environment.NewLine +
                            "<h1><span class='h1-text-size'>" + Global.PrivacyUseInfo + "</span></h1><p>" + Global.PrivacyUseInfoPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyToComm + "</span></h2><p>" + Global.PrivacyToCommPara1 + "</p>     " + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyBusOps + "</span></h2><p>" + Global.PrivacyBusOpsPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyFuncDevImp + "</span></h2><p>" + Global.PrivacyFuncDevImpPara1 + "</p>     " + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyProdUpdate + "</span></h2><p>" + Global.PrivacyProdUpdatePara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyAdvertMarket + "</span></h2><p>" + Global.PrivacyAdvertMarketPara1 + "</p>     " + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyAutoDecision + "</span></h2><p>" + Global.PrivacyAutoDecisionPara1 + "</p> " + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyLegalEEA + "</span></h2><p>" + Global.PrivacyLegalEEAPara1 + "</p>" + System.Environment.NewLine +
                            "<h1><span class='h1-text-size'>" + Global.PrivacyShareInfo + "</span></h1><p>" + Global.PrivacyShareInfoPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyWithAffSub + "</span></h2><p>" + Global.PrivacyWithAffSubPara1 + "</p>     " + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyWithSupp + "</span></h2><p>" + Global.PrivacyWithSuppPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyWithPart + "</span></h2><p>" + Global.PrivacyWithPartPara1 + "</p>     " + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyForAdvertMrkt + "</span></h2><p>" + Global.PrivacyForAdvertMrktPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacySalesMergeAcq + "</span></h2><p>" + Global.PrivacySalesMergeAcqPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyResearchStudy + "</span></h2><p>" + Global.PrivacyResearchStudyPara1 + "</p>     " + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyWithConsent + "</span></h2><p>" + Global.PrivacyWithConsentPara1 + "</p>" + System.Environment.NewLine +
                            "<h1><span class='h1-text-size'>" + Global.PrivacyChoiceRight + "</span></h1><p>" + Global.PrivacyChoiceRightPara1 + "</p>     " + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyAccessCorrectionDelInfo + "</span></h2><p>" + Global.PrivacyAccessCorrectionDelInfoPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyPrivacyRightResidentEU + "</span></h2><p>" + Global.PrivacyPrivacyRightResidentEUPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyAdvertMktgChoice + "</span></h2><p>" + Global.PrivacyAdvertMktgChoicePara1 + "</p>     " + System.Environment.NewLine +
                            "<h1><span class='h1-text-size'>" + Global.PrivacyOtherRelInfo + "</span></h1><p>" + Global.PrivacyOtherRelInfoPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacySecurity + "</span></h2><p>" + Global.PrivacySecurityPara1 + "</p>     " + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyPersonalInfoMinor + "</span></h2><p>" + Global.PrivacyPersonalInfoMinorPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyIntlCompliance + "</span></h2><p>" + Global.PrivacyIntlCompliancePara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyRetention + "</span></h2><p>" + Global.PrivacyRetentionPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyThirdPartyServ + "</span></h2><p>" + Global.PrivacyThirdPartyServPara1 + "</p>" + System.Environment.NewLine +
                            "<h2><span class='h2-text-size'>" + Global.PrivacyChangesPolicy + "</span></h2><p>" + Global.PrivacyChangesPolicyPara1 + "</p>" + System.Environment.NewLine +
                            "<h1><span class='h1-text-size'>" + Global.PrivacyHowToContact + "</span></h1><p>" + Global.PrivacyHowToContactPara1 + "</p>";

            // The style element sits inside body rather than head, and WebKit still applies it.
            // The viewport meta fixes the width to the device and sets maximum-scale 1.0, which
            // stops zooming in. The whole body is wrapped in body-text-size, so paragraphs get
            // 14px while h1 spans get 20px.
            var html = " <html>" +
                       "<head>" +
                       "<meta name='viewport' content='width=device-width; initial-scale=1.0; maximum-scale=1.0;'>" +
                       "</head>" +
                       "<body>" +
                       "<style>" + Fontstyle + styleBlock + "</style>" +
                       "<span class='body-text-size'>" + htmlBody + "</span>" +
                       "</body>" +
                       "</html>";

            // The relative Fonts/ paths in the style block are resolved against the value that the
            // IBaseUrl service returns here.
            Source = new HtmlWebViewSource
            {
                Html = html,
                BaseUrl = DependencyService.Get<IBaseUrl>().Get()
            };
		}
	}
}
