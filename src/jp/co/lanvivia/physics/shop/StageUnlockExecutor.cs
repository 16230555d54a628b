namespace jp.co.lanvivia.physics.shop
{
  /// <summary>
  /// Opens every stage the purchased item lists in applyUnlockStage and asks for a save.
  /// </summary>
  public class StageUnlockExecutor : Executor
  {
    public StageUnlockExecutor(data.IAPItemInformation _item)
      : base(_item)
    {
    }

    public override void Exec()
    {
      foreach (data.StageInformation _stage in Item.applyUnlockStage)
      {
        GameData.UnlockQuestion(_stage.displayedStageName);
      }
      GameData.Save();
    }
  }
}
