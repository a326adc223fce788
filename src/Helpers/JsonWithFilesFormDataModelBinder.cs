using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using System.Collections;

namespace PeldaTec.WebApi.ModelBinding
{
    /// <summary>
    /// Binds a model from one multipart request: the form field of the model's name holds it as JSON, and each
    /// file goes to the IFormFile property that its form name leads to, such as "customerAttachments[0].Attachment".
    /// </summary>
    public class JsonWithFilesFormDataModelBinder : IModelBinder
    {
        public async Task BindModelAsync(ModelBindingContext bindingContext)
        {
            var form = await bindingContext.HttpContext.Request.ReadFormAsync();
            string json = form[bindingContext.ModelName].FirstOrDefault() ?? form[bindingContext.FieldName].FirstOrDefault();
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            object model = JsonConvert.DeserializeObject(json, bindingContext.ModelType);
            foreach (var file in form.Files)
            {
                object owner = model;
                string[] path = file.Name.Split('.');
                foreach (string part in path.Take(path.Length - 1))
                {
                    owner = Step(owner, part);
                }
                owner?.GetType().GetProperty(path[^1], System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)?.SetValue(owner, file);
            }
            bindingContext.Result = ModelBindingResult.Success(model);
        }

        /// <summary>The value of a property of the object, or of an item of it where the part is "name[index]".</summary>
        private static object Step(object owner, string part)
        {
            string[] name = part.TrimEnd(']').Split('[');
            object value = owner?.GetType().GetProperty(name[0], System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)?.GetValue(owner);
            return name.Length > 1 && value is IList list && int.Parse(name[1]) < list.Count ? list[int.Parse(name[1])] : name.Length > 1 ? null : value;
        }
    }
}
