namespace ObroZa.Models
{
    /// <summary>
    /// Content entry as referenced by a product. Id is nullable, unlike the other integer keys.
    /// </summary>
    public class ContentDetail
    {
        public int ProductId { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public int ContentKey { get; set; }
        public int? Id { get; set; }
        public int ExamId { get; set; }
        public int ActivationId { get; set; }

        /// <summary>
        /// Follows a view model with the same members: the member that changed there is copied here.
        /// </summary>
        public void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var source = sender?.GetType().GetProperty(e.PropertyName ?? "");
            var target = GetType().GetProperty(e.PropertyName ?? "");
            if (source != null && target != null)
                target.SetValue(this, source.GetValue(sender));
        }
    }
}
