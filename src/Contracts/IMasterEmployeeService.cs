namespace PeldaTec.Contracts
{
    public interface IMasterEmployeeService
    {
        Task<string> GetEmailFromEmployeeId(int masterEmployeeId);
        Task<string> GetNameFromEmployeeId(int masterEmployeeId);
        /// <summary>The name of the employee that the user is; null where the user is none.</summary>
        Task<string> GetNameFromUserId(int? userId);
        Task<string> GetEmailFromUserId(int? userId);
    }
}
