/*
 * Module sandbox lifecycle: Init, Start and Stop, with disposal through IDisposable.
 */
using System;

namespace OSGIFramework.Processors
{
    /// <summary>
    /// 模块沙箱
    /// </summary>
    public interface IModuleSandBox : IDisposable
    {
        void Init();

        void Start();

        void Stop();

        void Dispose();
    }
}
