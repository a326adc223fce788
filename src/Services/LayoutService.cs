using Contract.Common;
using Contracts;
using Entities.Models;
using Services.Common;

namespace Services
{
    public class LayoutService : RecordService<Layout>, ILayoutService
    {
        public LayoutService(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Keeps the user's layout of the page: a new one, or in place of the one it had.
        /// </summary>
        public async Task Upsert(Layout layout)
        {
            layout.PageName ??= string.Empty;
            Layout current = await GetLayout(layout.UserId, layout.PageName);
            layout.Id = current?.Id ?? 0;
            if (current == null)
            {
                _repository.Create(layout);
            }
            else
            {
                _repository.Update(layout);
            }
            await Save();
        }

        public Task<Layout> GetLayout(int userId, string pageName)
        {
            return Task.FromResult(_repository.Find(x => x.UserId == userId && x.PageName == (pageName ?? string.Empty)));
        }
    }
}
