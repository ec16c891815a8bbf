namespace Valdenex.Interactor.Proxy
{
    /// <summary>
    /// The value of the Mode argument on the command line (Mode=0, 1 or 2).
    /// </summary>
    public enum Modes
    {
        Lab,
        Referral,
        ShowMedicalService
    }
}
