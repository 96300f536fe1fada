using System.Reflection;

namespace TeldaLio.ViewModels.Dialogs
{
    /// <summary>
    /// Product name and version of the console, read from the assembly.
    /// </summary>
    public class ProductInfoDialogViewModel : SimpleBaseViewModel
    {
        private static readonly Assembly _assembly = Assembly.GetExecutingAssembly();

        public string ProductName
        {
            get
            {
                var product = _assembly.GetCustomAttribute<AssemblyProductAttribute>();
                // Without a product attribute, the assembly's simple name is shown instead.
                return product != null ? product.Product : _assembly.GetName().Name;
            }
        }

        public string Version => _assembly.GetName().Version.ToString();

        public string Copyright => _assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;
    }
}
