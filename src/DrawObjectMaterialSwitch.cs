/*
 * In a running game, copies the serialized flag into the draw manager's sprite-default mode at
 * start.
 */
using UnityEngine;

public class DrawObjectMaterialSwitch : MonoBehaviour
{
    [SerializeField]
    private bool m_IsSpriteDefault;

    private void Start()
    {
		if (!ExtendUtil.IsInGame())
		{
			return;
		}

        SingletonScript<PhysicsDrawManagerScript>.Instance.SpriteDefaultMode = m_IsSpriteDefault;
    }
}
