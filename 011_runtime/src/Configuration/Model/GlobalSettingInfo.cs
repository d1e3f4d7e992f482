/*
 * Settings model holding a service port and a list of remote service entries, each naming a target
 * IP, a target port and a requested service type.
 */
using System.Collections.Generic;

namespace OSGIFramework.Configuration
{
    public class GlobalSettingInfo
    {
        public int ServicePort { get; set; }

        public List<RemoteServiceInfo> RemoteServices { get; set; }
    }

    /// <summary>
    /// remoting服务配置文件的映射
    /// </summary>
    public class RemoteServiceInfo : System.MarshalByRefObject
    {
        public string TargetIP { get; set; }

        public int TargetPort { get; set; }

        /// <summary>
        /// 接口服务类型
        /// </summary>
        public string RequestServiceType { get; set; }
    }
}
