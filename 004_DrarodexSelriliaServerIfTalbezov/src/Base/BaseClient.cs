/*
 * Turns each call on contract T into one HTTP request. The constructor builds the base address
 * from T's SettingAttribute, and JsonProxy.Invoke sends the first argument as JSON to that address
 * plus the UriTemplate, with the WebInvoke method, then reads the reply as the return value.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization.Json;
using System.ServiceModel.Web;

namespace Drarodex.Selrilia.Server.Base
{
	/// <summary>
	/// Client of one service contract T. Proxy sends each call as the operation's [WebInvoke]
	/// method to the service address + UriTemplate, with the request and the result as JSON.
	/// </summary>
	public class BaseClient<T> where T : class
	{
		public BaseClient(string hostAddress)
		{
			// If T has no SettingAttribute, setting is null and the constructor throws. For
			// example, hostAddress "H" with Port 80, Name "N" and Version "1" gives "H:80/N/1".
			var setting = (SettingAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(SettingAttribute));
			string address = hostAddress + ":" + setting.Port + "/" + setting.Name + "/" + setting.Version;
			Proxy = (T)new JsonProxy(address).GetTransparentProxy();
		}

		protected T Proxy { get; private set; }

		private class JsonProxy : RealProxy
		{
			private readonly string address;

			public JsonProxy(string address) : base(typeof(T))
			{
				this.address = address;
			}

			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				var method = (MethodInfo)call.MethodBase;
				var invoke = (WebInvokeAttribute)Attribute.GetCustomAttribute(method, typeof(WebInvokeAttribute));
				try
				{
					var request = WebRequest.Create(address + invoke.UriTemplate);
					request.Method = invoke.Method;
					request.ContentType = "application/json";
					using (var body = request.GetRequestStream())
					{
						// Only the first argument becomes the body, serialized as the declared
						// parameter type; an operation with no parameters throws here and is
						// reported through the catch.
						new DataContractJsonSerializer(method.GetParameters()[0].ParameterType).WriteObject(body, call.InArgs[0]);
					}
					using (var response = request.GetResponse())
					using (var stream = response.GetResponseStream())
					{
						object result = new DataContractJsonSerializer(method.ReturnType).ReadObject(stream);
						return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
					}
				}
				catch (Exception e)
				{
					// Any failure, including an HTTP error status from GetResponse, is thrown
					// again at the caller of the proxied method.
					return new ReturnMessage(e, call);
				}
			}
		}
	}
}
