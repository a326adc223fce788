namespace PeldaTec.Contracts
{
    public interface IQuotationHeaderService
    {
        Task<byte[]> GetFileByPath(string filePath);
        /// <summary>The approval mail of a customer by its approval type (a CustomerAprovalType, by name or number).</summary>
        void SendMail(int customerId, string customerAprovalTypeValue, int? userId, string createdByEmail);
    }
}
