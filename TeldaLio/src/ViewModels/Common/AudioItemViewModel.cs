/*
 * Group-list item that adds nothing to its base, so it starts enabled with an empty sub-item list.
 */
using TeldaLio.Models;
using static TeldaLio.Utilites.Enums;
using TeldaLio.Utilites.Interfaces;
using System.Windows;

namespace TeldaLio.ViewModels.Common
{
    public class AudioItemViewModel : BaseGroupItemViewModel
    {
        public AudioItemViewModel() : base()
        {
        }
    }
}
