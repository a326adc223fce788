using PeldaTec.Contracts;

namespace PeldaTec.Services
{
    public class DriveFlowService : IDriveFlowService
    {
    }
}
