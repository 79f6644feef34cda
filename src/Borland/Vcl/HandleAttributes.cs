/*
 * Declares marker attributes with no members. Each tags an integer parameter, field, return value
 * or property with the kind of handle or status code it holds, so a plain uint or int carries that
 * meaning to anything that reads attributes. All of them allow the same four targets.
 */
using System;

namespace Borland.Vcl
{
	/// <summary>Marks a uint parameter, field or result as a window handle.</summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class HWNDAttribute : Attribute { }

	/// <summary>Marks a uint as a device context handle.</summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class HDCAttribute : Attribute { }

	/// <summary>
	/// NewImage and InternalLoadFromBitmap put this on the uint handles they take and return.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class HBITMAPAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class HICONAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class HMENUAttribute : Attribute { }

	/// <summary>
	/// NewImage and InternalLoadFromBitmap put this on their uint palette values.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class HPALETTEAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class HPENAttribute : Attribute { }

	/// <summary>
	/// TBrushData.BrushHandle puts this on its getter result and setter value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class HBRUSHAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class HFONTAttribute : Attribute { }

	/// <summary>Marks a uint as a keyboard layout handle.</summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class HKLAttribute : Attribute { }

	/// <summary>Marks an int result as a COM status code.</summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class HRESULTAttribute : Attribute { }
}
