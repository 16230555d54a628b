/*
 * Shop list item base: Awake caches the transform, so overrides must call base; subclasses fill
 * themselves from one string in Create.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace jp.co.lanvivia.physics.newui.shop
{
  public abstract class ListItemBase : MonoBehaviour
  {
    protected Transform m_SelfTrans;

    protected virtual void Awake()
    {
      m_SelfTrans = this.transform;
    }

    public abstract IEnumerator Create(string _args);
  }
}
