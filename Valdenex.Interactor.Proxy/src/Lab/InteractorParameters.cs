/*
 * Options that Program reads as JSON from the FilePath file in every mode except Referral. Lab
 * mode passes the whole object to ShowSoltarelInteractor, and ShowMedicalService uses
 * DiagnosisCode and Patient.JournalId.
 */
namespace Valdenex.Interactor.Proxy.Lab
{
    public class InteractorParameters
    {
        public bool IsRtg { get; set; }
        public string OrderId { get; set; }
        public string Anamnese { get; set; }
        public PlenarioPatient Patient { get; set; }
        public PlenarioUser PlenarioUser { get; set; }
        public bool SendAsService { get; set; }
        public string InteractorInstallFolder { get; set; }
        public string InternalLab { get; set; }
        public string DiagnosisCode { get; set; }
        public string DiagnosisCodePage { get; set; }
        public string DiagnosisCodeDescription { get; set; }
    }
}
