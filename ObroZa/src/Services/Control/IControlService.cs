/*
 * Declares one asynchronous fetch of the latest app version entries as a list.
 */
using ObroZa.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObroZa.Services.Control
{
    public interface IControlService
    {
        Task<List<GetAppVersion>> GetLatestVersionAsync();
         
    }
}
