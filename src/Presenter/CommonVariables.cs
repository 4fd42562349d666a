/*
 * Download locations for the presenter package and its version text, all built from one shared
 * base.
 */
namespace VelneRio.Planner.Presenter
{
    public class CommonVariables
    {
        public static string baseUrlDownload = "http://www.downloads.example/download/";
        /// <summary>
        /// Must follow the base, since static initializers run in declaration order.
        /// </summary>
        public static string UrlPresenterVersionInfo = string.Format("{0}rpPresenter_version.txt", baseUrlDownload);

        public static string PresenterZipName = "rpPresenter.zip";
        public static string UrlPresenterZipFile = string.Format("{0}{1}", baseUrlDownload, PresenterZipName);

    }
}
