using System;
using System.ComponentModel;
using System.Reflection;
using System.IO;

namespace DRAVEVIO.Robotics.Process.App
{
    /// <summary>
    /// 应用程序版本检查
    /// </summary>
    public class MachiningVersionChecker
    {
        // machining powerpac下载地址
        public const string kDownloadUrl = "http://downloads.example/products/robotics/robotstudio/downloads";

        /// <summary>
        /// Presence of this file next to the assembly disables the statistic requests.
        /// </summary>
        public const string kInternalTestFile = "InternalTest.txt";
        /// <summary>
        /// 获取版本号的地址
        /// </summary>
        private const string kNormalUrl = "http://downloads.example/products/robotics/robotstudio/downloads";
        /// <summary>
        /// 统计时获取版本号的地址
        /// </summary>
        private const string kAllUserUrl = "http://is.gd/mppall";
        
        private const string kInternalUseUrl = "http://is.gd/mppint";
        
        private const string kSubscriptionUrl = "http://is.gd/mppsub";
        
        private const string kCAMConverterUrl = "http://is.gd/mppcam";
        
        private const string kChineseUrl = "http://is.gd/mppchi";

        /// <summary>
        /// Setting (an environment variable) that, when set, replaces every address of the check.
        /// </summary>
        public const string kUrlSetting = "MACHINING_VERSION_CHECK_URL";

        /// <summary>
        /// Timeout for each HTTP request, in milliseconds (20 seconds).
        /// </summary>
        private const int kTimeout = 20000;

        /// <summary>
        /// Background worker
        /// </summary>
        private BackgroundWorker _bgWorker;

        private bool _statisticFlag = false;
        private RAApp _app;

        /// <summary>
        /// The html string
        /// </summary>
        private string _html;

        /// <summary>
        /// Gets or sets the on result action.
        /// </summary>
        /// <value>
        /// The on result action.
        /// </value>
        public Action<MachiningVersionChecker> OnResult { get; set; }

        /// <summary>
        /// Gets or sets the version check result.
        /// </summary>
        /// <value>
        /// The result.
        /// </value>
        public VersionCheckResult Result { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [has new version].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [has new version]; otherwise, <c>false</c>.
        /// </value>
        public bool HasNewVersion { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public string Version { get; set; }

        public MachiningVersionChecker(RAApp app)
        {
            _app = app;
        }

        public bool IsInternalTest()
        {
            string a = Assembly.GetExecutingAssembly().Location;
            string f = Path.GetDirectoryName(a);
            string p = Path.Combine(f, kInternalTestFile);
            return File.Exists(p);
        }

        /// <summary>
        /// The address to request: the setting's when it is set, else the given one.
        /// </summary>
        private static string Address(string url)
        {
            string setting = Environment.GetEnvironmentVariable(kUrlSetting);
            return string.IsNullOrEmpty(setting) ? url : setting;
        }

        /// <summary>
        /// 获得版本检查的地址
        /// </summary>
        /// <returns>地址.</returns>
        private string GetVersionCheckUrl()
        {
            string url = null;
            // In statistic mode the version page comes from the statistic address instead of the
            // normal one.
            if (_statisticFlag) url = kAllUserUrl;
            else url = kNormalUrl; // 获取版本号
            return url;
        }

        /// <summary>
        /// 返回许可证统计的url
        /// </summary>
        /// <returns></returns>
        private string GetLicenseStatisticUrl()
        {
            string url = null;
            // Internal licence holders are counted separately from subscription users.
            if (LicenseChecker.HasInternalLicense()) url = kInternalUseUrl;
            else url = kSubscriptionUrl;
            return url;

        }

        /// <summary>
        /// 后台处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            bool isTimeout;
            // 获取版本号的页面的HTML代码
            _html = RAHttpGet.Get(Address(GetVersionCheckUrl()), kTimeout, out isTimeout);
            // 检查超时
            if (isTimeout) Result = VersionCheckResult.Timeout;
            // 是否终止
            else if (worker.CancellationPending) Result = VersionCheckResult.Cancelled;
            else Result = VersionCheckResult.Succeed;
            // The result is handed to the UI thread through progress reporting, so it arrives
            // before the optional statistic requests finish.
            worker.ReportProgress(10);

            // 是否统计
            if (_statisticFlag)
            {
                // 是否终止
                if (worker.CancellationPending) return;

                // 是否试用
                if (!LicenseChecker.IsTrial())
                    RAHttpGet.Get(Address(GetLicenseStatisticUrl()), kTimeout, out isTimeout);

                // 是否终止
                if (worker.CancellationPending) return;

                // CAMConverter
                if (_app.Name == "CAMConverter")
                {
                    RAHttpGet.Get(Address(kCAMConverterUrl), kTimeout, out isTimeout);
                }

                // 是否终止
                if (worker.CancellationPending) return;

                // Chinese OS
                if (Resources.Delete == "删除")
                {
                    RAHttpGet.Get(Address(kChineseUrl), kTimeout, out isTimeout);
                }
            }
        }

        /// <summary>
        /// 检查进度变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // 检查软件版本
                if (Result == VersionCheckResult.Succeed)
                {
                    // An empty page means the request failed without a timeout being reported.
                    if (string.IsNullOrEmpty(_html))
                    {
                        // html if empty
                        RALogger.Debug("html returns null");
                    }
                    else
                    {
                        // Get version from html
                        Version = RAApp.ParseVersion(_html);
                        // New version or not
                        if (_app.NewVersionReady(Version))
                        {
                            // newer
                            HasNewVersion = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                RALogger.Debug(exc.ToString());
            }
            RALogger.Debug("Version checking result: {0}, version: {1}", Result, Version);
            // report result
            if (this.OnResult != null) OnResult.Invoke(this);
        }

        /// <summary>
        /// 检查完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        /// <summary>
        /// 是否忙
        /// </summary>
        /// <returns></returns>
        public bool IsBusy()
        {
            return _bgWorker != null && _bgWorker.IsBusy;
        }

        /// <summary>
        /// Starts the check process.
        /// </summary>
        /// <param name="statistic">if set to <c>true</c> [statistic].</param>
        public void Start(bool statistic)
        {
            // Internal test installs never send statistic requests, whatever the caller asks.
            if (IsInternalTest())
                _statisticFlag = false;
            else
                _statisticFlag = statistic;
            // A call while a check is running only cancels it; no new check starts, so Start must
            // be called again.
            if (IsBusy())
            {
                // 取消当前的
                _bgWorker.CancelAsync();
            }
            else
            {
                RALogger.Debug("Version Checking start");

                // 开始新的检查
                _html = string.Empty;
                Result = VersionCheckResult.None;
                HasNewVersion = false;
                Version = string.Empty;

                _bgWorker = new BackgroundWorker();
                _bgWorker.WorkerSupportsCancellation = true;
                _bgWorker.WorkerReportsProgress = true;

                _bgWorker.DoWork += new DoWorkEventHandler(_bgWorker_DoWork);
                _bgWorker.ProgressChanged += new ProgressChangedEventHandler(_bgWorker_ProgressChanged);
                _bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bgWorker_RunWorkerCompleted);

                _bgWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Throws if Start was never called, because the worker is then null.
        /// </summary>
        public void Stop()
        {
            RALogger.Debug("Version Checking stop");

            // stop the worker thread
            _bgWorker.CancelAsync();

            // cancel ongoing http get
            RAHttpGet.CancelAll();
        }
    }
}
