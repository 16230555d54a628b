/*
 * Text list item: Create waits one frame, then puts the given string into the Text component on
 * the same object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace jp.co.lanvivia.physics.newui.shop
{
  public class ListItemText : ListItemBase
  {
    protected override void Awake()
    {
      base.Awake();
    }

    public override IEnumerator Create(string _args)
    {
      yield return (null);
      Text _text = this.gameObject.GetComponent<Text>();
      _text.text = _args;
    }
  }
}
