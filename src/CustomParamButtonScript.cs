/*
 * A Button subclass that passes its ButtonArgs string to ClickEvent on each click, so one handler
 * can tell buttons apart.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomParamButtonScript : Button {
    [HideInInspector]
    public string ButtonArgs { get; set; }   //ボタンの引数
    [HideInInspector]
    public UnityEngine.Events.UnityAction<string> ClickEvent { get; set; }  //クリックイベント

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        // Start replaces the whole onClick event, so listeners added in the inspector or before
        // Start are dropped.
        ButtonClickedEvent _event = new ButtonClickedEvent();
        _event.AddListener(OnClickEvent);
        onClick = _event;
    }

    /// <summary>
    /// ボタンが押されたときの処理
    /// </summary>
    private void OnClickEvent()
    {
        if (ClickEvent == null)
        {
            return;
        }
        ClickEvent(ButtonArgs);
    }
}
