using Contracts.Common;
using Entities.ViewModel;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;

namespace Services.Common
{
    public class TokenService : ITokenService
    {
        /// <summary>
        /// Signs with the ASCII bytes of SecretKey, the key that Startup validates with; the token
        /// lives Duration minutes.
        /// </summary>
        public string GenerateAccessToken(IEnumerable<Claim> claims, TokenDependencyVM tokenDependency)
        {
            var key = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(tokenDependency.SecretKey));
            var token = new JwtSecurityToken(
                issuer: tokenDependency.Issuer,
                audience: tokenDependency.Audience,
                claims: claims.Where(x => !JwtRegisteredClaims.Contains(x.Type)),
                notBefore: DateTime.UtcNow,
                expires: DateTime.UtcNow.AddMinutes(tokenDependency.Duration),
                signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        public string GenerateRefreshToken()
        {
            return Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
        }

        /// <summary>
        /// Reads a token that this program signed, even where it has expired; null where it is no
        /// such token. The principal's name is the user's id.
        /// </summary>
        public ClaimsPrincipal GetPrincipalFromExpiredToken(string token, string secretKey)
        {
            var parameters = new TokenValidationParameters
            {
                ValidateIssuerSigningKey = true,
                IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(secretKey)),
                ValidateIssuer = false,
                ValidateAudience = false,
                ValidateLifetime = false,
                NameClaimType = ClaimTypes.NameIdentifier
            };
            try
            {
                return new JwtSecurityTokenHandler().ValidateToken(token, parameters, out _);
            }
            catch (Exception ex) when (ex is SecurityTokenException || ex is ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Claims that the token itself sets; those of an old token are left out of a new one.
        /// </summary>
        private static readonly string[] JwtRegisteredClaims =
        {
            JwtRegisteredClaimNames.Exp, JwtRegisteredClaimNames.Nbf, JwtRegisteredClaimNames.Iat,
            JwtRegisteredClaimNames.Iss, JwtRegisteredClaimNames.Aud
        };
    }
}
