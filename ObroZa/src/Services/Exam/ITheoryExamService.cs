/*
 * Declares the theory exam calls, each taking an auth token: fetching exams for a content and
 * activation, uploading a paper file, updating, deleting and retrieving an uploaded sheet,
 * changing paper status and adding an exam response.
 */
using ObroZa.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Serenity.Services;

namespace ObroZa.Services.Exam
{
    public interface ITheoryExamService
    {
        //Get Theory Paper details

        Task<List<TExams>> GetTheoryExam(string token, int ContentId, int ActivationId);

        Task<bool> UploadTheoryPaper(string token, string filepath, string filename);

        Task<SaveResponse> UpdateUploadedFile(string token, UpdatefileUpload updatefileUpload, int EntityId);

        Task<SaveResponse> DeleteUploadedFile(string token, DeleteUploadedFile deleteUploadedFile, int EntityId);

        Task<string> ChangeStatus(string token, TheorypaperStatusUpdate theorypaperStatusUpdate);

        Task<StudentSheetDetail> RetriveUploadedFile(string token, int Id);

        Task<TExams> AddExamResponse(GotoexamRequest gotoexamRequest, string token);

    }
}
