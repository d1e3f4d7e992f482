namespace OSGIFramework
{
    /// <summary>
    /// 应用模块的启动入口
    /// </summary>
    public interface ILaunchEntry
    {
        /// <summary>
        /// Called to start a launchable module, with the launch arguments as given.
        /// </summary>
        void Launch(string[] args);
    }
}
