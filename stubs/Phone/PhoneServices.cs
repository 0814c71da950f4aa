// The phone stand-in's platform part: what a phone's Xamarin.Forms host hands the shared code.
// Work queued for the main thread runs in PhoneContext; animations finish at once.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// The phone's main thread: posted work waits in a queue until Pump runs it, and async void
    /// work is counted so that Pump returns once the app has nothing left to do.
    /// </summary>
    public class PhoneContext : SynchronizationContext
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private int operations;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operations);
            queue.Add(() => { });
        }

        /// <summary>Runs queued work until none is left and no async work runs, or the user must answer.</summary>
        public void Pump(Func<bool> waitingOnUser)
        {
            while (true)
            {
                if (queue.TryTake(out var work))
                    work();
                else if (Volatile.Read(ref operations) == 0 || waitingOnUser())
                    return;
                else if (queue.TryTake(out work, TimeSpan.FromSeconds(30)))
                    work();
                else
                    return;
            }
        }
    }

    public class PhonePlatformServices : IPlatformServices
    {
        private readonly PhoneContext context;

        public PhonePlatformServices(string platform, PhoneContext context)
        {
            RuntimePlatform = platform;
            this.context = context;
        }

        public string RuntimePlatform { get; }
        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => context.Post(_ => action(), null);
        public Ticker CreateTicker() => new PhoneTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => new PhoneStorage();
        public void OpenUriAction(Uri uri) { }
        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            Task.Delay(interval).ContinueWith(_ => context.Post(__ => { if (callback()) StartTimer(interval, callback); }, null));
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
    }

    /// <summary>A screen with no frames to wait for: every animation ends at once.</summary>
    public class PhoneTicker : Ticker
    {
        public override bool SystemEnabled => false;
        protected override void EnableTimer() { }
        protected override void DisableTimer() { }
    }

    /// <summary>The app's own storage: a folder under the machine's temp folder.</summary>
    public class PhoneStorage : IIsolatedStorageFile
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "phone-store");

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(Root, path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(Root, path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(Root, path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Path.Combine(Root, path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Path.Combine(Root, path), mode, access, share));
    }

    public class PhoneResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
