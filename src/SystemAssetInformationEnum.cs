/*
 * Numbers the system sprites and UI assets, and the attribute marks the class as a Sprite resource
 * enum. It is a shorter twin of SystemAssetsEnum: Sprite 0–15 and UI 0–46 share names and numbers
 * there, but UI 47–49 have different names.
 */
using System;
using jp.co.zenvelia.resman.res;

[AlwaysLocal]
[AssetResourceEnum(AssetResourceEnum.Type.Sprite)]
public static class SystemAssetInformationEnum {
  /// <summary>
  /// Values are explicit, so reordering lines keeps each number. A new entry needs the next free
  /// number, 16.
  /// </summary>
  public enum Sprite {
    Block = 0,
    Block_bottom = 1,
    Block_line = 2,
    Circle = 3,
    Collabo_frame = 4,
    Title_LOGO = 5,
    Popup_frame = 6,
    Q64_64 = 7,
    Q_Official_Review_nega = 8,
    Q_Official_Review_posi = 9,
    StageClear_1 = 10,
    StageClear_2 = 11,
    StageClear_3 = 12,
    System = 13,
    Collabo_frame_atlas = 14,
    Game = 15,
  }

  /// <summary>
  /// FirstGroup, NextGroup and StageSelectCanvas here are StageSelect_FirstGroup,
  /// StageSelect_NextGroup and StageSelect_Canvas in SystemAssetsEnum, with the same numbers.
  /// </summary>
  public enum UI {
    Sphere = 0,
    SphereCheck = 1,
    AssetBundle_Failed = 2,
    Progress = 3,
    CollaboPopupWindow = 4,
    EndPopup = 5,
    GetNewSerialDialog = 6,
    ImagePopup = 7,
    ThreeKingdoms = 8,
    ThreeKingdomsSerialListItem = 9,
    TripleJoker = 10,
    TripleJokerSerialListItem = 11,
    Tyarisou = 12,
    Yaraideka = 13,
    YaraidekaSerialListItem = 14,
    Block = 15,
    CommonDialog = 16,
    Indicator = 17,
    IndicatorSmall = 18,
    NumberRoot = 19,
    TextButton = 20,
    TextButtonBig = 21,
    Connection_Failed = 22,
    InputUnlockKeyResultDialog = 23,
    ClearCountNumberObject = 24,
    ItemExplainTextObject = 25,
    MenuNumberObject = 26,
    MyRecordText = 27,
    QText = 28,
    SolvedNumberObject = 29,
    ListItem = 30,
    SavedataMigrationDialog = 31,
    TransferCodeDialog = 32,
    TransferSendSupportDialog = 33,
    UpdateAnnounceDialog = 34,
    SoundManager_server = 35,
    ExUnlockWindow = 36,
    MenuTypeA = 37,
    MenuTypeB = 38,
    MenuTypeC = 39,
    MenuTypeD = 40,
    ShopInfoWindow = 41,
    TransferCautionDialog = 42,
    TransferCheckDialog = 43,
    TransferEnterIdDialog = 44,
    TransferPublishResultDialog = 45,
    FacebookConnect = 46,
    FirstGroup = 47,
    NextGroup = 48,
    StageSelectCanvas = 49,
  }
}
