namespace PeldaTec.Contracts
{
    /// <summary>
    /// Declares no members, so an implementer takes on no obligations.
    /// </summary>
    public interface IConfigureFinalApprovalService
    {
    }
}
