/*
 * Checks once, in the static constructor, whether restricted member access reflection permission
 * is granted, and records the answer in a read-only flag.
 */
using System;
using System.Security;
using System.Security.Permissions;

namespace C1.LiveLinq
{
	internal static class SecurityExtensions
	{
		public static readonly bool LiveLinqHasNonPublicMembersAccess;

		static SecurityExtensions()
		{
			var permission = new ReflectionPermission(ReflectionPermissionFlag.RestrictedMemberAccess);
			try
			{
				// Demand throws SecurityException when the permission is missing, which the catch
				// turns into false.
				permission.Demand();
				LiveLinqHasNonPublicMembersAccess = true;
			}
			catch (SecurityException)
			{
				LiveLinqHasNonPublicMembersAccess = false;
			}
		}

		internal static void WithMemberAccessCheck(Action action)
		{
			action();
		}
	}
}
