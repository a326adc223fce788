using Npgsql;
using PeldaTec.Contracts.Common;
using PeldaTec.Entities.ViewModel;

namespace PeldaTec.Services.Common
{
    public class NotificationService : INotificationService
    {
        /// <summary>
        /// One grouped query counts the user's notifications per sub-module, through the employees
        /// linked to that user.
        /// </summary>
        public async Task<NotificationCountVM> GetNotifyCount(int? userId, string connectionString)
        {
            var counts = new Dictionary<string, int>();
            await using (var connection = new NpgsqlConnection(connectionString))
            {
                await connection.OpenAsync();
                var command = new NpgsqlCommand(@"SELECT n.""SubModule"", COUNT(*) FROM ""UserNotifications"" u
                    JOIN ""Notifications"" n ON n.""Id"" = u.""NotificationId"" JOIN ""MasterEmployees"" e ON e.""Id"" = u.""MasterEmployeeId""
                    WHERE e.""UserId"" = @userId GROUP BY n.""SubModule""", connection);
                // A null user is sent as SQL NULL. Equality with NULL matches no row, so every
                // count is zero.
                command.Parameters.AddWithValue("userId", (object)userId ?? DBNull.Value);
                await using var reader = await command.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    // COUNT comes back as bigint and is narrowed to int. A null sub-module is
                    // counted under the empty key.
                    counts[reader.IsDBNull(0) ? string.Empty : reader.GetString(0)] = (int)reader.GetInt64(1);
                }
            }
            // A sub-module with no rows counts zero. Names must match the stored text exactly,
            // case included.
            int Count(string subModule) => counts.GetValueOrDefault(subModule);
            return new NotificationCountVM
            {
                CopsCount = Count("COPS"),
                PPQuotationCount = Count("PP Quotation"),
                SDQuotationCount = Count("SD Quotation"),
                DisassemblyApprovalCount = Count("Disassembly"),
                FocApprovalCount = Count("FOC"),
                DriveflowCount = Count("Drive Flow"),
                ComplaintCount = Count("Complaint"),
                CustomerMasterTypeApprovalCount = Count("Customer Master Type"),
                CustomerPaymentTypeApprovalCount = Count("Customer Payment Type"),
            };
        }
    }
}
