/*
 * Empty page model; all behaviour is inherited from FreshBasePageModel.
 */
namespace ObroZa.PageModels
{
    using FreshMvvm;
    public class DualDisplayDetectedPageModel: FreshBasePageModel
    {
    }
}
