/*
 * Page model with no state or behaviour beyond the FreshMvvm base class.
 */
namespace ObroZa.PageModels;

#region Using(s)

using FreshMvvm;

#endregion

public class SyncRequiredPageModel : FreshBasePageModel
{
    #region Constructor(s)
    public SyncRequiredPageModel()
    {

    }
    #endregion
}
