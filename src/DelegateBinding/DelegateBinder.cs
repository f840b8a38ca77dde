/*
 * Binds each static field of a type to a delegate for a method found by metadata token.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace DelegateBinding
{
	internal class DelegateBinder
	{
		internal delegate void BindingAction(object o);

		internal static Module ManifestModule;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BindDelegates(int typemdt)
		{
			// 33554432 is 0x02000000, the TypeDef table, so typemdt is a row number; the resolved
			// type also serves as each delegate's type.
			Type type = ManifestModule.ResolveType(33554432 + typemdt);
			FieldInfo[] fields = type.GetFields();
			foreach (FieldInfo fieldInfo in fields)
			{
				MethodInfo methodInfo = (MethodInfo)ManifestModule.ResolveMethod(fieldInfo.MetadataToken + 100663296);
				fieldInfo.SetValue(null, Delegate.CreateDelegate(type, methodInfo));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static DelegateBinder()
		{
			ManifestModule = typeof(DelegateBinder).Assembly.ManifestModule;
		}
	}
}
