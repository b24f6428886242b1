/*
 * Shows a test page that binds to itself and, three seconds after construction, fills
 * SourceItemsGroup with three titled groups of three items each. Init runs without being awaited,
 * so the constructor returns first and SourceItemsGroup stays null until the delay ends.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

using AltaTix.Core.Forms.Controls;
using Xamarin.Forms;
using AltaTix.Core.Forms.Controls.Timetable;
using System.Runtime.CompilerServices;

namespace AltaTix.Core.Forms.Pages.Test
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPage : BaseContentPage
    {
        public TestPage()
        {
            InitializeComponent();

            // Bindings in the page's XAML resolve against this page's SourceItemsGroup property.
            BindingContext = this;
            Init();
        }
      

       private ItemGroup[] sourceItemsGroup;


        /// <summary>
        /// Nothing awaits this async void method, so an exception thrown here is not passed back to
        /// the constructor.
        /// </summary>
        async void Init()
        {
          await  Task.Delay(3000);
            SourceItemsGroup = new ItemGroup[]
            {
                    new ItemGroup {
                        new Item {StartEndTime="Name 1" },
                        new Item {StartEndTime = "Name 2" },
                        new Item {StartEndTime = "Name 3" }
                    },
                    new ItemGroup {
                        new Item {StartEndTime = "Name 4" },
                        new Item {StartEndTime = "Name 5" },
                        new Item {StartEndTime = "Name 6" }
                    },
                    new ItemGroup {
                        new Item {StartEndTime = "Name 7" },
                        new Item {StartEndTime = "Name 8" },
                        new Item {StartEndTime = "Name 9" }
                    }
            };

            // Title raises no change notification, and these titles are set after the setter has
            // already notified.
            SourceItemsGroup[0].Title = "Row 1";
            SourceItemsGroup[1].Title = "Row 2";
            SourceItemsGroup[2].Title = "Row 3";

            // Raises the notification a second time so bindings read the groups again, now with
            // their titles.
            OnPropertyChanged(nameof(SourceItemsGroup));
        }

        public ItemGroup[] SourceItemsGroup
        {
        get
        {
                return sourceItemsGroup;
        }
        private set
        {
            // For arrays, object.Equals compares references, so any new array notifies and the
            // same array assigned again does not.
            if ((object.Equals(sourceItemsGroup, value) != true))
            {
                sourceItemsGroup = value;
                OnPropertyChanged("SourceItemsGroup");
            }
        }
        }
    }

    public class ItemGroup : List <Item>
    {
        public string Title { get; set; }
    }

    public class Item
    {
        public string StartEndTime { get; set; }
    }
}
