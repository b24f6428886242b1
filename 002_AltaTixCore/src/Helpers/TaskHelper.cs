using System.Threading.Tasks;
using AltaTix.Core.ViewModels.Base;

namespace AltaTix.Core.Helpers
{
    public static class TaskHelper
    {
        /// <summary>
        /// Awaits the task and shows the view model's loading popup only if it runs longer than
        /// <paramref name="delayMs"/>; the popup is hidden again when the task ends.
        /// </summary>
        public static async Task<T> LongRunLoading<T>(Task<T> task, BaseViewModel viewModel, int delayMs, string textKey = "Loading")
        {
            if (await Task.WhenAny(task, Task.Delay(delayMs)) == task)
                return await task;

            viewModel.ShowLoading(textKey);
            try
            {
                return await task;
            }
            finally
            {
                viewModel.HideLoading();
            }
        }
    }
}
