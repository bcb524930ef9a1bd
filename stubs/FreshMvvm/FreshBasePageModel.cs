// Stand-in for the FreshMvvm package (not served here): the base page model, written from the app's page models.
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FreshMvvm
{
    public abstract class FreshBasePageModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised when this page model's page is popped off its navigation container.</summary>
        public event EventHandler PageWasPopped;

        public IPageModelCoreMethods CoreMethods { get; set; }

        public Page CurrentPage { get; set; }

        /// <summary>The page model that pushed this one; PopPageModel(data) hands it the data through ReverseInit.</summary>
        public FreshBasePageModel PreviousPageModel { get; set; }

        /// <summary>Called by the resolver with the data the page was pushed with.</summary>
        public virtual void Init(object initData) { }

        /// <summary>Called when a page pushed from this one pops back with data.</summary>
        public virtual void ReverseInit(object returnedData) { }

        protected virtual void ViewIsAppearing(object sender, EventArgs e) { }

        protected virtual void ViewIsDisappearing(object sender, EventArgs e) { }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal void RaisePageWasPopped() => PageWasPopped?.Invoke(this, EventArgs.Empty);

        internal void WirePage(Page page)
        {
            CurrentPage = page;
            CoreMethods = new PageModelCoreMethods(page, this);
            page.Appearing += (sender, e) => ViewIsAppearing(sender, e);
            page.Disappearing += (sender, e) => ViewIsDisappearing(sender, e);
        }
    }
}
