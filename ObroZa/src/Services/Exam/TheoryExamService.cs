/*
 * Sends exam-attempt requests to the production server: listing attempts, saving and clearing
 * uploaded-file data, fetching one sheet's details, starting an exam and changing a paper's
 * status. Listing, saving and starting go through the injected IRequestProvider. Retrieval and
 * status change build their own HttpClient with a hand-made Bearer header. Every URL is
 * AppConstants.AppURL_Production plus a relative path constant, and the caller passes the token on
 * each call. Shared static state lives in InitialData: GetHttpClient reads IsForMeet and
 * ChangeStatus writes Success.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ObroZa.Models;
using ObroZa.Services.RequestProvider;
using Serenity.Services;
using Xamarin.Essentials; 
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System.Net;

namespace ObroZa.Services.Exam
{
    public class TheoryExamService : ITheoryExamService
    {
        /// <summary>
        /// Injected provider used by the list, save and start-exam calls; RetriveUploadedFile and
        /// ChangeStatus bypass it.
        /// </summary>
        readonly IRequestProvider _requestProvider;

        public TheoryExamService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        /// <summary>
        /// Posts a Serenity ListRequest and returns the Entities of the reply, so the result holds
        /// only attempts matching both ids.
        /// </summary>
        public async Task<List<TExams>> GetTheoryExam(string token, int ContentId, int ActivationId)
        {
            List<TExams> entities = new();

            ListRequest listRequest = new();
            listRequest.ColumnSelection = ColumnSelection.Details;
            Dictionary<string, object> EqualityFilter = new Dictionary<string, object>();
            // The filter keys are server field names and must keep this exact casing, which
            // differs from the parameter names.
            EqualityFilter.Add("ContentID", ContentId);
            EqualityFilter.Add("ActivationID", ActivationId);
            listRequest.EqualityFilter = EqualityFilter;
            // Starts from the first record; no Take is set on the request.
            listRequest.Skip = 0;
            var list = await _requestProvider.PostAsync<ListResponse<TExams>, ListRequest>(AppConstants.AppURL_Production + AppConstants.ExamAttempt_List_Url, listRequest, token);
            entities = list.Entities;
            return entities;
        }

        public async Task<bool> UploadTheoryPaper(string token, string filepath, string filename)
        {
            var uploadUrl = AppConstants.AppURL_Production + AppConstants.S3_Url;
            var httpClient = GetHttpClient(token);
            await System.Threading.Tasks.Task.Delay(1);

            return false;
        }
        /// <summary>
        /// Builds a client that asks for JSON. A null or empty token adds no Authorization header.
        /// When InitialData.IsForMeet is true, the token is the whole header value, so the caller
        /// must include any scheme. Otherwise "abc" is sent as "bearer abc".
        /// </summary>
        private HttpClient GetHttpClient(string authToken = "")
        {
            var httpClient = new HttpClient();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            if (InitialData.IsForMeet)
            {
                if (!string.IsNullOrEmpty(authToken))
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(authToken);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(authToken))
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", authToken);
                }
            }

            return httpClient;
        }
        /// <summary>
        /// Wraps the entity and its id in a SaveRequest sent to the update endpoint, so the server
        /// changes the existing attempt EntityId.
        /// </summary>
        public async Task<SaveResponse> UpdateUploadedFile(string token, UpdatefileUpload updatefileUpload, int EntityId)
        {
            SaveRequest<UpdatefileUpload> saveRequest = new SaveRequest<UpdatefileUpload>();
            saveRequest.EntityId = EntityId;
            saveRequest.Entity = updatefileUpload;
            SaveResponse saveResponse = await _requestProvider.PostAsync<SaveResponse, SaveRequest<UpdatefileUpload>>(AppConstants.AppURL_Production + AppConstants.ExamAttempt_Update_Url, saveRequest, token);
            return saveResponse;
        }

        public async Task<StudentSheetDetail> RetriveUploadedFile(string token, int id)
        {
            RetriveFileUpload retriveFileUpload = new()
            {
                EntityId = id
            };
            // Serialized before the try, so a serialization error here is not caught by the catch
            // below.
            var content = JsonConvert.SerializeObject(retriveFileUpload);
            StudentSheetDetailResponse Response = new();

            try
            {
                // With UseCookies off, no stored cookies are sent, and the Authorization header
                // alone carries the credentials.
                var httpClientHandler = new HttpClientHandler { UseCookies = false };
                var httpClient = new HttpClient( httpClientHandler);
                var httpRequestMessage = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    RequestUri = new Uri(AppConstants.AppURL_Production + AppConstants.ExamAttempt_Retrieve_Url),
                    Headers =
                {
                    {"Authorization", string.Format("Bearer {0}",token) }
                },
                    Content = new StringContent(content)
                    {
                        Headers =
                    {
                        ContentType = new MediaTypeHeaderValue("application/json")
                    }
                    }
                };
                using (HttpResponseMessage httpResponseMessage = await httpClient.SendAsync(httpRequestMessage))
                {
                    // A non-success status throws here, and the catch turns it into a null result.
                    httpResponseMessage.EnsureSuccessStatusCode();
                    string result = await httpResponseMessage.Content.ReadAsStringAsync();

                    // Deserializes on a pool thread. If the body is the JSON literal null,
                    // Response becomes null, Response.Entity throws, and the method returns null.
                    await System.Threading.Tasks.Task.Run(() => Response = JsonConvert.DeserializeObject<StudentSheetDetailResponse>(result));
                    return Response.Entity;
                }
              
            }
            catch 
            { 
                // Any failure, whether network, HTTP status or parsing, gives null, so callers
                // must check for null instead of catching.
                return null;
            }
        }

        /// <summary>
        /// Posts the start-exam request. On any exception it returns the empty TExams created
        /// first, so a failure looks like an object with default fields, not null.
        /// </summary>
        public async Task<TExams> AddExamResponse( GotoexamRequest gotoexamRequest, string token)
        {
            TExams Response = new();

            try
            {
                Response = await _requestProvider.PostAsync<TExams, GotoexamRequest>(AppConstants.AppURL_Production + AppConstants.TheoryExam_Url, gotoexamRequest, token);
                return Response;
            }
            catch
            {
                return Response;
            }
        }

        /// <summary>
        /// Sent as an update of the same attempt rather than a delete call, with the
        /// DeleteUploadedFile entity carrying the changed fields.
        /// </summary>
        public async Task<SaveResponse> DeleteUploadedFile(string token, DeleteUploadedFile deleteUploadedFile, int EntityId)
        {
            SaveRequest<DeleteUploadedFile> saveRequest = new SaveRequest<DeleteUploadedFile>();
            saveRequest.EntityId = EntityId;
            saveRequest.Entity = deleteUploadedFile;
            SaveResponse saveResponse = await _requestProvider.PostAsync<SaveResponse, SaveRequest<DeleteUploadedFile>>(AppConstants.AppURL_Production + AppConstants.ExamAttempt_Update_Url, saveRequest, token);
            return saveResponse;
        }

        /// <summary>
        /// Reports the outcome both as the returned text and in the static InitialData.Success
        /// flag. Exceptions from SendAsync are not caught and reach the caller.
        /// </summary>
        public async Task<string> ChangeStatus(string token, TheorypaperStatusUpdate theorypaperStatusUpdate)
        {
            var myContent = JsonConvert.SerializeObject(theorypaperStatusUpdate);

            var httpClientHandler = new HttpClientHandler { UseCookies = false };
            var httpClient = new HttpClient(httpClientHandler);
            var httpRequestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                RequestUri = new Uri(AppConstants.AppURL_Production + AppConstants.ExamAttempt_ChangeStatus_Url),
                Headers =
                {
                    { "Authorization", string.Format("Bearer {0}",token) }
                },
                Content = new StringContent(myContent)
                {
                    Headers =
                {
                    ContentType = new MediaTypeHeaderValue("application/json")
                }
                }
            };
            using (HttpResponseMessage httpResponseMessage = await httpClient.SendAsync(httpRequestMessage))
            {
                // Only a 2xx status counts as success, and the response body does not change the
                // outcome.
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    httpResponseMessage.EnsureSuccessStatusCode();
                    string myContentresult = await httpResponseMessage.Content.ReadAsStringAsync();
                    InitialData.Success = true;
                    return "Success";
                }
                else
                {
                    // Reset on failure so code reading the shared flag does not see a success left
                    // from an earlier call.
                    InitialData.Success = false;
                    return "Something Wrong Please Try again";
                }
            }
        }
    }
}
