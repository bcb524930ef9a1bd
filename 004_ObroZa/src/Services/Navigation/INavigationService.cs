using FreshMvvm;
using ObroZa.Enums;

namespace ObroZa.Services.Navigation
{
    public interface INavigationService
    {
        /// <summary>
        /// Switches to the navigation stack that eNavigationStacks selects, for the given page
        /// model.
        /// </summary>
        void SwitchNavigation(ENavigationStacks eNavigationStacks, FreshBasePageModel page);
    }
}
