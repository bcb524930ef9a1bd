/*
 * Declares what a view binds to for one content item: its view name, images and button visibility,
 * plus download state such as the id, two percentages, the started, complete and available flags,
 * and the saved file path.
 */
namespace ObroZa.Models
{
    public interface IViewMapper
    {
        string ViewName { get; set; }

        string Background { get;}
        string InfoImage { get;set;}

        string DownloadImage { get; set; }

        bool PlayImage { get; set; }

        bool ContentButtonsVisibility { get;}

        string UnicodeForContent { get; }
        IViewMapper GetViewMapperObject();

        int Download_Id { get; }
       
        double Download_DownloadPercentage { get; set;  } 
       
        double Download_DownloadBarPercentage { get; set;  }
       
        bool Download_IsFileDownloadStarted { get; set;  }

        bool Download_IsDownloadComplete { get; set;  } 

        bool Download_IsFileAvailable { get; set;  }

        string Download_downloadedFilePath { get; set;}
    }
}
