/*
 * Another FreshMvvm page model with only a parameterless constructor, so all its behaviour comes
 * from FreshBasePageModel.
 */
using FreshMvvm;
using MonkeyCache;
using Serenity.Services;
using Xamarin.CommunityToolkit;

namespace ObroZa.PageModels
{
    public class RenvaNexsFileViaNativePlayerPageModel : FreshBasePageModel
    {
        public RenvaNexsFileViaNativePlayerPageModel()
        {
        }
    }
}
