using Microsoft.Extensions.DependencyInjection;
using pha.maui.Views;
using pha.phone;

namespace pha.tests;

/// <summary>
/// Application.Current and the dispatcher are process-wide, so the tests that start the app run one
/// at a time.
/// </summary>
[CollectionDefinition("app", DisableParallelization = true)]
public class AppCollection
{
}

static class TestApp
{
    public static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "pha.tests", Guid.NewGuid().ToString("N"));

    public static Window Start(string folder, Action<MauiAppBuilder>? configure = null) =>
        OutsideXunit(() => PhoneHost.Start(folder, configure));

    public static void Click(DataEntryPage page, string text) =>
        OutsideXunit(() => ((IButtonController)Button(page, text)).SendClicked());

    /// <summary>
    /// The page's handlers are async void, and the alerts they end in never close without a screen:
    /// started under xunit's synchronization context, the test would wait for them for ever.
    /// </summary>
    private static void OutsideXunit(Action action) => OutsideXunit(() =>
    {
        action();
        return true;
    });

    private static T OutsideXunit<T>(Func<T> action)
    {
        var context = SynchronizationContext.Current;
        SynchronizationContext.SetSynchronizationContext(null);
        try
        {
            return action();
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(context);
        }
    }

    public static T Service<T>(Window window) where T : notnull => window.Handler!.MauiContext!.Services.GetRequiredService<T>();

    public static Button Button(DataEntryPage page, string text) => page.GetVisualTreeDescendants().OfType<Button>().Single(b => b.Text == text);

    /// <summary>
    /// The page's handlers are async and go on after the click returns; this waits for their effect.
    /// </summary>
    public static async Task Until(Func<bool> condition)
    {
        for (var i = 0; i < 100 && !condition(); i++)
        {
            await Task.Delay(50);
        }
        // Lets the handler finish the step it is in.
        await Task.Delay(100);
        Assert.True(condition());
    }
}
