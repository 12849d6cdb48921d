/*
 * Starts the app in a new data folder and checks the window, its single Enter tab showing the
 * entry page, the database file created in that folder and the default store.
 */
using brarenia.core.services;
using pha.maui.Views;
using pha.phone;

namespace pha.tests;

[Collection("app")]
public class StartTests
{
    [Fact]
    public void Start_OpensTheWindowWithTheEnterTabOverTheDatabaseInTheDataFolder()
    {
        var folder = TestApp.NewDataFolder();

        var window = TestApp.Start(folder);

        Assert.Equal("Personal Health App", window.Title);
        Assert.Equal(800, window.Width);
        // Assert.Single fails unless exactly one tab is shown.
        var tab = Assert.Single(PhoneHost.Tabs(window));
        Assert.Equal("Enter", tab.Title);
        Assert.IsType<DataEntryPage>(tab.RootPage);
        Assert.True(File.Exists(Path.Combine(folder, "ch.telteza.pha.db")));
        // Only the page built with its services prepares the store when it appears.
        Assert.NotNull(TestApp.Service<IDataStoreServices>(window).GetDataStoreByName("default"));
    }
}
