/*
 * Joins every model-state validation error message into one string.
 */
using System.Linq;
using PeldaTec.Entities;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace PeldaTec.WebApi.Common
{
    public class ModelException
    {
        public static string Errors(ModelStateDictionary modelState)
        {

            // Two errors give "A | B"; no errors give an empty string.
            return string.Join(" | ", modelState.Values
                .SelectMany(v => v.Errors)
                .Select(e => e.ErrorMessage));

        }
    }
}
