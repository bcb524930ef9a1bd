using FreshMvvm;

namespace ObroZa.PageModels
{
    // The screens that the Home, Offline and product screens open whose page models are not in the
    // build yet (their files stay in the "not yet compiling" group). These empty parts let the pushes
    // build; a push reports the missing page until the real parts come in.

    public partial class McqWebPageModel : FreshBasePageModel
    {
    }

    public partial class TheoryPaperPageModel : FreshBasePageModel
    {
    }

    public partial class ShowTheoryExamReportPageModel : FreshBasePageModel
    {
    }
}
