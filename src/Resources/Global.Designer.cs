namespace PrideRia.Core.Resources {
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Global {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Global() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrideRia.Core.Resources.Global", typeof(Global).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AccountInformation {
            get {
                return ResourceManager.GetString("AccountInformation", resourceCulture);
            }
        }
        
        public static string AccountNotReady {
            get {
                return ResourceManager.GetString("AccountNotReady", resourceCulture);
            }
        }
        
        public static string AccountRequired {
            get {
                return ResourceManager.GetString("AccountRequired", resourceCulture);
            }
        }
        
        public static string AccountRequiredExplanatoryCopy {
            get {
                return ResourceManager.GetString("AccountRequiredExplanatoryCopy", resourceCulture);
            }
        }
        
        public static string AccuracyAndCompleteness {
            get {
                return ResourceManager.GetString("AccuracyAndCompleteness", resourceCulture);
            }
        }
        
        public static string Activity {
            get {
                return ResourceManager.GetString("Activity", resourceCulture);
            }
        }
        
        public static string AddCommentsAttachments {
            get {
                return ResourceManager.GetString("AddCommentsAttachments", resourceCulture);
            }
        }
        
        public static string AddCommentsOrAttachments {
            get {
                return ResourceManager.GetString("AddCommentsOrAttachments", resourceCulture);
            }
        }
        
        public static string AddToCompare {
            get {
                return ResourceManager.GetString("AddToCompare", resourceCulture);
            }
        }
        
        public static string AfterVerifying {
            get {
                return ResourceManager.GetString("AfterVerifying", resourceCulture);
            }
        }
        
        public static string Alert {
            get {
                return ResourceManager.GetString("Alert", resourceCulture);
            }
        }
        
        public static string Allow {
            get {
                return ResourceManager.GetString("Allow", resourceCulture);
            }
        }
        
        public static string AM {
            get {
                return ResourceManager.GetString("AM", resourceCulture);
            }
        }
        
        public static string Anonymous {
            get {
                return ResourceManager.GetString("Anonymous", resourceCulture);
            }
        }
        
        public static string AnyIntelSoftware {
            get {
                return ResourceManager.GetString("AnyIntelSoftware", resourceCulture);
            }
        }
        
        public static string AnyLoss {
            get {
                return ResourceManager.GetString("AnyLoss", resourceCulture);
            }
        }
        
        public static string AnyMaterial {
            get {
                return ResourceManager.GetString("AnyMaterial", resourceCulture);
            }
        }
        
        public static string AnyMaterialDownloaded {
            get {
                return ResourceManager.GetString("AnyMaterialDownloaded", resourceCulture);
            }
        }
        
        public static string AnyPerformanceTests {
            get {
                return ResourceManager.GetString("AnyPerformanceTests", resourceCulture);
            }
        }
        
        public static string AnyUserSubmittedCode {
            get {
                return ResourceManager.GetString("AnyUserSubmittedCode", resourceCulture);
            }
        }
        
        public static string ArkLinkInfo {
            get {
                return ResourceManager.GetString("ArkLinkInfo", resourceCulture);
            }
        }
        
        public static string AttachPhotoFile {
            get {
                return ResourceManager.GetString("AttachPhotoFile", resourceCulture);
            }
        }
        
        public static string Automatically {
            get {
                return ResourceManager.GetString("Automatically", resourceCulture);
            }
        }
        
        public static string AutomaticallyWiFiOnly {
            get {
                return ResourceManager.GetString("AutomaticallyWiFiOnly", resourceCulture);
            }
        }
        
        public static string BadDatabase {
            get {
                return ResourceManager.GetString("BadDatabase", resourceCulture);
            }
        }
        
        public static string BadDatabaseNoNetwork {
            get {
                return ResourceManager.GetString("BadDatabaseNoNetwork", resourceCulture);
            }
        }
        
        public static string BenchmarksAndPerformanceClaims {
            get {
                return ResourceManager.GetString("BenchmarksAndPerformanceClaims", resourceCulture);
            }
        }
        
        public static string Between8And15 {
            get {
                return ResourceManager.GetString("Between8And15", resourceCulture);
            }
        }
        
        public static string Bluetooth {
            get {
                return ResourceManager.GetString("Bluetooth", resourceCulture);
            }
        }
        
        public static string BrowserAlert {
            get {
                return ResourceManager.GetString("BrowserAlert", resourceCulture);
            }
        }
        
        public static string ByPosting {
            get {
                return ResourceManager.GetString("ByPosting", resourceCulture);
            }
        }
        
        public static string ByYourUse {
            get {
                return ResourceManager.GetString("ByYourUse", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CancelCloseRequest {
            get {
                return ResourceManager.GetString("CancelCloseRequest", resourceCulture);
            }
        }
        
        public static string CannotAttachFiles {
            get {
                return ResourceManager.GetString("CannotAttachFiles", resourceCulture);
            }
        }
        
        public static string CantFindProduct {
            get {
                return ResourceManager.GetString("CantFindProduct", resourceCulture);
            }
        }
        
        public static string CaseStatusClosed {
            get {
                return ResourceManager.GetString("CaseStatusClosed", resourceCulture);
            }
        }
        
        public static string CaseStatusDraft {
            get {
                return ResourceManager.GetString("CaseStatusDraft", resourceCulture);
            }
        }
        
        public static string CaseStatusNew {
            get {
                return ResourceManager.GetString("CaseStatusNew", resourceCulture);
            }
        }
        
        public static string CaseStatusOpen {
            get {
                return ResourceManager.GetString("CaseStatusOpen", resourceCulture);
            }
        }
        
        public static string ChangesAndUpdates {
            get {
                return ResourceManager.GetString("ChangesAndUpdates", resourceCulture);
            }
        }
        
        public static string ChangesToSpecifications {
            get {
                return ResourceManager.GetString("ChangesToSpecifications", resourceCulture);
            }
        }
        
        public static string CheckWarranty {
            get {
                return ResourceManager.GetString("CheckWarranty", resourceCulture);
            }
        }
        
        public static string ClearQueue {
            get {
                return ResourceManager.GetString("ClearQueue", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string Closed {
            get {
                return ResourceManager.GetString("Closed", resourceCulture);
            }
        }
        
        public static string ClosedRequests {
            get {
                return ResourceManager.GetString("ClosedRequests", resourceCulture);
            }
        }
        
        public static string Compare {
            get {
                return ResourceManager.GetString("Compare", resourceCulture);
            }
        }
        
        public static string CompareNow {
            get {
                return ResourceManager.GetString("CompareNow", resourceCulture);
            }
        }
        
        public static string CompareProducts {
            get {
                return ResourceManager.GetString("CompareProducts", resourceCulture);
            }
        }
        
        public static string CompareQueueEmpty {
            get {
                return ResourceManager.GetString("CompareQueueEmpty", resourceCulture);
            }
        }
        
        public static string CompareQueueFull {
            get {
                return ResourceManager.GetString("CompareQueueFull", resourceCulture);
            }
        }
        
        public static string CompatibleProducts {
            get {
                return ResourceManager.GetString("CompatibleProducts", resourceCulture);
            }
        }
        
        public static string Confirmation {
            get {
                return ResourceManager.GetString("Confirmation", resourceCulture);
            }
        }
        
        public static string ConfirmPassword {
            get {
                return ResourceManager.GetString("ConfirmPassword", resourceCulture);
            }
        }
        
        public static string ContactSupport {
            get {
                return ResourceManager.GetString("ContactSupport", resourceCulture);
            }
        }
        
        public static string ContentRelatedNotices {
            get {
                return ResourceManager.GetString("ContentRelatedNotices", resourceCulture);
            }
        }
        
        public static string Copyright {
            get {
                return ResourceManager.GetString("Copyright", resourceCulture);
            }
        }
        
        public static string CopyrightOnly {
            get {
                return ResourceManager.GetString("CopyrightOnly", resourceCulture);
            }
        }
        
        public static string CopyrightPermissions {
            get {
                return ResourceManager.GetString("CopyrightPermissions", resourceCulture);
            }
        }
        
        public static string CopyrightTerms {
            get {
                return ResourceManager.GetString("CopyrightTerms", resourceCulture);
            }
        }
        
        public static string CountryRegion {
            get {
                return ResourceManager.GetString("CountryRegion", resourceCulture);
            }
        }
        
        public static string CountryRegionCode {
            get {
                return ResourceManager.GetString("CountryRegionCode", resourceCulture);
            }
        }
        
        public static string CountryRegionCodeRequired {
            get {
                return ResourceManager.GetString("CountryRegionCodeRequired", resourceCulture);
            }
        }
        
        public static string CountryRegionRequired {
            get {
                return ResourceManager.GetString("CountryRegionRequired", resourceCulture);
            }
        }
        
        public static string CreateATicket {
            get {
                return ResourceManager.GetString("CreateATicket", resourceCulture);
            }
        }
        
        public static string Daily {
            get {
                return ResourceManager.GetString("Daily", resourceCulture);
            }
        }
        
        public static string DefectsAndErrata {
            get {
                return ResourceManager.GetString("DefectsAndErrata", resourceCulture);
            }
        }
        
        public static string Definition {
            get {
                return ResourceManager.GetString("Definition", resourceCulture);
            }
        }
        
        public static string DescribeYourIssue {
            get {
                return ResourceManager.GetString("DescribeYourIssue", resourceCulture);
            }
        }
        
        public static string Desktop {
            get {
                return ResourceManager.GetString("Desktop", resourceCulture);
            }
        }
        
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        public static string DidntReceiveEmail {
            get {
                return ResourceManager.GetString("DidntReceiveEmail", resourceCulture);
            }
        }
        
        public static string DiscontinuedText {
            get {
                return ResourceManager.GetString("DiscontinuedText", resourceCulture);
            }
        }
        
        public static string DMCACopyright {
            get {
                return ResourceManager.GetString("DMCACopyright", resourceCulture);
            }
        }
        
        public static string DocumentsRelatedGraphics {
            get {
                return ResourceManager.GetString("DocumentsRelatedGraphics", resourceCulture);
            }
        }
        
        public static string DocumentsSpecified {
            get {
                return ResourceManager.GetString("DocumentsSpecified", resourceCulture);
            }
        }
        
        public static string DontAllow {
            get {
                return ResourceManager.GetString("DontAllow", resourceCulture);
            }
        }
        
        public static string DownloadDatabaseErrorMessage {
            get {
                return ResourceManager.GetString("DownloadDatabaseErrorMessage", resourceCulture);
            }
        }
        
        public static string DownloadsDrivers {
            get {
                return ResourceManager.GetString("DownloadsDrivers", resourceCulture);
            }
        }
        
        public static string DowntimeMessage {
            get {
                return ResourceManager.GetString("DowntimeMessage", resourceCulture);
            }
        }
        
        public static string DraftRequests {
            get {
                return ResourceManager.GetString("DraftRequests", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string EmailHasBeenSent {
            get {
                return ResourceManager.GetString("EmailHasBeenSent", resourceCulture);
            }
        }
        
        public static string EmailInvalid {
            get {
                return ResourceManager.GetString("EmailInvalid", resourceCulture);
            }
        }
        
        public static string EmailRequired {
            get {
                return ResourceManager.GetString("EmailRequired", resourceCulture);
            }
        }
        
        public static string Embedded {
            get {
                return ResourceManager.GetString("Embedded", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorGettingProductList {
            get {
                return ResourceManager.GetString("ErrorGettingProductList", resourceCulture);
            }
        }
        
        public static string ExclulsionsOfWarranty {
            get {
                return ResourceManager.GetString("ExclulsionsOfWarranty", resourceCulture);
            }
        }
        
        public static string FailedToAddAttachment {
            get {
                return ResourceManager.GetString("FailedToAddAttachment", resourceCulture);
            }
        }
        
        public static string FailedToAddComment {
            get {
                return ResourceManager.GetString("FailedToAddComment", resourceCulture);
            }
        }
        
        public static string FailedToCloseRequest {
            get {
                return ResourceManager.GetString("FailedToCloseRequest", resourceCulture);
            }
        }
        
        public static string FailedToLoadData {
            get {
                return ResourceManager.GetString("FailedToLoadData", resourceCulture);
            }
        }
        
        public static string FailedToResendEmail {
            get {
                return ResourceManager.GetString("FailedToResendEmail", resourceCulture);
            }
        }
        
        public static string FailedToSubmitCase {
            get {
                return ResourceManager.GetString("FailedToSubmitCase", resourceCulture);
            }
        }
        
        public static string Favorites {
            get {
                return ResourceManager.GetString("Favorites", resourceCulture);
            }
        }
        
        public static string FavoritesInstruction {
            get {
                return ResourceManager.GetString("FavoritesInstruction", resourceCulture);
            }
        }
        
        public static string Finished {
            get {
                return ResourceManager.GetString("Finished", resourceCulture);
            }
        }
        
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        public static string FirstNameRequired {
            get {
                return ResourceManager.GetString("FirstNameRequired", resourceCulture);
            }
        }
        
        public static string ForgeHeaders {
            get {
                return ResourceManager.GetString("ForgeHeaders", resourceCulture);
            }
        }
        
        public static string ForwardLooking {
            get {
                return ResourceManager.GetString("ForwardLooking", resourceCulture);
            }
        }
        
        public static string ForYourConvenience {
            get {
                return ResourceManager.GetString("ForYourConvenience", resourceCulture);
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        public static string GetStarted {
            get {
                return ResourceManager.GetString("GetStarted", resourceCulture);
            }
        }
        
        public static string GetStartedDetail {
            get {
                return ResourceManager.GetString("GetStartedDetail", resourceCulture);
            }
        }
        
        public static string GetSupport {
            get {
                return ResourceManager.GetString("GetSupport", resourceCulture);
            }
        }
        
        public static string GiveFeedback {
            get {
                return ResourceManager.GetString("GiveFeedback", resourceCulture);
            }
        }
        
        public static string GiveFeedbackDisclaimer {
            get {
                return ResourceManager.GetString("GiveFeedbackDisclaimer", resourceCulture);
            }
        }
        
        public static string GiveFeedbackIntro {
            get {
                return ResourceManager.GetString("GiveFeedbackIntro", resourceCulture);
            }
        }
        
        public static string GiveFeedbackLinkDescription {
            get {
                return ResourceManager.GetString("GiveFeedbackLinkDescription", resourceCulture);
            }
        }
        
        public static string Impersonate {
            get {
                return ResourceManager.GetString("Impersonate", resourceCulture);
            }
        }
        
        public static string InCaseOfViolation {
            get {
                return ResourceManager.GetString("InCaseOfViolation", resourceCulture);
            }
        }
        
        public static string IncludeLetter {
            get {
                return ResourceManager.GetString("IncludeLetter", resourceCulture);
            }
        }
        
        public static string IncludeNumber {
            get {
                return ResourceManager.GetString("IncludeNumber", resourceCulture);
            }
        }
        
        public static string IncludeSpecialCharacter {
            get {
                return ResourceManager.GetString("IncludeSpecialCharacter", resourceCulture);
            }
        }
        
        public static string Indemnification {
            get {
                return ResourceManager.GetString("Indemnification", resourceCulture);
            }
        }
        
        public static string InformationSubmitted {
            get {
                return ResourceManager.GetString("InformationSubmitted", resourceCulture);
            }
        }
        
        public static string InitialView {
            get {
                return ResourceManager.GetString("InitialView", resourceCulture);
            }
        }
        
        public static string InNoEventDamages {
            get {
                return ResourceManager.GetString("InNoEventDamages", resourceCulture);
            }
        }
        
        public static string InNoEventLiable {
            get {
                return ResourceManager.GetString("InNoEventLiable", resourceCulture);
            }
        }
        
        public static string IntelDoesNotClaimOwnership {
            get {
                return ResourceManager.GetString("IntelDoesNotClaimOwnership", resourceCulture);
            }
        }
        
        public static string IntelDoesNotControl {
            get {
                return ResourceManager.GetString("IntelDoesNotControl", resourceCulture);
            }
        }
        
        public static string IntelDoesNotEndorse {
            get {
                return ResourceManager.GetString("IntelDoesNotEndorse", resourceCulture);
            }
        }
        
        public static string IntelDoesNotWarrant {
            get {
                return ResourceManager.GetString("IntelDoesNotWarrant", resourceCulture);
            }
        }
        
        public static string IntelMakesNoRepresentation {
            get {
                return ResourceManager.GetString("IntelMakesNoRepresentation", resourceCulture);
            }
        }
        
        public static string IntelMayMakeChanges {
            get {
                return ResourceManager.GetString("IntelMayMakeChanges", resourceCulture);
            }
        }
        
        public static string IntelMayModerate {
            get {
                return ResourceManager.GetString("IntelMayModerate", resourceCulture);
            }
        }
        
        public static string IntelMayProvide {
            get {
                return ResourceManager.GetString("IntelMayProvide", resourceCulture);
            }
        }
        
        public static string IntelMayReviseTerms {
            get {
                return ResourceManager.GetString("IntelMayReviseTerms", resourceCulture);
            }
        }
        
        public static string IntelMayTerminate {
            get {
                return ResourceManager.GetString("IntelMayTerminate", resourceCulture);
            }
        }
        
        public static string IntelOrItsEmployees {
            get {
                return ResourceManager.GetString("IntelOrItsEmployees", resourceCulture);
            }
        }
        
        public static string IntelProcessorNumbers {
            get {
                return ResourceManager.GetString("IntelProcessorNumbers", resourceCulture);
            }
        }
        
        public static string IntelProductNotices {
            get {
                return ResourceManager.GetString("IntelProductNotices", resourceCulture);
            }
        }
        
        public static string IntelProductsAreNotIntended {
            get {
                return ResourceManager.GetString("IntelProductsAreNotIntended", resourceCulture);
            }
        }
        
        public static string IntelRequireMemberAccount {
            get {
                return ResourceManager.GetString("IntelRequireMemberAccount", resourceCulture);
            }
        }
        
        public static string IntelReservesTheRight {
            get {
                return ResourceManager.GetString("IntelReservesTheRight", resourceCulture);
            }
        }
        
        public static string IntelSupportResponded {
            get {
                return ResourceManager.GetString("IntelSupportResponded", resourceCulture);
            }
        }
        
        public static string Java {
            get {
                return ResourceManager.GetString("Java", resourceCulture);
            }
        }
        
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        public static string LanguageRequired {
            get {
                return ResourceManager.GetString("LanguageRequired", resourceCulture);
            }
        }
        
        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        public static string LastNameRequired {
            get {
                return ResourceManager.GetString("LastNameRequired", resourceCulture);
            }
        }
        
        public static string LastUpdated {
            get {
                return ResourceManager.GetString("LastUpdated", resourceCulture);
            }
        }
        
        public static string LastUpdatedDay {
            get {
                return ResourceManager.GetString("LastUpdatedDay", resourceCulture);
            }
        }
        
        public static string LastUpdatedDays {
            get {
                return ResourceManager.GetString("LastUpdatedDays", resourceCulture);
            }
        }
        
        public static string LastUpdatedTime {
            get {
                return ResourceManager.GetString("LastUpdatedTime", resourceCulture);
            }
        }
        
        public static string LegalInformation {
            get {
                return ResourceManager.GetString("LegalInformation", resourceCulture);
            }
        }
        
        public static string LegalInformationCopy {
            get {
                return ResourceManager.GetString("LegalInformationCopy", resourceCulture);
            }
        }
        
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        public static string Limitation {
            get {
                return ResourceManager.GetString("Limitation", resourceCulture);
            }
        }
        
        public static string Limitations {
            get {
                return ResourceManager.GetString("Limitations", resourceCulture);
            }
        }
        
        public static string LinksToOtherSites {
            get {
                return ResourceManager.GetString("LinksToOtherSites", resourceCulture);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        public static string LoadTranslationsErrorMessage {
            get {
                return ResourceManager.GetString("LoadTranslationsErrorMessage", resourceCulture);
            }
        }
        
        public static string ManageMyAccount {
            get {
                return ResourceManager.GetString("ManageMyAccount", resourceCulture);
            }
        }
        
        public static string MaxAttachmentSize {
            get {
                return ResourceManager.GetString("MaxAttachmentSize", resourceCulture);
            }
        }
        
        public static string MayContainThirdParty {
            get {
                return ResourceManager.GetString("MayContainThirdParty", resourceCulture);
            }
        }
        
        public static string MemberAccount {
            get {
                return ResourceManager.GetString("MemberAccount", resourceCulture);
            }
        }
        
        public static string Microsoft {
            get {
                return ResourceManager.GetString("Microsoft", resourceCulture);
            }
        }
        
        public static string Mobile {
            get {
                return ResourceManager.GetString("Mobile", resourceCulture);
            }
        }
        
        public static string ModerationOrPreScreening {
            get {
                return ResourceManager.GetString("ModerationOrPreScreening", resourceCulture);
            }
        }
        
        public static string MyFavoriteProducts {
            get {
                return ResourceManager.GetString("MyFavoriteProducts", resourceCulture);
            }
        }
        
        public static string MyIntel {
            get {
                return ResourceManager.GetString("MyIntel", resourceCulture);
            }
        }
        
        public static string NeedCameraPermission {
            get {
                return ResourceManager.GetString("NeedCameraPermission", resourceCulture);
            }
        }
        
        public static string Never {
            get {
                return ResourceManager.GetString("Never", resourceCulture);
            }
        }
        
        public static string NewDataAvailable {
            get {
                return ResourceManager.GetString("NewDataAvailable", resourceCulture);
            }
        }
        
        public static string NewUpdateAvailable {
            get {
                return ResourceManager.GetString("NewUpdateAvailable", resourceCulture);
            }
        }
        
        public static string NextStep {
            get {
                return ResourceManager.GetString("NextStep", resourceCulture);
            }
        }
        
        public static string NoClosedRequests {
            get {
                return ResourceManager.GetString("NoClosedRequests", resourceCulture);
            }
        }
        
        public static string NoDatabase {
            get {
                return ResourceManager.GetString("NoDatabase", resourceCulture);
            }
        }
        
        public static string NoDatabaseNoNetwork {
            get {
                return ResourceManager.GetString("NoDatabaseNoNetwork", resourceCulture);
            }
        }
        
        public static string NoDrafts {
            get {
                return ResourceManager.GetString("NoDrafts", resourceCulture);
            }
        }
        
        public static string NonEndorsement {
            get {
                return ResourceManager.GetString("NonEndorsement", resourceCulture);
            }
        }
        
        public static string NoNetworkConnection {
            get {
                return ResourceManager.GetString("NoNetworkConnection", resourceCulture);
            }
        }
        
        public static string NonIntelBenchmarks {
            get {
                return ResourceManager.GetString("NonIntelBenchmarks", resourceCulture);
            }
        }
        
        public static string NoOpenRequests {
            get {
                return ResourceManager.GetString("NoOpenRequests", resourceCulture);
            }
        }
        
        public static string NoRepresentations {
            get {
                return ResourceManager.GetString("NoRepresentations", resourceCulture);
            }
        }
        
        public static string NoResults {
            get {
                return ResourceManager.GetString("NoResults", resourceCulture);
            }
        }
        
        public static string NotAttempt {
            get {
                return ResourceManager.GetString("NotAttempt", resourceCulture);
            }
        }
        
        public static string NotContainSpaces {
            get {
                return ResourceManager.GetString("NotContainSpaces", resourceCulture);
            }
        }
        
        public static string Notice {
            get {
                return ResourceManager.GetString("Notice", resourceCulture);
            }
        }
        
        public static string NoticeAndProcedure {
            get {
                return ResourceManager.GetString("NoticeAndProcedure", resourceCulture);
            }
        }
        
        public static string NoticeIntelDocuments {
            get {
                return ResourceManager.GetString("NoticeIntelDocuments", resourceCulture);
            }
        }
        
        public static string NoticeIntelSoftware {
            get {
                return ResourceManager.GetString("NoticeIntelSoftware", resourceCulture);
            }
        }
        
        public static string NoticesAndDisclosures {
            get {
                return ResourceManager.GetString("NoticesAndDisclosures", resourceCulture);
            }
        }
        
        public static string NotRepeatCharacter {
            get {
                return ResourceManager.GetString("NotRepeatCharacter", resourceCulture);
            }
        }
        
        public static string NotUseInManner {
            get {
                return ResourceManager.GetString("NotUseInManner", resourceCulture);
            }
        }
        
        public static string NoUnlawful {
            get {
                return ResourceManager.GetString("NoUnlawful", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OneClosedRequest {
            get {
                return ResourceManager.GetString("OneClosedRequest", resourceCulture);
            }
        }
        
        public static string OneDraftRequest {
            get {
                return ResourceManager.GetString("OneDraftRequest", resourceCulture);
            }
        }
        
        public static string OneOpenRequest {
            get {
                return ResourceManager.GetString("OneOpenRequest", resourceCulture);
            }
        }
        
        public static string OpenCL {
            get {
                return ResourceManager.GetString("OpenCL", resourceCulture);
            }
        }
        
        public static string OpenRequests {
            get {
                return ResourceManager.GetString("OpenRequests", resourceCulture);
            }
        }
        
        public static string OrderingCode {
            get {
                return ResourceManager.GetString("OrderingCode", resourceCulture);
            }
        }
        
        public static string OrderingCompliance {
            get {
                return ResourceManager.GetString("OrderingCompliance", resourceCulture);
            }
        }
        
        public static string OscLinkInfo {
            get {
                return ResourceManager.GetString("OscLinkInfo", resourceCulture);
            }
        }
        
        public static string OtherNames {
            get {
                return ResourceManager.GetString("OtherNames", resourceCulture);
            }
        }
        
        public static string OtherWaysContactIntel {
            get {
                return ResourceManager.GetString("OtherWaysContactIntel", resourceCulture);
            }
        }
        
        public static string OtherWaysContactIntelDetail {
            get {
                return ResourceManager.GetString("OtherWaysContactIntelDetail", resourceCulture);
            }
        }
        
        public static string Ownership {
            get {
                return ResourceManager.GetString("Ownership", resourceCulture);
            }
        }
        
        public static string PalmOS {
            get {
                return ResourceManager.GetString("PalmOS", resourceCulture);
            }
        }
        
        public static string PermissionToUse {
            get {
                return ResourceManager.GetString("PermissionToUse", resourceCulture);
            }
        }
        
        public static string PersonalInformation {
            get {
                return ResourceManager.GetString("PersonalInformation", resourceCulture);
            }
        }
        
        public static string PersonalNonCommercial {
            get {
                return ResourceManager.GetString("PersonalNonCommercial", resourceCulture);
            }
        }
        
        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        public static string PhoneInvalid {
            get {
                return ResourceManager.GetString("PhoneInvalid", resourceCulture);
            }
        }
        
        public static string PhoneRequired {
            get {
                return ResourceManager.GetString("PhoneRequired", resourceCulture);
            }
        }
        
        public static string PleaseProvideAny {
            get {
                return ResourceManager.GetString("PleaseProvideAny", resourceCulture);
            }
        }
        
        public static string PleaseReadTerms {
            get {
                return ResourceManager.GetString("PleaseReadTerms", resourceCulture);
            }
        }
        
        public static string PleaseReadTermsTrademarks {
            get {
                return ResourceManager.GetString("PleaseReadTermsTrademarks", resourceCulture);
            }
        }
        
        public static string PleaseWaitFewMinutes {
            get {
                return ResourceManager.GetString("PleaseWaitFewMinutes", resourceCulture);
            }
        }
        
        public static string PM {
            get {
                return ResourceManager.GetString("PM", resourceCulture);
            }
        }
        
        public static string Post {
            get {
                return ResourceManager.GetString("Post", resourceCulture);
            }
        }
        
        public static string PreUnpublishingMessage {
            get {
                return ResourceManager.GetString("PreUnpublishingMessage", resourceCulture);
            }
        }
        
        public static string Privacy {
            get {
                return ResourceManager.GetString("Privacy", resourceCulture);
            }
        }
        
        public static string PrivacyAccessCorrectionDelInfo {
            get {
                return ResourceManager.GetString("PrivacyAccessCorrectionDelInfo", resourceCulture);
            }
        }
        
        public static string PrivacyAccessCorrectionDelInfoPara1 {
            get {
                return ResourceManager.GetString("PrivacyAccessCorrectionDelInfoPara1", resourceCulture);
            }
        }
        
        public static string PrivacyAddNoticeSupp {
            get {
                return ResourceManager.GetString("PrivacyAddNoticeSupp", resourceCulture);
            }
        }
        
        public static string PrivacyAddNoticeSuppPara1 {
            get {
                return ResourceManager.GetString("PrivacyAddNoticeSuppPara1", resourceCulture);
            }
        }
        
        public static string PrivacyAdvertMarket {
            get {
                return ResourceManager.GetString("PrivacyAdvertMarket", resourceCulture);
            }
        }
        
        public static string PrivacyAdvertMarketPara1 {
            get {
                return ResourceManager.GetString("PrivacyAdvertMarketPara1", resourceCulture);
            }
        }
        
        public static string PrivacyAdvertMktgChoice {
            get {
                return ResourceManager.GetString("PrivacyAdvertMktgChoice", resourceCulture);
            }
        }
        
        public static string PrivacyAdvertMktgChoicePara1 {
            get {
                return ResourceManager.GetString("PrivacyAdvertMktgChoicePara1", resourceCulture);
            }
        }
        
        public static string PrivacyAutoDecision {
            get {
                return ResourceManager.GetString("PrivacyAutoDecision", resourceCulture);
            }
        }
        
        public static string PrivacyAutoDecisionPara1 {
            get {
                return ResourceManager.GetString("PrivacyAutoDecisionPara1", resourceCulture);
            }
        }
        
        public static string PrivacyBusOps {
            get {
                return ResourceManager.GetString("PrivacyBusOps", resourceCulture);
            }
        }
        
        public static string PrivacyBusOpsPara1 {
            get {
                return ResourceManager.GetString("PrivacyBusOpsPara1", resourceCulture);
            }
        }
        
        public static string PrivacyChangesPolicy {
            get {
                return ResourceManager.GetString("PrivacyChangesPolicy", resourceCulture);
            }
        }
        
        public static string PrivacyChangesPolicyPara1 {
            get {
                return ResourceManager.GetString("PrivacyChangesPolicyPara1", resourceCulture);
            }
        }
        
        public static string PrivacyChoiceRight {
            get {
                return ResourceManager.GetString("PrivacyChoiceRight", resourceCulture);
            }
        }
        
        public static string PrivacyChoiceRightPara1 {
            get {
                return ResourceManager.GetString("PrivacyChoiceRightPara1", resourceCulture);
            }
        }
        
        public static string PrivacyDeviceProductOp {
            get {
                return ResourceManager.GetString("PrivacyDeviceProductOp", resourceCulture);
            }
        }
        
        public static string PrivacyDeviceProductOpPara1 {
            get {
                return ResourceManager.GetString("PrivacyDeviceProductOpPara1", resourceCulture);
            }
        }
        
        public static string PrivacyForAdvertMrkt {
            get {
                return ResourceManager.GetString("PrivacyForAdvertMrkt", resourceCulture);
            }
        }
        
        public static string PrivacyForAdvertMrktPara1 {
            get {
                return ResourceManager.GetString("PrivacyForAdvertMrktPara1", resourceCulture);
            }
        }
        
        public static string PrivacyFuncDevImp {
            get {
                return ResourceManager.GetString("PrivacyFuncDevImp", resourceCulture);
            }
        }
        
        public static string PrivacyFuncDevImpPara1 {
            get {
                return ResourceManager.GetString("PrivacyFuncDevImpPara1", resourceCulture);
            }
        }
        
        public static string PrivacyHowToContact {
            get {
                return ResourceManager.GetString("PrivacyHowToContact", resourceCulture);
            }
        }
        
        public static string PrivacyHowToContactPara1 {
            get {
                return ResourceManager.GetString("PrivacyHowToContactPara1", resourceCulture);
            }
        }
        
        public static string PrivacyInfoCollect {
            get {
                return ResourceManager.GetString("PrivacyInfoCollect", resourceCulture);
            }
        }
        
        public static string PrivacyInfoCollectPara1 {
            get {
                return ResourceManager.GetString("PrivacyInfoCollectPara1", resourceCulture);
            }
        }
        
        public static string PrivacyInfoThirdParty {
            get {
                return ResourceManager.GetString("PrivacyInfoThirdParty", resourceCulture);
            }
        }
        
        public static string PrivacyInfoThirdPartyPara1 {
            get {
                return ResourceManager.GetString("PrivacyInfoThirdPartyPara1", resourceCulture);
            }
        }
        
        public static string PrivacyInfoVoluntarily {
            get {
                return ResourceManager.GetString("PrivacyInfoVoluntarily", resourceCulture);
            }
        }
        
        public static string PrivacyInfoVoluntarilyPara1 {
            get {
                return ResourceManager.GetString("PrivacyInfoVoluntarilyPara1", resourceCulture);
            }
        }
        
        public static string PrivacyIntlCompliance {
            get {
                return ResourceManager.GetString("PrivacyIntlCompliance", resourceCulture);
            }
        }
        
        public static string PrivacyIntlCompliancePara1 {
            get {
                return ResourceManager.GetString("PrivacyIntlCompliancePara1", resourceCulture);
            }
        }
        
        public static string PrivacyLastRevised {
            get {
                return ResourceManager.GetString("PrivacyLastRevised", resourceCulture);
            }
        }
        
        public static string PrivacyLegalEEA {
            get {
                return ResourceManager.GetString("PrivacyLegalEEA", resourceCulture);
            }
        }
        
        public static string PrivacyLegalEEAPara1 {
            get {
                return ResourceManager.GetString("PrivacyLegalEEAPara1", resourceCulture);
            }
        }
        
        public static string PrivacyOtherRelInfo {
            get {
                return ResourceManager.GetString("PrivacyOtherRelInfo", resourceCulture);
            }
        }
        
        public static string PrivacyOtherRelInfoPara1 {
            get {
                return ResourceManager.GetString("PrivacyOtherRelInfoPara1", resourceCulture);
            }
        }
        
        public static string PrivacyPersonalInfoMinor {
            get {
                return ResourceManager.GetString("PrivacyPersonalInfoMinor", resourceCulture);
            }
        }
        
        public static string PrivacyPersonalInfoMinorPara1 {
            get {
                return ResourceManager.GetString("PrivacyPersonalInfoMinorPara1", resourceCulture);
            }
        }
        
        public static string PrivacyPrivacyRightResidentEU {
            get {
                return ResourceManager.GetString("PrivacyPrivacyRightResidentEU", resourceCulture);
            }
        }
        
        public static string PrivacyPrivacyRightResidentEUPara1 {
            get {
                return ResourceManager.GetString("PrivacyPrivacyRightResidentEUPara1", resourceCulture);
            }
        }
        
        public static string PrivacyProdUpdate {
            get {
                return ResourceManager.GetString("PrivacyProdUpdate", resourceCulture);
            }
        }
        
        public static string PrivacyProdUpdatePara1 {
            get {
                return ResourceManager.GetString("PrivacyProdUpdatePara1", resourceCulture);
            }
        }
        
        public static string PrivacyResearchStudy {
            get {
                return ResourceManager.GetString("PrivacyResearchStudy", resourceCulture);
            }
        }
        
        public static string PrivacyResearchStudyPara1 {
            get {
                return ResourceManager.GetString("PrivacyResearchStudyPara1", resourceCulture);
            }
        }
        
        public static string PrivacyRetention {
            get {
                return ResourceManager.GetString("PrivacyRetention", resourceCulture);
            }
        }
        
        public static string PrivacyRetentionPara1 {
            get {
                return ResourceManager.GetString("PrivacyRetentionPara1", resourceCulture);
            }
        }
        
        public static string PrivacySalesMergeAcq {
            get {
                return ResourceManager.GetString("PrivacySalesMergeAcq", resourceCulture);
            }
        }
        
        public static string PrivacySalesMergeAcqPara1 {
            get {
                return ResourceManager.GetString("PrivacySalesMergeAcqPara1", resourceCulture);
            }
        }
        
        public static string PrivacySecurity {
            get {
                return ResourceManager.GetString("PrivacySecurity", resourceCulture);
            }
        }
        
        public static string PrivacySecurityPara1 {
            get {
                return ResourceManager.GetString("PrivacySecurityPara1", resourceCulture);
            }
        }
        
        public static string PrivacyShareInfo {
            get {
                return ResourceManager.GetString("PrivacyShareInfo", resourceCulture);
            }
        }
        
        public static string PrivacyShareInfoPara1 {
            get {
                return ResourceManager.GetString("PrivacyShareInfoPara1", resourceCulture);
            }
        }
        
        public static string PrivacyThirdPartyServ {
            get {
                return ResourceManager.GetString("PrivacyThirdPartyServ", resourceCulture);
            }
        }
        
        public static string PrivacyThirdPartyServPara1 {
            get {
                return ResourceManager.GetString("PrivacyThirdPartyServPara1", resourceCulture);
            }
        }
        
        public static string PrivacyThruWebServ {
            get {
                return ResourceManager.GetString("PrivacyThruWebServ", resourceCulture);
            }
        }
        
        public static string PrivacyThruWebServPara1 {
            get {
                return ResourceManager.GetString("PrivacyThruWebServPara1", resourceCulture);
            }
        }
        
        public static string PrivacyToComm {
            get {
                return ResourceManager.GetString("PrivacyToComm", resourceCulture);
            }
        }
        
        public static string PrivacyToCommPara1 {
            get {
                return ResourceManager.GetString("PrivacyToCommPara1", resourceCulture);
            }
        }
        
        public static string PrivacyUseInfo {
            get {
                return ResourceManager.GetString("PrivacyUseInfo", resourceCulture);
            }
        }
        
        public static string PrivacyUseInfoPara1 {
            get {
                return ResourceManager.GetString("PrivacyUseInfoPara1", resourceCulture);
            }
        }
        
        public static string PrivacyWithAffSub {
            get {
                return ResourceManager.GetString("PrivacyWithAffSub", resourceCulture);
            }
        }
        
        public static string PrivacyWithAffSubPara1 {
            get {
                return ResourceManager.GetString("PrivacyWithAffSubPara1", resourceCulture);
            }
        }
        
        public static string PrivacyWithConsent {
            get {
                return ResourceManager.GetString("PrivacyWithConsent", resourceCulture);
            }
        }
        
        public static string PrivacyWithConsentPara1 {
            get {
                return ResourceManager.GetString("PrivacyWithConsentPara1", resourceCulture);
            }
        }
        
        public static string PrivacyWithPart {
            get {
                return ResourceManager.GetString("PrivacyWithPart", resourceCulture);
            }
        }
        
        public static string PrivacyWithPartPara1 {
            get {
                return ResourceManager.GetString("PrivacyWithPartPara1", resourceCulture);
            }
        }
        
        public static string PrivacyWithSupp {
            get {
                return ResourceManager.GetString("PrivacyWithSupp", resourceCulture);
            }
        }
        
        public static string PrivacyWithSuppPara1 {
            get {
                return ResourceManager.GetString("PrivacyWithSuppPara1", resourceCulture);
            }
        }
        
        public static string PrivacyYourInfo {
            get {
                return ResourceManager.GetString("PrivacyYourInfo", resourceCulture);
            }
        }
        
        public static string PrivacyYourInfoPara1 {
            get {
                return ResourceManager.GetString("PrivacyYourInfoPara1", resourceCulture);
            }
        }
        
        public static string ProcessorNumbers {
            get {
                return ResourceManager.GetString("ProcessorNumbers", resourceCulture);
            }
        }
        
        public static string ProductName {
            get {
                return ResourceManager.GetString("ProductName", resourceCulture);
            }
        }
        
        public static string ProductSpecifications {
            get {
                return ResourceManager.GetString("ProductSpecifications", resourceCulture);
            }
        }
        
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }
        
        public static string ProvideMaterial {
            get {
                return ResourceManager.GetString("ProvideMaterial", resourceCulture);
            }
        }
        
        public static string PursuantToTitle {
            get {
                return ResourceManager.GetString("PursuantToTitle", resourceCulture);
            }
        }
        
        public static string QuestionsErrorMessage {
            get {
                return ResourceManager.GetString("QuestionsErrorMessage", resourceCulture);
            }
        }
        
        public static string Radeon {
            get {
                return ResourceManager.GetString("Radeon", resourceCulture);
            }
        }
        
        public static string RefreshData {
            get {
                return ResourceManager.GetString("RefreshData", resourceCulture);
            }
        }
        
        public static string ReportIssue {
            get {
                return ResourceManager.GetString("ReportIssue", resourceCulture);
            }
        }
        
        public static string RequestSupport {
            get {
                return ResourceManager.GetString("RequestSupport", resourceCulture);
            }
        }
        
        public static string RequestSupportDetail {
            get {
                return ResourceManager.GetString("RequestSupportDetail", resourceCulture);
            }
        }
        
        public static string RequestSupportLabel {
            get {
                return ResourceManager.GetString("RequestSupportLabel", resourceCulture);
            }
        }
        
        public static string RequestSupportTitle {
            get {
                return ResourceManager.GetString("RequestSupportTitle", resourceCulture);
            }
        }
        
        public static string ResendEmail {
            get {
                return ResourceManager.GetString("ResendEmail", resourceCulture);
            }
        }
        
        public static string ResendEmailSuccess {
            get {
                return ResourceManager.GetString("ResendEmailSuccess", resourceCulture);
            }
        }
        
        public static string ResultsSimulated {
            get {
                return ResourceManager.GetString("ResultsSimulated", resourceCulture);
            }
        }
        
        public static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        
        public static string RetryDownloadingDatabase {
            get {
                return ResourceManager.GetString("RetryDownloadingDatabase", resourceCulture);
            }
        }
        
        public static string ScopeOfTerms {
            get {
                return ResourceManager.GetString("ScopeOfTerms", resourceCulture);
            }
        }
        
        public static string SearchErrorMessage {
            get {
                return ResourceManager.GetString("SearchErrorMessage", resourceCulture);
            }
        }
        
        public static string SearchPlaceHolder {
            get {
                return ResourceManager.GetString("SearchPlaceHolder", resourceCulture);
            }
        }
        
        public static string SecurityAndPrivacy {
            get {
                return ResourceManager.GetString("SecurityAndPrivacy", resourceCulture);
            }
        }
        
        public static string Selection {
            get {
                return ResourceManager.GetString("Selection", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string SignIn {
            get {
                return ResourceManager.GetString("SignIn", resourceCulture);
            }
        }
        
        public static string SignOut {
            get {
                return ResourceManager.GetString("SignOut", resourceCulture);
            }
        }
        
        public static string SignUp {
            get {
                return ResourceManager.GetString("SignUp", resourceCulture);
            }
        }
        
        public static string SignUpDescription {
            get {
                return ResourceManager.GetString("SignUpDescription", resourceCulture);
            }
        }
        
        public static string SignUpErrorCauses {
            get {
                return ResourceManager.GetString("SignUpErrorCauses", resourceCulture);
            }
        }
        
        public static string SimulatedBenchmarks {
            get {
                return ResourceManager.GetString("SimulatedBenchmarks", resourceCulture);
            }
        }
        
        public static string SoftwareAndWorkloads {
            get {
                return ResourceManager.GetString("SoftwareAndWorkloads", resourceCulture);
            }
        }
        
        public static string SomeOfTheInformation {
            get {
                return ResourceManager.GetString("SomeOfTheInformation", resourceCulture);
            }
        }
        
        public static string SpecCode {
            get {
                return ResourceManager.GetString("SpecCode", resourceCulture);
            }
        }
        
        public static string Specifications {
            get {
                return ResourceManager.GetString("Specifications", resourceCulture);
            }
        }
        
        public static string SPECInfo {
            get {
                return ResourceManager.GetString("SPECInfo", resourceCulture);
            }
        }
        
        public static string Step {
            get {
                return ResourceManager.GetString("Step", resourceCulture);
            }
        }
        
        public static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }
        
        public static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }
        
        public static string SupportArticles {
            get {
                return ResourceManager.GetString("SupportArticles", resourceCulture);
            }
        }
        
        public static string SupportCommunity {
            get {
                return ResourceManager.GetString("SupportCommunity", resourceCulture);
            }
        }
        
        public static string SupportHistory {
            get {
                return ResourceManager.GetString("SupportHistory", resourceCulture);
            }
        }
        
        public static string SupportRequestClosed {
            get {
                return ResourceManager.GetString("SupportRequestClosed", resourceCulture);
            }
        }
        
        public static string SupportRequestStatus {
            get {
                return ResourceManager.GetString("SupportRequestStatus", resourceCulture);
            }
        }
        
        public static string TermsUse {
            get {
                return ResourceManager.GetString("TermsUse", resourceCulture);
            }
        }
        
        public static string ThankYouSignUp {
            get {
                return ResourceManager.GetString("ThankYouSignUp", resourceCulture);
            }
        }
        
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        public static string TheCopyright {
            get {
                return ResourceManager.GetString("TheCopyright", resourceCulture);
            }
        }
        
        public static string TheLinkedSites {
            get {
                return ResourceManager.GetString("TheLinkedSites", resourceCulture);
            }
        }
        
        public static string TheMaterials {
            get {
                return ResourceManager.GetString("TheMaterials", resourceCulture);
            }
        }
        
        public static string TheMaterialsAndIntelWebSites {
            get {
                return ResourceManager.GetString("TheMaterialsAndIntelWebSites", resourceCulture);
            }
        }
        
        public static string TheProductsDescribed {
            get {
                return ResourceManager.GetString("TheProductsDescribed", resourceCulture);
            }
        }
        
        public static string TheseLimitations {
            get {
                return ResourceManager.GetString("TheseLimitations", resourceCulture);
            }
        }
        
        public static string TheseTerms {
            get {
                return ResourceManager.GetString("TheseTerms", resourceCulture);
            }
        }
        
        public static string TheseTermsConstitute {
            get {
                return ResourceManager.GetString("TheseTermsConstitute", resourceCulture);
            }
        }
        
        public static string ThirdParty {
            get {
                return ResourceManager.GetString("ThirdParty", resourceCulture);
            }
        }
        
        public static string ThisWebSite {
            get {
                return ResourceManager.GetString("ThisWebSite", resourceCulture);
            }
        }
        
        public static string Trademarks {
            get {
                return ResourceManager.GetString("Trademarks", resourceCulture);
            }
        }
        
        public static string TrademarksOfIntel {
            get {
                return ResourceManager.GetString("TrademarksOfIntel", resourceCulture);
            }
        }
        
        public static string Translations {
            get {
                return ResourceManager.GetString("Translations", resourceCulture);
            }
        }
        
        public static string UnknownStatus {
            get {
                return ResourceManager.GetString("UnknownStatus", resourceCulture);
            }
        }
        
        public static string UnlessOtherwiseSpecified {
            get {
                return ResourceManager.GetString("UnlessOtherwiseSpecified", resourceCulture);
            }
        }
        
        public static string UnpublishingMessage {
            get {
                return ResourceManager.GetString("UnpublishingMessage", resourceCulture);
            }
        }
        
        public static string Unsolicited {
            get {
                return ResourceManager.GetString("Unsolicited", resourceCulture);
            }
        }
        
        public static string UpdateNow {
            get {
                return ResourceManager.GetString("UpdateNow", resourceCulture);
            }
        }
        
        public static string UploadInfringes {
            get {
                return ResourceManager.GetString("UploadInfringes", resourceCulture);
            }
        }
        
        public static string UploadNotHaveRight {
            get {
                return ResourceManager.GetString("UploadNotHaveRight", resourceCulture);
            }
        }
        
        public static string UploadUnlawful {
            get {
                return ResourceManager.GetString("UploadUnlawful", resourceCulture);
            }
        }
        
        public static string UploadUnsolicited {
            get {
                return ResourceManager.GetString("UploadUnsolicited", resourceCulture);
            }
        }
        
        public static string UploadViruses {
            get {
                return ResourceManager.GetString("UploadViruses", resourceCulture);
            }
        }
        
        public static string UseOfIntelProducts {
            get {
                return ResourceManager.GetString("UseOfIntelProducts", resourceCulture);
            }
        }
        
        public static string UseOfWeb {
            get {
                return ResourceManager.GetString("UseOfWeb", resourceCulture);
            }
        }
        
        public static string UserAccess {
            get {
                return ResourceManager.GetString("UserAccess", resourceCulture);
            }
        }
        
        public static string UserContent {
            get {
                return ResourceManager.GetString("UserContent", resourceCulture);
            }
        }
        
        public static string UserContentSubmissions {
            get {
                return ResourceManager.GetString("UserContentSubmissions", resourceCulture);
            }
        }
        
        public static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }
        
        public static string UserResponded {
            get {
                return ResourceManager.GetString("UserResponded", resourceCulture);
            }
        }
        
        public static string UserSubmittedThisRequest {
            get {
                return ResourceManager.GetString("UserSubmittedThisRequest", resourceCulture);
            }
        }
        
        public static string UserSubmittedCode {
            get {
                return ResourceManager.GetString("UserSubmittedCode", resourceCulture);
            }
        }
        
        public static string UseTerms {
            get {
                return ResourceManager.GetString("UseTerms", resourceCulture);
            }
        }
        
        public static string UseTheWebSites {
            get {
                return ResourceManager.GetString("UseTheWebSites", resourceCulture);
            }
        }
        
        public static string USGovernment {
            get {
                return ResourceManager.GetString("USGovernment", resourceCulture);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string ViewAll {
            get {
                return ResourceManager.GetString("ViewAll", resourceCulture);
            }
        }
        
        public static string ViewPrivacyNotice {
            get {
                return ResourceManager.GetString("ViewPrivacyNotice", resourceCulture);
            }
        }
        
        public static string ViewTermsOfUse {
            get {
                return ResourceManager.GetString("ViewTermsOfUse", resourceCulture);
            }
        }
        
        public static string ViolateLaw {
            get {
                return ResourceManager.GetString("ViolateLaw", resourceCulture);
            }
        }
        
        public static string WarrantiesAndRepresentations {
            get {
                return ResourceManager.GetString("WarrantiesAndRepresentations", resourceCulture);
            }
        }
        
        public static string WarrantyCaseStatusClosedReplace {
            get {
                return ResourceManager.GetString("WarrantyCaseStatusClosedReplace", resourceCulture);
            }
        }
        
        public static string WarrantyCaseStatusDraftReplace {
            get {
                return ResourceManager.GetString("WarrantyCaseStatusDraftReplace", resourceCulture);
            }
        }
        
        public static string WarrantyCaseStatusNewReplace {
            get {
                return ResourceManager.GetString("WarrantyCaseStatusNewReplace", resourceCulture);
            }
        }
        
        public static string WarrantyCaseStatusOpenReplace {
            get {
                return ResourceManager.GetString("WarrantyCaseStatusOpenReplace", resourceCulture);
            }
        }
        
        public static string WarrantyStatusCancelled {
            get {
                return ResourceManager.GetString("WarrantyStatusCancelled", resourceCulture);
            }
        }
        
        public static string WarrantyStatusInProgress {
            get {
                return ResourceManager.GetString("WarrantyStatusInProgress", resourceCulture);
            }
        }
        
        public static string WarrantyStatusRejected {
            get {
                return ResourceManager.GetString("WarrantyStatusRejected", resourceCulture);
            }
        }
        
        public static string Weekly {
            get {
                return ResourceManager.GetString("Weekly", resourceCulture);
            }
        }
        
        public static string WhatTypeOfProduct {
            get {
                return ResourceManager.GetString("WhatTypeOfProduct", resourceCulture);
            }
        }
        
        public static string WhereIntelHasProvided {
            get {
                return ResourceManager.GetString("WhereIntelHasProvided", resourceCulture);
            }
        }
        
        public static string WithoutLimitingForegoing {
            get {
                return ResourceManager.GetString("WithoutLimitingForegoing", resourceCulture);
            }
        }
        
        public static string WithRegardToInformation {
            get {
                return ResourceManager.GetString("WithRegardToInformation", resourceCulture);
            }
        }
        
        public static string You {
            get {
                return ResourceManager.GetString("You", resourceCulture);
            }
        }
        
        public static string YouAcknowledge {
            get {
                return ResourceManager.GetString("YouAcknowledge", resourceCulture);
            }
        }
        
        public static string YouAgree {
            get {
                return ResourceManager.GetString("YouAgree", resourceCulture);
            }
        }
        
        public static string YouAgreeToIndemnify {
            get {
                return ResourceManager.GetString("YouAgreeToIndemnify", resourceCulture);
            }
        }
        
        public static string YouExpressly {
            get {
                return ResourceManager.GetString("YouExpressly", resourceCulture);
            }
        }
        
        public static string YouMayNot {
            get {
                return ResourceManager.GetString("YouMayNot", resourceCulture);
            }
        }
        
        public static string YourFileDidNotDownloadProperly {
            get {
                return ResourceManager.GetString("YourFileDidNotDownloadProperly", resourceCulture);
            }
        }
        
        public static string YourSupportRequest {
            get {
                return ResourceManager.GetString("YourSupportRequest", resourceCulture);
            }
        }
            public static string RelativeTimestampOverAWeek {
            get {
                return ResourceManager.GetString("RelativeTimestampOverAWeek", resourceCulture);
            }
        }
        
        public static string RelativeTimestampOneDay {
            get {
                return ResourceManager.GetString("RelativeTimestampOneDay", resourceCulture);
            }
        }
        
        public static string RelativeTimestampDaysAgo {
            get {
                return ResourceManager.GetString("RelativeTimestampDaysAgo", resourceCulture);
            }
        }
        
        public static string RelativeTimestampToday {
            get {
                return ResourceManager.GetString("RelativeTimestampToday", resourceCulture);
            }
        }
    }
}
