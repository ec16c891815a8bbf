/*
 * Three medical service kinds; the default zero value is LabService.
 */
namespace Valdenex.Interactor.Proxy.Referral
{
    public enum MedicalServiceTypeEnumV1
    {
        LabService,
        MedicalInvestigation,
        RadiologyInvestigation
    }
}
