using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class ReportService : IReportService
    {
    }
}
