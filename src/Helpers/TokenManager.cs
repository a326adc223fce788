/*
 * TokenManager is declared with no members, so it holds no state or behaviour.
 */
using Contracts.Common;
using PeldaTec.WebApi.Filters;

namespace PeldaTec.WebApi.Helpers
{
    public class TokenManager
    {
    }
}
