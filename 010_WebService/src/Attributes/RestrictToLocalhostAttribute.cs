using System;
using System.Net;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace WebService.Attributes
{
	/// <summary>
	/// Lets only callers on this machine (a loopback address) reach the action; others get 403.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	public class RestrictToLocalhostAttribute : ActionFilterAttribute
	{
		public override void OnActionExecuting(ActionExecutingContext context)
		{
			var remoteIp = context.HttpContext.Connection.RemoteIpAddress;
			if (remoteIp == null || !IPAddress.IsLoopback(remoteIp))
				context.Result = new StatusCodeResult(403);
		}
	}
}
