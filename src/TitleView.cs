/*
 * Runs the title screen: a small state machine decides what a screen press does, the Escape key
 * offers a quit dialog, and menu buttons switch between numbered dialogs, one of which deletes the
 * downloaded asset folder. On enable the state is FourceMode only on the game's first activation,
 * otherwise Entry. A press in Entry during the Anim state moves to Idle, and a later press
 * finishes and fires onPressScreenAction once.
 */
using UnityEngine;
using System;
using jp.co.zenvelia.resman.util;
using System.IO;


public class TitleView : MonoBehaviour {
  [SerializeField] TitleViewDialogManager dialogManager;
  [SerializeField] AudioClip buttonSE;
  [SerializeField] AudioClip bgm;
  [SerializeField] AudioSource audioSource;
  [SerializeField] Animator titleAnimator;
  [SerializeField] TitleSoundController sound;

  public event Action onPressScreenAction {
    add { pressScreenAction += value; }
    remove { pressScreenAction -= value; }
  }
  /// <summary>
  /// Starts as an empty lambda so the invoke needs no null check; subscribers cannot remove this
  /// instance because it is never exposed.
  /// </summary>
  Action pressScreenAction = () => {};

  private enum State {
    FourceMode, Entry, Idle, Finish
  }
  State state = State.Entry;

  void OnEnable() {
    SingletonScript<SoundManagerScript>.Instance.BGMStop();
    ((Component)sound).GetComponent<Animator>().Play("Anim", 0, 0f);

    // Lowering the flag here means FourceMode is chosen on only one enable; later enables start in
    // Entry.
    if (GameData.GameInitialActivation) {
      state = State.FourceMode;
      GameData.LowerFlagInitialActivation();
    } else {
      state = State.Entry;
    }
  }

  void OnDisable() {}

  void Update() {
    if (Input.GetKeyUp(KeyCode.Escape)) {
      // Checking for an open dialog keeps repeated Escape presses from stacking quit dialogs.
      if (SingletonScript<DialogManager>.Instance.HasActiveDialog != true) {
        CommonDialog.Param _param = new CommonDialog.Param();
        _param.text = "アプリを終了しますか？";
        _param.yesLabel = "はい";
        _param.noLabel = "いいえ";
        CommonDialog _dlg = SingletonScript<DialogManager>.Instance.ShowCommonDialog(_param);
        _dlg.OnPressYes += () => {
          Application.Quit();
        };
      }
    }
  }
  public void PlayBGM() {
    SingletonScript<SoundManagerScript>.Instance.BGMPlay(bgm, false);
  }

	public void OnPressScreen () {
    Debug.LogWarning("OnPressScreen");
    if (state == State.Finish) {
      return;
    }
    // In FourceMode, presses are ignored while the title Animator is still in Anim; once it leaves
    // Anim, the press falls through and finishes the screen.
    if (state == State.FourceMode) { 
      var stateInfo = titleAnimator.GetCurrentAnimatorStateInfo(0);
      if (stateInfo.IsName("Anim")) {
        return;
      }
    }

    if (state == State.Entry) {
      // An Entry press during Anim jumps to Idle without finishing; in Entry outside Anim, or in
      // Idle, the press reaches the finish below.
      if (titleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Anim")) {
        SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
        state = State.Idle;
        titleAnimator.Play("Idle");
        if (sound != null && !sound.IsPlaying) {
          Debug.LogWarning("@@ sound.PlayGameBGM();");
          sound.PlayGameBGM();
        }

        ((Component)sound).gameObject.SetActive(false);
        return;
      }
    }
    SingletonScript<SoundManagerScript>.Instance.SEPlay(SoundManagerScript.SE.BUTTON);
    state = State.Finish;
    pressScreenAction();
  }


  public void OnPressMenu() {
    var dialog = dialogManager.Open(0);
    audioSource.PlayOneShot(buttonSE);
  }

  public void OnPressCacheClear() {
    var dialog = dialogManager.Open(1);
    audioSource.PlayOneShot(buttonSE);
  }

  public void OnPressCacheClearConfirmed() {
    DeleteCache();
    var dialog = dialogManager.Open(2);
    audioSource.PlayOneShot(buttonSE);
  }

  public void OnPressCacheClearCansel () {
    var dialog = dialogManager.Open(0);
    audioSource.PlayOneShot(buttonSE);
  }

  public void OnPressMenuClose() {
    dialogManager.Close();
    audioSource.PlayOneShot(buttonSE);
  }

  private void DeleteCache() {
    string path = AssetUtil.GetDownloadedAssetPath(null);
    if (Directory.Exists(path)) {
      System.IO.Directory.Delete(path, true);
    }
  }
}
