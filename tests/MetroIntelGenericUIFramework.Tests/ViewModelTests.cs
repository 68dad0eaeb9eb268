/*
 * Unit tests of the view models: a clicked sub tab hands its title to the list's delegate,
 * selecting a sub tab is announced through PropertyChanged, and a list's label view model starts
 * with the list's label and announces changes to it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MetroIntelGenericUIFramework.ViewModels;
using Xunit;

namespace MetroIntelGenericUIFramework.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void SubTabClickHandsItsTitleToTheListDelegate()
        {
            string received = null;
            // The delegate records the title it receives, so the test can check what
            // SubTabMouseDown passed on.
            var subTab = new SubTabControlVM("Colors", false, title => received = title);

            subTab.SubTabMouseDown();

            Assert.Equal("Colors", received);
        }

        [Fact]
        public void SelectingASubTabIsAnnounced()
        {
            // A null delegate is allowed here, because only the property notification is checked.
            var subTab = new SubTabControlVM("Colors", false, null);
            var changed = new List<string>();
            subTab.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            subTab.IsSelected = true;

            Assert.True(subTab.IsSelected);
            Assert.Equal(new[] { nameof(SubTabControlVM.IsSelected) }, changed);
        }

        [Fact]
        public void ListTitleChangeReachesItsLabel()
        {
            // The view model does not keep the items or the delegate, so only the label matters to
            // this test.
            var list = new CommonViewModel("Scaling", new ObservableCollection<string> { "Full", "Center" }, null);
            var label = list.IntelLabelHelpViewModel;
            var changed = new List<string>();
            label.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            Assert.Equal("Scaling", label.Label);
            label.Label = "Aspect";

            Assert.Equal("Aspect", list.IntelLabelHelpViewModel.Label);
            Assert.Equal(new[] { nameof(IntelLabelHelpViewModel.Label) }, changed);
        }
    }
}
