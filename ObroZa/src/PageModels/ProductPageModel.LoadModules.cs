/*
 * Loads one page of modules for the product view and appends them to ModulesAndContents. Below the
 * top level it pages the local LiteDB module collection by parent id and optional title search,
 * storing the module match count in CurrentPage and the content match count in TotalPages. At the
 * top level it fetches modules from productService, replaces the local collection with them, then
 * pages from it. When modules run out before the limit and contents exist, the rest of the page
 * comes from GetCollections. GetAttemptResponse forwards an exam request with the stored
 * activation key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FreshMvvm;
using LiteDB;
using ObroZa.Models;
using Serenity;

namespace ObroZa.PageModels
{
	public partial class ProductPageModel : FreshBasePageModel
	{
		#region OPTIMIZED_RESPONSE_API

		public async Task<ExamAttemptList> GetAttemptResponse(GotoexamRequest req)
		{
			ExamAttemptList res = null;
			res = await productService.AddExamResponse(req, ActivationKeys.GetActivationKey(settingsService));
			return res;
		}

		private async Task LoadModules(string searchText, int parentId, bool isTopLevel, int offset, int limit)
		{
			List<Module> modules = new List<Module>();

			if (!isTopLevel)
			{
				using (var repository = new LiteRepository(AppConstants.DatabasePath, null))
				{
					if (!string.IsNullOrEmpty(searchText))
					{
						var moduleQuery = repository.Query<Module>(filterText)
							.Where(md => md.Title.Contains(searchText) && md.ParentId == parentId)
							.OrderBy(md => md.SortOrder, 1);
						CurrentPage = moduleQuery.Count();
						modules = moduleQuery.Offset(offset).Limit(limit).ToList();

						var contentQuery = repository.Query<Content>(sortKey)
							.Where(ct => ct.Title.Contains(searchText) && ct.ModuleId == parentId)
							.OrderBy(ct => ct.SortOrder, 1);
						TotalPages = contentQuery.Count();
					}
					else
					{
						var moduleQuery = repository.Query<Module>(filterText)
							.Where(md => md.ParentId == parentId)
							.OrderBy(md => md.SortOrder, 1);
						CurrentPage = moduleQuery.Count();
						modules = moduleQuery.Offset(offset).Limit(limit).ToList();

						var contentQuery = repository.Query<Content>(sortKey)
							.Where(ct => ct.ModuleId == parentId)
							.OrderBy(ct => ct.SortOrder, 1);
						TotalPages = contentQuery.Count();
					}
				}
			}

			if (isTopLevel && !string.IsNullOrEmpty(CurrentProduct.ProductModuleS3FilePath))
			{
				string productKey = CurrentProduct.ProductModuleS3FilePath;
				// A null result from the service keeps the empty list.
				modules = await productService.GetModulesAsync(productKey) ?? modules;

				using (var repository = new LiteRepository(AppConstants.DatabasePath, null))
				{
					try
					{
						if (modules != null && modules.Count > 0)
						{
							if (repository.Database.CollectionExists(filterText))
							{
								// Dropping first makes the insert replace the stored modules
								// instead of adding to them.
								repository.Database.DropCollection(filterText);
							}
							repository.Insert<Module>(modules, filterText);
							// This counts every fetched module, not only those under parentId.
							CurrentPage = modules.Count;

							var moduleQuery = repository.Query<Module>(filterText)
								.Where(md => md.ParentId == parentId)
								.OrderBy(md => md.SortOrder, 1);
							// Any exception in this block leaves modules as the full list returned
							// by the service.
							modules = moduleQuery.Offset(offset).Limit(limit).ToList();
						}
					}
					catch (Exception)
					{
					}
				}
			}

			PageSize = CurrentPage + TotalPages;
			ModulesAndContents.AddRange(new ObservableCollection<IViewMapper>(modules));

			// With limit 20, offset 0, CurrentPage 5, five modules loaded and TotalPages 10, the
			// check passes, so 15 more rows are requested.
			if (TotalPages > 0 && CurrentPage <= offset + modules.Count && modules.Count < limit)
			{
				// The offset is moved past the modules into the contents; with offset 25 and
				// CurrentPage 5, contents start at 20.
				if (offset > CurrentPage)
				{
					offset -= CurrentPage;
				}
				int remaining = limit - modules.Count;
				// This passes CurrentModule.Id, not parentId.
				await GetCollections(searchText, CurrentModule.Id, isTopLevel, offset, remaining);
			}
		}

		#endregion OPTIMIZED_RESPONSE_API
	}
}
