/*
 * Empty FreshMvvm page model; all its behaviour comes from FreshBasePageModel.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class PlayVideoPageModel : FreshBasePageModel
    {
        public PlayVideoPageModel()
        {
        }
    }
}
