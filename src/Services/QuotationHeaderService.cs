using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class QuotationHeaderService : IQuotationHeaderService
    {
        /// <summary>
        /// The bytes of a stored file, by its path as stored (relative to the program's folder).
        /// </summary>
        public Task<byte[]> GetFileByPath(string filePath)
        {
            return File.ReadAllBytesAsync(filePath);
        }
    }
}
