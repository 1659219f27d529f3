/*
 * Text of a pool liability waiver, kept as public static strings with two headings and six
 * paragraphs, plus the PDF file name. Callers pick each piece by its field name, so the order of
 * declaration here does not set the order on the page. PDF_NAME builds the name from the local
 * clock through DateTime.Now and the yyyy-MM-dd pattern, which gives a four-digit year and
 * two-digit month and day joined by hyphens. PDF_NAME adds no file extension, so code that writes
 * the file supplies one if needed.
 */
namespace WelmeTor.Service.Core.Dtos.Common
{
    public class PDFGenerationConstant
    {
        /// <summary>
        /// Top heading, naming the waiver, release, indemnification and covenant not to sue.
        /// </summary>
        public static string AGREEMENT_PDF_FIRST_HEADING = "POOL Participant Waiver, Release, Indemnification of All Claims & Covenant Not to Sue";
        /// <summary>
        /// Notice paragraph stating that signing gives up claims for injury or damage at the indoor
        /// or outdoor pools; embedded quotes are escaped with backslashes.
        /// </summary>
        public static string AGREEMENT_PDF_FIRST_PARAGRAPH = "NOTICE: THIS IS A LEGALLY BINDING AGREEMENT. Read this document carefully and in its entirety. By signing this agreement, you give up your right to bring a claim or court action to recover compensation or obtain any other remedy for any personal injury or property damage however caused arising out of your participation in our INDOOR and or OUTDOOR POOL/WATERPARK / PLAY LAND (known collectively as \"Pools\"), now or at any time in the future.";
        /// <summary>
        /// Lists four numbered kinds of risk and says that list is not complete.
        /// </summary>
        public static string AGREEMENT_PDF_SECOND_PARAGRAPH = "I hereby acknowledge and agree that participation in pool activities comes with inherent risks. I have full knowledge and understanding of the inherent risks associated with using the pools, including but not limited to (1) slips, trips, and falls, (2) aquatic injuries, (3) athletic injuries, and (4) illness, including exposure to and infection with viruses or bacteria. I further acknowledge that the preceding list is not inclusive of all possible risks associated with pool participation and that said list in no way limits the operation of this Agreement.";
        /// <summary>
        /// Declared after SECOND_PARAGRAPH, although its wording, acknowledgment of risk, matches
        /// that paragraph's content.
        /// </summary>
        public static string AGREEMENT_PDF_SECOND_HEADING = "Acknowledgment of Risk";
        /// <summary>
        /// Release paragraph covering the signer's heirs and assigns and the company's officers,
        /// staff and insurers, including claims of negligence.
        /// </summary>
        public static string AGREEMENT_PDF_THIRD_PARAGRAPH = "In consideration of my participation in pool use and by signing below, I and on behalf of myself, my heirs, representatives, executors, administrators, and assigns, HEREBY DO RELEASE Elravo Bay Resort, LLC (\"Company\"), its officers, directors, employees, volunteers, agents, representatives and insurers (\"Releasees\") from any causes of action, claims, or demands of any nature whatsoever including, but not limited to, claims of negligence, which I, my heirs, representatives, executors, administrators and assigns may have, now or in the future, against the Company on account of personal injury, property damage, death or accident of any kind, arising out of or in any way related to the use of the pool facilities/equipment or participation in Company programs whether that participation is supervised or unsupervised, however the injury or damage occurs, including but not limited to the negligence of Releasees.";
        /// <summary>
        /// Contains an embedded newline, so one field carries two blocks: the indemnity clause,
        /// then the signer's certification of assumed risk and good health.
        /// </summary>
        public static string AGREEMENT_PDF_FOURTH_PARAGRAPH = "In consideration of my participation in the pools, I, the undersigned participant, agree to INDEMNIFY AND HOLD HARMLESS Releasees from any and all causes of action, claims, demands, losses, or costs of any nature whatsoever arising out of or in any way related to my pool participation.\nI hereby certify that I have full knowledge of the nature and extent of the risks inherent in pool participation and that I am voluntarily assuming said risks. I understand that I will be solely responsible for any loss or damage, including personal injury, property damage, or death I sustain while participating in pool use and that by signing this agreement, I HEREBY RELEASE Releasees from all liability for such loss, damage, or death, I further certify that I am in good health and that I have no conditions or impairments which would preclude my safe participation in pool use.";
        /// <summary>
        /// The signer certifies being at least 18 and legally competent.
        /// </summary>
        public static string AGREEMENT_PDF_FIFTH_PARAGRAPH = "I further certify that I am at least 18 years old, of lawful age to sign this agreement, and am otherwise legally competent to sign this agreement. I understand that the terms of this agreement are legally binding and certify that I am signing this agreement, after having carefully read it of my own free will.";
        /// <summary>
        /// Label for the children's names section, stating that only a legal guardian may sign for
        /// them.
        /// </summary>
        public static string AGREEMENT_PDF_SIXTH_PARAGRAPH = "Child(ern) Names- You Must be the legal guardian of the children to sign on their behalf";
        /// <summary>
        /// Evaluated at each use, so the date part is the day each file is generated, also in a
        /// process that runs past midnight.
        /// </summary>
        public static string PDF_NAME => "Elravo-Bay-Resort-liability-" + DateTime.Now.ToString("yyyy-MM-dd");
    }
}
