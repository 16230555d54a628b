using UnityEngine;

namespace jp.co.zenvelia.attribute
{
	/// <summary>
	/// インスペクタで編集させない項目の印
	/// </summary>
	public class ReadonlyOnInspector : PropertyAttribute {
	}
}
