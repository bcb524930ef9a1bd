/*
 * Holds one module's own fields flattened together with its product's fields and its parent
 * module's fields, plus view state for showing it as an IViewMapper item. Several view members are
 * computed from other members or return fixed values, so setting them does nothing or only changes
 * the underlying member. The Download_* members keep download progress and file details on the
 * same object. Callers asking for the view object get this same instance back, so changes made
 * through the view show up on the module.
 */
using System;
using SQLite;

namespace ObroZa.Models
{
    public class Module : IViewMapper
    {

        public int Id { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public int SortOrder { get; set; }
        public string AuthorHandle { get; set; }
        public int DurationInSeconds { get; set; }
        public int ProductId { get; set; }
        public int IsActive { get; set; }
        public int TenantId { get; set; }
        public int ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductTitle { get; set; }
        public string ProductShortDescription { get; set; }
        public int ProductSortOrder { get; set; }
        public string ProductImageUrl { get; set; }
        public bool ProductHasTranscript { get; set; }
        public int ProductUserId { get; set; }
        public int ProductOpens { get; set; }
        public float ProductWatchTime { get; set; }
        public int ProductValidityInDays { get; set; }
        public int ProductEOpens { get; set; }
        public int ProductEWatchTime { get; set; }
        public int ProductEValidity { get; set; }
        public int ProductUpdateFrequencyInDays { get; set; }
        public bool ProductAllowSecondScreen { get; set; }
        public string ProductContactName { get; set; }
        public string ProductContactDescription { get; set; }
        public string ProductContactEmail { get; set; }
        public string ProductContactMobile { get; set; }
        public int ProductTotalAllowedDuration { get; set; }
        public string ProductAllowedDevices { get; set; }
        public int ProductCreditRequired { get; set; }
        public int ProductSize { get; set; }
        public int ProductTotalDuration { get; set; }
        public DateTime ProductInsertDate { get; set; }
        public int ProductInsertUserId { get; set; }
        public DateTime ProductUpdateDate { get; set; }
        public int ProductUpdateUserId { get; set; }
        public int ProductIsActive { get; set; }
        public int ProductTenantId { get; set; }
        public int InsertUserId { get; set; }
        public DateTime InsertDate { get; set; }
        public int ParentId { get; set; }
        public string ParentName { get; set; }
        public string ParentTitle { get; set; }
        public string ParentAuthorHandle { get; set; }
        /// <summary>
        /// The Parent* values from here on are nullable, unlike ParentId and the Product* fields,
        /// so an unset parent value stays null instead of defaulting to zero.
        /// </summary>
        public int? ParentDurationInSeconds { get; set; }
        public int? ParentProductId { get; set; }
        public DateTime? ParentInsertDate { get; set; }
        public int? ParentInsertUserId { get; set; }
        public int? ParentIsActive { get; set; }
        public int? ParentTenantId { get; set; }
        /// <summary>
        /// Reads and writes Title directly, so setting ViewName also changes Title.
        /// </summary>
        public string ViewName { get { return this.Title; } set { this.Title = value; } }
        /// <summary>
        /// Fixed value with no setter, so every module reports the same background.
        /// </summary>
        public string Background { get { return "#4A0A3E"; } }
        public string InfoImage { get; set; }
        public string DownloadImage { get; set; }
        public string CopyImage { get; set; }
        public bool PlayImage { get; set; }
        /// <summary>
        /// Always false, so no module reports its content buttons as visible.
        /// </summary>
        public bool ContentButtonsVisibility { get { return false; } }
        public bool IsProgress { get; set; }
        /// <summary>
        /// Starts as an empty string rather than null, so readers get a string even when nothing
        /// has been assigned.
        /// </summary>
        public string UnicodeForContent { get; set; } = "";
        /// <summary>
        /// Computed from Id on each read, so it always equals Id and cannot be set on its own.
        /// </summary>
        public int Download_Id { get { return Convert.ToInt32(this.Id); } }
        public double Download_DownloadPercentage { get; set; }
        public double Download_DownloadBarPercentage { get; set; }
        public bool Download_IsFileDownloadStarted { get; set; }
        public bool Download_IsDownloadComplete { get; set; }
        public bool Download_IsFileAvailable { get; set; }
        public string Download_downloadedFilePath { get; set; }
 

        /// <summary>
        /// Returns this instance rather than a new object, so view bindings share the module's
        /// state.
        /// </summary>
        public IViewMapper GetViewMapperObject()
        {
            return this;
        }

    }

}
