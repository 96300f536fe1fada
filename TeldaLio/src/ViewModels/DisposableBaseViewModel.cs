/*
 * Base view model with the dispose pattern: Dispose and the finalizer share one guarded
 * Dispose(bool).
 */
namespace TeldaLio.ViewModels
{
    public class DisposableBaseViewModel : SimpleBaseViewModel, System.IDisposable
    {
        private bool _disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup already ran, so the finalizer is skipped.
            System.GC.SuppressFinalize(this);
        }

        ~DisposableBaseViewModel()
        {
            Dispose(false);
        }
    }
}
