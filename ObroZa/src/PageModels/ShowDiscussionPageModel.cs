namespace ObroZa.PageModels
{
    public class ShowDiscussionPageModel : FreshMvvm.FreshBasePageModel
    {
        private string sourceUrl = null;
        public string SourceUrl
        {
            get
            {
                return sourceUrl;
            }
            set
            {
                // Skipping equal values avoids raising a change notification when the same URL is
                // set again.
                if ((sourceUrl != value))
                {
                    sourceUrl = value;
                    RaisePropertyChanged(PropertyNames.hgd(10749));
                }
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Null init data leaves SourceUrl as it was; any other object is stored as its
            // ToString text through the setter, so bound views get notified.
            if ((initData != null))
            {
                SourceUrl = initData.ToString();
            }
        }
    }
}
