using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class QuotationHeaderService : IQuotationHeaderService
    {
        private readonly IMasterCustomerService _masterCustomerService;

        public QuotationHeaderService(IMasterCustomerService masterCustomerService)
        {
            _masterCustomerService = masterCustomerService;
        }

        /// <summary>
        /// The bytes of a stored file, by its path as stored (relative to the program's folder).
        /// </summary>
        public Task<byte[]> GetFileByPath(string filePath)
        {
            return File.ReadAllBytesAsync(filePath);
        }

        /// <summary>
        /// Mails the employee that the customer's approval of that type waits for, with the customer form that
        /// was filled for it, and the creator's e-mail.
        /// </summary>
        public void SendMail(int customerId, string customerAprovalTypeValue, int? userId, string createdByEmail)
        {
            _masterCustomerService.SendMail(customerId, customerAprovalTypeValue, userId, createdByEmail);
        }
    }
}
