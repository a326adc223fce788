using System.Security.Claims;

namespace PeldaTec.WebApi.Helpers
{
    /// <summary>
    /// The signed-in user's ids as the token gives them: sign-in names the user's employee with its designation
    /// and department, which are null for a user without an employee (or an employee without them).
    /// </summary>
    public class ClaimsInfo
    {
        public int? userId { get; }
        public int? employeeId { get; }
        public int? designationId { get; }
        public int? departmentId { get; }

        public ClaimsInfo(ClaimsPrincipal user)
        {
            userId = Read(user, ClaimTypes.NameIdentifier);
            employeeId = Read(user, "EmployeeId");
            designationId = Read(user, "DesignationId");
            departmentId = Read(user, "DepartmentId");
        }

        private static int? Read(ClaimsPrincipal user, string type) => int.TryParse(user.FindFirstValue(type), out int value) ? value : null;
    }

    /// <summary>The body of a refused request.</summary>
    public class ErrorResponse
    {
        public string Message { get; }

        public ErrorResponse(string message)
        {
            Message = message;
        }
    }

    /// <summary>The shape of an answer, for Swagger: the helper that the controller answers with.</summary>
    public class APIResponse<T>
    {
    }
}
