using Entities.ViewModel;
using System.Security.Claims;

namespace Contracts.Common
{
    public interface ITokenService
    {
        string GenerateAccessToken(IEnumerable<Claim> claims, TokenDependencyVM tokenDependency);
        string GenerateRefreshToken();
        /// <summary>
        /// Reads claims from a token already past expiry, using the secret key the caller supplies.
        /// </summary>
        ClaimsPrincipal GetPrincipalFromExpiredToken(string token, string secretKey);
    }
}
