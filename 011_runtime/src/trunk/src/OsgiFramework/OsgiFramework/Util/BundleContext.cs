/*
 * Gives a bundle a handle for registering, unregistering and looking up services by passing each
 * call on to BundleRuntimeProcessor.Current. It keeps the bundle's name so that registrations are
 * recorded against that bundle. It derives from MarshalByRefObject, so code in another application
 * domain can call it by reference. Register and unregister log their arguments and the current
 * domain's friendly name to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OSGIFramework.Processors;

namespace OSGIFramework
{
    /// <summary>
    /// Helper类，用于在Bundle动态管理时为Bundle提供支持
    /// </summary>
    public sealed class BundleContext : MarshalByRefObject
    {
        /// <summary>
        /// One context is shared per application domain through Current, and it stays null until
        /// something assigns it.
        /// </summary>
        private static BundleContext current;

        /// <summary>
        /// 绑定Bundle名称和BundleContext
        /// </summary>
        private string Name { get; set; }

        internal BundleContext() { }
        /// <summary>
        /// 构造Context
        /// </summary>
        /// <param name="name">Bundle名称</param>
        internal BundleContext(string name) : this() { Name = name;  }

        public static BundleContext Current { get { return current; } set { current = value; } }
        #region Service Methods
        /// <summary>
        /// 在BundleRuntimeProcessor中注册服务
        /// </summary>
        /// <param name="requestType">请求契约类型</param>
        /// <param name="providerType">服务实现类型</param>
        public void RegisterProvidedService(string requestType, string providerType) {
            System.Console.WriteLine("RegisterProvidedService({0}, {1})", requestType, providerType);
            System.Console.WriteLine("AppDomain: " + AppDomain.CurrentDomain.FriendlyName);
            // Name identifies the bundle that owns the mapping; a context built with the
            // parameterless constructor passes a null name here.
            BundleRuntimeProcessor.Current.AddServiceMap(Name, requestType, providerType);
        }

        /// <summary>
        /// 在BundleRuntimeProcessor中取消注册服务
        /// </summary>
        /// <param name="requestType">请求契约类型</param>
        /// <param name="providerType">服务实现类型</param>
        public void UnRegisterProvidedService(string requestType, string providerType) {
            System.Console.WriteLine("UnRegisterProvidedService({0}, {1})", requestType, providerType);
            System.Console.WriteLine("AppDomain: " + AppDomain.CurrentDomain.FriendlyName);
            BundleRuntimeProcessor.Current.DeleteServiceMap(Name, requestType, providerType);
        }

        /// <summary>
        /// 根据契约查找服务实现.
        /// 目前实现为只返回第一条匹配的记录
        /// </summary>
        /// <param name="requestType">请求契约类型</param>
        /// <returns>返回服务实现</returns>
        public object GetProvidedService(string requestType) {
            // Returns the first created instance, or null when no mapping exists.
            // GetProvidedServices still creates an instance for every mapping before the first one
            // is taken.
            return GetProvidedServices(requestType).FirstOrDefault();
        }

        /// <summary>
        /// 根据契约查找服务实现
        /// </summary>
        /// <param name="requestType">请求契约类型</param>
        /// <returns>多个服务提供程序的实现列表</returns>
        public List<object> GetProvidedServices(string requestType) {
            List<object> services = new List<object>();
            var items = BundleRuntimeProcessor.Current.GetServiceMap(requestType);
            foreach(var item in items){
                // Each map entry's Key and Value are handed to CreateNewInstance, and the results
                // are collected in the order the map yields them.
                var svc = BundleRuntimeProcessor.Current.CreateNewInstance(item.Key,item.Value);
                services.Add(svc);
            }
            return services;
        }
        #endregion
    }
}
