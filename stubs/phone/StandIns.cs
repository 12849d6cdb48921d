// Stand-in for the phone's platform, which these machines don't have: the parts of it that the app
// reaches (its data folder, its UI thread's dispatcher, the native window's handler).
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;

namespace pha.phone;

/// <summary>
/// The app's data folder, a plain folder here.
/// </summary>
class DataFolder : IFileSystem
{
    public DataFolder(string path)
    {
        AppDataDirectory = Directory.CreateDirectory(path).FullName;
    }

    public string AppDataDirectory { get; }

    public string CacheDirectory => throw new NotSupportedException();

    public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new NotSupportedException();

    public Task<bool> AppPackageFileExistsAsync(string filename) => throw new NotSupportedException();
}

/// <summary>
/// There is no UI thread here, so the work runs at once on the caller's thread.
/// </summary>
class InlineDispatcher : IDispatcher, IDispatcherProvider
{
    public bool IsDispatchRequired => false;

    public bool Dispatch(Action action)
    {
        action();
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => action());
        return true;
    }

    public IDispatcherTimer CreateTimer() => throw new NotSupportedException();

    public IDispatcher GetForCurrentThread() => this;
}

/// <summary>
/// The native window's handler: it holds no view, only the MauiContext that animations are found
/// through.
/// </summary>
class WindowHandler : IElementHandler
{
    public WindowHandler(IServiceProvider services)
    {
        MauiContext = new MauiContext(services);
    }

    public IMauiContext? MauiContext { get; private set; }

    public IElement? VirtualView { get; private set; }

    public object? PlatformView => null;

    public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;

    public void SetVirtualView(IElement view) => VirtualView = view;

    public void UpdateValue(string property)
    {
    }

    public void Invoke(string command, object? args = null)
    {
    }

    public void DisconnectHandler() => VirtualView = null;
}
