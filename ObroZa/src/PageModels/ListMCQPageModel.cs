/*
 * A FreshMvvm page model that adds no state or behavior beyond what FreshBasePageModel provides.
 */
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using ObroZa.Pages;
using ObroZa.Services;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class ListMCQPageModel : FreshBasePageModel
    {
        public ListMCQPageModel()
        {

        }
    }
}
