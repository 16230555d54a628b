/*
 * Numbers the full set of system assets by kind, and the attribute marks the class as an Asset
 * resource enum. Sprite and UI reuse the numbers of SystemAssetInformationEnum for shared entries
 * and add Sprite 16–21 and UI 50–65. ScriptableObject, Binary and Audio have no members.
 */
using System;
using jp.co.zenvelia.resman.res;

[AssetResourceEnum(AssetResourceEnum.Type.Asset)]
public static class SystemAssetsEnum {
  /// <summary>
  /// Values 0–15 match SystemAssetInformationEnum.Sprite name for name, so keep them aligned when
  /// editing either list. New entries continue from 22.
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
    Hint_Anime_1 = 16,
    Hint_Anime_2 = 17,
    Hint_Anime_3 = 18,
    Hint_Anime_4 = 19,
    Craft_StageSelect = 20,
    Craft_System = 21,
  }

  /// <summary>
  /// Entries 47–49 carry the StageSelect_ prefix here but have the same numbers as FirstGroup,
  /// NextGroup and StageSelectCanvas in the other list. The next free value is 66.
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
    StageSelect_FirstGroup = 47,
    StageSelect_NextGroup = 48,
    StageSelect_Canvas = 49,
    QuestionSelect_Canvas = 50,
    QuestionSelect_ItemManager = 51,
    QuestionSelect_UnlockItem = 52,
    QuestionSelect_LockItem = 53,
    QuestionSelect_ListItem_Clear = 54,
    QuestionSelect_ListItem_NotClear = 55,
    QuestionSelect_ListItem_TutorialMask = 56,
    CommonDialogCanvas = 57,
    HintDialogCanvas = 58,
    Shop_Canvas = 59,
    ShopButton = 60,
    ShopDetailListItemText = 61,
    ShopDetailListItemImage = 62,
    ShopDetailListItemTextQuestionSelect = 63,
    ShopDetailListItemImageQuestionSelect = 64,
    ShopButtonKey = 65,
  }

  /// <summary>
  /// A value of an empty enum can still exist: its default is 0, which names no member.
  /// </summary>
  public enum ScriptableObject {
  }

  public enum Binary {
  }

  public enum Audio {
  }
}
