/*
 * A Toggle whose change handler plays a button sound and turns view mode on or off only when the
 * main layer is a QuestionSelectLayerScript that accepts the change; otherwise it forces the
 * toggle off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomToglleButtonScript : Toggle {
    public void OnValueChange(bool _isOn)
    {
        //音声を再生
        SoundManagerScript.Instance.SEPlay(SoundManagerScript.SE.BUTTON);

        //判断
        if (!(LayerManagerScript.Instance.MainLayerScript is QuestionSelectLayerScript))
        {
            isOn = false;
            return;
        }

        //選択レイヤーのオブジェクト
        QuestionSelectLayerScript _layerObject = LayerManagerScript.Instance.MainLayerScript as QuestionSelectLayerScript;
        //選択肢をすべて見るかどうか
        if (_layerObject.OnClickViewButton(isOn))
        {
            GameData.IsViewModeOn = isOn;

            //ボタンの状態を見てイメージを更新
            if (isOn)
            {
                // The graphic turns transparent when the toggle is on and white when it is off,
                // and GameData.IsViewModeOn follows only accepted changes.
                targetGraphic.color = Color.clear;
            }
            else
            {
                targetGraphic.color = Color.white;
            }
        }
        else
        {
            isOn = false;
        }
    }
}
