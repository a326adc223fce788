using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.Globalization;

namespace PeldaTec.WebApi.Helpers
{
    /// <summary>
    /// Binds DateTime parameters from the route, query or form in local time, the time the
    /// program stores: a value sent in UTC ("Z" or an offset) is converted.
    /// </summary>
    public class DateTimeModelBinderProvider : IModelBinderProvider
    {
        public IModelBinder GetBinder(ModelBinderProviderContext context)
        {
            // Unwraps DateTime? so nullable parameters get the same binder as DateTime.
            Type type = Nullable.GetUnderlyingType(context.Metadata.ModelType) ?? context.Metadata.ModelType;
            // Null lets the next provider bind every other type.
            return type == typeof(DateTime) ? new DateTimeModelBinder() : null;
        }

        private class DateTimeModelBinder : IModelBinder
        {
            public Task BindModelAsync(ModelBindingContext bindingContext)
            {
                ValueProviderResult value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
                // Nothing sent, or only blanks: no result is set and no error is added, so the
                // parameter keeps its default (null for DateTime?).
                if (value == ValueProviderResult.None || string.IsNullOrWhiteSpace(value.FirstValue))
                {
                    return Task.CompletedTask;
                }
                // Recorded before parsing so the attempted value stays in ModelState alongside any
                // error.
                bindingContext.ModelState.SetModelValue(bindingContext.ModelName, value);
                // InvariantCulture keeps the parse independent of the server's culture.
                // AssumeLocal reads a value with no zone, such as 2020-01-02T10:00, as local time.
                if (DateTime.TryParse(value.FirstValue, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime date))
                {
                    bindingContext.Result = ModelBindingResult.Success(date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date);
                }
                else
                {
                    // The result stays unset. The action sees the failure only through ModelState.
                    bindingContext.ModelState.TryAddModelError(bindingContext.ModelName, $"{value.FirstValue} is not a date.");
                }
                return Task.CompletedTask;
            }
        }
    }
}
