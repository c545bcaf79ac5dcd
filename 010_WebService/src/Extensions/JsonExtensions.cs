/*
 * Maps a property of T to the name System.Text.Json writes it under: its JsonPropertyName
 * attribute if present, otherwise the property name itself. The lambda overload takes the name
 * from an accessor such as x => x.Prop.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json.Serialization;

namespace WebService.Extensions
{
	public static class JsonExtensions
	{
		public static string GetJsonPropertyName<T> (this T self, string propertyName)
		{
			// The lookup uses the static type T, not the runtime type of self, and self is never
			// read.
			var prop = typeof (T).GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
			if (prop == null)
				return null;

			var customAttribute = prop.GetCustomAttribute<JsonPropertyNameAttribute>();
			if (customAttribute != null)
				return customAttribute.Name;

			return propertyName;
		}

		public static string GetJsonPropertyName<T, U> (this T self, Expression<Func<T, U>> member)
		{
			if (member.Body.NodeType != ExpressionType.MemberAccess)
				throw new InvalidOperationException("Only member accessors are accepted as expressions");
			var mbody = (MemberExpression)member.Body;
			return GetJsonPropertyName(self, mbody.Member.Name);
		}
	}
}
