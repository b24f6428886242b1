/*
 * Fetches the flat list of school information items and turns each item with ParentId 0 into a
 * tab. Every item beneath that root is flattened into the tab's Items in depth-first order, with
 * its depth as the indent level. Loading starts without being awaited when the view model is
 * resolved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AltaTix.Core.Interfaces;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.ViewModels.Base;
using UMS.Data.Api.Interfaces;
using UMS.Data.Models;

namespace AltaTix.Core.ViewModels.SchoolInfo
{
    /// <summary>
    /// The school information tree: one tab per top-level item (ParentId 0) holding the items below it. Loading starts
    /// when the view model is resolved.
    /// </summary>
    public class SchoolInfoViewModel : BaseViewModel
    {
        private List<SchoolInfoItemWrap> tabs = new List<SchoolInfoItemWrap>();

        public SchoolInfoViewModel(IDeviceInfoService deviceInfo, IWebService webService, IDialogManager dialogs, IFileManager fileManager, IAuthService authService, IDataCache cache)
            : base(deviceInfo, webService, dialogs, fileManager, authService, cache)
        {
        }

        public List<SchoolInfoItemWrap> Tabs
        {
            get => tabs;
            private set
            {
                tabs = value;
                OnPropertyChanged();
            }
        }

        public override void OnResolved() => _ = Initialize();

        protected override async Task Init()
        {
            var response = await WebService.GetSchoolInformation();
            // A failed status and a null model both yield an empty list, so Tabs becomes empty
            // instead of the load failing.
            var items = (LoadFirstStage(response.StatusCode) ? response.GetModel<List<SchoolInformationItem>>() : null) ?? new List<SchoolInformationItem>();
            // The lookup gives an empty sequence for a parent id with no children, which ends the
            // recursion.
            var children = items.ToLookup(i => i.ParentId);
            Tabs = children[0].Select(root =>
            {
                var tab = new SchoolInfoItemWrap(root, 0);
                AddBelow(tab, root.Id, 0);
                return tab;
            }).ToList();

            void AddBelow(SchoolInfoItemWrap tab, int parentId, int level)
            {
                foreach (var item in children[parentId])
                {
                    // Children of the root get level 0, the tab's own indent. For example, root 5
                    // with child 7 and grandchild 9 gives Items [7 at level 0, 9 at level 1].
                    tab.Items.Add(new SchoolInfoItemWrap(item, level));
                    AddBelow(tab, item.Id, level + 1);
                }
            }
        }
    }
}
