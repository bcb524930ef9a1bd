using System.Threading.Tasks;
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

        /// <summary>
        /// Switches from the page model on top of the current root to the Main stack.
        /// </summary>
        Task NavigateToMainPage();

        /// <summary>
        /// Switches from the page model on top of the current root to the Shop stack.
        /// </summary>
        Task NavigateToserveTabPage();
    }
}
