/*
 * Two class-only attributes: AssetResourceEnum tags a class with a Sprite or Asset kind, fixed in
 * a readonly field at construction, and AlwaysLocal is a bare marker.
 */
using System;

namespace jp.co.zenvelia.resman.res
{
	/// <summary>
	/// アセット列挙の種類を示す属性
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class AssetResourceEnum : Attribute {
		public enum Type {
			Sprite,
			Asset,
		}

		public readonly Type type;

		public AssetResourceEnum(Type _type) {
			type = _type;
		}
	}

	/// <summary>
	/// 常にローカルから読み込むアセット列挙の印
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class AlwaysLocal : Attribute {
	}
}
