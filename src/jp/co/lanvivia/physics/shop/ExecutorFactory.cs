/*
 * Picks the executor for a shop entry from its stage's unlock condition; create never returns
 * null, falling back to one shared executor whose Exec does nothing.
 */
using jp.co.lanvivia.physics.newui.shop;

namespace jp.co.lanvivia.physics.shop
{
  public static class ExecutorFactory
  {
    private static readonly NullExecutor NULL = new NullExecutor();

    public static Executor create(ShopData _sd)
    {
      var _sc_data = GameData.GetStageCompositionDataFromStageLabel(_sd.StageLabel);

      if (_sc_data == null)
      {
        return (NULL);
      }

      // Only UnlockStage gets a working executor; RemoveAds, AddPoint and other types, like a
      // missing stage, get the do-nothing one.
      switch (_sc_data.unlockCondition.purchaseItem.applyType)
      {
        case data.IAPItemInformation.ApplyType.UnlockStage:
          return (new StageUnlockExecutor(_sc_data.unlockCondition.purchaseItem));

        case data.IAPItemInformation.ApplyType.RemoveAds:
          break;

        case data.IAPItemInformation.ApplyType.AddPoint:
          break;
      }
      return (NULL);
    }

    private class NullExecutor : Executor
    {
      public NullExecutor(data.IAPItemInformation _item = null) 
        : base(_item)
      {
      }
      public override void Exec()
      {
      }
    };
  }
}
