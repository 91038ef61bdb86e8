// Stand-in for the asset-bundle loader library (BundleLoaderLib, ILinkLib, AssetBundleMMA) the game's loading
// manager links to. There are no bundles to fetch here: the prefabs come from the engine stand-in's Resources,
// so a download finishes at once with nothing to download.
using System;

namespace AssetBundleMMA
{
    public enum DownloadStatus
    {
        NONE,
        DOWNLOADING,
        SAVING,
        DONE
    }
}

namespace ILinkLib
{
    /// <summary>Where the bundles are downloaded from.</summary>
    public interface IRTBundleDownload
    {
        string BaseURL { get; set; }
        string VersionsUrl { get; set; }
    }

    /// <summary>An object the library may run its work on.</summary>
    public interface IGameObjectSource
    {
    }

    public interface IAssetBundleRetriever
    {
        event Action<Exception> CustomExceptionHandler;
    }

    /// <summary>A value the library uses unless it is given another.</summary>
    public static class DefaultValueProvider<T>
    {
        public static T Value;
    }
}

namespace BundleLoaderLib
{
    public class DownloaderInfo
    {
        public AssetBundleMMA.DownloadStatus downloadStatus;
        public int countAllFiles;
        public int currentDownloadingIndex;
    }

    public static class BundleDownloadInternal
    {
        public static readonly DownloaderInfo DownloaderInfo = new DownloaderInfo();

        public static void Start(Action onDone, Action<string, string> onFail, ILinkLib.IRTBundleDownload source, Action<float> unzipProgress)
        {
            DownloaderInfo.downloadStatus = AssetBundleMMA.DownloadStatus.DONE;
            if (unzipProgress != null) unzipProgress(1f);
            onDone();
        }
    }

    public class BundleRetriever : ILinkLib.IAssetBundleRetriever
    {
        public static readonly BundleRetriever Instance = new BundleRetriever();

        public event Action<Exception> CustomExceptionHandler;

        public void PreloadBundles(Action onDone)
        {
            onDone();
        }
    }

    public static class Initializer<T> where T : class
    {
        public static T Instance
        {
            get { return BundleRetriever.Instance as T; }
        }
    }
}
